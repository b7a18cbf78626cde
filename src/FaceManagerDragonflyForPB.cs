/*
 * Drives a serial-port face device through AliTinyAPI by wrapping each command in an envelope with
 * target "ix", a method name and a JSON data string. Each command is then either queued on a
 * background delegate or sent while the call waits for the reply. InitPB has to run first: it
 * parses the init string into InitData, starts a background info upload, registers qtMsgCallback
 * and clears the device. Payment takes two steps: PayIdentityPB only queues the request, and
 * qtMsgCallback later stores the pay code in the static AliPayCode and the buyer id in _aliUid,
 * which PayQueryPB, FaceCodeQueryPB and AliUid read back. Static helpers read the version from an
 * apk's manifest, compare it with a client version and push the apk to the device when the client
 * compares lower.
 */
using FaceRecognition.Common;
using FaceRecognition.Model;
using FaceRecognition.Model.WXFrog;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace FaceRecognition
{
    /// <summary>
    /// 支持COM口通讯的设备管理(蜻蜓)
    /// </summary>
    [ComVisible(true)]
    public class FaceManagerDragonflyForPB : FaceManagerBase
    {
        /// <summary>
        /// Shared by every instance because the backing field is static. qtMsgCallback fills it
        /// from a successful pay reply, FaceCodeQueryPB returns it, and ClearDataPB, ClearVipDataPB
        /// and FaceCodeCleanPB reset it to empty.
        /// </summary>
        public static string AliPayCode
        {
            get { return _aliPayCode; }
            set { _aliPayCode = value; }
        }

        /// <summary>
        /// InitPB fills this from the parsed init string; the background UploadInfo call reads
        /// posId, lockNum and GrantUser from it.
        /// </summary>
        private FaceInitInfoForPB _initData;
        public FaceInitInfoForPB InitData
        {
            get { return _initData; }
            set { _initData = value; }
        }

        public override string FaceDeviceName
        {
            get { return "AliDragonfly"; }
        }

        public override ModelTypeNew FaceDeviceType
        {
            get { return ModelTypeNew.AliDragonfly; }
        }

        /// <summary>
        /// The getter reads once: it hands back the stored buyer id and empties it, so a second
        /// read returns an empty string until qtMsgCallback stores a new id. PayQueryPB reads the
        /// field directly and does not clear it.
        /// </summary>
        public string AliUid
        {
            get
            {
                string uid = _aliUid;
                _aliUid = string.Empty;
                return uid;
            }
            set { _aliUid = value; }
        }
        private string _aliUid = string.Empty;

        /// <summary>
        /// 支付宝返回的支付授权码
        /// </summary>
        private static string _aliPayCode = string.Empty;

        /// <summary>
        /// 获取初始化数据
        /// </summary>
        /// <returns></returns>
        public override string GetInitKeys()
        {
            // Joins the parameter names into one comma-separated string, so [a, b, c] gives
            // "a,b,c". The trailing comma is removed only when something was appended, so an empty
            // list yields an empty string. On an exception the error is logged and whatever was
            // built so far is returned.
            StringBuilder sbNames = new StringBuilder();
            try
            {
                List<string> nameList = FaceInitInfoForPB.GetDragonflyParamName();
                foreach (var name in nameList)
                {
                    sbNames.Append(name);
                    sbNames.Append(",");
                }
                if (sbNames.Length > 0)
                {
                    sbNames.Remove(sbNames.Length - 1, 1);
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteErrLog("GetInitKeys 方法出错:", e);
            }
            return sbNames.ToString();
        }

        /// <summary>
        /// 终端初始化
        /// </summary>
        /// <param name="initMsg"></param>
        /// <returns></returns>
        public override MainRefMsgForPB InitPB(string initMsg)
        {
            // status stays false unless every step below completes. A null or empty initMsg
            // returns early with a message and leaves InitData, the callback and the device
            // untouched.
            MainRefMsgForPB re = new MainRefMsgForPB();
            re.status = false;
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // Records are separated by char 2, and each record splits on char 3 into key and
                // value. For example "posId" + (char)3 + "P01" + (char)2 + "lockNum" + (char)3 +
                // "L9" yields {posId: P01, lockNum: L9}.
                char row = (char)2;
                char col = (char)3;
                if (!string.IsNullOrEmpty(initMsg))
                {
                    string[] rowArr = initMsg.Split(row);
                    if (rowArr.Length > 0)
                    {
                        foreach (string temp in rowArr)
                        {
                            if (!string.IsNullOrEmpty(temp))
                            {
                                string[] colArr = temp.Split(col);
                                // Records that do not split into exactly two parts are skipped,
                                // and so are blank keys. Keys are trimmed, and a repeated key
                                // keeps its first value because later ones fail the ContainsKey
                                // test.
                                if (colArr.Length == 2 && colArr[0] != null)
                                {
                                    string key = colArr[0].Trim();
                                    if (!string.IsNullOrEmpty(key) && !dic.ContainsKey(key))
                                    {
                                        dic.Add(key, SISString.TryString(colArr[1], ""));
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    re.Msg = "入参为空";
                    return re;
                }


                // InitData has to be assigned before the upload is queued, because the lambda
                // reads the property when it runs on the background thread, not when it is
                // created.
                this.InitData = FaceInitInfoForPB.DicToInitData(dic);
                Action act = () =>
                {
                    UploadInfo(InitData.posId, InitData.lockNum, InitData.GrantUser);
                };
                // BeginInvoke runs the upload on a thread-pool thread, so init does not wait for
                // the network; UploadInfo swallows its own errors, so none of them reach this
                // method.
                act.BeginInvoke(null, null);

                // The delegate is stored in the static field before it is registered, so a
                // reference to it stays held for as long as the device may call it. Replies to
                // queued commands such as pay/identify arrive in qtMsgCallback.
                AliTinyAPI.pCbDragonfly = qtMsgCallback;      //委托赋值
                AliTinyAPI.SetDragonflyCallback(AliTinyAPI.pCbDragonfly);
                // Init ends by sending sys/clear and emptying AliPayCode. ClearDataPB reports its
                // own errors through a return value that is ignored here, so init still returns
                // success.
                ClearDataPB();

                re.status = true;
            }
            catch (Exception ex)
            {
                re.Msg = "设备初始化异常，" + ex.Message;
            }

            return re;
        }

        /// <summary>
        /// 清理数据
        /// </summary>
        public override MainRefMsgForPB ClearDataPB()
        {
            // Only the pay code is reset here; _aliUid keeps any buyer id already stored.
            MainRefMsgForPB re = new MainRefMsgForPB() { status = false };
            try
            {
                // Every command below uses this envelope: target "ix", content.method naming the
                // device action, and content.Data holding a JSON string, here an empty object.
                DragonflyModelMain<string> paraModel = new DragonflyModelMain<string>();
                paraModel.target = "ix";
                ContentData<string> cDataModel = new ContentData<string>();
                cDataModel.Data = "{}";
                cDataModel.method = "sys/clear";
                paraModel.content = cDataModel;

                string _sendData = HttpClient.SerializeObject(paraModel);
                LogWriter.WriteLog("清理数据请求:" + _sendData);

                Action act = () =>
                {
                    AliTinyAPI.AsyncSend2Com((int)EnumAliTinyCmd.TINY_APP, _sendData);
                };
                // The send is queued on a thread-pool thread and the method returns status true at
                // once. Success therefore only means the request was serialized and queued; an
                // outcome inside AsyncSend2Com is not reported back to the caller.
                act.BeginInvoke(null, null);

                AliPayCode = string.Empty;
                re.status = true;
                re.Msg = string.Empty;
                return re;
            }
            catch (Exception ex)
            {
                re.Msg = "清理数据异常，" + ex.Message;
                return re;
            }
        }

        /// <summary>
        /// 提交销售数据
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="pbList"></param>
        public override MainRefMsgForPB ItemCommitPB(FrogModelMainForPB Data, FrogItemListPB pbList)
        {
            // A null Data, pbList or itemList throws inside the try and comes back as status false
            // with the exception message.
            MainRefMsgForPB re = new MainRefMsgForPB() { status = false };
            try
            {
                // Only the last ten items are kept. With 13 items, diffNum is 10 - 13 = -3, so the
                // first three are removed from the front. The caller's pbList.itemList is edited
                // in place, and lists of ten or fewer pass through unchanged.
                if (pbList.itemList.Count >= 1)
                {
                    int diffNum = 10 - pbList.itemList.Count;
                    if (diffNum < 0)
                    {
                        int DelNum = Math.Abs(diffNum);
                        for (int i = 0; i < DelNum; i++)
                        {
                            pbList.itemList.RemoveAt(0);
                        }
                    }
                }
                // The trimmed list replaces Data.Data.items, and only Data.Data (not the outer
                // wrapper) is serialized into content.Data.
                Data.Data.items = pbList.itemList;
                DragonflyModelMain<string> paraModel = new DragonflyModelMain<string>();
                paraModel.target = "ix";
                ContentData<string> cDataModel = new ContentData<string>();
                cDataModel.Data = HttpClient.SerializeObject(Data.Data);
                cDataModel.method = "item/commit";
                paraModel.content = cDataModel;

                string _sendData = HttpClient.SerializeObject(paraModel);
                LogWriter.WriteLog("销售数据请求:" + _sendData);

                Action act = () =>
                {
                    AliTinyAPI.AsyncSend2Com((int)EnumAliTinyCmd.TINY_APP, _sendData);
                };
                act.BeginInvoke(null, null);

                re.status = true;
                re.Msg = string.Empty;
                return re;
            }
            catch (Exception ex)
            {
                re.Msg = "销售数据异常，" + ex.Message;
                return re;
            }
        }

        /// <summary>
        /// 识别会员
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public override MainRefMsgForPB VipIdentifyPB(string channel = "")
        {
            MainRefMsgForPB re = new MainRefMsgForPB() { status = false };
            try
            {
                DragonflyModelMain<string> paraModel = new DragonflyModelMain<string>();
                paraModel.target = "ix";
                ContentData<string> cDataModel = new ContentData<string>();
                cDataModel.Data = "{}";
                cDataModel.method = "vip/identify";
                paraModel.content = cDataModel;

                string _sendData = HttpClient.SerializeObject(paraModel);
                LogWriter.WriteLog("会员识别请求:" + _sendData);

                StringBuilder _result_info = new StringBuilder(2048);
                // Unlike the queued commands, this call blocks until Send2comAndRead returns; the
                // 2048 passed matches the capacity of the StringBuilder created just above. A
                // non-zero return counts as failure, and the code plus any buffer text go into
                // Msg.
                int ret = AliTinyAPI.Send2comAndRead((int)EnumAliTinyCmd.TINY_APP, _sendData, _result_info, 2048, 21 * 1000);
                LogWriter.WriteLog("会员识别响应:" + ret.ToString() + "，" + _result_info.ToString());
                if (ret != 0)
                {
                    re.Msg = "会员识别出错，" + ret.ToString() + "，" + _result_info.ToString();
                }
                else
                {
                    var refModel = HttpClient.DeserializeObject<DragonflyRefModel>(_result_info.ToString());
                    // Success needs both a non-null content.data and content.status "0"; any other
                    // reply is reported as a user cancel or empty data. A reply without content
                    // throws and is reported through the catch. A null phoneNo becomes an empty
                    // string, while buyerId is passed through as it is.
                    if (refModel.content.data != null && refModel.content.status == "0")
                    {
                        re.status = true;
                        re.UidOrFaceCode = refModel.content.data.buyerId;
                        re.phoneNo = string.IsNullOrEmpty(refModel.content.data.phoneNo) ? string.Empty : refModel.content.data.phoneNo;
                    }
                    else
                    {
                        re.status = false;
                        re.Msg = "用户手动取消或data为空";
                    }
                }

                return re;
            }
            catch (Exception ex)
            {
                re.Msg = "会员识别异常，" + ex.Message;
                return re;
            }

        }

        /// <summary>
        /// 提交会员信息
        /// </summary>
        /// <param name="CommitModel"></param>
        /// <param name="pbList"></param>
        public override MainRefMsgForPB VipCommitPB(VipCommitModel CommitModel, CouponListPB pbList)
        {
            MainRefMsgForPB re = new MainRefMsgForPB() { status = false };
            try
            {
                // The coupon list is assigned onto CommitModel.coupons before serialization, so
                // the caller's model object is changed as well.
                CommitModel.coupons = pbList.itemList;
                DragonflyModelMain<string> paraModel = new DragonflyModelMain<string>();
                paraModel.target = "ix";
                ContentData<string> cDataModel = new ContentData<string>();
                cDataModel.Data = HttpClient.SerializeObject(CommitModel);
                cDataModel.method = "vip/commit";
                paraModel.content = cDataModel;

                string _sendData = HttpClient.SerializeObject(paraModel);
                LogWriter.WriteLog("提交会员信息请求:" + _sendData);

                Action act = () =>
                {
                    AliTinyAPI.AsyncSend2Com((int)EnumAliTinyCmd.TINY_APP, _sendData);
                };
                act.BeginInvoke(null, null);

                re.status = true;
                re.Msg = string.Empty;
                return re;
            }
            catch (Exception ex)
            {
                re.Msg = "提交会员信息异常，" + ex.Message;
                return re;
            }
        }

        /// <summary>
        /// 识别支付
        /// </summary>
        /// <param name="PayMode"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public override MainRefMsgForPB PayIdentityPB(int PayMode = 1, string channel = "")
        {
            // Only starts the payment: status true with an empty UidOrFaceCode means the request
            // was queued. The pay code and buyer id arrive later through qtMsgCallback, so callers
            // poll PayQueryPB or FaceCodeQueryPB afterwards.
            MainRefMsgForPB re = new MainRefMsgForPB() { status = false };
            try
            {
                DragonflyModelMain<string> paraModel = new DragonflyModelMain<string>();
                paraModel.target = "ix";
                ContentData<string> cDataModel = new ContentData<string>();
                cDataModel.Data = "{}";
                cDataModel.method = "pay/identify";
                paraModel.content = cDataModel;

                string _sendData = HttpClient.SerializeObject(paraModel);
                LogWriter.WriteLog("人脸支付请求:" + _sendData);

                Action act = () =>
                {
                    AliTinyAPI.AsyncSend2Com((int)EnumAliTinyCmd.TINY_APP, _sendData);
                };
                act.BeginInvoke(null, null);

                re.status = true;
                re.UidOrFaceCode = string.Empty;
                re.Msg = string.Empty;
                return re;
            }
            catch (Exception ex)
            {
                re.Msg = "人脸支付异常，" + ex.Message;
                return re;
            }
        }

        /// <summary>
        /// 人脸支付结果查询
        /// </summary>
        public override MainRefMsgForPB PayQueryPB()
        {
            MainRefMsgForPB re = new MainRefMsgForPB() { status = false };
            try
            {
                // Reads _aliUid directly instead of through the AliUid property, so the id is not
                // consumed. Repeated queries return it until FaceCodeCleanPB empties it, the
                // property getter is read, or a new pay reply overwrites it.
                if (!string.IsNullOrEmpty(_aliUid))
                {
                    re.status = true;
                    re.UidOrFaceCode = _aliUid;
                }
                else
                {
                    re.Msg = "UID为空，请检查支付是否成功";
                }
                return re;
            }
            catch (Exception ex)
            {
                re.Msg = "人脸支付查询异常，" + ex.Message;
                return re;
            }
        }

        #region 版本升级
        /// <summary>
        /// 蜻蜓 apk版本升级操作
        /// </summary>
        /// <param name="Path">路径</param>
        /// <param name="ApkVersion">客户端版本号</param>
        public static void UpdateAPK(string Path, string ApkVersion, string ipAddress)
        {
            // Upgrades only when CompareVersion returns a negative value: the client version is
            // lower than the apk's, or a part fails to parse. Client "1.2" against apk "1.2.1"
            // gives -1 and triggers the upload, while "1.3" against "1.2.9" gives 1 and is
            // skipped. GetApkVersion runs outside the try, so an apk that cannot be read throws to
            // the caller instead of being logged.
            LogWriter.WriteLog("apk版本检查，传入版本号：" + ApkVersion);
            // 判断客户端版本号和路径下的apk文件版本号
            if (CompareVersion(ApkVersion, GetApkVersion(Path)) < 0)
            {
                LogWriter.WriteLog("apk升级开始...");
                try
                {
                    // The whole apk is sent as the request body to the update path on the given
                    // host. A reply whose code is not "0" is logged with its message, and nothing
                    // is retried.
                    byte[] bytes = File2Bytes(Path);
                    //升级apk的url
                    string Url = @"http://" + ipAddress + "/sys/update";
                    ServerRefModel re = HttpClient.DeserializeObject<ServerRefModel>(HttpClient.SendDataEx(ModelType.WeiXin, Url, bytes, null, true, 30 * 1000, 60 * 1000));
                    if (re.code != "0")
                    {
                        LogWriter.WriteLog("升级APK出错，" + re.message);
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog("升级APK异常，" + ex.Message);
                }
            }
            else
            {
                LogWriter.WriteLog("版本一致无需升级");
            }
        }

        /// <summary>
        /// 进账充值（v 2.0.0以上版本使用，以切换）
        /// </summary>
        /// <param name="Data"></param>
        public override MainRefMsgForPB VipChargePB(FrogChargeInfo Data)
        {
            MainRefMsgForPB re = new MainRefMsgForPB() { status = false };
            try
            {
                DragonflyModelMain<string> paraModel = new DragonflyModelMain<string>();
                paraModel.target = "ix";
                ContentData<string> cDataModel = new ContentData<string>();
                // The charge info is serialized whole into content.Data under vip/recharge; as
                // with the other queued commands, status true only means the send was queued.
                cDataModel.Data = HttpClient.SerializeObject(Data);
                cDataModel.method = "vip/recharge";
                paraModel.content = cDataModel;

                string _sendData = HttpClient.SerializeObject(paraModel);
                LogWriter.WriteLog("会员充值请求:" + _sendData);

                Action act = () =>
                {
                    AliTinyAPI.AsyncSend2Com((int)EnumAliTinyCmd.TINY_APP, _sendData);
                };
                act.BeginInvoke(null, null);

                re.status = true;
                re.Msg = string.Empty;
                return re;
            }
            catch (Exception ex)
            {
                re.Msg = "会员充值异常，" + ex.Message;
                return re;
            }
        }

        #region AES加解密

        /// <summary>
        /// AES加密算法
        /// </summary>
        /// <param name="toEncrypt">待加密的字符串</param>
        /// <param name="key">密钥，与Java,C#相同</param>
        /// <param name="vector">自定义向量</param>
        /// <returns>返回加密后的字符串</returns>
        private static string AESEncrypt(string toEncrypt, string charset, string key, string vector)
        {
            // Key derivation pads the key with spaces to 32 characters, cuts its encoded bytes to
            // the first 32, and takes SHA-256 of those bytes as the 256-bit AES key. For example
            // "abc" becomes "abc" plus 29 spaces before hashing. A longer key is truncated, so
            // keys that share their first 32 bytes give the same AES key.
            Encoding encoding = Encoding.GetEncoding(charset);

            byte[] keyArray = new byte[32];

            Array.Copy(encoding.GetBytes(key.PadRight(keyArray.Length, ' ')), keyArray, keyArray.Length);

            SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();

            keyArray = sha256.ComputeHash(keyArray);

            var ivArray = new byte[16];

            // The IV follows the same pad-and-truncate rule at 16 bytes, without hashing; a null
            // or empty vector leaves the IV zero-filled.
            if (vector == null || vector.Length == 0)
            {
                Array.Clear(ivArray, 0, 16);
            }
            else
            {
                Array.Copy(encoding.GetBytes(vector.PadRight(ivArray.Length, ' ')), ivArray, ivArray.Length);
            }

            byte[] toEncryptArray = null;
            AesCryptoServiceProvider rDel = new AesCryptoServiceProvider();

            rDel.Mode = CipherMode.CBC;
            rDel.Padding = PaddingMode.PKCS7;

            // CBC with PKCS7 padding adds 1 to 16 bytes, so 20 plaintext bytes become 32 bytes of
            // ciphertext and 16 bytes also become 32. The result is returned as Base64.
            ICryptoTransform cTransform = rDel.CreateEncryptor(keyArray, ivArray);

            var toEncryptByte = Encoding.GetEncoding(charset).GetBytes(toEncrypt);
            toEncryptArray = cTransform.TransformFinalBlock(toEncryptByte, 0, toEncryptByte.Length);

            return Convert.ToBase64String(toEncryptArray);
        }

        /// <summary>
        /// AES解密算法
        /// </summary>
        /// <param name="txt">加密后的字符串</param>
        /// <param name="key">密钥，与Java,C#相同</param>
        /// <param name="vector">自定义向量</param>
        /// <returns>返回解密字符串</returns>
        private static string AESDecrypt(string txt, string charset, string key, string vector)
        {

            // Mirrors AESEncrypt, rebuilding the same SHA-256 key and padded IV, so charset, key
            // and vector must match those used to encrypt. A mismatch usually fails the PKCS7
            // padding check, and TransformFinalBlock then throws.
            Encoding encoding = Encoding.GetEncoding(charset);

            byte[] keyArray = new byte[32];

            Array.Copy(encoding.GetBytes(key.PadRight(keyArray.Length, ' ')), keyArray, keyArray.Length);

            SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();
            keyArray = sha256.ComputeHash(keyArray);

            var ivArray = new byte[16];
            if (vector == null || vector.Length == 0)
            {
                Array.Clear(ivArray, 0, 16);
            }
            else
            {
                Array.Copy(encoding.GetBytes(vector.PadRight(ivArray.Length, ' ')), ivArray, ivArray.Length);
            }

            // txt must be valid Base64, otherwise Convert.FromBase64String throws a
            // FormatException before any decryption starts.
            byte[] toEncryptArray = Convert.FromBase64String(txt);
            AesCryptoServiceProvider rDel = new AesCryptoServiceProvider();

            rDel.Mode = CipherMode.CBC;
            rDel.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = rDel.CreateDecryptor(keyArray, ivArray);
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

            // Trailing NUL characters are trimmed from the decoded text after the padding has been
            // removed.
            return Encoding.GetEncoding(charset).GetString(resultArray).TrimEnd('\0');
        }

        #endregion AES加解密

        #region 上传网点信息到服务器
        /// <summary>
        /// 上传网点信息
        /// </summary>
        /// <param name="posId"></param>
        /// <param name="lockNum"></param>
        /// <param name="User"></param>
        private static void UploadInfo(string posId, string lockNum, string User)
        {
            // Sends one GET carrying the lock number, the user, the pos id, a fixed product and
            // version label, and the current local time with milliseconds, each URL-encoded. An
            // empty user is replaced by a fixed default. Every exception, network errors included,
            // is swallowed here and the response body is discarded.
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
                string version = "示例windows";
                string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                string url = string.Format("http://online.vendor.example/api/online4/index?no={0}&username={1}&posno={2}&product={3}&version={4}&operdate={5}", System.Net.WebUtility.UrlEncode(no), System.Net.WebUtility.UrlEncode(username), System.Net.WebUtility.UrlEncode(posno), System.Net.WebUtility.UrlEncode(product), System.Net.WebUtility.UrlEncode(version), System.Net.WebUtility.UrlEncode(date));
                GetHttpResponse(url);
            }
            catch { }
        }
        #endregion
        private static string GetHttpResponse(string url)
        {
            // Blocking GET that reads the whole body as UTF-8. GetResponse throws a WebException
            // for network failures and error status codes, so callers must handle it.
            System.Net.HttpWebRequest httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            httpWebRequest.Method = "GET";
            httpWebRequest.ContentType = "text/html;charset=UTF-8";
            System.Net.HttpWebResponse httpWebResponse = (System.Net.HttpWebResponse)httpWebRequest.GetResponse();
            Stream responseStream = httpWebResponse.GetResponseStream();
            StreamReader streamReader = new StreamReader(responseStream, Encoding.GetEncoding("utf-8"));
            string text = streamReader.ReadToEnd();
            streamReader.Close();
            responseStream.Close();
            return text;
        }
        /// <summary>
        /// 将指定路径上的文件读取为byte数据
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>读取出来的byte数据</returns>
        private static byte[] File2Bytes(string path)
        {
            // A missing path yields an empty array instead of an exception; otherwise the buffer
            // is sized from the file length.
            if (!File.Exists(path))
            {
                return new byte[0];
            }

            FileInfo fi = new FileInfo(path);
            byte[] bytes = new byte[fi.Length];

            FileStream fs = fi.OpenRead();
            fs.Read(bytes, 0, Convert.ToInt32(fs.Length));
            fs.Close();

            return bytes;
        }

        /// <summary>
        /// 版本升级操作中获取apk的版本号
        /// </summary>
        /// <param name="path">apk文件path</param>
        /// <returns>版本号</returns>
        private static string GetApkVersion(string path)
        {
            // The apk is opened as a zip archive. Its AndroidManifest.xml entry is extracted under
            // that same name into the current working directory, replacing any file already there,
            // and the copy is deleted once the version is read.
            string _filename = "AndroidManifest.xml";

            using (ZipFile zip = ZipFile.Read(path))
            {
                ZipEntry entry = zip[_filename];
                using (Stream stream = entry.OpenReader())
                {
                    using (FileStream fs = File.Create(_filename, (int)stream.Length))
                    {
                        stream.CopyTo(fs);
                    }
                }
            }
            #region 读取_filename字段
            // The manifest is binary XML, so it is parsed with AndroidXmlReader. An empty extract
            // throws IOException here, before the copy is deleted.
            byte[] manifestBytes = File.ReadAllBytes(_filename);
            if (manifestBytes.Length == 0)
            {
                throw new IOException("Empty file");
            }

            using (MemoryStream ms = new MemoryStream(manifestBytes))
            {
                AndroidXml.AndroidXmlReader reader = new AndroidXml.AndroidXmlReader(ms);
                // Every attribute of every element is checked, and the first android:versionName
                // is returned after the extracted copy is deleted. MoveToElement puts the reader
                // back on the element before it moves on.
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            for (int i = 0; i < reader.AttributeCount; i++)
                            {
                                reader.MoveToAttribute(i);

                                if (reader.Name == "android:versionName")
                                {
                                    File.Delete(_filename);
                                    LogWriter.WriteLog("apk版本号：" + reader.Value);
                                    return reader.Value;
                                }
                            }
                            reader.MoveToElement();
                            break;
                    }
                }
            }
            // Without a versionName attribute the fallback "1.0.0" is returned, so a client
            // version that compares at or above "1.0.0" is not upgraded.
            File.Delete(_filename);
            return "1.0.0";
            #endregion
        }

        /// <summary>
        /// 升级版本号比较
        /// </summary>
        /// <param name="ver1">客户端的版本号</param>
        /// <param name="ver2">该客户端路径下apk文件的版本号</param>
        /// <returns></returns>
        private static int CompareVersion(string ver1, string ver2)
        {
            // Compares the dot-separated numeric parts from left to right and returns 1, -1 or 0.
            // "1.10" vs "1.9" gives 1 because 10 > 9 numerically. "1.2.0" vs "1.2" gives 1 because
            // ver2 runs out first, and "1.2" vs "1.2.0" gives -1 because the shorter ver1 counts
            // as lower. "1.a" vs any version with a second part gives -1.
            string[] strArr1 = ver1.Split('.');
            string[] strArr2 = ver2.Split('.');
            for (int i = 0; i < strArr1.Length; i++)
            {
                if (i >= strArr2.Length)
                {
                    // ver2 比较的没有ver 1多
                    return 1;
                }

                int iver1, iver2;
                if (!int.TryParse(strArr1[i], out iver1) || !int.TryParse(strArr2[i], out iver2))
                {
                    return -1;
                }

                if (iver1 > iver2)
                {
                    return 1;
                }
                else if (iver1 < iver2)
                {
                    return -1;
                }
            }

            return strArr1.Length < strArr2.Length ? -1 : 0;
        }
        #endregion

        /// <summary>
        /// 清空会员
        /// </summary>
        public override MainRefMsgForPB ClearVipDataPB()
        {
            // Queues sys/clear/vip and, like ClearDataPB, empties AliPayCode at once while leaving
            // _aliUid unchanged.
            MainRefMsgForPB re = new MainRefMsgForPB() { status = false };
            try
            {
                DragonflyModelMain<string> paraModel = new DragonflyModelMain<string>();
                paraModel.target = "ix";
                ContentData<string> cDataModel = new ContentData<string>();
                cDataModel.Data = "{}";
                cDataModel.method = "sys/clear/vip";
                paraModel.content = cDataModel;
                string _sendData = HttpClient.SerializeObject(paraModel);
                LogWriter.WriteLog("清会员请求:" + _sendData);

                Action act = () =>
                {
                    AliTinyAPI.AsyncSend2Com((int)EnumAliTinyCmd.TINY_APP, _sendData);
                };
                act.BeginInvoke(null, null);

                AliPayCode = string.Empty;
                re.status = true;
                re.Msg = string.Empty;
                return re;
            }
            catch (Exception ex)
            {
                re.Msg = "清会员异常，" + ex.Message;
                return re;
            }
        }

        /// <summary>
        /// 清空会员明细
        /// </summary>
        public override MainRefMsgForPB ClearListDataPB()
        {
            // Queues sys/clear/list only; unlike ClearDataPB and ClearVipDataPB, it leaves
            // AliPayCode untouched.
            MainRefMsgForPB re = new MainRefMsgForPB() { status = false };
            try
            {
                DragonflyModelMain<string> paraModel = new DragonflyModelMain<string>();
                paraModel.target = "ix";
                ContentData<string> cDataModel = new ContentData<string>();
                cDataModel.Data = "{}";
                cDataModel.method = "sys/clear/list";
                paraModel.content = cDataModel;
                string _sendData = HttpClient.SerializeObject(paraModel);
                LogWriter.WriteLog("清明细请求:" + _sendData);

                Action act = () =>
                {
                    AliTinyAPI.AsyncSend2Com((int)EnumAliTinyCmd.TINY_APP, _sendData);
                };
                act.BeginInvoke(null, null);

                re.status = true;
                re.Msg = string.Empty;
                return re;
            }
            catch (Exception ex)
            {
                re.Msg = "清明细异常，" + ex.Message;
                return re;
            }
        }

        /// <summary>
        /// 刷脸按钮置灰
        /// </summary>
        public override MainRefMsgForPB FaceDisablePB()
        {
            MainRefMsgForPB re = new MainRefMsgForPB() { status = false };
            try
            {
                DragonflyModelMain<string> paraModel = new DragonflyModelMain<string>();
                paraModel.target = "ix";
                ContentData<string> cDataModel = new ContentData<string>();
                cDataModel.Data = "{}";
                cDataModel.method = "sys/face/disable";
                paraModel.content = cDataModel;
                string _sendData = HttpClient.SerializeObject(paraModel);
                LogWriter.WriteLog("刷脸按钮置灰请求:" + _sendData);

                Action act = () =>
                {
                    AliTinyAPI.AsyncSend2Com((int)EnumAliTinyCmd.TINY_APP, _sendData);
                };
                act.BeginInvoke(null, null);

                // A CANCEL command is queued right after the disable request. Each goes to its own
                // background delegate, so this code does not fix which one reaches AsyncSend2Com
                // first.
                DragonflyCancelPB();

                re.status = true;
                re.Msg = string.Empty;
                return re;
            }
            catch (Exception ex)
            {
                re.Msg = "刷脸按钮置灰异常，" + ex.Message;
                return re;
            }
        }

        /// <summary>
        /// 开启手机号查询扫码
        /// </summary>
        public override MainRefMsgForPB PhoneQueryOpenPB()
        {
            MainRefMsgForPB re = new MainRefMsgForPB() { status = false };
            try
            {
                DragonflyModelMain<string> paraModel = new DragonflyModelMain<string>();
                paraModel.target = "ix";
                ContentData<string> cDataModel = new ContentData<string>();
                cDataModel.Data = "{}";
                cDataModel.method = "phonequery/open";
                paraModel.content = cDataModel;

                string _sendData = HttpClient.SerializeObject(paraModel);
                LogWriter.WriteLog("查询手机号请求:" + _sendData);

                StringBuilder _result_info = new StringBuilder(2048);
                // Blocks on Send2comAndRead the same way VipIdentifyPB does; a non-zero return is
                // reported with its code and the buffer text.
                int ret = AliTinyAPI.Send2comAndRead((int)EnumAliTinyCmd.TINY_APP, _sendData, _result_info, 2048, 21 * 1000);

                LogWriter.WriteLog("查询手机号响应:" + ret.ToString() + "，" + _result_info.ToString());
                if (ret != 0)
                {
                    re.Msg = "查询手机号出错，" + ret.ToString() + "，" + _result_info.ToString();
                }
                else
                {
                    var refModel = HttpClient.DeserializeObject<DragonflyRefModel>(_result_info.ToString());
                    // Success here only needs a non-null content.data, and content.status is not
                    // checked, unlike in VipIdentifyPB. A null phoneNo becomes an empty string.
                    if (refModel.content.data!=null)
                    {
                        re.status = true;
                        re.phoneNo = string.IsNullOrEmpty(refModel.content.data.phoneNo) ? string.Empty : refModel.content.data.phoneNo;
                    }
                    else
                    {
                        re.Msg = "data为null";
                    }
                }
                return re;
            }
            catch (Exception ex)
            {
                re.Msg = "查询手机号异常，" + ex.Message;
                return re;
            }
        }

        /// <summary>
        /// 取消手机号查询扫码
        /// </summary>
        public override MainRefMsgForPB PhoneQueryClosePB()
        {
            MainRefMsgForPB re = new MainRefMsgForPB() { status = false };
            try
            {
                DragonflyModelMain<string> paraModel = new DragonflyModelMain<string>();
                paraModel.target = "ix";
                ContentData<string> cDataModel = new ContentData<string>();
                cDataModel.Data = "{}";
                cDataModel.method = "phonequery/close";
                paraModel.content = cDataModel;

                string _sendData = HttpClient.SerializeObject(paraModel);
                LogWriter.WriteLog("取消查询手机号请求:" + _sendData);

                StringBuilder _result_info = new StringBuilder(2048);
                int ret = AliTinyAPI.Send2comAndRead((int)EnumAliTinyCmd.TINY_APP, _sendData, _result_info, 2048, 21 * 1000);

                // Only the return code decides the result; the reply text is neither parsed nor
                // logged.
                if (ret != 0)
                {
                    re.Msg = "取消查询手机号出错";
                }
                else
                {
                    re.status = true;
                    re.Msg = string.Empty;
                }
                return re;
            }
            catch (Exception ex)
            {
                re.Msg = "取消查询手机号异常，" + ex.Message;
                return re;
            }
        }

        /// <summary>
        /// 扫码自动查询支付码
        /// </summary>
        public override MainRefMsgForPB FaceCodeQueryPB()
        {
            // Always reports status true. An empty UidOrFaceCode means no pay code has arrived
            // through qtMsgCallback since the last clear, so callers must test the code rather
            // than the status.
            return new MainRefMsgForPB() { UidOrFaceCode = AliPayCode, status = true };
        }

        /// <summary>
        /// 蜻蜓主动触发消息回调
        /// </summary>
        private void qtMsgCallback(int tinyCmdType, StringBuilder info)
        {
            // Runs when the device pushes a message. Only a reply with method pay/identify, status
            // "0" and non-null data is used: it stores barCode in the static AliPayCode and
            // buyerId in _aliUid, turning null values into empty strings. Other messages are only
            // logged, and parse errors are logged and dropped.
            LogWriter.WriteLog("接收到回调信息：" + info.ToString());
            try
            {
                var refModel = HttpClient.DeserializeObject<DragonflyRefModel>(info.ToString());
                if (refModel.content.data != null && refModel.content.status=="0")
                {
                    if (refModel.content.method == "pay/identify")
                    {
                        AliPayCode = string.IsNullOrEmpty(refModel.content.data.barCode) ? string.Empty : refModel.content.data.barCode;
                        _aliUid = string.IsNullOrEmpty(refModel.content.data.buyerId) ? string.Empty : refModel.content.data.buyerId;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteErrLog("串口回调异常", ex);
            }

        }

        /// <summary>
        /// 蜻蜓返回设备识别
        /// </summary>
        private void DragonflyCancelPB()
        {
            // Queues a CANCEL command with an empty payload on a background delegate and returns
            // at once, without building an envelope.
            Action act = () =>
            {
                LogWriter.WriteLog("蜻蜓控制台取消");
                AliTinyAPI.AsyncSend2Com((int)EnumAliTinyCmd.CANCEL, string.Empty);
            };
            act.BeginInvoke(null, null);
        }

        /// <summary>
        /// 清空支付码和UID
        /// </summary>
        public override MainRefMsgForPB FaceCodeCleanPB()
        {
            // Empties both stored results directly, including the static pay code shared by all
            // instances. The next PayQueryPB then fails and FaceCodeQueryPB returns an empty code
            // until a new pay reply arrives.
            _aliPayCode = string.Empty;
            this._aliUid = string.Empty;
            return new MainRefMsgForPB() { status = true };
        }

        private static string key = "KEY_PLACEHOLDER";
    }
}
