// Stand-in for the Emgu.CV value types and enums FaceRecognition uses (Emgu.CV.Structure, Emgu.CV.CvEnum).
namespace Emgu.CV.Structure
{
    public struct MCvScalar
    {
        public double V0, V1, V2, V3;

        public MCvScalar(double v0, double v1, double v2, double v3 = 0)
        {
            V0 = v0; V1 = v1; V2 = v2; V3 = v3;
        }
    }

    public struct Bgr
    {
        public Bgr(double blue, double green, double red)
        {
            MCvScalar = new MCvScalar(blue, green, red);
        }

        public MCvScalar MCvScalar { get; }
    }
}

namespace Emgu.CV.CvEnum
{
    /// <summary>
    /// Emgu.CV's LoadImageType has more members; Color keeps Emgu.CV's value, 1.
    /// </summary>
    public enum LoadImageType { Color = 1 }

    public enum LineType { EightConnected = 8 }

    public enum Inter { Linear = 1 }
}
