/*
 * Declares stdcall P/Invoke bindings into one native DLL. The send calls take a command type and
 * an ANSI string. One send also reads a reply into a caller-sized StringBuilder within a timeout.
 * A last call registers a reporting callback.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace FaceRecognition
{
    public class AliTinyAPI
    {
        #region Dragonfly_Param
        //设备写入回调
        public delegate void CallbackDelegate(int tinyCmdType, StringBuilder info);//回调
        #endregion

        const string dllName = "DragonflyComm.dll";
        [DllImport(dllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]//指定调用的函数和参数
        public static extern void Send2com(int tinyCmdType, string info);
        [DllImport(dllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int AsyncSend2Com(int tinyCmdType, string info);
        #region Dragonfly_Define
        /// <summary>
        /// The delegate passed here must stay referenced for as long as the DLL can call it, or the
        /// garbage collector may free it; the static pCbDragonfly field can hold it.
        /// </summary>
        [DllImport(dllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void SetDragonflyCallback(CallbackDelegate pCbDragonfly);

        //同步发送数据给Com口设备，并等待返回结果
        [DllImport(dllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]//指定调用的函数和参数
        public static extern int Send2comAndRead(int tinyCmdType, string pData, StringBuilder pOutData, int iOutLen, int iOutTimeMillions);
        //声明外部回调函数
        public static CallbackDelegate pCbDragonfly;
        #endregion
    }
}
