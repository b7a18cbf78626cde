// Stand-in for the DeepGlint face platform server that Dg_FuncBase, Dg_FaceDataFunc and Dg_RegisterFunc call:
// api/auth/login, api/capture/faces, api/repos/persons, and the capture pictures (/pics/<person>.jpg).
// It keeps the authkeys it gave, the captures of the device and the persons registered since, and answers from them:
//   mono DeepGlintServer.exe --port 8103 --key ACCESS_KEY:SECRET_KEY --device cam-01 --persons dg-p01,dg-p02,dg-p03 --repos repo-1,repo-2
// Captures of the device from start: one per person, the first newest (1, 2, 3.. seconds before start), then the
// first person again. A registered person is captured on the device at once.
// Times are the client's convention (HttpClient.DateTimeToUNIX): seconds from the local-shifted 1970 epoch.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DeepGlintServer
{
    internal static class Program
    {
        private class Cap { public string FaceID, PersonID, Device; public int Age; public DateTime At; }

        private static readonly Dictionary<string, string> Args = new Dictionary<string, string>();
        private static readonly object Sync = new object();
        private static readonly HashSet<string> Keys = new HashSet<string>();
        private static readonly List<Cap> Caps = new List<Cap>();
        private static readonly List<JObject> Persons = new List<JObject>();
        private static readonly DateTime Epoch = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        private static string root;

        private static int Main(string[] argv)
        {
            for (int i = 0; i + 1 < argv.Length; i += 2) Args[argv[i].TrimStart('-')] = argv[i + 1];
            var persons = Arg("persons").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (persons.Count > 0) persons.Add(persons[0]);
            DateTime start = DateTime.Now;
            for (int i = 0; i < persons.Count; i++) Capture(persons[i], start.AddSeconds(-1 - i));
            root = "http://127.0.0.1:" + Arg("port", "8103") + "/";
            var l = new HttpListener();
            l.Prefixes.Add(root);
            l.Start();
            Console.WriteLine("DeepGlintServer 已启动 " + root + "，抓拍 " + Caps.Count + " 条");
            while (true)
            {
                var ctx = l.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private static string Arg(string name, string def = "") { string v; return Args.TryGetValue(name, out v) ? v : def; }

        private static long Unix(DateTime t) { return (t.Ticks - Epoch.Ticks) / 10000000; }

        private static void Capture(string person, DateTime at)
        {
            Caps.Add(new Cap { FaceID = "face-" + Guid.NewGuid().ToString("N").Substring(0, 10), PersonID = person, Device = Arg("device"), Age = 18 + person.Sum(ch => ch) % 50, At = at });
        }

        private static void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath.Trim('/');
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            int status = 200;
            string type = "application/json", note;
            byte[] bytes;
            try
            {
                if (path.StartsWith("pics/") && path.EndsWith(".jpg"))
                {
                    bytes = Pic(path.Substring(5, path.Length - 9));
                    type = "image/jpeg";
                    note = bytes.Length + " bytes";
                }
                else
                {
                    lock (Sync) note = Answer(ctx.Request, path, body, ref status).ToString(Formatting.None);
                    bytes = Encoding.UTF8.GetBytes(note);
                }
            }
            catch (Exception ex) { status = 500; note = ex.Message; bytes = Encoding.UTF8.GetBytes(Reply(500, ex.Message, null).ToString()); }
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " " + body + " -> " + status + " " + note);
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception ex) { Console.WriteLine("应答未发出: " + ex.Message); }
        }

        private static JObject Reply(int code, string msg, JToken data) { return new JObject { ["Code"] = code, ["Msg"] = msg, ["Data"] = data }; }

        private static JToken Answer(HttpListenerRequest req, string path, string body, ref int status)
        {
            var p = req.HttpMethod == "POST" ? JObject.Parse(body) : new JObject();
            if (path == "api/auth/login")
            {
                if ((string)p["access_key"] + ":" + (string)p["secret_key"] != Arg("key")) return Reply(1, "access_key或secret_key错误", null);
                string key = Guid.NewGuid().ToString("N");
                Keys.Add(key);
                return Reply(0, "OK", new JObject { ["authkey"] = key });
            }
            if (!Keys.Contains(req.Headers["authorization"] ?? ""))
            {
                status = 401;
                return Reply(401, "authkey无效", null);
            }
            if (path == "api/capture/faces")
            {
                var devices = p["LogicDeviceIDs"] is JArray ? p["LogicDeviceIDs"].Select(d => (string)d).ToList() : new List<string>();
                long from = (long?)p["StartTime"] ?? 0, to = (long?)p["EndTime"] ?? long.MaxValue;
                int limit = (int?)p["Limit"] ?? 0;
                var found = Caps.Where(c => (devices.Count == 0 || devices.Contains(c.Device)) && Unix(c.At) >= from && Unix(c.At) <= to)
                    .OrderByDescending(c => c.At).Take(limit > 0 ? limit : int.MaxValue);
                return Reply(0, "OK", new JObject
                {
                    ["CaptureFaces"] = new JArray(found.Select(c => new JObject
                    {
                        ["FaceID"] = c.FaceID, ["PersonID"] = c.PersonID, ["Gender"] = (c.Age % 2).ToString(), ["Age"] = c.Age,
                        ["ImageUrl"] = root + "pics/" + c.PersonID + ".jpg", ["LogicDeviceID"] = c.Device, ["Timestamp"] = Unix(c.At)
                    }))
                });
            }
            if (path == "api/repos/persons")
            {
                if (!Arg("repos").Split(',').Contains((string)p["RepoID"] ?? "")) return Reply(1, "RepoID不存在", null);
                if (!(p["Images"] is JArray) || !p["Images"].Any(i => !string.IsNullOrEmpty((string)i["URL"]))) return Reply(2, "图片不能为空", null);
                var person = new JObject
                {
                    ["RegisterID"] = Guid.NewGuid().ToString("N"), ["RepoID"] = p["RepoID"], ["Name"] = p["Name"],
                    ["PersonID"] = "dg-" + Guid.NewGuid().ToString("N").Substring(0, 12), ["Status"] = "Success"
                };
                Persons.Add(new JObject(person) { ["Comment"] = p["Comment"], ["Images"] = p["Images"] });
                Capture((string)person["PersonID"], DateTime.Now);
                return Reply(0, "OK", person);
            }
            status = 404;
            return Reply(404, "not found", null);
        }

        // A small face picture, its colour taken from the name.
        private static byte[] Pic(string name)
        {
            byte[] h;
            using (var md5 = MD5.Create()) h = md5.ComputeHash(Encoding.UTF8.GetBytes(name));
            using (var bmp = new Bitmap(96, 96))
            using (var g = Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.FromArgb(h[0], h[1], h[2]));
                g.FillEllipse(Brushes.Bisque, 24, 12, 48, 64);
                bmp.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }
    }
}
