// Stand-in of the mail service's web API (SendGrid v3 mail send) on this machine: an HttpListener that takes
// POST <path> with JSON and "Authorization: Bearer <key>", prints the mail through the log and answers 202.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine.StandIn
{
    public static class MailServer
    {
        static HttpListener listener;
        static string path;
        static readonly ConcurrentQueue<string> lines = new();

        // The log is written on the game's thread: what arrived is printed at the end of the next frame.
        static MailServer() => Engine.EndOfFrame += () => { while (lines.TryDequeue(out var l)) Debug.Log(l); };

        // Listens on the host and port of the API URL (the mail setting); a second call with the same URL keeps the listener.
        public static bool Start(string apiUrl)
        {
            var u = new Uri(apiUrl);
            var prefix = $"http://{u.Host}:{u.Port}/";
            if (listener != null && listener.IsListening && listener.Prefixes.Contains(prefix)) { path = u.AbsolutePath; return true; }
            Stop();
            try { listener = new HttpListener(); listener.Prefixes.Add(prefix); listener.Start(); }
            catch (Exception e) { Debug.LogWarning("[Mail] cannot listen on " + prefix + ": " + e.Message); listener = null; return false; }
            path = u.AbsolutePath;
            var l = listener;
            Task.Run(() => Serve(l));
            return true;
        }

        public static void Stop() { try { listener?.Close(); } catch (ObjectDisposedException) { } listener = null; }

        static async Task Serve(HttpListener l)
        {
            while (l.IsListening)
            {
                HttpListenerContext c;
                try { c = await l.GetContextAsync().ConfigureAwait(false); } catch (Exception) { return; }
                var q = c.Request;
                int status = 202;
                if (q.HttpMethod != "POST" || q.Url.AbsolutePath != path) status = 404;
                else if (!(q.Headers["Authorization"] ?? "").StartsWith("Bearer ")) status = 401;
                else
                {
                    try { lines.Enqueue(Describe(JsonDocument.Parse(new StreamReader(q.InputStream).ReadToEnd()).RootElement)); }
                    catch (Exception) { status = 400; }
                }
                c.Response.StatusCode = status;
                c.Response.Close();
            }
        }

        static string Describe(JsonElement m)
        {
            var to = m.GetProperty("personalizations").EnumerateArray().SelectMany(p => p.GetProperty("to").EnumerateArray()).Select(t => t.GetProperty("email").GetString());
            var from = m.GetProperty("from");
            var body = string.Join(" / ", m.GetProperty("content").EnumerateArray().Select(x => x.GetProperty("value").GetString()));
            return $"[Mail] to {string.Join(", ", to)} from {from.GetProperty("name").GetString()} <{from.GetProperty("email").GetString()}>: {m.GetProperty("subject").GetString()} / {body}";
        }
    }
}
