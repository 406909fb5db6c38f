// Stand-in for the game's backend server: answers the game's form POSTs on loopback, keeping data in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServerStandIn
{
    public class GameServer
    {
        static readonly string[] savePaths = { "SaveLevel", "SaveLifes", "SaveCoins", "SaveMaxLifes" };
        readonly int port;
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Dictionary<string, string>> users = new Dictionary<string, Dictionary<string, string>>();
        Thread thread;

        public GameServer(int port) { this.port = port; }

        public string Url => "http://127.0.0.1:" + port;

        public void Start()
        {
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
            thread.Start();
        }

        public void Stop()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
            thread?.Join(1000);
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; } // listener stopped
                try { Handle(ctx); }
                catch (Exception ex) { Console.WriteLine("GameServer: error " + ex.Message); }
                finally { try { ctx.Response.Close(); } catch (Exception) { } }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            string name = path.StartsWith("/") && path.EndsWith(".php") ? path.Substring(1, path.Length - 5) : null;
            if (ctx.Request.HttpMethod != "POST" || !(savePaths.Contains(name) || name == "GetCoins" || name == "GetLifes"))
            {
                Console.WriteLine("GameServer: 404 " + ctx.Request.HttpMethod + " " + path);
                ctx.Response.StatusCode = 404;
                return;
            }
            string body;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var form = ParseForm(body);
            Console.WriteLine("GameServer: " + name + string.Concat(form.Select(kv => " " + kv.Key + "=" + kv.Value)));

            string id = form.Where(kv => kv.Key == "id").Select(kv => kv.Value).LastOrDefault() ?? "";
            users.TryGetValue(id, out var user);
            string answer = "response";
            if (savePaths.Contains(name))
            {
                if (user == null) users[id] = user = new Dictionary<string, string>();
                foreach (var kv in form) if (kv.Key != "id") user[kv.Key] = kv.Value;
            }
            else if (name == "GetCoins" && user != null && user.ContainsKey("coins"))
                answer = "{\"id\":" + Id(id) + ",\"coins\":" + Num(user["coins"]) + "}";
            else if (name == "GetLifes" && user != null && user.ContainsKey("lifes"))
                answer = "{\"id\":" + Id(id) + ",\"lifes\":" + Num(user["lifes"]) + ",\"maxLifes\":" + Num(Get(user, "maxLifes"))
                    + ",\"lifeTimer\":" + Str(Get(user, "lifeTimer")) + "}";

            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        static List<KeyValuePair<string, string>> ParseForm(string body)
        {
            var list = new List<KeyValuePair<string, string>>();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? "" : pair.Substring(eq + 1);
                list.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(key), WebUtility.UrlDecode(value)));
            }
            return list;
        }

        static string Get(Dictionary<string, string> user, string key) => user.TryGetValue(key, out var v) ? v : null;

        // id: bare number when all digits, else a JSON string.
        static string Id(string id) => Regex.IsMatch(id, "^[0-9]+$") ? id : Str(id);

        // Other numeric fields: bare when they look like an integer; 0 when missing; a JSON string otherwise.
        static string Num(string v) => v == null ? "0" : Regex.IsMatch(v, "^-?[0-9]+$") ? v : Str(v);

        static string Str(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (char c in s ?? "")
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            return sb.Append('"').ToString();
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 5080;
            for (int i = 0; i < args.Length - 1; i++)
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
            var server = new GameServer(port);
            server.Start();
            Console.WriteLine("GameServer listening on " + server.Url);
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            done.Wait();
            server.Stop();
        }
    }
}
