namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// 底层相关设备的设备模块的信息(会员消费模块)
    /// </summary>
    class FrogModelMainChargeForPB
    {
        /// <summary>
        /// 数据
        /// </summary>
        public FrogVipCharge Data { set; get; }
    }
}
