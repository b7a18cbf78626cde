/*
 * Fetches today's snapshot list for one device and turns its last entries into FaceData with
 * downloaded pictures. After signing in only if needed, it hashes a parameter string into a key
 * and posts the same parameters plus that key, with the token as the header. The list is then
 * cleaned of entries missing an id or face frame and de-duplicated by msgid. The last six
 * remaining items are converted, starting from the final one.
 */
using FaceRecognition.Common;
using FaceRecognition.Model;
using FaceRecognition.Model.Reconova;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FaceRecognition.Func.Reconova
{
    class RnFaceDataFunc : RnFuncBase<List<FaceData>>
    {
        /// <summary>
        /// 获取人脸数据
        /// </summary>
        internal override FuncResult<List<FaceData>> Func(VipAndSetData param)
        {
            FuncResult<List<FaceData>> result = new FuncResult<List<FaceData>>() { Status = FuncResultStatus.Fail };

            try
            {
                // Signs in only when no token is cached; the header below passes RnSignData.token
                // with no prefix.
                if (param.FaceSettingData.RnSignData == null)
                {
                    var signResult = SignIn(param);
                    if (!signResult.Data)
                    {
                        result.Msg = signResult.Msg;
                        return result;
                    }
                }

                Dictionary<string, string> header = new Dictionary<string, string>();
                header.Add("Authorization", param.FaceSettingData.RnSignData.token);
                // This string is only hash input. It lists the same fields and values as the
                // request body built next, in alphabetical key order, and its GetMD5 result,
                // lowercased, becomes the key parameter. A field changed in one string must
                // therefore change identically in the other.
                StringBuilder sb = new StringBuilder();
                sb.Append("date=");
                sb.Append(DateTime.Now.ToString("yyyy-MM-dd"));
                sb.Append("&equipmentno=");
                sb.Append(param.FaceSettingData.DeviceId);
                sb.Append("&id=");
                sb.Append("1577");
                sb.Append("&password=");
                sb.Append(param.FaceSettingData.Pwd);
                sb.Append("&phoneNo=");
                sb.Append(param.FaceSettingData.Acc);
                sb.Append("&type=");
                sb.Append("1");
                sb.Append("&vi=00400300200");
                string strMd5 = HttpClient.GetMD5(sb.ToString());

                sb = new StringBuilder();
                sb.Append("phoneNo=");
                sb.Append(param.FaceSettingData.Acc);
                sb.Append("&password=");
                sb.Append(param.FaceSettingData.Pwd);
                sb.Append("&vi=00400300200");
                sb.Append("&type=");
                sb.Append("1");
                sb.Append("&equipmentno=");
                sb.Append(param.FaceSettingData.DeviceId);
                sb.Append("&date=");
                sb.Append(DateTime.Now.ToString("yyyy-MM-dd"));
                sb.Append("&id=");
                sb.Append("1577");
                sb.Append("&key=");
                sb.Append(strMd5.ToLower());

                string json = HttpClient.SendData(ModelType.Reconova, param.FaceSettingData.Url + "api/v4/snapAppAction!getSnapList.action", sb.ToString(), header, true);
                var snapList = JsonConvert.DeserializeObject<RnFuncResult<List<RnDataInfo>>>(json);
                if (snapList != null)
                {
                    // After a removal at i, decrementing i rechecks the element that shifted into
                    // slot i, so consecutive invalid entries are all dropped.
                    for (int i = 0; i < snapList.data.Count; i++)
                    {
                        if (string.IsNullOrEmpty(snapList.data[i].msgid) || string.IsNullOrEmpty(snapList.data[i].faceFrame))
                        {
                            snapList.data.Remove(snapList.data[i]);
                            i--;
                        }
                    }

                    //去除重复的
                    if (snapList.data.Count > 1)
                    {
                        // For each id, later entries with the same msgid are removed, so the first
                        // occurrence survives and the list order is kept.
                        for (int i = 0; i < snapList.data.Count; i++)
                        {
                            string id = snapList.data[i].msgid;
                            for (int j = i + 1; j < snapList.data.Count; j++)
                            {
                                if (snapList.data[j].msgid == id)
                                {
                                    snapList.data.Remove(snapList.data[j]);
                                    j--;
                                }
                            }
                        }
                    }

                    List<FaceData> faces = new List<FaceData>();
                    // Walks backward over at most the last six entries: with 10 entries i runs
                    // from 10 down to 5 and reads indexes 9 to 4; with 3 entries it reads 2, 1, 0.
                    for (int i = snapList.data.Count; i > (snapList.data.Count - 6 < 0 ? 0 : snapList.data.Count - 6); i--)
                    {
                        FaceData fd = new FaceData();
                        fd.FaceID = snapList.data[i - 1].msgid;
                        fd.PicUrl = "http://dj.reconova.cn" + snapList.data[i - 1].faceFrame;
                        // A failed picture download is ignored, so the face is still added with
                        // its id and URL but without a picture.
                        try
                        {
                            fd.Pic = HttpClient.DownloadPic(fd.PicUrl);
                        }
                        catch
                        {
                        }
                        faces.Add(fd);
                    }

                    result.Data = faces;
                    // On success the server's message text is passed through to the caller.
                    result.Msg = snapList.message;
                    result.Status = FuncResultStatus.Success;
                }
                else
                {
                    result.Msg = "未收到返回数据";
                }
            }
            catch (Exception err)
            {
                if (!string.IsNullOrEmpty(err.Message) && err.Message.Contains("未经授权"))
                {
                    result.Msg = "平台授权码错误";
                }
                else if (!string.IsNullOrEmpty(err.Message) && err.Message.Contains("404"))
                {
                    result.Msg = "获取人脸数据失败\r\n请检查硬件编号是否正确";
                }
                else
                {
                    result.Msg = "获取人脸数据失败";
                }

                LogWriter.WriteErrLog("从平台获取人脸数据出错", err);
            }

            return result;
        }


    }
}
