/*
 * Builds today's visitor summary for one shop by sending a fixed sequence of queries to the
 * configured endpoint and packing the answers into a FaceTotalData. It first makes sure a sign-in
 * token exists. It then runs four stages in order: a whole-day count, two-hour counts up to the
 * current hour, an age grouping and a gender grouping. All four share one bearer header, URL
 * prefix and shop id. The first stage that fails writes its message into the result and skips
 * every later stage, so the result becomes Success only when all four stages and the final
 * assembly finish.
 */
using FaceRecognition.Common;
using FaceRecognition.Model;
using FaceRecognition.Model.ReadSense;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FaceRecognition.Func.ReadSense
{
    /// <summary>
    /// Derives from Rs_Sta_FuncBase, which supplies SignIn; the type argument makes Func return a
    /// FuncResult carrying FaceTotalData.
    /// </summary>
    class Rs_Sta_TotalDataFunc : Rs_Sta_FuncBase<FaceTotalData>
    {
        /// <summary>
        /// 获取统计数据
        /// </summary>
        internal override FuncResult<FaceTotalData> Func(VipAndSetData param)
        {
            // Starts as Fail with no Data; every early return and every failed stage leaves it
            // that way, and only the assembly block near the end switches it to Success.
            FuncResult<FaceTotalData> r = new FuncResult<FaceTotalData>() { Status = FuncResultStatus.Fail };
            try
            {
                // Signs in only when no sign data is cached on the settings; a failed sign-in
                // returns at once with the sign-in message. The header below dereferences
                // RsSignData, so a successful SignIn has to leave it set.
                if (param.FaceSettingData.RsSignData == null)
                {
                    var signResult = SignIn(param);
                    if (!signResult.Data)
                    {
                        r.Msg = signResult.Msg;
                        return r;
                    }
                }

                Dictionary<string, string> header = new Dictionary<string, string>();
                // Every query in this method reuses this one header, so the token is read once per
                // call.
                header.Add("authorization", "Bearer " + param.FaceSettingData.RsSignData.auth_token);

                string shopId = param.FaceSettingData.ShopId;
                // A null shop id is normalized to an empty string, so the queries below then carry
                // an empty shop_id= parameter.
                shopId = shopId == null ? "" : shopId;
                // The configured URL is used as a plain prefix with no separator added, so paths
                // such as company/events only form correctly if it ends in a slash.
                string url = param.FaceSettingData.Url;
                //今日到访人数
                bool statusIsOk = true;
                // statusIsOk, declared just above, gates each following stage: once a stage fails,
                // later stages are skipped and r keeps that stage's message.
                long peopleTotal = 0;
                try
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(url + "company/events?return_by=count&event_type=in&from_date=");
                    // from_date and to_date span today from 00:00:00 to 23:59:59 local time: the
                    // current date is formatted with a fixed time, parsed back into a DateTime and
                    // converted to a UNIX timestamp at HttpClient.UNIXPrecision.
                    sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00")), HttpClient.UNIXPrecision));
                    sb.Append("&to_date=");
                    sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59")), HttpClient.UNIXPrecision));
                    sb.Append("&shop_id=");
                    sb.Append(shopId);

                    // The query is sent with an empty body; return_by=count asks for a single
                    // number, which is what the response text is read as.
                    string json = HttpClient.SendData(ModelType.ReadSense, sb.ToString(), string.Empty, header);
                    // The raw response text is read as a long through SISString.TryLong, with 0L
                    // passed as the fallback argument.
                    peopleTotal = SISString.TryLong(json,0L);
                }
                catch (Exception err)
                {
                    // Marking failure here stops the hour, age and gender stages, so the message
                    // set below is the one the caller finally sees.
                    statusIsOk = false;
                    LogWriter.WriteErrLog("获取总人数数据出错", err);
                    // The message is chosen by matching the exception text. The unauthorized
                    // marker maps to an authorization-code error. A 404 maps to a hint to check
                    // the request address, account, password and shop number. Anything else gets a
                    // stage-specific failure message.
                    if (!string.IsNullOrEmpty(err.Message) && err.Message.Contains("未经授权"))
                    {
                        r.Msg = "平台授权码错误";
                    }
                    else if (!string.IsNullOrEmpty(err.Message) && err.Message.Contains("404"))
                    {
                        r.Msg = "获取统计数据失败\r\n请检查请求地址,账号、密码、门店编号是否正确";
                    }
                    else
                    {
                        r.Msg = "获取总人数数据失败";
                    }
                }


                // Holds one count per two-hour bucket of today; buckets that start after the
                // current hour are never queried and keep whatever a new HoursData holds.
                HoursData hoursData = new HoursData();
                if (statusIsOk)
                {
                    try
                    {
                        // The current time is round-tripped through a string to drop sub-second
                        // precision; only its Hour is used, to decide which buckets have started.
                        DateTime nowTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        StringBuilder sb = new StringBuilder();
                        sb.Append(url + "company/events?return_by=count&event_type=in&from_date=");
                        // countUrl is the shared prefix ending in from_date=; each bucket builds
                        // only its timestamps and shop id and appends them to this prefix.
                        string countUrl = sb.ToString();
                        // The thresholds are cumulative. At 09:30 (Hour 9) the 0, 2, 4, 6 and 8
                        // buckets are fetched, and the 8 bucket spans 08:00:00 to 09:59:59, so it
                        // includes time not yet passed. The 0 bucket is always fetched because
                        // Hour is never negative.
                        if (nowTime.Hour >= 0)
                        {
                            sb = new StringBuilder();
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00")), HttpClient.UNIXPrecision));
                            sb.Append("&to_date=");
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 01:59:59")), HttpClient.UNIXPrecision));
                            sb.Append("&shop_id=");
                            sb.Append(shopId);

                            string json = HttpClient.SendData(ModelType.ReadSense, countUrl + sb.ToString(), string.Empty, header);
                            // Each bucket field is set from its own response; if a later request
                            // throws, earlier fields stay set but the whole stage is still marked
                            // failed.
                            hoursData.zero = SISString.TryLong(json,0L);
                        }
                        if (nowTime.Hour >= 2)
                        {
                            sb = new StringBuilder();
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 02:00:00")), HttpClient.UNIXPrecision));
                            sb.Append("&to_date=");
                            // Windows end at :59:59 of their second hour, so consecutive buckets
                            // meet without overlapping at whole-second resolution.
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 03:59:59")), HttpClient.UNIXPrecision));
                            sb.Append("&shop_id=");
                            sb.Append(shopId);

                            string json = HttpClient.SendData(ModelType.ReadSense, countUrl + sb.ToString(), string.Empty, header);
                            hoursData.two = SISString.TryLong(json,0L);
                        }
                        if (nowTime.Hour >= 4)
                        {
                            sb = new StringBuilder();
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 04:00:00")), HttpClient.UNIXPrecision));
                            sb.Append("&to_date=");
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 05:59:59")), HttpClient.UNIXPrecision));
                            sb.Append("&shop_id=");
                            sb.Append(shopId);

                            string json = HttpClient.SendData(ModelType.ReadSense, countUrl + sb.ToString(), string.Empty, header);
                            hoursData.four = SISString.TryLong(json,0L);
                        }
                        if (nowTime.Hour >= 6)
                        {
                            sb = new StringBuilder();
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 06:00:00")), HttpClient.UNIXPrecision));
                            sb.Append("&to_date=");
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 07:59:59")), HttpClient.UNIXPrecision));
                            sb.Append("&shop_id=");
                            sb.Append(shopId);

                            string json = HttpClient.SendData(ModelType.ReadSense, countUrl + sb.ToString(), string.Empty, header);
                            hoursData.six = SISString.TryLong(json,0L);
                        }
                        if (nowTime.Hour >= 8)
                        {
                            sb = new StringBuilder();
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 08:00:00")), HttpClient.UNIXPrecision));
                            sb.Append("&to_date=");
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 09:59:59")), HttpClient.UNIXPrecision));
                            sb.Append("&shop_id=");
                            sb.Append(shopId);

                            string json = HttpClient.SendData(ModelType.ReadSense, countUrl + sb.ToString(), string.Empty, header);
                            hoursData.eight = SISString.TryLong(json,0L);
                        }
                        if (nowTime.Hour >= 10)
                        {
                            sb = new StringBuilder();
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 10:00:00")), HttpClient.UNIXPrecision));
                            sb.Append("&to_date=");
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 11:59:59")), HttpClient.UNIXPrecision));
                            sb.Append("&shop_id=");
                            sb.Append(shopId);

                            string json = HttpClient.SendData(ModelType.ReadSense, countUrl + sb.ToString(), string.Empty, header);
                            hoursData.ten = SISString.TryLong(json,0L);
                        }
                        if (nowTime.Hour >= 12)
                        {
                            sb = new StringBuilder();
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 12:00:00")), HttpClient.UNIXPrecision));
                            sb.Append("&to_date=");
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 13:59:59")), HttpClient.UNIXPrecision));
                            sb.Append("&shop_id=");
                            sb.Append(shopId);

                            string json = HttpClient.SendData(ModelType.ReadSense, countUrl + sb.ToString(), string.Empty, header);
                            hoursData.twelve = SISString.TryLong(json,0L);
                        }
                        if (nowTime.Hour >= 14)
                        {
                            sb = new StringBuilder();
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 14:00:00")), HttpClient.UNIXPrecision));
                            sb.Append("&to_date=");
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 15:59:59")), HttpClient.UNIXPrecision));
                            sb.Append("&shop_id=");
                            sb.Append(shopId);

                            string json = HttpClient.SendData(ModelType.ReadSense, countUrl + sb.ToString(), string.Empty, header);
                            hoursData.fourteen = SISString.TryLong(json,0L);
                        }
                        if (nowTime.Hour >= 16)
                        {
                            sb = new StringBuilder();
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 16:00:00")), HttpClient.UNIXPrecision));
                            sb.Append("&to_date=");
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 17:59:59")), HttpClient.UNIXPrecision));
                            sb.Append("&shop_id=");
                            sb.Append(shopId);

                            string json = HttpClient.SendData(ModelType.ReadSense, countUrl + sb.ToString(), string.Empty, header);
                            hoursData.sixteen = SISString.TryLong(json,0L);
                        }
                        if (nowTime.Hour >= 18)
                        {
                            sb = new StringBuilder();
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 18:00:00")), HttpClient.UNIXPrecision));
                            sb.Append("&to_date=");
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 19:59:59")), HttpClient.UNIXPrecision));
                            sb.Append("&shop_id=");
                            sb.Append(shopId);

                            string json = HttpClient.SendData(ModelType.ReadSense, countUrl + sb.ToString(), string.Empty, header);
                            hoursData.eighteen = SISString.TryLong(json,0L);
                        }
                        if (nowTime.Hour >= 20)
                        {
                            sb = new StringBuilder();
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 20:00:00")), HttpClient.UNIXPrecision));
                            sb.Append("&to_date=");
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 21:59:59")), HttpClient.UNIXPrecision));
                            sb.Append("&shop_id=");
                            sb.Append(shopId);

                            string json = HttpClient.SendData(ModelType.ReadSense, countUrl + sb.ToString(), string.Empty, header);
                            hoursData.twenty = SISString.TryLong(json,0L);
                        }
                        if (nowTime.Hour >= 22)
                        {
                            sb = new StringBuilder();
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 22:00:00")), HttpClient.UNIXPrecision));
                            sb.Append("&to_date=");
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59")), HttpClient.UNIXPrecision));
                            sb.Append("&shop_id=");
                            sb.Append(shopId);

                            string json = HttpClient.SendData(ModelType.ReadSense, countUrl + sb.ToString(), string.Empty, header);
                            // The last bucket ends at 23:59:59, the same end as the whole-day
                            // window used for the total.
                            hoursData.twenty_two = SISString.TryLong(json,0L);
                        }
                    }
                    catch (Exception err)
                    {
                        // Same error classification as the total stage, with an hour-distribution
                        // message as the fallback.
                        statusIsOk = false;
                        LogWriter.WriteErrLog("获取人数时段分布数据出错", err);
                        if (!string.IsNullOrEmpty(err.Message) && err.Message.Contains("未经授权"))
                        {
                            r.Msg = "平台授权码错误";
                        }
                        else if (!string.IsNullOrEmpty(err.Message) && err.Message.Contains("404"))
                        {
                            r.Msg = "获取统计数据失败\r\n请检查请求地址,账号、密码、门店编号是否正确";
                        }
                        else
                        {
                            r.Msg = "获取人数时段分布数据失败";
                        }
                    }
                }


                //年龄段
                List<AgeData> ageData = new List<AgeData>();
                if (statusIsOk)
                {
                    try
                    {
                        StringBuilder sb = new StringBuilder();
                        // group_by=age takes the place of return_by=count, so this response is a
                        // JSON array of age groups rather than a single number.
                        sb.Append(url + "company/events?group_by=age&event_type=in&from_date=");
                        sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00")), HttpClient.UNIXPrecision));
                        sb.Append("&to_date=");
                        sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59")), HttpClient.UNIXPrecision));
                        sb.Append("&shop_id=");
                        sb.Append(shopId);

                        string json = HttpClient.SendData(ModelType.ReadSense, sb.ToString(), string.Empty, header);
                        // An empty response keeps ageData as the empty list created above, so
                        // assembly produces an empty age list instead of failing.
                        if (!string.IsNullOrEmpty(json))
                        {
                            // If deserialization throws, the catch below marks this stage failed
                            // and skips the gender stage.
                            ageData = HttpClient.DeserializeObject<List<AgeData>>(json);
                        }
                    }
                    catch (Exception err)
                    {
                        statusIsOk = false;
                        LogWriter.WriteErrLog("获取年龄分部数据出错", err);
                        if (!string.IsNullOrEmpty(err.Message) && err.Message.Contains("未经授权"))
                        {
                            r.Msg = "平台授权码错误";
                        }
                        else if (!string.IsNullOrEmpty(err.Message) && err.Message.Contains("404"))
                        {
                            r.Msg = "获取统计数据失败\r\n请检查请求地址,账号、密码、门店编号是否正确";
                        }
                        else
                        {
                            r.Msg = "获取年龄分部数据失败";
                        }
                    }
                }

                //性别数据
                SexData sexData = new SexData();
                if (statusIsOk)
                {
                    try
                    {
                        StringBuilder sb = new StringBuilder();
                        // group_by=gender returns one object whose fields are read into a single
                        // SexData.
                        sb.Append(url + "company/events?group_by=gender&event_type=in&from_date=");
                        sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00")), HttpClient.UNIXPrecision));
                        sb.Append("&to_date=");
                        sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59")), HttpClient.UNIXPrecision));
                        sb.Append("&shop_id=");
                        sb.Append(shopId);

                        string json = HttpClient.SendData(ModelType.ReadSense, sb.ToString(), string.Empty, header);
                        // An empty response keeps the freshly constructed SexData, so its counts
                        // stay at their initial values.
                        if (!string.IsNullOrEmpty(json))
                        {
                            sexData = HttpClient.DeserializeObject<SexData>(json);
                        }
                    }
                    catch (Exception err)
                    {
                        statusIsOk = false;
                        LogWriter.WriteErrLog("获取性别分部数据出错", err);
                        if (!string.IsNullOrEmpty(err.Message) && err.Message.Contains("未经授权"))
                        {
                            r.Msg = "平台授权码错误";
                        }
                        else if (!string.IsNullOrEmpty(err.Message) && err.Message.Contains("404"))
                        {
                            r.Msg = "获取统计数据失败\r\n请检查请求地址,账号、密码、门店编号是否正确";
                        }
                        else
                        {
                            r.Msg = "获取性别分部数据失败";
                        }
                    }
                }

                // statusIsOk is still true here only when all four stages succeeded; otherwise r
                // stays Fail with the first failing stage's message.
                if (statusIsOk)
                {
                    try
                    {
                        FaceTotalData totalData = new FaceTotalData();
                        totalData.PeopleTotal = peopleTotal;
                        totalData.FaceHoursData = hoursData;

                        List<FaceAgeData> ageList = new List<FaceAgeData>();
                        // Each AgeData is added to a list of FaceAgeData, which requires AgeData
                        // to convert to FaceAgeData; the order of the response is kept.
                        for (int i = 0; i < ageData.Count; i++)
                        {
                            ageList.Add(ageData[i]);
                        }

                        totalData.FaceAgeDataList = ageList;

                        // Events with no detected face are folded into the unknown gender count
                        // before storing, e.g. unknown 3 and no_face 2 give unknown 5; no_face
                        // itself keeps its value.
                        sexData.unknown = sexData.unknown + sexData.no_face;
                        totalData.FaceSexData = sexData;



                        r.Data = totalData;
                        // Status is set after Data, so a caller that sees Success gets a populated
                        // FaceTotalData.
                        r.Status = FuncResultStatus.Success;
                    }
                    catch (Exception err)
                    {
                        // A failure while assembling leaves Status as Fail with a generic message.
                        r.Msg = "获取统计数据失败";
                        LogWriter.WriteErrLog("获取统计数据方法调用回调委托出错", err);
                    }
                }
            }
            catch (Exception err)
            {
                // Covers sign-in, header construction and anything thrown outside a stage's own
                // try. Here a 404 points at the hardware number rather than at the address and
                // account settings.
                if (!string.IsNullOrEmpty(err.Message) && err.Message.Contains("未经授权"))
                {
                    r.Msg = "平台授权码错误";
                }
                else if (!string.IsNullOrEmpty(err.Message) && err.Message.Contains("404"))
                {
                    r.Msg = "获取统计数据失败\r\n请检查硬件编号是否正确";
                }
                else
                {
                    r.Msg = "获取统计数据失败";
                }

                LogWriter.WriteErrLog("从平台获取统计数据出错", err);
            }

            // Single exit for every path after a successful sign-in; callers should check Status
            // before reading Data.
            return r;
        }



    }
}
