/*
 * Registers a member as a customer on the platform at Url2. Func signs in through the inherited
 * SignIn when no token is cached. It then posts name, phone, face URL, customer group and shop as
 * JSON to company/customers with the bearer token, and returns the new person_id as the FaceID.
 * The avatar URL from the reply is preferred over the submitted picture URL when present.
 * Exceptions are mapped to messages by the same text matching as the face-data query.
 */
using FaceRecognition.Common;
using FaceRecognition.Model;
using FaceRecognition.Model.ReadSense;
using System;
using System.Collections.Generic;

namespace FaceRecognition.Func.ReadSense
{
    /// <summary>
    /// 强机会员注册
    /// </summary>
    internal class Rs_Lig_Sta_RegisterFunc : Rs_Sta_FuncBase<FaceData>
    {
        /// <summary>
        /// Selects Url2 and RsLigSignData in the inherited SignIn, matching the token read for the
        /// header below.
        /// </summary>
        protected override bool IsLig { get { return true; } }

        internal override FuncResult<FaceData> Func(VipAndSetData param)
        {
            FuncResult<FaceData> result = new FuncResult<FaceData>();
            result.Status = FuncResultStatus.Fail;
            try
            {
                if (param.FaceSettingData.RsLigSignData == null)
                {
                    FuncResult<bool> sign = SignIn(param);
                    if (!sign.Data)
                    {
                        result.Msg = sign.Msg;
                        return result;
                    }
                }
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("authorization", "Bearer " + param.FaceSettingData.RsLigSignData.auth_token);
                Dictionary<string, string> customer = new Dictionary<string, string>();
                customer.Add("name", param.VipData.VipName);
                customer.Add("phone", param.VipData.phone);
                customer.Add("face_url", param.VipData.PicUrl);
                customer.Add("customer_group_id", param.FaceSettingData.VipGroupId);
                customer.Add("shop_id", param.FaceSettingData.ShopId);
                string res = HttpClient.SendData(ModelType.ReadSense, param.FaceSettingData.Url2 + "company/customers", HttpClient.SerializeObject(customer), headers);
                RegisterResult reg = HttpClient.DeserializeObject<RegisterResult>(res);
                // A reply that does not throw but lacks a person_id still counts as a failed
                // registration.
                if (reg == null || string.IsNullOrEmpty(reg.person_id))
                {
                    result.Msg = "注册会员失败";
                }
                else
                {
                    result.Data = new FaceData { FaceID = reg.person_id, PicUrl = reg.avatar == null ? param.VipData.PicUrl : reg.avatar.url };
                    result.Status = FuncResultStatus.Success;
                }
            }
            catch (Exception ex)
            {
                // Unauthorized text points at the cached token rather than the account. A 404
                // suggests a wrong device number.
                if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("未经授权"))
                {
                    result.Msg = "平台授权码错误";
                }
                else if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("404"))
                {
                    result.Msg = "注册会员失败\r\n请检查硬件编号是否正确";
                }
                else
                {
                    result.Msg = "注册会员失败";
                }
                LogWriter.WriteErrLog("注册会员出错", ex);
            }
            return result;
        }
    }
}
