using System.Collections.Generic;


namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// 支付请求传递的数据结构
    /// </summary>
    public class CouponListPB
    {
        /// <summary>
        /// 优惠券列表
        /// </summary>
        public List<CouponInfo> itemList { get; set; }
    }
}
