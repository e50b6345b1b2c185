// Stand-in for the SimpleJSON library's JSONNode and JSONArray (the members the game reads); the
// parsing is System.Text.Json's.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public static JSONNode Parse(string aJSON)
        {
            JsonElement root = JsonDocument.Parse(aJSON).RootElement;
            return root.ValueKind == JsonValueKind.Array ? new JSONArray(root) : new JSONNode(root);
        }

        internal static JSONNode Wrap(JsonElement e)
        {
            return e.ValueKind == JsonValueKind.Array ? new JSONArray(e) : new JSONNode(e);
        }

        public JSONNode this[string key]
        {
            get
            {
                // A missing key gives a node that is not equal to null and reads as empty.
                // SimpleJSON instead returns a lazy creator that compares equal to null.
                return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement e) ? Wrap(e) : new JSONNode(default(JsonElement));
            }
        }

        public JSONNode this[int index]
        {
            // An index past the end, or on a node that is not an array, throws here. SimpleJSON
            // gives null or a null-equal node instead.
            get { return Wrap(element[index]); }
        }

        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String:
                        return element.GetString();
                    case JsonValueKind.Undefined:
                    case JsonValueKind.Null:
                        return string.Empty;
                    default:
                        return element.GetRawText();
                }
            }
        }

        public int AsInt
        {
            get
            {
                double d;
                return double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
        }

        public bool AsBool
        {
            get
            {
                bool b;
                return bool.TryParse(Value, out b) ? b : !string.IsNullOrEmpty(Value) && Value != "0";
            }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        public int Count
        {
            get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
        }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element) : base(element)
        {
        }

        public IEnumerable<JSONNode> Children
        {
            get
            {
                foreach (JsonElement e in element.EnumerateArray())
                {
                    yield return Wrap(e);
                }
            }
        }
    }
}
