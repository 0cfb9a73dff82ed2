// Stand-in for the Jayrock JSON library's import: the text is parsed by Newtonsoft.Json and
// turned into JsonObject, JsonArray, string, number, bool or null.
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Jayrock.Json.Conversion
{
    public static class JsonConvert
    {
        /// <summary>
        /// Reads JSON text.
        /// </summary>
        public static object Import(string text)
        {
            JsonTextReader reader = new JsonTextReader(new StringReader(text));
            reader.DateParseHandling = DateParseHandling.None;
            return Convert(JToken.ReadFrom(reader));
        }

        private static object Convert(JToken token)
        {
            if (token is JObject)
            {
                JsonObject obj = new JsonObject();
                foreach (JProperty property in ((JObject)token).Properties())
                {
                    obj[property.Name] = Convert(property.Value);
                }
                return obj;
            }
            if (token is JArray)
            {
                JsonArray array = new JsonArray();
                foreach (JToken item in (JArray)token)
                {
                    ((IList)array).Add(Convert(item));
                }
                return array;
            }
            return ((JValue)token).Value;
        }
    }
}
