/*
 * Base class for device managers. Most operations are virtual and, unless a subclass overrides
 * them, return a failed MainRefMsgForPB whose message names the device instead of throwing.
 * Subclasses must supply the device name and type. The static LoadSettingHandler lets the host
 * program answer setting lookups by key.
 */
using FaceRecognition.Model;
using FaceRecognition.Model.WXFrog;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace FaceRecognition
{
    /// <summary>
    /// 人脸设备管理基类
    /// </summary>
    [ComVisible(true)]
    public abstract class FaceManagerBase
    {
        /// <summary>
        /// 主程序提供的读取设置的方法：传入设置项名称，返回设置项的键值
        /// </summary>
        public static FaceRecDel<Dictionary<string, string>, List<string>> LoadSettingHandler { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public abstract string FaceDeviceName { get; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public abstract ModelTypeNew FaceDeviceType { get; }

        /// <summary>
        /// 获取服务端设置项名称
        /// </summary>
        public virtual string GetServerSettingKeys()
        {
            return string.Empty;
        }

        /// <summary>
        /// 获取初始化键值
        /// </summary>
        public virtual string GetInitKeys()
        {
            return string.Empty;
        }

        /// <summary>
        /// 设备未提供的操作
        /// </summary>
        protected MainRefMsgForPB NotSupported()
        {
            // The message includes FaceDeviceName, so the abstract property must be usable by the
            // time any default operation is called.
            return new MainRefMsgForPB { status = false, Msg = "设备[" + FaceDeviceName + "]不支持此操作" };
        }

        /// <summary>
        /// Each operation below is optional. A subclass overrides only the ones its device
        /// supports, and callers check status and Msg on the reply rather than catching exceptions.
        /// </summary>
        public virtual MainRefMsgForPB InitPB(string initMsg) { return NotSupported(); }
        public virtual MainRefMsgForPB ClearDataPB() { return NotSupported(); }
        public virtual MainRefMsgForPB ClearVipDataPB() { return NotSupported(); }
        public virtual MainRefMsgForPB ClearListDataPB() { return NotSupported(); }
        public virtual MainRefMsgForPB FaceDisablePB() { return NotSupported(); }
        public virtual MainRefMsgForPB ItemCommitPB(FrogModelMainForPB Data, FrogItemListPB pbList) { return NotSupported(); }
        public virtual MainRefMsgForPB VipIdentifyPB(string channel = "") { return NotSupported(); }
        public virtual MainRefMsgForPB VipQueryPB() { return NotSupported(); }
        public virtual MainRefMsgForPB VipCommitPB(VipCommitModel CommitModel, CouponListPB pbList) { return NotSupported(); }
        public virtual MainRefMsgForPB VipChargePB(FrogChargeInfo Data) { return NotSupported(); }
        public virtual MainRefMsgForPB PayIdentityPB(int PayMode = 1, string channel = "") { return NotSupported(); }
        public virtual MainRefMsgForPB PayQueryPB() { return NotSupported(); }
        public virtual MainRefMsgForPB FaceCodeQueryPB() { return NotSupported(); }
        public virtual MainRefMsgForPB FaceCodeCleanPB() { return NotSupported(); }
        public virtual MainRefMsgForPB PhoneQueryOpenPB() { return NotSupported(); }
        public virtual MainRefMsgForPB PhoneQueryClosePB() { return NotSupported(); }
    }
}
