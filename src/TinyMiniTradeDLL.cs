/*
 * Sends a fixed JSON request for the vip/identify method through AliTinyAPI.AsyncSend2Com with
 * EnumAliTinyCmd.TINY_APP and returns its result code.
 */
namespace FaceRecognition
{
    public class TinyMiniTradeDLL
    {
        //HardWare ---API--- FaceVerify
        public int FaceVerify()
        {
            string jsonData = "{ \"target\":  \"ix\", \"content\": {  \"method\":  \"vip/identify\"}}";
            
            return AliTinyAPI.AsyncSend2Com((int)EnumAliTinyCmd.TINY_APP, jsonData);
        }
    }
}
