using System;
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
            return (reader.Value as string)?.Trim();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((string)value).Trim());
        }
    }
}
