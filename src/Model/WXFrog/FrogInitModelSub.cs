namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// 青蛙优化版新底层数据模型
    /// </summary>
    class FrogInitModelSub
    {
        /// <summary>
        /// 数据标识
        /// </summary>
        public string id { get; set; }
        
        /// <summary>
        /// 对应数据的设置值
        /// </summary>
        public string setValue { get; set; }
    }
}
