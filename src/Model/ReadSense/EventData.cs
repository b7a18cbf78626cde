using FaceRecognition.Model;
using FaceRecognition.Model.ReadSense;
using System;

namespace FaceRecognition.Model.ReadSense
{
    /// <summary>
    /// 用于返回一个event信息
    /// </summary>
    public class EventData
    {
        /// <summary>
        /// event ID
        /// </summary>
        public long id { get; set; }

        /// <summary>
        /// 人脸ID
        /// </summary>
        public string face_id { get; set; }

        /// <summary>
        /// 顾客ID
        /// </summary>
        public string person_id { get; set; }

        /// <summary>
        /// 设备ID
        /// </summary>
        public long? device_id { get; set; }

        /// <summary>
        /// 顾客ID
        /// </summary>
        public long? customer_id { get; set; }

        /// <summary>
        /// event类型
        /// </summary>
        public string event_type { get; set; }

        /// <summary>
        /// 原始人脸照网站
        /// </summary>
        public OriginalFace original_face { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        public int? age { get; set; }

        /// <summary>
        /// 性别(0女1男-1无法识别)
        /// </summary>
        public long? gender { get; set; }

        /// <summary>
        /// 抓拍时间
        /// </summary>
        public DateTime? capture_at { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? created_at { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string device_name { get; set; }

        /// <summary>
        /// 门店ID
        /// </summary>
        public long? shop_id { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string shop_name { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string shop_uuid { get; set; }

        /// <summary>
        /// 顾客信息
        /// </summary>
        public Customer customer { get; set; }
    }
}
