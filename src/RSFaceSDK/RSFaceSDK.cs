/*
 * Wraps the native face-capture library behind one handle, and turns the pointers it returns into
 * managed values. The constructor opens the native context and records whether that worked in
 * initState, which every later call checks or updates. StartFaceCapture registers the stored frame
 * callback and then starts capture. Unit clears the callback and closes the context. TypeConver
 * copies image structures, arrays of capture results and raw byte buffers out of native memory.
 */
using System;
using FaceRecognition.Model;
using System.Runtime.InteropServices;
using FaceRecognition.Common;

namespace RSFaceSDK
{
    /**
     * @brief RSFaceCaptureSDK功能类
     *        
     */
    public class RSFaceCaptureSDK
    {
        /// <summary>
        /// Native context handle filled by rsFaceCaptureInit; every other native call in this class
        /// passes it back unchanged.
        /// </summary>
        private IntPtr rsHandle = IntPtr.Zero;
        /// <summary>
        /// 0 means the native context is open; -1 means it was never opened or has been closed. Any
        /// other value is the failing init code.
        /// </summary>
        private int initState = -1;
        /// <summary>
        /// Keeps a reference to the delegate for as long as this object lives, because the native
        /// side holds it as a function pointer after registration.
        /// </summary>
        private CapFrameCallBackFun CapFrameCall = null;
        /// <summary>
        /// Exceptions are logged and swallowed, so a failed construction shows up only as initState
        /// != 0, and StartFaceCapture then returns -1.
        /// </summary>
        public RSFaceCaptureSDK(CapFrameCallBackFun CapFrameCall)
        {
            try
            {
                //初始化
                initState = RSFaceCaptureSDK.rsFaceCaptureInit(out rsHandle);
                if (initState == 0)
                {
                    this.CapFrameCall = CapFrameCall;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteErrLog("RSFaceCaptureSDK构造函数异常！", ex);
            }
        }

        /**
         * @brief 获取版本信息
         * @return  string  版本
         */
        public string GetVersion()
        {
            // Before a successful init there is no handle to query, so an empty string stands in
            // for the version.
            if (initState != 0) { return string.Empty; }
            IntPtr versionPtr = RSFaceCaptureSDK.rsFaceCaptureVersion(rsHandle);
            string version = Marshal.PtrToStringAnsi(versionPtr).ToString();
            return version;
        }

        /**
         * @brief     SDK注销
         * @return    void
         */
        public void Unit()
        {
            try
            {
                // The callback is unregistered first so the native side stops calling into managed
                // code before the context is closed.
                RSFaceCaptureSDK.rsFaceSetCaptureFrameCallback(rsHandle, null, IntPtr.Zero);
                // initState drops to -1 only when the uninit call reports 0; on any other result
                // the previous state is kept.
                initState = RSFaceCaptureSDK.rsFaceCaptureUnInit(out rsHandle) == 0 ? -1 : initState;
            }
            catch (Exception ex)
            {
                LogWriter.WriteErrLog("Unit注销方法异常", ex);
            }
        }
        /**
         * @brief  开启SDK抓拍
         * 
         * @return  0开启成功 -1未初始化 -2开启失败
         */
        public int StartFaceCapture(IntPtr obj)
        {
            try
            {
                if (initState != 0) { return -1; }
                // The obj pointer is handed to the native side unchanged together with the
                // callback.
                int callbackCode = RSFaceCaptureSDK.rsFaceSetCaptureFrameCallback(rsHandle, this.CapFrameCall, obj);
                int startCode = RSFaceCaptureSDK.rsFaceCaptureStart(rsHandle);
                // Success needs both the callback registration and the start to return 0; if
                // either fails, the method falls through to -2.
                if (startCode == 0 && callbackCode == 0)
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteErrLog("StartFaceCapture初始化方法异常", ex);
            }
            return -2;
        }

        #region SDK接口
        /// <summary>
        /// All entry points use stdcall, and each returns 0 on success except rsFaceCaptureVersion,
        /// which returns a pointer to an ANSI string.
        /// </summary>
        [DllImport("FaceCapture.dll", CallingConvention = CallingConvention.StdCall)]
        protected static extern int rsFaceCaptureInit(out IntPtr rsHandle);

        [DllImport("FaceCapture.dll", CallingConvention = CallingConvention.StdCall)]
        protected static extern IntPtr rsFaceCaptureVersion(IntPtr rsHandle);

        [DllImport("FaceCapture.dll", CallingConvention = CallingConvention.StdCall)]
        protected static extern int rsFaceCaptureStart(IntPtr rsHandle);

        [DllImport("FaceCapture.dll", CallingConvention = CallingConvention.StdCall)]
        protected static extern int rsFaceCaptureUnInit(out IntPtr rsHandle);

        [DllImport("FaceCapture.dll", CallingConvention = CallingConvention.StdCall)]
        protected static extern int rsFaceSetCaptureFrameCallback(IntPtr handle, [MarshalAs(UnmanagedType.FunctionPtr)] CapFrameCallBackFun cb_func, IntPtr obj);



        #endregion
    }

    public class TypeConver
    {
        /**
         * @brief 	将指针转换为图片结构
         * @param   imgArr  传入指针
         * @return  LPXImage
         */
        public static LPXImage ToLPXImage(IntPtr imgArr)
        {
            // The pointer must address a block laid out as LPXImage; the fields are copied into a
            // new managed value.
            return (LPXImage)Marshal.PtrToStructure(imgArr, typeof(LPXImage));
        }
        /**
         * @brief 	将人脸检测结果指针转换为人脸检测结果数组
         * @param   capResult	人脸检测结果指针
         * @param   faceCnt     人脸Cnt
         * @return  RSCapResult[]
        */
        public static RSCapResult[] ToRSCapResultArray(IntPtr capResult, int faceCnt)
        {

            RSCapResult[] capResults = new RSCapResult[faceCnt];
            for (int i = 0; i < faceCnt; i++)
            {
                int size = Marshal.SizeOf(typeof(RSCapResult));
                // Results lie back to back in native memory, so item i starts i * size bytes past
                // the base; with a 40-byte struct, item 2 sits at offset 80. A faceCnt of 0
                // returns an empty array without reading memory.
                IntPtr itemIntPtr = (IntPtr)((long)capResult + i * size);
                capResults[i] = (RSCapResult)Marshal.PtrToStructure(itemIntPtr, typeof(RSCapResult));
            }
            return capResults;
        }

        public static byte[] ToByteArray(IntPtr data, int length)
        {
            byte[] bytes = new byte[length];
            // Copies exactly length bytes from the native buffer into a new managed array.
            Marshal.Copy(data, bytes, 0, length);
            return bytes;
        }
    }
}
