/*
 * Two records that each pair a nullable count with an age label, age_range in one and age in the
 * other.
 */
namespace FaceRecognition.Model
{
    public class FaceAgeData
    {
        public string age_range { get; set; }
        public long? count { get; set; }
    }
    public class FaceAgeData_Ex
    {
        public string age { get; set; }
        public long? count { get; set; }
    }
}
