/*
 * Thin JSON wrappers over Newtonsoft.Json; SerializeDeserialize returns a new value rebuilt from
 * the JSON text.
 */
using Newtonsoft.Json;

namespace INextimage.Pipes {
    public static class SerializeHelper {
        public static string Serialize<T>(T data) => JsonConvert.SerializeObject(data);
        public static T    Deserialize<T>(string data) => JsonConvert.DeserializeObject<T>(data);
        public static T    SerializeDeserialize<T>(T data) => Deserialize<T>(Serialize(data));
    }
}
