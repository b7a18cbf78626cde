using Newtonsoft.Json;
namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// Apk信息
    /// </summary>
    public class ApkInfo
    {
        /// <summary>
        /// Apk的版本
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 包名
        /// </summary>
        public string package { get; set; }
    }
}
