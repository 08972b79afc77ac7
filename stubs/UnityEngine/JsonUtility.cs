// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Turns an object's public fields into JSON and back.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }
}
