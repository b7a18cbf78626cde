/*
 * Base for DeepGlint functions. It signs in with the configured key and secret, keeps the returned
 * authkey on the settings, and sends authorised JSON posts. Post signs in lazily, only when no
 * token is stored. Because the token lives on FaceSettingData, it is reused by later calls that
 * share those settings.
 */
using FaceRecognition.Common;
using FaceRecognition.Model;
using FaceRecognition.Model.DeepGlint;
using System;
using System.Collections.Generic;

namespace FaceRecognition.Func.DeepGlint
{
    /// <summary>
    /// 深网视界功能基类
    /// </summary>
    internal abstract class Dg_FuncBase<T> : FuncBase<T, VipAndSetData>
    {
        /// <summary>
        /// Status reports whether the exchange ran without an exception. Data reports whether an
        /// authkey was obtained, and callers such as Post check Data.
        /// </summary>
        internal override FuncResult<bool> SignIn(VipAndSetData param)
        {
            FuncResult<bool> result = new FuncResult<bool> { Status = FuncResultStatus.Fail, Data = false };
            try
            {
                DgTokenData token = new DgTokenData { access_key = param.FaceSettingData.FaceKey, secret_key = param.FaceSettingData.FaceSecret };
                // The URL is built by plain concatenation, so the configured Url must end with '/'
                // for the path to join correctly.
                string res = HttpClient.SendData(ModelType.DeepGlint, param.FaceSettingData.Url + "api/auth/login", HttpClient.SerializeObject(token));
                DgMainGet<DgTokenData> dg = HttpClient.DeserializeObject<DgMainGet<DgTokenData>>(res);
                if (dg == null || dg.Data == null || string.IsNullOrEmpty(dg.Data.authkey))
                {
                    // The platform's own message is preferred, with a fixed message as the
                    // fallback when none is given.
                    result.Msg = dg == null || string.IsNullOrEmpty(dg.Msg) ? "未获取到平台授权信息" : dg.Msg;
                }
                else
                {
                    token.authkey = dg.Data.authkey;
                    // The token object is kept with its authkey so Post can reuse it on later
                    // calls.
                    param.FaceSettingData.DgSignData = token;
                    result.Data = true;
                }
                result.Status = FuncResultStatus.Success;
            }
            catch (Exception ex)
            {
                result.Msg = "获取授权信息失败";
                LogWriter.WriteErrLog("从平台获取授权信息出错", ex);
            }
            return result;
        }

        /// <summary>
        /// 登入后发送请求
        /// </summary>
        protected DgMainGet<R> Post<R>(VipAndSetData param, string path, object data, ref string msg)
        {
            // A sign-in happens only when no token is held. A stored token is sent as is.
            if (param.FaceSettingData.DgSignData == null)
            {
                FuncResult<bool> sign = SignIn(param);
                if (!sign.Data)
                {
                    msg = sign.Msg;
                    return null;
                }
            }
            Dictionary<string, string> headers = new Dictionary<string, string>();
            // The authkey goes in the authorization header of every request.
            headers.Add("authorization", param.FaceSettingData.DgSignData.authkey);
            string res = HttpClient.SendData(ModelType.DeepGlint, param.FaceSettingData.Url + path, HttpClient.SerializeObject(data), headers);
            DgMainGet<R> dg = HttpClient.DeserializeObject<DgMainGet<R>>(res);
            if (dg == null)
            {
                msg = "未收到返回数据";
            }
            else if (dg.Code != 0)
            {
                msg = dg.Msg;
                dg = null;
            }
            return dg;
        }
    }
}
