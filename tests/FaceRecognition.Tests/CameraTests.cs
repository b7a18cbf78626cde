using FaceRecognition.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FaceRecognition.Tests
{
    /// <summary>The micro cameras through FaceRecognitionForPB: the V2 window (stubs/MicroCameraV2) and the USB camera (FaceCapture + FacePortal).</summary>
    public class CameraTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own API object and its
        /// own database file.
        /// </summary>
        private readonly FaceRecognitionForPB api = new FaceRecognitionForPB();
        /// <summary>
        /// GetTempFileName creates an empty file on disk; it is handed to the portal through
        /// FACEPORTAL_DB and removed in Dispose.
        /// </summary>
        private readonly string db = Path.GetTempFileName();

        /// <summary>The USB camera sees a generated picture; the portal keeps its customers in a fresh file.</summary>
        public CameraTests()
        {
            // The picture path is fixed, so each test's constructor overwrites the same file.
            string jpeg = Path.Combine(Path.GetTempPath(), "camera-tests-face.jpg");
            using (Bitmap bmp = new Bitmap(1920, 1080))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.SteelBlue);
                    // The face ellipse is centred horizontally: 810 + 300 / 2 = 960, which is half
                    // of 1920; the two dark ellipses at y 420 lie inside it.
                    g.FillEllipse(Brushes.Bisque, 810, 290, 300, 400);
                    g.FillEllipse(Brushes.Black, 880, 420, 40, 25);
                    g.FillEllipse(Brushes.Black, 1000, 420, 40, 25);
                }
                bmp.Save(jpeg, ImageFormat.Jpeg);
            }
            // These variables are process-wide, so they stay set for every later test in the same
            // process.
            Environment.SetEnvironmentVariable("FACECAPTURE_IMAGE", jpeg);
            Environment.SetEnvironmentVariable("FACEPORTAL_USER", "13800000000");
            Environment.SetEnvironmentVariable("FACEPORTAL_PASSWORD", "123456");
            Environment.SetEnvironmentVariable("FACEPORTAL_DB", db);
        }

        public void Dispose()
        {
            File.Delete(db);
        }

        /// <summary>
        /// The URL's port matches the one StartCamera opens for the V2 camera, and Acc and Pwd
        /// match the account it is started with.
        /// </summary>
        private static FaceSettingDataPB V2()
        {
            return new FaceSettingDataPB { ModelType = 1, DeviceType = 4, Url = "http://127.0.0.1:11181/", Acc = "admin", Pwd = "123456" };
        }

        /// <summary>
        /// Acc and Pwd equal FACEPORTAL_USER and FACEPORTAL_PASSWORD from the constructor;
        /// PortalDeviceRegistrationNeedsTheAccountsPassword shows that another password gives -1.
        /// </summary>
        private static FaceSettingDataPB Usb()
        {
            return new FaceSettingDataPB { ModelType = 1, DeviceType = 3, Acc = "13800000000", Pwd = "123456", ShopId = "1", VipGroupId = "1" };
        }

        /// <summary>Starts the V2 camera afresh, before it the person with the returned orion_uuid.</summary>
        private static string StartCamera()
        {
            // A fresh uuid on each start means a recognition can only return this run's person,
            // not one left from an earlier test.
            string uuid = Guid.NewGuid().ToString("N");
            StandIn.Start("MicroCameraV2", "--name 张三 --uuid " + uuid + " --account admin --password 123456", "127.0.0.1", 11181);
            return uuid;
        }

        /// <summary>Runs a camera job on its own thread for at most 20 s; every half second the cashier (if given) acts on the open window.</summary>
        private static FaceDataPB Run(Func<FaceDataPB> job, Action<Form> cashier = null)
        {
            FaceDataPB result = null;
            // The lambda writes result, which is read only after Join has seen the thread end.
            // IsBackground keeps a job that never ends from holding the test process open.
            Thread thread = new Thread(() => result = job()) { IsBackground = true };
            // The job opens WinForms windows, which need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // The loop allows at most 40 waits of 500 ms, which is 20 s. It stops as soon as Join
            // returns true because the job ended, and the cashier acts once after every wait that
            // timed out.
            for (int i = 0; i < 40 && !thread.Join(500); i++)
            {
                if (cashier != null)
                {
                    EachForm(cashier);
                }
            }
            // On timeout the open windows are closed so the job can unwind, and it gets 2 more
            // seconds before the assertion fails the test.
            if (thread.IsAlive)
            {
                EachForm(form => form.Close());
                thread.Join(2000);
                Assert.True(false, "the camera job did not end");
            }
            return result;
        }

        /// <summary>The cashier presses 人脸注册 (ignored until a face is boxed).</summary>
        private static void Press(Form form)
        {
            ((Button)form.Controls.Find("btn_recog", true)[0]).PerformClick();
        }

        /// <summary>
        /// ToArray takes a snapshot because closing a window while enumerating
        /// Application.OpenForms would change that collection. Invoke runs the action on the
        /// window's own UI thread and rethrows what it throws. The catch therefore also skips an
        /// action that fails this round, for example when Find returns no control yet; the action
        /// is tried again on the next tick.
        /// </summary>
        private static void EachForm(Action<Form> action)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                try
                {
                    form.Invoke(action, form);
                }
                catch (Exception)
                {
                    // the window closed meanwhile
                }
            }
        }

        /// <summary>
        /// The camera recognizes the person it was started with, so FaceID must be that start's
        /// uuid.
        /// </summary>
        [Fact]
        public void MicroCameraV2RecognitionReturnsTheCamerasOrionUuid()
        {
            string uuid = StartCamera();
            FaceDataPB face = Run(() => api.GetFaceDataPB(V2(), null));
            Assert.Equal(uuid, face.FaceID);
        }

        [Fact]
        public void MicroCameraV2RegistrationSavesThePictureAndRegistersItOnTheCamera()
        {
            StartCamera();
            // Press is the cashier: it clicks the register button on every half-second tick until
            // the job ends.
            FaceDataPB registered = Run(() => api.RegisterFacePB(V2(), new VipData { VipName = "李四", phone = "13900000000" }), Press);
            // ErrMsg serves as the failure text when no picture file was written.
            Assert.True(File.Exists(registered.PicUrl), registered.ErrMsg);
            // Image.FromFile keeps the file locked until the image is disposed, so it is opened in
            // a using block.
            using (Image picture = Image.FromFile(registered.PicUrl))
            {
                Assert.True(picture.Width > 0);
            }
            // A second job against the same camera must recognize the person just registered.
            Assert.Equal(registered.FaceID, Run(() => api.GetFaceDataPB(V2(), null)).FaceID);
        }

        [Fact]
        public void MicroCameraV2WindowShowsFramesOnItsOwnThreadAndReleasesReplacedOnes()
        {
            StartCamera();
            List<Image> shown = new List<Image>();
            string errors = string.Empty;
            // as under a debugger: a control touched from another thread than its own throws
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                Run(() => api.RegisterFacePB(V2(), new VipData { VipName = "李四", phone = "13900000000" }), form =>
                {
                    // Every tick appends the message label's text. The assertion below demands
                    // that all of it is empty, so any error the window shows fails the test.
                    errors += form.Controls.Find("lbl_Msg", true)[0].Text;
                    // The image shown at each tick is kept so that it can be checked after the
                    // window has replaced it.
                    shown.Add(((PictureBox)form.Controls.Find("pic_face", true)[0]).Image);
                    // Registration starts only after three frames have been sampled, so at least
                    // one frame has been replaced before the window closes.
                    if (shown.Count >= 3)
                    {
                        Press(form);
                    }
                });
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
            }
            Assert.Equal(string.Empty, errors);
            // A disposed GDI+ Image throws ArgumentException when Width is read, so this proves
            // the window disposed the second sampled frame.
            Assert.Throws<ArgumentException>(() => shown[1].Width);
        }

        [Fact]
        public void UsbRegistrationCreatesTheCustomerThatALaterRecognitionFinds()
        {
            // No cashier is passed, so the USB registration must finish without any button being
            // pressed.
            FaceDataPB registered = Run(() => api.RegisterFacePB(Usb(), new VipData { VipName = "李四", phone = "13900000000" }));
            Assert.False(string.IsNullOrEmpty(registered.FaceID), registered.ErrMsg);
            // The new FaceID must be written into the portal's database file.
            Assert.Contains(registered.FaceID, File.ReadAllText(db));
            Assert.Equal(registered.FaceID, Run(() => api.GetFaceDataPB(Usb(), null)).FaceID);
        }

        [Fact]
        public void UsbRegistrationOfAKnownFaceSaysItIsRegistered()
        {
            VipData vip = new VipData { VipName = "李四", phone = "13900000000" };
            // The first registration's result is not checked. The second one sees the same
            // generated picture, so that face is already known.
            Run(() => api.RegisterFacePB(Usb(), vip));
            FaceDataPB again = Run(() => api.RegisterFacePB(Usb(), vip));
            Assert.True(string.IsNullOrEmpty(again.FaceID));
            Assert.Equal("该人脸已注册", again.ErrMsg);
        }

        [Theory]
        [InlineData("123456", 0)]
        [InlineData("wrong", -1)]
        public void PortalDeviceRegistrationNeedsTheAccountsPassword(string password, int code)
        {
            string msg = string.Empty;
            FaceSettingData setting = new FaceSettingData { Acc = "13800000000", Pwd = password, ShopId = "1" };
            // The portal SDK is called directly with a FaceSettingData. The password decides the
            // code: "123456" gives 0, and any other password gives -1 with the error text followed
            // by the code.
            Assert.Equal(code, new RSFaceSDK_EX.FacePortalSDK().RegisterDevice(setting, ref msg));
            Assert.Equal(code == 0 ? string.Empty : "用户名或密码错误 -1", msg);
        }

        [Fact]
        public void UsbCaptureSdkIsNotUsedAfterItsUninit()
        {
            // The capture callback ignores its arguments and returns 0.
            RSFaceSDK.RSFaceCaptureSDK sdk = new RSFaceSDK.RSFaceCaptureSDK((obj, images, count, result) => 0);
            sdk.Unit();
            // After Unit, GetVersion gives an empty string and starting a capture gives -1.
            Assert.Equal(string.Empty, sdk.GetVersion());
            Assert.Equal(-1, sdk.StartFaceCapture(IntPtr.Zero));
        }
    }
}
