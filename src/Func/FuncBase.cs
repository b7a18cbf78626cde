using FaceRecognition.Model;

namespace FaceRecognition.Func
{
    /// <summary>
    /// 功能方法基类
    /// </summary>
    /// <typeparam name="T">返回数据类型</typeparam>
    /// <typeparam name="P">参数类型</typeparam>
    internal abstract class FuncBase<T, P>
    {
        /// <summary>
        /// 是否已取消
        /// </summary>
        internal bool IsCancel { get; set; }

        /// <summary>
        /// 执行功能
        /// </summary>
        internal virtual FuncResult<T> Func(P param)
        {
            return new FuncResult<T> { Status = FuncResultStatus.Fail, Msg = "接口未实现" };
        }

        /// <summary>
        /// 登入平台
        /// </summary>
        internal virtual FuncResult<bool> SignIn(P param)
        {
            return new FuncResult<bool> { Status = FuncResultStatus.Fail, Msg = "接口未实现", Data = false };
        }
    }
}
