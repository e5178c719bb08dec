using Newtonsoft.Json;

namespace VALMEBEX.WebSync.Server
{
    /// <summary>
    /// Turns objects into JSON text and back, handing on to Newtonsoft.Json.
    /// </summary>
    public static class Json
    {
        public static string Serialize<T>(T value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
