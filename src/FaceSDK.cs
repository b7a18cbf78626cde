/*
 * Wraps a native face-service call that takes and returns raw bytes. A request string is encoded
 * as UTF-8 and copied into unmanaged memory, then passed to the native function with its byte
 * length. When the call returns 0, the native response buffer is copied into a managed UTF-8
 * string, and the native side is then asked to release it. A separate helper rebuilds a string
 * dictionary, inserting its keys in ordinal order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace FaceRecognition
{
    /// <summary>    
    /// SDK类
    /// </summary>    
    public class FaceSDK
    {
        /// <summary>    
        /// FaceSDK核心方法
        /// </summary>    
        /// <param name="reqBuf">请求的指针</param>
        /// <param name="reqSize">请求长度</param>
        /// <param name="resBuf">返回的指针</param>
        /// <param name="resSize">返回长度</param>
        /// <returns>0成功,具体错误请参照8.2错误码</returns>
        [DllImport("WxpayFaceSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static extern int wxpayCallFaceService(IntPtr reqBuf, uint reqSize, out IntPtr pRespBuf, out uint pRespSize);


        /// <summary>    
        /// FaceSDK资源回收方法
        /// </summary>    
        /// <param name="pRespBuf">返回的指针</param>
        /// <returns></returns>
        [DllImport("WxpayFaceSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static extern int wxpayReleaseResponse(out IntPtr pRespBuf);

        /// <summary>    
        /// FaceSDK核心方法包装 
        /// </summary>    
        /// <param name="req">请求(需要放PostData了)</param>
        /// <param name="resp">返回(传引用)</param>
        /// <returns></returns>
        public static int CallWxpayFaceService(string req, ref string resp)
        {
            

            // The length sent is the UTF-8 byte count, not the character count: "{}" gives 2
            // bytes, while each Chinese character takes 3.
            byte[] b_req = System.Text.Encoding.UTF8.GetBytes(req);

            // This buffer is owned by this method and is freed with FreeHGlobal after the native
            // call has returned.
            IntPtr inPutPtr = Marshal.AllocHGlobal(b_req.Length);
            Marshal.Copy(b_req, 0, inPutPtr, b_req.Length);

            //申明参数返回变量
            IntPtr pRespBuf;
            uint pRespSize;



            //调用DLL包方法
            int ret = wxpayCallFaceService(inPutPtr, (uint)b_req.Length, out pRespBuf, out pRespSize);


            //接收该包传出参数
            if (ret == 0)
            {
                // The response is read only on a zero return code; on any other code, resp keeps
                // the value the caller passed in.
                byte[] resultBytes = new byte[pRespSize];//缓冲数组
                Marshal.Copy(pRespBuf, resultBytes, 0, (int)pRespSize);   //复制指针内的内容到缓冲数组里
                resp = System.Text.Encoding.UTF8.GetString(resultBytes);

                // Release comes only after the bytes are copied, because the managed string no
                // longer refers to native memory.
                wxpayReleaseResponse(out pRespBuf); //释放返回内存
            } 
            
            Marshal.FreeHGlobal(inPutPtr);

            return ret;

        }

        /// <summary>    
        /// 排序字典
        /// </summary>    
        /// <param name="sArray">字典</param>
        /// <returns>排序后的字典</returns>
        public static Dictionary<string, string> AsciiDictionary(Dictionary<string, string> sArray)
        {
            // The result holds the same pairs as the input; only the order in which keys are added
            // changes.
            Dictionary<string, string> result = new Dictionary<string, string>();
            string[] keys = sArray.Keys.ToArray();

            // CompareOrdinal compares UTF-16 code units, so uppercase sorts before lowercase: keys
            // {"b","A","a"} become "A","a","b".
            Array.Sort(keys, string.CompareOrdinal);

            foreach (var k in keys)
            {
                string v = sArray[k];
                result.Add(k, v);
            }

            return result;
        }

    }
}
