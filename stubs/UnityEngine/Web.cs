// Stand-in for the Unity engine (UnityEngine): only what the game's scripts and the host use.
// WWW, WWWForm and JsonUtility; the namespace UnityEngine.Networking exists only so that `using` compiles.
//
// WWW posts its form over real HTTP, synchronously in its constructor (timeout 5 s), so it is done at once.
// Setting: when the environment variable GAME_SERVER_URL is set (e.g. http://127.0.0.1:5080), the scheme, host and
// port of every WWW request URL are replaced by it; the path and query are kept. This points the game at a local server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        /// <summary>Posts the form (application/x-www-form-urlencoded) and waits for the answer.</summary>
        public WWW(string url, WWWForm form)
        {
            try
            {
                var server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
                if (!string.IsNullOrEmpty(server))
                {
                    var s = new Uri(server);
                    url = new UriBuilder(new Uri(url)) { Scheme = s.Scheme, Host = s.Host, Port = s.Port }.Uri.AbsoluteUri;
                }
                using var content = new FormUrlEncodedContent(form?.fields ?? new List<KeyValuePair<string, string>>());
                using var response = client.PostAsync(url, content).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone => true;
        /// <summary>Null on success; otherwise the failure message (also for a non-2xx status).</summary>
        public string error { get; private set; }
        /// <summary>The response body.</summary>
        public string text { get; private set; } = "";
        public void Dispose() { }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString,
            Converters = { new LenientString() },
        };

        /// <summary>A new T whose public fields are filled from the JSON; missing fields keep their defaults.</summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

        // A string field also accepts a number (kept as written).
        sealed class LenientString : JsonConverter<string>
        {
            public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
                reader.TokenType switch
                {
                    JsonTokenType.String => reader.GetString(),
                    JsonTokenType.Number => System.Text.Encoding.UTF8.GetString(reader.ValueSpan),
                    JsonTokenType.Null => null,
                    _ => throw new JsonException("Expected a string."),
                };
            public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options) => writer.WriteStringValue(value);
        }
    }
}

namespace UnityEngine.Networking
{
    // Placeholder: the game has `using UnityEngine.Networking;` but uses nothing from it.
    internal static class NetworkingPlaceholder { }
}
