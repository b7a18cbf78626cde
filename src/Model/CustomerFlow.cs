/*
 * Carries nullable VIP and normal customer counts, where null means the count is absent.
 */
namespace FaceRecognition.Model
{
    public class CustomerFlow
    {
        public long? vip_count { get; set; }
        public long? normal_count { get; set; }
    }
}
