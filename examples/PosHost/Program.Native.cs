using FaceRecognition;
using FaceRecognition.Model;
using System;
using System.Linq;

namespace PosHost
{
    /// <summary>The native SDK wrappers: TinyMiniTradeDLL, FaceSDK and the zoloz calls of AliFacePaySDKcs.</summary>
    internal static partial class Program
    {
        static partial void AddNativeCommands()
        {
            Commands["faceverify"] = (a, p) => Console.WriteLine("  FaceVerify: " + new TinyMiniTradeDLL().FaceVerify());
            // wxpay {"cmd":"get_wxpayface_authinfo","version":"1"}: the rest of the line is the request
            Commands["wxpay"] = (a, p) =>
            {
                string reply = string.Empty;
                int code = FaceSDK.CallWxpayFaceService(string.Join(" ", a), ref reply);
                Console.WriteLine("  return: " + code + "\n  reply: " + reply);
            };
            // asciisort b=2 A=1 a=3: the pairs in AsciiDictionary's order
            Commands["asciisort"] = (a, p) => Console.WriteLine("  " + string.Join("&", FaceSDK.AsciiDictionary(p).Select(kv => kv.Key + "=" + kv.Value)));
            AliFacePaySDKcs.ZolozInfoCallback = info => Console.WriteLine("  metainfo callback: " + info);
            AliFacePaySDKcs.ZolozCallback = info => Console.WriteLine("  verify callback: " + info);
            // zolozinstall {"merchantId":"M01"}
            Commands["zolozinstall"] = (a, p) => AliFacePaySDKcs.zolozInstall2(string.Join(" ", a));
            Commands["zolozmeta"] = (a, p) => AliFacePaySDKcs.zolozGetMetaInfo2(string.Join(" ", a), AliFacePaySDKcs.ZolozInfoCallback);
            // zolozverify zimId {"amount":"1.00"}
            Commands["zolozverify"] = (a, p) => AliFacePaySDKcs.zolozVerify2(a.Length > 0 ? a[0] : string.Empty, string.Join(" ", a.Skip(1)), AliFacePaySDKcs.ZolozCallback);
            Commands["zolozuninstall"] = (a, p) => AliFacePaySDKcs.zolozUninstall2();
        }
    }
}
