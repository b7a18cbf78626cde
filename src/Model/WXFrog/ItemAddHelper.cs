using System.Collections.Generic;

namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// 开发辅助函数
    /// 商店pos每次销售中商品添加辅助类
    /// </summary>
    public class ItemAddHelper
    {

        /// <summary>
        /// 添加商品项目
        /// </summary>
        /// <param name="listPB"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public FrogItemListPB AddItemList(FrogItemListPB listPB, FrogItemInfo item)
        {
            if (listPB != null && listPB.itemList != null && item != null)
            {
                listPB.itemList.Add(item);
            }
            return listPB;
        }
        /// <summary>
        /// 开始新的一单商品
        /// </summary>
        /// <returns></returns>
        public FrogItemListPB GetNewInstance()
        {
            return new FrogItemListPB
            {
                itemList = new List<FrogItemInfo>()
            };
        }
        /// <summary>
        ///  创建单个商品对象
        /// </summary>
        /// <param name="com_no"></param>
        /// <param name="item_no"></param>
        /// <param name="item_name"></param>
        /// <param name="sale_price"></param>
        /// <param name="sale_qty"></param>
        /// <param name="sale_money"></param>
        /// <returns></returns>
        public FrogItemInfo CreateSellListData(int com_no, string item_no, string item_name, decimal sale_price, decimal sale_qty, decimal sale_money)
        {
            return new FrogItemInfo { com_no = com_no, item_no = item_no, item_name = item_name, sale_price = sale_price, sale_qty = sale_qty, sale_money = sale_money };
        }
    }
}
