/*
 * Registers a member's face on the Reconova platform and returns the platform's customer number as
 * the face id. After ensuring a token is cached, it builds the form parameters twice. The first
 * pass uses raw values to compute an MD5 signature. The second pass URL-encodes name and phone and
 * appends the lowercase signature as key. The signed form is posted with the token header, and a
 * non-empty customerNo in the reply counts as success. Any exception is turned into a message
 * chosen from its text and logged.
 */
using FaceRecognition.Common;
using FaceRecognition.Model;
using FaceRecognition.Model.ReadSense;
using FaceRecognition.Model.Reconova;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FaceRecognition.Func.Reconova.Register
{
    /// <summary>
    /// 人脸注册
    /// </summary>
    class RnRegisterFunc : RnFuncBase<FaceData>
    {
        internal override FuncResult<FaceData> Func(VipAndSetData param)
        {
            FuncResult<FaceData> result = new FuncResult<FaceData>();
            result.Status = FuncResultStatus.Fail;
            try
            {
                // Signs in only when no Reconova token is cached; SignIn stores the new token on
                // the same settings object, so the header below can read it.
                if (param.FaceSettingData.RnSignData == null)
                {
                    //如果授权信息为空，则重新获取
                    FuncResult<bool> sign = SignIn(param);
                    if (!sign.Data)
                    {
                        result.Msg = sign.Msg;
                        return result;
                    }
                }

                Dictionary<string, string> headers = new Dictionary<string, string>();
                // The raw token is sent without a Bearer prefix.
                headers.Add("Authorization", param.FaceSettingData.RnSignData.token);
                StringBuilder sb = new StringBuilder();

                // The signature string lists the fields in alphabetical key order with unencoded
                // values; the posted form below repeats the same fields in the same order.
                sb.Append("areacode=");
                sb.Append(param.VipData.areacode);
                sb.Append("&imagePath=");
                // Drops the first 21 characters of PicUrl, e.g. a 30-character URL leaves its last
                // 9; a URL shorter than 21 characters throws and ends in the generic failure
                // message.
                sb.Append(param.VipData.PicUrl.Substring(21, param.VipData.PicUrl.Length - 21));
                sb.Append("&password=");
                sb.Append(param.FaceSettingData.Pwd);
                sb.Append("&personName=");
                sb.Append(param.VipData.VipName);
                sb.Append("&personTypeId=");
                sb.Append(param.VipData.personTypeId);
                sb.Append("&phone=");
                sb.Append(param.VipData.phone);
                sb.Append("&phoneNo=");
                sb.Append(param.FaceSettingData.Acc);
                sb.Append("&vi=");
                sb.Append("00400300200");
                // The MD5 covers only the unencoded string, so the signature is computed before
                // name and phone are URL-encoded.
                string key = HttpClient.GetMD5(sb.ToString());
                //拼接Key加密参数 areacode={areacode}&imagePath={imagePath}&password={password}&personName={personName}&personTypeId={personTypeId}&phone={phone}&phoneNo={phoneNo}&vi={vi}&key={key}
                sb = new StringBuilder();
                sb.Append("areacode=");
                sb.Append(param.VipData.areacode);
                sb.Append("&imagePath=");
                sb.Append(param.VipData.PicUrl.Substring(21, param.VipData.PicUrl.Length - 21));
                sb.Append("&password=");
                sb.Append(param.FaceSettingData.Pwd);
                sb.Append("&personName=");
                // Only personName and phone are URL-encoded in the posted form; the other values
                // go in as they are.
                sb.Append(System.Net.WebUtility.UrlEncode(param.VipData.VipName));
                sb.Append("&personTypeId=");
                sb.Append(param.VipData.personTypeId);
                sb.Append("&phone=");
                sb.Append(System.Net.WebUtility.UrlEncode(param.VipData.phone));
                sb.Append("&phoneNo=");
                sb.Append(param.FaceSettingData.Acc);
                sb.Append("&vi=");
                sb.Append("00400300200");
                sb.Append("&key=");
                // The digest is lowercased before being sent as key.
                sb.Append(key.ToLower());
                string res = HttpClient.SendData(ModelType.Reconova, param.FaceSettingData.Url + "api/v4/vipAppAction!addVipByCaptureList.action", sb.ToString(), headers);
                RnFuncResult<RnRegResult> regResult = JsonConvert.DeserializeObject<RnFuncResult<RnRegResult>>(res);
                if (regResult != null)
                {
                    // Success is judged only by a non-empty customerNo in the reply's data.
                    if (!string.IsNullOrEmpty(regResult.data.customerNo))
                    {
                        FaceData fd = new FaceData();
                        fd.FaceID = regResult.data.customerNo;
                        // The stored PicUrl is the full original URL, not the trimmed path sent to
                        // the platform.
                        fd.PicUrl = param.VipData.PicUrl;
                        result.Data = fd;
                        result.Status = FuncResultStatus.Success;
                    }
                    else
                    {
                        result.Msg = "注册会员失败";
                    }
                }
                else
                {
                    result.Msg = "未收到返回数据";
                }

            }
            catch (Exception ex)
            {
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
