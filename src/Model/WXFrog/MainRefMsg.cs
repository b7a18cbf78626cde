/*
 * Defines the replies handed back to the main program: a status flag, a message, payload data and
 * the match identifier from the older comparison. MainRefMsg takes any payload type, while
 * MainRefMsgForPB fixes the payload to ServerRefModel and is marked visible to COM.
 */
using System.Runtime.InteropServices;

namespace FaceRecognition.Model.WXFrog
{
    /// <summary>
    /// 返回给主程序的数据
    /// </summary>
    public class MainRefMsg<T>
    {
        /// <summary>
        /// 状态
        /// </summary>
        public bool status { set; get; }

        /// <summary>
        /// 返回消息
        /// </summary>
        public string Msg { set; get; }

        /// <summary>
        /// 返回数据
        /// </summary>
        public T MsgData { set; get; }

        /// <summary>
        /// 老系统对比结果uid
        /// </summary>
        public string UidOrFaceCode { get; set; }
    }

    /// <summary>
    /// ForPb返回刷脸参数模型
    /// </summary>
    [ComVisible(true)]
    public class MainRefMsgForPB 
    {
        /// <summary>
        /// 状态
        /// </summary>
        public bool status { set; get; }

        /// <summary>
        /// 返回消息
        /// </summary>
        public string Msg { set; get; }

        /// <summary>
        /// The payload has a concrete type here because a COM-visible class cannot expose a generic
        /// parameter.
        /// </summary>
        public ServerRefModel MsgData { get; set; }
                
        public string AppVersion { get; set; }

        /// <summary>
        /// 老系统对比结果uid
        /// </summary>
        public string UidOrFaceCode { get; set; }
        public string phoneNo { get; set; }
    }
}
