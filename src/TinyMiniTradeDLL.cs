/*
 * Sends a fixed JSON request for the vip/identify method through AliTinyAPI.AsyncSend2Com with 100
 * and returns its result code.
 */
using System.Windows.Forms;

namespace FaceRecognition
{
    public class TinyMiniTradeDLL
    {
        //HardWare ---API--- FaceVerify
        public int FaceVerify()
        {
            string jsonData = "{ \"target\":  \"ix\", \"content\": {  \"method\":  \"vip/identify\"}}";
            
            int iRst = AliTinyAPI.AsyncSend2Com(100, jsonData);

            return iRst;
        }
    }
}
