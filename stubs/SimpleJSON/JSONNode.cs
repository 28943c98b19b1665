// Replacement for SimpleJSON: a JSON node over System.Text.Json.Nodes; a missing key, or empty text, gives an empty node
// (null string, 0, false).
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        readonly JsonNode node;

        JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public static JSONNode Parse(string json)
        {
            return new JSONNode(string.IsNullOrWhiteSpace(json) ? null : JsonNode.Parse(json));
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonObject obj = node as JsonObject;
                return new JSONNode(obj != null && obj.TryGetPropertyValue(key, out JsonNode value) ? value : null);
            }
        }

        // The node's text: a string's characters, a number or bool as written; null when missing.
        public string Value
        {
            get
            {
                if (node == null)
                    return null;
                if (node.GetValueKind() == JsonValueKind.String)
                    return node.GetValue<string>();
                return node.ToJsonString();
            }
        }

        public int AsInt
        {
            get
            {
                double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double v);
                return (int)v;
            }
        }

        public bool AsBool
        {
            get
            {
                string s = Value;
                return bool.TryParse(s, out bool v) ? v : !string.IsNullOrEmpty(s);
            }
        }

        public static implicit operator string(JSONNode d)
        {
            return ReferenceEquals(d, null) ? null : d.Value;
        }

        public static implicit operator int(JSONNode d)
        {
            return ReferenceEquals(d, null) ? 0 : d.AsInt;
        }

        public override string ToString()
        {
            return node == null ? "" : node.ToJsonString(options);
        }
    }
}
