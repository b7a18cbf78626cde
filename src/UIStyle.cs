namespace FaceRecognition
{
    public enum Comm_PicStyle { None = 0, Question, Information };

    /// <summary>
    /// 圆角样式 (仅对个性外观起作用)
    /// </summary>
    public enum RoundStyleF
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,
        /// <summary>
        /// 所有
        /// </summary>
        All,
        /// <summary>
        /// 左边
        /// </summary>
        Left,
        /// <summary>
        /// 右边
        /// </summary>
        Right,
        /// <summary>
        /// 上边
        /// </summary>
        Top,
        /// <summary>
        /// 底部
        /// </summary>
        Bottom,
        /// <summary>
        /// 上边左侧
        /// </summary>
        TopLeft,
        /// <summary>
        /// 上边右侧
        /// </summary>
        TopRight,
        /// <summary>
        /// 底部右侧
        /// </summary>
        BottomRight,
        /// <summary>
        /// 底部左侧
        /// </summary>
        BottomLeft,
        /// <summary>
        /// 底部左侧和上边右侧
        /// </summary>
        BottomLeftOrTopRight
    }

    /// <summary>
    /// 边缘样式 (仅对个性外观起作用)
    /// </summary>
    public enum DrawBorderStyleF
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,
        /// <summary>
        /// 所有
        /// </summary>
        All,
        /// <summary>
        /// 左边
        /// </summary>
        Left,
        /// <summary>
        /// 上边
        /// </summary>
        Top,
        /// <summary>
        /// 右边
        /// </summary>
        Right,
        /// <summary>
        /// 底部
        /// </summary>
        Bottom,
        /// <summary>
        /// 左边和右边
        /// </summary>
        LeftRight,
        /// <summary>
        /// 上边和底部
        /// </summary>
        TopBottom,
        /// <summary>
        /// 底部和右边
        /// </summary>
        BottomRL,
        /// <summary>
        /// 左边和底部
        /// </summary>
        LeftBottom,
        /// <summary>
        /// 右边和底部
        /// </summary>
        RightBottom,
        /// <summary>
        /// 左边和底部和右边
        /// </summary>
        LeftRightBottom,
        /// <summary>
        /// 上边和左边和右边
        /// </summary>
        TopLeftRight
    }
}
