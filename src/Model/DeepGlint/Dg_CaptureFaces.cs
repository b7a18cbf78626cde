/*
 * A generic wrapper whose single CaptureFaces property holds a value of any type T.
 */
namespace FaceRecognition.Model.DeepGlint
{
    public class Dg_CaptureFaces<T>
    {
        public T CaptureFaces { get; set; }
    }
}
