/*
 * Plain property bags for a face-payment result with code, message, trade numbers and user id, and
 * for a liveness result that holds only the user id.
 */
namespace FaceRecognition.Model
{
    /// <summary>
    /// 支付返回参数
    /// </summary>
    public class AliFacePayResult
    {
        public string code { get; set; }
        public string msg { get; set; }
        public string trade_no { get; set; }
        public string out_trade_no { get; set; }
        public string uid { get; set; }
    }

    //活体返回参数
    public class AliFaceLiveResult
    {
        public string uid { get; set; }
    }   
}
