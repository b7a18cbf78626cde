namespace FaceRecognition.Model
{
    /// <summary>
    /// 设置信息信息
    /// </summary>
    public class SettingDataNew
    {
        /// <summary>
        /// 人脸类型
        /// </summary>
        public string DeviceType { get; set; }
        /// <summary>
        /// WXFrog类型的识别器所要连接的IP地址
        /// </summary>
        public string ipAddress { get; set; }
        /// <summary>
        /// Dragonfly、Eject类型的识别器所要链接的COM口编号
        /// </summary>
        public string ComPort { get; set; }

    }
}
