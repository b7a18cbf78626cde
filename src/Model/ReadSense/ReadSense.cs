/*
 * Shapes for deserializing sign-in and customer records from the remote face platform, plus thin
 * subclasses of the shared hourly, age and sex statistics types. Property names match the
 * platform's lowercase JSON fields.
 */
using System;
using System.Collections.Generic;

namespace FaceRecognition.Model.ReadSense
{
    #region 登录

    /// <summary>    
    /// 签到进来
    /// </summary>    
    public class SignInData
    {
        public string id { get; set; }
        public string phone { get; set; }
        public string role { get; set; }
        /// <summary>
        /// Elsewhere this value is sent as "Bearer " + auth_token in the authorization header of
        /// event queries.
        /// </summary>
        public string auth_token { get; set; }
        public string stuff_status { get; set; }
        /// <summary>
        /// The avatar URL sits two levels down, under profile.avatar.url.
        /// </summary>
        public Profile profile { get; set; }
    }

    public class Profile
    {
        public Avatar avatar { get; set; }
        public string full_name { get; set; }
    }

    public class Avatar
    {
        public string url { get; set; }
    }
    #endregion

    #region VIP数据

    /// <summary>    
    /// 顾客数据
    /// </summary>    
    public class Customer
    {
        public long id { get; set; }
        public string name { get; set; }
        public string gender { get; set; }
        /// <summary>
        /// Nullable numbers and dates let a field that is missing or null in the response
        /// deserialize without error.
        /// </summary>
        public int? age { get; set; }
        public string dob { get; set; }
        public string card_id { get; set; }
        public string phone { get; set; }
        public Avatar avatar { get; set; }
        public OriginalFace original_face { get; set; }
        public long? events_count { get; set; }
        public DateTime? capture_at { get; set; }
        public DateTime? last_capture_at { get; set; }
        public DateTime? created_at { get; set; }
        public string person_id { get; set; }
        public string comment { get; set; }
        public List<string> customer_groups_name { get; set; }
        public string last_event_shop_name { get; set; }
        public string last_event_device_name { get; set; }
        public string status { get; set; }
    }

    #endregion

    #region    小时流量
    /// <summary>    
    /// 小时流量
    /// </summary>    
    public class HoursData : FaceHoursData
    {
    }
    #endregion

    #region    年龄段
    /// <summary>    
    /// 年龄段
    /// </summary>    
    public class AgeData : FaceAgeData
    {

    }
    #endregion

    #region 性别
    /// <summary>    
    /// 性别
    /// </summary>    
    public class SexData : FaceSexData
    {
        /// <summary>
        /// Adds a no_face count to the female, male and unknown counts inherited from FaceSexData.
        /// </summary>
        public long? no_face { get; set; }
    }
    #endregion
}
