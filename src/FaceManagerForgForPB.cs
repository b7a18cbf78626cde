/*
 * Drives a face-payment device over HTTP for a host caller through the FaceManagerBase overrides.
 * InitPB parses a delimited parameter string into InitData, sends the non-blank settings to the
 * device's /sys/init endpoint, and starts two background jobs: one reports usage to a remote
 * service, and one pushes a newer APK when the device reports an older version. Each other device
 * method follows the same steps. It builds a JSON body (or "{}"), AES-encrypts it with the static
 * key, posts it to a path on port 8090 of InitData.ipAddress, decrypts the reply, and maps its
 * code field to a MainRefMsgForPB, where "0" alone means success. InitData is the state every call
 * reads, so InitPB must succeed before any other device method can reach the device. None of these
 * methods throws to the caller: each catches the error and reports it in Msg with status left
 * false.
 */
using FaceRecognition.Common;
using FaceRecognition.Model;
using FaceRecognition.Model.WXFrog;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace FaceRecognition
{
    /// <summary>
    /// Marked visible to COM so a COM client can create the class and call its public members
    /// through interop.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class FaceManagerForgForPB : FaceManagerBase
    {
        /// <summary>
        /// Parsed initialization parameters. They stay null until InitPB reaches DicToInitData, and
        /// every device call reads ipAddress from here.
        /// </summary>
        private FaceInitInfoForPB _initData = null;
        public FaceInitInfoForPB InitData
        {
            get { return _initData; }
            set { _initData = value; }
        }

        /// <summary>
        /// Fixed identifier that the base class exposes for this device kind.
        /// </summary>
        public override string FaceDeviceName
        {
            get
            {
                return "WXFrog";
            }
        }

        public override ModelTypeNew FaceDeviceType
        {
            get
            {
                return ModelTypeNew.WXFrog;
            }
        }

        /// <summary>
        /// Joins the parameter names from FaceInitInfoForPB.GetFrogParamName into one
        /// comma-separated string. For example, ["posId","dbHost"] gives "posId,dbHost", and an
        /// empty list gives "". If the lookup throws, the error is logged and whatever was appended
        /// so far is returned, which is usually "".
        /// </summary>
        public override string GetServerSettingKeys()
        {
            StringBuilder sbKeys = new StringBuilder();
            try
            {
                List<string> keys = FaceInitInfoForPB.GetFrogParamName();
                foreach (string key in keys)
                {
                    sbKeys.Append(key);
                    sbKeys.Append(",");
                }
                // Drops the trailing comma that the loop always leaves after the last name. The
                // length guard keeps Remove from running at -1 on an empty list.
                if (sbKeys.Length > 0)
                {
                    sbKeys.Remove(sbKeys.Length - 1, 1);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteErrLog("GetFrogParamName 方法出错:", ex);
            }
            return sbKeys.ToString();
        }

        /// <summary>
        /// Parses initMsg, stores the result in InitData, and sends every non-blank setting to the
        /// device. status becomes true only when the device replies with code "0", and MsgData
        /// carries the parsed reply whether it succeeded or not. A failed init leaves Msg unset
        /// unless an exception occurred, so callers must read MsgData for the device's message.
        /// </summary>
        public override MainRefMsgForPB InitPB(string initMsg)
        {
            MainRefMsgForPB result = new MainRefMsgForPB();
            result.status = false;
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // 0x02 separates the entries and 0x03 separates a key from its value. For example,
                // "posId\x03P01\x02dbPort\x03 1433" yields {posId: P01, dbPort: value of
                // SISString.TryString(" 1433")}.
                char firChar = (char)0x02;
                char secChar = (char)0x03;
                if (!string.IsNullOrEmpty(initMsg))
                {
                    string[] firArr = initMsg.Split(firChar);
                    if (firArr.Length > 0)
                    {
                        foreach (string oneInit in firArr)
                        {
                            if (!string.IsNullOrEmpty(oneInit))
                            {
                                string[] secArr = oneInit.Split(secChar);
                                // An entry with no 0x03, or with more than one, is dropped
                                // silently, so a value can never contain the 0x03 character.
                                if (secArr.Length == 2)
                                {
                                    string key = secArr[0].Trim();
                                    // Keys are trimmed and blank keys are skipped. When a key
                                    // repeats, the first entry wins and later duplicates are
                                    // ignored.
                                    if (!string.IsNullOrEmpty(key) && (!dic.ContainsKey(key)))
                                    {
                                        dic.Add(key, SISString.TryString(secArr[1]));
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Null or empty input returns at once with status false and leaves InitData as
                    // it was.
                    result.Msg = "入参为空";
                    return result;
                }

                // Replaces InitData before any network call, so later methods use the new address
                // even if the init request below fails.
                InitData = FaceInitInfoForPB.DicToInitData(dic);

                FrogModelMain<List<FrogInitModelSub>> data = new FrogModelMain<List<FrogInitModelSub>>();
                List<FrogInitModelSub> lstInit = new List<FrogInitModelSub>();
                FrogInitModelSub fims;

                // The usage report runs on a thread-pool thread through delegate BeginInvoke.
                // InitPB neither waits for it nor sees its errors, which UploadInfo swallows in
                // any case. The lambda reads InitData when it runs, not when it is queued.
                Action action = new Action(() =>
                {
                    UploadInfo(InitData.posId, InitData.lockNum, InitData.GrantUser);
                });
                action.BeginInvoke(null, null);

                // Each non-blank field becomes one id/setValue pair, in the fixed order below.
                // data.Data is set to the same list each time, so it is assigned only if at least
                // one field is present.
                if (!string.IsNullOrWhiteSpace(InitData.wzf_appid))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "wzf_appid";
                    fims.setValue = InitData.wzf_appid;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.wzf_mch_id))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "wzf_mch_id";
                    fims.setValue = InitData.wzf_mch_id;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.wzf_sub_mch_id))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "wzf_sub_mch_id";
                    fims.setValue = InitData.wzf_sub_mch_id;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.wzf_paternerkey))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "wzf_paternerkey";
                    fims.setValue = InitData.wzf_paternerkey;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.wzf_wxpay_serverip))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "wzf_wxpay_serverip";
                    fims.setValue = InitData.wzf_wxpay_serverip;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.branchNo))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "branchNo";
                    fims.setValue = InitData.branchNo;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.branchName))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "branchName";
                    fims.setValue = InitData.branchName;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.posId))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "posId";
                    fims.setValue = InitData.posId;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.dbHost))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "dbHost";
                    fims.setValue = InitData.dbHost;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.dbPort))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "dbPort";
                    fims.setValue = InitData.dbPort;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.dbName))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "dbName";
                    fims.setValue = InitData.dbName;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.dbUser))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "dbUser";
                    fims.setValue = InitData.dbUser;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.dbPwd))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "dbPwd";
                    fims.setValue = InitData.dbPwd;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.computer_name))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "computer_name";
                    fims.setValue = InitData.computer_name;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.app_version))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "app_version";
                    fims.setValue = InitData.app_version;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                // The device-side id is evmetor_pay_id, while the value comes from the siss_pay_id
                // property. Both names must stay as they are to match the device and
                // FaceInitInfoForPB.
                if (!string.IsNullOrWhiteSpace(InitData.siss_pay_id))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "evmetor_pay_id";
                    fims.setValue = InitData.siss_pay_id;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }
                if (!string.IsNullOrWhiteSpace(InitData.pay_sub_appid))
                {
                    fims = new FrogInitModelSub();
                    fims.id = "pay_sub_appid";
                    fims.setValue = InitData.pay_sub_appid;
                    lstInit.Add(fims);
                    data.Data = lstInit;
                }

                // Only the URL is logged for init. The plain body, which includes the db*
                // settings, is not written to the log.
                string URL = "http://" + InitData.ipAddress + ":8090/sys/init";
                string sendData = HttpClient.SerializeObject(data);
                LogWriter.WriteLog("初始化请求：URL:" + URL);
                string sendDataTmp = AESEncrypt(sendData, "utf-8", key, "");
                // The two numeric arguments are 100 * 100 = 10,000 here, against 30 * 1000 and 60
                // * 1000 in the other device calls.
                string refStr = HttpClient.SendData(ModelType.WeiXin, URL, sendDataTmp, null, true, 100 * 100, 100 * 100);
                // The reply must be Base64 AES ciphertext. Plain or empty text makes AESDecrypt
                // throw, and the catch below turns that into Msg.
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("初始化响应：" + refStr);
                ServerRefModel refData = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                result.MsgData = refData;
                // The APK check runs only after a successful init. It uses the app_version that
                // the device just reported and runs in the background, so status does not depend
                // on whether the upgrade succeeds.
                if (refData.code == "0")
                {
                    result.status = true;
                    Action updateAction = new Action(() =>
                    {
                        // The APK is expected next to the executable as timelypay.apk. If it is
                        // missing, GetApkVersion throws inside the background delegate, not here.
                        UpdateAPK(Application.StartupPath + "\\timelypay.apk", refData.app_version, InitData.ipAddress);
                    });
                    updateAction.BeginInvoke(null, null);
                }
                return result;
            }
            catch (Exception ex)
            {
                // Also catches the NullReferenceException raised when refData is null or a
                // required field is missing.
                result.Msg = "设备初始化异常，" + ex.Message;
                return result;
            }
        }

        /// <summary>
        /// Asks the device to clear its data. The body is the empty JSON object "{}", encrypted
        /// like any other body. On success Msg is set to empty. On a non-zero code the device's
        /// message is appended to a fixed prefix.
        /// </summary>
        public override MainRefMsgForPB ClearDataPB()
        {
            MainRefMsgForPB result = new MainRefMsgForPB();
            result.status = false;
            try
            {
                string URL = "http://" + InitData.ipAddress + ":8090/sys/clear";
                // An empty body is still sent encrypted: "{}" is 2 bytes, which PKCS7 pads to one
                // 16-byte block and Base64 turns into 24 characters.
                string sendData = "{}";
                LogWriter.WriteLog("清理数据请求：URL:" + URL + "，Data:" + sendData);
                sendData = AESEncrypt(sendData, "utf-8", key, "");
                string refStr = HttpClient.SendData(ModelType.WeiXin, URL, sendData, null, true, 30 * 1000, 60 * 1000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("清理数据响应：" + refStr);
                ServerRefModel refData = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                // Any code other than the string "0", including null, counts as failure. A null
                // refData throws here and is reported through the catch.
                if (refData.code != "0")
                {
                    result.Msg = "数据清理出错，" + refData.message;
                    return result;
                }
                result.status = true;
                result.Msg = string.Empty;
                return result;
            }
            catch (Exception ex)
            {
                result.Msg = "清理数据异常，" + ex.Message;
                return result;
            }
        }

        /// <summary>
        /// Sends sale line items. pbList.itemList is written into Data.Data.items, which changes
        /// the caller's Data object before sending. Data.Data must not be null, or the assignment
        /// throws and is reported in Msg.
        /// </summary>
        public override MainRefMsgForPB ItemCommitPB(FrogModelMainForPB Data, FrogItemListPB pbList)
        {
            MainRefMsgForPB result = new MainRefMsgForPB();
            result.status = false;
            try
            {
                Data.Data.items = pbList.itemList;
                string URL = "http://" + InitData.ipAddress + ":8090/item/commit";
                //要提交的数据
                LogWriter.WriteLog("销售数据请求：URL:" + URL + "，Data:" + HttpClient.SerializeObject(Data));
                // Data is serialized twice, once for the log and once for sending. Both runs see
                // the same object, so the log shows exactly what is encrypted.
                string sendData = AESEncrypt(HttpClient.SerializeObject(Data), "utf-8", key, "");

                string refStr = HttpClient.SendData(ModelType.WeiXin, URL, sendData, null, true, 30 * 1000, 60 * 1000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("销售数据响应：" + refStr);
                ServerRefModel refData = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                if (refData.code != "0")
                {
                    result.Msg = "发送销售数据出错，" + refData.message;
                    return result;
                }
                result.status = true;
                result.Msg = string.Empty;
                return result;
            }
            catch (Exception ex)
            {
                result.Msg = "销售数据异常，" + ex.Message;
                return result;
            }
        }

        /// <summary>
        /// Starts member identification on the device, with channel passed as spay_channel ("" when
        /// omitted). Success only confirms the request, and no identity comes back. VipQueryPB
        /// fetches the result.
        /// </summary>
        public override MainRefMsgForPB VipIdentifyPB(string channel = "")
        {
            MainRefMsgForPB result = new MainRefMsgForPB();
            result.status = false;
            try
            {
                FrogModelMain<FaceVipData> Data = new FrogModelMain<FaceVipData>();
                FaceVipData faceVip = new FaceVipData();
                faceVip.spay_channel = channel;
                Data.Data = faceVip;
                string URL = "http://" + InitData.ipAddress + ":8090/vip/identify";
                //发送数据
                string sendData = AESEncrypt(HttpClient.SerializeObject(Data), "utf-8", key, "");
                LogWriter.WriteLog("会员识别请求：URL:" + URL + "，Data:" + HttpClient.SerializeObject(Data));
                string refStr = HttpClient.SendData(ModelType.WeiXin, URL, sendData, null, true, 30 * 1000, 60 * 1000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("会员识别响应：" + refStr);
                ServerRefModel refData = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                if (refData.code != "0")
                {
                    result.Msg = "获取openId出错，" + refData.message;
                    return result;
                }

                result.status = true;
                result.Msg = string.Empty;
                return result;
            }
            catch (Exception ex)
            {
                result.Msg = "获取openId异常，" + ex.Message;
                return result;
            }
        }

        /// <summary>
        /// Reads the result of member identification. On success Msg holds the device's openId, not
        /// an empty string. Because Msg carries data on success and error text on failure, callers
        /// must check status before they use it.
        /// </summary>
        public override MainRefMsgForPB VipQueryPB()
        {
            MainRefMsgForPB result = new MainRefMsgForPB();
            result.status = false;
            try
            {
                string URL = "http://" + InitData.ipAddress + ":8090/vip/query";
                //发送数据
                string sendData = "{}";
                LogWriter.WriteLog("会员查询请求：URL:" + URL + "，Data:" + sendData);
                sendData = AESEncrypt(sendData, "utf-8", key, "");
                string refStr = HttpClient.SendData(ModelType.WeiXin, URL, sendData, null, true, 30 * 1000, 60 * 1000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("会员查询响应：" + refStr);
                ServerRefModel refData = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                if (refData.code != "0")
                {
                    result.Msg = "会员查询出错，" + refData.message;
                    return result;
                }
                result.status = true;
                //返回微信支付openId
                result.Msg = refData.openId;
                return result;
            }
            catch (Exception ex)
            {
                result.Msg = "会员查询异常，" + ex.Message;
                return result;
            }
        }

        /// <summary>
        /// Commits member information. pbList.itemList is assigned to CommitModel.coupons, which
        /// changes the caller's model, and the model is then wrapped in a FrogModelMain envelope.
        /// </summary>
        public override MainRefMsgForPB VipCommitPB(VipCommitModel CommitModel, CouponListPB pbList)
        {

            MainRefMsgForPB result = new MainRefMsgForPB();
            result.status = false;
            try
            {
                CommitModel.coupons = pbList.itemList;
                FrogModelMain<VipCommitModel> Data = new FrogModelMain<VipCommitModel>();
                Data.Data = CommitModel;
                string URL = "http://" + InitData.ipAddress + ":8090/vip/commit";
                //正式提交数据
                //发送数据
                LogWriter.WriteLog("提交会员信息请求：URL:" + URL + "，Data:" + HttpClient.SerializeObject(Data));
                string sendData = AESEncrypt(HttpClient.SerializeObject(Data), "utf-8", key, "");
                string refStr = HttpClient.SendData(ModelType.WeiXin, URL, sendData, null, true, 30 * 1000, 60 * 1000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("提交会员信息响应：" + refStr);
                ServerRefModel refData = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                if (refData.code != "0")
                {
                    result.Msg = "提交会员信息出错，" + refData.message;
                    return result;
                }
                result.status = true;
                result.Msg = string.Empty;
                return result;
            }
            catch (Exception ex)
            {
                result.Msg = "提交会员信息异常，" + ex.Message;
                return result;
            }
        }

        /// <summary>
        /// Starts a face payment. PayMode goes to face_enable (default 1) and channel goes to
        /// spay_channel. Success only means the device accepted the request, and PayQueryPB reads
        /// the payer identity.
        /// </summary>
        public override MainRefMsgForPB PayIdentityPB(int PayMode = 1, string channel = "")
        {
            MainRefMsgForPB result = new MainRefMsgForPB();
            result.status = false;
            try
            {
                FrogModelMain<FacePayData> Data = new FrogModelMain<FacePayData>();
                FacePayData FacePaydata = new FacePayData();
                FacePaydata.face_enable = PayMode;
                FacePaydata.spay_channel = channel;
                Data.Data = FacePaydata;


                string URL = "http://" + InitData.ipAddress + ":8090/pay/identify";
                //发送数据
                string sendData = AESEncrypt(HttpClient.SerializeObject(Data), "utf-8", key, "");
                LogWriter.WriteLog("人脸支付请求：URL:" + URL + "，Data:" + HttpClient.SerializeObject(Data));
                string refStr = HttpClient.SendData(ModelType.WeiXin, URL, sendData, null, true, 30 * 1000, 60 * 1000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("人脸支付响应：" + refStr);
                ServerRefModel refData = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                if (refData.code != "0")
                {
                    result.Msg = "人脸支付出错，" + refData.message;
                    return result;
                }
                result.status = true;
                result.Msg = string.Empty;
                return result;
            }
            catch (Exception ex)
            {
                result.Msg = "人脸支付异常，" + ex.Message;
                return result;
            }
        }

        /// <summary>
        /// Reads the face-payment result. On success the payer identity goes in UidOrFaceCode, and
        /// Msg is left at its default.
        /// </summary>
        public override MainRefMsgForPB PayQueryPB()
        {
            MainRefMsgForPB result = new MainRefMsgForPB();
            result.status = false;
            try
            {
                string URL = "http://" + InitData.ipAddress + ":8090/pay/query";
                //发送数据
                string sendData = "{}";
                LogWriter.WriteLog("人脸支付查询请求：URL:" + URL + "，Data:" + sendData);
                sendData = AESEncrypt(sendData, "utf-8", key, "");
                string refStr = HttpClient.SendData(ModelType.WeiXin, URL, sendData, null, true, 30 * 1000, 60 * 1000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("人脸支付查询响应：" + refStr);
                ServerRefModel refData = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                if (refData.code != "0")
                {
                    result.Msg = "人脸支付查询出错，" + refData.message;
                    return result;
                }
                result.status = true;
                // Prefers subOpenId and falls back to openId when subOpenId is null, empty or
                // whitespace. For example, subOpenId "" and openId "o1" give "o1".
                result.UidOrFaceCode = string.IsNullOrWhiteSpace(refData.subOpenId) ? refData.openId : refData.subOpenId;
                return result;
            }
            catch (Exception ex)
            {
                result.Msg = "人脸支付查询异常，" + ex.Message;
                return result;
            }
        }

        #region AES加解密方法
        /// <summary>
        /// Shared text key for every AESEncrypt and AESDecrypt call in the class. The device must
        /// derive the same AES key from it, so changing it breaks every device call.
        /// </summary>
        static string key = "YOUR_AES_KEY";
        /// <summary>
        /// AES加密方法
        /// </summary>
        /// <param name="toEncrypt">要加密的原始字符串</param>
        /// <param name="charset">加密编码方式（ "GBK","GB2312","UTF-8"）</param>
        /// <param name="key">密钥</param>
        /// <param name="vector">向量</param>
        /// <returns>加密后的字符串</returns>
        private static string AESEncrypt(string toEncrypt, string charset, string key, string vector)
        {
            Encoding _encoding = Encoding.GetEncoding(charset);
            byte[] _Key = new byte[32];
            // PadRight counts characters, and UTF-8 uses at least one byte per character, so the
            // encoded array always has 32 or more bytes to copy. Key bytes beyond 32 are ignored.
            Array.Copy(_encoding.GetBytes(key.PadRight(_Key.Length)), _Key, _Key.Length);
            var sha256 = new System.Security.Cryptography.SHA256CryptoServiceProvider();
            _Key = sha256.ComputeHash(_Key);

            byte[] _Vector = new byte[16];

            // A null or empty vector leaves the IV as the freshly allocated 16 zero bytes. Any
            // other vector is padded with spaces to 16 characters and cut to its first 16 encoded
            // bytes.
            if (vector == null || vector.Length == 0)
                Array.Clear(_Vector, 0, 16);
            else
                Array.Copy(_encoding.GetBytes(vector.PadRight(_Vector.Length)), _Vector, _Vector.Length);

            byte[] result = null;

            System.Security.Cryptography.AesCryptoServiceProvider aesProvider = new System.Security.Cryptography.AesCryptoServiceProvider();
            aesProvider.Mode = System.Security.Cryptography.CipherMode.CBC;
            aesProvider.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            System.Security.Cryptography.ICryptoTransform cryptoTransform = aesProvider.CreateEncryptor(_Key, _Vector);
            // The plaintext is encoded with the same charset as the key, so both ends must agree
            // on it as well.
            byte[] valueByteArray = System.Text.Encoding.GetEncoding(charset).GetBytes(toEncrypt);
            result = cryptoTransform.TransformFinalBlock(valueByteArray, 0, valueByteArray.Length);
            return Convert.ToBase64String(result);
        }
        /// <summary>
        /// AES解密方法
        /// </summary>
        /// <param name="txt">要解密的原始字符串</param>
        /// <param name="charset">加密编码方式（ "GBK","GB2312","UTF-8"）</param>
        /// <param name="key">密钥</param>
        /// <param name="vector">向量</param>
        /// <returns>解密后的字符串</returns>
        private static string AESDecrypt(string txt, string charset, string key, string vector)
        {
            Encoding _encoding = Encoding.GetEncoding(charset);
            byte[] _Key = new byte[32];
            Array.Copy(_encoding.GetBytes(key.PadRight(_Key.Length)), _Key, _Key.Length);
            var sha256 = new System.Security.Cryptography.SHA256CryptoServiceProvider();
            _Key = sha256.ComputeHash(_Key);


            byte[] _Vector = new byte[16];

            if (vector == null || vector.Length == 0)
                Array.Clear(_Vector, 0, 16);
            else
                Array.Copy(_encoding.GetBytes(vector.PadRight(_Vector.Length)), _Vector, _Vector.Length);

            byte[] valueByteArray = Convert.FromBase64String(txt);

            System.Security.Cryptography.AesCryptoServiceProvider aesProvider = new System.Security.Cryptography.AesCryptoServiceProvider();
            aesProvider.Mode = System.Security.Cryptography.CipherMode.CBC;
            aesProvider.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            System.Security.Cryptography.ICryptoTransform cryptoTransform = aesProvider.CreateDecryptor(_Key, _Vector);

            byte[] value = cryptoTransform.TransformFinalBlock(valueByteArray, 0, valueByteArray.Length);
            // Trailing NUL characters are removed after decoding, so the JSON parser never sees
            // them.
            return _encoding.GetString(value).TrimEnd('\0');
        }
        #endregion

        /// <summary>
        /// Reports usage with a GET request. The lock number, user, posId, two fixed labels and a
        /// local timestamp are each URL-encoded into the query string, and a blank user is replaced
        /// by a fixed default name. Every exception is swallowed, so a failed report has no effect
        /// on InitPB.
        /// </summary>
        private static void UploadInfo(string posId, string lockNum, string User)
        {
            try
            {
                string product = "慧眼识人";
                string no = lockNum;
                string username = User;
                if (string.IsNullOrEmpty(username))
                {
                    username = "测试";
                }
                string posno = posId;
                string version = "思迅windows";
                string operdate, webAddress;
                // Local time to milliseconds. WebUtility.UrlEncode later turns the space into '+'
                // and the colons into %3A.
                operdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                webAddress = string.Format("http://online.example/api/online4/index?no={0}&username={1}&posno={2}&product={3}&version={4}&operdate={5}",
                    WebUtility.UrlEncode(no), WebUtility.UrlEncode(username), WebUtility.UrlEncode(posno), WebUtility.UrlEncode(product), WebUtility.UrlEncode(version), WebUtility.UrlEncode(operdate));
                GetHttpResponse(webAddress);
            }
            catch { }
        }

        /// <summary>
        /// Sends a synchronous GET and reads the whole body as UTF-8. A non-success HTTP status
        /// makes GetResponse throw WebException, which UploadInfo swallows.
        /// </summary>
        private static string GetHttpResponse(string url)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.Method = "GET";
            httpWebRequest.ContentType = "text/html;charset=UTF-8";
            HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            System.IO.Stream responseStream = httpWebResponse.GetResponseStream();
            System.IO.StreamReader streamReader = new System.IO.StreamReader(responseStream, Encoding.GetEncoding("utf-8"));
            string content = streamReader.ReadToEnd();/*读取网站内容*/ streamReader.Close(); responseStream.Close();
            return content;
        }

        #region 更新APK
        /// <summary>
        /// 文件转byte[]
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static byte[] File2Bytes(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                return new byte[] { };
            }
            System.IO.FileInfo fi = new System.IO.FileInfo(path);
            byte[] buff = new byte[fi.Length];
            System.IO.FileStream fs = fi.OpenRead();
            fs.Read(buff, 0, Convert.ToInt32(fs.Length));
            fs.Close();
            return buff;
        }

        /// <summary>
        /// 获取apk版本
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static string GetApkVersion(string path)
        {
            string fileName = "AndroidManifest.xml";
            using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(path))
            {
                using (System.IO.Stream fs = zip[fileName].OpenReader())
                {
                    using (System.IO.FileStream f = System.IO.File.Create(fileName, (int)fs.Length))
                    {
                        fs.CopyTo(f);
                    }
                }
            }
            byte[] buf = System.IO.File.ReadAllBytes(fileName);
            // An empty manifest raises IOException before parsing, and the temporary file is left
            // in place.
            if (buf.Length == 0)
            {
                throw new System.IO.IOException("Empty file");
            }
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(buf))
            {
                AndroidXml.AndroidXmlReader reader = new AndroidXml.AndroidXmlReader(ms);
                while (reader.Read())
                {
                    XmlNodeType nType = reader.NodeType;
                    if (nType == XmlNodeType.Element)
                    {
                        for (int i = 0; i < reader.AttributeCount; i++)
                        {
                            // Attributes are scanned by index on each element. The name is
                            // compared with its prefix, so only "android:versionName" matches.
                            reader.MoveToAttribute(i);
                            if (reader.Name == "android:versionName")
                            {
                                System.IO.File.Delete(fileName);
                                LogWriter.WriteLog("apk版本号：" + reader.Value);
                                return reader.Value;
                            }
                        }
                        // Moves the reader back from the attribute to its element so the next Read
                        // continues through the document.
                        reader.MoveToElement();
                    }

                }
            }
            System.IO.File.Delete(fileName);
            return "1.0.0";
        }

        /// <summary>
        /// 返回值 0:version1=version2 1:version1>version2  -1：version1<version2
        /// </summary>
        /// <param name="ver1"></param>
        /// <param name="ver2"></param>
        /// <returns></returns>
        private static int CompareVersion(string ver1, string ver2)
        {
            string[] ver1Arr = ver1.Split('.');
            string[] ver2Arr = ver2.Split('.');
            for (int i = 0; i < ver1Arr.Length; i++)
            {
                if (i >= ver2Arr.Length)
                {
                    return 1;
                }
                int v1 = 0;
                int v2 = 0;
                // The || short-circuits, so ver2's segment is parsed only when ver1's parses. Any
                // segment that does not parse returns -1 straight away, so "1.a" vs "1.0" and ""
                // vs "1" both give -1.
                if (!int.TryParse(ver1Arr[i], out v1) || !int.TryParse(ver2Arr[i], out v2))
                {
                    return -1;
                }
                if (v1 > v2)
                {
                    return 1;
                }
                else if (v1 < v2)
                {
                    return -1;
                }

            }
            // Reached only when every segment of ver1 matched, so it is equal unless ver2 has
            // extra segments.
            return ver1Arr.Length < ver2Arr.Length ? -1 : 0;
        }

        /// <summary>
        /// Uploads the local APK when the device's version ranks below it. For example, device
        /// "1.0.3" against APK "1.0.5" gives -1 and starts the upload, while equal versions only
        /// log. GetApkVersion and CompareVersion run before the try block, so a missing APK or a
        /// null ApkVersion throws out of this method. The outcome is only logged and never reported
        /// to a caller.
        /// </summary>
        public static void UpdateAPK(string Path, string ApkVersion, string ipAddress)
        {
            LogWriter.WriteLog("apk版本检查，传入版本号：" + ApkVersion);

            if (CompareVersion(ApkVersion, GetApkVersion(Path)) < 0)
            {
                LogWriter.WriteLog("升级开始...");
                try
                {
                    byte[] bytes = File2Bytes(Path);
                    // This request has no port in its URL and no AES step. Raw file bytes go
                    // through SendDataEx, and the reply is parsed as plain JSON without
                    // decryption.
                    string URL = "http://" + ipAddress + "/sys/update";
                    string refStr = HttpClient.SendDataEx(ModelType.WeiXin, URL, bytes, null, true, 30 * 1000, 60 * 1000);
                    ServerRefModel refData = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                    LogWriter.WriteLog("升级响应：" + HttpClient.SerializeObject(refData));
                    if (refData.code != "0")
                    {
                        LogWriter.WriteLog("升级APK出错，" + refData.message);
                    }
                }
                catch (Exception e)
                {
                    LogWriter.WriteLog("升级APK异常，" + e.Message);

                }
            }
            else
            {
                LogWriter.WriteLog("版本一致无需升级");
            }
        }

        #endregion

        /// <summary>
        /// Recharges a member. The single FrogChargeInfo is wrapped in a one-item recharges list,
        /// and its recharge_amt is copied to real_amt. Success returns an empty Msg, and a non-zero
        /// code returns the device's message after the prefix.
        /// </summary>
        public override MainRefMsgForPB VipChargePB(FrogChargeInfo Data)
        {
            MainRefMsgForPB result = new MainRefMsgForPB();
            result.status = false;
            try
            {
                FrogModelMain<FrogVipCharge> frogData = new FrogModelMain<FrogVipCharge>();
                FrogVipCharge frogCharge = new FrogVipCharge();
                frogCharge.real_amt = Data.recharge_amt;
                List<FrogChargeInfo> lfc = new List<FrogChargeInfo>();
                lfc.Add(Data);
                frogCharge.recharges = lfc;
                frogData.Data = frogCharge;

                string URL = "http://" + InitData.ipAddress + ":8090/vip/recharge";
                LogWriter.WriteLog(URL);
                //发送数据
                LogWriter.WriteLog("会员充值请求：URL:" + URL + "，Data:" + HttpClient.SerializeObject(frogData));
                string sendData = AESEncrypt(HttpClient.SerializeObject(frogData), "utf-8", key, "");
                string refStr = HttpClient.SendData(ModelType.WeiXin, URL, sendData, null, true, 30 * 1000, 60 * 1000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("会员充值响应：" + refStr);
                ServerRefModel refData = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                if (refData.code != "0")
                {
                    result.Msg = "发送数据出错，" + refData.message;
                    return result;
                }
                result.status = true;
                result.Msg = string.Empty;
                return result;
            }
            catch (Exception ex)
            {
                result.Msg = "会员充值异常，" + ex.Message;
                return result;
            }
        }

        /// <summary>
        /// Asks the device to clear member data with an empty encrypted "{}" body, using the same
        /// status and message handling as ClearDataPB.
        /// </summary>
        public override MainRefMsgForPB ClearVipDataPB()
        {
            MainRefMsgForPB result = new MainRefMsgForPB();
            result.status = false;
            try
            {
                string URL = "http://" + InitData.ipAddress + ":8090/sys/clear/vip";
                string sendData = "{}";
                LogWriter.WriteLog("清会员请求：URL:" + URL + "，Data:" + sendData);
                sendData = AESEncrypt(sendData, "utf-8", key, "");
                string refStr = HttpClient.SendData(ModelType.WeiXin, URL, sendData, null, true, 30 * 1000, 60 * 1000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("清会员响应：" + refStr);
                ServerRefModel refData = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                if (refData.code != "0")
                {
                    result.Msg = "清会员出错，" + refData.message;
                    return result;
                }
                result.status = true;
                result.Msg = string.Empty;
                return result;
            }
            catch (Exception ex)
            {
                result.Msg = "清会员异常，" + ex.Message;
                return result;
            }
        }
        /// <summary>
        /// Asks the device to clear its line-item list with an empty encrypted "{}" body. On
        /// success Msg is empty, and on a non-zero code it carries the device's message.
        /// </summary>
        public override MainRefMsgForPB ClearListDataPB()
        {
            MainRefMsgForPB result = new MainRefMsgForPB();
            result.status = false;
            try
            {
                string URL = "http://" + InitData.ipAddress + ":8090/sys/clear/list";
                string sendData = "{}";
                LogWriter.WriteLog("清明细请求：URL:" + URL + "，Data:" + sendData);
                sendData = AESEncrypt(sendData, "utf-8", key, "");
                string refStr = HttpClient.SendData(ModelType.WeiXin, URL, sendData, null, true, 30 * 1000, 60 * 1000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("清明细响应：" + refStr);
                ServerRefModel refData = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                if (refData.code != "0")
                {
                    result.Msg = "清明细出错，" + refData.message;
                    return result;
                }
                result.status = true;
                result.Msg = string.Empty;
                return result;
            }
            catch (Exception ex)
            {
                result.Msg = "清明细异常，" + ex.Message;
                return result;
            }
        }

        /// <summary>
        /// Asks the device to disable its face-scan button with an empty encrypted "{}" body. Only
        /// status and Msg are set on the result.
        /// </summary>
        public override MainRefMsgForPB FaceDisablePB()
        {
            MainRefMsgForPB result = new MainRefMsgForPB();
            result.status = false;
            try
            {
                string URL = "http://" + InitData.ipAddress + ":8090/sys/face/disable";
                string sendData = "{}";
                LogWriter.WriteLog("刷脸按钮置灰请求：URL:" + URL + "，Data:" + sendData);
                sendData = AESEncrypt(sendData, "utf-8", key, "");
                string refStr = HttpClient.SendData(ModelType.WeiXin, URL, sendData, null, true, 30 * 1000, 60 * 1000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("刷脸按钮置灰响应：" + refStr);
                ServerRefModel refData = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                if (refData.code != "0")
                {
                    result.Msg = "刷脸按钮置灰出错，" + refData.message;
                    return result;
                }
                result.status = true;
                result.Msg = string.Empty;
                return result;
            }
            catch (Exception ex)
            {
                result.Msg = "刷脸按钮置灰异常，" + ex.Message;
                return result;
            }
        }

        /// <summary>
        /// Asks the device to reset its payment code with an empty encrypted "{}" body, using the
        /// same request and reply handling as the other no-argument calls.
        /// </summary>
        public override MainRefMsgForPB FaceCodeCleanPB()
        {
            MainRefMsgForPB result = new MainRefMsgForPB();
            result.status = false;
            try
            {
                string URL = "http://" + InitData.ipAddress + ":8090/sys/face/clean";
                string sendData = "{}";
                LogWriter.WriteLog("重置付款码请求：URL:" + URL + "，Data:" + sendData);
                sendData = AESEncrypt(sendData, "utf-8", key, "");
                string refStr = HttpClient.SendData(ModelType.WeiXin, URL, sendData, null, true, 30 * 1000, 60 * 1000);
                refStr = AESDecrypt(refStr, "utf-8", key, "");
                LogWriter.WriteLog("重置付款码响应：" + refStr);
                ServerRefModel refData = HttpClient.DeserializeObject<ServerRefModel>(refStr);
                if (refData.code != "0")
                {
                    result.Msg = "重置付款码出错，" + refData.message;
                    return result;
                }
                result.status = true;
                result.Msg = string.Empty;
                return result;
            }
            catch (Exception ex)
            {
                result.Msg = "重置付款码异常，" + ex.Message;
                return result;
            }
        }

    }
}
