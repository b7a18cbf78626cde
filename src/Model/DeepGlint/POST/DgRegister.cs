using System.Collections.Generic;

namespace FaceRecognition.Model.DeepGlint.POST
{
    public class DgRegister
    {
        /// <summary>
        /// 人脸录入库ID
        /// </summary>
        public string RepoID { get; set; }
        /// <summary>
        /// 基础信息-姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 基础信息-自定义ID
        /// </summary>
        public string ExternalID { get; set; }
        /// <summary>
        /// 基础信息-备注
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// 指定Person ID，可以为空。若该人员不存在，返回错误；要加入的人员已有该人脸图，返回错误；若该参数为空，使用指定人员库的命名空间构建新的Person ID
        /// </summary>
        public string ForcePersonID { get; set; }
        /// <summary>
        /// 图片列表，图片大小不能超过10M
        /// </summary>
        public List<DgImagesModel> Images { get; set; }
    }
}
