namespace FaceRecognition.Model.ReadSense
{
    /// <summary>
    /// 登录返回
    /// </summary>
    public class SignInDataV2
    {
        public SignInDataV2_sub1 data { get; set; }
    }

    /// <summary>
    /// 登录返回
    /// </summary>
    public class SignInDataV2_sub1
    {
        public SignInDataV2_sub2 user { get; set; }
    }

    /// <summary>
    /// 登录返回
    /// </summary>
    public class SignInDataV2_sub2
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
