using System;

namespace FaceRecognition.Model.ReadSense
{
    /// <summary>
    /// 用于返回一个event信息
    /// </summary>
    public class FirstFace
    {
        /// <summary>
        /// event ID
        /// </summary>
        public long id { get; set; }

        /// <summary>
        /// 最佳的event ID
        /// </summary>
        public long? best_face_event_id { get; set; }

        /// <summary>
        /// 初始的event ID
        /// </summary>
        public long? first_face_event_id { get; set; }

        /// <summary>
        /// 人脸uuid
        /// </summary>
        public string face_uuid { get; set; }

        /// <summary>
        /// 原始人脸照网站
        /// </summary>
        public OriginalFace capture_face { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        public int? age { get; set; }

        /// <summary>
        /// 性别(0女1男-1无法识别)
        /// </summary>
        public long? gender { get; set; }

        /// <summary>
        /// 人脸评分
        /// </summary>
        public double face_score { get; set; }

        /// <summary>
        /// 抓拍时间
        /// </summary>
        public DateTime? capture_at { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? created_at { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? updated_at { get; set; }
    }
}
