using Newtonsoft.Json;

namespace FaceRecognition.Model.DeepGlint
{
    /// <summary>
    /// 搜索
    /// </summary>
    public class DgPostFaceList
    {
        #region 查询
        /// <summary>
        /// 当次查询结果数限制
        /// </summary>
        public int Limit { get; set; }
        /// <summary>
        /// 0：起始时间向过去
        /// 1：起始时间向将来
        /// </summary>
        public int Direction { get; set; }
        /// <summary>
        /// 查询起始时间
        /// </summary>
        public int DirectionTime { get; set; }
        /// <summary>
        /// 查询过车别单ID
        /// </summary>
        public string TripID { get; set; }
        /// <summary>
        /// 查询过车别
        /// </summary>
        public string PersonID { get; set; }
        /// <summary>
        /// 查询过车相机组
        /// </summary>
        public string[] DeviceGroupIDs { get; set; }
        /// <summary>
        /// 查询过车相机ID
        /// </summary>
        public string[] LogicDeviceIDs { get; set; }
        /// <summary>
        /// 查询时间边界开始时间
        /// </summary>
        public long StartTime { get; set; }
        /// <summary>
        /// 查询时间边界结束时间
        /// </summary>
        public long EndTime { get; set; }
        #endregion
    }
}
