/*
 * Checks rules of the FaceRecognition library that hold without a server or device. It covers how
 * the factory picks a manager by name, and how managers answer an operation they lack or an empty
 * input. It also covers MIME detection from file bytes, PicButton drawing after an image is set
 * twice, and how FaceSettingData turns code strings into model and device types and a URL. Each
 * test builds its own objects, so the tests share no state.
 */
using FaceRecognition;
using FaceRecognition.Model;
using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace FaceRecognition.Tests
{
    /// <summary>Rules that need no server or device.</summary>
    public class RulesTests
    {
        [Theory]
        [InlineData("WXFrog", typeof(FaceManagerForgForPB))]
        [InlineData("Ejeton", typeof(FaceManagerEjetonForPB))]
        [InlineData("AliDragonfly", typeof(FaceManagerDragonflyForPB))]
        public void FactoryPicksTheManagerByName(string name, System.Type type)
        {
            // Assert.IsType wants the exact runtime type, so a subclass of the expected manager
            // would fail here.
            Assert.IsType(type, new FaceManagerFactory().GetFaceManagerForPB(name));
        }

        [Fact]
        public void FactoryGivesNullForAnUnknownName()
        {
            // An unknown name yields null rather than an exception, so callers must check the
            // result.
            Assert.Null(new FaceManagerFactory().GetFaceManagerForPB("Unknown"));
        }

        [Fact]
        public void OperationTheDeviceDoesNotOfferAnswersFalse()
        {
            // PhoneQueryOpenPB is not offered by the WXFrog manager. It replies with status false
            // and a message naming the device.
            var reply = new FaceManagerForgForPB().PhoneQueryOpenPB();
            Assert.False(reply.status);
            Assert.Contains("WXFrog", reply.Msg);
        }

        [Fact]
        public void InitOnAnEmptyStringAnswersEmptyInput()
        {
            // All three managers are called through FaceManagerBase, and each must reject "" with
            // the same exact message.
            foreach (FaceManagerBase manager in new FaceManagerBase[] { new FaceManagerForgForPB(), new FaceManagerEjetonForPB(), new FaceManagerDragonflyForPB() })
            {
                var reply = manager.InitPB("");
                Assert.False(reply.status);
                Assert.Equal("入参为空", reply.Msg);
            }
        }

        [Theory]
        [InlineData(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 0x10 }, "image/jpeg")]
        [InlineData(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A }, "image/png")]
        [InlineData(new byte[] { 1, 2, 3, 4, 5 }, "application/octet-stream")]
        public void FileItemGivesTheMimeTypeOfItsContent(byte[] content, string mime)
        {
            // Only the bytes decide the result, since the file name is the same in every case.
            // Content that matches no known header falls back to application/octet-stream.
            Assert.Equal(mime, new FileItem("a.bin", content).GetMimeType());
        }

        [Fact]
        public void PicButtonKeepsShowingAnImageGivenTwice()
        {
            using (Bitmap image = new Bitmap(8, 8))
            using (Bitmap canvas = new Bitmap(20, 20))
            using (PicButton button = new PicButton { Width = 20, Height = 20 })
            {
                button.MyImage = image;
                // The second assignment passes the very same Bitmap. Reading Width of a disposed
                // Bitmap throws, so the later assert fails if this assignment disposed it.
                button.MyImage = image;
                button.DrawToBitmap(canvas, new Rectangle(0, 0, 20, 20));
                Assert.Equal(8, image.Width);
            }
        }

        /// <summary>
        /// Model code "1" or "readsense" gives ReadSense, "2" Reconova, "3" DeepGlint and anything
        /// else NONE. The device code is read against the model: "2" is dianji under ReadSense but
        /// qiangji under Reconova. Under DeepGlint the device is DeepGlint whatever the code. A
        /// missing device key gives qiangji.
        /// </summary>
        [Theory]
        [InlineData("1", "2", ModelType.ReadSense, DeviceType.dianji)]
        [InlineData("readsense", "1", ModelType.ReadSense, DeviceType.qiangji)]
        [InlineData("1", "3", ModelType.ReadSense, DeviceType.microcamera)]
        [InlineData("1", "4", ModelType.ReadSense, DeviceType.microcameraV2)]
        [InlineData("2", "2", ModelType.Reconova, DeviceType.qiangji)]
        [InlineData("3", "2", ModelType.DeepGlint, DeviceType.DeepGlint)]
        [InlineData("9", "9", ModelType.NONE, DeviceType.qiangji)]
        [InlineData("1", null, ModelType.ReadSense, DeviceType.qiangji)]
        public void SettingsMapModelAndDeviceCodes(string model, string device, ModelType modelType, DeviceType deviceType)
        {
            var dic = new Dictionary<string, string> { { "face_model_type", model }, { "face_url", "http://127.0.0.1:1" } };
            if (device != null)
            {
                dic.Add("face_device_type", device);
            }
            var setting = FaceSettingData.DicToSettingData(dic);
            Assert.Equal(modelType, setting.ModelType);
            Assert.Equal(deviceType, setting.DeviceType);
            Assert.Equal("http://127.0.0.1:1/", setting.Url);
        }
    }
}
