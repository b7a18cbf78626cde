namespace FaceRecognition.Model
{
    /// <summary>
    /// 获取AliZolozID函数中注册设备需要的机构参数（如果不需要则为空）
    /// </summary>
    public class AliinputParam
    {
        /// <summary>
        /// mac
        /// </summary>
        public string wifimac { get; set; }
        /// <summary>
        /// wifimacdaz
        /// </summary>
        public string deviceMac { get; set; }
        /// <summary>
        /// deviceNum
        /// </summary>
        public string deviceNum { get; set; }
        /// <summary>
        /// storeCode
        /// </summary>
        public string storeCode { get; set; }
        /// <summary>
        /// merchantId
        /// </summary>
        public string merchantId { get; set; }
        /// <summary>
        /// partnerId
        /// </summary>
        public string partnerId { get; set; }
        /// <summary>
        /// appId
        /// </summary>
        public string appId { get; set; }

    }
}
