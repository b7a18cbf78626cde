// Stand-in for the payment-core libraries (SissAlipay2Core, SissWxpayCore): only the goods-detail
// types that FacePayParam holds, as plain data in the Alipay / WeChat Pay goods_detail shape.
using System;

namespace SissAlipay2Core
{
    /// <summary>Alipay goods_detail item; price in yuan.</summary>
    [Serializable]
    public class ali_goods_detail
    {
        public string goods_id { get; set; }
        public string goods_name { get; set; }
        public int quantity { get; set; }
        public string price { get; set; }
    }
}

namespace SissWxpayCore
{
    /// <summary>WeChat Pay goods_detail item; price in fen.</summary>
    [Serializable]
    public class goods_detail
    {
        public string goods_id { get; set; }
        public string goods_name { get; set; }
        public int quantity { get; set; }
        public int price { get; set; }
    }
}
