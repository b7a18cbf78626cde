namespace FaceRecognition.Model.ReadSense
{
    /// <summary>
    /// 以图搜图返回的数据
    /// </summary>
    internal class RegisterResult
    {
        /// <summary>
        /// 客户ID
        /// </summary>
        public long id { get; set; }

        /// <summary>
        /// 顾客姓名
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 顾客头像
        /// </summary>
        public Avatar avatar { get; set; }

        /// <summary>
        /// 人员ID
        /// </summary>
        public string person_id { get; set; }
    }
}
