// Stand-in for the ReadSense face platform server that the Rs_* Func classes call (dianji on face_url,
// qiangji on face_url2: one server answers both): users/sign_in, company/events,
// company/reports/group_by_event, company/customers, and the pictures its events point at (/pics/<name>.jpg).
// It keeps the events of the data file it is started with plus the members registered since, and answers from them:
//   mono ReadSenseServer.exe --port 8101 --account 13800000000:123456 --events events.json
// --account phone:password may be repeated. An event in the file:
//   {"person_id":..,"shop_id":..,"gender":1 男/0 女,"age":..,"ago":seconds before start,"picture":false = no url}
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

namespace ReadSenseServer
{
    internal static class Program
    {
        private class Ev { public long Id; public string Person; public long Shop; public int Gender; public int? Age; public DateTime At; public bool Pic; }

        private static readonly Dictionary<string, List<string>> Args = new Dictionary<string, List<string>>();
        private static readonly object Sync = new object();
        private static readonly List<Ev> Events = new List<Ev>();
        private static readonly HashSet<string> Members = new HashSet<string>();
        private static readonly Dictionary<string, string> Tokens = new Dictionary<string, string>(); // token -> phone
        private static readonly DateTime Epoch = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        private static string root;
        private static long customers;

        private static int Main(string[] argv)
        {
            for (int i = 0; i + 1 < argv.Length; i += 2)
            {
                string k = argv[i].TrimStart('-');
                if (!Args.ContainsKey(k)) Args[k] = new List<string>();
                Args[k].Add(argv[i + 1]);
            }
            DateTime start = DateTime.Now;
            foreach (JObject e in JArray.Parse(File.ReadAllText(Arg("events", "events.json"))))
                Events.Add(new Ev
                {
                    Id = Events.Count + 1, Person = (string)e["person_id"], Shop = (long?)e["shop_id"] ?? 0, Gender = (int?)e["gender"] ?? -1,
                    Age = (int?)e["age"], At = start.AddSeconds(-(double)e["ago"]), Pic = (bool?)e["picture"] ?? true
                });
            root = "http://127.0.0.1:" + Arg("port", "8101") + "/";
            var l = new HttpListener();
            l.Prefixes.Add(root);
            l.Start();
            Console.WriteLine("ReadSenseServer 已启动 " + root + "，事件 " + Events.Count + " 条");
            while (true)
            {
                var ctx = l.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private static string Arg(string name, string def) { List<string> v; return Args.TryGetValue(name, out v) ? v.Last() : def; }

        private static long Unix(DateTime t) { return (t.Ticks - Epoch.Ticks) / 10000000; }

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
            catch (Exception ex) { status = 500; note = ex.Message; bytes = Encoding.UTF8.GetBytes(new JObject { ["error"] = ex.Message }.ToString()); }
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

        private static JToken Error(ref int status, int code, string msg) { status = code; return new JObject { ["error"] = msg }; }

        private static JToken Answer(HttpListenerRequest req, string path, string body, ref int status)
        {
            var q = req.QueryString;
            if (path == "users/sign_in" && req.HttpMethod == "POST")
            {
                var u = JObject.Parse(body);
                string phone = (string)u["phone"];
                List<string> accounts;
                if (!Args.TryGetValue("account", out accounts) || !accounts.Contains(phone + ":" + (string)u["password"]))
                    return Error(ref status, 401, "手机号或密码错误");
                string token = Guid.NewGuid().ToString("N");
                Tokens[token] = phone;
                return new JObject { ["id"] = Tokens.Count.ToString(), ["phone"] = phone, ["role"] = "company_admin", ["auth_token"] = token, ["profile"] = new JObject { ["full_name"] = phone } };
            }
            string auth = req.Headers["authorization"] ?? "";
            if (!auth.StartsWith("Bearer ") || !Tokens.ContainsKey(auth.Substring(7)))
                return Error(ref status, 401, "未登录或授权已失效");
            long from = long.Parse(q["from_date"] ?? "0"), to = q["to_date"] == null ? long.MaxValue : long.Parse(q["to_date"]);
            string shop = q["shop_id"];
            var found = Events.Where(e => (string.IsNullOrEmpty(shop) || e.Shop.ToString() == shop) && Unix(e.At) >= from && Unix(e.At) <= to).ToList();
            if (path == "company/events" && req.HttpMethod == "GET")
                return new JArray(found.OrderByDescending(e => e.At).Select(Json));
            if (path == "company/reports/group_by_event" && req.HttpMethod == "GET")
            {
                var data = new JArray();
                if (q["period"] == "hour")
                    for (long t = from; t <= to; t += 3600)
                    {
                        var c = Count(found.Where(e => Unix(e.At) >= t && Unix(e.At) < t + 3600));
                        c["time"] = Epoch.AddSeconds(t).ToString("yyyy-MM-dd HH:00:00");
                        data.Add(c);
                    }
                else data.Add(Count(found));
                return new JObject { ["Data"] = data };
            }
            if (path == "company/customers" && req.HttpMethod == "POST")
            {
                var c = JObject.Parse(body);
                if (string.IsNullOrEmpty((string)c["name"]) || string.IsNullOrEmpty((string)c["face_url"]))
                    return Error(ref status, 422, "姓名和人脸照片不能为空");
                string person = "rs-" + Guid.NewGuid().ToString("N").Substring(0, 12);
                long shopId;
                long.TryParse((string)c["shop_id"], out shopId);
                Members.Add(person);
                Events.Add(new Ev { Id = Events.Count + 1, Person = person, Shop = shopId, Gender = -1, At = DateTime.Now, Pic = true });
                return new JObject
                {
                    ["id"] = ++customers, ["name"] = c["name"], ["phone"] = c["phone"], ["customer_group_id"] = c["customer_group_id"],
                    ["face_url"] = c["face_url"], ["avatar"] = new JObject { ["url"] = root + "pics/" + person + ".jpg" }, ["person_id"] = person
                };
            }
            return Error(ref status, 404, "not found");
        }

        private static JObject Json(Ev e)
        {
            JObject pic = e.Pic ? new JObject { ["url"] = root + "pics/" + (e.Person ?? "event" + e.Id) + ".jpg" } : null;
            return new JObject
            {
                ["id"] = e.Id, ["face_id"] = "face-" + e.Id, ["person_id"] = e.Person, ["event_type"] = "capture", ["status"] = "normal",
                ["age"] = e.Age, ["gender"] = e.Gender, ["shop_id"] = e.Shop, ["capture_at"] = e.At, ["created_at"] = e.At,
                ["original_face"] = pic, ["best_face"] = pic == null ? null : pic.DeepClone(),
                ["first_face"] = new JObject { ["id"] = e.Id, ["age"] = e.Age, ["gender"] = e.Gender, ["capture_at"] = e.At, ["capture_face"] = pic == null ? null : pic.DeepClone() }
            };
        }

        // One report row: distinct persons (their latest event) of the given events.
        private static JObject Count(IEnumerable<Ev> evs)
        {
            var persons = evs.Where(e => e.Person != null).GroupBy(e => e.Person).Select(g => g.OrderByDescending(e => e.At).First()).ToList();
            return new JObject
            {
                ["customer_count"] = persons.Count, ["male_count"] = persons.Count(p => p.Gender == 1), ["female_count"] = persons.Count(p => p.Gender == 0),
                ["vip_count"] = persons.Count(p => Members.Contains(p.Person)),
                ["age_count"] = new JArray(persons.Where(p => p.Age != null).GroupBy(p => p.Age.Value / 10 * 10).OrderBy(g => g.Key)
                    .Select(g => new JObject { ["age"] = g.Key + "-" + (g.Key + 9), ["count"] = g.Count() }))
            };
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
