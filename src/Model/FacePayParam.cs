using SissAlipay2Core;
using SissWxpayCore;
using System;
using System.Collections.Generic;

namespace FaceRecognition.Model
{
    /// <summary>    
    /// 人脸支付时的参数
    /// </summary>    
    [Serializable]
    public class FacePayParam
    {
        /**微信参数**/
        /// <summary>    
        /// 子商户
        /// </summary>
        public string sub_mch_id { get; set; }
        /// <summary>    
        /// 门店id
        /// </summary>
        public string store_id { get; set; }
        /// <summary>    
        /// 门店名称
        /// </summary>
        public string store_name { get; set; }

        /// <summary>    
        /// 单号
        /// </summary>
        public string flow_no { get; set; }
        /// <summary>    
        /// 支付金额
        /// </summary>
        public string total_fee { get; set; }
        /// <summary>    
        /// 已售数量
        /// </summary>
        public string quantity { get; set; }

        //以下字段在通用混合模式时必填
        /// <summary>    
        /// 商户微信PAY密钥
        /// </summary>
        public string key { get; set; }

        /// <summary>    
        /// 加密锁ID
        /// </summary>
        public string softdog_id { get; set; }

        /// <summary>    
        /// 操作员编号
        /// </summary>
        public string siss_oper_id { get; set; }
        /// <summary>    
        /// 操作员名称
        /// </summary>
        public string siss_oper_name { get; set; }

        /// <summary>    
        /// POS机编号
        /// </summary>
        public string siss_posid { get; set; }

        /// <summary>    
        /// 商品详情
        /// </summary>
        public List<ali_goods_detail> goods_detail_wx { get; set; }

        /**支付宝参数**/

        /// <summary>    
        /// 商品详情
        /// </summary>
        public List<goods_detail> goods_detail_ali { get; set; }

        /// <summary>    
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>    
        /// app_id
        /// </summary>
        public string appId { get; set; }

        /// <summary>    
        /// 公钥
        /// </summary>
        public string publicKey { get; set; }

        /// <summary>    
        /// 私钥
        /// </summary>
        public string privateKey { get; set; }

        /// <summary>    
        /// 代授权方式
        /// </summary>
        public int is_isv_auth { get; set; }

        /// <summary>    
        /// 设备类型
        /// </summary>    
        public string DeviceType { get; set; }
    }

    /// <summary>    
    /// 人脸支付初始化时的参数
    /// </summary>    
    [Serializable]
    public class FaceInitParam
    {
        /// <summary>    
        /// 子商户
        /// </summary>
        public string sub_mch_id { get; set; }
        /// <summary>    
        /// 门店id
        /// </summary>
        public string store_id { get; set; }
        /// <summary>    
        /// 门店名称
        /// </summary>
        public string store_name { get; set; }
    }
}
