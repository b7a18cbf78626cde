/*
 * Builds a white 640x360 bitmap on request, to serve as a blank background.
 */
using System.Drawing;

namespace FaceRecognition.Properties
{
    /// <summary>
    /// 资源
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// 微型相机V2画面背景：空白占位图
        /// </summary>
        internal static Bitmap siss_bkg
        {
            get
            {
                // Every read makes a fresh Bitmap and nothing caches it, so each caller gets its
                // own copy to dispose.
                Bitmap bmp = new Bitmap(640, 360);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                }
                return bmp;
            }
        }
    }
}
