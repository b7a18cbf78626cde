namespace FaceRecognition.Model
{
    /// <summary>
    /// SDK返回metainfo判断结果class
    /// </summary>
    public class MetaInfo
    {
        /// <summary>
        /// SDK返回codeMetaInfo
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// SDK返回metainfoMetaInfo
        /// </summary>
        public string metainfo { get; set; }

    }

    /// <summary>
    /// SDK返回info判断结果class
    /// </summary>
    public class AliFaceInfo
    {
        /// <summary>
        /// SDK返回的人脸识别结果
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// SDK返回的人脸识别ftoken
        /// </summary>
        public string ftoken { get; set; }
        /// <summary>
        /// SDK返回的提示信息
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// SDK返回的人脸识别zimId
        /// </summary>
        public string zimId { get; set; }
        /// <summary>
        /// SDK返回的人脸识别结果
        /// </summary>
        public string result { get; set; }

    }

    /// <summary>
    /// SDK返回Verify调用后获取的facepayid,ftoken是活体核验唯一凭证，alipayUid作为用户唯一凭证；
    /// </summary>
    public class AliFacePayid
    {
        /// <summary>
        /// 活体人脸核验的token
        /// </summary>
        public string ftoken { get; set; }
        /// <summary>
        /// 生物估值的返回用户alipay的userid
        /// </summary>
        public string alipayUid { get; set; }

    }

    #region FaceDataReturn
    /// <summary>
    /// 返回值
    /// </summary>
    public class FaceDataReturn
    {
        /// <summary>
        /// 状态
        /// </summary>
        public bool status { get; set; }
        /// <summary>
        /// 返回信息
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 订单
        /// </summary>
        public string outTradeNo { get; set; }
        /// <summary>
        /// ALIUID
        /// </summary>
        public string Uid { get; set; }
        /// <summary>
        /// 人脸code
        /// </summary>
        public string FaceCode { get; set; }
        /// <summary>
        /// AppId
        /// </summary>
        public string appId { get; set; }
        /// <summary>
        /// 子商户号
        /// </summary>
        public string mch_id { get; set; }
        /// <summary>
        /// 付款方式
        /// </summary>
        public FacePayType FaceDeviceType { get; set; }
    }


    /// <summary>
    /// 返回值
    /// </summary>
    public class FaceDataReturnALI
    {
        /// <summary>
        /// 状态
        /// </summary>
        public bool status { get; set; }
        /// <summary>
        /// 返回信息
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 订单
        /// </summary>
        public string outTradeNo { get; set; }
        /// <summary>
        /// 后端支付宝返回信息
        /// </summary>
        public string info { get; set; }

    }

    /// <summary>
    /// 返回值
    /// </summary>
    public class FaceDataReturnWX
    {
        /// <summary>
        /// 状态
        /// </summary>
        public bool status { get; set; }
        /// <summary>
        /// 返回信息
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 订单
        /// </summary>
        public string outTradeNo { get; set; }
        /// <summary>
        /// 人脸code
        /// </summary>
        public string FaceCode { get; set; }
        /// <summary>
        /// OpenId
        /// </summary>
        public string OpenId { get; set; }
        /// <summary>
        /// AppId
        /// </summary>
        public string AppId { get; set; }
        /// <summary>
        /// 子商户号
        /// </summary>
        public string Mch_id { get; set; }
        /// <summary>
        /// 订单
        /// </summary>
        public string OutTradeNo { get; set; }
    }
    #endregion
}
