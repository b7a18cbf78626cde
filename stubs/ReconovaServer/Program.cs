// Stand-in for the Reconova face platform server that RnFuncBase, RnFaceDataFunc and RnRegisterFunc call:
// oauthAction!token.action, api/v4/snapAppAction!getSnapList.action, api/v4/vipAppAction!addVipByCaptureList.action,
// and the snap pictures (/pics/<msgid>.jpg), which the client fetches from http://dj.reconova.cn: point that name at
// --pichost in /etc/hosts (e.g. "127.0.0.2 dj.reconova.cn"); the pictures are served there too, on --picport.
// It keeps the tokens it gave, the snaps of the device and the members registered since, and answers from them:
//   mono ReconovaServer.exe --port 8102 --client YOUR_CLIENT_ID:YOUR_CLIENT_SECRET --account 13800000000:123456
//        --device EQ001 --snaps rn-m01,rn-m02,rn-m03 --pichost 127.0.0.2 --picport 80
// Snaps of today for the device, in the order given (the last newest), then a repeat of the first msgid and one
// without faceFrame. A registered member is seen again: a new snap whose msgid is its customerNo.
// Each call but the token carries key = lowercase MD5 (UTF-8) of the other parameters, key=value joined by & in
// alphabetical order, taken from the form body's decoded values.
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

namespace ReconovaServer
{
    internal static class Program
    {
        private static readonly Dictionary<string, List<string>> Args = new Dictionary<string, List<string>>();
        private static readonly object Sync = new object();
        private static readonly HashSet<string> Tokens = new HashSet<string>();
        private static readonly List<JObject> Snaps = new List<JObject>();
        private static readonly List<JObject> Members = new List<JObject>();
        private const string PicName = "dj.reconova.cn"; // RnFaceDataFunc's picture host

        private static int Main(string[] argv)
        {
            for (int i = 0; i + 1 < argv.Length; i += 2)
            {
                string k = argv[i].TrimStart('-');
                if (!Args.ContainsKey(k)) Args[k] = new List<string>();
                Args[k].Add(argv[i + 1]);
            }
            string device = Arg("device", "");
            var ids = Arg("snaps", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            DateTime start = DateTime.Now;
            for (int i = 0; i < ids.Length; i++) Snaps.Add(Snap(ids[i], device, start.AddSeconds(i - ids.Length - 2), "/pics/" + ids[i] + ".jpg", 1));
            if (ids.Length > 0) Snaps.Add(Snap(ids[0], device, start.AddSeconds(-2), "/pics/" + ids[0] + ".jpg", 1));
            Snaps.Add(Snap("rn-" + Guid.NewGuid().ToString("N").Substring(0, 10), device, start.AddSeconds(-1), null, 1));
            Listen(false, "http://127.0.0.1:" + Arg("port", "8102") + "/");
            // The pictures are asked for by the client's fixed host name: answer to it as well when it points at pichost.
            string picHost = Arg("pichost", "127.0.0.2"), picPort = Arg("picport", "80");
            bool named;
            try { named = Dns.GetHostAddresses(PicName).Any(a => a.ToString() == picHost); }
            catch (Exception) { named = false; }
            Listen(true, "http://" + picHost + ":" + picPort + "/", named ? "http://" + PicName + ":" + picPort + "/" : null);
            Console.WriteLine("ReconovaServer 已启动 127.0.0.1:" + Arg("port", "8102") + "，图片 " + picHost + ":" + picPort + (named ? " (" + PicName + ")" : "") + "，抓拍 " + Snaps.Count + " 条");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static string Arg(string name, string def) { List<string> v; return Args.TryGetValue(name, out v) ? v.Last() : def; }

        private static JObject Snap(string msgid, string device, DateTime at, string frame, int type)
        {
            int n = Snaps.Count + 1;
            return new JObject
            {
                ["msgid"] = msgid, ["faceFrame"] = frame, ["imageTime"] = at.ToString("yyyy-MM-dd HH:mm:ss"), ["equno"] = device,
                ["age"] = 20 + n * 7 % 40, ["id"] = n, ["sex"] = (n % 2).ToString(), ["type"] = type
            };
        }

        private static void Listen(bool picsOnly, params string[] prefixes)
        {
            var l = new HttpListener();
            foreach (string p in prefixes.Where(p => p != null)) l.Prefixes.Add(p);
            l.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var ctx = l.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Handle(ctx, picsOnly));
                }
            }) { IsBackground = true }.Start();
        }

        private static void Handle(HttpListenerContext ctx, bool picsOnly)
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
                    if (picsOnly) { status = 404; note = "not found"; }
                    else lock (Sync) note = Answer(ctx.Request, path, body, ref status).ToString(Formatting.None);
                    bytes = Encoding.UTF8.GetBytes(note);
                }
            }
            catch (Exception ex) { status = 500; note = ex.Message; bytes = Encoding.UTF8.GetBytes(Result("0", ex.Message, null).ToString()); }
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + ctx.Request.HttpMethod + " " + ctx.Request.Url + " " + body + " -> " + status + " " + note);
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception ex) { Console.WriteLine("应答未发出: " + ex.Message); }
        }

        private static JObject Result(string success, string message, JToken data)
        {
            return new JObject { ["success"] = success, ["message"] = message, ["data"] = data };
        }

        private static JToken Answer(HttpListenerRequest req, string path, string body, ref int status)
        {
            // The client sends a form body (application/x-www-form-urlencoded): key=value pairs joined by &.
            var f = body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => p[0], p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
            Func<string, string> F = k => { string v; return f.TryGetValue(k, out v) ? v : ""; };
            if (path == "oauthAction!token.action")
            {
                if (F("clientId") + ":" + F("clientSecret") != Arg("client", "") || F("grantType") != "client_credentials")
                    return Result("0", "clientId或clientSecret错误", new JObject());
                string token = Guid.NewGuid().ToString("N");
                Tokens.Add(token);
                return Result("1", "成功", new JObject { ["token"] = token, ["clientId"] = F("clientId"), ["refreshToken"] = Guid.NewGuid().ToString("N"), ["redirectUri"] = "" });
            }
            if (!Tokens.Contains(req.Headers["Authorization"] ?? ""))
            {
                status = 401;
                return Result("0", "token无效", null);
            }
            string src = string.Join("&", f.Where(p => p.Key != "key").OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value));
            using (var md5 = MD5.Create())
                if (BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(src))).Replace("-", "").ToLower() != F("key"))
                    return Result("0", "key校验失败", null);
            List<string> accounts;
            if (!Args.TryGetValue("account", out accounts) || !accounts.Contains(F("phoneNo") + ":" + F("password")))
                return Result("0", "账号或密码错误", null);
            if (path == "api/v4/snapAppAction!getSnapList.action")
                return Result("1", "成功", new JArray(Snaps.Where(s => (string)s["equno"] == F("equipmentno") && ((string)s["imageTime"]).StartsWith(F("date")))));
            if (path == "api/v4/vipAppAction!addVipByCaptureList.action")
            {
                JObject seen = Snaps.FirstOrDefault(s => (string)s["faceFrame"] == F("imagePath") && F("imagePath") != "");
                if (seen == null) return Result("0", "抓拍图片不存在", null);
                if (Members.Any(m => (string)m["imagePath"] == F("imagePath"))) return Result("0", "该人脸已注册会员", null);
                if (F("personName") == "") return Result("0", "姓名不能为空", null);
                var r = new JObject
                {
                    ["customerNo"] = "rn-" + Guid.NewGuid().ToString("N").Substring(0, 10), ["personCode"] = "P" + Guid.NewGuid().ToString("N").Substring(0, 8),
                    ["personName"] = F("personName")
                };
                Members.Add(new JObject(r) { ["phone"] = F("phone"), ["areacode"] = F("areacode"), ["personTypeId"] = F("personTypeId"), ["imagePath"] = F("imagePath") });
                Snaps.Add(Snap((string)r["customerNo"], (string)seen["equno"], DateTime.Now, F("imagePath"), 2));
                return Result("1", "注册成功", r);
            }
            status = 404;
            return Result("0", "not found", null);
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
