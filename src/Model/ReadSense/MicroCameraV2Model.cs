using Emgu.CV.Structure;

namespace FaceRecognition.Model.ReadSense
{
    /// <summary>
    /// 微秒摄像头V2数据类
    /// </summary>
    public class MicroCameraV2Model
    {
        /// <summary>
        /// 微秒摄像头返回
        /// </summary>
        public class RefModel
        {
            /// <summary>
            /// 返回第一个人的数据
            /// </summary>
            public PersonModel Person0 { get; set; }
            /// <summary>
            /// 总的人数
            /// </summary>
            public int FaceCount { get; set; }
            /// <summary>
            /// 时间
            /// </summary>
            public string Time { get; set; }

            /// <summary>
            /// 状态 ："Running"
            /// </summary>
            public string Status { get; set; }
        }
        /// <summary>
        /// 人数据类
        /// </summary>
        public class PersonModel
        {
            /// <summary>
            /// 第三方提供的ID
            /// </summary>
            public string PersonId { get; set; }
            /// <summary>
            /// 摄像头ID
            /// </summary>
            public string TrackId { get; set; }
            /// <summary>
            /// 人脸坐标
            /// </summary>
            public string Rect { get; set; }
        }


        /// <summary>
        /// 微秒摄像头参数转换
        /// </summary>
        public class Faceparam
        {
            /// <summary>
            /// 命令
            /// </summary>
            /// <value>The cmd.</value>
            public string Cmd { get; set; }
            /// <summary>
            /// 状态  paused resumed
            /// </summary>
            public int Status { get; set; }
        }
    }
}
