using System;
using System.Linq;
using ValdaNo.Data;

namespace ValdaNo.Rules
{
    // Coefficients from degree 0 up: x => c0 + c1 x + c2 x^2 ...; no data means the constant 1.
    [Serializable]
    public struct PolynomialBlock
    {
        public float[] coefs;

        /// <summary>
        /// Horner's method on the reversed coefficients. [1, 2, 3] at x = 2 gives 1 + 4 + 12 = 17.
        /// An empty array gives 0.
        /// </summary>
        public float Transform(float x) => coefs.Reverse().Aggregate(0f, (acc, c) => acc * x + c);

        public static implicit operator PolynomialBlock(JsonNode n) =>
            new PolynomialBlock { coefs = n.isNull ? new[] { 1f } : n.Select(c => (float)c).ToArray() };
    }
}
