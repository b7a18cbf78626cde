/*
 * Generic reply wrapper: success arrives as text, and data holds the typed payload.
 */
namespace FaceRecognition.Model.Reconova
{
    /// <summary>
    /// 功能函数返回
    /// </summary>
    public class RnFuncResult<T>
    {
        public string success { get; set; }
        public string message { get; set; }
        public T _data = default(T);
        public T data { get { return _data; } set { _data = value; } }
    }
}
