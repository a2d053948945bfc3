// Stand-in of Unity's WWW and WWWForm: real HTTP requests (GET, or POST of an urlencoded form),
// made at once in the constructor through HttpClient with the proxy named by http_proxy.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
    }

    public sealed class WWW : CustomYieldInstruction
    {
        static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();

        public string url { get; }
        public string text { get; } = "";
        /// <summary>null on success; the failure's message, or e.g. "404 Not Found" for a non-2xx answer.</summary>
        public string error { get; }
        public override bool keepWaiting => false;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using var response = Client().Send(request);
                text = Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                text = "";
                error = e.Message;
            }
        }

        /// <summary>One client per distinct http_proxy value (read at each request); no proxy when unset.</summary>
        static HttpClient Client()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? "";
            lock (clients)
            {
                if (!clients.TryGetValue(proxy, out var client))
                {
                    var handler = new SocketsHttpHandler { UseProxy = proxy != "", ConnectTimeout = TimeSpan.FromSeconds(10) };
                    if (proxy != "") handler.Proxy = new WebProxy(proxy);
                    clients[proxy] = client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
                }
                return client;
            }
        }

        /// <summary>Form-style escaping as Unity's: '+' for spaces.</summary>
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}

namespace UnityEngine.Networking
{
    public static class UnityWebRequest
    {
    }
}
