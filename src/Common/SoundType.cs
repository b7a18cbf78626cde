using System.Media;
using System.Windows.Forms;

namespace FaceRecognition.Common
{
    public enum SoundType
    {
        /// <summary>
        /// 员工离职，刷脸未识别
        /// </summary>
        FaceRec,
        /// <summary>
        /// 支付成功
        /// </summary>
        PaySuccess
    }
}
