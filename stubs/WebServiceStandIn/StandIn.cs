// Stand-in for the web services that the libraries call: fanart.tv (v1 movie and v3 TV
// endpoints), TMDB v3 (movie by IMDb id, configuration, releases, trailers) and the image files
// on their hosts. It listens on 127.0.0.1 and answers requests sent to it as an HTTP proxy, by
// host and path, computing each answer from its own small data set (data.json and images/).
// Anything it does not hold gets 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebServiceStandIn
{
    public class StandIn : IDisposable
    {
        private TcpListener listener;
        private JObject data;

        public int port { get; private set; }

        /// <summary>
        /// Starts listening at once; port 0 takes a free one, which port then tells.
        /// </summary>
        public StandIn(int port)
        {
            using (StreamReader reader = new StreamReader(resource("data.json")))
            {
                data = JObject.Parse(reader.ReadToEnd());
            }
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            this.port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(accept) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            using (StandIn standIn = new StandIn(int.Parse(args[0])))
            {
                Console.WriteLine("Web-service stand-in: proxy on http://127.0.0.1:" + standIn.port + "/ (Ctrl+C ends it)");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private void accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(state => serve(client));
                }
            }
            catch (SocketException)
            {
                // Dispose stopped the listener.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                // A proxy request names the whole URL: "GET http://host/path HTTP/1.1".
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                string contentType = "text/plain";
                Uri url;
                byte[] body = request.Length == 3 && Uri.TryCreate(request[1], UriKind.Absolute, out url) ? answer(url, out contentType) : null;
                string status = body == null ? "404 Not Found" : "200 OK";
                body = body ?? Encoding.ASCII.GetBytes("Not found");
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + contentType + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }

        /// <summary>
        /// The answer to one URL, or null for 404.
        /// </summary>
        private byte[] answer(Uri url, out string contentType)
        {
            contentType = "application/json";
            string[] path = url.AbsolutePath.Trim('/').Split('/');
            switch (url.Host)
            {
                case "api.fanart.tv":
                    // webservice/movie/{key}/{imdbId}/json/{type}/{sort}/{limit}
                    if (path.Length == 8 && path[0] == "webservice" && path[1] == "movie" && path[4] == "json")
                    {
                        return json(fanartMovie(path[3], path[5], path[6]));
                    }
                    return null;
                case "webservice.fanart.tv":
                    // v3/tv/{id}
                    if (path.Length == 3 && path[0] == "v3" && path[1] == "tv")
                    {
                        return json(data["tv"][path[2]]);
                    }
                    return null;
                case "api.themoviedb.org":
                    return json(tmdb(path));
                case "image.tmdb.org":
                case "assets.fanart.tv":
                    contentType = "image/png";
                    Stream image = url.AbsolutePath.EndsWith(".png") ? resource(path[path.Length - 1]) : null;
                    if (image == null)
                    {
                        return null;
                    }
                    using (MemoryStream bytes = new MemoryStream())
                    {
                        image.CopyTo(bytes);
                        return bytes.ToArray();
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// fanart.tv's v1 movie answer: one property named by the film's title, holding the ids
        /// and the artwork arrays of the type asked for ("all" gives every one), sorted by sort:
        /// 1 most liked first, 2 newest first, 3 oldest first.
        /// </summary>
        private JToken fanartMovie(string imdbId, string type, string sort)
        {
            JToken film = data["fanart"][imdbId];
            if (film == null)
            {
                return null;
            }
            JObject movie = new JObject(new JProperty("imdb_id", film["imdb_id"]), new JProperty("tmdb_id", film["tmdb_id"]));
            foreach (JProperty kind in ((JObject)film["art"]).Properties())
            {
                if (type == "all" || type == kind.Name)
                {
                    IEnumerable<JToken> entries = kind.Value;
                    switch (sort)
                    {
                        case "1":
                            entries = entries.OrderByDescending(entry => (int)entry["likes"]);
                            break;
                        case "2":
                            entries = entries.OrderByDescending(entry => (int)entry["id"]);
                            break;
                        case "3":
                            entries = entries.OrderBy(entry => (int)entry["id"]);
                            break;
                    }
                    movie.Add(kind.Name, new JArray(entries));
                }
            }
            return new JObject(new JProperty((string)film["title"], movie));
        }

        /// <summary>
        /// 3/configuration, 3/movie/{imdbId or id}, 3/movie/{id}/releases, 3/movie/{id}/trailers.
        /// </summary>
        private JToken tmdb(string[] path)
        {
            if (path.Length == 2 && path[0] == "3" && path[1] == "configuration")
            {
                return data["tmdb"]["configuration"];
            }
            if (path.Length < 3 || path.Length > 4 || path[0] != "3" || path[1] != "movie")
            {
                return null;
            }
            JToken record = data["tmdb"]["movies"].FirstOrDefault(m => (string)m["movie"]["imdb_id"] == path[2] || (string)m["movie"]["id"] == path[2]);
            if (record == null)
            {
                return null;
            }
            if (path.Length == 3)
            {
                return record["movie"];
            }
            JToken part = record[path[3]];
            if (part == null)
            {
                return null;
            }
            JObject answer = (JObject)part.DeepClone();
            answer.AddFirst(new JProperty("id", record["movie"]["id"]));
            return answer;
        }

        private static byte[] json(JToken token)
        {
            return token == null ? null : Encoding.UTF8.GetBytes(token.ToString(Formatting.None));
        }

        private static Stream resource(string name)
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
        }
    }
}
