using FaceRecognition.Model;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FaceRecognition.Tests
{
    /// <summary>The face-platform calls through FaceRecognitionForPB against the platform stand-ins; the picker is driven as the cashier would.</summary>
    public class PlatformTests
    {
        private const string Acc = "13800000000", Pwd = "123456";
        private static readonly string[] RsFaces = { "rs-p01", "rs-p02", "rs-p04", "rs-p05", "rs-p06", "rs-p07" };

        /// <summary>The settings of a platform (dianji, qiangji, reconova, deepglint), its stand-in started on port.</summary>
        private static FaceSettingDataPB Setting(string platform, int port = 0)
        {
            // Reconova defaults to port 8102 and DeepGlint to 8103; every other platform name
            // starts ReadSense on 8101.
            if (platform == "reconova")
            {
                port = port == 0 ? 8102 : port;
                StandIn.Start("ReconovaServer", "--port " + port + " --client YOUR_CLIENT_ID:YOUR_CLIENT_SECRET --account " + Acc + ":" + Pwd
                    + " --device EQ001 --snaps rn-m01,rn-m02,rn-m03,rn-m04,rn-m05,rn-m06,rn-m07 --pichost 127.0.0.2 --picport 80", "127.0.0.1", port);
                return new FaceSettingDataPB { ModelType = 2, Url = "http://127.0.0.1:" + port, Acc = Acc, Pwd = Pwd, DeviceId = "EQ001" };
            }
            if (platform == "deepglint")
            {
                port = port == 0 ? 8103 : port;
                StandIn.Start("DeepGlintServer", "--port " + port + " --key AK1:SK1 --device cam-01 --persons dg-p01,dg-p02,dg-p03,dg-p04,dg-p05,dg-p06,dg-p07 --repos repo-1,repo-2", "127.0.0.1", port);
                return new FaceSettingDataPB { ModelType = 3, Url = "http://127.0.0.1:" + port, Acc = "admin", Pwd = "admin", DeviceId = "cam-01", FaceKey = "AK1", FaceSecret = "SK1", TimeSpace = 300, VipGroupId = "repo-1" };
            }
            port = port == 0 ? 8101 : port;
            StandIn.Start("ReadSenseServer", "--port " + port + " --account " + Acc + ":" + Pwd + " --events " + StandIn.Root + "/stubs/ReadSenseServer/events.json", "127.0.0.1", port);
            string url = "http://127.0.0.1:" + port;
            return new FaceSettingDataPB { ModelType = 1, DeviceType = platform == "dianji" ? 2 : 1, Url = url, Url2 = url, Acc = Acc, Pwd = Pwd, DeviceId = "RS001", ShopId = "1001", TimeSpace = 300, VipGroupId = "1" };
        }

        /// <summary>
        /// GetField returns null for a name that is not a private instance field, and calling
        /// GetValue on it then throws NullReferenceException.
        /// </summary>
        private static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Runs GetFaceDataPB on an STA thread; once the open FrmFace has finished its search, reads its tiles and message,
        /// then clicks tile `click` (Cancel when -1) through the form's own handler; checks the picker lay over its parent.
        /// </summary>
        private static FaceDataPB Pick(FaceSettingDataPB setting, int click, out string[] tiles, out string msg)
        {
            FaceDataPB result = null;
            // The 700 × 500 parent area is the rectangle that the picker's bounds are later
            // required to fit inside.
            Thread ui = new Thread(() => result = new FaceRecognitionForPB().GetFaceDataPB(setting, new PLInfoForPB { Width = 700, Height = 500 })) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Stopwatch watch = Stopwatch.StartNew();
            FrmFace form = null;
            // The search counts as finished once the form exists, has a handle for Invoke, and,
            // read on its UI thread, has callBack set and btnDo enabled. The loop polls every 50
            // ms and fails after 20 s.
            while (form == null || !form.IsHandleCreated || !(bool)form.Invoke((Func<bool>)(() => Field(form, "callBack") != null && ((Button)Field(form, "btnDo")).Enabled)))
            {
                Assert.True(watch.ElapsedMilliseconds < 20000, "the picker did not end its search");
                Thread.Sleep(50);
                form = Application.OpenForms.OfType<FrmFace>().FirstOrDefault();
            }
            PicButton[] shown = null;
            Rectangle bounds = Rectangle.Empty;
            form.Invoke((Action)(() =>
            {
                // Only visible tiles that carry data count as shown.
                shown = ((Control)Field(form, "flpMain")).Controls.OfType<PicButton>().Where(b => b.Visible && b.CurrentData != null).ToArray();
                bounds = form.Bounds;
            }));
            tiles = shown.Select(b => b.CurrentData.FaceID).ToArray();
            msg = (string)Field(form, "msg");
            // Cancel is invoked with a null sender; a tile click is invoked with the tile itself
            // as sender.
            MethodInfo handler = typeof(FrmFace).GetMethod(click < 0 ? "btnCancel_Click" : "picButton_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            form.Invoke((Action)(() => handler.Invoke(form, new object[] { click < 0 ? null : shown[click], EventArgs.Empty })));
            Assert.True(ui.Join(5000), "the picker did not close");
            // The bounds were captured before the click, while the picker was still open.
            Assert.True(new Rectangle(0, 0, 700, 500).Contains(bounds), "the picker lies over its parent: " + bounds);
            return result;
        }

        [Theory]
        [InlineData("dianji", 1, "http://127.0.0.1:8101/pics/rs-p02.jpg", 24)]
        [InlineData("qiangji", 3, "http://127.0.0.1:8101/pics/rs-p05.jpg", 52)]
        [InlineData("reconova", 0, "http://dj.reconova.cn/pics/rn-m07.jpg", 0)]
        [InlineData("deepglint", 5, "http://127.0.0.1:8103/pics/dg-p06.jpg", 30)]
        public void PickAFaceOfTheRecentCaptures(string platform, int click, string picUrl, int age)
        {
            // Reconova shows its seven snaps newest first and stops at six (rn-m07 down to
            // rn-m02); DeepGlint shows the first six of its seven persons in order.
            string[] faces = platform == "reconova" ? new[] { "rn-m07", "rn-m06", "rn-m05", "rn-m04", "rn-m03", "rn-m02" }
                : platform == "deepglint" ? new[] { "dg-p01", "dg-p02", "dg-p03", "dg-p04", "dg-p05", "dg-p06" } : RsFaces;
            string[] tiles;
            string msg;
            FaceDataPB face = Pick(Setting(platform), click, out tiles, out msg);
            Assert.True(tiles.Length <= 6 && tiles.Distinct().Count() == tiles.Length, "at most six tiles, no person twice");
            Assert.Equal(faces, tiles);
            Assert.Equal("", msg);
            Assert.Equal("", face.ErrMsg);
            // For example, qiangji with click 3 selects RsFaces[3], which is rs-p05, matching
            // rs-p05.jpg.
            Assert.Equal(faces[click], face.FaceID);
            Assert.Equal(picUrl, face.PicUrl);
            Assert.Equal(age, face.Age);
        }

        /// <summary>Settings that lack a value stop before any request with the picker's message; Cancel returns no face.</summary>
        [Theory]
        [InlineData("dianji", "ShopId", "1003", "未识别到人脸")]
        [InlineData("dianji", "Acc", "", "人脸识别账号为空")]
        [InlineData("qiangji", "Pwd", "", "人脸识别密码为空")]
        [InlineData("reconova", "DeviceId", "", "人脸识别硬件编号为空")]
        [InlineData("dianji", "Url", "", "人脸识别地址为空")]
        [InlineData("qiangji", "Url2", "", "人脸识别地址为空")]
        [InlineData("deepglint", "Url", "", "人脸识别地址为空")]
        [InlineData("dianji", "Pwd", "000000", "获取授权信息失败")]
        public void NoFaceShowsWhyAndCancelReturnsNone(string platform, string field, string value, string message)
        {
            FaceSettingDataPB setting = Setting(platform);
            typeof(FaceSettingDataPB).GetProperty(field).SetValue(setting, value);
            string[] tiles;
            string msg;
            FaceDataPB face = Pick(setting, -1, out tiles, out msg);
            Assert.Empty(tiles);
            Assert.Equal(message, msg);
            // Cancel yields an empty FaceID and the no-selection message.
            Assert.Equal("", face.FaceID);
            Assert.Equal("未选择人脸", face.ErrMsg);
        }

        /// <summary>A registered member is a new person, seen first by the next pick (which needs no new sign-in).</summary>
        [Theory]
        [InlineData("qiangji", 8111, "http://127.0.0.1:8111/pics/rs-p08.jpg")]
        [InlineData("reconova", 8112, "http://dj.reconova.cn/pics/rn-m03.jpg")]
        [InlineData("deepglint", 8113, "http://127.0.0.1:8113/pics/dg-p07.jpg")]
        public void RegisterAMember(string platform, int port, string pic)
        {
            // Each row uses a port of its own, apart from the defaults of Setting.
            FaceSettingDataPB setting = Setting(platform, port);
            FaceDataPB member = new FaceRecognitionForPB().RegisterFacePB(setting, new VipData { VipName = "Li", phone = "13900000001", PicUrl = pic, areacode = "86", personTypeId = "1" });
            Assert.Equal("", member.ErrMsg);
            Assert.NotEmpty(member.FaceID);
            // For ModelType 1 or 2 the setting must keep RsLigSignData or RnSignData after
            // registering; for ModelType 3 this is not checked.
            Assert.True(setting.ModelType == 3 || (setting.RsLigSignData ?? (object)setting.RnSignData) != null, "the sign-in is kept");
            string[] tiles;
            string msg;
            // The new member must be the first tile of the next pick.
            Assert.Equal(member.FaceID, Pick(setting, 0, out tiles, out msg).FaceID);
        }

        [Fact]
        public void SettingsWithoutAFunctionAnswerNotImplemented()
        {
            FaceRecognitionForPB face = new FaceRecognitionForPB();
            Assert.Equal("接口未实现", face.RegisterFacePB(new FaceSettingDataPB { ModelType = 1, DeviceType = 2 }, new VipData()).ErrMsg);
            Assert.Equal("接口未实现", face.GetTotalDataPB(new FaceSettingDataPB { ModelType = 2 }).ErrMsg);
        }

        /// <summary>Today's totals of shop 1001: each person once (by its latest event) for the day and for each hour.</summary>
        [Fact]
        public void TotalsCountTheDaysVisitors()
        {
            FaceTotalDataPB total = new FaceRecognitionForPB().GetTotalDataPB(Setting("dianji"));
            JToken[] today;
            using (WebClient web = new WebClient())
            {
                web.Headers["Content-Type"] = "application/json";
                // Signs in to obtain a token, which then goes in the Bearer authorization header.
                string token = (string)JObject.Parse(web.UploadString("http://127.0.0.1:8101/users/sign_in", "{\"phone\":\"" + Acc + "\",\"password\":\"" + Pwd + "\"}"))["auth_token"];
                web.Headers["authorization"] = "Bearer " + token;
                // Only today's events of shop 1001 that carry a person_id count.
                today = JArray.Parse(web.DownloadString("http://127.0.0.1:8101/company/events?shop_id=1001"))
                    .Where(e => (string)e["person_id"] != null && ((DateTime)e["capture_at"]).Date == DateTime.Today).ToArray();
            }
            // Each person counts once, with gender and age taken from that person's latest event.
            JToken[] persons = today.GroupBy(e => (string)e["person_id"]).Select(g => g.OrderByDescending(e => (DateTime)e["capture_at"]).First()).ToArray();
            // Twelve two-hour buckets. A person seen at 12:xx and again at 13:xx counts once in
            // each hour, and both land in bucket 13 / 2 = 6, the twelve o'clock slot, which adds
            // 2.
            long[] hours = new long[12];
            foreach (var hour in today.GroupBy(e => ((DateTime)e["capture_at"]).Hour))
            {
                hours[hour.Key / 2] += hour.Select(e => (string)e["person_id"]).Distinct().Count();
            }
            Assert.Equal("", total.ErrMsg);
            Assert.Equal(persons.Length, total.PeopleTotal);
            Assert.Equal(persons.Count(p => (int)p["gender"] == 1), total.FaceSexDataPB.male);
            Assert.Equal(persons.Count(p => (int)p["gender"] == 0), total.FaceSexDataPB.female);
            // Ages are bucketed by decade, so 34 / 10 * 10 = 30 gives "30-39". Ages that are not
            // integers are skipped, and the buckets are ordered by their lower bound.
            Assert.Equal(persons.Where(p => p["age"].Type == JTokenType.Integer).GroupBy(p => (int)p["age"] / 10 * 10).OrderBy(g => g.Key).Select(g => g.Key + "-" + (g.Key + 9) + ":" + g.Count()),
                total.FaceAgeDataArr.Select(a => a.age_range + ":" + a.count));
            FaceHoursData h = total.FaceHoursData;
            Assert.Equal(hours, new[] { h.zero, h.two, h.four, h.six, h.eight, h.ten, h.twelve, h.fourteen, h.sixteen, h.eighteen, h.twenty, h.twenty_two });
        }

        [Theory]
        [InlineData(DeviceType.dianji)]
        [InlineData(DeviceType.qiangji)]
        public void ServiceListsTheRecentFaces(DeviceType device)
        {
            Setting("dianji");
            var result = new FaceRecognitionForPB().GetFaceDataList(new ServiceSettingData
            {
                ModelType = ModelType.ReadSense, DeviceType = device, Url = "http://127.0.0.1:8101/", Url2 = "http://127.0.0.1:8101/", Acc = Acc, Pwd = Pwd, DeviceId = "RS001", ShopId = "1001", TimeSpace = 300
            });
            Assert.Equal(FuncResultStatus.Success, result.Status);
            // Both device types list the same six faces in the same order, and each face carries a
            // picture.
            Assert.Equal(RsFaces, result.Data.Select(f => f.FaceID));
            Assert.All(result.Data, f => Assert.NotNull(f.Pic));
        }
    }
}
