/*
 * Fetches recent face events for one shop from a remote platform and turns up to six distinct
 * persons into FaceData with downloaded pictures. It signs in first when no login token is cached,
 * then builds a query from now minus TimeSpace seconds and sends it with a bearer token. Events
 * lacking a person id or picture URL are discarded, and repeat events for the same person are
 * dropped, keeping the first. Any exception becomes a Fail result with a chosen message and is
 * logged.
 */
using FaceRecognition.Model;
using FaceRecognition.Model.ReadSense;
using System;
using System.Text;

namespace FaceRecognition.Func.ReadSense
{
    /// <summary>    
    /// 获取状态数据
    /// </summary>    
    internal class Rs_Sta_FaceDataFunc : Rs_Sta_FuncBase<System.Collections.Generic.List<FaceData>>
    {
        internal override FuncResult<System.Collections.Generic.List<FaceData>> Func(VipAndSetData param)
        {
            FuncResult<System.Collections.Generic.List<FaceData>> result = new FuncResult<System.Collections.Generic.List<FaceData>>();

            // Fail is set first so that every early return and exception path reports failure;
            // Success is set only after all processing completes.
            result.Status = FuncResultStatus.Fail;

            try
            {
                // auth_token is read from RsSignData right after this block, so the sign-in path
                // must leave it set.
                if (param.FaceSettingData.RsSignData == null)
                {
                    var sign = SignIn(param);
                    if (!sign.Data)
                    {
                        result.Msg = sign.Msg;
                        return result;
                    }
                }
                StringBuilder url = new StringBuilder();
                url.Append(param.FaceSettingData.Url + "company/events?shop_id=");
                url.Append(param.FaceSettingData.ShopId);
                url.Append("&from_date=");
                // Formatting to seconds and parsing back drops the sub-second part: with TimeSpace
                // 30 at 10:00:45.7, from_date is 10:00:15, converted to UNIX time at
                // HttpClient.UNIXPrecision.
                url.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.AddSeconds(-param.FaceSettingData.TimeSpace).ToString("yyyy-MM-dd HH:mm:ss")), HttpClient.UNIXPrecision).ToString());
                System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
                dic.Add("authorization", "Bearer " + param.FaceSettingData.RsSignData.auth_token);
                string val = HttpClient.SendData(ModelType.ReadSense, url.ToString(), string.Empty, dic, false, 30000, 60000);
                var data = HttpClient.DeserializeObject<System.Collections.Generic.List<EventData>>(val);
                if (data != null && data.Count > 0)
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (string.IsNullOrEmpty(data[i].person_id) || data[i].original_face == null || string.IsNullOrEmpty(data[i].original_face.url))
                        {
                            // Decrementing i re-checks the element that shifted into slot i after
                            // the removal.
                            data.Remove(data[i]);
                            i--;
                        }
                    }
                    // Keeps the first event of each person_id, so [A,B,A,C,B] becomes [A,B,C].
                    if (data.Count > 1)
                    {
                        for (int i = 0; i < data.Count; i++)
                        {
                            var personId = data[i].person_id;
                            for (int j = i + 1; j < data.Count; j++)
                            {
                                if (data[j].person_id == personId)
                                {
                                    data.Remove(data[j]);
                                    j--;
                                }
                            }
                        }
                    }
                    System.Collections.Generic.List<FaceData> faces = new System.Collections.Generic.List<FaceData>();
                    // At most six faces are taken, in list order after filtering.
                    for (int i = 0; i < 6 && i < data.Count; i++)
                    {

                        FaceData fd = new FaceData();
                        fd.FaceID = data[i].person_id;
                        fd.PicUrl = data[i].original_face.url;
                        fd.Age = data[i].age;
                        // A failed picture download is ignored, and the face is still added
                        // without Pic.
                        try
                        {
                            fd.Pic = HttpClient.DownloadPic(fd.PicUrl, 30000, 60000);
                        }
                        catch
                        {

                        }
                        faces.Add(fd);
                    }
                  
                    // With no usable events, Data is never assigned but the status still becomes
                    // Success.
                    result.Data = faces;
                }
                result.Status = FuncResultStatus.Success;
            }
            catch (Exception ex)
            {
                // "未经授权" (unauthorized) in the message is reported as a platform
                // authorization-code error, and "404" as a hint to check the hardware number.
                if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("未经授权"))
                {
                    result.Msg = "平台授权码错误";
                }
                else
                    if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("404"))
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
