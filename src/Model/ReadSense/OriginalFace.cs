namespace FaceRecognition.Model.ReadSense
{
    /// <summary>
    /// 此信息用于返回一个图片url信息
    /// </summary>
    public class OriginalFace
    {
        /// <summary>
        /// 图片的url地址
        /// </summary>
        public string url { get; set; }
    }
}
