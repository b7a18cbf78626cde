/*
 * Callback types: a generic one-argument function, and an image-string-plus-status notification.
 */
namespace FaceRecognition
{
    public delegate T FaceRecDel<T, S>(S param);

    public delegate void MicroImgaeDel(string image, int status);
}
