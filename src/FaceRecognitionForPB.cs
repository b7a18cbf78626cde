/*
 * The host program's entry point for picking a captured face, registering a member, reading daily
 * visitor totals and listing faces for a service. Each call converts the host's settings into the
 * internal FaceSettingData, runs the function chosen by FuncFactory or a face window, then copies
 * any sign-in data back onto the host's settings object. Keeping that object between calls spares
 * each later call a fresh login. Micro cameras skip the platform's face window and take a photo
 * with the camera instead.
 */
using FaceRecognition.Func;
using FaceRecognition.Model;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace FaceRecognition
{
    /// <summary>
    /// 人脸平台及摄像头对外入口(选脸、注册会员、客流统计)
    /// </summary>
    [ComVisible(true)]
    public class FaceRecognitionForPB
    {
        /// <summary>
        /// 选择平台最近抓拍的人脸
        /// </summary>
        public FaceDataPB GetFaceDataPB(FaceSettingDataPB setting, PLInfoForPB parentInfo)
        {
            FaceSettingData settingData = ToSettingData(setting);
            FaceData data;
            if (IsMicroCamera(settingData))
            {
                // The micro camera path returns here, before CopySignData, and treats a result
                // with an empty FaceID as no face found.
                data = MicroCameraFace(settingData, false);
                return ToFaceDataPB(string.IsNullOrEmpty(data.FaceID) ? null : data, "未识别到人脸");
            }
            using (FrmFace frm = new FrmFace())
            {
                frm.SettingData = settingData;
                if (parentInfo != null)
                {
                    frm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                    // Centres the dialog over the parent. For a parent at X=0 with width 1024 and
                    // a form 600 wide, the left edge is 0 + (1024 - 600) / 2 = 212.
                    frm.NewLocation = new Point(parentInfo.X + (parentInfo.Width - frm.Width) / 2, parentInfo.Y + (parentInfo.Height - frm.Height) / 2);
                }
                frm.ShowDialog();
                data = frm.ResultData;
            }
            CopySignData(settingData, setting);
            return ToFaceDataPB(data, "未选择人脸");
        }

        /// <summary>
        /// 注册会员人脸
        /// </summary>
        public FaceDataPB RegisterFacePB(FaceSettingDataPB setting, VipData vipData)
        {
            VipAndSetData param = new VipAndSetData { FaceSettingData = ToSettingData(setting), VipData = vipData };
            FuncBase<FaceData, VipAndSetData> func = FuncFactory.Create_Sta_RegisterFunc(param);
            // The function is checked before any camera opens, so an unsupported model never takes
            // a photo.
            if (func == null)
            {
                return new FaceDataPB { ErrMsg = "接口未实现" };
            }
            if (IsMicroCamera(param.FaceSettingData))
            {
                // Only the photo's PicUrl is passed on, written into the caller's VipData before
                // registration sends it.
                vipData.PicUrl = MicroCameraFace(param.FaceSettingData, true).PicUrl;
            }
            FuncResult<FaceData> result = func.Func(param);
            CopySignData(param.FaceSettingData, setting);
            // A failed result yields a reply holding only ErrMsg set to the function's message.
            return ToFaceDataPB(result.Status == FuncResultStatus.Success ? result.Data : null, result.Msg);
        }

        /// <summary>
        /// 获取当天客流统计
        /// </summary>
        public FaceTotalDataPB GetTotalDataPB(FaceSettingDataPB setting)
        {
            VipAndSetData param = new VipAndSetData { FaceSettingData = ToSettingData(setting) };
            FuncBase<FaceTotalData_Ex, VipAndSetData> func = FuncFactory.CreateTotalDataFunc(param.FaceSettingData.ModelType);
            if (func == null)
            {
                return new FaceTotalDataPB { ErrMsg = "接口未实现" };
            }
            FuncResult<FaceTotalData_Ex> result = func.Func(param);
            CopySignData(param.FaceSettingData, setting);
            if (result.Status != FuncResultStatus.Success || result.Data == null)
            {
                return new FaceTotalDataPB { ErrMsg = result.Msg };
            }
            FaceTotalData_Ex data = result.Data;
            FaceTotalDataPB total = new FaceTotalDataPB();
            total.PeopleTotal = data.PeopleTotal;
            total.FaceHoursData = data.FaceHoursData;
            // A null age list becomes an empty array, and null counts become 0, so the reply never
            // holds nulls there.
            total.FaceAgeDataArr = (data.FaceAgeDataList ?? new List<FaceAgeData_Ex>()).Select(a => new FaceAgeDataPB { age_range = a.age, count = a.count ?? 0 }).ToArray();
            if (data.FaceSexData != null)
            {
                // FaceSexDataPB stays unset when the platform returns no sex breakdown.
                total.FaceSexDataPB = new FaceSexDataPB { female = data.FaceSexData.female ?? 0, male = data.FaceSexData.male ?? 0, unknown = data.FaceSexData.unknown ?? 0 };
            }
            return total;
        }

        /// <summary>
        /// 服务获取人脸列表
        /// </summary>
        public FuncResult<List<FaceData>> GetFaceDataList(ServiceSettingData setting)
        {
            FuncBase<List<FaceData>, ServiceSettingData> func = FuncFactory.Create_Con_FaceDataFunc(setting);
            if (func == null)
            {
                return new FuncResult<List<FaceData>> { Status = FuncResultStatus.Fail, Msg = "接口未实现" };
            }
            // Unlike the PB calls, this returns the function's own result unchanged, including
            // Fail with a message when no function exists.
            return func.Func(setting);
        }

        private static bool IsMicroCamera(FaceSettingData settingData)
        {
            return settingData.DeviceType == DeviceType.microcamera || settingData.DeviceType == DeviceType.microcameraV2;
        }

        /// <summary>
        /// 微型相机拍照：V2打开FrmMicroFaceV2，USB相机无窗口运行至关闭；isreg为注册拍照
        /// </summary>
        private static FaceData MicroCameraFace(FaceSettingData settingData, bool isreg)
        {
            if (settingData.DeviceType == DeviceType.microcameraV2)
            {
                using (FrmMicroFaceV2 frm = new FrmMicroFaceV2 { SettingData = settingData, Isreg = isreg })
                {
                    frm.ShowDialog();
                    return frm.ResultData;
                }
            }
            // The USB camera has no window. This thread polls IsClosed every 100 ms and blocks
            // until the camera closes itself.
            MicroFaceNoWindows camera = new MicroFaceNoWindows { SettingData = settingData, Isreg = isreg };
            camera.CameraOpen();
            while (!camera.IsClosed)
            {
                Thread.Sleep(100);
            }
            return camera.ResultData;
        }

        /// <summary>
        /// 主程序的设置转换成内部设置(face_*键)，并带入已有的登入信息
        /// </summary>
        private static FaceSettingData ToSettingData(FaceSettingDataPB setting)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("face_model_type", setting.ModelType.ToString());
            dic.Add("face_device_type", setting.DeviceType.ToString());
            dic.Add("face_time_space", setting.TimeSpace.ToString());
            string[,] pairs = { { "face_url", setting.Url }, { "face_url2", setting.Url2 }, { "face_acc", setting.Acc }, { "face_pwd", setting.Pwd },
                { "face_shop_id", setting.ShopId }, { "face_device_id", setting.DeviceId }, { "face_Key", setting.FaceKey },
                { "face_Secret", setting.FaceSecret }, { "face_vip_group_id", setting.VipGroupId } };
            for (int i = 0; i < pairs.GetLength(0); i++)
            {
                // Empty or null fields are left out of the dictionary, so DicToSettingData treats
                // them as absent rather than as empty values.
                if (!string.IsNullOrEmpty(pairs[i, 1]))
                {
                    dic.Add(pairs[i, 0], pairs[i, 1]);
                }
            }
            FaceSettingData settingData = FaceSettingData.DicToSettingData(dic);
            // Carrying over the stored sign-in data lets platform functions reuse an earlier
            // login.
            settingData.RsSignData = setting.RsSignData;
            settingData.RsLigSignData = setting.RsLigSignData;
            settingData.RnSignData = setting.RnSignData;
            return settingData;
        }

        /// <summary>
        /// 登入信息带回主程序，下次调用无需再次登入
        /// </summary>
        private static void CopySignData(FaceSettingData settingData, FaceSettingDataPB setting)
        {
            setting.RsSignData = settingData.RsSignData;
            setting.RsLigSignData = settingData.RsLigSignData;
            setting.RnSignData = settingData.RnSignData;
        }

        private static FaceDataPB ToFaceDataPB(FaceData data, string errMsg)
        {
            if (data == null)
            {
                return new FaceDataPB { ErrMsg = errMsg };
            }
            // A missing age is reported as 0.
            return new FaceDataPB { FaceID = data.FaceID, PicUrl = data.PicUrl, Age = data.Age ?? 0 };
        }
    }
}
