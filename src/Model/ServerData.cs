/*
 * Shared containers for function classes. FuncResult<T> is the envelope that each Func returns: a
 * status, a user-facing message and a payload. FuncParamData pairs an input with a completion
 * callback. Two static dictionaries keyed by path hold camera frames and camera types.
 */
using System;
using System.Collections.Generic;

namespace FaceRecognition.Model
{
    /// <summary>    
    /// 功能方法方法的数据封装
    /// </summary>    
    internal class FuncParamData<T, S>
    {
        /// <summary>
        /// Invoked with a T value when the operation finishes.
        /// </summary>
        internal Action<T> CallBack;

        /// <summary>
        /// default(S) is null for reference types, so it must be assigned before use.
        /// </summary>
        internal S Param = default(S);
    }

    #region 功能返回类声明区    

    /// <summary>    
    /// 功能方法的返回基类
    /// </summary>    
    public class FuncResult<T>
    {
        /// <summary>
        /// Callers check this before reading Data, which may be unset on failure.
        /// </summary>
        public FuncResultStatus Status
        {
            get;
            set;
        }
        public string Msg
        {
            get;
            set;
        }
        public T Data
        {
            get;
            set;
        }
    }

    #endregion

#region 数据字典
    /// <summary> 
    ///  使用路径进行索引
    ///  用于微秒限定使用者
    /// </summary>
    public static class MicroDictionary
    {
        /// <summary>    
        /// 用于微秒限定Emgu类型
        /// path=>mat
        /// </summary>    
        public static Dictionary<string, Emgu.CV.Mat> MicroDicMat = new Dictionary<string, Emgu.CV.Mat>();
        /// <summary>    
        /// 用于微秒限定摄像头类型
        /// path=>type
        /// </summary>    
        public static Dictionary<string, string> MicroDicCap = new Dictionary<string, string>();
    }
    /// <summary> 
    ///  使用路径进行索引
    ///  用于微秒限定使用者  不再使用
    /// </summary>
    public static class MicroDictionaryV2
    {
        /// <summary>    
        /// 用于微秒限定Emgu类型
        /// path=>mat
        /// </summary>    
        public static Dictionary<string, string> MicroDicPath = new Dictionary<string, string>();
    }
#endregion
}
