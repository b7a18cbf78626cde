/*
 * Provides the Reconova sign-in shared by the Reconova functions. It posts a client-credentials
 * token request and caches the returned token on the settings object, and derived Func methods
 * call it when RnSignData is null.
 */
using FaceRecognition.Common;
using FaceRecognition.Model;
using FaceRecognition.Model.Reconova;
using System;
using System.Linq;
using System.Text;

namespace FaceRecognition.Func.Reconova
{
    abstract class RnFuncBase<T> : FuncBase<T,VipAndSetData>
    {
        /// <summary>
        /// Status reports whether the request and parsing completed; Data reports whether a token
        /// was actually obtained, which is what callers test.
        /// </summary>
        internal override FuncResult<bool> SignIn(VipAndSetData param)
        {
            FuncResult<bool> result = new FuncResult<bool>();
            result.Status = FuncResultStatus.Fail;
            result.Data = false;
            try
            {

                StringBuilder sb = new StringBuilder();
                sb.Append("clientId=");
                sb.Append("YOUR_CLIENT_ID");
                sb.Append("&clientSecret=");
                sb.Append("YOUR_CLIENT_SECRET");
                sb.Append("&grantType=");
                sb.Append("client_credentials");
                // The token request is posted as a form body to oauthAction!token.action under the
                // configured platform URL.
                string res = HttpClient.SendData(ModelType.Reconova, param.FaceSettingData.Url + "oauthAction!token.action", sb.ToString());
                RnFuncResult<RnTokenData> tokenResult = HttpClient.DeserializeObject<RnFuncResult<RnTokenData>>(res);
                if (tokenResult == null || tokenResult.data == null)
                {
                    result.Msg = "未获取到平台授权信息";
                }
                else if (tokenResult.success == "1")
                {
                    // Writing the token onto FaceSettingData lets later calls on the same settings
                    // skip sign-in.
                    param.FaceSettingData.RnSignData = tokenResult.data;
                    result.Data = true;
                }
                else
                {
                    result.Msg = string.IsNullOrEmpty(tokenResult.message) ? "未获取到平台授权信息" : tokenResult.message;
                    result.Data = false;
                }
                result.Status = FuncResultStatus.Success;

            }
            catch (Exception ex)
            {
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
