/*
 * One sale line, created by ItemAddHelper.CreateSellListData; the numeric fields are set
 * independently, and nothing checks that sale_money equals sale_price times sale_qty.
 */
using Newtonsoft.Json;

namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// 项目内容
    /// </summary>
    public class FrogItemInfo
    {
        public int com_no { get; set; }
        /// <summary>
        ///  3
        /// </summary>
        public string item_no { get; set; }
        /// <summary>
        /// 4
        /// </summary>
        public string item_name { get; set; }
        /// <summary>
        /// 5
        /// </summary>
        public decimal sale_price { get; set; }
        /// <summary>
        /// 1
        /// </summary>
        public decimal sale_qty { get; set; }
        /// <summary>
        /// 5.00
        /// </summary>
        public decimal sale_money { get; set; }
    }
}
