using Newtonsoft.Json;

namespace FaceRecognition.Model.DeepGlint
{
    #region 测试
    /// <summary>
    /// 搜索
    /// </summary>
    public class DgGetFaceList
    {
        public string FaceID { get; set; }
        public string PersonID { get; set; }

        public string Gender { get; set; }

        public int? Age { get; set; }
        public string ImageUrl { get; set; }
    }

    /// <summary>
    /// 主Get
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DgMainGet<T>
    {
        /// <summary>
        /// 默认：0，出现错误时：其他值
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// 请求返回数据
        /// </summary>
        public T Data { get; set; }
        /// <summary>
        /// 默认：OK，出现错误时：错误信息
        /// </summary>
        public string Msg { get; set; }
    }
    #endregion


}
