namespace FaceRecognition.Model.Reconova
{
    /// <summary>
    /// 注册返回
    /// </summary>
    public class RnRegResult
    {
        /// <summary>
        /// 人员编码
        /// </summary>
        public string personCode { get; set; }
        /// <summary>
        /// 注册登记人的会员卡号(类型为人 为必传参)
        /// </summary>
        public string customerNo { get; set; }
        /// <summary>
        /// 注册人的姓名
        /// </summary>
        public string personName { get; set; }
    }
}
