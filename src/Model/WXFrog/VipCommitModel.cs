/*
 * Plain data object for member details: number, name, decimal balances, mobile, string flags, and
 * a coupon count and list.
 */
using System.Collections.Generic;


namespace FaceRecognition.Model.WXFrog
{
    public class VipCommitModel
    {
        public string vip_no { get; set; }
        public string vip_name { get; set; }
        public decimal vip_accnum { get; set; }
        
        public decimal residual_amt { get; set; }
        
        public string mobile { get; set; }
        
        public string saving_flag { get; set; }
        
        public string acc_flag { get; set; }
        /// <summary>
        /// 暂时没有优惠券功能，所以这里传递默认值就可以了
        /// </summary>
        public int coupon_num { get; set; }
        
        /// <summary>
        /// Nothing ties coupon_num to coupons.Count; callers must keep the two consistent
        /// themselves.
        /// </summary>
        public List<CouponInfo> coupons { get; set; }
         /// <summary>
         /// 使用积分计划数量
         /// </summary>
        public int use_num { get; set; }
       


    }
   
}
