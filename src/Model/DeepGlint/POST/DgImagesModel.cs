/*
 * Holds one image URL string in its URL property.
 */
namespace FaceRecognition.Model.DeepGlint.POST
{
    public class DgImagesModel
    {
        /// <summary>
        /// 图片url
        /// </summary>
        public string URL { get; set; }
    }
}
