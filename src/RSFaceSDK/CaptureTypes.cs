using System;
using System.Runtime.InteropServices;

namespace RSFaceSDK
{
    public enum ImageFormat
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
    public struct LPXImage
    {
        public int nWidth;  /**< 图片宽度 */
        public int nHeight; /**< 图片高度 */
        public int nPitch;  /**< 图片高度方向像素个数，等于或大于nHeight */
        public ImageFormat nFormat;  /**< 图片格式 */
        public int nBufLength; /**< 图片数据长度，jpg \png需要，其他固定格式不需要 */
        public IntPtr pData; /**< 数据地址 */
    }

    /**
   \struct RSCapResult

   @brief RSFaceSDK 抓拍数据结构体
   @note 用于表示一个抓拍结果
   */
    public struct RSCapResult
    {
        public int version;								/**< 命令版本编号 */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String uuid;                                /**< 抓拍序列ID */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String capture_at;                          /**< 抓拍时间戳 */
        public int track_id;                               /**< 人脸追踪ID */
        public int direction;                              /**< 人脸运动方向角度 单位 度 */
        public int img_width;                              /**< 抓拍图像宽度 */
        public int img_height;                             /**< 抓拍图像高度 */
        public int face_left;                               /**< 人脸区域左边位置 */
        public int face_top;                               /**< 人脸区域上边位置 */
        public int face_width;                              /**< 人脸区域宽度 */
        public int face_height;                              /**< 人脸区域高度 */
        public float face_score;                            /**< 人脸质量分 未归一化(典型值30-60)，分值越大质量越高 */
        public float face_front;                           /**< 人脸姿态 归一化分值在0-1之间，分值越大正面度越好 */
        public float face_blur;                            /**< 人脸清晰度 归一化分值在0-1之间，分值越大表示越清晰 */
        public int face_age;                              /**< 预测年龄 */
        public int face_gender;                            /**< 男、女概率 */
        public int face_liveness;                          /**< 是否为活体 可信值 */
        public float confidence_value;						   /**< 试活体可信程度 */
    };

    /**
    \brief 抓拍回调函数预定义
    @param obj 初始化抓拍库时，传入的参数
    @param imgArr 抓拍得到的人脸、背景图片图片地址；
                 数组保序：face_img,bg_img，其中图像为RS_IMAGE_JPEG格式;允许为NULL,做后续附加使用
    @param faceCnt 目前保留值，用0
    @param capResult 抓拍结果数据结构，具体见RSCapResult定义
    @retval 函数返回值，为0时，返回成功；否则代表SDK内部异常，后续可能会导致SDK无法工作
    */

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int CapFrameCallBackFun(IntPtr obj, IntPtr imgArr, int faceCnt, IntPtr capResult);
}
