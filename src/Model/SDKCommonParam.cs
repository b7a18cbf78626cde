namespace FaceRecognition.Model
{
    /// <summary>    
    /// 调用SDK的定义类
    /// </summary>    
    public class SDKCommonParam
    {
        /// <summary>    
        /// 接口类型
        /// </summary>    
        public string cmd { get; set; } 

        /// <summary>    
        /// 版本号
        /// </summary>    
        public string version { get; set; }
        /// <summary>    
        /// 时间戳
        /// </summary>    
        public long now { get; set; } 
    }

    /// <summary>    
    /// 调用SDK的定义类
    /// </summary>    
    public class SDKComParmEX
    {
        /// <summary>    
        /// 接口类型
        /// </summary>    
        public string cmd { get; set; }

        /// <summary>    
        /// 版本号
        /// </summary>    
        public string version { get; set; }
        /// <summary>    
        /// 时间戳
        /// </summary>    
        public long now { get; set; }

        /// <summary>    
        /// 公众账号ID，固定传
        /// </summary>    
        public string appid { get; set; }
        /// <summary>    
        /// 服务商商户号
        /// </summary>    
        public string mch_id { get; set; }
        /// <summary>    
        /// 子商户号
        /// </summary>    
        public string sub_mch_id { get; set; }
        /// <summary>    
        /// 门店id
        /// </summary>    
        public string store_id { get; set; }
        /// <summary>    
        /// 通联平台流水号
        /// </summary>    
        public string out_trade_no { get; set; }
        /// <summary>    
        /// 交易金额
        /// </summary>    
        public string total_fee { get; set; }
        /// <summary>    
        /// 在获取授权时的face_authtype字段值
        /// </summary>    
        public string face_authtype { get; set; }
        /// <summary>    
        /// 授权码
        /// </summary>    
        public string authinfo { get; set; }

        /// <summary>    
        /// 人脸码使用的屏幕，为0时表示启动人脸的应用程序所在窗体（仅在 wxpayface_working过程中启用）
        /// </summary>    
        public string screen_index { get; set; }
    }

    /// <summary>    
    /// 人脸code和openid
    /// </summary>    
    public class FaceCodeAndOpenID
    {
        /// <summary>    
        /// 人脸识别码
        /// </summary>    
        public string face_code { get; set; }
        /// <summary>    
        /// 用户标识
        /// </summary>    
        public string openid { get; set; }

        /// <summary>    
        /// 返回 带参数则必须有
        /// </summary>    
        public string return_code { get; set; }
        /// <summary>    
        /// 返回 带参数则必须有
        /// </summary>    
        public string return_msg { get; set; }
    }

    /// <summary>    
    /// 查询结果数据结构
    /// </summary>    
    public class UpdateResult
    {
        /// <summary>    
        /// 接口类型
        /// </summary>    
        public string cmd { get; set; }

        /// <summary>    
        /// 版本号
        /// </summary>    
        public string version { get; set; }
        /// <summary>    
        /// 时间戳
        /// </summary>    
        public long now { get; set; }

        /// <summary>    
        /// 服务商AppID
        /// </summary>    
        public string appid { get; set; }
        /// <summary>    
        /// 服务商商户号
        /// </summary>    
        public string mch_id { get; set; }
        /// <summary>    
        /// 门店ID
        /// </summary>    
        public string store_id { get; set; }
        /// <summary>    
        /// 授权码
        /// </summary>    
        public string authinfo { get; set; }
        /// <summary>    
        /// 人脸支付结果
        /// </summary>    
        public string payresult { get; set; }
    }

    /// <summary>    
    /// 结束人脸模式数据结构
    /// </summary>    
    public class StopWxpayface
    {
        /// <summary>    
        /// 接口类型
        /// </summary>    
        public string cmd { get; set; }

        /// <summary>    
        /// 版本号
        /// </summary>    
        public string version { get; set; }
        /// <summary>    
        /// 时间戳
        /// </summary>    
        public long now { get; set; }

        /// <summary>    
        /// 服务商AppID
        /// </summary>    
        public string appid { get; set; }
        /// <summary>    
        /// 服务商商户号
        /// </summary>    
        public string mch_id { get; set; }
        /// <summary>    
        /// 授权码
        /// </summary>    
        public string authinfo { get; set; }
    }

    /// <summary>    
    /// 识别人脸重试的数据结构
    /// </summary>    
    public class InitRef
    {
        /// <summary>    
        /// 返回 带参数则必须有
        /// </summary>    
        public string return_code { get; set; }
        /// <summary>    
        /// 返回 带参数则必须有
        /// </summary>    
        public string return_msg { get; set; }
    }

    /// <summary>    
    /// 接口的返回
    /// </summary>    
    public class RawData
    {
        /// <summary>    
        /// 接口返回
        /// </summary>    
        public string rawdata { get; set; }

        /// <summary>    
        /// 返回 帶參數則必有
        /// </summary>    
        public string return_code { get; set; }
        /// <summary>    
        /// 返回 帶參數則必有
        /// </summary>    
        public string return_msg { get; set; }
    }

    /// <summary>    
    /// 微信故障上报接口
    /// </summary>    
    public class UploadTradeInfoWX
    {
        /// <summary>    
        /// 子商户号
        /// </summary>    
        public string sub_mch_id { get; set; }
        /// <summary>    
        /// 商户订单号
        /// </summary>    
        public string out_trade_no { get; set; }
    }

    /// <summary>    
    /// 支付宝故障上报接口
    /// </summary>    
    public class UploadTradeModel
    {
        /// <summary>    
        /// 接口类型
        /// </summary>    
        public string cmd { get; set; }

        /// <summary>    
        /// 版本号
        /// </summary>    
        public string version { get; set; }
        /// <summary>    
        /// 时间戳
        /// </summary>    
        public long now { get; set; }

        /// <summary>    
        /// 特约商户ID
        /// </summary>    
        public string mch_id { get; set; }
        /// <summary>    
        /// 特约商户下属门店ID
        /// </summary>    
        public string sub_mch_id { get; set; }
        /// <summary>    
        /// 商户系统交易号，由商户系统生成
        /// </summary>    
        public string out_trade_no { get; set; }
    }

}
