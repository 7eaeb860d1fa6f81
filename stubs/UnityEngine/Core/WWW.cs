// Stand-in for UnityEngine: WWW, a web request — a real HTTP GET of the given address, done in the
// background; a coroutine can wait for it.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task request;
        byte[] body;
        string failure;

        public WWW(string url)
        {
            request = Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage response = await client.GetAsync(url);
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { failure = e.Message; }
            });
        }

        public bool isDone => request.IsCompleted;
        public string error => isDone ? failure : null;
        public string text => isDone && body != null ? Encoding.UTF8.GetString(body) : "";

        // Form encoding: spaces become "+".
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
