using System;
using System.Globalization;
using Newtonsoft.Json;

namespace VetWebApi.Attributes
{
    /// <summary>
    /// Trims the strings the API reads and writes (fixed-length char columns come padded).
    /// </summary>
    public class TrimmingConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(string);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Numbers and dates come already parsed: they are read as the text Json.NET gives a string property.
            if (reader.Value == null)
                return null;
            return (reader.TokenType == JsonToken.Date
                ? ((DateTime)reader.Value).ToString("yyyy-MM-ddTHH:mm:ss.FFFFFFFK", CultureInfo.InvariantCulture)
                : Convert.ToString(reader.Value, CultureInfo.InvariantCulture)).Trim();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((string)value).Trim());
        }
    }
}
