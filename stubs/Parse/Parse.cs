// Stand-in for the Parse SDK (the cloud back end): ParseCloud.CallFunctionAsync. The game's cloud
// server is not rebuilt: each call is written as one JSON line, {"function": name, "parameters":
// {...}}, to parse-calls.jsonl under Application.persistentDataPath, and the returned task is
// already completed with the default result. Nothing answers.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
    public static class ParseCloud
    {
        public const string CallsFileName = "parse-calls.jsonl";

        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        };

        /// <summary>The file the calls are written to.</summary>
        public static string CallsFilePath { get { return Path.Combine(Application.persistentDataPath, CallsFileName); } }

        public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
        {
            var buffer = new MemoryStream();
            using (var writer = new Utf8JsonWriter(buffer))
            {
                writer.WriteStartObject();
                writer.WriteString("function", name);
                writer.WritePropertyName("parameters");
                JsonSerializer.Serialize(writer, (object)parameters, options);
                writer.WriteEndObject();
            }
            string line = Encoding.UTF8.GetString(buffer.ToArray());
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllText(CallsFilePath, line + "\n");
            return Task.FromResult(default(T));
        }
    }
}
