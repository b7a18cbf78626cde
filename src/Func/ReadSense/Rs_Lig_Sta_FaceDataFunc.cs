/*
 * Fetches recent face events from the platform at Url2 and turns them into at most six distinct
 * FaceData entries with downloaded pictures. Func first signs in through the inherited SignIn when
 * no token is cached on the settings. It then queries company/events for the shop from TimeSpace
 * seconds ago, sending the cached token as a bearer header. Events are deduplicated by person id,
 * and each kept event prefers its best_face picture over original_face. Exceptions are turned into
 * user messages by matching text in the exception message.
 */
using FaceRecognition.Model;
using FaceRecognition.Model.ReadSense;
using System;
using System.Collections.Generic;
using System.Text;

namespace FaceRecognition.Func.ReadSense
{
    /// <summary>
    /// 获取强机人脸数据
    /// </summary>
    internal class Rs_Lig_Sta_FaceDataFunc : Rs_Sta_FuncBase<List<FaceData>>
    {
        /// <summary>
        /// Returning true makes the inherited SignIn post to Url2 and store the token in
        /// RsLigSignData, which this query reads when it builds the header.
        /// </summary>
        protected override bool IsLig { get { return true; } }

        internal override FuncResult<List<FaceData>> Func(VipAndSetData param)
        {
            FuncResult<List<FaceData>> result = new FuncResult<List<FaceData>>();
            result.Status = FuncResultStatus.Fail;
            try
            {
                if (param.FaceSettingData.RsLigSignData == null)
                {
                    var sign = SignIn(param);
                    if (!sign.Data)
                    {
                        result.Msg = sign.Msg;
                        return result;
                    }
                }
                StringBuilder url = new StringBuilder();
                url.Append(param.FaceSettingData.Url2 + "company/events?shop_id=");
                url.Append(param.FaceSettingData.ShopId);
                url.Append("&from_date=");
                // The start time is formatted to whole seconds and parsed back, which drops
                // sub-second ticks before the UNIX conversion. For example, TimeSpace 30 at
                // 10:00:45.7 gives 10:00:15.
                url.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.AddSeconds(-param.FaceSettingData.TimeSpace).ToString("yyyy-MM-dd HH:mm:ss")), HttpClient.UNIXPrecision).ToString());
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("authorization", "Bearer " + param.FaceSettingData.RsLigSignData.auth_token);
                string val = HttpClient.SendData(ModelType.ReadSense, url.ToString(), string.Empty, dic, false, 30000, 60000);
                var data = HttpClient.DeserializeObject<List<EventData_Lig>>(val);
                List<FaceData> faces = new List<FaceData>();
                List<string> persons = new List<string>();
                if (data != null)
                {
                    foreach (EventData_Lig item in data)
                    {
                        // A best_face is used only if it has a URL; otherwise original_face is
                        // taken, which may itself be null or lack a URL.
                        OriginalFace face = item.best_face != null && !string.IsNullOrEmpty(item.best_face.url) ? item.best_face : item.original_face;
                        // After six faces the loop keeps iterating but skips everything. It also
                        // skips events without a person id or picture URL, and repeats of a person
                        // already taken, so the first usable event per person wins.
                        if (faces.Count >= 6 || string.IsNullOrEmpty(item.person_id) || face == null || string.IsNullOrEmpty(face.url) || persons.Contains(item.person_id))
                        {
                            continue;
                        }
                        persons.Add(item.person_id);
                        FaceData fd = new FaceData();
                        fd.FaceID = item.person_id;
                        fd.PicUrl = face.url;
                        fd.Age = item.first_face == null ? null : item.first_face.age;
                        // A failed download is swallowed, leaving Pic null; the face is still
                        // returned with its URL and age.
                        try
                        {
                            fd.Pic = HttpClient.DownloadPic(fd.PicUrl, 30000, 60000);
                        }
                        catch
                        {
                        }
                        faces.Add(fd);
                    }
                }
                // With no usable events Data stays null while Status is Success, so a null Data
                // here means no faces were found rather than a failure.
                if (faces.Count > 0)
                {
                    result.Data = faces;
                }
                result.Status = FuncResultStatus.Success;
            }
            catch (Exception ex)
            {
                // An unauthorized message is reported as a bad platform authorization code, and a
                // 404 as a likely wrong device number. Every exception is logged whatever message
                // is chosen.
                if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("未经授权"))
                {
                    result.Msg = "平台授权码错误";
                }
                else if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("404"))
                {
                    result.Msg = "获取人脸数据失败\r\n请检查硬件编号是否正确";
                }
                else
                {
                    result.Msg = "获取人脸数据失败";
                }
                Common.LogWriter.WriteErrLog("从平台获取人脸数据出错", ex);
            }
            return result;
        }
    }
}
