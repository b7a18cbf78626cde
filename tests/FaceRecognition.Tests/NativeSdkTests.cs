/*
 * Tests the native SDK wrappers TinyMiniTradeDLL, FaceSDK and AliFacePaySDKcs. They check the
 * return codes, the replies that are passed back by ref or delivered to callbacks, and FaceSDK's
 * ordering of parameter keys.
 */
using FaceRecognition.Model;
using Newtonsoft.Json;
using System.Collections.Generic;
using Xunit;

namespace FaceRecognition.Tests
{
    /// <summary>The native SDK wrappers over their stand-ins: TinyMiniTradeDLL, FaceSDK, AliFacePaySDKcs.</summary>
    public class NativeSdkTests
    {
        [Fact]
        public void FaceVerifyReturnsTheDeviceResult()
        {
            Assert.Equal(0, new TinyMiniTradeDLL().FaceVerify());
        }

        [Theory]
        [InlineData("{\"cmd\":\"get_wxpayface_authinfo\",\"now\":\"1\"}", 0, "{\"cmd\":\"get_wxpayface_authinfo\",\"return_code\":\"SUCCESS\",\"return_msg\":\"\"}")]
        [InlineData("not json", 1, "unchanged")]
        public void CallWxpayFaceServiceGivesTheReplyOrTheErrorCode(string request, int code, string reply)
        {
            // The "unchanged" sentinel shows that an unparseable request returns 1 without
            // touching resp.
            string resp = "unchanged";
            Assert.Equal(code, FaceSDK.CallWxpayFaceService(request, ref resp));
            Assert.Equal(reply, resp);
        }

        [Fact]
        public void AsciiDictionaryOrdersKeysOrdinally()
        {
            var sorted = FaceSDK.AsciiDictionary(new Dictionary<string, string> { { "sub_mch_id", "2" }, { "appid", "1" }, { "Version", "3" }, { "_key", "4" } });
            // Ordinal order compares character codes: 'V' is 86, '_' is 95 and 'a' is 97, so an
            // upper-case key sorts before an underscore, and both before lower-case keys.
            Assert.Equal(new[] { "Version", "_key", "appid", "sub_mch_id" }, sorted.Keys);
        }

        [Fact]
        public void ZolozCallbacksReceiveTheirReplies()
        {
            List<string> replies = new List<string>();
            // Both callbacks append to one list, so the indexes below assume that only the
            // meta-info call and the verify call reply, in that order.
            AliFacePaySDKcs.ZolozInfoCallback = AliFacePaySDKcs.ZolozCallback = replies.Add;
            AliFacePaySDKcs.zolozInstall2("{\"merchantId\":\"M01\"}");
            AliFacePaySDKcs.zolozGetMetaInfo2("{\"bizType\":\"1\"}", AliFacePaySDKcs.ZolozInfoCallback);
            AliFacePaySDKcs.zolozVerify2("zim001", "{}", AliFacePaySDKcs.ZolozCallback);
            AliFacePaySDKcs.zolozUninstall2();
            MetaInfo meta = JsonConvert.DeserializeObject<MetaInfo>(replies[0]);
            AliFaceInfo face = JsonConvert.DeserializeObject<AliFaceInfo>(replies[1]);
            Assert.Equal("1000", meta.code);
            // The merchantId given at install shows up in the meta info.
            Assert.Contains("M01", meta.metainfo);
            Assert.Equal("1000", face.code);
            Assert.Equal("zim001", face.zimId);
            Assert.NotEmpty(face.ftoken);
        }
    }
}
