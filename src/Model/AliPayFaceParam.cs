namespace FaceRecognition.Model
{
    /// <summary>
    /// 获取AliZolozID函数中注册设备需要的机构参数（如果不需要则为空）
    /// </summary>
    public class AliPayFaceParam
    {
        /// <summary>
        /// 服务商的pid
        /// </summary>
        public string isv_pid { get; set; }
        /// <summary>
        /// 特约商户的pid
        /// </summary>
        public string mch_pid { get; set; }

    }
}
