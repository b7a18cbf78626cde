// Stand-in for Emgu.CV's Capture (video/RTSP stream): a plain device that, once started, raises
// ImageGrabbed from its own thread about ten times a second with a plain grey 1280x720 frame.
using System;
using System.Threading;

namespace Emgu.CV
{
    public class Capture : IDisposable
    {
        private volatile bool running;

        public Capture(string fileName) { }

        public event EventHandler ImageGrabbed;

        public void Start()
        {
            if (running) return;
            running = true;
            new Thread(() =>
            {
                while (running)
                {
                    Thread.Sleep(100);
                    if (running) ImageGrabbed?.Invoke(this, EventArgs.Empty);
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            running = false;
        }

        /// <summary>Fills image with the current frame.</summary>
        public bool Retrieve(Mat image, int channel = 0)
        {
            image.Create(1280, 720);
            byte[] data = image.Data;
            for (int i = 0; i < data.Length; i++) data[i] = 128;
            return true;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
