using FaceRecognition.Model.Reconova;

namespace FaceRecognition.Model
{
    public class FaceAgeDataPB
    {
        /// <summary>    
        /// 年龄段范围
        /// </summary>    
        public string age_range = "0";

        /// <summary>    
        /// 满足该属性段的数量
        /// </summary>    
        public long count;
    }
    public class FaceDataPB
    {
        public int Age;

        /// <summary>    
        /// 人脸标识
        /// </summary>    
        public string FaceID = "";

        /// <summary>    
        /// 人脸图片的地址
        /// </summary>    
        public string PicUrl = "";

        public string ErrMsg = "";
    }

    public class FaceSettingDataPB
    {
        #region 属性集合


        /// <summary>
        /// 模型类型
        /// </summary>
        public int ModelType { get; set; }
        /// <summary>
        /// 请求URL
        /// </summary>
        public string Url { get; set; }

        public string Url2 { get; set; }


        /// <summary>
        /// 账户
        /// </summary>
        public string Acc { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Pwd { get; set; }

        /// <summary>
        /// 门店ID
        /// </summary>
        public string ShopId { get; set; }

        /// <summary>
        /// 设备编号
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// 属性秘钥
        /// </summary>
        public string FaceKey { get; set; }

        /// <summary>
        /// 属性秘钥
        /// </summary>
        public string FaceSecret { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public int DeviceType { get; set; }

        /// <summary>
        /// 接口调用周期 时间范围：(1秒-24小时)
        /// </summary>
        private int timeSpace = 30;
        /// <summary>
        /// 接口调用周期 时间范围：(1秒-24小时)
        /// </summary>
        public int TimeSpace
        {
            get
            {
                return timeSpace;
            }
            set
            {
                if (value >= 1 && value <= 3600 * 24)
                {
                    timeSpace = value;
                }
                else
                {
                    timeSpace = 30;
                }
            }
        }

        /// <summary>
        /// VIP群组ID
        /// </summary>
        public string VipGroupId { get; set; }

        /// <summary>
        /// 锁对象——READ SENSE登录信息
        /// </summary>
        private object _rsSignDataLock = new object();
        /// <summary>
        /// 锁对象——READ SENSE登录信息
        /// </summary>
        private object _rsLigSignDataLock = new object();
        /// <summary>
        /// 锁对象——Reconova Token信息
        /// </summary>
        private object _rnSignDataLock = new object();
        /// <summary>
        /// READ SENSE登录信息
        /// </summary>
        private FaceRecognition.Model.ReadSense.SignInData _rsSignData;
        /// <summary>
        /// READ SENSE登录信息
        /// </summary>
        public FaceRecognition.Model.ReadSense.SignInData RsSignData
        {
            get
            {
                lock (_rsSignDataLock)
                {
                    return _rsSignData;
                }
            }
            set
            {
                lock (_rsSignDataLock)
                {
                    _rsSignData = value;
                }
            }
        }

        /// <summary>
        /// READ SENSE登录信息
        /// </summary>
        private FaceRecognition.Model.ReadSense.SignInData _rsLigSignData;
        /// <summary>
        /// READ SENSE登录信息
        /// </summary>
        public FaceRecognition.Model.ReadSense.SignInData RsLigSignData
        {
            get
            {
                lock (_rsLigSignDataLock)
                {
                    return _rsLigSignData;
                }
            }
            set
            {
                lock (_rsLigSignDataLock)
                {
                    _rsLigSignData = value;
                }
            }
        }




        /// <summary>
        /// Reconova Token信息
        /// </summary>
        private RnTokenData _rnSignData;
        /// <summary>
        /// Reconova Token信息
        /// </summary>
        public RnTokenData RnSignData
        {
            get
            {
                lock (_rnSignDataLock)
                {
                    return _rnSignData;
                }
            }
            set
            {
                lock (_rnSignDataLock)
                {
                    _rnSignData = value;
                }
            }
        }

        #endregion

        /// <summary>    
        /// 错误信息
        /// </summary>    
        public string ErrMsg = "";

    }

    public class FaceSexDataPB
    {
        /// <summary>    
        /// 女 的数量
        /// </summary>    
        public long female;

        /// <summary>    
        /// 男 的数量
        /// </summary>    
        public long male;

        /// <summary>    
        /// 未知 的数量
        /// </summary>    
        public long unknown;
    }

    public class FaceTotalDataPB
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
        public FaceAgeDataPB[] FaceAgeDataArr { get; set; }

        /// <summary>    
        /// 性别数据
        /// </summary>    
        public FaceSexDataPB FaceSexDataPB { get; set; }

        /// <summary>    
        /// 错误信息
        /// </summary>    
        public string ErrMsg = "";

        #endregion
    }

    public class PLInfoForPB
    {
        private int x;
        private int y;
        private int width;
        private int height;

        public int X { get => x; set => x = value; }
        public int Y { get => y; set => y = value; }
        public int Width { get => width; set => width = value; }
        public int Height { get => height; set => height = value; }
        public int aaa { get => _aaa; set => _aaa = value; }

        int _aaa;


    }

}
