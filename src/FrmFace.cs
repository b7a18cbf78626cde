/*
 * Shows a borderless picker that starts a face search as soon as it loads and returns the face the
 * operator chooses. btnDo_Click checks SettingData, marks any earlier search as cancelled, gets a
 * search object from FuncFactory and runs it on a thread-pool thread. CallBack brings the result
 * back to the UI thread, fills up to six tiles in flpMain and preselects the first tile. Status
 * text lives in msg and is drawn over flpMain by its Paint handler, so every change to msg is
 * followed by a Refresh. Clicking a filled tile, or pressing Enter on it, stores its face in
 * ResultData and closes the dialog; Cancel leaves ResultData null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FaceRecognition.Common;
using FaceRecognition.Func;
using FaceRecognition.Model;

namespace FaceRecognition
{
    internal partial class FrmFace:Form
    {
        #region 参数
        /// <summary>
        /// Text drawn centred over the tile panel; an empty value draws nothing, which is the state
        /// after a search that returns faces.
        /// </summary>
        private string msg = string.Empty;
        private Font msgFont = new Font("微软雅黑", 12F);
        private SolidBrush msgBrush = new SolidBrush(Color.FromArgb(249,3,0));
        /// <summary>
        /// Recomputed on every paint from the current msg and panel size.
        /// </summary>
        private SizeF msgSize;
        private float msgX;
        private float msgY;


        /// <summary>
        /// Set only by picButton_Click and cleared by Cancel, so it stays null when the dialog
        /// closes without a pick.
        /// </summary>
        private FaceData _resultData;
        /// <summary>
        /// The running search is kept so that a new start or Cancel can set IsCancel on it, which
        /// makes its worker drop its result instead of calling back into the form.
        /// </summary>
        private FaceRecognition.Func.FuncBase<List<FaceData>, VipAndSetData> func = null;
        /// <summary>
        /// Points at CallBack and is assigned in Load; Control.Invoke needs a delegate instance to
        /// re-run CallBack on the UI thread.
        /// </summary>
        private Action<FuncResult<List<FaceData>>> callBack = null;

        #endregion

        #region 外部参数
        internal FaceData ResultData
        {
            get { return _resultData; }
        }

        /// <summary>
        /// Must be set before the form is shown, because Load starts the search at once and the
        /// checks in btnDo_Click read it.
        /// </summary>
        internal FaceSettingData SettingData { get; set; }
        /// <summary>
        /// Load copies this to Location; if it is never set, the form gets the default point 0,0.
        /// </summary>
        internal Point NewLocation { get; set; }
        #endregion

        internal FrmFace()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each rounding call has its own try block, so a failure on one control does not stop the
        /// others or the search. The method ends by calling btnDo_Click with null arguments, which
        /// starts the search without a click.
        /// </summary>
        private void FrmFace_Load(object sender, EventArgs e)
        {
            callBack = CallBack;
            try
            {
                // With radius 10 on the 450x330 client area, the corner arcs sit in 10x10 boxes at
                // 0,0, 440,0, 440,320 and 0,320, giving 5-pixel rounded corners.
                using (System.Drawing.Drawing2D.GraphicsPath path = CreatePath(ClientRectangle, 10, false))
                {
                    Region = new Region(path);
                }
            }
            catch 
            {
            }
            try
            {
                using (System.Drawing.Drawing2D.GraphicsPath path = CreatePath(btnDo.ClientRectangle, 10, false))
                {
                    btnDo.Region = new Region(path);
                }
            }
            catch
            {
            }
            try
            {
                using (System.Drawing.Drawing2D.GraphicsPath path = CreatePath(btnCancel.ClientRectangle, 10, false))
                {
                    btnCancel.Region = new Region(path);
                }
            }
            catch
            {
            }

            this.Location = this.NewLocation;
            btnDo_Click(btnDo,null);
        }

        #region 其他方法

        /// <summary>
        /// radius is the size of each arc's bounding box, so the visible corner radius is half of
        /// it. Arcs are added clockwise from the top-left, and AddArc joins them with straight
        /// edges. correction moves the right and bottom arcs in by one pixel: for a 0,0,100,50
        /// rectangle with radius 10, the right arcs start at x 90 without it and x 89 with it.
        /// </summary>
        internal static System.Drawing.Drawing2D.GraphicsPath CreatePath(Rectangle rect, int radius, bool correction)
        {
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            int corr = correction ? 1 : 0;
            path.AddArc(rect.X, rect.Y, radius, radius, 180, 90);
            path.AddArc(rect.Right - radius - corr, rect.Y, radius, radius, 270, 90);
            path.AddArc(rect.Right - radius - corr, rect.Bottom - radius - corr, radius, radius, 0, 90);
            path.AddArc(rect.X, rect.Bottom - radius - corr, radius, radius, 90, 90);
            path.CloseFigure();
            return path;
        }
        #endregion

        #region

        /// <summary>
        /// Centres the message in the panel; for example, a 446x251 panel and text measuring 120x22
        /// give x 163 and y 114.5. Text larger than the panel is pinned to 0 so that it starts at
        /// the left or top edge rather than off screen.
        /// </summary>
        private void flpMain_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.msg))
                {
                    msgSize = e.Graphics.MeasureString(this.msg, msgFont);
                    msgX = (this.flpMain.Width - msgSize.Width) / 2;
                    msgY = (this.flpMain.Height - msgSize.Height) / 2;

                    if (msgX < 0)
                    {
                        msgX = 0;
                    }
                    if (msgY < 0)
                    {
                        msgY = 0;
                    }
                    e.Graphics.DrawString(this.msg, msgFont, msgBrush, msgX, msgY);
                }
            }
            catch
            {
            }
        }

        #endregion

        #region 方法


        

        /// <summary>
        /// The button stays disabled while a search runs and is enabled again on every path that
        /// does not start a worker. The checks run in order and the first failure sets msg. Under
        /// ReadSense only dianji needs Url and only qiangji needs Url2; other ReadSense device
        /// types pass these checks and are left to FuncFactory.
        /// </summary>
        private void btnDo_Click(object sender, EventArgs e)
        {
            try
            {
                btnDo.Enabled = false;
                PicButton picButton;
                // Hides and clears every tile so that faces from an earlier run disappear before
                // new results arrive.
                for (int i = 0; i < flpMain.Controls.Count; i++)
                {
                    picButton = flpMain.Controls[i] as PicButton;
                    if (picButton != null)
                    {
                        picButton.Visible = false;
                        picButton.IsSelected = false;
                        picButton.CurrentData = null;
                        picButton.MyImage = null;
                    }
                }

                bool success = false;
                if (SettingData == null)
                {
                    msg = "人脸识别设置信息为[null]";
                }
                else if (SettingData.ModelType == ModelType.NONE)
                {
                    msg = "未开通人脸识别";
                }
                else if (string.IsNullOrEmpty(SettingData.Acc))
                {
                    msg = "人脸识别账号为空";
                }
                else if (string.IsNullOrEmpty(SettingData.Pwd))
                {
                    msg = "人脸识别密码为空";
                }
                else if (string.IsNullOrEmpty(SettingData.DeviceId))
                {
                    msg = "人脸识别硬件编号为空";
                }
                else if (SettingData.ModelType == ModelType.ReadSense)
                {
                    if (SettingData.DeviceType == DeviceType.dianji && string.IsNullOrEmpty(SettingData.Url))
                    {
                        msg = "人脸识别地址为空";
                    }
                    else if (SettingData.DeviceType == DeviceType.qiangji && string.IsNullOrEmpty(SettingData.Url2))
                    {
                        msg = "人脸识别地址为空";
                    }
                    else
                    {
                        success = true;
                    }
                }
                else if (SettingData.ModelType == ModelType.Reconova || SettingData.ModelType == ModelType.DeepGlint)
                {
                    if (string.IsNullOrEmpty(SettingData.Url))
                    {
                        msg = "人脸识别地址为空";
                    }
                    else
                    {
                        success = true;
                    }
                }



                if (success)
                {
                    success = false;
                    msg = "正在识别中...";
                    // Flagging the old search makes its worker skip its callback, so late results
                    // from it cannot overwrite the new run.
                    if (func != null)
                    {
                        func.IsCancel = true;
                    }
                    func = FuncFactory.Create_Sta_FaceDataFunc(new VipAndSetData { FaceSettingData = SettingData });
                    if (func == null)
                    {
                        msg = "接口未实现";
                        flpMain.Refresh();
                        btnDo.Enabled = true;
                        return;
                    }
                    success = true;
                }
                // Forces an immediate repaint so the new status text shows before the worker
                // starts.
                flpMain.Refresh();
                if (success)
                {
                    // The lambda reads the func and SettingData fields when it runs on the worker
                    // thread. Any exception becomes a Fail result with a generic message, so the
                    // form still gets a result to show.
                    Action<FaceSettingData> act = (FaceSettingData sData) =>
                    {
                        FuncResult<List<FaceData>> result = null;
                        try
                        {
                            result = func.Func(new VipAndSetData { FaceSettingData = SettingData });
                        }
                        catch (Exception ex)
                        {
                            LogWriter.WriteErrLog("执行人脸识别出错", ex);
                            if (result == null)
                            {
                                result = new FuncResult<List<FaceData>>();
                            }
                            result.Status = FuncResultStatus.Fail;
                            result.Msg = "人脸识别失败";
                        }
                        try
                        {
                            // A search cancelled by Cancel or by a newer start ends here without
                            // touching the form.
                            if (!func.IsCancel)
                            {
                                callBack(result);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogWriter.WriteErrLog("执行人脸识别回调出错", ex);
                        }
                    };
                    // Delegate BeginInvoke runs the lambda on a thread-pool thread under .NET
                    // Framework, so the UI stays responsive while the search runs.
                    act.BeginInvoke(SettingData, null, null);
                }
                else
                {
                    btnDo.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                msg = "识别出错";
                flpMain.Refresh();
                LogWriter.WriteErrLog("启动人脸识别出错", ex);
                btnDo.Enabled = true;
            }
        }

        /// <summary>
        /// Called first on the worker thread; Invoke re-enters through callBack on the UI thread,
        /// where the else branch does the work. The Created and IsDisposed check keeps a result
        /// that arrives after the form has closed away from disposed controls.
        /// </summary>
        private void CallBack(FuncResult<List<FaceData>> data)
        {
            try
            {
                if (Created && !IsDisposed)
                {
                    if (InvokeRequired)
                    {
                        Invoke(callBack, data);
                    }
                    else
                    {
                        try
                        {
                            if (data.Status == FuncResultStatus.Fail)
                            {
                                msg = data.Msg;
                            }
                            else if (data.Data != null && data.Data.Count > 0)
                            {

                            
                                PicButton picButton ;
                                // Face i goes to tile i and both counts bound the loop. For
                                // example, nine faces fill all six tiles, while two faces leave
                                // tiles three to six hidden from the reset. An entry with no
                                // picture, FaceID or PicUrl leaves its own tile hidden without
                                // shifting later faces, and tile one is selected and focused only
                                // when entry zero passes.
                                for (int i = 0; i < data.Data.Count && i < flpMain.Controls.Count; i++)
                                {
                                    picButton = flpMain.Controls[i] as PicButton;
                                    picButton.IsSelected = false;

                                    if (picButton != null
                                        && data.Data[i] != null
                                        && data.Data[i].Pic != null
                                        && data.Data[i].PicUrl != null
                                        && !string.IsNullOrEmpty(data.Data[i].FaceID)
                                        && !string.IsNullOrEmpty(data.Data[i].PicUrl))
                                    {

                                        picButton.CurrentData = data.Data[i];
                                        
                                        picButton.MyImage = data.Data[i].Pic;
                                        picButton.Visible = true;
                                        if (i == 0)
                                        {
                                            picButton.IsSelected = true;
                                            picButton.Focus();
                                        }
                                    }
                                }
                                // Cleared even when no entry passed the check, so the panel can
                                // end up blank with no tiles.
                                msg = string.Empty;
                            }
                            else
                            {
                                msg = "未识别到人脸";
                            }
                        }
                        catch (Exception ex)
                        {
                            msg = "处理数据时出错";
                            LogWriter.WriteErrLog("处理人脸识别回调数据时出错", ex);
                        }
                        flpMain.Refresh();
                        btnDo.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteErrLog("人脸识别回方法出错", ex);
            }
        }

        
        #endregion

        #region 点击事件


        /// <summary>
        /// Marking the search cancelled keeps its callback away from the closing form; ResultData
        /// stays null.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _resultData = null;
            if (func != null)
            {
                func.IsCancel = true;
            }
            Close();
        }

        /// <summary>
        /// Only a visible tile holding data can be chosen; KeyDown also calls this handler, passing
        /// null event arguments.
        /// </summary>
        private void picButton_Click(object sender, EventArgs e)
        {
            try
            {
                PicButton picButton = sender as PicButton;

                if (picButton != null
                    && picButton.Visible
                    && picButton.CurrentData != null)
                {
                    // The foreach casts every child of flpMain to PicButton, so the panel must
                    // hold only PicButtons; any other control would throw here.
                    foreach (PicButton pic in flpMain.Controls)
                    {
                        if (pic.Equals(picButton))
                        {
                            pic.IsSelected = true;
                        }
                        else
                        {
                            pic.IsSelected = false;
                        }
                    }
                    flpMain.Refresh();
                    _resultData = picButton.CurrentData;
                    Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moving focus by Tab or by Focus in CallBack moves the highlight without choosing a face.
        /// </summary>
        private void picButton_Enter(object sender, EventArgs e)
        {
            PicButton picButton = sender as PicButton;

            if (picButton != null)
            {
                foreach (PicButton pic in flpMain.Controls)
                {
                    if (pic.Equals(picButton))
                    {
                        pic.IsSelected = true;
                    }
                    else
                    {
                        pic.IsSelected = false;
                    }
                }
                flpMain.Refresh();
            }
        }

        /// <summary>
        /// Enter chooses the focused tile in the same way as a click.
        /// </summary>
        private void picButton_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                picButton_Click(sender, null);
            }
        }
        #endregion
    }
}
