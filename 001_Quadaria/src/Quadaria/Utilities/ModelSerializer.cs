/*
 * Serializes models through one shared instance and static helpers: a binary formatter whose
 * binder limits the types it may build, and JSON and BSON conversions that share one settings
 * object. The binder resolves each type name the formatter reads and throws a
 * SerializationException for any type it does not admit, which stops the whole read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Quadaria.Models;

namespace Quadaria.Utilities
{
    /// <summary>
    /// Serializes models: the binary formatter for the host's documents and old cross-section tables,
    /// JSON and BSON for export and import.
    /// </summary>
    public class ModelSerializer
    {
        private static readonly ModelSerializer instance = new ModelSerializer();

        /// <summary>
        /// Auto writes a type name only where the runtime type differs from the declared one, and
        /// Objects adds ids and references so shared objects come back as one; reading needs these
        /// same settings.
        /// </summary>
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
        };

        public IFormatter Formatter { get; } = new BinaryFormatter { Binder = new ModelBinder() };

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
            // With CloseOutput false the stream stays open after the writer is disposed, and
            // rewinding it lets the caller read from the start.
            using (BsonWriter writer = new BsonWriter(ms) { CloseOutput = false })
                JsonSerializer.Create(settings).Serialize(writer, model, typeof(Model));
            ms.Position = 0;
            return ms;
        }

        public static Model FromBson(Stream stream)
        {
            // CloseInput false leaves the caller's stream open, so the caller still owns and
            // disposes it.
            using (BsonReader reader = new BsonReader(stream) { CloseInput = false })
                return JsonSerializer.Create(settings).Deserialize<Model>(reader);
        }

        /// <summary>
        /// Lets the binary formatter build only this library's types and the plain values, arrays,
        /// tuples and generic collections that hold them, so a document or table from elsewhere can't
        /// make others.
        /// </summary>
        private sealed class ModelBinder : SerializationBinder
        {
            private static readonly Type[] plain =
                { typeof(object), typeof(string), typeof(decimal), typeof(Guid), typeof(DateTime), typeof(Color), typeof(HashSet<>) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !allowed(type))
                    throw new SerializationException("The type '" + typeName + "' can not be read.");
                return type;
            }

            private static bool allowed(Type type)
            {
                // Arrays, pointers and by-ref types are judged by their element type, so Foo[] is
                // allowed exactly when Foo is.
                if (type.HasElementType)
                    return allowed(type.GetElementType());
                // Every generic argument must pass on its own, so a List of an admitted type
                // passes and a List of any other type fails.
                if (type.IsGenericType && !type.GetGenericArguments().All(allowed))
                    return false;
                // Any enum and primitive passes, the plain list admits HashSet<> by its open
                // definition, and core-library generic collections and generic System types such
                // as tuples pass as well.
                return type.Assembly == typeof(ModelBinder).Assembly || type.IsPrimitive || type.IsEnum
                    || plain.Contains(type.IsGenericType ? type.GetGenericTypeDefinition() : type)
                    || (type.Assembly == typeof(object).Assembly
                        && (type.Namespace == "System.Collections.Generic" || (type.IsGenericType && type.Namespace == "System")));
            }
        }
    }
}
