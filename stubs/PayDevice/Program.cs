// Stand-in for the HTTP face-payment device (WXFrog / Ejeton all-in-one) that FaceManagerForgForPB and
// FaceManagerEjetonForPB talk to: 127.0.0.1:8090 (AES-encrypted JSON bodies, ServerRefModel replies)
// and 127.0.0.1:80 for the APK upload (sys/update, plain JSON). It keeps what it is sent and answers from it;
// the identities read from a face come from the start arguments:
//   mono PayDevice.exe --openId X --subOpenId Y --faceCode Z --appVersion 1.0.0 --waits 2
// GET /debug/state (plain JSON) shows the kept state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PayDevice
{
    internal static class Program
    {
        // The key text the managers use: it is the protocol's.
        private const string Key = "YOUR_AES_KEY";
        private static readonly Dictionary<string, string> Args = new Dictionary<string, string>();
        private static readonly object Sync = new object();

        // What the device was sent.
        private static JObject init = new JObject();
        private static JToken sale, member, vipIdentify, payIdentify;
        private static JArray recharges = new JArray();
        private static bool faceDisabled;
        private static int vipWaits = -1, payWaits = -1; // -1: nothing pending, >0: still waiting, 0: face read
        private static JArray updates = new JArray();

        private static int Main(string[] argv)
        {
            for (int i = 0; i + 1 < argv.Length; i += 2) Args[argv[i].TrimStart('-')] = argv[i + 1];
            Listen(8090);
            try { Listen(80); }
            catch (Exception ex) { Console.WriteLine("端口80无法监听，sys/update 只在8090上: " + ex.Message); }
            Console.WriteLine("PayDevice 已启动 127.0.0.1:8090");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static string Arg(string name, string def = "") { string v; return Args.TryGetValue(name, out v) ? v : def; }

        private static void Listen(int port)
        {
            var l = new HttpListener();
            l.Prefixes.Add("http://127.0.0.1:" + port + "/");
            l.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var ctx = l.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Handle(ctx, port));
                }
            }) { IsBackground = true }.Start();
        }

        private static void Handle(HttpListenerContext ctx, int port)
        {
            string path = ctx.Request.Url.AbsolutePath.Trim('/');
            byte[] body;
            using (var ms = new MemoryStream()) { ctx.Request.InputStream.CopyTo(ms); body = ms.ToArray(); }
            int status = 200;
            string reply, note;
            try
            {
                lock (Sync)
                {
                    if (path == "sys/update")
                    {
                        reply = Update(body).ToString(Formatting.None);
                        note = reply;
                    }
                    else if (port != 8090) { status = 404; reply = note = "not found"; }
                    else if (path == "debug/state") reply = note = State().ToString(Formatting.None);
                    else
                    {
                        string plain;
                        try { plain = Decrypt(Encoding.UTF8.GetString(body)); JToken.Parse(plain); }
                        catch { plain = null; }
                        if (plain == null) { status = 400; reply = note = "bad body"; }
                        else
                        {
                            JObject r = Answer(path, JObject.Parse(plain)["Data"]);
                            if (r == null) { status = 404; reply = note = "not found"; }
                            else { note = plain + " -> " + r.ToString(Formatting.None); reply = Encrypt(r.ToString(Formatting.None)); }
                        }
                    }
                }
            }
            catch (Exception ex) { status = 500; reply = note = ex.Message; }
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + ctx.Request.HttpMethod + " :" + port + "/" + path + " " + status + " " + note);
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception ex) { Console.WriteLine("应答未发出: " + ex.Message); } // e.g. Mono already answered 411 to a POST without Content-Length
        }

        private static JObject Ref(string code, string message) { return new JObject { ["code"] = code, ["message"] = message }; }

        private static JObject Answer(string path, JToken data)
        {
            switch (path)
            {
                case "sys/init":
                    var settings = data as JArray ?? new JArray();
                    if (!settings.Any(s => (string)s["id"] == "posId" && !string.IsNullOrWhiteSpace((string)s["setValue"])))
                        return Ref("-1", "缺少终端号posId，无法初始化");
                    init = new JObject();
                    foreach (var s in settings) init[(string)s["id"]] = s["setValue"];
                    var r = Ref("0", "初始化成功");
                    r["app_version"] = Arg("appVersion", "1.0.0");
                    return r;
                case "sys/clear":
                    sale = member = vipIdentify = payIdentify = null;
                    recharges = new JArray();
                    faceDisabled = false;
                    vipWaits = payWaits = -1;
                    return Ref("0", "清理成功");
                case "sys/clear/vip":
                    member = vipIdentify = null;
                    recharges = new JArray();
                    vipWaits = -1;
                    return Ref("0", "清会员成功");
                case "sys/clear/list":
                    if (sale != null) sale["items"] = new JArray();
                    return Ref("0", "清明细成功");
                case "sys/face/disable":
                    faceDisabled = true;
                    return Ref("0", "刷脸按钮已置灰");
                case "sys/face/clean":
                    payIdentify = null;
                    payWaits = -1;
                    return Ref("0", "付款码已重置");
                case "item/commit":
                    if (data == null || data.Type != JTokenType.Object) return Ref("-1", "无销售数据");
                    sale = data;
                    return Ref("0", "销售数据已接收");
                case "vip/commit":
                    if (data == null || data.Type != JTokenType.Object) return Ref("-1", "无会员数据");
                    member = data;
                    return Ref("0", "会员信息已接收");
                case "vip/recharge":
                    if (data == null || data.Type != JTokenType.Object) return Ref("-1", "无充值数据");
                    recharges.Add(data);
                    return Ref("0", "充值已接收");
                case "vip/identify":
                    vipIdentify = data;
                    vipWaits = int.Parse(Arg("waits", "2"));
                    return Ref("0", "请刷脸");
                case "pay/identify":
                    payIdentify = data;
                    payWaits = int.Parse(Arg("waits", "2"));
                    return Ref("0", "请刷脸");
                case "vip/query":
                    return Query(ref vipWaits, false);
                case "pay/query":
                    return Query(ref payWaits, true);
            }
            return null;
        }

        // A person in front of the device: still waiting for a few queries, then the face is read.
        private static JObject Query(ref int waits, bool pay)
        {
            if (waits < 0) return Ref("-1", "无待识别");
            if (waits > 0) { waits--; return Ref("1", "等待识别"); }
            var r = Ref("0", "识别成功");
            r["openId"] = Arg("openId");
            r["subOpenId"] = Arg("subOpenId");
            if (pay) r["face_code"] = Arg("faceCode");
            return r;
        }

        private static JObject Update(byte[] body)
        {
            if (body.Length == 0) return Ref("1", "升级包为空");
            string sha;
            using (var h = SHA256.Create()) sha = BitConverter.ToString(h.ComputeHash(body)).Replace("-", "").ToLowerInvariant();
            updates.Add(new JObject { ["size"] = body.Length, ["sha256"] = sha });
            return Ref("0", "升级包已接收");
        }

        private static JObject State()
        {
            return new JObject
            {
                ["init"] = init, ["sale"] = sale, ["member"] = member, ["recharges"] = recharges,
                ["faceDisabled"] = faceDisabled,
                ["vipIdentify"] = vipIdentify, ["vipWaits"] = vipWaits,
                ["payIdentify"] = payIdentify, ["payWaits"] = payWaits,
                ["updates"] = updates
            };
        }

        // The managers' AES: key = SHA-256 of the key text padded to 32 bytes, zero IV, CBC, PKCS7, Base64.
        private static Aes NewAes()
        {
            var a = Aes.Create();
            byte[] k = new byte[32];
            Array.Copy(Encoding.UTF8.GetBytes(Key.PadRight(32)), k, 32);
            using (var sha = SHA256.Create()) a.Key = sha.ComputeHash(k);
            a.IV = new byte[16];
            a.Mode = CipherMode.CBC;
            a.Padding = PaddingMode.PKCS7;
            return a;
        }

        private static string Encrypt(string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            using (var a = NewAes()) return Convert.ToBase64String(a.CreateEncryptor().TransformFinalBlock(b, 0, b.Length));
        }

        private static string Decrypt(string text)
        {
            byte[] b = Convert.FromBase64String(text);
            using (var a = NewAes()) return Encoding.UTF8.GetString(a.CreateDecryptor().TransformFinalBlock(b, 0, b.Length)).TrimEnd('\0');
        }
    }
}
