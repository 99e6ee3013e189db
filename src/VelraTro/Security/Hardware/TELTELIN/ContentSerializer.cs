/*
 * Serializes and deserializes content as JSON with Json.NET's default settings, unlike the vendor
 * HTTP calls, which pass Constant.WebApiSerializerSettings.
 */
using VelraTro.Security.Hardware.TELTELIN.Abstractions;
using Newtonsoft.Json;
using System;

namespace VelraTro.Security.Hardware.TELTELIN
{
    public class ContentSerializer : Abstractions.IContentSerializer
    {
        public T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }

        public object Deserialize(string value, Type type)
        {
            return JsonConvert.DeserializeObject(value, type);
        }

        public string Serialize<T>(T value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
