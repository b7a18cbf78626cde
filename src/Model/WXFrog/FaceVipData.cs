/*
 * Carries a single spay_channel string and no other data.
 */
using Newtonsoft.Json;

namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// 会员人脸开通接口使用
    /// </summary>
    public class FaceVipData
    {
        public string spay_channel { get; set; }
    }
}
