namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// 初始化后服务器返回的应用程序相关的一些公共数据
    /// </summary>
    public class ServerRefModel
    {
        /// <summary>
        /// 返回代码 存储状态代码，当值为1时表示初始化成功，否则初始化失败
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 返回信息 存储状态代码对应的状态信息
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 店铺收款账户 
        /// </summary>
        public string openId { get; set; }
        /// <summary>
        /// 支付子账户
        /// </summary>
        public string subOpenId { get; set; }
        /// <summary>
        /// 人脸支付发起密钥令牌
        ///此字段会有如下几种内容：
        // 为空时表示该设备不是被分配的识别设备
        //“nofeature”表示该设备是被分配的识别设备
        //“enabled”表示该识别设备已被启用
        //“安卓识别设备运行密钥”任何人脸识别设备一次发起请求获得的令牌
       /// </summary>
        public string face_code { get; set; }
        /// <summary>
        /// 当前版本
        /// </summary>
        public string app_version {get;set;} 
    }
}
