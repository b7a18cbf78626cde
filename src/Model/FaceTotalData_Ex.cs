using System.Collections.Generic;

namespace FaceRecognition.Model
{
    /// <summary>    
    /// 小时数据
    /// </summary>    
    public class FaceTotalData_Ex
    {
        #region 人流数


        /// <summary>    
        /// 人流数总和
        /// </summary>    
        private long _pTotal;
        /// <summary>    
        /// 人流数总和
        /// </summary>    
        public long PeopleTotal
        {
            get
            {
                return _pTotal;
            }
            set
            {
                _pTotal = value;
            }
        }

        /// <summary>    
        /// 小时数据
        /// </summary>    
        public FaceHoursData FaceHoursData { get; set; }

        /// <summary>    
        /// 年龄段数据
        /// </summary>    
        public List<FaceAgeData_Ex> FaceAgeDataList { get; set; }

        /// <summary>    
        /// 性别数据
        /// </summary>    
        public FaceSexData FaceSexData { get; set; }


        /// <summary>    
        /// 供应商自行开发无需提供
        /// </summary>    
        public BuyData BuyData { get; set; }

        /// <summary>    
        /// 客群流转详情
        /// </summary>    
        public CustomerFlow CustomerFlow { get; set; }

        #endregion
    }

}
