/*
 * Variant of the initialisation parameter set with one extra ipAddress property. It comes with the
 * key-name lists and the two dictionary mappers that fill it or a SettingDataNew. The mappers copy
 * each recognised key that is present and ignore all others, so partial dictionaries produce
 * partially filled objects. Null or empty input gives an object with every property null.
 */
using System;
using System.Collections.Generic;


namespace FaceRecognition.Model
{
    /// <summary>
    /// 初始化时的参数
    /// </summary>
    public class FaceInitInfoForPB
    {
        public string wzf_appid { get; set; }
        public string wzf_mch_id { get; set; }
        public string wzf_sub_mch_id { get; set; }
        public string wzf_paternerkey { get; set; }
        public string wzf_wxpay_serverip { get; set; }
        public string branchNo { get; set; }
        public string branchName { get; set; }
        public string posId { get; set; }
        public string dbHost { get; set; }
        public string dbPort { get; set; }
        public string dbName { get; set; }
        public string dbUser { get; set; }
        public string dbPwd { get; set; }
        public string computer_name { get; set; }
        public string app_version { get; set; }
        public string lockNum { get; set; }
        public string GrantUser { get; set; }
        /// <summary>
        /// Unlike FaceInitInfo, this class takes ipAddress as an init value; DicToInitData fills it
        /// from the key of the same name.
        /// </summary>
        public string ipAddress { get; set; }
        public string siss_pay_id { get; set; }
        public string pay_sub_appid { get; set; }

        /// <summary>
        /// 从setting.xml中获取设备型号和ip信息时使用
        /// </summary>
        /// <returns></returns>
        internal static System.Collections.Generic.List<string> GetDeviceType()
        {
            // Same single-key list as FaceInitInfo.GetDeviceType; a new list is built on every
            // call.
            return new System.Collections.Generic.List<string> { "DeviceType" };
        }

        internal static System.Collections.Generic.List<string> GetSettingParamName()
        {
            // Names the three keys DicToSettingData looks up.
            return new System.Collections.Generic.List<string> { "DeviceType", "ipAddress", "ComPort" };
        }

        /// <summary>
        /// 传递过来的人脸识别参数，这里都要生成初始化参数，以便传给相关人脸识别类
        /// </summary>
        /// <returns></returns>
        internal static System.Collections.Generic.List<string> GetFrogParamName()
        {
            // Twenty names, one per property, each matched by a lookup in DicToInitData; ipAddress
            // sits between GrantUser and siss_pay_id.
            return new System.Collections.Generic.List<string> { "wzf_appid", "wzf_mch_id", "wzf_sub_mch_id", "wzf_paternerkey", "wzf_wxpay_serverip", "branchNo", "branchName", "posId", "dbHost", "dbPort", "dbName", "dbUser", "dbPwd", "computer_name", "app_version", "lockNum", "GrantUser", "ipAddress", "siss_pay_id", "pay_sub_appid" };
        }

       

        internal static System.Collections.Generic.List<string> GetDragonflyParamName()
        {
            // Contains no ipAddress, so a dictionary limited to these names leaves ipAddress null
            // after mapping.
            return new System.Collections.Generic.List<string> { "posId", "lockNum", "GrantUser" };
        }


        internal static FaceInitInfoForPB DicToInitData(System.Collections.Generic.Dictionary<string, string> paramDic)
        {
            // Always a new instance; the method never returns null, even when paramDic is null.
            FaceInitInfoForPB faceInitInfo = new FaceInitInfoForPB();
            // The null check comes first so Count is never read on a null dictionary; an empty one
            // takes the same no-op path.
            if (paramDic != null && paramDic.Count > 0)
            {
                String tempStr = String.Empty;
                // A present key is copied even if its value is null or empty, while an absent key
                // leaves the property untouched; for example {"lockNum":"3"} sets lockNum alone.
                if (paramDic.TryGetValue("wzf_appid", out tempStr))
                {
                    faceInitInfo.wzf_appid = tempStr;
                }
                // The reset is harmless but not required, because TryGetValue assigns its out
                // argument on both hit and miss.
                tempStr = String.Empty;
                if (paramDic.TryGetValue("wzf_mch_id", out tempStr))
                {
                    faceInitInfo.wzf_mch_id = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("wzf_sub_mch_id", out tempStr))
                {
                    faceInitInfo.wzf_sub_mch_id = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("wzf_paternerkey", out tempStr))
                {
                    faceInitInfo.wzf_paternerkey = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("wzf_wxpay_serverip", out tempStr))
                {
                    faceInitInfo.wzf_wxpay_serverip = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("branchNo", out tempStr))
                {
                    faceInitInfo.branchNo = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("branchName", out tempStr))
                {
                    faceInitInfo.branchName = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("posId", out tempStr))
                {
                    faceInitInfo.posId = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("dbHost", out tempStr))
                {
                    faceInitInfo.dbHost = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("dbPort", out tempStr))
                {
                    faceInitInfo.dbPort = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("dbName", out tempStr))
                {
                    faceInitInfo.dbName = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("dbUser", out tempStr))
                {
                    faceInitInfo.dbUser = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("dbPwd", out tempStr))
                {
                    faceInitInfo.dbPwd = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("computer_name", out tempStr))
                {
                    faceInitInfo.computer_name = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("app_version", out tempStr))
                {
                    faceInitInfo.app_version = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("lockNum", out tempStr))
                {
                    faceInitInfo.lockNum = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("GrantUser", out tempStr))
                {
                    faceInitInfo.GrantUser = tempStr;
                }
                tempStr = String.Empty;
                // Here ipAddress comes from the same dictionary as the other init values rather
                // than from the settings data.
                if (paramDic.TryGetValue("ipAddress", out tempStr))
                {
                    faceInitInfo.ipAddress = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("siss_pay_id", out tempStr))
                {
                    faceInitInfo.siss_pay_id = tempStr;
                }
                tempStr = String.Empty;
                if (paramDic.TryGetValue("pay_sub_appid", out tempStr))
                {
                    faceInitInfo.pay_sub_appid = tempStr;
                }
            }
            // Any key not read above, such as DeviceType or ComPort, is ignored here.
            return faceInitInfo;
        }

        internal static SettingDataNew DicToSettingData(System.Collections.Generic.Dictionary<string, string> paramDic)
        {
            // Mirrors FaceInitInfo.DicToSettingData: returns a new SettingDataNew with DeviceType,
            // ipAddress and ComPort copied when present.
            SettingDataNew settingDataNew = new SettingDataNew();
            if (paramDic != null && paramDic.Count > 0)
            {
                string tempStr = string.Empty;
                // Key matching uses the dictionary's comparer; a default Dictionary is ordinal and
                // case-sensitive.
                if (paramDic.TryGetValue("DeviceType", out tempStr))
                {
                    settingDataNew.DeviceType = tempStr;
                }
                tempStr = string.Empty;
                if (paramDic.TryGetValue("ipAddress", out tempStr))
                {
                    settingDataNew.ipAddress = tempStr;
                }
                tempStr = string.Empty;
                if (paramDic.TryGetValue("ComPort", out tempStr))
                {
                    settingDataNew.ComPort = tempStr;
                }
            }
            // Missing keys leave those properties null, so callers should test ComPort or
            // ipAddress before use.
            return settingDataNew;
        }

    }
}
