// Stand-in of UnityEngine.WWW (Unity engine): a web request sent with HttpClient; yield it in a coroutine to wait for it.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<(byte[] body, string error)> task;
        public string url { get; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) req.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (var h in headers)
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            task = Send(req);
        }

        static async Task<(byte[], string)> Send(HttpRequestMessage req)
        {
            try
            {
                using var res = await client.SendAsync(req).ConfigureAwait(false);
                var body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                return (body, res.IsSuccessStatusCode ? null : (int)res.StatusCode + " " + res.ReasonPhrase);
            }
            catch (Exception e) { return (new byte[0], e.Message); }
        }

        public bool isDone => task.IsCompleted;
        // Frames take no real time here: each frame a coroutine waits on the request gives it a frame's worth (20 ms) of it.
        public override bool keepWaiting => !task.Wait(20);
        public float progress => isDone ? 1 : 0;
        public byte[] bytes => isDone ? task.Result.body : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public string error => isDone ? task.Result.error : null;
        public void Dispose() { }
    }
}
