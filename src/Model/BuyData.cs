/*
 * Holds two decimal amounts, VIPAmt and NotVipAmt, each a plain property over a private field with
 * no validation.
 */
namespace FaceRecognition.Model
{
    public class BuyData
    {
        private decimal vipAmt;

        public decimal VIPAmt
        {
            get { return vipAmt; }
            set { vipAmt = value; }
        }

        private decimal notVipAmt;

        public decimal NotVipAmt
        {
            get { return notVipAmt; }
            set { notVipAmt = value; }
        }
    }
}
