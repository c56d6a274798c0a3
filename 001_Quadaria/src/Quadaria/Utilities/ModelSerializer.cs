using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Quadaria.Models;

namespace Quadaria.Utilities
{
    /// <summary>
    /// Serializes models: the binary formatter for the host's documents, JSON and BSON for export
    /// and import.
    /// </summary>
    public class ModelSerializer
    {
        private static readonly ModelSerializer instance = new ModelSerializer();

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
        };

        public IFormatter Formatter { get; } = new BinaryFormatter();

        public static ModelSerializer GetInstance()
        {
            return instance;
        }

        public static string ToJson(Model model)
        {
            return JsonConvert.SerializeObject(model, typeof(Model), settings);
        }

        public static Model FromJson(string json)
        {
            return JsonConvert.DeserializeObject<Model>(json, settings);
        }

        public static MemoryStream ToBson(Model model)
        {
            MemoryStream ms = new MemoryStream();
            // CloseOutput = false keeps ms open after the writer is disposed, and Position = 0
            // lets the caller read from the start.
            using (BsonWriter writer = new BsonWriter(ms) { CloseOutput = false })
                JsonSerializer.Create(settings).Serialize(writer, model, typeof(Model));
            ms.Position = 0;
            return ms;
        }

        public static Model FromBson(Stream stream)
        {
            // CloseInput = false leaves the stream open for its owner; reading starts at the
            // current position.
            using (BsonReader reader = new BsonReader(stream) { CloseInput = false })
                return JsonSerializer.Create(settings).Deserialize<Model>(reader);
        }
    }
}
