// Stand-in for the product's HTTP services that the add-in calls (they can't be had): the log-upload
// address service and the upload target it hands out (UploadLog), the knowledge-point catalogue
// (HttpGetTopic), the picture-to-knowledge service (AIGetKnowledge; a plain answer from the catalogue,
// no recognition), and the upload of the paper files by the companion stand-in.
// Start: mono Server.exe <port> <storage folder> [catalogue.json]   (listens on 127.0.0.1 only)
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Server
{
    public class ServiceStandIn
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string baseUrl;
        private readonly string storage;
        // subject id → school type → knowledge-point tree [{id,name,sub:[{id,name,sub:[{id,name}]}]}]
        private readonly Dictionary<string, Dictionary<string, JArray>> catalogue;

        public ServiceStandIn(int port, string storageFolder, string catalogueFile)
        {
            baseUrl = "http://127.0.0.1:" + port + "/";
            storage = Path.GetFullPath(storageFolder);
            catalogue = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, JArray>>>(File.ReadAllText(catalogueFile, Encoding.UTF8));
            listener.Prefixes.Add(baseUrl);
        }

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Server.exe <port> <storage folder> [catalogue.json]");
                Environment.Exit(2);
            }
            string catalogueFile = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.json");
            ServiceStandIn server = new ServiceStandIn(int.Parse(args[0]), args[1], catalogueFile);
            server.Start();
            Console.WriteLine("listening on " + server.baseUrl + ", storing under " + server.storage);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            Directory.CreateDirectory(storage);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); }
                    catch (HttpListenerException) { break; }
                    catch (ObjectDisposedException) { break; }
                    ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            string[] seg = req.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            int status = 200;
            string body = "";
            try
            {
                if (req.HttpMethod == "GET" && seg.Length == 1 && seg[0] == "logossaddr")
                {
                    // The upload address for this uuid's log; the caller PUTs the zip there.
                    string uuid = req.QueryString["uuid"];
                    if (string.IsNullOrEmpty(req.QueryString["tokenchar"]))
                        status = 401;
                    else if (string.IsNullOrEmpty(uuid) || !SafeName(uuid))
                        status = 400;
                    else
                        body = baseUrl + "oss/log/" + Uri.EscapeDataString(uuid + "_Log.zip");
                }
                else if (req.HttpMethod == "PUT" && ((seg.Length == 3 && seg[0] == "oss" && seg[1] == "log") || (seg.Length == 3 && seg[0] == "upload")))
                {
                    // oss/log/<uuid>_Log.zip → <storage>/log/…; upload/<uuid>/<file> → <storage>/upload/<uuid>/<file>
                    if (!seg.Skip(1).All(SafeName))
                        status = 400;
                    else
                    {
                        string dir = Path.Combine(storage, seg[0] == "oss" ? "log" : Path.Combine("upload", seg[1]));
                        Directory.CreateDirectory(dir);
                        using (FileStream fs = File.Create(Path.Combine(dir, seg[2])))
                            req.InputStream.CopyTo(fs);
                    }
                }
                else if (req.HttpMethod == "GET" && seg.Length == 6 && seg[0] == "qb" && seg[1] == "knowledge-points" && seg[2] == "subjects" && seg[4] == "school-type")
                {
                    if (!HasBearer(req))
                        status = 401;
                    else
                        body = Tree(seg[3], seg[5]).ToString(Formatting.None);
                }
                else if (req.HttpMethod == "POST" && seg.Length == 2 && seg[0] == "kpoints" && seg[1] == "picture")
                {
                    if (!HasBearer(req))
                        status = 401;
                    else
                    {
                        byte[] picture;
                        using (MemoryStream ms = new MemoryStream())
                        {
                            req.InputStream.CopyTo(ms);
                            picture = ms.ToArray();
                        }
                        body = PictureKnowledge(req.QueryString["subject_id"], req.QueryString["grade_id"], picture);
                    }
                }
                else
                    status = 404;
            }
            catch (Exception e)
            {
                status = 500;
                body = e.Message;
            }
            if (status != 200 && body == "")
                body = ((HttpStatusCode)status).ToString();
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = body.StartsWith("{") || body.StartsWith("[") ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
            Console.WriteLine(req.HttpMethod + " " + req.Url.PathAndQuery.Split('?')[0] + " → " + status);
        }

        /// <summary>The tree of a subject for a school type; an unknown one is an empty list.</summary>
        private JArray Tree(string subject, string schoolType)
        {
            Dictionary<string, JArray> bySchool;
            JArray tree;
            if (subject != null && schoolType != null && catalogue.TryGetValue(subject, out bySchool) && bySchool.TryGetValue(schoolType, out tree))
                return tree;
            return new JArray();
        }

        /// <summary>
        /// {"knowledges":[{subject,id,name}]}: no recognition, one leaf point of the subject's tree,
        /// picked by the picture's bytes so that the same picture always gets the same point. An empty
        /// picture or an unknown subject gets an empty list.
        /// </summary>
        private string PictureKnowledge(string subject, string schoolType, byte[] picture)
        {
            List<JToken> leaves = Tree(subject, schoolType).Descendants().OfType<JObject>()
                .Where(p => p["sub"] == null || !p["sub"].HasValues).Cast<JToken>().ToList();
            JArray knowledges = new JArray();
            if (leaves.Count > 0 && picture.Length > 0)
            {
                JToken leaf = leaves[(int)(picture.Aggregate(0L, (s, b) => s + b) % leaves.Count)];
                knowledges.Add(new JObject { { "subject", int.Parse(subject) }, { "id", leaf["id"].ToString() }, { "name", leaf["name"] } });
            }
            return new JObject { { "knowledges", knowledges } }.ToString(Formatting.None);
        }

        private static bool HasBearer(HttpListenerRequest req)
        {
            string auth = req.Headers["Authorization"] ?? "";
            return auth.StartsWith("Bearer ") && auth.Substring(7).Trim() != "";
        }

        /// <summary>A single path segment that names a file: no separators, no "." or "..".</summary>
        private static bool SafeName(string s)
        {
            return s != "" && s != "." && s != ".." && s.IndexOfAny(new[] { '/', '\\' }) < 0;
        }
    }
}
