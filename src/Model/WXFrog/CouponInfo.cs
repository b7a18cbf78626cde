using Newtonsoft.Json;

namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// 优惠券列表
    /// </summary>
    public class CouponInfo
    {
        /// <summary>
        /// 优惠金额
        /// </summary>
         public decimal face_amt { get; set; }

        /// <summary>
        /// 优惠券简述
        /// </summary>
         public string desc_short { get; set; }

        /// <summary>
        /// 使用条件
        /// </summary>
         public string condition_use { get; set; }

        /// <summary>
        /// 生效时间
        /// </summary>
         public string effect_date { get; set; }

        /// <summary>
        /// 失效时间
        /// </summary>
         public string expire_date { get; set; }

        /// <summary>
        /// 优惠券描述
        /// </summary>
         public string desc_detail { get; set; }
    }

}
