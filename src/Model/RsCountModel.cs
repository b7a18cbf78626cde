using FaceRecognition.Model;
using FaceRecognition.Model.ReadSense;
using System.Collections.Generic;

namespace FaceRecognition.Model
{
    #region 实时人流数据
    /// <summary>    
    /// 实时人流数据
    /// </summary>    
    public class FaceTotalData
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
        public List<FaceAgeData> FaceAgeDataList { get; set; }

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
    #endregion

    #region    实时小时流量
    public class FaceHoursData
    {
        /// <summary>    
        /// 0点到2点产生的流量
        /// </summary>    
        private long _zero;
        /// <summary>    
        /// 2点到4点产生的流量
        /// </summary>    
        private long _two;
        /// <summary>    
        /// 4点到6点产生的流量
        /// </summary>    
        private long _four;
        /// <summary>    
        /// 6点到8点产生的流量
        /// </summary>    
        private long _six;
        /// <summary>    
        /// 8点到10点产生的流量
        /// </summary>    
        private long _eight;
        /// <summary>    
        /// 10点到12点产生的流量
        /// </summary>    
        private long _ten;
        /// <summary>    
        /// 12点到14点产生的流量
        /// </summary>    
        private long _twelve;
        /// <summary>    
        /// 14点到16点产生的流量
        /// </summary>    
        private long _fourteen;
        /// <summary>    
        /// 16点到18点产生的流量
        /// </summary>    
        private long _sixteen;
        /// <summary>    
        /// 18点到20点产生的流量
        /// </summary>    
        private long _eighteen;
        /// <summary>    
        /// 20点到22点产生的流量
        /// </summary>    
        private long _twenty;
        /// <summary>    
        /// 22点到24点产生的流量
        /// </summary>    
        private long _twenty_two;

        /// <summary>    
        /// 0点到2点产生的流量
        /// </summary>    
        public long zero { get { return _zero; } set { _zero = value; } }
        /// <summary>    
        /// 2点到4点产生的流量
        /// </summary>    
        public long two { get { return _two; } set { _two = value; } }
        /// <summary>    
        /// 4点到6点产生的流量
        /// </summary>    
        public long four { get { return _four; } set { _four = value; } }
        /// <summary>    
        /// 6点到8点产生的流量
        /// </summary>    
        public long six { get { return _six; } set { _six = value; } }
        /// <summary>    
        /// 8点到10点产生的流量
        /// </summary>    
        public long eight { get { return _eight; } set { _eight = value; } }
        /// <summary>    
        /// 10点到12点产生的流量
        /// </summary>    
        public long ten { get { return _ten; } set { _ten = value; } }
        /// <summary>    
        /// 12点到14点产生的流量
        /// </summary>    
        public long twelve { get { return _twelve; } set { _twelve = value; } }
        /// <summary>    
        /// 14点到16点产生的流量
        /// </summary>    
        public long fourteen { get { return _fourteen; } set { _fourteen = value; } }
        /// <summary>    
        /// 16点到18点产生的流量
        /// </summary>    
        public long sixteen { get { return _sixteen; } set { _sixteen = value; } }
        /// <summary>    
        /// 18点到20点产生的流量
        /// </summary>    
        public long eighteen { get { return _eighteen; } set { _eighteen = value; } }
        /// <summary>    
        /// 20点到22点产生的流量
        /// </summary>    
        public long twenty { get { return _twenty; } set { _twenty = value; } }
        /// <summary>    
        /// 22点到24点产生的流量
        /// </summary>    
        public long twenty_two { get { return _twenty_two; } set { _twenty_two = value; } }

    }
    #endregion

    #region   实时性别数据
    /// <summary>    
    /// 实时性别数据
    /// </summary>    
    public class FaceSexData
    {
        /// <summary>    
        /// 女 的数量
        /// </summary>    
        public long? female { get; set; }

        /// <summary>    
        /// 男 的数量
        /// </summary>    
        public long? male { get; set; }

        /// <summary>    
        /// 未知 的数量
        /// </summary>    
        public long? unknown { get; set; }
    }
    #endregion
}
