namespace FaceRecognition.Model
{
    /// <summary>
    /// 刷脸支付类型
    /// </summary>
    public enum FacePayType
    {
        /// <summary>
        /// 无
        /// </summary>
        NONE,
        /// <summary>
        /// 微信支付
        /// </summary>
        WxFacePay,
        /// <summary>
        /// 支付宝支付
        /// </summary>
        AliFacePay,
        /// <summary>
        /// 支付宝微信刷脸支付
        /// </summary>
        AliFacePayAndWxFacePay
    }
}
