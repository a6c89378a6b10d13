// Stand-in for Unity's JsonUtility (over System.Text.Json, Unity's field rules: serialized fields only,
// missing fields keep their values) and WWW (over HttpClient; file:// URLs read the file).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static JsonDocument Parse(string json)
        {
            try { return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            using var doc = Parse(json);
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            var o = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
            Serialization.ReadInto(doc.RootElement, o, null);
            return o;
        }
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Serialization.Write(w, obj, obj.GetType());
            return Encoding.UTF8.GetString(ms.ToArray());
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        /// <summary>
        /// Requests that take longer than 30 seconds end with the timeout caught in Fetch and
        /// reported through error in this stub, while Unity's WWW sets no such time limit.
        /// </summary>
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<(byte[] data, string error)> m_Task;
        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            m_Task = Fetch(url);
        }
        static async Task<(byte[], string)> Fetch(string url)
        {
            try
            {
                if (url.StartsWith("file://")) return (await File.ReadAllBytesAsync(new Uri(url).LocalPath), null);
                using var r = await s_Client.GetAsync(url);
                var b = await r.Content.ReadAsByteArrayAsync();
                return r.IsSuccessStatusCode ? (b, null) : (b, $"{(int)r.StatusCode} {r.ReasonPhrase}");
            }
            catch (Exception e) { return (new byte[0], e.InnerException?.Message ?? e.Message); }
        }
        public bool isDone => m_Task.IsCompleted;
        public string error => isDone ? m_Task.Result.error : null;
        public string text => isDone ? Encoding.UTF8.GetString(m_Task.Result.data) : "";
        public override bool keepWaiting => !isDone;
        // Fetch already releases its response; no native buffers are held here.
        public void Dispose() { }
    }
}
