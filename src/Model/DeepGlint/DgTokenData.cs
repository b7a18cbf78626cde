/*
 * Holds three key strings as plain settable properties, without validation.
 */
namespace FaceRecognition.Model.DeepGlint
{
    public class DgTokenData
    {
        public string access_key { get; set; }
        public string secret_key { get; set; }
        public string authkey { get; set; }
    }
}
