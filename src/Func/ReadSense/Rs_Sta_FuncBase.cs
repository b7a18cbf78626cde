/*
 * Provides the shared platform sign-in for the station functions. SignIn posts the configured
 * phone and password to users/sign_in on Url, or on Url2 when a subclass overrides IsLig to return
 * true. It stores the returned auth token in RsSignData or RsLigSignData, so later calls on the
 * same settings can reuse it. Data tells callers whether a token was obtained, while Status only
 * reports that the exchange completed. Exceptions are mapped to messages by matching their text.
 */
using FaceRecognition.Common;
using FaceRecognition.Model;
using FaceRecognition.Model.ReadSense;
using System;
using System.Collections.Generic;

namespace FaceRecognition.Func.ReadSense
{
    /// <summary>
    /// 读脸功能基类：电脑(dianji)在Url登入，强机(qiangji)在Url2登入
    /// </summary>
    internal abstract class Rs_Sta_FuncBase<T> : FuncBase<T, VipAndSetData>
    {
        /// <summary>
        /// 是否强机(使用Url2及RsLigSignData)
        /// </summary>
        protected virtual bool IsLig { get { return false; } }

        internal override FuncResult<bool> SignIn(VipAndSetData param)
        {
            FuncResult<bool> result = new FuncResult<bool>();
            result.Status = FuncResultStatus.Fail;
            result.Data = false;
            try
            {
                Dictionary<string, string> user = new Dictionary<string, string>();
                user.Add("phone", param.FaceSettingData.Acc);
                user.Add("password", param.FaceSettingData.Pwd);
                // The path is appended directly, so the base URL must end in a slash, which
                // DicToSettingData ensures.
                string url = (IsLig ? param.FaceSettingData.Url2 : param.FaceSettingData.Url) + "users/sign_in";
                string res = HttpClient.SendData(ModelType.ReadSense, url, HttpClient.SerializeObject(user));
                SignInData sign = HttpClient.DeserializeObject<SignInData>(res);
                // A reply without auth_token leaves both cached tokens unchanged and Data false.
                if (sign == null || string.IsNullOrEmpty(sign.auth_token))
                {
                    result.Msg = "未获取到平台授权信息";
                }
                else
                {
                    if (IsLig)
                    {
                        param.FaceSettingData.RsLigSignData = sign;
                    }
                    else
                    {
                        param.FaceSettingData.RsSignData = sign;
                    }
                    result.Data = true;
                }
                result.Status = FuncResultStatus.Success;
            }
            catch (Exception ex)
            {
                // During sign-in, unauthorized text points at the account or password. A 404
                // points at the platform address.
                if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("未经授权"))
                {
                    result.Msg = "平台账号或密码错误";
                }
                else if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("404"))
                {
                    result.Msg = "获取授权信息失败\r\n请检查平台地址，账号、密码是否正确";
                }
                else
                {
                    result.Msg = "获取授权信息失败";
                }
                LogWriter.WriteErrLog("从平台获取授权信息出错", ex);
            }
            return result;
        }
    }
}
