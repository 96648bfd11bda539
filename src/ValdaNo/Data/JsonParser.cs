/*
 * Turns JSON text into a JsonNode tree using System.Text.Json, skipping comments and accepting
 * trailing commas. Each element becomes a node of the matching backend type, named after its
 * property, and array items take the array's name. The JsonDocument is disposed as soon as the
 * tree is built, which works because the values are copied out into the nodes.
 */
using System.Linq;
using System.Text.Json;

namespace ValdaNo.Data
{
    public static class JsonParser
    {
        static readonly JsonDocumentOptions options = new() { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        public static JsonNode Parse(string text, string name)
        {
            using JsonDocument doc = JsonDocument.Parse(text, options);
            return Build(doc.RootElement, name);
        }

        /// <summary>
        /// Every number becomes a double. If an object repeats a property name, ToDictionary
        /// throws.
        /// </summary>
        static JsonNode Build(JsonElement e, string name) => e.ValueKind switch
        {
            JsonValueKind.Object => new JsonNode(e.EnumerateObject().ToDictionary(p => p.Name, p => Build(p.Value, p.Name)), name),
            JsonValueKind.Array => new JsonNode(e.EnumerateArray().Select(v => Build(v, name)).ToList(), name),
            JsonValueKind.String => new JsonNode(e.GetString(), name),
            JsonValueKind.Number => new JsonNode(e.GetDouble(), name),
            JsonValueKind.True => new JsonNode(true, name),
            JsonValueKind.False => new JsonNode(false, name),
            _ => new JsonNode(null, name)
        };
    }
}
