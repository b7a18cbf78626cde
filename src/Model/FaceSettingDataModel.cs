/*
 * Holds one face-recognition configuration and converts it to and from string dictionaries keyed
 * by face_* names. DicToSettingData builds a full instance from a parameter dictionary.
 * BranchSettingDataToDic writes out only the locally kept keys, and UpdateBranchSettingData
 * applies such keys onto an existing instance. Sign-in tokens for each backend are cached on the
 * instance behind per-field locks, so functions that share one settings object reuse a login until
 * the token is replaced. GetSystemParamName and GetBranchParamName list which keys are shared and
 * which stay local.
 */
using FaceRecognition.Common;
using FaceRecognition.Model.DeepGlint;
using FaceRecognition.Model.ReadSense;
using FaceRecognition.Model.Reconova;
using System;
using System.Collections.Generic;

namespace FaceRecognition.Model
{
    public class FaceSettingData
    {
        #region  全局变量
        internal ModelType ModelType { get; set; }

        internal string Url { get; set; }

        internal string Url2 { get; set; }

        internal string Url3 { get; set; }

        internal string Acc { get; set; }
               
        internal string Pwd { get; set; }

        internal string ShopId { get; set; }

        internal string DeviceId { get; set; }

        internal string FaceKey { get; set; }

        internal string FaceSecret { get; set; }

        internal DeviceType DeviceType { get; set; }

        #region led顯示內容

        /// <summary>
        /// TimeSpace is the look-back window in seconds for the face event query. Values outside 1
        /// to 86400 reset it to 30 rather than being clamped, so 0 and 90000 both become 30.
        /// </summary>
        internal int TimeSpace { get {return timeSpace; }set {
                if (value >= 1 && value <= 86400) { timeSpace = value; } else { timeSpace = 30; }
                } }

        internal string VipGroupId { get; set; }

        /// <summary>
        /// The initial 30 applies until a valid value is assigned.
        /// </summary>
        private int timeSpace = 30;

        #endregion

        //读感 登入
        private object _rsSignDataLock = new object();
        /// <summary>
        /// 读感登入
        /// </summary>
        internal ReadSense.SignInData RsSignData
        {
            // Each cached token has its own lock object. The lock covers only a single get or set
            // of the reference, not a caller's check followed by a sign-in.
            get
            {
                lock (_rsSignDataLock)
                {
                    return _rsSignData;
                }
            }
            set
            {
                lock (_rsSignDataLock)
                {
                    _rsSignData = value;
                }
            }
        }
        /// <summary>
        /// Written by the station SignIn when IsLig is false.
        /// </summary>
        private ReadSense.SignInData _rsSignData;

        //读感 登入
        private object _rsLigSignDataLock = new object();
        /// <summary>
        /// 读感登入
        /// </summary>
        internal ReadSense.SignInData RsLigSignData
        {
            get
            {
                lock (_rsLigSignDataLock)
                {
                    return _rsLigSignData;
                }
            }
            set
            {
                lock (_rsLigSignDataLock)
                {
                    _rsLigSignData = value;
                }
            }
        }
        /// <summary>
        /// Written by the station SignIn when IsLig is true. The Url2 query and registration check
        /// it before signing in again.
        /// </summary>
        private ReadSense.SignInData _rsLigSignData;

        //润尼尔 登入
        private object _rnSignDataLock = new object();
        /// <summary>
        /// 润尼尔 登入
        /// </summary>
        internal Reconova.RnTokenData RnSignData
        {
            get
            {
                lock (_rnSignDataLock)
                {
                    return _rnSignData;
                }
            }
            set
            {
                lock (_rnSignDataLock)
                {
                    _rnSignData = value;
                }
            }
        }
       
        private Reconova.RnTokenData _rnSignData;


        //旷世 登入
        private object _dgSignDataLock = new object();
        /// <summary>
        /// 旷世 登入
        /// </summary>
        internal DeepGlint.DgTokenData DgSignData
        {
            get
            {
                lock (_dgSignDataLock)
                {
                    return _dgSignData;
                }
            }
            set
            {
                lock (_dgSignDataLock)
                {
                    _dgSignData = value;
                }
            }
        }
       
        private DeepGlint.DgTokenData _dgSignData;

        //微型机 登入
        private object _microCameraSigninLock = new object();
        /// <summary>
        /// 微型机 登入
        /// </summary>
        internal ReadSense.SignInDataV2 MicroCameraSignin {
            get {
                lock (_microCameraSigninLock) {
                    return _MicroCameraSignin;
                }
            }
            set {
                lock (_microCameraSigninLock) {
                    _MicroCameraSignin = value;
                }
            }
        }
        /// <summary>
        /// Written by the V2 micro camera SignIn. Its data.user.token is sent as the token header
        /// on registration.
        /// </summary>
        private ReadSense.SignInDataV2 _MicroCameraSignin;
        #endregion




        /// <summary>
        /// 获取双方都有得 参数名称
        /// </summary>
        internal static List<string> GetSystemParamName()
        {
            // Names of keys shared by both sides. A new list is built on each call.
            return new List<string>()
            {
                "face_model_type","face_url","face_url2","face_acc","face_pwd"
            };
        }

        /// <summary>
        /// 获取本地独有参数的名称
        /// </summary>
        internal static List<string> GetBranchParamName()
        {
            // These are the same seven keys that BranchSettingDataToDic writes for a non-null
            // instance and that UpdateBranchSettingData reads.
            return new List<string>()
            {
                "face_device_id","face_time_space","face_device_type",
                "face_shop_id","face_vip_group_id","face_Secret","face_Key"
            };
        }


        /// <summary>
        /// 根据从平台登入获取得key和pwd 转换成 FaceSettingData
        /// </summary>
        /// <param name="paramDic">参数字典</param>
        internal static FaceSettingData DicToSettingData(Dictionary<string, string> paramDic) {
            FaceSettingData result = new FaceSettingData();
            // A null or empty dictionary returns an instance with all strings null, default enum
            // values and TimeSpace 30.
            if (paramDic != null && paramDic.Count >= 1) {
                string setV = string.Empty;
                if (paramDic.TryGetValue("face_model_type", out setV)) {
                    // Matching trims and lowercases first, so a value of " 2 " selects the second
                    // model type. Anything unrecognized gives NONE.
                    setV = setV.Trim().ToLower();
                    if (setV == "1" || setV == "readsense") {
                        result.ModelType = ModelType.ReadSense;
                    } else if (setV == "2" || setV == "reconova") {
                        result.ModelType = ModelType.Reconova;
                    } else if (setV == "3" || setV == "deepglint") {
                        result.ModelType = ModelType.DeepGlint;
                    } else if(setV == "weixin")
                    {
                        result.ModelType = ModelType.WeiXin;
                    }
                    else {
                        result.ModelType = ModelType.NONE;
                    }
                } else {
                    result.ModelType = ModelType.NONE;
                }

                setV = string.Empty;
                if (paramDic.TryGetValue("face_url", out setV)) {
                    // A trailing slash is added so request paths can be appended directly; for
                    // example, a value ending in /api becomes /api/. A missing key gives an empty
                    // string, not null.
                    if (!setV.EndsWith("/")) { setV += "/"; }
                    result.Url = setV;
                } else {
                    result.Url = string.Empty;
                }

                setV = string.Empty;
                if (paramDic.TryGetValue("face_url2", out setV)) {
                    if (!setV.EndsWith("/")) { setV += "/"; }
                    result.Url2 = setV;
                } else {
                    result.Url2 = string.Empty;
                }

                setV = string.Empty;
                // An absent key sets the out value to null, so Acc, Pwd, DeviceId and the other
                // plain copies become null, not empty.
                paramDic.TryGetValue("face_acc", out setV);
                result.Acc = setV;

                setV = string.Empty;
                paramDic.TryGetValue("face_pwd", out setV);
                result.Pwd = setV;


                setV = string.Empty;
                paramDic.TryGetValue("face_time_space", out setV);
                // Whatever number TryInt yields still passes through the TimeSpace setter, which
                // keeps it within 1 to 86400 or resets it to 30.
                result.TimeSpace = SISString.TryInt(setV, result.TimeSpace);


                setV = string.Empty;
                paramDic.TryGetValue("face_device_id", out setV);
                result.DeviceId = setV;


                setV = string.Empty;
                paramDic.TryGetValue("face_Secret", out setV);
                result.FaceSecret = setV;

                 setV = string.Empty;
                paramDic.TryGetValue("face_Key", out setV);
                result.FaceKey = setV;


                setV = string.Empty;
                // For model types 2 and 3 the device type is forced, and face_device_type is read
                // only for the other models.
                if (result.ModelType == ModelType.Reconova) {
                    result.DeviceType = DeviceType.qiangji;
                } else if (result.ModelType == ModelType.DeepGlint) {
                    result.DeviceType = DeviceType.DeepGlint;
                }
                else {
                    paramDic.TryGetValue("face_device_type", out setV);
                    // Codes 1 to 5 map to device types. A missing, blank or unknown code falls
                    // back to qiangji, and the ?. handles a missing key.
                    switch (setV?.Trim()) {
                        case "1"://强机
                            result.DeviceType = DeviceType.qiangji;
                            break;
                        case "2":
                            result.DeviceType = DeviceType.dianji;
                            break;
                        case "3"://微型机
                            result.DeviceType = DeviceType.microcamera;
                            break;
                        case "4"://微型机2
                            result.DeviceType = DeviceType.microcameraV2;
                            break;
                        case "5"://微型机3
                            result.DeviceType = DeviceType.WXFrog;
                            break;
                        default:
                            result.DeviceType = DeviceType.qiangji;
                            break;
                    }
                }

                setV = string.Empty;
                paramDic.TryGetValue("face_shop_id", out setV);
                result.ShopId = setV;

                setV = string.Empty;
                paramDic.TryGetValue("face_vip_group_id", out setV);
                result.VipGroupId = setV;

            }
            return result;
        }



        /// <summary>
        /// 本地独有参数转换
        /// </summary>
        /// <param name="settingData">FaceSettingData结构类型</param>
        /// <returns>本地参数的字典</returns>
        internal static Dictionary<string, string> BranchSettingDataToDic(FaceSettingData settingData) {
            // Writes the local keys as strings, turning null strings into empty ones. It uses the
            // same 1 to 5 device codes that UpdateBranchSettingData reads back, so those five
            // device types survive a round trip.
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (settingData != null) {
                result.Add("face_time_space", settingData.TimeSpace.ToString());
                result.Add("face_device_id", settingData.DeviceId != null ? settingData.DeviceId : "");
                string strDeviceType = string.Empty;
                switch (settingData.DeviceType) {
                    case DeviceType.qiangji:
                        strDeviceType = "1";
                        break;
                    case DeviceType.dianji:
                        strDeviceType = "2";
                        break;
                    case DeviceType.microcamera:
                        strDeviceType = "3";
                        break;
                    case DeviceType.microcameraV2:
                        strDeviceType = "4";
                        break;
                    case DeviceType.WXFrog:
                        strDeviceType = "5";
                        break;
                    // Device types without a code, including the one DicToSettingData forces for
                    // model type 3, are written as 1.
                    default:
                        strDeviceType = "1";
                        break;
                }
                result.Add("face_device_type", strDeviceType);
                result.Add("face_shop_id", settingData.ShopId != null ? settingData.ShopId : "");
                result.Add("face_vip_group_id", settingData.VipGroupId != null ? settingData.VipGroupId : "");
                result.Add("face_Secret", settingData.FaceSecret != null ? settingData.FaceSecret : string.Empty);
                result.Add("face_Key", settingData.FaceKey != null ? settingData.FaceKey : string.Empty);
            } else {
                result.Add("face_device_id", "");
                result.Add("face_device_type", "0");
                result.Add("face_shop_id", "");
                result.Add("face_vip_group_id", "");
                result.Add("face_Secret", "");
                result.Add("face_Key", "");
            }
            return result;
        }



        /// <summary>
        /// Applies only the recognized local keys, trimming each value. Unknown keys are ignored,
        /// and a null or empty dictionary changes nothing.
        /// </summary>
        internal void UpdateBranchSettingData(Dictionary<string, string> data)
        {
            if (data != null && data.Count > 0) {
                string text;
                foreach (var item in data) {
                    if (item.Key == "face_device_id") {
                        text = item.Value.Trim();
                        DeviceId = text;
                    }
                    else if (item.Key == "face_time_space") {
                        text = item.Value.Trim();
                        // The current timeSpace is passed to TryInt, and the setter keeps the
                        // result within 1 to 86400 or resets it to 30.
                        TimeSpace = SISString.TryInt(text, timeSpace);
                    }
                    else if (item.Key == "face_device_type") {
                        text = item.Value.Trim();
                        // Uses the same codes as DicToSettingData, but here the model type does
                        // not force the device type. Unknown codes, including the 0 written for a
                        // null instance, fall back to qiangji.
                        switch (text) {
                            case "1":
                                DeviceType = DeviceType.qiangji;
                                break;
                            case "2":
                                DeviceType = DeviceType.dianji;
                                break;
                            case "3":
                                DeviceType = DeviceType.microcamera;
                                break;
                            case "4":
                                DeviceType = DeviceType.microcameraV2;
                                break;
                            case "5":
                                DeviceType = DeviceType.WXFrog;
                                break;
                            default:
                                DeviceType = DeviceType.qiangji;
                                break;
                        }
                    }
                    else if (item.Key == "face_shop_id") {
                        ShopId = item.Value.Trim();
                    }
                    else if (item.Key == "face_vip_group_id") {
                        VipGroupId = item.Value.Trim();
                    }
                    else if (item.Key == "face_Secret") {
                        FaceSecret = item.Value.Trim();
                    }
                    else if (item.Key == "face_Key") {
                        FaceKey = item.Value.Trim();
                    }
                }
            }
        }
    }
}
