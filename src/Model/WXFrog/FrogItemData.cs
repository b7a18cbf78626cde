using System.Collections.Generic;


using Newtonsoft.Json;

namespace FaceRecognition.Model.WXFrog
{  
    /// <summary>
    /// 支付请求传递的数据结构
    /// </summary>
    public class FrogItemData
    {
        /// <summary>
        ///  销售单号.必输。传入的flow_no规则要求：前6位是posid，打印小票flow_no要一致  
        /// </summary>
        public string flow_no { get; set; }
        /// <summary>
        /// 订单实收金额  必输
        /// </summary>
        public decimal real_amt { get; set; }
        /// <summary>
        /// 积分抵现优惠  可空
        /// </summary>
        public decimal promotion_amt { get; set; }
        /// <summary>
        /// 商品列表  必输
        /// </summary>
        public List<FrogItemInfo> items { get; set; }
    }
   
}
