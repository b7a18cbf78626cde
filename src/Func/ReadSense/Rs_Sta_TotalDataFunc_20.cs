/*
 * Fetches today's shop statistics from the ReadSense platform and packs them into a
 * FaceTotalData_Ex result. After making sure a sign-in token exists, it sends two requests to the
 * same group_by_event report. The first gets day totals (customer, VIP, gender and age counts).
 * The second gets the hourly list, which is folded into two-hour buckets. The second request runs
 * only if the first succeeded, and the result is marked Success only when both did. Otherwise
 * result.Msg carries a message picked by matching the exception text, and the error is logged
 * through LogWriter rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using FaceRecognition.Model;
using Newtonsoft.Json;
using FaceRecognition.Model.ReadSense;
using FaceRecognition.Common;

namespace FaceRecognition.Func.ReadSense
{
    /// <summary>
    /// 读脸获取统计数据(2.0版)
    /// </summary>
    class Rs_Sta_TotalDataFunc_20 : Rs_Sta_FuncBase<FaceTotalData_Ex>
    {
        internal override FuncResult<FaceTotalData_Ex> Func(VipAndSetData param)
        {
            FuncResult<FaceTotalData_Ex> result = new FuncResult<FaceTotalData_Ex>();
            // Starts as Fail so every early return or caught exception reports failure unless the
            // final assembly step sets Success.
            result.Status = FuncResultStatus.Fail;
            try
            {
                // Signs in only when no token is cached; a SignIn whose Data is false ends the
                // call with its message.
                if (param.FaceSettingData.RsSignData == null)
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
                // The token is read after the sign-in check, so it comes from whichever sign data
                // is present at this point; the header value is prefixed with Bearer.
                headers.Add("authorization", "Bearer " + param.FaceSettingData.RsSignData.auth_token);
                headers.Add("X-Requested-With", "2000");
                string shopID = param.FaceSettingData.ShopId;
                // Normalizes a null shop id to an empty string; the query then ends with an empty
                // shop_id= value.
                shopID = shopID == null ? "" : shopID;
                string postUrl = param.FaceSettingData.Url;
                // isSuccess gates each later stage: the hourly request and the final result
                // assembly run only while it stays true.
                bool isSuccess = true;
                long total = 0;
                string res;
                StringBuilder sb;
                DownInfo<List<AllCountData>> resData = null;
                CustomerFlow count = new CustomerFlow();
                SexData sex = new SexData();
                List<FaceAgeData_Ex> ageCount = new List<FaceAgeData_Ex>();
                try
                {
                    sb = new StringBuilder();
                    sb.Append(postUrl);
                    sb.Append("company/reports/group_by_event?return=all_count&from_date=");
                    // The start of the window is today's date formatted with 00:00:00 and parsed
                    // back, i.e. local midnight, converted to a UNIX timestamp at
                    // HttpClient.UNIXPrecision; to_date below uses 23:59:59 of the same day, so
                    // the report covers the current local day only.
                    sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00")), HttpClient.UNIXPrecision).ToString());
                    sb.Append("&to_date=");
                    sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59")), HttpClient.UNIXPrecision).ToString());
                    sb.Append("&shop_id=");
                    sb.Append(shopID);
                    // All parameters travel in the query string; the body argument is empty.
                    res = HttpClient.SendData(ModelType.ReadSense, sb.ToString(), string.Empty, headers, false, 30 * 1000);
                    if (!string.IsNullOrEmpty(res))
                    {
                        resData = HttpClient.DeserializeObject<DownInfo<List<AllCountData>>>(res);
                    }
                    // Each item overwrites the totals rather than adding to them, so with several
                    // entries the last one supplies the figures.
                    foreach (var item in resData.Data)
                    {
                        // TryLong(0) turns a missing or unparsable count into 0.
                        total = item.customer_count.TryLong(0);
                        count.vip_count = item.vip_count.TryLong(0);
                        // Non-VIP customers are derived as total minus VIPs, e.g. customer_count
                        // 120 and vip_count 20 give normal_count 100.
                        count.normal_count = total - item.vip_count.TryLong(0);
                        sex.male = item.male_count.TryLong(0);
                        sex.female = item.female_count.TryLong(0);
                        // The age list is taken as returned, replacing the empty list created
                        // above.
                        ageCount = item.age_count;
                    }
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    LogWriter.WriteErrLog("获取总人数数据出错", ex);
                    // The message is chosen by searching the exception text: 未经授权 (unauthorized)
                    // maps to a wrong platform code, a 404 to a hint to check URL, account,
                    // password and shop number, and anything else to a generic total-count
                    // failure.
                    if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("未经授权"))
                    {
                        result.Msg = "平台授权码错误";
                    }
                    else if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("404"))
                    {
                        result.Msg = "获取统计数据失败\r\n请检查请求地址,账号、密码、门店编号是否正确";
                    }
                    else
                    {
                        result.Msg = "获取总人数数据失败";
                    }
                }
                // hd is created even when the first stage failed, but it is only used when both
                // stages succeed.
                HoursData hd = new HoursData();
                {
                    DownInfo<List<AllCountData>> hourData = null;
                    if (isSuccess)
                    {
                        try
                        {
                            sb = new StringBuilder();
                            sb.Append(postUrl);
                            // Same day window and shop as the first request, but asking for hourly
                            // periods with the full list, sorted ascending.
                            sb.Append("company/reports/group_by_event?period=hour&return=all_list&from_date=");
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00")), HttpClient.UNIXPrecision).ToString());
                            sb.Append("&to_date=");
                            sb.Append(HttpClient.DateTimeToUNIX(DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59")), HttpClient.UNIXPrecision).ToString());
                            sb.Append("&shop_id=");
                            sb.Append(shopID);
                            sb.Append("&sort_by=asc");
                            res = HttpClient.SendData(ModelType.ReadSense, sb.ToString(), string.Empty, headers, false, 30 * 1000);
                            if (!string.IsNullOrEmpty(res))
                            {
                                hourData = HttpClient.DeserializeObject<DownInfo<List<AllCountData>>>(res);
                            }
                            // A null response or missing Data is treated as an empty list, leaving
                            // every bucket at its initial value.
                            foreach (var item in hourData?.Data ?? new List<AllCountData>())
                            {
                                // Each item's time is parsed and reduced to its two-digit 24-hour
                                // value to pick a bucket.
                                string dtValue = Convert.ToDateTime(item.time).ToString("HH");
                                // Hours are grouped in pairs, each bucket named after its first
                                // hour: an item at 13:00 gives "13" and is added to twelve, one at
                                // 23:00 to twenty_two.
                                if (dtValue == "00" || dtValue == "01")
                                {
                                    hd.zero += item.customer_count;
                                }
                                if (dtValue == "02" || dtValue == "03")
                                {
                                    hd.two += item.customer_count;
                                }
                                if (dtValue == "04" || dtValue == "05")
                                {
                                    hd.four += item.customer_count;
                                }
                                if (dtValue == "06" || dtValue == "07")
                                {
                                    hd.six += item.customer_count;
                                }
                                if (dtValue == "08" || dtValue == "09")
                                {
                                    hd.eight += item.customer_count;
                                }
                                if (dtValue == "10" || dtValue == "11")
                                {
                                    hd.ten += item.customer_count;
                                }
                                if (dtValue == "12" || dtValue == "13")
                                {
                                    hd.twelve += item.customer_count;
                                }
                                if (dtValue == "14" || dtValue == "15")
                                {
                                    hd.fourteen += item.customer_count;
                                }
                                if (dtValue == "16" || dtValue == "17")
                                {
                                    hd.sixteen += item.customer_count;
                                }
                                if (dtValue == "18" || dtValue == "19")
                                {
                                    hd.eighteen += item.customer_count;
                                }
                                if (dtValue == "20" || dtValue == "21")
                                {
                                    hd.twenty += item.customer_count;
                                }
                                if (dtValue == "22" || dtValue == "23")
                                {
                                    hd.twenty_two += item.customer_count;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Clearing isSuccess here skips the result assembly, so the totals
                            // already read in the first stage are not returned.
                            isSuccess = false;
                            LogWriter.WriteErrLog("获取人数时段分布数据出错", ex);
                            if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("未经授权"))
                            {
                                result.Msg = "平台授权码错误";
                            }
                            else if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("404"))
                            {
                                result.Msg = "获取统计数据失败\r\n请检查请求地址,账号、密码、门店编号是否正确";
                            }
                            else
                            {
                                result.Msg = "获取人数时段分布数据失败";
                            }
                        }
                    }
                    // Reached with isSuccess still true only when both requests completed without
                    // exception.
                    if (isSuccess)
                    {
                        try
                        {
                            FaceTotalData_Ex totalData = new FaceTotalData_Ex();
                            totalData.PeopleTotal = total;
                            totalData.FaceHoursData = hd;
                            // The no_face count is added into unknown so the returned gender data
                            // carries one combined unknown figure.
                            sex.unknown = sex.unknown + sex.no_face;
                            totalData.FaceSexData = sex;
                            totalData.CustomerFlow = count;
                            totalData.FaceAgeDataList = ageCount;
                            result.Data = totalData;
                            result.Status = FuncResultStatus.Success;
                        }
                        catch (Exception ex)
                        {
                            LogWriter.WriteErrLog("获取统计数据方法调用回调委托出错", ex);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Catches failures outside the two request stages, such as those raised around
                // sign-in or header building; its 404 hint differs from the inner ones and points
                // at the hardware number.
                if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("未经授权"))
                {
                    result.Msg = "平台授权码错误";
                }
                else if (!string.IsNullOrEmpty(ex.Message) && ex.Message.Contains("404"))
                {
                    result.Msg = "获取统计数据失败\r\n请检查硬件编号是否正确";
                }
                else
                {
                    result.Msg = "获取统计数据失败";
                }
                LogWriter.WriteErrLog("从平台获取统计数据出错", ex);
            }
            return result;
        }
    }
}
