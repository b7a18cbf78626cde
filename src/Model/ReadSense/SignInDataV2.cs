namespace FaceRecognition.Model.ReadSense
{
    /// <summary>
    /// 登录返回
    /// </summary>
    public class SignInDataV2
    {
        public SignInDataV2Data data { get; set; }
    }

    /// <summary>
    /// 登录返回
    /// </summary>
    public class SignInDataV2Data
    {
        public SignInDataV2User user { get; set; }
    }

    /// <summary>
    /// 登录返回
    /// </summary>
    public class SignInDataV2User
    {
        /// <summary>
        /// 账号
        /// </summary>
        public string account { get; set; }
        /// <summary>
        /// token
        /// </summary>
        public string token { get; set; }
    }


}
