using System.IO;
using System.Text.Json;

namespace Midelio
{
    /// <summary>
    /// Saves and loads the game's data objects (public fields) to and from files.
    /// </summary>
    public static class Serializer
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static void SaveSerializableObjectToFile<T>(T obj, string path)
        {
            File.WriteAllText(path, JsonSerializer.Serialize(obj, Options));
        }

        /// <summary>
        /// default(T) when there is no file yet.
        /// </summary>
        public static T LoadSerializableObjectFromFile<T>(string path)
        {
            if (!File.Exists(path))
                return default(T);
            return JsonSerializer.Deserialize<T>(File.ReadAllText(path), Options);
        }
    }
}
