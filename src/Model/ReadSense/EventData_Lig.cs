/*
 * Describes one face capture event as received from a service, with snake_case names that match
 * the JSON keys. Nullable ids and times let absent values stay null; original_face and best_face
 * share one face type, while first_face uses another.
 */
using System;

namespace FaceRecognition.Model.ReadSense
{
    /// <summary>
    /// 人脸信息
    /// </summary>
    public class EventData_Lig
    {
        public long id { get; set; }
        public string person_id /*人员ID*/ { get; set; }
        public long? device_id { get; set; }
        public long? customer_id { get; set; }

        /// <summary>
        ///     事件类型
        /// </summary>
        public string event_type { get; set; }
        public OriginalFace original_face { get; set; }
        public string status { get; set; }
        public DateTime? capture_at { get; set; }
        public DateTime? created_at { get; set; }
        public string device_name { get; set; }
        public long? shop_id { get; set; }
        public string shop_name { get; set; }
        public string track_id { get; set; }
        public OriginalFace best_face { get; set; }
        public FirstFace first_face { get; set; }
    }
}
