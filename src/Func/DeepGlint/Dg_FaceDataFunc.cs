/*
 * Fetches up to six recent capture faces from the DeepGlint platform for one logical device,
 * covering the last TimeSpace seconds. The request goes through the base class's Post, which signs
 * in first when no token is held. Captures are deduplicated by person, and each kept face's
 * picture is downloaded when possible.
 */
using FaceRecognition.Common;
using FaceRecognition.Model;
using FaceRecognition.Model.DeepGlint;
using System;
using System.Collections.Generic;

namespace FaceRecognition.Func.DeepGlint
{
    /// <summary>
    /// 深网视界获取人脸数据
    /// </summary>
    internal class Dg_FaceDataFunc : Dg_FuncBase<List<FaceData>>
    {
        internal override FuncResult<List<FaceData>> Func(VipAndSetData param)
        {
            FuncResult<List<FaceData>> result = new FuncResult<List<FaceData>> { Status = FuncResultStatus.Fail };
            try
            {
                DgPostFaceList post = new DgPostFaceList();
                // At most 50 captures are requested, and at most six of them are kept below.
                post.Limit = 50;
                post.Direction = 0;
                post.LogicDeviceIDs = new string[] { param.FaceSettingData.DeviceId };
                post.EndTime = HttpClient.DateTimeToUNIX(DateTime.Now, HttpClient.UNIXPrecision);
                // The window ends now and starts TimeSpace seconds earlier. With TimeSpace 300, it
                // covers the last five minutes.
                post.StartTime = HttpClient.DateTimeToUNIX(DateTime.Now.AddSeconds(-param.FaceSettingData.TimeSpace), HttpClient.UNIXPrecision);
                string msg = string.Empty;
                // A null reply means either sign-in failed or the platform returned an error or no
                // data. In both cases msg holds the reason.
                var dg = Post<Dg_CaptureFaces<List<DgGetFaceList>>>(param, "api/capture/faces", post, ref msg);
                if (dg == null)
                {
                    result.Msg = msg;
                    return result;
                }
                List<FaceData> faces = new List<FaceData>();
                List<string> persons = new List<string>();
                if (dg.Data != null && dg.Data.CaptureFaces != null)
                {
                    foreach (DgGetFaceList item in dg.Data.CaptureFaces)
                    {
                        // A capture is keyed by PersonID, falling back to FaceID. Several captures
                        // of one person therefore collapse to the first one listed.
                        string id = string.IsNullOrEmpty(item.PersonID) ? item.FaceID : item.PersonID;
                        // Once six faces are kept, the rest are skipped. Captures without an id or
                        // an image URL are skipped too.
                        if (faces.Count >= 6 || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(item.ImageUrl) || persons.Contains(id))
                        {
                            continue;
                        }
                        persons.Add(id);
                        FaceData fd = new FaceData { FaceID = id, PicUrl = item.ImageUrl, Age = item.Age };
                        try
                        {
                            // A failed download is ignored. The face is still returned, with Pic
                            // left null.
                            fd.Pic = HttpClient.DownloadPic(fd.PicUrl);
                        }
                        catch
                        {
                        }
                        faces.Add(fd);
                    }
                }
                if (faces.Count > 0)
                {
                    // With no usable faces, Data stays null while Status is still Success.
                    result.Data = faces;
                }
                result.Status = FuncResultStatus.Success;
            }
            catch (Exception ex)
            {
                result.Msg = "获取人脸数据失败";
                LogWriter.WriteErrLog("从平台获取人脸数据出错", ex);
            }
            return result;
        }
    }
}
