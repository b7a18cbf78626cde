using Newtonsoft.Json;

namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// 人脸支付数据
    /// </summary>
    public class FacePayData
    {
        /// <summary>
        ///  是否用人脸扫描
        /// </summary>
        public int face_enable { get; set; }
        public string spay_channel { get; set; }
    }
}
