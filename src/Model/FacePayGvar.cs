using System;

namespace FaceRecognition.Model
{
    public class FacePayGvar
    {
        /// <summary>    
        /// 当前支付类型
        /// </summary>    
        private static FacePayType _faceType = FacePayType.NONE;

        /// <summary>    
        /// 初始化完成变量
        /// </summary>    
        private static bool _isInit = false;

        /// <summary>    
        /// 写日志开关
        /// </summary>    
        private static bool _writelog = true;

        /// <summary>    
        /// 父商户
        /// </summary>
        private static string _parentid = string.Empty;

        /// <summary>    
        /// 子商户
        /// </summary>
        private static string _merchatid = string.Empty;

        /// <summary>    
        /// appId
        /// </summary>    
        private static string _appId = string.Empty;

        /// <summary>    
        /// mchId
        /// </summary>    
        private static string _mchId = string.Empty;

        /// <summary>    
        /// 微信授权码有效时间
        /// </summary>    
        private static double _expires_in = 0;

        /// <summary>    
        /// 授权码
        /// </summary>    
        private static string _authInfo = string.Empty;

        /// <summary>    
        /// 当前支付类型
        /// </summary>
        public static FacePayType FaceType { get => _faceType; set => _faceType = value; }

        /// <summary>    
        /// 初始化完成变量
        /// </summary>   
        public static bool IsInit { get => _isInit; set => _isInit = value; }

        /// <summary>    
        /// 写日志开关
        /// </summary>  
        public static bool Writelog { get => _writelog; set => _writelog = value; }

        /// <summary>    
        /// 引擎创建时间
        /// </summary>    
        private static DateTime _lastTime = DateTime.Now;


        /// <summary>    
        /// 父商户
        /// </summary>
        public static string Parentid { get => _parentid; set => _parentid = value; }

        /// <summary>    
        /// 子商户
        /// </summary>
        public static string Merchatid { get => _merchatid; set => _merchatid = value; }

        /// <summary>    
        /// appid
        /// </summary>
        public static string AppId { get => _appId; set => _appId = value; }

        /// <summary>    
        /// 商户号
        /// </summary>
        public static string MchId { get => _mchId; set => _mchId = value; }

        /// <summary>    
        /// 微信授权码有效时间
        /// </summary>
        public static double Expires_in { get => _expires_in; set => _expires_in = value; }

        /// <summary>    
        /// 授权码
        /// </summary>
        public static string AuthInfo { get => _authInfo; set => _authInfo = value; }

        /// <summary>    
        /// 引擎创建时间
        /// </summary>
        public static DateTime LastTime { get => _lastTime; set => _lastTime = value; }

    }

    /// <summary>    
    /// 微信人脸支付初始化状态
    /// </summary>    
    public class WxFacePayInit
    {
        /// <summary>    
        /// 初始化状态
        /// </summary>    
        private static WxFacePayInitStatus wxFaceStatus = WxFacePayInitStatus.NONE;

        /// <summary>    
        /// 错误信息
        /// </summary>    
        private static string errMsg = string.Empty;

        /// <summary>    
        /// 初始化状态
        /// </summary>
        public static WxFacePayInitStatus WxFaceStatus { get => wxFaceStatus; set => wxFaceStatus = value; }

        /// <summary>    
        /// 错误信息
        /// </summary>
        public static string ErrMsg { get => errMsg; set => errMsg = value; }
    }
}
