using System;
using System.Globalization;
using Jayrock.Json;
using Jayrock.Json.Conversion;

namespace net.xhfz.common
{
    /// <summary>
    /// Reads fields of JSON objects.
    /// </summary>
    public class JsonUtil
    {
        /// <summary>
        /// Gives the field's text (a string as is, anything else as its JSON text), or the default when it is absent.
        /// </summary>
        public static string getString(JsonObject obj, string key, string defaultValue)
        {
            object value = obj[key];
            if (value == null)
                return defaultValue;
            if (value is string)
                return (string)value;
            if (value is bool)
                return (bool)value ? "true" : "false";
            return Convert.ToString(value, CultureInfo.InvariantCulture);    // JsonObject and JsonArray give their JSON text
        }

        /// <summary>
        /// Gives the field's text from JSON object text, or null when it is absent.
        /// </summary>
        public static string getString(object json, string key)
        {
            return getString((JsonObject)JsonConvert.Import((string)json), key, null);
        }

        /// <summary>
        /// Gives the field's number from JSON object text.
        /// </summary>
        public static int getInt(object json, string key)
        {
            return Convert.ToInt32(((JsonObject)JsonConvert.Import((string)json))[key]);
        }
    }
}
