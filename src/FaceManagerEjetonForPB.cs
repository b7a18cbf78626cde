/*
 * Works as a client for a face-recognition device reached over HTTP on port 8090, at the address
 * given during initialization. Most device operations serialize a request to JSON and AES-encrypt
 * it as Base64. They post it, decrypt and parse the reply, and map the reply's code ("0" means
 * success) onto a MainRefMsgForPB status and message. InitPB must run first, because it fills
 * InitData, and most later calls read the device address from InitData. Identification and payment
 * poll the query endpoints every two seconds while the static QueryIng flag is true, and a
 * finished payment poll stores its code in the static AliPayCode for FaceCodeQueryPB. ClearDataPB,
 * ClearVipDataPB and FaceCodeCleanPB set QueryIng to false and empty AliPayCode, which ends any
 * loop still running at its next check.
 */
using System;
using System.Collections.Generic;
using FaceRecognition.Model;
using FaceRecognition.Model.WXFrog;
using System.Threading;
using System.Net;
using System.IO;
using System.Xml;
using AndroidXml;
using FaceRecognition.Common;
using System.Text;
using System.Security.Cryptography;
using System.Windows.Forms;
using Ionic.Zip;

namespace FaceRecognition
{
    /// <summary>
    /// ComVisible(true) exposes the class to COM, so COM clients can create it and call its public
    /// members.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class FaceManagerEjetonForPB : FaceManagerBase
    {
        /// <summary>
        /// Every AESEncrypt and AESDecrypt call uses this key text. Replies decrypt only when the
        /// device pads and hashes the same text in the same way.
        /// </summary>
        private static string key = "YOUR_AES_KEY";
        /// <summary>
        /// Static, so it is shared by all instances. QueryFaceCode sets it when a payment poll
        /// succeeds, FaceCodeQueryPB reads it, and the clear calls empty it.
        /// </summary>
        private static string _aliPayCode = string.Empty;
        /// <summary>
        /// Static loop flag that keeps both polling loops running. Because it is shared, a clear
        /// call on any instance also stops a loop started by another instance.
        /// </summary>
        private static bool _queryIng = false;

        /// <summary>
        /// Null until InitPB parses its input. Any method that reads InitData.ipAddress before then
        /// throws NullReferenceException inside its try, and the catch returns a failure message.
        /// </summary>
        private FaceInitInfoForPB _initData;
        /// <summary>
        /// Public setter, so callers can also supply settings directly instead of going through
        /// InitPB.
        /// </summary>
        public FaceInitInfoForPB InitData
        {
            get { return _initData; }
            set { _initData = value; }
        }
        public override string FaceDeviceName
        {
            get { return "Ejeton"; }
        }
        public override ModelTypeNew FaceDeviceType
        {
            get { return ModelTypeNew.Ejeton; }
        }
        /// <summary>
        /// The public setter lets outside code overwrite or clear the cached payment code as well.
        /// </summary>
        public static string AliPayCode
        {
            get { return _aliPayCode; }
            set { _aliPayCode = value; }
        }
        /// <summary>
        /// Public, so outside code can stop a running poll by setting it to false.
        /// </summary>
        public static bool QueryIng
        {
            get { return _queryIng; }
            set { _queryIng = value; }
        }

        /// <summary>
        /// 获取初始化键值
        /// </summary>
        /// <returns></returns>
        public override string GetInitKeys()
        {
            // Joins the parameter names into one comma-separated string. For example, the names a
            // and b give "a,b," and then "a,b".
            StringBuilder sb = new StringBuilder();
            try
            {
                List<string> reList = FaceInitInfoForPB.GetFrogParamName();
                foreach (string item in reList)
                {
                    sb.Append(item);
                    sb.Append(",");
                }
                // Removes only the last trailing comma. An empty name list leaves the builder
                // empty, so the result is an empty string.
                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length - 1, 1);
                }
            }
            catch (Exception ex)
            {
                // On error the text built so far is returned, so a caller may get a partial list.
                LogWriter.WriteErrLog("GetInitKeys 方法出错:", ex);
            }
            return sb.ToString();
        }
        /// <summary>
        /// 处理对外主入口
        /// </summary>
        /// <param name="initMsg"></param>
        /// <returns></returns>
        public override MainRefMsgForPB InitPB(string initMsg)
        {
            // The status starts as false and is set to true only on the success path below.
            MainRefMsgForPB refMsg = new MainRefMsgForPB();
            refMsg.status = false;
            try
            {
                //字典
                Dictionary<String, String> dict = new Dictionary<String, String>();
                Char itemSeparator = Convert.ToChar(0x02);//使用控制ASCII中的开始传输控制符
                Char keyValueSeparator = Convert.ToChar(0x03);//使用控制ASCII中的文本结束控制符
                //入参不为空处理
                if (!string.IsNullOrEmpty(initMsg))
                {
                    String[] sArray = initMsg.Split(itemSeparator);//先将入参进行拆分
                    string[] keyValue;
                    if (sArray.Length > 0)
                    {
                        foreach (var item in sArray)
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                keyValue = item.Split(keyValueSeparator);
                                // An item with no 0x03, or with more than one, splits into a count
                                // other than two and is dropped silently.
                                if (keyValue.Length == 2 && keyValue[0] != null) //拆分完后要满足两个参数
                                {
                                    // Keys are trimmed, but values are kept as given. A key that
                                    // is blank after trimming is skipped.
                                    string key = keyValue[0].Trim();
                                    string value = keyValue[1];
                                    if (!string.IsNullOrEmpty(key))
                                    {
                                        // If a key appears more than once, only its first value is
                                        // kept; later ones are ignored.
                                        if (!dict.ContainsKey(key))
                                        {
                                            dict.Add(key, SISString.TryString(value, string.Empty));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Null or empty input returns here, before InitData is touched, so any earlier
                    // settings stay in place.
                    refMsg.Msg = "入参为空";
                    return refMsg;
                }

                // InitData is replaced before any network call. Later calls therefore use the new
                // device address even when the init request below fails.
                InitData = FaceInitInfoForPB.DicToInitData(dict);

                //请求服务端，返回初始化状态
                FrogModelMain<List<FrogInitModelSub>> Data = new FrogModelMain<List<FrogInitModelSub>>();
                List<FrogInitModelSub> dataSubList = new List<FrogInitModelSub>();

                FrogInitModelSub dataSub;

                //上传终端信息
                Action UploadInfoAction = () =>
                {
                    UploadInfo(InitData.posId, InitData.lockNum, InitData.GrantUser);
                };
                UploadInfoAction.BeginInvoke(null, null);

                //保存到data中
                if (!string.IsNullOrWhiteSpace(InitData.wzf_appid))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "wzf_appid",
                        setValue = InitData.wzf_appid
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.wzf_mch_id))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "wzf_mch_id",
                        setValue = InitData.wzf_mch_id
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.wzf_sub_mch_id))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "wzf_sub_mch_id",
                        setValue = InitData.wzf_sub_mch_id
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.wzf_paternerkey))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "wzf_paternerkey",
                        setValue = InitData.wzf_paternerkey
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.wzf_wxpay_serverip))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "wzf_wxpay_serverip",
                        setValue = InitData.wzf_wxpay_serverip
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.branchNo))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "branchNo",
                        setValue = InitData.branchNo
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.branchName))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "branchName",
                        setValue = InitData.branchName
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.posId))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "posId",
                        setValue = InitData.posId
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.dbHost))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "dbHost",
                        setValue = InitData.dbHost
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.dbPort))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "dbPort",
                        setValue = InitData.dbPort
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.dbName))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "dbName",
                        setValue = InitData.dbName
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.dbUser))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "dbUser",
                        setValue = InitData.dbUser
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.dbPwd))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "dbPwd",
                        setValue = InitData.dbPwd
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.computer_name))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "computer_name",
                        setValue = InitData.computer_name
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.app_version))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "app_version",
                        setValue = InitData.app_version
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                // The siss_pay_id setting goes to the device under the id "evmetor_pay_id", not
                // under its property name.
                if (!string.IsNullOrWhiteSpace(InitData.siss_pay_id))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "evmetor_pay_id",
                        setValue = InitData.siss_pay_id
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                if (!string.IsNullOrWhiteSpace(InitData.pay_sub_appid))
                {
                    dataSub = new FrogInitModelSub
                    {
                        id = "pay_sub_appid",
                        setValue = InitData.pay_sub_appid
                    };
                    dataSubList.Add(dataSub);
                    Data.Data = dataSubList;
                }

                // Init passes 10000, 10000 to SendData, where the other device calls pass 30000,
                // 60000.
                string url = "http://" + InitData.ipAddress + ":8090/sys/init";
                LogWriter.WriteLog("初始化请求：" + $"URL:{url}", false);
                // The serialized JSON is sent as Base64 ciphertext. The reply must be Base64
                // ciphertext under the same key, or AESDecrypt throws and the catch below reports
                // the exception message.
                string encryInStr = AESEncrypt(HttpClient.SerializeObject(Data), "utf-8", key, "");
                var refStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 10000, 10000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("初始化响应：" + refStr, false);
                ServerRefModel data = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                // MsgData carries the whole parsed reply even when the code is not "0", so callers
                // can read the device's message.
                refMsg.MsgData = data;
                // Only code "0" counts as a successful init. The APK check then starts in the
                // background, using the version the device reported.
                if (data.code == "0")
                {
                    refMsg.status = true;
                    Action action = () =>
                    {
                        // Compares the device's app_version with the timelypay.apk in the startup
                        // folder, and uploads the file when the device reports a lower version.
                        UpdateAPK(Application.StartupPath + @"\timelypay.apk", data.app_version, InitData.ipAddress);
                    };
                    action.BeginInvoke(null, null);
                }
            }
            catch (Exception ex)
            {
                refMsg.Msg = "设备初始化异常，" + ex.Message;
                return refMsg;
            }
            return refMsg;
        }

        /// <summary>
        /// Posts an empty JSON object to /sys/clear.
        /// </summary>
        public override MainRefMsgForPB ClearDataPB()
        {
            MainRefMsgForPB refMsg = new MainRefMsgForPB();
            refMsg.status = false;
            try
            {
                string url = "http://" + InitData.ipAddress + ":8090/sys/clear";
                string sendData = "{}";
                string encryInStr = AESEncrypt(sendData, "utf-8", key, "");
                LogWriter.WriteLog("清理数据请求：" + $"URL:{url}，Data:{sendData}", false);
                string refStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 30000, 60000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("清理数据响应：" + refStr, false);

                ServerRefModel data = HttpClient.DeserializeObject<ServerRefModel>(refStr);

                if (data.code != "0")
                {
                    refMsg.Msg = "数据清理出错，" + data.message;
                }
                else
                {
                    refMsg.status = true;
                    refMsg.Msg = string.Empty;
                }
                // Polling state is reset after any parsed reply, success or error code. When an
                // exception is thrown first, these two lines are skipped and the state is left as
                // it was.
                QueryIng = false;
                AliPayCode = string.Empty;
                return refMsg;
            }
            catch (Exception ex)
            {
                refMsg.Msg = "清理数据异常，" + ex.Message;
                return refMsg;
            }
        }

        /// <summary>
        /// 销售明细数据上传
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="pbList"></param>
        /// <returns></returns>
        public override MainRefMsgForPB ItemCommitPB(FrogModelMainForPB Data, FrogItemListPB pbList)
        {
            MainRefMsgForPB refMsg = new MainRefMsgForPB();
            refMsg.status = false;
            try
            {
                // Overwrites Data.Data.items on the caller's object with pbList.itemList.
                // Data.Data must not be null, or the catch reports a null reference.
                Data.Data.items = pbList.itemList;
                string url = "http://" + InitData.ipAddress + ":8090/item/commit";
                // The plaintext request is logged before it is encrypted.
                LogWriter.WriteLog("销售数据请求：" + $"URL:{url}，Data:{HttpClient.SerializeObject(Data)}", false);
                string encryInStr = AESEncrypt(HttpClient.SerializeObject(Data), "utf-8", key, "");
                string refStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 30000, 60000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("销售数据响应：" + refStr, false);

                ServerRefModel data = HttpClient.DeserializeObject<ServerRefModel>(refStr);

                if (data.code != "0")
                {
                    refMsg.Msg = "发送销售数据出错，" + data.message;
                }
                else
                {
                    refMsg.status = true;
                    refMsg.Msg = string.Empty;
                }
                return refMsg;
            }
            catch (Exception ex)
            {
                refMsg.Msg = "销售数据异常，" + ex.Message;
                return refMsg;
            }
        }

        /// <summary>
        /// Sends the identify request with the given channel. On success it blocks the caller while
        /// QueryOpenId polls /vip/query.
        /// </summary>
        public override MainRefMsgForPB VipIdentifyPB(string channel = "")
        {
            MainRefMsgForPB refMsg = new MainRefMsgForPB();
            refMsg.status = false;
            try
            {
                FrogModelMain<FaceVipData> Data = new FrogModelMain<FaceVipData>();
                FaceVipData faceVip = new FaceVipData
                {
                    spay_channel = channel
                };
                Data.Data = faceVip;

                string url = "http://" + InitData.ipAddress + ":8090/vip/identify";
                string encryInStr = AESEncrypt(HttpClient.SerializeObject(Data), "utf-8", key, "");
                LogWriter.WriteLog("会员识别请求：" + $"URL:{url}，Data:{HttpClient.SerializeObject(Data)}", false);
                string refStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 30000, 60000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("会员识别响应：" + refStr, false);
                ServerRefModel data = HttpClient.DeserializeObject<ServerRefModel>(refStr);

                if (data.code != "0")
                {
                    refMsg.Msg = "获取openId出错，" + data.message;
                }
                else
                {
                    string msg = string.Empty;
                    // The flag must be true before polling, or the loop would not run at all. A
                    // clear call from another thread sets it to false and ends the loop.
                    QueryIng = true;
                    if (QueryOpenId(ref msg))
                    {
                        // UidOrFaceCode receives the subOpenId when the device sends one,
                        // otherwise the openId. When polling fails, Msg holds only what
                        // QueryOpenId wrote, which may be empty.
                        refMsg.UidOrFaceCode = msg;
                        refMsg.status = true;
                    }
                    else
                    {
                        refMsg.Msg = msg;
                    }
                }
                return refMsg;
            }
            catch (Exception ex)
            {
                refMsg.Msg = "获取openId异常，" + ex.Message;
                return refMsg;
            }
        }

        /// <summary>
        /// Makes a single query with no polling.
        /// </summary>
        public override MainRefMsgForPB VipQueryPB()
        {
            MainRefMsgForPB refMsg = new MainRefMsgForPB();
            refMsg.status = false;
            try
            {
                string url = "http://" + InitData.ipAddress + ":8090/vip/query";
                string sendData = "{}";
                string encryInStr = AESEncrypt(sendData, "utf-8", key, "");
                LogWriter.WriteLog("会员查询请求：" + $"URL:{url}，Data:{sendData}", false);
                string refStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 30000, 60000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("会员查询响应：" + refStr, false);

                ServerRefModel data = HttpClient.DeserializeObject<ServerRefModel>(refStr);

                if (data.code != "0")
                {
                    refMsg.Msg = "会员查询出错，" + data.message;
                }
                else
                {
                    refMsg.status = true;
                    // On success the openId is returned in Msg, not in UidOrFaceCode as in
                    // VipIdentifyPB and PayQueryPB.
                    refMsg.Msg = data.openId;
                }
                return refMsg;
            }
            catch (Exception ex)
            {
                refMsg.Msg = "会员查询异常，" + ex.Message;
                return refMsg;
            }
        }

        public override MainRefMsgForPB VipCommitPB(VipCommitModel CommitModel, CouponListPB pbList)
        {
            MainRefMsgForPB refMsg = new MainRefMsgForPB();
            refMsg.status = false;
            try
            {
                // Copies the coupon list onto the caller's CommitModel before it is wrapped and
                // sent.
                CommitModel.coupons = pbList.itemList;
                FrogModelMain<VipCommitModel> Data = new FrogModelMain<VipCommitModel>();
                Data.Data = CommitModel;

                string url = "http://" + InitData.ipAddress + ":8090/vip/commit";
                LogWriter.WriteLog("提交会员信息请求：" + $"URL:{url}，Data:{HttpClient.SerializeObject(Data)}", false);
                string encryInStr = AESEncrypt(HttpClient.SerializeObject(Data), "utf-8", key, "");
                string refStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 30000, 60000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("提交会员信息响应：" + refStr, false);
                ServerRefModel data = HttpClient.DeserializeObject<ServerRefModel>(refStr);

                if (data.code != "0")
                {
                    refMsg.Msg = "提交会员信息出错，" + data.message;
                }
                else
                {
                    refMsg.status = true;
                    refMsg.Msg = string.Empty;
                }
                return refMsg;
            }
            catch (Exception ex)
            {
                refMsg.Msg = "提交会员信息异常，" + ex.Message;
                return refMsg;
            }
        }

        /// <summary>
        /// Starts the background payment poll, then sends the identify request with face_enable set
        /// from PayMode.
        /// </summary>
        public override MainRefMsgForPB PayIdentityPB(int PayMode = 1, string channel = "")
        {
            MainRefMsgForPB refMsg = new MainRefMsgForPB();
            refMsg.status = false;
            try
            {
                // Set before the poll starts, so that its loop condition holds. The poll's result
                // reaches callers only through AliPayCode and FaceCodeQueryPB.
                QueryIng = true;
                var msg = string.Empty;
                // The poll runs on a thread-pool thread. Its first query goes out two seconds
                // later, so it overlaps the identify request below.
                new Action(() => {
                    QueryFaceCode(ref msg);
                }).BeginInvoke(null, null);

                FrogModelMain<FacePayData> Data = new FrogModelMain<FacePayData>();
                FacePayData facePay = new FacePayData
                {
                    face_enable = PayMode,
                    spay_channel = channel
                };
                Data.Data = facePay;

                string url = "http://" + InitData.ipAddress + ":8090/pay/identify";
                string encryInStr = AESEncrypt(HttpClient.SerializeObject(Data), "utf-8", key, "");
                LogWriter.WriteLog("人脸支付请求：" + $"URL:{url}，Data:{HttpClient.SerializeObject(Data)}", false);
                string refStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 30000, 60000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("人脸支付响应：" + refStr, false);
                ServerRefModel data = HttpClient.DeserializeObject<ServerRefModel>(refStr);

                if (data.code != "0")
                {
                    refMsg.Msg = "人脸支付出错，" + data.message;
                }
                else
                {
                    //会异步轮询付款码结果，需要返回true
                        refMsg.status = true;
                }
                return refMsg;
            }
            catch (Exception ex)
            {
                refMsg.Msg = "人脸支付异常，" + ex.Message;
                return refMsg;
            }
        }

        /// <summary>
        /// Makes a single query to /pay/query.
        /// </summary>
        public override MainRefMsgForPB PayQueryPB()
        {
            MainRefMsgForPB refMsg = new MainRefMsgForPB();
            refMsg.status = false;
            try
            {
                string url = "http://" + InitData.ipAddress + ":8090/pay/query";
                string sendData = "{}";
                string encryInStr = AESEncrypt(sendData, "utf-8", key, "");
                LogWriter.WriteLog("人脸支付查询请求：" + $"URL:{url}，Data:{sendData}", false);
                string refStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 30000, 60000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("人脸支付查询响应：" + refStr, false);

                ServerRefModel data = HttpClient.DeserializeObject<ServerRefModel>(refStr);

                if (data.code != "0")
                {
                    refMsg.Msg = "人脸支付查询出错，" + data.message;
                }
                else
                {
                    refMsg.status = true;
                    // Prefers subOpenId when it is not blank, and falls back to openId.
                    refMsg.UidOrFaceCode = string.IsNullOrWhiteSpace(data.subOpenId) ? data.openId : data.subOpenId;
                }
                return refMsg;
            }
            catch (Exception ex)
            {
                refMsg.Msg = "人脸支付查询异常，" + ex.Message;
                return refMsg;
            }
        }

        /// <summary>
        /// Static helper that InitPB calls in the background with the device's reported version and
        /// address.
        /// </summary>
        public static void UpdateAPK(string Path, string ApkVersion, string ipAddress)
        {
            LogWriter.WriteLog("apk版本检查，传入版本号：" + ApkVersion, false);
            // The first argument is the device's version, so a result below 0 means the device is
            // older. For example, "1.2.3" against a local "1.3.0" gives -1 and triggers the
            // upload. Equal or higher device versions take the else branch. GetApkVersion runs
            // outside the try, so a missing or unreadable APK throws out of this method instead of
            // being logged here.
            if (CompareVersion(ApkVersion, GetApkVersion(Path)) < 0)
            {
                LogWriter.WriteLog("升级开始...", false);
                try
                {
                    byte[] buffer = File2Bytes(Path);
                    // The upload goes to the bare address with no port. The body is the raw APK
                    // bytes, and the reply is parsed without AES decryption.
                    string url = "http://" + ipAddress + "/sys/update";
                    var refStr = HttpClient.SendDataEx(FaceRecognition.Model.ModelType.WeiXin, url, buffer, null, true, 30000, 60000);
                    ServerRefModel data = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                    LogWriter.WriteLog("升级响应：" + HttpClient.SerializeObject(data), false);
                    if (data.code != "0")
                    {
                        LogWriter.WriteLog("升级APK出错，" + data.message, false);
                    }
                }
                catch(Exception ex)
                {
                    LogWriter.WriteLog("升级APK异常，" + ex.Message, false);
                }
            }
            else
            {
                LogWriter.WriteLog("版本一致无需升级", false);
            }
        }
        #region 私有方法
        /// <summary>
        /// Wraps the single charge record in a recharges list and copies recharge_amt into
        /// real_amt.
        /// </summary>
        public override MainRefMsgForPB VipChargePB(FrogChargeInfo Data)
        {
            MainRefMsgForPB refMsg = new MainRefMsgForPB();
            refMsg.status = false;
            try
            {
                FrogModelMain<FrogVipCharge> frogData = new FrogModelMain<FrogVipCharge>();
                FrogVipCharge frogCharge = new FrogVipCharge
                {
                    real_amt = Data.recharge_amt
                };
                List<FrogChargeInfo> list = new List<FrogChargeInfo>
                {
                    Data
                };
                frogCharge.recharges = list;
                frogData.Data = frogCharge;

                string url = "http://" + InitData.ipAddress + ":8090/vip/recharge";
                LogWriter.WriteLog(url, false);
                LogWriter.WriteLog("会员充值请求：" + $"URL:{url}，Data:{HttpClient.SerializeObject(frogData)}", false);
                string encryInStr = AESEncrypt(HttpClient.SerializeObject(frogData), "utf-8", key, "");
                string refStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 30000, 60000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("会员充值响应：" + refStr, false);
                ServerRefModel data = HttpClient.DeserializeObject<ServerRefModel>(refStr);

                if (data.code != "0")
                {
                    refMsg.Msg = "发送数据出错，" + data.message;
                }
                else
                {
                    refMsg.status = true;
                    refMsg.Msg = string.Empty;
                }
                return refMsg;
            }
            catch (Exception ex)
            {
                refMsg.Msg = "会员充值异常，" + ex.Message;
                return refMsg;
            }
        }

        /// <summary>
        /// AES加密算法
        /// </summary>
        /// <param name="toEncrypt"></param>
        /// <param name="charset"></param>
        /// <param name="key"></param>
        /// <param name="vector"></param>
        /// <returns></returns>
        private static string AESEncrypt(string toEncrypt, string charset, string key, string vector)
        {
            // Pads the key text with spaces to 32 characters, encodes it, and keeps the first 32
            // bytes. The AES-256 key is the SHA-256 hash of those bytes. For example, a
            // 5-character ASCII key becomes 5 bytes plus 27 spaces before hashing. Longer text, or
            // text with multibyte characters, is cut to its first 32 encoded bytes.
            Encoding encoding = Encoding.GetEncoding(charset);
            byte[] bKey = new byte[32];
            Array.Copy(encoding.GetBytes(key.PadRight(bKey.Length, ' ')), bKey, bKey.Length);
            SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();
            bKey = sha256.ComputeHash(bKey);

            byte[] bVector = new byte[16];
            // A null or empty vector gives an IV of 16 zero bytes. Every call in this class passes
            // an empty vector.
            if (vector == null || vector.Length == 0)
            {
                Array.Clear(bVector, 0, 16);
            }
            else
            {
                // A non-empty vector is space-padded to 16 characters, and the first 16 encoded
                // bytes become the IV.
                Array.Copy(encoding.GetBytes(vector.PadRight(bVector.Length, ' ')), bVector, bVector.Length);
            }

            byte[] returnBytes = null;
            AesCryptoServiceProvider provider = new AesCryptoServiceProvider();
            // Uses CBC with PKCS7 padding. AESDecrypt must use the same charset, key and vector to
            // reverse it.
            provider.Mode = CipherMode.CBC;
            provider.Padding = PaddingMode.PKCS7;
            ICryptoTransform tran = provider.CreateEncryptor(bKey, bVector);
            var returnBytesBuffer = Encoding.GetEncoding(charset).GetBytes(toEncrypt);
            returnBytes=  tran.TransformFinalBlock(returnBytesBuffer, 0, returnBytesBuffer.Length);
            // Returns Base64 text, which is what SendData posts as the request body.
            return Convert.ToBase64String(returnBytes);
        }

        /// <summary>
        /// 将Base64编码的AES密文进行解密。
        /// </summary>
        /// <param name="txt">待解密的字符串。</param>
        /// <param name="charset">加密前的编码格式。</param>
        /// <param name="key">加密密钥。</param>
        /// <param name="vector">加密初始化向量。</param>
        /// <returns>解密后的字符串。</returns>
        private static string AESDecrypt(string txt, string charset, string key, string vector)
        {
            // Derives the key and IV exactly as AESEncrypt does, so the two round-trip.
            Encoding encoding = Encoding.GetEncoding(charset);
            byte[] bKey = new byte[32];
            Array.Copy(encoding.GetBytes(key.PadRight(bKey.Length, ' ')), bKey, bKey.Length);
            SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();
            bKey = sha256.ComputeHash(bKey);

            byte[] bVector = new byte[16];
            if (vector == null || vector.Length == 0)
            {
                Array.Clear(bVector, 0, 16);
            }
            else
            {
                Array.Copy(encoding.GetBytes(vector.PadRight(bVector.Length, ' ')), bVector, bVector.Length);
            }

            // Throws FormatException if the reply is not Base64, for example a plain-text error
            // body.
            byte[] intxt = Convert.FromBase64String(txt);
            AesCryptoServiceProvider provider = new AesCryptoServiceProvider();
            provider.Mode = CipherMode.CBC;
            provider.Padding = PaddingMode.PKCS7;
            ICryptoTransform dTran = provider.CreateDecryptor(bKey, bVector);
            // A wrong key or corrupted ciphertext fails the PKCS7 padding check and throws
            // CryptographicException. Callers catch it and report it as a failure.
            byte[] outArray = dTran.TransformFinalBlock(intxt, 0, intxt.Length);
            var outstr = encoding.GetString(outArray);
            // Trailing NUL characters are removed before the decrypted text is returned.
            return outstr.TrimEnd('\0');
        }

        /// <summary>
        /// Sends the lock number, user, POS id, product and a timestamp as URL-encoded query
        /// parameters in a GET request. The response is read but not used, and every failure is
        /// swallowed.
        /// </summary>
        private static void UploadInfo(string posId, string lockNum, string User)
        {
            try
            {
                string Product = "慧眼识人";//产品名称
                string regNo = lockNum;//授权锁号
                string regMan = User;//代理商名称,客户名称
                if (string.IsNullOrEmpty(regMan))
                {
                    // An empty user name is replaced with a fixed value, so the request never
                    // sends an empty username.
                    regMan = "测试";//客户名称为空给它赋一值避免线上问题
                }
                string newSerialNum = posId;
                string version = "收银windows";
                // The timestamp is local time with milliseconds.
                string operdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                string url = $"http://online.vendor.example/api/online4/index?no={WebUtility.UrlEncode(regNo)}&username={WebUtility.UrlEncode(regMan)}&posno={WebUtility.UrlEncode(newSerialNum)}&product={WebUtility.UrlEncode(Product)}&version={WebUtility.UrlEncode(version)}&operdate={WebUtility.UrlEncode(operdate)}";
                string jsonStr = GetHttpResponse(url);
            }
            catch { }
        }

        /// <summary>
        /// Makes a plain GET and reads the whole body as UTF-8. An HTTP error status makes
        /// GetResponse throw WebException, which UploadInfo swallows.
        /// </summary>
        private static string GetHttpResponse(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

            request.Method = "GET";
            request.ContentType = "text/html;charset=UTF-8";

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream stream_Response = response.GetResponseStream();  //获得相应流
            StreamReader sr = new StreamReader(stream_Response, Encoding.GetEncoding("utf-8"));
            string regJsonStr = sr.ReadToEnd();
            sr.Close();
            stream_Response.Close();
            return regJsonStr;
        }

        /// <summary>
        /// A missing file gives an empty array rather than an exception. Otherwise the buffer is
        /// sized to the file length and filled by one Read call.
        /// </summary>
        private static byte[] File2Bytes(string path)
        {
            if (!File.Exists(path))
            {
                return new byte[0];
            }
            FileInfo fi = new FileInfo(path);
            byte[] buff = new byte[fi.Length];

            FileStream fs = fi.OpenRead();
            fs.Read(buff, 0, Convert.ToInt32(fs.Length));
            fs.Close();
            return buff;
        }

        /// <summary>
        /// Falls back to this version when no versionName attribute is found.
        /// </summary>
        private static string GetApkVersion(string path)
        {
            string ver = "1.0.0";
            string fileName = "AndroidManifest.xml";

            // Extracts AndroidManifest.xml from the APK into a file of the same name in the
            // current working directory. The file is deleted on both return paths below.
            using (ZipFile zip = ZipFile.Read(path))
            {
                using (Stream stream = zip[fileName].OpenReader())
                {
                    using (FileStream fs = File.Create(fileName, (int)stream.Length))
                    {
                        stream.CopyTo(fs);
                    }
                }
            }


            byte[] manifestData = File.ReadAllBytes(fileName);

            if (manifestData.Length == 0)
            {
                // An empty manifest throws here, and UpdateAPK does not catch it because
                // GetApkVersion is called outside its try.
                throw new IOException("Empty file");
            }

            // The manifest inside an APK is binary XML, so AndroidXmlReader is used instead of a
            // plain XmlReader.
            using (var input = new MemoryStream(manifestData))
            using (var reader = new AndroidXmlReader(input))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // Scans every attribute of every element and returns the first
                        // android:versionName found, which is normally on the manifest root.
                        for (int i = 0; i < reader.AttributeCount; i += 1)
                        {
                            reader.MoveToAttribute(i);
                            if (reader.Name == "android:versionName")
                            {
                                File.Delete(fileName);
                                LogWriter.WriteLog("apk版本号：" + reader.Value, false);
                                return reader.Value;
                            }
                        }
                        // Moves the reader back to the element node before the next Read
                        // continues.
                        reader.MoveToElement();
                    }
                }
            }
            File.Delete(fileName);
            return ver;
        }

        /// <summary>
        /// Compares dot-separated numeric parts from left to right, returning 1, -1 or 0. For
        /// example, "1.2.0" against "1.2" returns 1 at the third part, "1.2" against "1.2.0"
        /// returns -1, and "1.2" against "1.2" returns 0.
        /// </summary>
        private static int CompareVersion(string ver1, string ver2)
        {
            string[] ver1Array = ver1.Split('.');
            string[] ver2Array = ver2.Split('.');
            for (int i = 0; i < ver1Array.Length; i++)
            {
                if (i >= ver2Array.Length) return 1; //如果1的长度大于2的长度并且前面都比过了 那么肯定1大
                int ver1Int = 0;
                int ver2Int = 0;
                // If either part at this position is not an integer, the result is -1. For
                // example, "1.a" against "1.0" returns -1, which makes UpdateAPK upload.
                if (!int.TryParse(ver1Array[i], out ver1Int) || !int.TryParse(ver2Array[i], out ver2Int)) return -1;
                if (ver1Int > ver2Int) return 1;
                if (ver1Int < ver2Int) return -1;
            }
            return ver1Array.Length < ver2Array.Length ? -1 : 0;
        }

        /// <summary>
        /// Posts to /sys/clear/vip and resets polling state after any parsed reply.
        /// </summary>
        public override MainRefMsgForPB ClearVipDataPB()
        {
            MainRefMsgForPB refMsg = new MainRefMsgForPB();
            refMsg.status = false;
            try
            {
                string url = "http://" + InitData.ipAddress + ":8090/sys/clear/vip";
                string sendData = "{}";
                string encryInStr = AESEncrypt(sendData, "utf-8", key, "");

                LogWriter.WriteLog("清会员请求：" + $"URL:{url}，Data:{sendData}", false);
                string refStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 30000, 60000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("清会员响应：" + refStr, false);

                ServerRefModel data = HttpClient.DeserializeObject<ServerRefModel>(refStr);

                if (data.code != "0")
                {
                    refMsg.Msg = "清会员出错，" + data.message;
                }
                else
                {
                    refMsg.status = true;
                    refMsg.Msg = string.Empty;
                }
                QueryIng = false;
                AliPayCode = string.Empty;
                return refMsg;
            }
            catch (Exception ex)
            {
                refMsg.Msg = "清会员异常，" + ex.Message;
                return refMsg;
            }
        }

        /// <summary>
        /// Posts to /sys/clear/list. Unlike the other clear calls, it leaves QueryIng and
        /// AliPayCode as they are.
        /// </summary>
        public override MainRefMsgForPB ClearListDataPB()
        {
            MainRefMsgForPB refMsg = new MainRefMsgForPB();
            refMsg.status = false;
            try
            {
                string url = "http://" + InitData.ipAddress + ":8090/sys/clear/list";
                string sendData = "{}";
                string encryInStr = AESEncrypt(sendData, "utf-8", key, "");

                LogWriter.WriteLog("清明细请求：" + $"URL:{url}，Data:{sendData}", false);
                string refStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 30000, 60000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("清明细响应：" + refStr, false);

                ServerRefModel data = HttpClient.DeserializeObject<ServerRefModel>(refStr);

                if (data.code != "0")
                {
                    refMsg.Msg = "清明细出错，" + data.message;
                }
                else
                {
                    refMsg.status = true;
                    refMsg.Msg = string.Empty;
                }
                return refMsg;
            }
            catch (Exception ex)
            {
                refMsg.Msg = "清明细异常，" + ex.Message;
                return refMsg;
            }
        }

        /// <summary>
        /// Posts to /sys/face/disable once and does not touch the polling state.
        /// </summary>
        public override MainRefMsgForPB FaceDisablePB()
        {
            MainRefMsgForPB refMsg = new MainRefMsgForPB();
            refMsg.status = false;
            try
            {
                string url = "http://" + InitData.ipAddress + ":8090/sys/face/disable";
                string sendData = "{}";
                string encryInStr = AESEncrypt(sendData, "utf-8", key, "");
                LogWriter.WriteLog("刷脸按钮置灰请求：" + $"URL:{url}，Data:{sendData}", false);
                string refStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 30000, 60000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("刷脸按钮置灰响应：" + refStr, false);

                ServerRefModel data = HttpClient.DeserializeObject<ServerRefModel>(refStr);

                if (data.code != "0")
                {
                    refMsg.Msg = "刷脸按钮置灰出错，" + data.message;
                }
                else
                {
                    refMsg.status = true;
                    refMsg.Msg = string.Empty;
                }
                return refMsg;
            }
            catch (Exception ex)
            {
                refMsg.Msg = "刷脸按钮置灰异常，" + ex.Message;
                return refMsg;
            }
        }
        /// <summary>
        /// Polls /vip/query until it gets code "0", gets an unexpected code, hits its limits, or
        /// QueryIng turns false. It runs on the caller's thread from VipIdentifyPB.
        /// </summary>
        private bool QueryOpenId(ref string Msg)
        {
            try
            {
                string resultStr = string.Empty;
                string encryInStr = string.Empty;
                ServerRefModel data = new ServerRefModel();
                int errIndex = 0;
                int queryTimes = 0;
                while (QueryIng)
                {
                    try
                    {
                        queryTimes++;
                        // Gives up at the 61st round. Each round sleeps 2 s before its request, so
                        // 60 rounds take at least 120 s of sleep plus request time.
                        if (queryTimes > 60)
                        {
                            LogWriter.WriteLog("QueryOpenId轮询超时(60s)", false);
                            return false;
                        }
                        // The sleep comes first, so even the first query goes out two seconds
                        // after polling starts.
                        Thread.Sleep(2000);
                        string url = "http://" + InitData.ipAddress + ":8090/vip/query";
                        string sendData = "{}";
                        encryInStr = AESEncrypt(sendData, "utf-8", key, "");
                        LogWriter.WriteLog("QueryOpenId请求:" + $"{url}，Data:{sendData}", false);
                        resultStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 30000, 60000);
                        resultStr = AESDecrypt(resultStr, "utf-8", key, "");
                        LogWriter.WriteLog("QueryOpenId响应：" + resultStr, false);

                        data = HttpClient.DeserializeObject<ServerRefModel>(resultStr);
                        // Code "0" means the member was identified and ends the loop. Code "1"
                        // means still waiting and continues. Any other code is treated as
                        // cancelled or failed.
                        if (data.code == "0")
                        {
                            break;
                        }
                        else if (data.code != "1")
                        {
                            //取消或者异常
                            LogWriter.WriteLog("手动取消或识别异常", false);
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error count is never reset, so the fourth failed round overall ends
                        // polling, even with successes in between. Each failed round also uses up
                        // one of the 60 rounds.
                        errIndex++;
                        if (errIndex < 4)
                        {
                            LogWriter.WriteLog("OpenId轮询失败：" + errIndex.ToString() + "次", false);
                        }
                        else
                        {
                            LogWriter.WriteErrLog("QueryOpenId异常#1，", ex);
                            return false;
                        }
                    }
                }
                // When QueryIng is cleared, the loop exits here, and the result depends on the
                // last reply parsed.
                if (data.code == "0")
                {
                    // Msg is written only on success or by the outer catch. On a timeout, cancel
                    // code or repeated errors, the caller's Msg is left unchanged.
                    Msg = string.IsNullOrWhiteSpace(data.subOpenId) ? data.openId : data.subOpenId;
                }
                return data.code == "0";

            }
            catch (Exception ex)
            {
                LogWriter.WriteErrLog("QueryOpenId异常#2，", ex);
                Msg = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Runs the same polling loop as QueryOpenId against /pay/query, on a background thread
        /// started by PayIdentityPB.
        /// </summary>
        private bool QueryFaceCode(ref string Msg)
        {
            try
            {
                string resultStr = string.Empty;
                string encryInStr = string.Empty;
                ServerRefModel data = new ServerRefModel();
                int errIndex = 0;
                int queryTimes = 0;
                while (QueryIng)
                {
                    try
                    {
                        queryTimes++;
                        // Uses the same limit: 60 rounds with a 2 s sleep before each request.
                        if (queryTimes > 60)
                        {
                            LogWriter.WriteLog("QueryFaceCode轮询超时(60s)", false);
                            return false;
                        }
                        Thread.Sleep(2000);
                        string url = "http://" + InitData.ipAddress + ":8090/pay/query";
                        string sendData = "{}";
                        encryInStr = AESEncrypt(sendData, "utf-8", key, "");
                        LogWriter.WriteLog("QueryFaceCode请求:" + $"{url}，Data:{sendData}", false);
                        resultStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 30000, 60000);
                        resultStr = AESDecrypt(resultStr, "utf-8", key, "");
                        LogWriter.WriteLog("QueryFaceCode响应：" + resultStr, false);

                        data = HttpClient.DeserializeObject<ServerRefModel>(resultStr);
                        if (data.code == "0")
                        {
                            break;
                        }
                        else if (data.code != "1")
                        {
                            //取消或者异常
                            LogWriter.WriteLog("手动取消或识别异常", false);
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The fourth failed round overall stops polling, as in QueryOpenId.
                        errIndex++;
                        if (errIndex < 4)
                        {
                            LogWriter.WriteLog("FaceCode轮询失败：" + errIndex.ToString() + "次", false);
                        }
                        else
                        {
                            LogWriter.WriteErrLog("QueryFaceCode异常#1，", ex);
                            return false;
                        }
                    }
                }
                if (data.code == "0")
                {
                    // The payment code is stored in the shared static field, not in Msg, so
                    // FaceCodeQueryPB can return it later.
                    _aliPayCode = data.face_code;
                }
                return data.code == "0";
            }
            catch (Exception ex)
            {
                LogWriter.WriteErrLog("QueryFaceCode异常#2，", ex);
                Msg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Posts to /sys/face/clean, then resets the polling state. A running payment poll stops at
        /// its next loop check, and FaceCodeQueryPB stops returning the old code.
        /// </summary>
        public override MainRefMsgForPB FaceCodeCleanPB()
        {
            MainRefMsgForPB refMsg = new MainRefMsgForPB();
            refMsg.status = false;
            try
            {
                string url = "http://" + InitData.ipAddress + ":8090/sys/face/clean";
                string sendData = "{}";
                string encryInStr = AESEncrypt(sendData, "utf-8", key, "");
                LogWriter.WriteLog("重置付款码请求：" + $"URL:{url}，Data:{sendData}", false);
                string refStr = HttpClient.SendData(FaceRecognition.Model.ModelType.WeiXin, url, encryInStr, null, true, 30000, 60000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("重置付款码响应：" + refStr, false);

                ServerRefModel data = HttpClient.DeserializeObject<ServerRefModel>(refStr);

                if (data.code != "0")
                {
                    refMsg.Msg = "重置付款码出错，" + data.message;
                }
                else
                {
                    refMsg.status = true;
                    refMsg.Msg = string.Empty;
                }
                QueryIng = false;
                AliPayCode = string.Empty;
                return refMsg;
            }
            catch (Exception ex)
            {
                refMsg.Msg = "重置付款码异常，" + ex.Message;
                return refMsg;
            }
        }

        /// <summary>
        /// Makes no device call and simply returns the cached code. The status is always true, so
        /// an empty UidOrFaceCode means no code has arrived yet or it was cleared.
        /// </summary>
        public override MainRefMsgForPB FaceCodeQueryPB()
        {
            MainRefMsgForPB refMsg = new MainRefMsgForPB();
            refMsg.UidOrFaceCode = _aliPayCode;
            refMsg.status = true;
            return refMsg;
        }
        #endregion
    }
}
