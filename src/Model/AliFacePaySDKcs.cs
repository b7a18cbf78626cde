/*
 * Declares the entry points in stp_shared.dll and the delegate type that the library calls back
 * through, with strings marshalled as ANSI and stdcall calls. The info and verify calls report
 * their results only through the delegate that is passed in, not through a return value. The
 * uninstall call takes no strings, so it carries no CharSet.
 */
using System.Runtime.InteropServices;

namespace FaceRecognition.Model
{
    /// <summary>
    /// SDK回调wrap函数声明，wrap函数提供是c++库文件调用，SDK内部通知c#函数声明；到c#假乔SDK的地方
    /// </summary>
    public class AliFacePaySDKcs
    {
        #region _zoloz SDK通知C#处理回调函数声明
        /// <summary>
        /// The delegate has no calling-convention attribute, so it is marshalled with the platform
        /// default, which is stdcall on 32-bit Windows.
        /// </summary>
        public delegate void CallbackDelegate(string info);
        /// <summary>
        /// A delegate passed to native code must stay referenced for as long as the library may
        /// call it; otherwise the garbage collector can collect it while native code still holds
        /// the pointer.
        /// </summary>
        public static CallbackDelegate ZolozInfoCallback;
        public static CallbackDelegate ZolozCallback;
        #endregion

        #region _Zoloz SDK外部函数声明
        //zolozinstall函数，外部调用stp_shared.dllC++函数，用于拉起人脸识别控件初始化
        [DllImport("stp_shared.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void zolozInstall2(string info);

        //zolozGetMetaInfo函数，外部调用stp_shared.dllC++函数，用于调起SDK获取metainfo
        [DllImport("stp_shared.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void zolozGetMetaInfo2(string info, CallbackDelegate ZolozInfoCallback);		

        //zolozVerify函数，外部调用stp_shared.dllC++函数，用于调起SDK获取ftoken的结果
        [DllImport("stp_shared.dll", CharSet = CharSet.Ansi,CallingConvention = CallingConvention.StdCall)]
        public static extern void zolozVerify2(string zimId, string info, CallbackDelegate ZolozCallback);
   
        //zolozUninstall函数，外部调用stp_shared.dllC++函数，用于人脸识别控件关闭
        [DllImport("stp_shared.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void zolozUninstall2();
        #endregion
    }
}
