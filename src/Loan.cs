/*
 * Presents one loan entry stored in a JSON node as typed properties, built by implicit conversion
 * from the node.
 */
using ValdaNo.Data;

#nullable enable

public struct Loan
{
    JsonNode root;
    /// <summary>
    /// Assigned separately from the conversion, which leaves it zero.
    /// </summary>
    public uint id;

    public static implicit operator Loan(JsonNode n) =>
        new Loan() { root = n };

    public string bankName => (string)root["bank-name"];
    public float amount => (float)root["amount"];
    public int duration => (int)root["duration-months"];
    public float interestRate => (float)root["interest-rate"];
    public float minBookValue => (float)root["min-book-value"];
    public bool settingsOnly => (bool)root["settings-only"];
}
