/*
 * Plain data shapes: AllCountData carries a time label with customer, male, female and VIP counts
 * plus age buckets, and DownInfo<T> wraps any payload in one Data property.
 */
using System.Collections.Generic;

namespace FaceRecognition.Model.ReadSense
{
    /// <summary>
    /// 全部的人脸信息+app_id
    /// </summary>
    public class AllCountData
    {
        /// <summary>
        /// 时间
        /// </summary>
        public string time { get; set; }

        public long customer_count { get; set; }

        public long male_count { get; set; }

        public long female_count { get; set; }


        public long vip_count { get; set; }

        public List<FaceAgeData_Ex> age_count { get; set; }
    }

    /// <summary>
    /// 下发信息
    /// </summary>
    public class DownInfo<T>
    {
        public T Data { get; set; }
    }
}
