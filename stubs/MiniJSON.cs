// Stand-in for MiniJSON (MiniJSON.Json), handing on to System.Text.Json: objects as Dictionary<string, object>,
// arrays as List<object>, whole numbers as long, other numbers as double, null for text that does not parse.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                using (JsonDocument pDocument = JsonDocument.Parse(json))
                    return Convert(pDocument.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JsonElement pElement)
        {
            switch (pElement.ValueKind)
            {
                case JsonValueKind.Object:
                    return pElement.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array:
                    return pElement.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String:
                    return pElement.GetString();
                case JsonValueKind.Number:
                    long nValue;
                    return pElement.TryGetInt64(out nValue) ? (object)nValue : pElement.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
