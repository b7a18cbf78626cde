/*
 * Button subclass that, after the normal button painting, stretches MyImage over the area inside
 * Padding and, when IsSelected is set, outlines the button with a 2-wide pen in BorderColor.
 * Replacing MyImage hands the old image to OnPaint, which disposes it, so the setter and the next
 * paint work as a pair. CurrentData carries a FaceData along with the button.
 */
using FaceRecognition.Model;
using System.Windows.Forms;
using System.Drawing;

namespace FaceRecognition
{
    public class PicButton : Button
    {
        private Color borderColor = Color.Empty;
        private Image lastImage;
        private Image myImage;


        public bool IsSelected { get; set; }

        public FaceData CurrentData { get; set; }

        /// <summary>
        /// 边框颜色
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public Color BorderColor
        {
            set
            {
                this.borderColor = value;
            }
            get
            {
                return this.borderColor;
            }
        }

        /// <summary>
        /// 按钮的图片
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public Image MyImage
        {
            set
            {
                // Once a different image replaces this one, the old image must not be used
                // elsewhere, because the next paint disposes it. Assigning the same image again
                // leaves lastImage as it was.
                if (value != myImage)
                    lastImage = myImage;
                this.myImage = value;

            }
            get
            {
                return this.myImage;
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                base.OnPaint(pe);
                // The whole source image is scaled into the padded area; a 100x80 button with
                // Padding 5 on every side draws it into a 90x70 rectangle at (5,5).
                if (myImage != null)
                {
                    //计算图片绘制位置
                    pe.Graphics.DrawImage(myImage, new Rectangle(this.Padding.Left, this.Padding.Top
                        , this.Width - (this.Padding.Left + this.Padding.Right), this.Height - (this.Padding.Top + this.Padding.Bottom))
                    , new Rectangle(0, 0, myImage.Width, myImage.Height)
                      , GraphicsUnit.Pixel
                    );
                }

                // The rectangle is inset by 1 so the 2-wide border runs along the control's edges.
                // Painting errors are swallowed, so a failed draw does not raise out of OnPaint.
                if (IsSelected)
                {
                    using (var pen = new Pen(this.borderColor, 2))
                    {
                        pe.Graphics.DrawRectangle(pen, new Rectangle(1, 1
                            , this.Width - 2, this.Height - 2));
                    }
                }
            }
            catch { }
            finally
            {
                try
                {
                    if (lastImage != null)
                        lastImage.Dispose();
                }
                catch { }
            }
        }
    }
}
