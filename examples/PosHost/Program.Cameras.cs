using FaceRecognition;
using FaceRecognition.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace PosHost
{
    /// <summary>The micro camera commands through FaceRecognitionForPB: the V2 camera's window and the USB camera.</summary>
    internal static partial class Program
    {
        static partial void AddCameraCommands()
        {
            // v2face Url=http://127.0.0.1:11181/: the V2 window closes on the camera's recognition
            Commands["v2face"] = (a, p) => Print(new FaceRecognitionForPB().GetFaceDataPB(Camera(p, 4), null));
            // v2register Url=http://127.0.0.1:11181/ Acc=admin Pwd=123456 VipName=李四 phone=139...
            Commands["v2register"] = (a, p) =>
            {
                bool done = false;
                // the cashier presses 人脸注册 (ignored until a face is boxed) until the window closes
                new Thread(() =>
                {
                    while (!done)
                    {
                        Thread.Sleep(500);
                        foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                        {
                            try { form.Invoke(new Action(() => ((Button)form.Controls.Find("btn_recog", true)[0]).PerformClick())); }
                            catch (Exception) { }
                        }
                    }
                }) { IsBackground = true }.Start();
                Print(Register(p, 4));
                done = true;
            };
            // usbface Acc=13800000000 Pwd=123456: runs until the USB camera recognises a registered face
            Commands["usbface"] = (a, p) => Print(new FaceRecognitionForPB().GetFaceDataPB(Camera(p, 3), null));
            // usbregister Acc=13800000000 Pwd=123456 VipGroupId=1 VipName=李四 phone=139...
            Commands["usbregister"] = (a, p) => Print(Register(p, 3));
        }

        /// <summary>The settings as the POS fills them: ReadSense (1) with the camera's device type (3 USB, 4 V2).</summary>
        private static FaceSettingDataPB Camera(Dictionary<string, string> p, int deviceType)
        {
            return new FaceSettingDataPB { ModelType = 1, DeviceType = deviceType, Url = Get(p, "Url"), Acc = Get(p, "Acc"), Pwd = Get(p, "Pwd"), ShopId = Get(p, "ShopId"), VipGroupId = Get(p, "VipGroupId") };
        }

        private static FaceDataPB Register(Dictionary<string, string> p, int deviceType)
        {
            return new FaceRecognitionForPB().RegisterFacePB(Camera(p, deviceType), new VipData { VipName = Get(p, "VipName"), phone = Get(p, "phone") });
        }
    }
}
