/*
 * Wraps the outbound calls the plug-in makes to device and vendor services: JSON conversion with
 * one shared date setting, MD5 hex digests, HTTP requests with a text or byte body, picture
 * downloads and Unix time conversion. All members are static and keep no state between calls
 * except the shared serializer settings. SendData and SendDataEx follow the same request path:
 * build the request, pick the content type from ModelType, add extra headers, write a body only
 * when there is one, then read the whole response as text. No method catches request errors, so
 * timeouts and failed status codes reach the caller as exceptions.
 */
using Newtonsoft.Json;
using FaceRecognition.Common;
using FaceRecognition.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
namespace FaceRecognition

{
    internal class HttpClient
    {
        /// <summary>
        /// Shared by SerializeObject and DeserializeObject, so dates are written in the
        /// \/Date(...)\/ form and read back in that same form.
        /// </summary>
        private static JsonSerializerSettings timeFormat = new JsonSerializerSettings
        {
            DateFormatHandling = DateFormatHandling.MicrosoftDateFormat
        };
        /// <summary>
        /// 序列化类
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static string SerializeObject(object value)
        {
            // A null value yields a null string rather than the JSON text null, so callers must
            // handle null before sending.
            string result = null;
            if (value != null)
                result = JsonConvert.SerializeObject(value, timeFormat);
            return result;
        }
        /// <summary>
        /// 反序列化类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="param"></param>
        /// <returns></returns>
        internal static T DeserializeObject<T>(string param)
        {
            // Malformed JSON or a type mismatch throws from Json.NET, and nothing here catches it.
            return JsonConvert.DeserializeObject<T>(param, timeFormat);
        }
        /// <summary>
        /// Hashes the UTF-8 bytes of param with MD5 and returns the 16-byte digest as 32 uppercase
        /// hex characters; a null param throws from GetBytes.
        /// </summary>
        internal static string GetMD5(string param)
        {
            MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
            byte[] fromData = System.Text.Encoding.UTF8.GetBytes(param);
            byte[] targetData = MD5.ComputeHash(fromData);
            MD5.Clear();
            StringBuilder byte2String = new StringBuilder();


            for (int i = 0; i < targetData.Length; i++)
            {
                // X2 pads each byte to two uppercase digits, so byte 10 becomes 0A and byte 255
                // becomes FF, which keeps the output length fixed at 32.
                byte2String.Append(targetData[i].ToString("X2"));
            }

            return byte2String.ToString();
        }
        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        internal static string SendData(Model.ModelType modelType, string uri, string data, Dictionary<string, string> headerData = null, 
            bool isPOST = true, int timeout = 30000, int readWriteTimeout = 60000)
        {
            // Stays empty only when the server sends an empty body, because any failure before
            // reading throws instead; the try has a finally but no catch.
            string responseData = string.Empty;
            HttpWebResponse httpWebResponse = null;
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(uri);
                httpWebRequest.Timeout = timeout;
                httpWebRequest.ReadWriteTimeout = readWriteTimeout;
                // With KeepAlive off, each call opens and closes its own connection, so no
                // connection is reused between requests.
                httpWebRequest.KeepAlive = false;
                if (isPOST)
                    httpWebRequest.Method = "POST";
                else
                    httpWebRequest.Method = "GET";
                // The content type follows the vendor model: form encoding for this model,
                // multipart for FormData (its boundary read from the body's first line, which the
                // caller writes as --boundary), and JSON for DeepGlint and every other model;
                // Accept is JSON in every case.
                if (modelType == ModelType.Reconova)
                {
                    httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                    httpWebRequest.Accept = "application/json";
                }
                else if (modelType == ModelType.FormData)
                {
                    httpWebRequest.ContentType = "multipart/form-data; boundary=" + data.Substring(2, data.IndexOf("\r\n") - 2);
                    httpWebRequest.Accept = "application/json";
                }
                else if(modelType == ModelType.DeepGlint)
                {
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Accept = "application/json";
                }
                else
                {
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Accept = "application/json";
                }

                if (headerData != null && headerData.Count > 0)
                {
                    foreach (KeyValuePair<string, string> item in headerData)
                    {
                        // Content-Type and Accept were already set through properties above, so a
                        // header entry with either name is skipped and the model-based values win;
                        // any other name already present is skipped as well.
                        if (httpWebRequest.Headers.GetValues(item.Key) == null)
                            httpWebRequest.Headers.Add(item.Key, item.Value);
                    }
                }

                // The request stream is opened only when there is a body, so a GET with no data
                // never writes one and a POST with no data goes out empty.
                if (!string.IsNullOrEmpty(data))
                {
                    byte[] bs = Encoding.UTF8.GetBytes(data);

                    using (Stream reqStream = httpWebRequest.GetRequestStream())
                    {
                        reqStream.Write(bs, 0, bs.Length);
                    }
                }

                // Throws WebException on a timeout or an error status code; the finally below
                // still runs, with httpWebResponse still null in that case.
                httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;

                using (Stream resStream = httpWebResponse.GetResponseStream())
                {
                    using (StreamReader resReader = new StreamReader(resStream))
                    {
                        // The whole body is read as one string, decoded as UTF-8 unless a byte
                        // order mark says otherwise.
                        responseData = resReader.ReadToEnd();
                    }
                }
            }
            finally
            {
                // Closing the response frees its connection, and errors from Close are swallowed
                // so they cannot replace the result or an earlier exception.
                if (httpWebResponse != null)
                {
                    try
                    {
                        httpWebResponse.Close();
                    }
                    catch (Exception)
                    {
                        // IIS 7.0 及更高版本可能会返回错误： ntdll.pdb not located。
                        // 可以安全地忽略此错误。
                    }
                }
            }

            return responseData;
        }
        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        internal static string SendDataEx(Model.ModelType modelType, string uri, byte[] data, Dictionary<string, string> headerData, bool isPOST = true,
            int timeout = 30000, int readWriteTimeout = 60000)
        {
            // Same request path as SendData, except that the body is sent as the given bytes with
            // no text encoding, for payloads built elsewhere.
            string responseData = string.Empty;
            HttpWebResponse httpWebResponse = null;
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(uri);
                httpWebRequest.Timeout = timeout;
                httpWebRequest.ReadWriteTimeout = readWriteTimeout;
                httpWebRequest.KeepAlive = false;
                if (isPOST)
                    httpWebRequest.Method = "POST";
                else
                    httpWebRequest.Method = "GET";
                if (modelType == ModelType.Reconova)
                {
                    httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                    httpWebRequest.Accept = "application/json";
                }
                else if (modelType == ModelType.FormData)
                {
                    // The body's first line is --boundary and a line break: at most 2 + 70 + 2 bytes.
                    string head = Encoding.UTF8.GetString(data, 0, Math.Min(data.Length, 74));
                    httpWebRequest.ContentType = "multipart/form-data; boundary=" + head.Substring(2, head.IndexOf("\r\n") - 2);
                    httpWebRequest.Accept = "application/json";
                }
                else if (modelType == ModelType.DeepGlint)
                {
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Accept = "application/json";
                }
                else
                {
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Accept = "application/json";
                }

                if (headerData != null && headerData.Count > 0)
                {
                    foreach (KeyValuePair<string, string> item in headerData)
                    {
                        if (httpWebRequest.Headers.GetValues(item.Key) == null)
                            httpWebRequest.Headers.Add(item.Key, item.Value);
                    }
                }

                // An empty array sends no body, just as SendData does with an empty string.
                if (data.Length > 0)
                {
                    using (Stream reqStream = httpWebRequest.GetRequestStream())
                    {
                        reqStream.Write(data, 0, data.Length);
                    }
                }

                httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;

                using (Stream resStream = httpWebResponse.GetResponseStream())
                {
                    using (StreamReader resReader = new StreamReader(resStream))
                    {
                        responseData = resReader.ReadToEnd();
                    }
                }
            }
            finally
            {
                if (httpWebResponse != null)
                {
                    try
                    {
                        httpWebResponse.Close();
                    }
                    catch (Exception)
                    {
                        // IIS 7.0 及更高版本可能会返回错误： ntdll.pdb not located。
                        // 可以安全地忽略此错误。
                    }
                }
            }

            return responseData;
        }
        /// <summary>
        /// 发送串口数据
        /// </summary>
        /// <returns></returns>
        internal static string SendSerialData(string data, string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            return string.Empty;
        }

        /// <summary>
        /// 下载图片
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        internal static System.Drawing.Image DownloadPic(string uri, int timeout = 30000, int readWriteTimeout = 60000)
        {
            // The picture is collected in memory before it is decoded.
            MemoryStream ms = new MemoryStream();
            HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(uri);
            httpWebRequest.Timeout = timeout;
            httpWebRequest.ReadWriteTimeout = readWriteTimeout;
            httpWebRequest.KeepAlive = false;
            httpWebRequest.Method = "GET";
            httpWebRequest.ContentType = "application/json;";

            using (var response = httpWebRequest.GetResponse() as HttpWebResponse)
            {
                using (var getStream = response.GetResponseStream())
                {
                    // Copies the response in 1024-byte chunks until Read returns 0, so a 2500-byte
                    // picture takes three writes of 1024, 1024 and 452 bytes.
                    byte[] buffer = new byte[1024];
                    int current = 0;
                    do
                    {
                        current = getStream.Read(buffer, 0, buffer.Length);
                        if (current > 0)
                        {
                            ms.Write(buffer, 0, current);
                        }
                    } while (current > 0);
                }
            }

            // The memory stream is left undisposed because an Image made from a stream needs that
            // stream for as long as the image is used; a body that is not a valid picture throws
            // here.
            return Image.FromStream(ms);
        }

        /// <summary>
        /// 当前时间转换为Unix时间戳
        /// </summary>  
        internal static long DateTimeToUNIX(DateTime dateTime, long precision)
        {
            // Subtracts the ticks of the 1970 epoch after ToLocalTime has shifted it by the
            // machine's UTC offset, then divides by precision; with UNIXPrecision, a dateTime one
            // hour past that shifted epoch gives 36,000,000,000 ticks / 10,000,000 = 3600.
            return (dateTime.Ticks - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0)).Ticks) / precision;
        }

        /// <summary>
        /// Unix时间戳转换为时间
        /// </summary>
        internal static DateTime UNIXToDateTime(long param, long precision)
        {
            // Inverse of DateTimeToUNIX: multiplies the stamp by precision to get ticks and adds
            // them to the same shifted epoch, so 3600 with UNIXPrecision yields one hour past it.
            return TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddTicks(param * precision);
        }

        internal static long UNIXPrecision
        {
            // Ticks per second, since one tick is 100 nanoseconds; pass this to work in Unix
            // seconds.
            get { return TimeSpan.TicksPerSecond; }
        }

        internal static long UNIXPrecision_Ex
        {
            // Ticks per millisecond; pass this to work in Unix milliseconds.
            get { return TimeSpan.TicksPerMillisecond; }
        }
    }
}
