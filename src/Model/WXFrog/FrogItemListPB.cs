using System.Collections.Generic;


namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// 支付请求传递的数据结构
    /// </summary>
    public class FrogItemListPB
    {
        /// <summary>
        /// 商品列表  
        /// </summary>
        public List<FrogItemInfo> itemList { get; set; }
    }
}
