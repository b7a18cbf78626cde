/*
 * Captures faces from a camera SDK, keeps a crop of the latest detected face, and sends that crop
 * to a portal login, recognition and logout sequence when the face passes quality and position
 * checks. CameraOpen starts FaceUsbDataProcess on a thread, and that method registers
 * LocalCallBackFun with the capture SDK and polls m_stopped. Each callback crops the first face,
 * swaps the crop into MatImage, and may start FaceAutoRec, which calls CameraRecog. CameraRecog
 * takes the crop, saves and reloads it, and recognizes it on an asynchronous delegate before
 * handing person_uuid to CallBack. MatImage, capture_at, faceRect, Waiting and _autoRecog_ing are
 * shared between the callback thread, the auto-check thread and that delegate.
 */
using Emgu.CV;
using Emgu.CV.Structure;
using FaceRecognition.Common;
using FaceRecognition.Model;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace FaceRecognition
{
    public class MicroFaceNoWindows
    {
        /// <summary>
        /// 人脸句柄
        /// </summary>
        IntPtr rsHandle;
        /// <summary>
        /// 人脸API接口-登录？
        /// </summary>
        /// <param name="rsHandle"></param>
        /// <param name="admin"></param>
        /// <returns></returns>
        [DllImport("FacePortal.dll", CallingConvention = CallingConvention.StdCall)]
        protected static extern int rsFacePortalLogin(out IntPtr rsHandle, ref RSFaceSDK_EX.admin_s admin);
        /// <summary>
        /// 人脸API接口-登出？
        /// </summary>
        /// <param name="rsHandle"></param>
        /// <returns></returns>
        [DllImport("FacePortal.dll", CallingConvention = CallingConvention.StdCall)]
        protected static extern int rsFacePortalLogout(ref IntPtr rsHandle);


        #region 回调 委托
        private bool isLoginOK;
        /// <summary>
        /// Thread running FaceUsbDataProcess, created by CameraOpen each time capture starts.
        /// </summary>
        private Thread m_thread;
        /// <summary>
        /// Held in a field, which keeps the delegate passed to RSFaceCaptureSDK reachable for as
        /// long as this object is.
        /// </summary>
        private RSFaceSDK.CapFrameCallBackFun CapFrameCall;
        /// <summary>
        /// Set to CallBack in the constructor and invoked with person_uuid at the end of each
        /// recognition.
        /// </summary>
        private Action<string> callBack = null;
        #endregion
        /// <summary>
        /// Static, so it is shared by every instance; it wraps this object so the SDK can pass it
        /// back as the obj pointer in LocalCallBackFun, and it is freed once capture stops.
        /// </summary>
        static GCHandle handle;
        /// <summary>
        /// Latest face crop; the callback puts it in and CameraRecog takes it out, both through
        /// Interlocked.Exchange, and whichever side removes an image disposes it.
        /// </summary>
        Mat MatImage = null;
        int RetValue = 0;
        /// <summary>
        /// MD5 of a fresh GUID for each recognition; used as the MicroDicMat key and as the
        /// fallback FaceID and PicUrl.
        /// </summary>
        string strGUID;
        private Model.FaceData _resultData;
        private bool _isreg = false;
        internal Model.FaceData ResultData { get { return _resultData; } }
        /// <summary>
        /// True from the start of CameraRecog until CallBack; while it is true the callback takes
        /// the waiting-banner path.
        /// </summary>
        private bool Waiting = false;
        internal Model.FaceSettingData SettingData { get; set; }
        internal Point NewLocation { get; set; }
        internal Image CaptureAt { get; set; }

        /// <summary>
        /// 是否销户，销户不记录
        /// </summary>
        public bool Isreg { get => _isreg; set => _isreg = value; }
        /// <summary>
        /// 是否关闭
        /// </summary>
        public bool IsClosed { get => _isClosed; set => _isClosed = value; }

        /// <summary>
        /// True while not capturing; CameraOpen flips it, and the polling loop in
        /// FaceUsbDataProcess exits once it is true.
        /// </summary>
        bool m_stopped = true;
        bool _isClosed = false;
        /// <summary>
        /// Capture timestamp string from the SDK for the crop in MatImage; null after a frame with
        /// no face or after capture stops.
        /// </summary>
        String capture_at = String.Empty;

        /// <summary>
        /// 检测抓拍线程
        /// </summary>
        Thread _autoTh;
        /// <summary>
        /// Decides whether the callback starts FaceAutoRec threads.
        /// </summary>
        bool _autoRecog;

        /// <summary>
        /// Gate set by the callback before it starts FaceAutoRec and cleared at the end of
        /// FaceAutoRec, so no new check starts while one is running.
        /// </summary>
        bool _autoRecog_ing = false;


        /// <summary>
        /// 自动识别人脸高度阀值
        /// </summary>
        int _minHeight = 100, _minWidth = 100, _maxHeight = 400, _maxWidth = 400;

        /// <summary>
        /// 目标框
        /// </summary>
        Rectangle _targetRect = new Rectangle(420, 0, 1080, 1080);

        #region 构造

        /// <summary>
        /// _isreg still holds its initial false here, so _autoRecog starts true; assigning Isreg
        /// afterwards leaves _autoRecog unchanged.
        /// </summary>
        public MicroFaceNoWindows()
        {
            _resultData = new FaceRecognition.Model.FaceData();
            callBack = CallBack;

            if (_isreg)
            {
                _autoRecog = false;
            }
            else
            {
                _autoRecog = true;
            }
        }
        #endregion

        #region 打开摄像头

        /// <summary>
        /// Works as a toggle: when stopped it starts the capture thread, and when running it only
        /// sets m_stopped, which ends the loop in FaceUsbDataProcess; CameraClose relies on this.
        /// </summary>
        public void CameraOpen()
        {
            try
            {
                if (m_stopped)
                {
                    m_stopped = false;
                    m_thread = new Thread(FaceUsbDataProcess);
                    m_thread.Start();
                    m_thread.IsBackground = true;
                }
                else
                {
                    m_stopped = true;
                }
            }
            catch { }
        }

        #endregion

        #region 识别

        /// <summary>
        /// Last expanded face box, written by the callback and read by FaceAutoRec for the
        /// target-area check.
        /// </summary>
        Rectangle faceRect;

        /// <summary>
        /// 识别
        /// </summary>
        private void CameraRecog()
        {
            //取走当前抓拍图像：抓拍线程随后只换上新图像，不再改动或释放这一张
            Mat matImage = Interlocked.Exchange(ref MatImage, null);
            // Null when no crop has arrived since the last take, or when a frame without a face
            // cleared it.
            if (null == matImage)
            {
                return;
            }
            // The image is already owned here, so it must be disposed before returning.
            if (m_stopped)
            {
                matImage.Dispose();
                return;
            }

            Waiting = true;

            // The body runs asynchronously through BeginInvoke, so CameraRecog returns at once;
            // the lambda captures matImage and disposes it after saving.
            var action = new Action<string>((strInfo) =>
            {
                strGUID = Guid.NewGuid().ToString();
                strGUID = HttpClient.GetMD5(strGUID);


                // Creates MicroFaceLog and the dated subfolder under the startup path before the
                // JPEG is saved into it.
                if (!System.IO.Directory.Exists(Application.StartupPath + "\\MicroFaceLog"))
                {
                    System.IO.Directory.CreateDirectory(Application.StartupPath + "\\MicroFaceLog");
                }

                if (!System.IO.Directory.Exists(Application.StartupPath + "\\MicroFaceLog\\" + DateTime.Now.ToString("yyyy-MM-dd")))
                {
                    System.IO.Directory.CreateDirectory(Application.StartupPath + "\\MicroFaceLog\\" + DateTime.Now.ToString("yyyy-MM-dd"));
                }
                Image faceImage = matImage.Bitmap;

                //图片由GDI+本地保存，不经过MONO_IOMAP，路径用本机分隔符
                var picPath = System.IO.Path.Combine(Application.StartupPath, "MicroFaceLog", DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".jpg");

                faceImage.Save(picPath);
                faceImage.Dispose();
                matImage.Dispose();

                // The saved JPEG is read back as a colour Mat, and this Mat is the one that is
                // recognized and stored.
                Mat faceMat = CvInvoke.Imread(picPath, Emgu.CV.CvEnum.LoadImageType.Color);

                // Both collections hold only the latest capture; each is cleared and then filled
                // with one entry.
                Model.MicroDictionary.MicroDicMat.Clear();
                Model.MicroDictionary.MicroDicMat.Add(strGUID, faceMat);

                Model.MicroDictionary.MicroDicCap.Clear();
                Model.MicroDictionary.MicroDicCap.Add("capture_at", capture_at);

                string person_uuid = string.Empty;

                //登录云平台识别抓拍的人脸，再登出
                RSFaceSDK_EX.FacePortalSDK facePortalSdk = new RSFaceSDK_EX.FacePortalSDK();
                // Credentials come from SettingData, so SettingData must be assigned before a
                // recognition runs.
                RSFaceSDK_EX.admin_s admin = new RSFaceSDK_EX.admin_s { phone = SettingData.Acc, password = SettingData.Pwd };
                int errCode = 0;
                // Codes: -1 login failed, 0 success, -3 recognition returned nonzero, -4 logout
                // failed after a successful recognition; for example, a failed recognition
                // followed by a failed logout stays -3.
                int retValue = -1;
                if (rsFacePortalLogin(out rsHandle, ref admin) == 0)
                {
                    retValue = facePortalSdk.PortalRecognition(rsHandle, faceMat, SettingData, capture_at, ref person_uuid, ref errCode) == 0 ? 0 : -3;
                    if (rsFacePortalLogout(ref rsHandle) != 0 && retValue == 0)
                    {
                        retValue = -4;
                    }
                }
                LogWriter.WriteLog("return_value: " + retValue.ToString() + ",person_uuid: " + person_uuid, false);
                switch (retValue)
                {
                    case -1: LogWriter.WriteLog("初始化用户失败，请检查用户名和密码是否正确! -1", false); break;
                    case -2:
                        LogWriter.WriteLog("初始化硬件失败! -2", false);
                        break;
                    case -3:
                        LogWriter.WriteLog("识别人脸方法出错! -3", false);
                        break;
                    case -4:
                        LogWriter.WriteLog("Logout方法出错! -4", false);
                        break;
                    case 0: break;
                    default: LogWriter.WriteLog("人脸识别请求异常!", false); break;
                }
                // Normalizes null to empty, so CallBack treats a missing match the same as no
                // match.
                if (null == person_uuid)
                {
                    person_uuid = "";
                }

                callBack(person_uuid);
            });
            action.BeginInvoke("", null, null);
        }

        #endregion

        #region 关闭摄像头

        /// <summary>
        /// Only toggles when capture is running, so it never starts the camera.
        /// </summary>
        private void CameraClose()
        {
            if (!m_stopped)
            {
                this.CameraOpen();
            }
        }


        #endregion

        #region 人脸处理

        /// <summary>
        /// Capture thread body: registers the frame callback, starts the SDK with this object's
        /// handle, and stays alive until m_stopped becomes true.
        /// </summary>
        private void FaceUsbDataProcess()
        {
            try
            {
                #region 加载摄像头
                CapFrameCall = new RSFaceSDK.CapFrameCallBackFun(LocalCallBackFun);
                RSFaceSDK.RSFaceCaptureSDK captureSdk = new RSFaceSDK.RSFaceCaptureSDK(CapFrameCall);

                // The handle pointer is the context that the SDK hands back as obj on every frame.
                handle = GCHandle.Alloc(this);
                IntPtr handlePtr = GCHandle.ToIntPtr(handle);

                int ret = captureSdk.StartFaceCapture(handlePtr);
                #endregion

                // A return value of 0 means capture started; in that case the loop checks
                // m_stopped every 50 ms.
                if (ret == 0)
                {
                    //确保图片刷新
                    while (true)
                    {
                        if (m_stopped)
                        {
                            break;
                        }
                        Thread.Sleep(50);
                    }
                }
                //开启失败也注销SDK，并释放本对象的句柄
                captureSdk.Unit();
                handle.Free();

                GC.Collect();
                #endregion
            }
            catch (Exception ex)
            {
                // Errors are logged, and _isClosed is still set afterwards.
                LogWriter.WriteErrLog("USB摄像头抓拍异常", ex);
            }
            //摄像头注销后才算关闭
            _isClosed = true;
        }

        #region 摄像头关闭结束

        /// <summary>
        /// 回调函数，摄像头启动后，推送处理图片，并存储抓拍相关系数
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="imgArr"></param>
        /// <param name="faceCnt"></param>
        /// <param name="capResult"></param>
        /// <returns></returns>
        private System.Int32 LocalCallBackFun(IntPtr obj, IntPtr imgArr, int faceCnt, IntPtr capResult)
        {
            // Returns 0 on every path, including when an exception is caught.
            try
            {
                #region 摄像头获取人脸数据
                // 获取当前图像数组，图像个数,抓拍结构体数组
                handle = GCHandle.FromIntPtr(obj);
                MicroFaceNoWindows owner = (MicroFaceNoWindows)handle.Target;
                // 图像格式
                RSFaceSDK.LPXImage xImg = RSFaceSDK.TypeConver.ToLPXImage(imgArr);
                // 抓拍结构体数组
                RSFaceSDK.RSCapResult[] capResults = RSFaceSDK.TypeConver.ToRSCapResultArray(capResult, faceCnt);
                #endregion 
                // Stays empty unless the frame arrives as JPEG.
                Mat frame = new Mat();
                #region 图片处理
                if (xImg.nFormat == RSFaceSDK.ImageFormat.XPF_PIX_FORMAT_BIN_JPEG)
                {
                    byte[] imgByte = RSFaceSDK.TypeConver.ToByteArray(xImg.pData, xImg.nBufLength);

                    CvInvoke.Imdecode(imgByte, Emgu.CV.CvEnum.LoadImageType.Color, frame);
                }
                #endregion

                #region 人脸框处理
                if (faceCnt > 0)
                {
                    /// 每帧循环获取人脸框的数据
                    for (int i = 0; i < 1; i++)
                    {
                        // 人脸框位置
                        Rectangle rect = new Rectangle(capResults[i].face_left, capResults[i].face_top, capResults[i].face_width, capResults[i].face_height);
                        // The face box is enlarged by ExpandRect with multiple 0.5 and clamped to
                        // the frame.
                        faceRect = ExpandRect(rect, 0.5, frame.Width, frame.Height);

                        Mat matRegion = new Mat(frame, faceRect);

                        //换上新图像并释放旧图像(识别已取走的由识别释放)
                        if (!owner.m_stopped)
                        {
                            // capture_at is updated together with the crop so the two describe the
                            // same face.
                            capture_at = capResults[i].capture_at;
                            Interlocked.Exchange(ref MatImage, matRegion)?.Dispose();
                        }
                        else
                        {
                            // Once stopping, the new crop is discarded and any stored crop is
                            // cleared as well.
                            capture_at = null;
                            matRegion.Dispose();
                            Interlocked.Exchange(ref MatImage, null)?.Dispose();
                        }


                        CvInvoke.WaitKey(1);

                        CvInvoke.Rectangle(frame, faceRect, new Bgr(255, 255, 255).MCvScalar, 2, Emgu.CV.CvEnum.LineType.EightConnected);





                        // Starts a check only when auto recognition is on and no check is running;
                        // the first face result is passed as the thread argument.
                        if (_autoRecog && !_autoRecog_ing)
                        {
                            _autoRecog_ing = true;
                            if (_autoTh == null)
                            {
                                _autoTh = new Thread(FaceAutoRec);
                                _autoTh.IsBackground = true;
                                _autoTh.Start(capResults[i]);
                            }
                            else
                            {
                                _autoTh.Abort();
                                _autoTh = null;
                                _autoTh = new Thread(FaceAutoRec);
                                _autoTh.IsBackground = true;
                                _autoTh.Start(capResults[i]);
                            }
                        }
                    }
                }
                else
                {
                    // No face in this frame: the stored crop is dropped, so CameraRecog finds
                    // nothing.
                    capture_at = null;
                    Interlocked.Exchange(ref MatImage, null)?.Dispose();
                }
                #endregion
                // The 861×526 size is the coordinate space used by AddTextToImg, whose box at
                // (331,255) sits near its centre.
                Mat MatShowImg = new Mat();
                CvInvoke.Resize(frame, MatShowImg, new Size(861, 526));
                frame.Dispose();
                #region 是否显示

                #region 正在识别
                // While a recognition is pending, a banner copy is drawn and disposed, and the
                // callback returns early.
                if (Waiting)
                {
                    using (Bitmap waitBitmap = MatShowImg.Bitmap)
                    {
                        AddTextToImg(waitBitmap, "正在识别，请稍后...").Dispose();
                    }
                    MatShowImg.Dispose();

                    return 0;
                }
                #endregion

                Bitmap showBitmap = MatShowImg.Bitmap;
                showBitmap.Dispose();
                MatShowImg.Dispose();
                return 0;
                #endregion

            }
            catch (System.Exception)
            {
                return 0;

            }
        }


        /// <summary>
        /// 在图片上增加文字
        /// </summary>
        /// <param name="image">Image对象</param>
        /// <param name="text">文字</param>
        private System.Drawing.Bitmap AddTextToImg(System.Drawing.Bitmap image, string text)
        {
            // Returns the same instance for empty text and a new bitmap otherwise, so a caller
            // that disposes the result also disposes the input in the empty case.
            if (text == string.Empty)
            {
                return image;
            }

            // Draws on a copy, leaving the input bitmap unchanged.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(image, image.Width, image.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);

            float fontSize = 9;


            System.Drawing.StringFormat strFormat = new System.Drawing.StringFormat();
            strFormat.Alignment = System.Drawing.StringAlignment.Center;
            strFormat.LineAlignment = System.Drawing.StringAlignment.Center;

            float x = 331;

            float y = 255;

            float _width = 206;
            float _height = 40;
            System.Drawing.RectangleF rect = new System.Drawing.RectangleF(x, y, _width, _height);//遮罩与文本区域，起始坐标（x,y） 宽高

            System.Drawing.Font font = new System.Drawing.Font("宋体", fontSize, System.Drawing.FontStyle.Regular);//字体
            System.Drawing.Brush textBrush = new System.Drawing.SolidBrush(System.Drawing.Color.White);//白色字体
            System.Drawing.Brush backBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(92, 192, 254));//蓝色背景





            // Fills the blue box first, then centres the white text over the same rectangle.
            g.FillRectangle(backBrush, x, y, _width, _height);//遮罩大小和位置

            g.DrawString(text, font, textBrush, rect, strFormat);//坐标对应
            g.Dispose();
            font.Dispose();
            textBrush.Dispose();
            backBrush.Dispose();
            strFormat.Dispose();
            return bitmap;

        }

        #endregion

        #region 检测到人脸，开始自动识别比对
        /// <summary>
        /// Runs on its own thread for one face result and triggers CameraRecog only for a frontal,
        /// sharp face of moderate size inside the target area.
        /// </summary>
        void FaceAutoRec(object CapResult)
        {

                RSFaceSDK.RSCapResult capResult = (RSFaceSDK.RSCapResult)CapResult;
                // Bounds are exclusive: front 0.95, blur 0.05 and a 150×150 face pass, while a
                // height of exactly 100 fails; faceRect is the shared field, so the latest
                // expanded box is tested against _targetRect (x 420–1500, y 0–1080).
                if (
                    capResult.face_front > 0.9f
                    && capResult.face_blur < 0.1f &&
                    (capResult.face_height > _minHeight && capResult.face_width > _minWidth) &&
                    (capResult.face_height < _maxHeight && capResult.face_width < _maxWidth) &&
                    (_targetRect.Contains(faceRect))
                    )
                {
                    CameraRecog();
                    // Keeps _autoRecog_ing set for 5 seconds after a recognition starts, so the
                    // callback starts no new check during that time.
                    Thread.Sleep(5000);
                }
            
            // Also cleared when the checks fail, so the next frame with a face can start a new
            // check.
            _autoRecog_ing = false;
        }
        #endregion

        #region 页面延伸部分

        /// <summary>
        /// 扩展矩形框
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="multiple"></param>
        /// <param name="imageWidth"></param>
        /// <param name="imageHeight"></param>
        /// <returns></returns>
        private Rectangle ExpandRect(Rectangle rect, double multiple, int imageWidth, int imageHeight)
        {
            // Example with multiple 0.5: face (600,300,200,200) gives X=600−70=530, Y=300−100=200,
            // and width and height of 1.75×200=350.
            try
            {

                Rectangle newRect = new Rectangle();
                newRect.X = rect.X - (int)(rect.Width * 0.7 * multiple);
                newRect.Y = rect.Y - (int)(rect.Height * multiple);
                newRect.Width = (int)((1 + 1.5 * multiple) * rect.Width);
                newRect.Height = (int)((1 + 1.5 * multiple) * rect.Height);
                // If the expanded origin lies beyond the image, the result is an empty rectangle.
                if (imageWidth <= newRect.X || imageHeight <= newRect.Y)
                {
                    return new Rectangle(0, 0, 0, 0);
                }
                if (newRect.X < 0)
                    newRect.X = 0;
                if (newRect.Y < 0)
                    newRect.Y = 0;
                // Overflow is trimmed with a one-pixel margin: face (1800,900,200,200) in
                // 1920×1080 expands to (1730,800,350,350), which is trimmed to a width of 189 and
                // a height of 279.
                if (newRect.X + newRect.Width > imageWidth)
                    newRect.Width = imageWidth - newRect.X - 1;
                if (newRect.Y + newRect.Height > imageHeight)
                    newRect.Height = imageHeight - newRect.Y - 1;
                return newRect;
            }
            catch (Exception ex)
            {
                // Any exception yields an empty rectangle.
                return new Rectangle();

            }
        }
        #endregion

        #region 回调

        /// <summary>
        /// Runs on the recognition delegate's thread: clears Waiting, fills _resultData when
        /// RetValue is 0, and closes the camera when a person matched or _isreg is set.
        /// </summary>
        private void CallBack(string person_uuid)
        {
            Waiting = false;
            if (RetValue == 0)
            {
                // Uses the matched person_uuid when present, otherwise the MD5 key of this
                // capture.
                _resultData.FaceID = !string.IsNullOrEmpty(person_uuid) ? person_uuid : strGUID;
                _resultData.PicUrl = strGUID;
            }

            if (!string.IsNullOrEmpty(person_uuid) || _isreg)
            {
                CameraClose();
            }
        }
        #endregion
    }
}
