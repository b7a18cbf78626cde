/*
 * Holds a parent window's position and size, and both stay empty until they are set.
 */
using System.Drawing;

namespace FaceRecognition.Model
{
    /// <summary>
    /// 父窗体坐标信息
    /// </summary>
    public class ParentCtrlInfo
    {
        private Point _locatoion = Point.Empty;
        public Point Locatoion { get { return _locatoion; } set { _locatoion = value; } }
        private Size _size = Size.Empty;
        public Size Size { get { return _size; } set { _size = value; } }
    }
}
