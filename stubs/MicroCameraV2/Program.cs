// Stand-in for the network micro camera V2 that FrmMicroFaceV2 and Rs_Lig_Sta_RegisterMicroFuncV2 talk to:
// HTTP and WebSocket on 127.0.0.1:11181, the host of face_url (the RTSP stream is stubs/Emgu.CV's Capture).
//   /getDeviceVersion                    -> {"version"} (Mono posts it with no Content-Length, so this is a
//                                           plain TCP server: Mono's and websocket-sharp's listeners answer 411)
//   POST /login {account,password}        -> {"data":{"user":{"account","token"}}} for the account it is started with
//   POST /person/register, header token, {Name,Phone,Image(base64)} -> {"orion_uuid","message"}; the person is kept
//   WebSocket /RS/Track {"Cmd":"Start-Track"}       -> five times a second the tracked face's Rect "[x1,y1,x2,y2]"
//                                                      in the stream's 1280x720 frame
//                       {"Cmd":"Start-Recognition"} -> after a second, the person before the camera (Name, orion_uuid):
//                                                      the last one registered, else the one it is started with
//   mono MicroCameraV2.exe --name 张三 --uuid 6f1e... --account admin --password 123456
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MicroCameraV2
{
    internal static class Program
    {
        private static readonly Dictionary<string, string> Args = new Dictionary<string, string>();
        private static readonly List<JObject> Persons = new List<JObject>();
        private static readonly HashSet<string> Tokens = new HashSet<string>();

        private static int Main(string[] argv)
        {
            for (int i = 0; i + 1 < argv.Length; i += 2) Args[argv[i].TrimStart('-')] = argv[i + 1];
            Persons.Add(new JObject { ["Name"] = Arg("name"), ["orion_uuid"] = Arg("uuid") });
            var listener = new TcpListener(IPAddress.Loopback, 11181);
            listener.Start();
            Console.WriteLine("MicroCameraV2 已启动 127.0.0.1:11181");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static string Arg(string name) { string v; return Args.TryGetValue(name, out v) ? v : ""; }

        private static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    var head = new List<byte>();
                    while (head.Count < 4 || Encoding.ASCII.GetString(head.Skip(head.Count - 4).ToArray()) != "\r\n\r\n")
                    {
                        int b = stream.ReadByte();
                        if (b < 0) return;
                        head.Add((byte)b);
                    }
                    string[] lines = Encoding.UTF8.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    var headers = lines.Skip(1).Where(l => l.Contains(':')).ToDictionary(l => l.Substring(0, l.IndexOf(':')).Trim().ToLowerInvariant(), l => l.Substring(l.IndexOf(':') + 1).Trim());
                    string path = lines[0].Split(' ')[1], value;
                    if (headers.TryGetValue("sec-websocket-key", out value))
                    {
                        Track(stream, value);
                        return;
                    }
                    if (headers.TryGetValue("expect", out value)) Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                    byte[] body = Read(stream, headers.TryGetValue("content-length", out value) ? int.Parse(value) : 0);
                    JObject request;
                    try { request = JObject.Parse(Encoding.UTF8.GetString(body)); }
                    catch (JsonException) { request = new JObject(); }
                    headers.TryGetValue("token", out value);
                    JObject reply;
                    lock (Persons) reply = Answer(path, request, value);
                    byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
                    Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n").Concat(bytes).ToArray());
                }
                catch (IOException) { }
            }
        }

        private static JObject Answer(string path, JObject body, string token)
        {
            switch (path)
            {
                case "/getDeviceVersion":
                    return new JObject { ["version"] = "MicroCameraV2 stand-in 1.0" };
                case "/login":
                    if ((string)body["account"] != Arg("account") || (string)body["password"] != Arg("password"))
                        return new JObject { ["message"] = "账号或密码错误" };
                    string t = Guid.NewGuid().ToString("N");
                    Tokens.Add(t);
                    return new JObject { ["data"] = new JObject { ["user"] = new JObject { ["account"] = Arg("account"), ["token"] = t } } };
                case "/person/register":
                    if (token == null || !Tokens.Contains(token)) return new JObject { ["message"] = "未登录" };
                    byte[] image;
                    try { image = Convert.FromBase64String((string)body["Image"] ?? ""); }
                    catch (FormatException) { image = new byte[0]; }
                    if (image.Length == 0 || string.IsNullOrEmpty((string)body["Name"])) return new JObject { ["message"] = "姓名或人脸图片为空" };
                    var person = new JObject { ["Name"] = body["Name"], ["Phone"] = body["Phone"], ["orion_uuid"] = Guid.NewGuid().ToString("N"), ["ImageSize"] = image.Length };
                    Persons.Add(person);
                    Console.WriteLine("注册: " + person.ToString(Formatting.None));
                    return new JObject { ["orion_uuid"] = person["orion_uuid"], ["message"] = "注册成功" };
            }
            return new JObject { ["message"] = "不支持的接口 " + path };
        }

        /// <summary>The /RS/Track WebSocket (RFC 6455): track messages after Start-Track, one recognition after Start-Recognition.</summary>
        private static void Track(NetworkStream stream, string key)
        {
            string accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n"));
            bool open = true;
            while (open)
            {
                byte[] h = Read(stream, 2);
                long length = h[1] & 0x7F;
                if (length >= 126) length = Read(stream, length == 126 ? 2 : 8).Aggregate(0L, (n, b) => n << 8 | b);
                // Unmasked client frames are read as they come, whereas RFC 6455 has a server
                // close the connection when a frame arrives unmasked.
                byte[] mask = (h[1] & 0x80) != 0 ? Read(stream, 4) : new byte[4];
                byte[] data = Read(stream, (int)length).Select((b, i) => (byte)(b ^ mask[i % 4])).ToArray();
                // The FIN bit is not read and continuation frames (opcode 0) are dropped, so each
                // text frame must hold a whole command, whereas RFC 6455 lets one message span
                // several frames.
                int opcode = h[0] & 0x0F;
                if (opcode == 8)
                {
                    open = false;
                    Send(stream, 8, data);
                }
                else if (opcode == 9) Send(stream, 10, data);
                else if (opcode == 1)
                {
                    string cmd = (string)JObject.Parse(Encoding.UTF8.GetString(data))["Cmd"];
                    if (cmd == "Start-Track")
                        new Thread(() =>
                        {
                            for (int id = 1; Send(stream, 1, Message(new JObject { ["TrackId"] = id.ToString(), ["PersonId"] = "", ["Rect"] = "[540,230,740,430]" })); id++) Thread.Sleep(200);
                        }) { IsBackground = true }.Start();
                    else if (cmd == "Start-Recognition")
                        new Thread(() =>
                        {
                            Thread.Sleep(1000);
                            JObject person;
                            lock (Persons) person = Persons[Persons.Count - 1];
                            Send(stream, 1, Message(new JObject { ["TrackId"] = "1", ["Name"] = person["Name"], ["orion_uuid"] = person["orion_uuid"] }));
                        }) { IsBackground = true }.Start();
                }
            }
        }

        private static byte[] Message(JObject person0)
        {
            return Encoding.UTF8.GetBytes(new JObject { ["FaceCount"] = 1, ["Time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), ["Status"] = "Running", ["Person0"] = person0 }.ToString(Formatting.None));
        }

        /// <summary>Sends one unmasked frame; false once the connection is gone.</summary>
        private static bool Send(NetworkStream stream, int opcode, byte[] data)
        {
            var frame = new List<byte> { (byte)(0x80 | opcode) };
            // Unlike RFC 6455, which frames a payload of 65536 bytes or more with the marker 127
            // and an 8-byte length, this stub writes only the 7-bit and 16-bit length forms.
            if (data.Length < 126) frame.Add((byte)data.Length);
            else frame.AddRange(new byte[] { 126, (byte)(data.Length >> 8), (byte)data.Length });
            frame.AddRange(data);
            try
            {
                Write(stream, frame.ToArray());
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                return false;
            }
        }

        private static void Write(NetworkStream stream, byte[] bytes)
        {
            lock (stream) stream.Write(bytes, 0, bytes.Length);
        }

        private static byte[] Read(NetworkStream stream, int count)
        {
            byte[] buf = new byte[count];
            for (int n = 0, r; n < count; n += r)
                if ((r = stream.Read(buf, n, count - n)) == 0) throw new IOException("连接已关闭");
            return buf;
        }
    }
}
