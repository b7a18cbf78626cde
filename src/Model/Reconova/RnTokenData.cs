/*
 * Holds the fields of a token reply, each kept as plain text.
 */
namespace FaceRecognition.Model.Reconova
{
    /// <summary>
    /// 获取token的返回数据类
    /// </summary>
    public class RnTokenData
    {
        public string redirectUri { get; set; }
        public string clientId { get; set; }
        public string token { get; set; }
        public string refreshToken { get; set; }
    }
}
