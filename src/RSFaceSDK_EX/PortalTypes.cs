using System;
using System.Runtime.InteropServices;

namespace RSFaceSDK_EX
{
    public enum ImageFormats
    {
        XPF_PIX_FORMAT_GRAY = 0,      /**< 灰度图 */
        XPF_PIX_FORMAT_BGR888 = 1,       /**< Bgr颜色排列的334颜色格式图 */
        XPF_PIX_FORMAT_NV21 = 2,       /**< NV21格式图 x264和神思解码能支持，海思车牌快速识别压缩库可以支持 */
        XPF_PIX_FORMAT_BGRA8888 = 3,       /**< bgra颜色排列的8888颜色格式图 */
        XPF_PIX_FORMAT_NV12 = 4,       /**< NV12格式图 x264和神思解码能支持 */
        XPF_PIX_FORMAT_YUV_I420 = 5,       /**< YUV I420格式图 */
        XPF_PIX_FORMAT_YV12 = 6,       /**< YUV YV12格式图 */
        XPF_PIX_FORMAT_YUV_422P = 7,       /**< YUV 422P格式图 */

        XPF_PIX_FORMAT_BIN_JPEG = 8,       /**< JPEG压缩格式图 */
        XPF_PIX_FORMAT_BIN_PNG = 9,       /**< PNG压缩格式图 */
    };

    /**    
    \struct LPXImage
    
    @brief RSFaceSDK 图片结构体
    @note 用于表示一张图片
    */
    public struct LPXImages
    {
        public int nWidth;  /**< 图片宽度 */
        public int nHeight; /**< 图片高度 */
        public int nPitch;  /**< 图片高度方向像素个数，等于或大于nHeight */
        public ImageFormats nFormat;  /**< 图片格式 */
        public int nBufLength; /**< 图片数据长度，jpg \png需要，其他固定格式不需要 */
        public IntPtr pData; /**< 数据地址 */
    }

    /// <summary>
    /// 注册用户信息
    /// </summary>
    public struct customer_s
    {
        public int id;/**< 注册客户ID */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String name;/**< 注册客户名称 */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String phone;/**<  手机号 */
        public LPXImages face_image;/**< 人脸图像*/
        public int customer_group_id;/**< 注册客户组 */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String person_uuid;/**< SDK返回的PERSONID */
    };
    /// <summary>
    /// 注册客户组
    /// </summary>
    public struct customer_group_s
    {
        public int id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] name;/**< 客户组名称 */
        public int shop_id;/**< 门店 */
    };
    /// <summary>
    /// 管理员
    /// </summary>
    public struct admin_s
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String phone;/**< 手机号 */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String password;/**< 口令 */
    };
    /// <summary>
    /// 设备
    /// </summary>
    public struct device_s
    {
        public int id;/**< 设备ID */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String name;/**< 设备名称 */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String mac_address;/**<  Mac地址 */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String device_type;/**< 设备类型 */
        public int shop_id;/**<  门店 */
    };
    /// <summary>
    /// 门店
    /// </summary>
    public struct shop_s
    {
        public int id;/**< 门店ID */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] name;/**< 门店名称 */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] province_name;/**< 省份 */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] city_name;/**< 城市 */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] district_name;/**< 区 */
    };
    /// <summary>
    /// 抓拍原始参数
    /// </summary>
    public struct recog_param_s
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String capture_at;          /**< 抓拍时间戳 */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String mac_address;          /**< 设备编码 */
        public int track_id;               /**< 抓拍人脸追踪ID */
        public float face_front;           /**< 人脸姿态 归一化分值在0-1之间，分值越大正面度越好 */
        public float face_blur;            /**< 人脸清晰度 归一化分值在0-1之间，分值越大表示越清晰 */
        public float face_score;           /**< 人脸质量分 未归一化(典型值30-60)，分值越大质量越高 */
        public int face_width;             /**< 刷脸人脸宽度 */
        public int face_height;            /**< 刷脸人脸高度 */
        public int img_width;              /**< 刷脸原图宽度 */
        public int img_height;             /**< 刷脸原图高度 */
        public float confidence_value;     /**< 试活体可信程度 */
        public LPXImages face_image;		/**< JPEG格式图片 */
    }
    /// <summary>
    /// 识别结果
    /// </summary>
    public struct recog_result_s {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String person_uuid;					/**< SDK返回的PERSONID */
    }
}
