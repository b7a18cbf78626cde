/*
 * Carries one face record; when a field is absent from the JSON, numeric fields default to 0 and
 * text fields to null.
 */
namespace FaceRecognition.Model.Reconova
{
    public class RnDataInfo
    {
        public string msgid { get; set; }
        public string faceFrame { get; set; }
        public string imageTime { get; set; }
        public string equno { get; set; }
        public int age { get; set; }
        public int id { get; set; }
        public string sex { get; set; }
        public int type { get; set; }
    }
}
