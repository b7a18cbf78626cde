namespace FaceRecognition.Model
{
    public enum ModelType
    {
        NONE,
        ReadSense,
        Reconova,
        DeepGlint,
        FormData,
        WeiXin //主动攻击型微信接口
    }

    public enum ModelTypeNew
    {
        NONE,
        WXFrog,      // 腾讯青蛙
        AliDragonfly,   // 阿里蜻蜓
        Ejeton         // 一体机专用
    }

    /// <summary>
    /// 设备枚举
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// 电脑
        /// </summary>
        dianji = 1,
        /// <summary>
        /// 吸顶机(大设备)
        /// </summary>
        qiangji = 2,
        /// <summary>
        /// 微型相机（小设备）
        /// </summary>
        microcamera = 3,

        /// <summary>
        /// 深网视界
        /// </summary>
        DeepGlint = 4,
        /// <summary>
        /// 微型相机V2视图通道
        /// </summary>
        microcameraV2 = 5,
        /// <summary>
        /// 腾讯青蛙
        /// </summary>
        WXFrog = 6
    }
    public enum FuncResultStatus
    {
        Fail, Success
    }

    public enum WxFacePayInitStatus
    {
        /// <summary>
        /// 无
        /// </summary>
        NONE,
        /// <summary>
        /// 监视开始到
        /// </summary>
        Init,
        /// <summary>
        /// 获取AppId
        /// </summary>
        GetAppId,
        /// <summary>
        /// 获取RawData
        /// </summary>
        GetRawData,
        /// <summary>
        /// 获取认证相关信息
        /// </summary>
        GetAuthInfo,
        /// <summary>
        /// 已完成
        /// </summary>
        Finished
    }
}
