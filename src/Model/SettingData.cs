/*
 * Defines the settings and member data passed between the plug-in and the main program.
 * VipAndSetData bundles a member record with the service settings and two flags.
 * ServiceSettingData describes how to reach a vendor service and keeps its collector interval in
 * range. SettingData and SettingDataKey carry local and global settings as key-value maps, along
 * with their key lists.
 */
using System.Collections.Generic;

namespace FaceRecognition.Model
{
    #region 底层data
    /// <summary>
    /// Voice和FaceSetting的包
    /// </summary>
    class VipAndSetData
    {
        /// <summary>
        /// Defaults to true, so pictures are fetched unless a caller turns this off.
        /// </summary>
        private bool isDownLoadPic = true;
        /// <summary>
        /// 会员信息
        /// </summary>
        internal VipData VipData { set; get; }
        /// <summary>
        /// 底层服务器的一些基础配置
        /// </summary>
        internal FaceSettingData FaceSettingData { set; get; }
        /// <summary>
        /// 是否要获取图片
        /// </summary>
        internal bool IsDownLoadPic { set { isDownLoadPic = value; } get { return isDownLoadPic; } }
        /// <summary>
        /// Defaults to false until a caller sets it.
        /// </summary>
        private bool isGetOne = false;
        /// <summary>
        /// 是否只获取一张脸
        /// </summary>
        internal bool IsGetOne { set { isGetOne = value; } get { return isGetOne; } }
    }
    #endregion


    #region  基础配置
    /// <summary>
    /// 读脸设备服务配置
    /// </summary>
    public class ServiceSettingData
    {
        /// <summary>
        /// 厂家的服务类型
        /// </summary>
        public ModelType ModelType { set; get; }

        /// <summary>
        /// 服务的URL
        /// </summary>
        public string Url { set; get; }

        /// <summary>
        /// 服务的URL2
        /// </summary>
        public string Url2 { set; get; }


        /// <summary>
        /// 服务的URL3
        /// </summary>
        public string Url3 { set; get; }



        /// <summary>
        /// 登录帐户
        /// </summary>
        public string Acc { set; get; }
        /// <summary>
        /// 登录密码
        /// </summary>
        public string Pwd { set; get; }
        /// <summary>
        /// 设备编号
        /// </summary>
        public string DeviceId { set; get; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public DeviceType DeviceType { set; get; }

        /// <summary>
        /// Starts at 30 when TimeSpace is never set.
        /// </summary>
        private int timeSpace = 30;
        /// <summary>
        /// 采集器的间隔时间，1-86400，超出范围时为30
        /// </summary>
        public int TimeSpace
        {
            // The range rule is applied only in this setter, so every value read back lies between
            // 1 and 86400.
            set
            {
                // Out-of-range values reset to 30 instead of moving to the nearest bound: 0 and
                // 90000 both give 30, while 1 and 86400 are kept.
                if (value >= 1 && value <= 86400)
                    timeSpace = value;
                else
                    timeSpace = 30;
            }
            get
            {
                return timeSpace;
            }
        }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 额外的自定义数据
        /// </summary>
        public object OtherData { set; get; }

        public string ShopId { get; set; }
    }

    /// <summary>
    ///要保存的设置数据
    /// </summary>
    public class SettingData
    {
        /// <summary>
        ///本地设置对应的字段data
        /// </summary>
        public Dictionary<string, string> BranchSettingData { set; get; }
        /// <summary>
        ///全局设置对应的字段data
        /// </summary>
        public Dictionary<string, string> SystemSettingData { set; get; }
    }

    /// <summary>
    /// Lists the keys for the two dictionaries in SettingData, keeping branch keys and system keys
    /// apart in the same way.
    /// </summary>
    public class SettingDataKey
    {
        /// <summary>
        ///本地设置对应的字段key list
        /// </summary>
        public List<string> BranchSettingDataKey { set; get; }
        /// <summary>
        ///全局设置对应的字段key list
        /// </summary>
        public List<string> SystemSettingDataKey { set; get; }
    }

    /// <summary>
    /// 会员数据
    /// </summary>
    public class VipData
    {
        /// <summary>
        /// 会员姓名
        /// </summary>
        public string VipName { set; get; }
        /// <summary>
        /// 服务器图片路径
        /// </summary>
        public string PicUrl { set; get; }

        /// <summary>
        /// 电话号码
        /// </summary>
        public string phone { set; get; }
        /// <summary>
        /// 国家区号
        /// </summary>
        public string areacode { set; get; }
        /// <summary>
        /// 身份信息
        /// </summary>
        public string personTypeId { get; set; }
    }
    #endregion

    /// <summary>
    /// SAV 接口
    /// </summary>
    public class SAVData
    {
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardId { set; get; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { set; get; }
        /// <summary>
        /// 电话号码
        /// </summary>
        public string Mobile { set; get; }
        /// <summary>
        /// 金额
        /// </summary>
        public string Amt { set; get; }

        /// <summary>
        /// 其他数据表
        /// </summary>
        public System.Data.DataTable OtherData { set; get; }
    }
}
