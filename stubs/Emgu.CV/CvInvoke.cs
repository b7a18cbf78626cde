// Stand-in for Emgu.CV's CvInvoke: the OpenCV calls FaceRecognition makes, done with System.Drawing on Mat.
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;

namespace Emgu.CV
{
    public static class CvInvoke
    {
        public static bool UseOpenCL { get; set; }

        /// <summary>Reads a picture file; an unreadable file gives an empty Mat.</summary>
        public static Mat Imread(string filename, LoadImageType loadType = LoadImageType.Color)
        {
            Mat mat = new Mat();
            if (!File.Exists(filename)) return mat;
            using (Image img = Image.FromStream(new MemoryStream(File.ReadAllBytes(filename))))
                mat.SetImage(img);
            return mat;
        }

        /// <summary>Decodes picture bytes (JPEG, PNG, BMP...) into dst.</summary>
        public static void Imdecode(byte[] buf, LoadImageType loadType, Mat dst)
        {
            using (Image img = Image.FromStream(new MemoryStream(buf)))
                dst.SetImage(img);
        }

        /// <summary>Bilinear resize of src into dst (dsize, or src scaled by fx, fy when dsize is empty).</summary>
        public static void Resize(Mat src, Mat dst, Size dsize, double fx = 0, double fy = 0, Inter interpolation = Inter.Linear)
        {
            if (dsize.IsEmpty) dsize = new Size((int)(src.Width * fx), (int)(src.Height * fy));
            int w = src.Width, h = src.Height, step = src.Step;
            byte[] s = src.Data;
            dst.Create(dsize.Width, dsize.Height);
            byte[] d = dst.Data;
            for (int y = 0; y < dsize.Height; y++)
            {
                double sy = Math.Min(Math.Max((y + 0.5) * h / dsize.Height - 0.5, 0), h - 1);
                int y0 = (int)sy, y1 = Math.Min(y0 + 1, h - 1);
                double ay = sy - y0;
                for (int x = 0; x < dsize.Width; x++)
                {
                    double sx = Math.Min(Math.Max((x + 0.5) * w / dsize.Width - 0.5, 0), w - 1);
                    int x0 = (int)sx, x1 = Math.Min(x0 + 1, w - 1);
                    double ax = sx - x0;
                    for (int c = 0; c < 3; c++)
                    {
                        double top = s[y0 * step + x0 * 3 + c] * (1 - ax) + s[y0 * step + x1 * 3 + c] * ax;
                        double bottom = s[y1 * step + x0 * 3 + c] * (1 - ax) + s[y1 * step + x1 * 3 + c] * ax;
                        d[y * dst.Step + x * 3 + c] = (byte)(top * (1 - ay) + bottom * ay + 0.5);
                    }
                }
            }
        }

        /// <summary>Draws the outline of rect on img in the BGR colour of color.</summary>
        public static void Rectangle(Mat img, Rectangle rect, MCvScalar color, int thickness = 1, LineType lineType = LineType.EightConnected, int shift = 0)
        {
            using (Bitmap bmp = img.Bitmap)
            {
                using (Graphics g = Graphics.FromImage(bmp))
                using (Pen pen = new Pen(Color.FromArgb((int)color.V2, (int)color.V1, (int)color.V0), thickness))
                    g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                img.SetBitmap(bmp);
            }
        }

        /// <summary>No HighGUI window here: waits delay ms and reports no key (-1).</summary>
        public static int WaitKey(int delay = 0)
        {
            Thread.Sleep(delay);
            return -1;
        }
    }
}
