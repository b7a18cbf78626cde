/*
 * Registers the face image saved on disk for the second micro camera with the camera service at
 * Url. The image path comes from the shared MicroDicPath dictionary under PicPath, and the file
 * must exist. SignIn is overridden to log in at Url + login and cache the returned token in
 * MicroCameraSignin; Func calls it only when no token is cached. The picture is sent
 * base64-encoded with name and phone to person/register. The returned orion_uuid becomes the
 * FaceID, with the file path as PicUrl.
 */
using FaceRecognition.Common;
using FaceRecognition.Model;
using FaceRecognition.Model.ReadSense;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace FaceRecognition.Func.ReadSense
{
    /// <summary>
    /// 微型相机V2会员注册：将FrmMicroFaceV2保存的人脸图片注册到相机服务(Url)
    /// </summary>
    internal class Rs_Lig_Sta_RegisterMicroFuncV2 : Rs_Sta_FuncBase<FaceData>
    {
        /// <summary>
        /// Unlike the platform SignIn, this posts account and password to the camera's own Url.
        /// Status Success only means the exchange completed; Data says whether a token was
        /// obtained, and that is what Func checks.
        /// </summary>
        internal override FuncResult<bool> SignIn(VipAndSetData param)
        {
            FuncResult<bool> result = new FuncResult<bool> { Status = FuncResultStatus.Fail, Data = false };
            try
            {
                Dictionary<string, string> user = new Dictionary<string, string>();
                user.Add("account", param.FaceSettingData.Acc);
                user.Add("password", param.FaceSettingData.Pwd);
                string res = HttpClient.SendData(ModelType.ReadSense, param.FaceSettingData.Url + "login", HttpClient.SerializeObject(user));
                SignInDataV2 sign = HttpClient.DeserializeObject<SignInDataV2>(res);
                // Each level down to the token is checked, because the reply may lack any of data,
                // user or token.
                if (sign == null || sign.data == null || sign.data.user == null || string.IsNullOrEmpty(sign.data.user.token))
                {
                    result.Msg = "未获取到相机授权信息";
                }
                else
                {
                    // Caching the whole reply on the shared settings lets later registrations skip
                    // the login.
                    param.FaceSettingData.MicroCameraSignin = sign;
                    result.Data = true;
                }
                result.Status = FuncResultStatus.Success;
            }
            catch (Exception ex)
            {
                result.Msg = "获取相机授权信息失败";
                LogWriter.WriteErrLog("从相机获取授权信息出错", ex);
            }
            return result;
        }

        internal override FuncResult<FaceData> Func(VipAndSetData param)
        {
            FuncResult<FaceData> result = new FuncResult<FaceData>();
            result.Status = FuncResultStatus.Fail;
            try
            {
                string path;
                // The picture check comes before sign-in, so a missing file fails without any
                // network call.
                if (!MicroDictionaryV2.MicroDicPath.TryGetValue("PicPath", out path) || !System.IO.File.Exists(path))
                {
                    result.Msg = "未获取到人脸图片";
                    return result;
                }
                if (param.FaceSettingData.MicroCameraSignin == null)
                {
                    FuncResult<bool> sign = SignIn(param);
                    if (!sign.Data)
                    {
                        result.Msg = sign.Msg;
                        return result;
                    }
                }
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // This service takes the token in a plain token header, not a bearer authorization
                // header.
                headers.Add("token", param.FaceSettingData.MicroCameraSignin.data.user.token);
                Dictionary<string, string> person = new Dictionary<string, string>();
                person.Add("Name", param.VipData.VipName);
                person.Add("Phone", param.VipData.phone);
                person.Add("Image", Convert.ToBase64String(System.IO.File.ReadAllBytes(path)));
                string res = HttpClient.SendData(ModelType.ReadSense, param.FaceSettingData.Url + "person/register", HttpClient.SerializeObject(person), headers);
                // The reply is read as loose JSON. A missing orion_uuid casts to null, and the
                // service's message field is appended to the failure text. Non-JSON replies throw
                // and land in the generic failure message.
                JObject reg = JObject.Parse(res);
                string uuid = (string)reg["orion_uuid"];
                if (string.IsNullOrEmpty(uuid))
                {
                    result.Msg = "注册会员失败，" + (string)reg["message"];
                }
                else
                {
                    result.Data = new FaceData { FaceID = uuid, PicUrl = path };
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
