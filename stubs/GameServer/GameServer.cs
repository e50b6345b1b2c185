// Stand-in for the game's server: HTTP on 127.0.0.1 at a free port. It serves the ads config and
// the more-games list from its data files (with a blank PNG for their art), keeps each device's
// best score and name (seeded from scores.json) and answers the ranked top 10 plus the caller's
// own row, takes name changes and logs views. A refused request answers "false".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public class Server : IDisposable
    {
        private class Player
        {
            public string device { get; set; }
            public string name { get; set; }
            public int score { get; set; }
        }

        private static readonly string dataDir = Path.Combine(AppContext.BaseDirectory, "GameServer");
        private readonly HttpListener listener = new HttpListener();
        private readonly List<Player> players;
        public readonly List<string> views = new List<string>();
        public readonly string Url;

        public Server()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            players = JsonSerializer.Deserialize<List<Player>>(File.ReadAllText(Path.Combine(dataDir, "scores.json")));
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                byte[] body;
                lock (players)
                {
                    body = Answer(context.Request.Url.AbsolutePath, context.Request.QueryString);
                }
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private byte[] Answer(string path, System.Collections.Specialized.NameValueCollection query)
        {
            string device = query["device"], name = query["name"];
            switch (path)
            {
                case "/ads_config":
                    return Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(dataDir, "ads_config.json")));
                case "/more_games":
                    return Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(dataDir, "more_games.json")).Replace("{base}", Url));
                case "/submit_score":
                    int score;
                    if (string.IsNullOrEmpty(device) || string.IsNullOrEmpty(name) || !int.TryParse(query["score"], out score) || string.IsNullOrEmpty(query["hash"]))
                    {
                        break;
                    }
                    Player me = Find(device);
                    if (me == null)
                    {
                        me = new Player { device = device };
                        players.Add(me);
                    }
                    me.name = name;
                    me.score = Math.Max(me.score, score);
                    return Encoding.UTF8.GetBytes("[" + Board(me) + "]\n");
                case "/change_name":
                    Player player = Find(device);
                    if (player == null || string.IsNullOrEmpty(name))
                    {
                        break;
                    }
                    player.name = name;
                    return Encoding.UTF8.GetBytes("{\"return\":true}");
                case "/log_view":
                    views.Add(query["type"] + ":" + query["id"] + ":" + device);
                    Console.WriteLine("[server] view logged: game " + query["id"]);
                    return Encoding.UTF8.GetBytes("{\"return\":true}");
                default:
                    if (path.StartsWith("/art/"))
                    {
                        return File.ReadAllBytes(Path.Combine(dataDir, "blank.png"));
                    }
                    break;
            }
            return Encoding.UTF8.GetBytes("false");
        }

        private Player Find(string device)
        {
            return players.FirstOrDefault(p => p.device == device);
        }

        // The top 10 by score, and the caller's own row after them when it is lower.
        private string Board(Player me)
        {
            List<Player> ranked = players.OrderByDescending(p => p.score).ToList();
            List<object> rows = new List<object>();
            for (int i = 0; i < ranked.Count; i++)
            {
                if (i < 10 || ranked[i] == me)
                {
                    rows.Add(new { stt = i + 1, name = ranked[i].name, score = ranked[i].score, me = ranked[i] == me });
                }
            }
            return JsonSerializer.Serialize(new { @return = true, data = rows });
        }
    }
}
