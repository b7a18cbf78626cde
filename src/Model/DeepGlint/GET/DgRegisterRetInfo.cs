namespace FaceRecognition.Model.DeepGlint.GET
{
    public class DgRegisterRetInfo
    {
        /// <summary>
        /// 登记操作ID
        /// </summary>
        public string RegisterID { get; set; }
        /// <summary>
        /// 人脸录入库ID
        /// </summary>
        public string RepoID { get; set; }
        /// <summary>
        /// 基础信息-姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Person ID
        /// </summary>
        public string PersonID { get; set; }
        /// <summary>
        /// Success：成功
        /// Running：运行中
        /// Error：错误
        /// Canceling：取消中
        /// Timeout：超时
        /// </summary>
        public string Status { get; set; }
    }
}
