// Stand-in for the Facebook SDK's Facebook.MiniJSON.Json: JSON to Dictionary<string, object>, List<object>, string, long, double, bool.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        // Null when the text is not JSON.
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                {
                    return Convert(JToken.ReadFrom(reader));
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            // Objects other than dictionaries, lists, strings, numbers and booleans are written by
            // Json.NET as JSON objects of their public members, where the SDK's MiniJSON writes
            // their ToString() as a string.
            return JsonConvert.SerializeObject(obj);
        }

        private static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in ((JObject)token).Properties())
                    {
                        dict[p.Name] = Convert(p.Value);
                    }
                    return dict;
                case JTokenType.Array:
                    var list = new List<object>();
                    foreach (var item in (JArray)token)
                    {
                        list.Add(Convert(item));
                    }
                    return list;
                case JTokenType.Integer:
                    return token.ToObject<long>();
                case JTokenType.Float:
                    return token.ToObject<double>();
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return (string)token;
            }
        }
    }
}
