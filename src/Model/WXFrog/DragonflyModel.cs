namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// 蜻蜓串口请求数据
    /// </summary>
    public class DragonflyModelMain<T>
    {
        /// <summary>
        /// 目标
        /// </summary>
        public string target { get; set; }
        /// <summary>
        /// 内容
        /// </summary>
        public ContentData<T> content { get; set; }
    }

    /// <summary>
    /// 蜻蜓串口请求内容
    /// </summary>
    public class ContentData<T>
    {
        /// <summary>
        /// 方法
        /// </summary>
        public string method { get; set; }
        /// <summary>
        /// 数据
        /// </summary>
        public T Data { get; set; }
    }

    /// <summary>
    /// 蜻蜓串口返回数据
    /// </summary>
    public class DragonflyRefModel
    {
        public DragonflyRefContent content { get; set; }
    }

    /// <summary>
    /// 蜻蜓串口返回内容
    /// </summary>
    public class DragonflyRefContent
    {
        public string method { get; set; }
        public string status { get; set; }
        public DragonflyRefData data { get; set; }
    }

    /// <summary>
    /// 蜻蜓串口返回的会员及支付信息
    /// </summary>
    public class DragonflyRefData
    {
        public string buyerId { get; set; }
        public string phoneNo { get; set; }
        public string barCode { get; set; }
    }
}
