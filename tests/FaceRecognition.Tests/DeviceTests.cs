using FaceRecognition.Model.WXFrog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace FaceRecognition.Tests
{
    /// <summary>The WXFrog and Ejeton managers against the payment device stand-in (stubs/PayDevice).</summary>
    public class DeviceTests
    {
        // The person in front of the device, read after one "still waiting" query.
        private const string Person = "--openId oOpen1 --subOpenId oSub1 --faceCode 280001 --appVersion 1.0.0 --waits 1";

        private static FaceManagerBase Ready(string device, string person = Person)
        {
            StandIn.Start("PayDevice", person, "127.0.0.1", 8090);
            FaceManagerBase manager = new FaceManagerFactory().GetFaceManagerForPB(device);
            Assert.True(manager.InitPB("posId\u0003000101\u0002branchNo\u000301\u0002ipAddress\u0003127.0.0.1").status);
            return manager;
        }

        /// <summary>
        /// WebClient uses the system code page unless told otherwise; UTF-8 keeps the Chinese text
        /// in the state readable.
        /// </summary>
        private static JObject State()
        {
            using (var web = new WebClient { Encoding = Encoding.UTF8 })
            {
                return JObject.Parse(web.DownloadString("http://127.0.0.1:8090/debug/state"));
            }
        }

        [Theory]
        [InlineData("WXFrog")]
        [InlineData("Ejeton")]
        public void InitSendsTheSettingsAndReturnsTheDeviceVersion(string device)
        {
            StandIn.Start("PayDevice", Person, "127.0.0.1", 8090);
            // A random password can only appear in the log if it was written there during this
            // run.
            string password = "pw-" + Guid.NewGuid().ToString("N");
            var reply = new FaceManagerFactory().GetFaceManagerForPB(device).InitPB("posId\u0003000202\u0002branchName\u0003Main\u0002dbPwd\u0003" + password + "\u0002ipAddress\u0003127.0.0.1");
            Assert.True(reply.status);
            Assert.Equal("1.0.0", reply.MsgData.app_version);
            // The device keeps exactly posId, branchName and dbPwd, so ipAddress is used by the
            // manager and never sent to the device.
            Assert.Equal(new JObject { ["posId"] = "000202", ["branchName"] = "Main", ["dbPwd"] = password }, State()["init"]);
            // The settings reach the device, not the log.
            Assert.DoesNotContain(password, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FaceLog", "FaceLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt")));
        }

        [Theory]
        [InlineData("WXFrog")]
        [InlineData("Ejeton")]
        public void ItemCommitCarriesTheItems(string device)
        {
            FaceManagerBase manager = Ready(device);
            var helper = new ItemAddHelper();
            FrogItemListPB list = helper.GetNewInstance();
            // The line amounts 7.5 and 5 add up to the sale's real_amt of 12.5.
            helper.AddItemList(list, helper.CreateSellListData(1, "6901", "Apple", 2.5m, 3, 7.5m));
            helper.AddItemList(list, helper.CreateSellListData(2, "6902", "Bread", 5, 1, 5));
            var sale = new FrogModelMainForPB { Data = new FrogItemData { flow_no = "0001010001", real_amt = 12.5m } };
            Assert.True(manager.ItemCommitPB(sale, list).status);
            JToken sent = State()["sale"];
            Assert.Equal("0001010001", (string)sent["flow_no"]);
            // The items reach the device in the order they were added.
            Assert.Equal(new[] { "6901", "6902" }, sent["items"].Select(i => (string)i["item_no"]));
        }

        [Theory]
        [InlineData("WXFrog")]
        [InlineData("Ejeton")]
        public void VipCommitCarriesTheMemberAndItsCoupons(string device)
        {
            FaceManagerBase manager = Ready(device);
            var helper = new CouponAddHelper();
            CouponListPB list = helper.GetNewInstance();
            helper.AddItemList(list, helper.CreateCouponListData(5, "满50减5", "满50", "2026-12-01", "2026-12-31", "全场"));
            helper.AddItemList(list, helper.CreateCouponListData(10, "满100减10", "满100", "2027-01-01", "2027-01-31", "全场"));
            // coupon_num is 2, the number of coupons in the list.
            var vip = new VipCommitModel { vip_no = "V-" + device, mobile = "13800000001", coupon_num = list.itemList.Count };
            Assert.True(manager.VipCommitPB(vip, list).status);
            JToken member = State()["member"];
            Assert.Equal(new[] { "V-" + device, "13800000001", "2" }, new[] { (string)member["vip_no"], (string)member["mobile"], (string)member["coupon_num"] });
            // The first argument of CreateCouponListData ends up as face_amt, and the fourth and
            // fifth as effect_date and expire_date.
            Assert.Equal(new[] { 5m, 10m }, member["coupons"].Select(c => (decimal)c["face_amt"]));
            Assert.Equal(new[] { "2026-12-01", "2027-01-01" }, member["coupons"].Select(c => (string)c["effect_date"]));
            Assert.Equal(new[] { "2026-12-31", "2027-01-31" }, member["coupons"].Select(c => (string)c["expire_date"]));
        }

        [Theory]
        [InlineData("WXFrog")]
        [InlineData("Ejeton")]
        public void VipChargeCarriesTheCardAndTheAmount(string device)
        {
            FaceManagerBase manager = Ready(device);
            Assert.True(manager.VipChargePB(new FrogChargeInfo { card_no = "C-" + device, recharge_amt = 100 }).status);
            // Last takes the newest recharge, so any earlier entries in the list do not affect the
            // checks.
            JToken charge = State()["recharges"].Last;
            // For one card, the outer real_amt equals that card's recharge_amt.
            Assert.Equal(100m, (decimal)charge["real_amt"]);
            Assert.Equal("C-" + device, (string)charge["recharges"][0]["card_no"]);
            Assert.Equal(100m, (decimal)charge["recharges"][0]["recharge_amt"]);
        }

        [Theory]
        [InlineData("WXFrog")]
        [InlineData("Ejeton")]
        public void ClearListClearVipAndFaceDisableChangeWhatTheDeviceKeeps(string device)
        {
            FaceManagerBase manager = Ready(device);
            // Clearing first makes the state below depend only on this test's calls.
            Assert.True(manager.ClearDataPB().status);
            var helper = new ItemAddHelper();
            FrogItemListPB list = helper.GetNewInstance();
            helper.AddItemList(list, helper.CreateSellListData(1, "6901", "Apple", 2.5m, 2, 5));
            // The results of these three setup calls are not checked; they only fill the sale, the
            // member and a recharge.
            manager.ItemCommitPB(new FrogModelMainForPB { Data = new FrogItemData { flow_no = "0001010002", real_amt = 5 } }, list);
            manager.VipCommitPB(new VipCommitModel { vip_no = "V01" }, new CouponAddHelper().GetNewInstance());
            manager.VipChargePB(new FrogChargeInfo { card_no = "V01", recharge_amt = 50 });

            // Clearing the list empties the sale's items but keeps its flow_no and the member.
            Assert.True(manager.ClearListDataPB().status);
            JToken state = State();
            Assert.Equal("0001010002", (string)state["sale"]["flow_no"]);
            Assert.Empty(state["sale"]["items"]);
            Assert.Equal("V01", (string)state["member"]["vip_no"]);

            // Clearing the member removes it together with the recharges, and face payment stays
            // enabled until FaceDisablePB is called.
            Assert.True(manager.ClearVipDataPB().status);
            state = State();
            Assert.Equal(JTokenType.Null, state["member"].Type);
            Assert.Empty(state["recharges"]);
            Assert.False((bool)state["faceDisabled"]);

            Assert.True(manager.FaceDisablePB().status);
            Assert.True((bool)State()["faceDisabled"]);
        }

        [Fact]
        public void EjetonVipIdentifyPollsUntilTheFaceIsRead()
        {
            // This person has no subOpenId, so the identity read after one wait is the openId.
            FaceManagerBase manager = Ready("Ejeton", "--openId oOpen2 --faceCode 280002 --appVersion 1.0.0 --waits 1");
            var reply = manager.VipIdentifyPB();
            Assert.True(reply.status);
            Assert.Equal("oOpen2", reply.UidOrFaceCode);
        }

        [Fact]
        public void EjetonVipIdentifyStopsWhenTheDeviceNoLongerWaits()
        {
            FaceManagerBase manager = Ready("Ejeton");
            // Once the device waits for the face, the member is cleared on it from the other manager.
            var clear = Task.Run(() =>
            {
                // The loop polls while vipWaits is negative, that is until the device waits for
                // the face, for at most 50 × 50 ms = 2.5 s; it clears the member even if waiting
                // never started.
                for (int i = 0; i < 50 && (int)State()["vipWaits"] < 0; i++)
                {
                    Thread.Sleep(50);
                }
                // A second manager, of the other kind, sends the clear to the same device while
                // the Ejeton manager is still polling.
                Ready("WXFrog").ClearVipDataPB();
            });
            // VipIdentifyPB blocks while it polls, so it runs alongside the task; the task is
            // waited on afterwards so that its exceptions surface.
            var reply = manager.VipIdentifyPB();
            clear.Wait();
            Assert.False(reply.status);
            Assert.Null(reply.UidOrFaceCode);

            // The same when the polling is stopped here while the device still waits for the face.
            var stop = Task.Run(() =>
            {
                for (int i = 0; i < 50 && (int)State()["vipWaits"] < 0; i++)
                {
                    Thread.Sleep(50);
                }
                // The extra 500 ms lets the poll get under way before the static QueryIng flag is
                // turned off from this other thread.
                Thread.Sleep(500);
                FaceManagerEjetonForPB.QueryIng = false;
            });
            reply = manager.VipIdentifyPB();
            stop.Wait();
            Assert.False(reply.status);
            Assert.Null(reply.UidOrFaceCode);
        }

        [Fact]
        public void EjetonPayIdentityPollsTheFaceCodeAndCleanClearsIt()
        {
            FaceManagerBase manager = Ready("Ejeton");
            Assert.True(manager.PayIdentityPB().status);
            // FaceCodeQueryPB is polled every 100 ms for at most 100 tries, about 10 s, until it
            // returns the person's faceCode 280001.
            for (int i = 0; i < 100 && manager.FaceCodeQueryPB().UidOrFaceCode != "280001"; i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal("280001", manager.FaceCodeQueryPB().UidOrFaceCode);
            Assert.True(manager.FaceCodeCleanPB().status);
            // After the clean, the face code is an empty string, not null.
            Assert.Equal(string.Empty, manager.FaceCodeQueryPB().UidOrFaceCode);
        }

        [Fact]
        public void WXFrogPayQueryPrefersTheSubOpenId()
        {
            FaceManagerBase manager = Ready("WXFrog");
            Assert.True(manager.PayIdentityPB().status);
            manager.PayQueryPB(); // still waiting
            var reply = manager.PayQueryPB();
            Assert.True(reply.status);
            // The person has both ids, and the reply carries the subOpenId oSub1 rather than the
            // openId oOpen1.
            Assert.Equal("oSub1", reply.UidOrFaceCode);
        }

        [Theory]
        [InlineData("WXFrog")]
        [InlineData("Ejeton")]
        public void DeviceRefusalGivesFalseWithTheDeviceMessage(string device)
        {
            FaceManagerBase manager = Ready(device);
            // After the clear nothing waits to be identified, so the member query is refused, and
            // Msg must be the device's own text.
            Assert.True(manager.ClearDataPB().status);
            var reply = manager.VipQueryPB();
            Assert.False(reply.status);
            Assert.Equal("会员查询出错，无待识别", reply.Msg);
        }

        [Theory]
        [InlineData("WXFrog")]
        [InlineData("Ejeton")]
        public void SilentDeviceGivesFalseWithTheExceptionText(string device)
        {
            var reply = new FaceManagerFactory().GetFaceManagerForPB(device).InitPB("posId\u0003000101\u0002ipAddress\u0003127.0.0.9");
            Assert.False(reply.status);
            Assert.StartsWith("设备初始化异常，", reply.Msg);
            Assert.True(reply.Msg.Length > "设备初始化异常，".Length);
        }

        [Theory]
        [InlineData("WXFrog", "1.0.1", 1)]
        [InlineData("WXFrog", "1.0.0", 0)]
        [InlineData("Ejeton", "1.0.1", 1)]
        [InlineData("Ejeton", "1.0.0", 0)]
        [InlineData("AliDragonfly", "1.0.1", 1)]
        [InlineData("AliDragonfly", "1.0.0", 0)]
        public void UpdateAPKSendsOnlyANewerApk(string device, string apkVersion, int uploads)
        {
            StandIn.Start("PayDevice", Person, "127.0.0.1", 8090);
            string apk = Path.Combine(Path.GetTempPath(), "timelypay-" + Guid.NewGuid().ToString("N") + ".apk");
            using (var zip = new Ionic.Zip.ZipFile())
            {
                // The APK is a zip holding only a text manifest with versionName set; with 1.0.0
                // on both the call and the device, only 1.0.1 must be uploaded.
                zip.AddEntry("AndroidManifest.xml", "<manifest xmlns:android=\"http://schemas.android.com/apk/res/android\" android:versionName=\"" + apkVersion + "\"/>");
                zip.Save(apk);
            }
            // The size is read before the file is deleted, to compare it with what the device
            // received.
            long size = new FileInfo(apk).Length;
            // Counting the uploads first makes the check below depend only on this call.
            int before = State()["updates"].Count();
            // Selects the static UpdateAPK of the manager class named by the device string;
            // AliDragonfly falls through to the Dragonfly class.
            Action<string, string, string> update = device == "WXFrog" ? FaceManagerForgForPB.UpdateAPK : device == "Ejeton" ? (Action<string, string, string>)FaceManagerEjetonForPB.UpdateAPK : FaceManagerDragonflyForPB.UpdateAPK;
            // The call runs on a task with a 20 s limit, so an upgrade check that blocks fails the
            // test instead of hanging it.
            Assert.True(Task.Run(() => update(apk, "1.0.0", "127.0.0.1")).Wait(20000), "the upgrade check waits on nobody");
            File.Delete(apk);
            JToken updates = State()["updates"];
            Assert.Equal(before + uploads, updates.Count());
            if (uploads > 0)
            {
                // The device must have received the whole file.
                Assert.Equal(size, (long)updates.Last["size"]);
            }
        }

        [Fact]
        public void HostSettingsChooseTheDeviceAndWriteTheSettingFile()
        {
            // The setting file lives next to the manager assembly and is deleted first, so finding
            // it afterwards shows that GetFaceManager wrote it.
            string setting = Path.Combine(Path.GetDirectoryName(typeof(FaceManagerBase).Assembly.Location), "FacePaySetting.xml");
            File.Delete(setting);
            var asked = new List<string>();
            // The handler is static and records the keys it is asked for, then answers Ejeton for
            // DeviceType.
            FaceManagerBase.LoadSettingHandler = keys => { asked.AddRange(keys); return new Dictionary<string, string> { { "DeviceType", "Ejeton" } }; };
            try
            {
                Assert.IsType<FaceManagerEjetonForPB>(FaceManagerFactory.GetFaceManager());
            }
            finally
            {
                // It is reset in the finally block so that other tests do not get this handler.
                FaceManagerBase.LoadSettingHandler = null;
            }
            // Only DeviceType is asked of the host.
            Assert.Equal(new[] { "DeviceType" }, asked);
            Assert.Contains("<writelog>True</writelog>", File.ReadAllText(setting));
        }
    }
}
