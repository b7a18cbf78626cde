/*
 * Registers a member with the remote face service and turns the reply into a FuncResult. It posts
 * the member's name, phone (sent as Comment), photo URL and the configured group id to
 * api/repos/persons. The result starts as Fail and becomes Success only when the reply's
 * Data.Status is "Success"; the returned PersonID then becomes the FaceID and the submitted URL
 * becomes PicUrl. Any exception is logged and reported with a fixed failure message.
 */
using FaceRecognition.Common;
using FaceRecognition.Model;
using FaceRecognition.Model.DeepGlint.GET;
using FaceRecognition.Model.DeepGlint.POST;
using System;
using System.Collections.Generic;

namespace FaceRecognition.Func.DeepGlint
{
    /// <summary>
    /// 深网视界会员注册
    /// </summary>
    internal class Dg_RegisterFunc : Dg_FuncBase<FaceData>
    {
        internal override FuncResult<FaceData> Func(VipAndSetData param)
        {
            FuncResult<FaceData> result = new FuncResult<FaceData> { Status = FuncResultStatus.Fail };
            try
            {
                DgRegister reg = new DgRegister();
                reg.RepoID = param.FaceSettingData.VipGroupId;
                reg.Name = param.VipData.VipName;
                reg.Comment = param.VipData.phone;
                reg.Images = new List<DgImagesModel> { new DgImagesModel { URL = param.VipData.PicUrl } };
                string msg = string.Empty;
                var dg = Post<DgRegisterRetInfo>(param, "api/repos/persons", reg, ref msg);
                // A null reply reports whatever text Post left in msg. A reply without Data falls
                // back to its top-level Msg. Otherwise the non-success Status is appended to the
                // failure text.
                if (dg == null)
                {
                    result.Msg = msg;
                }
                else if (dg.Data == null || dg.Data.Status != "Success")
                {
                    result.Msg = "注册会员失败，" + (dg.Data == null ? dg.Msg : dg.Data.Status);
                }
                else
                {
                    result.Data = new FaceData { FaceID = dg.Data.PersonID, PicUrl = param.VipData.PicUrl };
                    result.Status = FuncResultStatus.Success;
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
