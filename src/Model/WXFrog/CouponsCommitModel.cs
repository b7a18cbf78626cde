using System.Collections.Generic;


namespace FaceRecognition.Model.WXFrog
{
    public class CouponsCommitModel
    {
      
        /// <summary>
        /// 流水单号
        /// </summary>
        public string flow_no {get; set; }

        /// <summary>
        /// 优惠券列表
        /// </summary>
        public List<CouponInfo> coupons { get; set; }
       
        /// <summary>
        /// 优惠券数量
        /// </summary>
        public int coupon_num {get; set; }
       
        /// <summary>
        ///订单实收金额
        /// </summary>
         public decimal real_amt {get; set; }
    }
}
