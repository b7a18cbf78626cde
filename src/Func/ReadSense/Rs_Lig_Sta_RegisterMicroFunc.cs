/*
 * Registers a face captured by the micro camera through a native SDK call instead of an HTTP
 * request. The member's PicUrl is used as the key into the shared MicroDicMat image dictionary.
 * The capture time stored under capture_at in MicroDicCap is passed to the SDK together with the
 * settings. The SDK's integer return code and error code are logged, then mapped to the result.
 */
using FaceRecognition.Common;
using FaceRecognition.Model;
using System;

namespace FaceRecognition.Func.ReadSense
{
    /// <summary>
    /// 微型相机会员注册：注册MicroFaceNoWindows抓拍的人脸
    /// </summary>
    internal class Rs_Lig_Sta_RegisterMicroFunc : Rs_Sta_FuncBase<FaceData>
    {
        internal override FuncResult<FaceData> Func(VipAndSetData param)
        {
            FuncResult<FaceData> result = new FuncResult<FaceData>();
            result.Status = FuncResultStatus.Fail;
            try
            {
                Emgu.CV.Mat mat;
                // Fails without calling the SDK when there is no member, no PicUrl, or no captured
                // image stored under that PicUrl.
                if (param.VipData == null || string.IsNullOrEmpty(param.VipData.PicUrl) || !MicroDictionary.MicroDicMat.TryGetValue(param.VipData.PicUrl, out mat))
                {
                    result.Msg = "未获取到人脸图片";
                    return result;
                }
                string captureAt;
                // If no capture time is stored, captureAt is left null and the call still
                // proceeds.
                MicroDictionary.MicroDicCap.TryGetValue("capture_at", out captureAt);
                string person_uuid = string.Empty;
                int errCode = 0;
                int ret = new RSFaceSDK_EX.FacePortalSDK().CreateCustomer(mat, param.FaceSettingData, captureAt, ref person_uuid, ref errCode);
                LogWriter.WriteLog("人脸注册返回：" + ret.ToString() + "，" + errCode.ToString() + "，person_uuid：" + person_uuid, false);
                // Only code zero is success, and it yields the returned person uuid as FaceID.
                // Some failure messages include errCode and others do not. Unlisted codes get a
                // generic message.
                switch (ret)
                {
                    case 0:
                        result.Data = new FaceData { FaceID = person_uuid, PicUrl = param.VipData.PicUrl };
                        result.Status = FuncResultStatus.Success;
                        break;
                    case -1: result.Msg = "登录失败，请检查用户名和密码是否正确 " + errCode.ToString(); break;
                    case -3: result.Msg = "人脸识别出错 " + errCode.ToString(); break;
                    case -4: result.Msg = "人脸注册失败 " + errCode.ToString(); break;
                    case -5: result.Msg = "注销登录失败 " + errCode.ToString(); break;
                    case -10: result.Msg = "该人脸已注册"; break;
                    case -11: result.Msg = "人脸注册未返回人员编号"; break;
                    default: result.Msg = "人脸注册异常"; break;
                }
            }
            catch (Exception ex)
            {
                result.Msg = "注册会员失败";
                LogWriter.WriteErrLog("注册会员出错", ex);
            }
            return result;
        }
    }
}
