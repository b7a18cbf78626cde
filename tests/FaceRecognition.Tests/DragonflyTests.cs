using FaceRecognition.Model;
using FaceRecognition.Model.WXFrog;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace FaceRecognition.Tests
{
    /// <summary>The AliDragonfly device over the DragonflyComm stand-in; the person at it comes from DRAGONFLY_*.</summary>
    public class DragonflyTests
    {
        /// <summary>
        /// SetEnvironmentVariable with null deletes the variable, so a value left by an earlier
        /// test does not reach this person.
        /// </summary>
        private static FaceManagerBase Device(string buyerId, string phoneNo, string barCode)
        {
            Environment.SetEnvironmentVariable("DRAGONFLY_BUYER_ID", buyerId);
            Environment.SetEnvironmentVariable("DRAGONFLY_PHONE_NO", phoneNo);
            Environment.SetEnvironmentVariable("DRAGONFLY_BAR_CODE", barCode);
            return new FaceManagerFactory().GetFaceManagerForPB("AliDragonfly");
        }

        [Fact]
        public void PaymentCallbackFillsPayQueryAndFaceCodeUntilCleaned()
        {
            FaceManagerBase device = Device("2088000000000001", null, "280000000000000001");
            Assert.True(device.InitPB("posId\u00030001").status);
            Assert.True(device.PayIdentityPB().status);
            MainRefMsgForPB paid = null;
            // PayQueryPB is polled every 100 ms for at most 50 tries, about 5 s, until the
            // callback has delivered a buyer; paid keeps the last reply.
            for (int i = 0; i < 50 && !(paid = device.PayQueryPB()).status; i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal("2088000000000001", paid.UidOrFaceCode);
            Assert.Equal("280000000000000001", device.FaceCodeQueryPB().UidOrFaceCode);
            Assert.True(device.FaceCodeCleanPB().status);
            // The clean empties both the UID and the face code, so the pay query fails again and
            // the code reads as "".
            Assert.False(device.PayQueryPB().status);
            Assert.Equal("", device.FaceCodeQueryPB().UidOrFaceCode);
        }

        [Fact]
        public void PayQueryBeforeAnyPaymentAnswersFalse()
        {
            // No InitPB or PayIdentityPB comes first, so no payment has filled the UID.
            MainRefMsgForPB reply = Device("2088000000000001", null, "280000000000000001").PayQueryPB();
            Assert.False(reply.status);
            Assert.Equal("UID为空，请检查支付是否成功", reply.Msg);
        }

        [Theory]
        [InlineData("2088000000000002", "13800000000", true, null)]
        [InlineData(null, null, false, "用户手动取消或data为空")]
        public void VipIdentifyReturnsBuyerAndPhoneOrWhyNot(string buyerId, string phoneNo, bool status, string msg)
        {
            // Without a buyer id the reply has status false and the given message, and
            // UidOrFaceCode and phoneNo stay null.
            MainRefMsgForPB reply = Device(buyerId, phoneNo, null).VipIdentifyPB();
            Assert.Equal(status, reply.status);
            Assert.Equal(msg, reply.Msg);
            Assert.Equal(buyerId, reply.UidOrFaceCode);
            Assert.Equal(phoneNo, reply.phoneNo);
        }

        [Fact]
        public void ItemCommitSendsOnlyTheLastTenItems()
        {
            // Writelog is switched on because the sent request is read back from the log.
            FacePayGvar.Writelog = true;
            ItemAddHelper helper = new ItemAddHelper();
            FrogItemListPB list = helper.GetNewInstance();
            // Twelve items, with com_no values 1 to 12.
            for (int i = 1; i <= 12; i++)
            {
                helper.AddItemList(list, helper.CreateSellListData(i, "0" + i, "item" + i, 1, 1, 1));
            }
            Assert.True(Device(null, null, null).ItemCommitPB(new FrogModelMainForPB { Data = new FrogItemData { flow_no = "1" } }, list).status);
            string log = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FaceLog", "FaceLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt"));
            // The text after the last "销售数据请求:" marker, whose 7 characters are skipped, is the
            // request JSON up to the line end. Its content.Data is itself a JSON string and is
            // parsed a second time.
            string sent = log.Substring(log.LastIndexOf("销售数据请求:") + 7).Split('\r', '\n')[0];
            JToken items = JObject.Parse((string)JObject.Parse(sent)["content"]["Data"])["items"];
            // Range(3, 10) gives 3 to 12, so of the twelve items only the first two are dropped.
            Assert.Equal(Enumerable.Range(3, 10), items.Select(t => (int)t["com_no"]));
        }

        [Fact]
        public void PhoneQueryOpenReturnsThePhoneNumber()
        {
            Assert.Equal("13900000000", Device(null, "13900000000", null).PhoneQueryOpenPB().phoneNo);
        }
    }
}
