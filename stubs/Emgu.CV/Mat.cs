// Stand-in for Emgu.CV's Mat: a 24bpp BGR pixel buffer (row stride Width*3) over System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Emgu.CV
{
    public class Mat : IDisposable
    {
        private byte[] data = new byte[0];
        private GCHandle pin;

        public Mat() { }

        /// <summary>A copy of the region roi of mat.</summary>
        public Mat(Mat mat, Rectangle roi)
        {
            if (roi.X < 0 || roi.Y < 0 || roi.Width < 0 || roi.Height < 0 || roi.Right > mat.Width || roi.Bottom > mat.Height)
                throw new ArgumentOutOfRangeException("roi");
            Create(roi.Width, roi.Height);
            for (int y = 0; y < Height; y++)
                Buffer.BlockCopy(mat.data, (roi.Y + y) * mat.Step + roi.X * 3, data, y * Step, Step);
        }

        ~Mat()
        {
            if (pin.IsAllocated) pin.Free();
        }

        /// <summary>Releases the pixels (Emgu.CV frees the native matrix); the Mat is empty afterwards.</summary>
        public void Dispose()
        {
            lock (this)
            {
                if (pin.IsAllocated) pin.Free();
                data = new byte[0];
                Width = Height = 0;
            }
            GC.SuppressFinalize(this);
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public int Cols => Width;
        public int Rows => Height;
        public int Step => Width * 3;
        public int NumberOfChannels => 3;

        /// <summary>The BGR pixels, pinned for as long as this Mat lives.</summary>
        public IntPtr DataPointer
        {
            get
            {
                lock (this)
                {
                    if (!pin.IsAllocated) pin = GCHandle.Alloc(data, GCHandleType.Pinned);
                    return pin.AddrOfPinnedObject();
                }
            }
        }

        /// <summary>A new Bitmap of the pixels; null for an empty Mat. It is opaque 32bpp: libgdiplus draws a
        /// 24bpp bitmap filled through LockBits as transparent when it is drawn unscaled (a PictureBox's frame).</summary>
        public Bitmap Bitmap
        {
            get
            {
                if (Width == 0 || Height == 0) return null;
                Bitmap bmp = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
                BitmapData bd = bmp.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                byte[] row = new byte[Width * 4];
                for (int y = 0; y < Height; y++)
                {
                    for (int x = 0, i = y * Step; x < row.Length; x += 4, i += 3)
                    {
                        row[x] = data[i];
                        row[x + 1] = data[i + 1];
                        row[x + 2] = data[i + 2];
                        row[x + 3] = 255;
                    }
                    Marshal.Copy(row, 0, bd.Scan0 + y * bd.Stride, row.Length);
                }
                bmp.UnlockBits(bd);
                return bmp;
            }
        }

        internal byte[] Data => data;

        internal void Create(int width, int height)
        {
            lock (this)
            {
                if (data.Length != width * height * 3)
                {
                    if (pin.IsAllocated) pin.Free();
                    data = new byte[width * height * 3];
                }
                Width = width;
                Height = height;
            }
        }

        /// <summary>Fills this Mat with the pixels of img.</summary>
        internal void SetImage(Image img)
        {
            using (Bitmap bmp = new Bitmap(img.Width, img.Height, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height));
                SetBitmap(bmp);
            }
        }

        /// <summary>Copies the pixels of a 24bpp bitmap into this Mat.</summary>
        internal void SetBitmap(Bitmap bmp)
        {
            Create(bmp.Width, bmp.Height);
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            for (int y = 0; y < Height; y++)
                Marshal.Copy(bd.Scan0 + y * bd.Stride, data, y * Step, Step);
            bmp.UnlockBits(bd);
        }
    }
}
