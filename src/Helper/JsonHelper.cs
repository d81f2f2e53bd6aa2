using Newtonsoft.Json;

namespace QuaviNia.XTime.Helper;

public static class JsonHelper
{
    /// <summary>
    /// Null stays null, so an absent value is stored as no JSON text at all.
    /// </summary>
    public static string SerializeObject(object value)
    {
        return value == null ? null : JsonConvert.SerializeObject(value);
    }

    public static T JsonToObject<T>(string json)
    {
        return string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json);
    }

    public static T Deserialize<T>(string json)
    {
        return JsonToObject<T>(json);
    }
}
