/*
 * Gives commands fixed integer codes: 1 through 5, then TINY_APP at 100.
 */
namespace FaceRecognition
{
    /// <summary>
    /// 支付宝小程序指令
    /// </summary>
    public enum EnumAliTinyCmd
    {
        BARCODE = 1,
        PAY = 2,
        FACE = 3,
        SETTINGS = 4,
        CANCEL = 5,
        TINY_APP = 100
    }
}
