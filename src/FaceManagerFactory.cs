/*
 * Picks the face-recognition device object to use, either from a stored DeviceType setting or from
 * a caller-given name. It constructs each candidate in enum order through GetFaceDevice and keeps
 * the first whose FaceDeviceName matches exactly. Both public lookups then check
 * FacePaySetting.xml beside the executing assembly: they create it with writelog True when absent,
 * or clear FacePayGvar.Writelog when it says false. LoadSettingHandler must be set before
 * GetFaceManager is called. Every exception is swallowed, so a failure shows only as a null
 * return.
 */
using System;
using System.Collections.Generic;

namespace FaceRecognition
{
    /// <summary>
    /// 本类名为：FaceManagerFactory
    /// </summary>
    public class FaceManagerFactory
    {
        /// <summary>
        /// 默认通过本地客户端的方式获取人脸识别的设备
        /// （POS机、操作终端模式）
        /// </summary>
        /// <returns></returns>
        public static FaceManagerBase GetFaceManager(bool isPbCalling = false)
        {
            // Stays null unless the loop below finds a match; this is also the value returned if
            // anything throws.
            FaceManagerBase faceManager = null;
            try
            {
                // Without a settings loader there is nothing to match against, so the method
                // returns null at once and also skips the writelog check further down.
                if (FaceManagerBase.LoadSettingHandler == null)
                {
                    return faceManager;
                }
                // The loader is asked only for the DeviceType key; its result may be null, in
                // which case settingDataNew stays null and no device can match.
                var setDictionary = FaceManagerBase.LoadSettingHandler(Model.FaceInitInfo.GetDeviceType());
                Model.SettingDataNew settingDataNew = null;
                if (setDictionary != null)
                {
                    // Copying into a fresh dictionary keeps the first value of any repeated key
                    // instead of throwing on Add, and gives DicToSettingData a default,
                    // case-sensitive key lookup.
                    Dictionary<string, string> tempDic = new Dictionary<string, string>();
                    foreach (var keyValue in setDictionary)
                    {
                        if (!tempDic.ContainsKey(keyValue.Key))
                        {
                            tempDic.Add(keyValue.Key, keyValue.Value);
                        }
                    }
                    settingDataNew = Model.FaceInitInfo.DicToSettingData(tempDic);
                }


                // Enum.GetValues yields members sorted by their underlying value, so if two
                // candidates reported the same FaceDeviceName the lower-valued one would win.
                var typeArray = Enum.GetValues(typeof(Model.ModelTypeNew));
                foreach (var deviceType in typeArray)
                {
                    faceManager = GetFaceDevice((Model.ModelTypeNew)deviceType, isPbCalling);
                    // The comparison is ordinal and case-sensitive: a stored DeviceType of "abc"
                    // would not match a FaceDeviceName of "ABC".
                    if (faceManager != null && settingDataNew != null && faceManager.FaceDeviceName == settingDataNew.DeviceType)
                    {
                        break;
                    }
                    // Resetting here keeps a non-matching candidate from being returned when the
                    // loop runs out without a break.
                    faceManager = null;
                }

                try
                {
                    //检查settings节点下的配置项writelog是否存在,如果不存在则自动添加
                    System.Xml.XmlDocument xmldoc;
                    System.Xml.XmlNodeList xmlnode;
                    System.Xml.XmlElement xmlelem;
                    try
                    {
                        #region 获取配置
                        // The file sits in the folder of the executing assembly's manifest module,
                        // not in the process working directory.
                        string settingpath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName) + "\\FacePaySetting.xml";
                        // A missing file is created as a settings root holding writelog with text
                        // True; in that branch the Writelog flag is left as it was.
                        if (!System.IO.File.Exists(settingpath))
                        {
                            //settings
                            xmldoc = new System.Xml.XmlDocument();
                            xmlelem = xmldoc.CreateElement("settings");
                            xmldoc.AppendChild(xmlelem);
                            System.Xml.XmlNode newnode;
                            //writelog
                            newnode = xmldoc.CreateElement("writelog");
                            newnode.InnerText = "True";
                            xmlelem.AppendChild(newnode);

                            xmldoc.Save(settingpath);
                        }
                        else
                        {
                            xmldoc = new System.Xml.XmlDocument();
                            xmldoc.Load(settingpath);
                            // descendant::settings from the document node also matches the root
                            // element itself; when several exist, only the last one is consulted.
                            xmlnode = xmldoc.SelectNodes("descendant::settings");
                            if (xmlnode != null && xmlnode.Count > 0)
                            {
                                System.Xml.XmlNodeList writelognodes = xmlnode[xmlnode.Count - 1].SelectNodes("descendant::writelog");
                                // Only text equal to false after lower-casing and trimming clears
                                // the flag, e.g. " FALSE " does; True, empty or absent leaves
                                // Writelog unchanged, so this code never sets it back to true.
                                if (writelognodes != null && writelognodes.Count > 0 && writelognodes[writelognodes.Count - 1].InnerXml.ToLower().Trim() == "false")
                                {
                                    Model.FacePayGvar.Writelog = false;
                                }
                            }
                        }
                        #endregion 获取配置
                    }
                    catch (Exception)
                    {
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
            return faceManager;
        }

        /// <summary>
        /// 通过mqtt服务的方式获取人脸识别的设备
        /// （pb模式的开发）
        /// </summary>
        /// <returns></returns>
        public FaceManagerBase GetFaceManagerForPB(string FaceType)
        {
            // Unlike GetFaceManager, this needs no LoadSettingHandler, because the device name
            // comes straight from FaceType.
            FaceManagerBase faceManager = null;
            try
            {
                var typeArray = Enum.GetValues(typeof(Model.ModelTypeNew));
                foreach (var deviceType in typeArray)
                {
                    faceManager = GetFaceDevice((Model.ModelTypeNew)deviceType, true);
                    // A null or unknown FaceType matches no candidate and leaves faceManager null;
                    // the match is exact and case-sensitive.
                    if (faceManager != null && faceManager.FaceDeviceName == FaceType)
                    {
                        break;
                    }
                    faceManager = null;
                }

                // Repeats the same FacePaySetting.xml writelog check as GetFaceManager, so either
                // entry point applies the file on each call; read or save errors are ignored.
                try
                {
                    //检查settings节点下的配置项writelog是否存在,如果不存在则自动添加
                    System.Xml.XmlDocument xmldoc;
                    System.Xml.XmlNodeList xmlnode;
                    System.Xml.XmlElement xmlelem;
                    try
                    {
                        #region 获取配置
                        string settingpath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName) + "\\FacePaySetting.xml";
                        if (!System.IO.File.Exists(settingpath))
                        {
                            //settings
                            xmldoc = new System.Xml.XmlDocument();
                            xmlelem = xmldoc.CreateElement("settings");
                            xmldoc.AppendChild(xmlelem);
                            System.Xml.XmlNode newnode;
                            //writelog
                            newnode = xmldoc.CreateElement("writelog");
                            newnode.InnerText = "True";
                            xmlelem.AppendChild(newnode);

                            xmldoc.Save(settingpath);
                        }
                        else
                        {
                            xmldoc = new System.Xml.XmlDocument();
                            xmldoc.Load(settingpath);
                            xmlnode = xmldoc.SelectNodes("descendant::settings");
                            if (xmlnode != null && xmlnode.Count > 0)
                            {
                                System.Xml.XmlNodeList writelognodes = xmlnode[xmlnode.Count - 1].SelectNodes("descendant::writelog");
                                if (writelognodes != null && writelognodes.Count > 0 && writelognodes[writelognodes.Count - 1].InnerXml.ToLower().Trim() == "false")
                                {
                                    Model.FacePayGvar.Writelog = false;
                                }
                            }
                        }
                        #endregion 获取配置
                    }
                    catch (Exception)
                    {
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
            // Returns the matched device even if the settings check failed, or null when nothing
            // matched.
            return faceManager;
        }

        /// <summary>
        /// Maps each enum member to a new device instance; any member without a case yields null,
        /// which the lookup loops treat as no match.
        /// </summary>
        private static FaceManagerBase GetFaceDevice(Model.ModelTypeNew deviceType, bool isPbCalling)
        {
            FaceManagerBase faceManagerBase = null;
            switch (deviceType)
            {
                case Model.ModelTypeNew.WXFrog:
                    faceManagerBase = new FaceManagerForgForPB();
                    break;
                case Model.ModelTypeNew.Ejeton:
                    faceManagerBase = new FaceManagerEjetonForPB();
                    break;
                case Model.ModelTypeNew.AliDragonfly:
                    faceManagerBase = new FaceManagerDragonflyForPB();
                    break;
            }
            return faceManagerBase;
        }

        private static List<string> GetListName()
        {
            List<string> nameList = new List<string>();
            return nameList;
        }
    }
}
