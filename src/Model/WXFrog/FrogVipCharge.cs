using System.Collections.Generic;

namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// 会员充值信息
    /// </summary>
    class FrogVipCharge
    {
        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal real_amt { get; set; }
        /// <summary>
        /// 推荐人信息
        /// </summary>
        public List<FrogChargeInfo> recharges { get; set; }
    }
    /// <summary>
    /// 推荐人信息
    /// </summary>
    public class FrogChargeInfo
    {
        /// <summary>
        /// 推荐人会员号
        /// </summary>
        public string card_no { get; set; }
        /// <summary>
        /// 推荐人积分
        /// </summary>
        public decimal recharge_amt { get; set; }
    }
}
