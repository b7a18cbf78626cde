/*
 * Recognition result; MicroFaceNoWindows.CallBack sets FaceID and PicUrl, while Pic and the
 * nullable Age are plain properties.
 */
namespace FaceRecognition.Model
{
    public class FaceData
    {
        public string FaceID { get; set; }
        public string PicUrl { get; set; }
        public System.Drawing.Image Pic { get; set; }
        /// <summary>
        /// 年龄
        /// </summary>
        public int? Age { get; set; }
    }
}
