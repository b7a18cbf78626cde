namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// 设备基础设置
    /// </summary>
    class DeviceSettingData
    {
        /// <summary>
        /// 设备类型
        /// </summary>
        internal ModelTypeNew DeviceType { set; get; }
        /// <summary>
        /// ip地址
        /// </summary>
        internal string ipAddress { set; get; }
        /// <summary>
        /// 串口地址
        /// </summary>
        internal string ComPort { set; get; }
    }

    /// <summary>
    /// 底层相关设备的底层数据
    /// </summary>
    public class FrogModelMain<T>
    {
        /// <summary>
        /// 数据
        /// </summary>
        public T Data { set; get; }
    }

    /// <summary>
    /// ForPb相关设备的底层数据
    /// </summary>
    public class FrogModelMainForPB
    {
        /// <summary>
        /// 数据
        /// </summary>
        public FrogItemData Data { set; get; }
    }
    /// <summary>
    /// 相关设备的底层数据
    /// </summary>
    public class FrogModelMain_Ex<T>
    {
        /// <summary>
        /// 设备类型识别
        /// </summary>
        public string CmdType { set; get; }
        /// <summary>
        /// 数据
        /// </summary>
        public T Data { set; get; }
    }

    /// <summary>
    /// ForPb相关设备的底层数据
    /// </summary>
    public class FrogModelMainForPB_Ex
    {
        /// <summary>
        /// 设备类型识别
        /// </summary>
        public string CmdType { set; get; }
        /// <summary>
        /// 数据
        /// </summary>
        public FrogItemData Data { set; get; }
    }
}
