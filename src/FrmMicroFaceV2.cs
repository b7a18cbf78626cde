/*
 * Shows the live RTSP stream from a networked face camera in a borderless dialog and outlines the
 * latest tracked face, ending with a face ID in ResultData. Loading the form calls btn_open_Click.
 * That method probes the camera over HTTP, starts the capture and starts background threads that
 * open WebSocket sessions for tracking and, outside registration mode, for recognition. The
 * tracking socket writes the face rectangle into the img_* properties and raises Img_flag, and
 * each grabbed frame crops that rectangle into FaceImage. Registration saves FaceImage and assigns
 * a random ID, while recognition copies the camera's uuid. Both paths end in btnCancel_Click,
 * which releases everything and closes the form.
 */
using Emgu.CV;
using Emgu.CV.Structure;
using Emgu.CV.CvEnum;
using FaceRecognition.Common;
using FaceRecognition.Model;
using FaceRecognition.Model.ReadSense;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using WebSocketSharp;

namespace FaceRecognition
{
    /// <summary>
    /// Callers set Isreg before the form loads, because FrmMicroFaceV2_Load reads it only once to
    /// pick the mode, and they read ResultData after the form closes.
    /// </summary>
    public class FrmMicroFaceV2 : Form
    {
        /// <summary>
        /// Tracking socket, created on m_thread and closed by btnCancel_Click (or Dispose).
        /// </summary>
        WebSocket ws;
        /// <summary>
        /// Recognition socket, created only when Isreg is false; it is closed by btnCancel_Click
        /// (or Dispose) and by timer_InReg_Tick.
        /// </summary>
        WebSocket wsReg;
        /// <summary>
        /// Created once in the constructor and filled by either registration or recognition; if
        /// neither runs, it keeps whatever a fresh FaceData holds.
        /// </summary>
        private FaceData _resultData;
        internal FaceSettingData SettingData { get; set; }
        internal FaceData ResultData { get { return _resultData; } }
        /// <summary>
        /// 相机地址：取自设置的face_url(相机服务地址)
        /// </summary>
        private string Host { get { return new Uri(SettingData.Url).Host; } }

        /// <summary>
        /// True while a recent tracking rectangle is available. The tracking callback sets it and
        /// Timer_Delay_Tick clears it every second, so the box disappears within about a second
        /// after track messages stop.
        /// </summary>
        private bool _img_flag = false;
        /// <summary>
        /// Face rectangle in stream pixel coordinates; written on the socket thread and read by
        /// Cam_ImageGrabbed, both under imgLock so a read never mixes two messages.
        /// </summary>
        private readonly object imgLock = new object();
        private int img_left { get; set; }
        private int img_top { get; set; }
        private int img_width { get; set; }
        private int img_height { get; set; }
        public bool Img_flag { get { return _img_flag; } set { _img_flag = value; } }

        /// <summary>
        /// Counts timer_InReg ticks; at the 1000 ms interval, five ticks are about five seconds.
        /// </summary>
        private int regCnt = 0;

        private Thread m_thread = null;   // 开启追踪线程
        private Thread m_threadReg = null;   // 开启识别设备线程
        private Capture capture;    // 开启摄像头
        private string _url = string.Empty;   // rtsp地址
        /// <summary>
        /// Reused for every frame; Retrieve overwrites it each time.
        /// </summary>
        private Mat frame = new Mat();    // 帧处理
        private Mat frameResized = null;    // 帧处理
        /// <summary>
        /// Latest cropped face; it stays null until a face has been tracked, and btn_recog_Click
        /// does nothing while it is null.
        /// </summary>
        private Image FaceImage = null;

        private bool _isreg = false;

        /// <summary>
        /// 注册状态
        /// </summary>
        public bool Isreg
        {
            get { return _isreg; }
            set { _isreg = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        internal FrmMicroFaceV2()
        {
            // Must run first so the controls exist before anything touches them.
            InitializeComponent();

            _resultData = new FaceData();
        }

        /// <summary>
        /// 窗体初始化事件 
        /// </summary>
        private void FrmMicroFaceV2_Load(object sender, EventArgs e)
        {
            // The mode is fixed here; changing Isreg after load does not change the buttons.
            if (Isreg)
            {
                btn_recog.Enabled = true;
                lbl_sign.Visible = true;
                btn_recog.Text = "人脸注册(&S)";
            }
            else
            {
                // In recognition mode a result can only come from the recognition socket.
                btn_recog.Enabled = false;
            }

            // Starts the camera at once, because btn_open is disabled in the designer.
            btn_open_Click(null, null);
        }

        /// <summary>
        /// 开启摄像头事件
        /// </summary>
        private void btn_open_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // The version request serves as a reachability check; an exception returns
                    // before any capture, timer or socket is started.
                    HttpClient.SendData(ModelType.ReadSense, "http://" + Host + ":11181/getDeviceVersion", null, null, true, 30000, 60000);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog("获取相机版本异常，请检查摄像头是否连接正常，" + ex.Message, false);
                    lbl_Msg.Visible = true;
                    lbl_Msg.Text = "获取相机版本异常，请检查摄像头是否连接正常，" + ex.Message;
                    return;
                }

                // Once per second Img_flag is cleared, so a stale rectangle is not drawn forever.
                Timer_Delay.Interval = 1000;
                Timer_Delay.Enabled = true;

                _url = "rtsp://" + Host + "/stream1";
                CvInvoke.UseOpenCL = false;

                capture = new Capture(_url);
                // Subscribed before Start so the first frames already go through Cam_ImageGrabbed.
                capture.ImageGrabbed += Cam_ImageGrabbed;

                capture.Start();

                // 开启追踪线程
                m_thread = new Thread(AsyncWork);
                // Background threads do not keep the process alive after the form closes.
                m_thread.IsBackground = true;
                m_thread.Start();

                // 开启识别设备：注册的时候，只能关闭识别设备，开启注册设备
                if (!Isreg)
                {
                    m_threadReg = new Thread(AsyncWorkReg);
                    m_threadReg.IsBackground = true;
                    m_threadReg.Start();
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteErrLog("开启摄像头异常", ex);

                ShowMsg("开启摄像头异常，" + ex);
            }
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        private void btn_recog_Click(object sender, EventArgs e)
        {
            // Needs a face crop; otherwise the click is ignored.
            if (Isreg && FaceImage != null)
            {
                // Makes Cam_ImageGrabbed overlay the registering text while the snapshot is
                // written.
                inRegister = true;

                btn_recog.Enabled = false;

                // 保存下人脸照片
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MicroFaceLog");
                // One folder per day (yyyy-MM-dd) and one file per click, named by the time to the
                // millisecond.
                string dayPath = Path.Combine(path, DateTime.Now.ToString("yyyy-MM-dd"));
                string picPath = Path.Combine(dayPath, DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".jpg");

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                if (!Directory.Exists(dayPath))
                {
                    Directory.CreateDirectory(dayPath);
                }

                // The crop is taken before the white box is drawn on the frame, so the saved
                // image has no box lines.
                FaceImage.Save(picPath);

                inRegister = false;

                // After Clear, the Add cannot hit a duplicate key, and the dictionary holds only
                // this picture's path.
                MicroDictionaryV2.MicroDicPath.Clear();

                MicroDictionaryV2.MicroDicPath.Add("PicPath", picPath);

                // 给照片赋值
                string md5 = HttpClient.GetMD5(Guid.NewGuid().ToString());

                _resultData.FaceID = md5;

                // 这里存的不是图片路径，而是ID==获取本地图片时需要去掉这个ID
                _resultData.PicUrl = md5;

                btn_recog.Enabled = true;

                // Closing the form is how the result reaches the caller.
                btnCancel_Click(null, null);
            }
        }

        private void Timer_Delay_Tick(object sender, EventArgs e)
        {
            if (Img_flag)
            {
                Img_flag = false;
            }
        }

        /// <summary>
        /// 画面事件
        /// </summary>
        private void Cam_ImageGrabbed(object sender, EventArgs e)
        {
            try
            {
                // Every frame lands in the shared frame Mat before any drawing happens.
                capture.Retrieve(frame, 0);
                // 被替换的人脸照片，在界面线程上释放(注册点击也在界面线程，保存时不会被释放)
                Image oldFace = null;

                if (Img_flag)
                {
                    Rectangle rect;
                    lock (imgLock)
                    {
                        rect = new Rectangle(img_left, img_top, img_width, img_height);
                    }
                    // Widens the tracked box by a factor of 0.2 so the crop includes some margin
                    // around the face (see ExpandRect).
                    Rectangle rectExp = ExpandRect(rect, 0.2, frame.Width, frame.Height);

                    // 通过截取矩形框把照片捕捉到另外一个图像矩阵中(先截取再画框，照片不带框线)
                    Mat faceRoi = new Mat(frame, rectExp);

                    // 实时显示捕捉到的照片
                    oldFace = FaceImage;
                    FaceImage = faceRoi.Bitmap;
                    faceRoi.Dispose();

                    // 将矩形框在Image中划出来
                    CvInvoke.Rectangle(frame, rectExp, new MCvScalar(255, 255, 255), 3, LineType.EightConnected, 0);
                }

                // 画面正常显示
                frameResized = new Mat();

                // Scaled to the control size so the display fills pic_face whatever the stream
                // resolution.
                CvInvoke.Resize(frame, frameResized, new Size(pic_face.Width, pic_face.Height), 0, 0, Inter.Linear);
                Bitmap bitmap = frameResized.Bitmap;
                frameResized.Dispose();
                Image image;

                // The registering text takes precedence over the recognising text.
                if (inRegister)
                {
                    image = AddTextToImg(bitmap, "正在注册...");
                }
                else if (inRecognition)
                {
                    image = AddTextToImg(bitmap, "正在识别...");
                }
                else
                {
                    image = bitmap;
                }

                if (image != bitmap)
                {
                    bitmap.Dispose();
                }

                // 画面回调在采集线程上：经BeginInvoke(不等待，关闭窗体时不会互等)在界面线程换上新画面，并释放旧画面和旧照片
                this.BeginInvoke(new Action(() =>
                {
                    Image old = pic_face.Image;
                    pic_face.Image = image;
                    old.Dispose();
                    if (oldFace != null)
                    {
                        oldFace.Dispose();
                    }
                }));
            }
            catch (Exception ex)
            {
                ShowMsg("画面回调异常，" + ex);
            }
        }

        /// <summary>
        /// 摄像头开启异步事件
        /// </summary>
        private void AsyncWork()
        {
            // The handler is attached before Connect so no early message is missed; the
            // Start-Track command is sent afterwards.
            ws = new WebSocket("ws://" + Host + ":11181/RS/Track");

            ws.OnMessage += (sender, e) =>
            {
                try
                {
                    JObject info = HttpClient.DeserializeObject<JObject>(e.Data);

                    int faceCount = Convert.ToInt32(info["FaceCount"]);

                    // Only Person0 is used when several faces are reported.
                    if (faceCount >= 1)
                    {
                        string person = info["Person0"].ToString();

                        JObject personInfo = HttpClient.DeserializeObject<JObject>(person);

                        string point = personInfo["Rect"].ToString();

                        // Removes the first and last characters of the array text, and Trim
                        // removes the whitespace around each value. Example: "[100,50,300,250]"
                        // gives left 100, top 50, width 200, height 200.
                        point = point.Substring(1, point.Length - 2);

                        string[] values = point.Split(',');

                        // (x,y,x2,y2) --> (x,y,width,height)
                        lock (imgLock)
                        {
                            img_left = Convert.ToInt32(values[0].Trim());
                            img_top = Convert.ToInt32(values[1].Trim());
                            img_width = Convert.ToInt32(values[2].Trim()) - img_left;
                            img_height = Convert.ToInt32(values[3].Trim()) - img_top;
                        }

                        // 开启绘制
                        Img_flag = true;
                    }
                }
                catch (Exception ex)
                {
                    ShowMsg("追踪推送异常，" + ex);
                }
            };

            // Send is only issued after Connect returns.
            ws.Connect();

            MicroCameraV2Model.Faceparam param = new MicroCameraV2Model.Faceparam();

            param.Cmd = "Start-Track";
            param.Status = 0;

            ws.Send(HttpClient.SerializeObject(param));
        }

        /// <summary>
        /// 关闭页面
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Skips the work when the handle was never created or the form is already
                // disposed, so a second call after Close does nothing.
                if (this.Created && !this.IsDisposed)
                {
                    // Socket callbacks call this from other threads; Invoke re-enters on the UI
                    // thread, where the else branch runs.
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new Action<object, EventArgs>(btnCancel_Click), new object[] { null, null });
                    }
                    else
                    {
                        // Capture is stopped before it is disposed, with fixed 100 ms pauses
                        // between the shutdown steps.
                        if (capture != null)
                        {
                            capture.Stop();
                            Thread.Sleep(100);

                            capture.Dispose();

                            Thread.Sleep(100);
                        }

                        if (ws != null)
                        {
                            ws.CloseAsync();
                        }

                        Thread.Sleep(100);

                        if (wsReg != null)
                        {
                            wsReg.CloseAsync();
                        }

                        Thread.Sleep(100);

                        if (m_thread != null)
                        {
                            try
                            {
                                // The threads may already have finished after sending their start
                                // commands; any exception from Abort is swallowed.
                                m_thread.Abort();
                            }
                            catch { }
                        }

                        if (m_threadReg != null)
                        {
                            try
                            {
                                m_threadReg.Abort();
                            }
                            catch { }
                        }

                        this.Close();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 显示错误信息：lbl_Msg设计为隐藏，写入时显示；其他线程经BeginInvoke(不等待)转到界面线程，
        /// 窗体未创建或已关闭时不显示
        /// </summary>
        private void ShowMsg(string msg)
        {
            try
            {
                if (this.Created && !this.IsDisposed)
                {
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new Action<string>(ShowMsg), msg);
                    }
                    else
                    {
                        lbl_Msg.Visible = true;
                        lbl_Msg.Text = msg;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Draws the text centred on a filled box at a fixed pixel position (331, 255, size 206×40)
        /// of the resized frame, so the box does not move when the control changes size. Empty
        /// text, or any exception, returns the input bitmap unchanged.
        /// </summary>
        private Bitmap AddTextToImg(Bitmap image, string text)
        {
            try
            {
                if (text == string.Empty)
                {
                    return image;
                }

                // Draws on a copy, leaving the passed bitmap untouched.
                Bitmap bitmap = new Bitmap(image, image.Width, image.Height);

                Graphics g = Graphics.FromImage(bitmap);

                float fontSize = 9;

                StringFormat drawFormat = new StringFormat();
                drawFormat.Alignment = StringAlignment.Center;
                drawFormat.LineAlignment = StringAlignment.Center;

                float x = 331;
                float y = 255;

                float width = 206;
                float height = 40;

                RectangleF drawRect = new RectangleF(x, y, width, height);

                Font font = new Font("宋体", fontSize, FontStyle.Regular);

                SolidBrush drawBrush = new SolidBrush(Color.White);
                SolidBrush backBrush = new SolidBrush(Color.FromArgb(92, 192, 254));

                // The fill covers drawRect, so the text is centred on the box.
                g.FillRectangle(backBrush, x, y, width, height);
                g.DrawString(text, font, drawBrush, drawRect, drawFormat);

                g.Dispose();
                font.Dispose();
                drawBrush.Dispose();
                backBrush.Dispose();
                drawFormat.Dispose();

                return bitmap;
            }
            catch
            {
                return image;
            }
        }

        /// <summary>
        /// 摄像头开启识别异步事件
        /// </summary>
        private void AsyncWorkReg()
        {
            // Same endpoint as the tracking socket, but this one sends Start-Recognition.
            wsReg = new WebSocket("ws://" + Host + ":11181/RS/Track");

            wsReg.OnMessage += (sender, e) =>
            {
                try
                {
                    JObject info = HttpClient.DeserializeObject<JObject>(e.Data);

                    int faceCount = Convert.ToInt32(info["FaceCount"]);

                    if (faceCount >= 1)
                    {
                        string person = info["Person0"].ToString();

                        JObject personInfo = HttpClient.DeserializeObject<JObject>(person);

                        string Name = personInfo["Name"].ToString();
                        // This uuid becomes FaceID.
                        string orion_uuid = personInfo["orion_uuid"].ToString();

                        LogWriter.WriteLog("【识别】FaceID：" + orion_uuid, false);

                        // 取FaceID
                        _resultData.FaceID = orion_uuid;

                        // 自动给图片存储路径赋值
                        _resultData.PicUrl = HttpClient.GetMD5(Guid.NewGuid().ToString());

                        // The first message that contains a face ends the dialog.
                        btnCancel_Click(null, null);
                    }
                }
                catch (Exception ex)
                {
                    ShowMsg("识别推送异常，" + ex);
                }
            };

            wsReg.Connect();

            MicroCameraV2Model.Faceparam param = new MicroCameraV2Model.Faceparam();

            param.Cmd = "Start-Recognition";
            param.Status = 0;

            wsReg.Send(HttpClient.SerializeObject(param));
        }

        /// <summary>
        /// 注册标志，状态（是否注册过标志）
        /// </summary>

        private bool inRegister = false;
        /// <summary>
        /// Cam_ImageGrabbed reads this to choose the overlay; timer_InReg_Tick clears it.
        /// </summary>
        private bool inRecognition = false;

        private void timer_InReg_Tick(object sender, EventArgs e)
        {
            // On the fifth tick, the recognition socket is closed, the counter and timer are reset
            // and btn_recog is enabled again.
            regCnt++;

            if (regCnt >= 5)
            {
                wsReg.CloseAsync();
                regCnt = 0;
                timer_InReg.Enabled = false;
                inRecognition = false;
                btn_recog.Enabled = true;
            }
        }

        /// <summary>
        /// 按照框的大小，向外扩展框的大小
        /// </summary>
        /// <param name="multiple">扩展倍数</param>
        /// <returns></returns>
        private Rectangle ExpandRect(Rectangle rect, double multiple, int imageWidth, int imageHeight)
        {
            try
            {
                Rectangle addrect = new Rectangle();

                // Example with rect (100,50,200,200) and 0.2: X = 100 − 28 = 72, Y = 50 − 40 = 10,
                // width = height = 260. The box grows 28 px left and 32 px right, but 40 px up and
                // 20 px down.
                addrect.X = rect.X - (int)(rect.Width * 0.7 * multiple);
                addrect.Y = rect.Y - (int)(rect.Height * multiple);
                addrect.Width = (int)(rect.Width * (1 + 1.5 * multiple));
                addrect.Height = (int)(rect.Height * (1 + 1.5 * multiple));

                // An origin at or beyond the image returns an empty rectangle.
                if (imageWidth <= addrect.X || imageHeight <= addrect.Y)
                {
                    return new Rectangle(0, 0, 0, 0);
                }

                // Moving a negative origin to 0 keeps the width, so the box extends further to the
                // right.
                if (addrect.X < 0)
                {
                    addrect.X = 0;
                }

                if (addrect.Y < 0)
                {
                    addrect.Y = 0;
                }

                if (addrect.X + addrect.Width > imageWidth)
                {
                    // Example in a 640-pixel-wide frame: X 500 with width 260 becomes width 139,
                    // ending one pixel inside the edge.
                    addrect.Width = imageWidth - addrect.X - 1;
                }

                if (addrect.Y + addrect.Height > imageHeight)
                {
                    addrect.Height = imageHeight - addrect.Y - 1;
                }

                return addrect;
            }
            catch (Exception ex)
            {
                LogWriter.WriteErrLog("FrmMicroFace.ExpandRect方法异常", ex);

                // Any exception is logged and an empty rectangle is returned.
                return new Rectangle();
            }
        }

        /// <summary>
        /// Designer container that owns both timers; Dispose releases it.
        /// </summary>
        private IContainer components = null;
        private Label label1;
        private Button btnCancel;
        private Panel plBottom;
        private PictureBox pic_face;
        private Button btn_recog;
        private Panel panel1;
        private Label lbl_sign;
        private Button btn_open;
        private System.Windows.Forms.Timer Timer_Delay;
        private System.Windows.Forms.Timer timer_InReg;
        private Label lbl_Msg;

        /// <summary>
        /// Releases the designer components, and the capture and sockets also when the form was
        /// closed another way than btnCancel_Click (keyboard, owner). The threads end by themselves
        /// once they have sent their start commands.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            if (disposing && capture != null)
            {
                capture.Dispose();
            }

            if (disposing && ws != null)
            {
                ws.CloseAsync();
            }

            if (disposing && wsReg != null)
            {
                wsReg.CloseAsync();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: btn_open starts disabled, both timers tick every 1000 ms, and Load is
        /// wired to FrmMicroFaceV2_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.plBottom = new Panel();
            this.lbl_Msg = new Label();
            this.btn_open = new Button();
            this.lbl_sign = new Label();
            this.btn_recog = new Button();
            this.btnCancel = new Button();
            this.label1 = new Label();
            this.pic_face = new PictureBox();
            this.panel1 = new Panel();
            this.Timer_Delay = new System.Windows.Forms.Timer(this.components);
            this.timer_InReg = new System.Windows.Forms.Timer(this.components);
            this.plBottom.SuspendLayout();
            ((ISupportInitialize)this.pic_face).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // plBottom
            // 
            this.plBottom.BackColor = Color.FromArgb(225, 243, 255);
            this.plBottom.Controls.Add(this.lbl_Msg);
            this.plBottom.Controls.Add(this.btn_open);
            this.plBottom.Controls.Add(this.lbl_sign);
            this.plBottom.Controls.Add(this.btn_recog);
            this.plBottom.Controls.Add(this.btnCancel);
            this.plBottom.Dock = DockStyle.Bottom;
            this.plBottom.Location = new Point(3, 526);
            this.plBottom.Name = "plBottom";
            this.plBottom.Size = new Size(861, 42);
            this.plBottom.TabIndex = 106;
            // 
            // lbl_Msg
            // 
            this.lbl_Msg.BackColor = Color.Transparent;
            this.lbl_Msg.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lbl_Msg.ForeColor = Color.Red;
            this.lbl_Msg.Location = new Point(109, 6);
            this.lbl_Msg.Name = "lbl_Msg";
            this.lbl_Msg.Size = new Size(439, 30);
            this.lbl_Msg.TabIndex = 12;
            this.lbl_Msg.TextAlign = ContentAlignment.MiddleLeft;
            this.lbl_Msg.Visible = false;
            // 
            // btn_open
            // 
            this.btn_open.BackColor = Color.FromArgb(45, 159, 230);
            this.btn_open.Enabled = false;
            this.btn_open.FlatStyle = FlatStyle.Flat;
            this.btn_open.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btn_open.Location = new Point(554, 6);
            this.btn_open.Name = "btn_open";
            this.btn_open.Size = new Size(112, 30);
            this.btn_open.TabIndex = 11;
            this.btn_open.Text = "开启摄像头(&O)";
            this.btn_open.UseVisualStyleBackColor = false;
            this.btn_open.Click += new EventHandler(this.btn_open_Click);
            // 
            // lbl_sign
            // 
            this.lbl_sign.BackColor = Color.Green;
            this.lbl_sign.Font = new Font("宋体", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lbl_sign.Location = new Point(6, 6);
            this.lbl_sign.Name = "lbl_sign";
            this.lbl_sign.Size = new Size(57, 30);
            this.lbl_sign.TabIndex = 3;
            this.lbl_sign.Text = "注册模式";
            this.lbl_sign.TextAlign = ContentAlignment.MiddleLeft;
            this.lbl_sign.Visible = false;
            // 
            // btn_recog
            // 
            this.btn_recog.BackColor = Color.FromArgb(45, 159, 230);
            this.btn_recog.FlatStyle = FlatStyle.Flat;
            this.btn_recog.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btn_recog.Location = new Point(676, 6);
            this.btn_recog.Name = "btn_recog";
            this.btn_recog.Size = new Size(95, 30);
            this.btn_recog.TabIndex = 9;
            this.btn_recog.Text = "人脸识别(&S)";
            this.btn_recog.UseVisualStyleBackColor = false;
            this.btn_recog.Click += new EventHandler(this.btn_recog_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = Color.DarkGray;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new Point(781, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(68, 30);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "关闭(&N)";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            this.label1.BackColor = Color.FromArgb(92, 192, 254);
            this.label1.Dock = DockStyle.Top;
            this.label1.Font = new Font("微软雅黑", 14.25F);
            this.label1.Location = new Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(861, 37);
            this.label1.TabIndex = 103;
            this.label1.Text = "人脸识别";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // pic_face
            // 
            this.pic_face.Dock = DockStyle.Fill;
            this.pic_face.Image = FaceRecognition.Properties.Resources.siss_bkg;
            this.pic_face.Location = new Point(0, 0);
            this.pic_face.Name = "pic_face";
            this.pic_face.Size = new Size(861, 526);
            this.pic_face.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pic_face.TabIndex = 0;
            this.pic_face.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(225, 243, 255);
            this.panel1.Controls.Add(this.pic_face);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(861, 526);
            this.panel1.TabIndex = 104;
            // 
            // Timer_Delay
            // 
            this.Timer_Delay.Interval = 1000;
            this.Timer_Delay.Tick += new EventHandler(this.Timer_Delay_Tick);
            // 
            // timer_InReg
            // 
            this.timer_InReg.Interval = 1000;
            this.timer_InReg.Tick += new EventHandler(this.timer_InReg_Tick);
            // 
            // FrmMicroFaceV2
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(92, 192, 254);
            this.ClientSize = new Size(867, 571);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.plBottom);
            this.ForeColor = Color.White;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmMicroFaceV2";
            this.Padding = new Padding(3, 0, 3, 3);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FrmMicroFace";
            this.Load += new EventHandler(this.FrmMicroFaceV2_Load);
            this.plBottom.ResumeLayout(false);
            ((ISupportInitialize)this.pic_face).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
