/*
 * Stores typed session values as Json.NET strings and reads them back.
 */
using System.Text;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace ScannerWebRemoteControl.ExtensionMethods
{
    public static class ISessionExtensions
    {
        public static void Set<T>(this ISession session, string key, T value)
        {
            session.SetString(key, JsonConvert.SerializeObject(value));
        }
        public static T Get<T>(this ISession session, string key, T defaultValue = default(T))
        {
            string value = session.GetString(key);
            // A missing key returns defaultValue, but a stored JSON null deserializes to
            // default(T) instead.
            return value == null ? defaultValue : JsonConvert.DeserializeObject<T>(value);
        }
    }
}
