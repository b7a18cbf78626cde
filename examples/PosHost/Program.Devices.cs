/*
 * Registers the console commands that drive a device manager, the object that every device command
 * here calls. A "manager" or "settings" line fills the shared manager field, and every later
 * command calls that instance. Item and coupon lines are parsed from their comma-separated words
 * into the helper lists before a single commit call. Dec and Get are the shared parsers for
 * numbers and optional pairs.
 */
using FaceRecognition;
using FaceRecognition.Model.WXFrog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PosHost
{
    /// <summary>The device commands: FaceManagerFactory and the FaceManager*ForPB classes.</summary>
    internal static partial class Program
    {
        static partial void AddDeviceCommands()
        {
            // manager WXFrog|Ejeton|AliDragonfly
            Commands["manager"] = (a, p) =>
            {
                // The first positional word picks the device. A name the factory does not match
                // leaves manager null, and the line prints "(null)".
                manager = new FaceManagerFactory().GetFaceManagerForPB(a[0]);
                Console.WriteLine("  manager: " + (manager == null ? "(null)" : manager.FaceDeviceName));
            };
            // settings DeviceType=Ejeton ipAddress=127.0.0.1 ComPort=COM3: the host's settings
            Commands["settings"] = (a, p) =>
            {
                // Installs the handler before GetFaceManager runs, so any setting lookup made
                // during that call sees this line's pairs. Only requested keys that were given
                // come back; missing ones are left out rather than set to empty.
                FaceManagerBase.LoadSettingHandler = keys => keys.Where(p.ContainsKey).ToDictionary(k => k, k => p[k]);
                manager = FaceManagerFactory.GetFaceManager();
                Console.WriteLine("  manager: " + (manager == null ? "(null)" : manager.FaceDeviceName));
            };
            Commands["keys"] = (a, p) =>
            {
                // Commands that use manager throw a null reference until "manager" or "settings"
                // has set it. Main catches that and prints it as an error.
                Console.WriteLine("  GetServerSettingKeys: " + manager.GetServerSettingKeys());
                Console.WriteLine("  GetInitKeys: " + manager.GetInitKeys());
            };
            // init posId=0001 ipAddress=127.0.0.1 ...: joined with 0x02 between pairs, 0x03 in a pair
            Commands["init"] = (a, p) => Print(manager.InitPB(string.Join("\u0002", p.Select(kv => kv.Key + "\u0003" + kv.Value))));
            // item flow_no=0001001 real_amt=12.5 item=no,name,price,qty item=...
            Commands["item"] = (a, p) =>
            {
                ItemAddHelper helper = new ItemAddHelper();
                FrogItemListPB list = helper.GetNewInstance();
                int row = 0;
                // Each item= word must have at least four comma fields, or f[2] and f[3] throw.
                // Rows are numbered from 1 in the order the words appear.
                foreach (string[] f in a.Where(w => w.StartsWith("item=")).Select(w => w.Substring(5).Split(',')))
                {
                    decimal price = Dec(f[2]), qty = Dec(f[3]);
                    // The amount is computed here, not given. For item=001,Tea,2.5,4 the result is
                    // row 1, price 2.5, quantity 4, amount 10.0.
                    helper.AddItemList(list, helper.CreateSellListData(++row, f[0], f[1], price, qty, price * qty));
                }
                // flow_no and real_amt use the indexer, so leaving either out throws
                // KeyNotFoundException.
                FrogModelMainForPB data = new FrogModelMainForPB { Data = new FrogItemData { flow_no = p["flow_no"], real_amt = Dec(p["real_amt"]) } };
                Print(manager.ItemCommitPB(data, list));
            };
            Commands["vipidentify"] = (a, p) => Print(manager.VipIdentifyPB(Get(p, "channel")));
            Commands["vipquery"] = (a, p) => Print(manager.VipQueryPB());
            // vipcommit vip_no=V01 vip_name=Li mobile=138 coupon=amt,desc,condition,effect,expire,detail
            Commands["vipcommit"] = (a, p) =>
            {
                CouponAddHelper helper = new CouponAddHelper();
                CouponListPB list = helper.GetNewInstance();
                foreach (string[] f in a.Where(w => w.StartsWith("coupon=")).Select(w => w.Substring(7).Split(',')))
                {
                    // Each coupon word needs six fields. The first is parsed as the amount; the
                    // other five are passed as text.
                    helper.AddItemList(list, helper.CreateCouponListData(Dec(f[0]), f[1], f[2], f[3], f[4], f[5]));
                }
                // coupon_num is taken from the list after all coupon words are added, so it
                // matches the number of coupons sent.
                VipCommitModel vip = new VipCommitModel { vip_no = Get(p, "vip_no"), vip_name = Get(p, "vip_name"), mobile = Get(p, "mobile"), coupon_num = list.itemList.Count };
                Print(manager.VipCommitPB(vip, list));
            };
            // card_no and amt are required here in the same way.
            Commands["vipcharge"] = (a, p) => Print(manager.VipChargePB(new FrogChargeInfo { card_no = p["card_no"], recharge_amt = Dec(p["amt"]) }));
            // Without mode=, the pay mode defaults to 1, the same default the base method
            // declares.
            Commands["payidentify"] = (a, p) => Print(manager.PayIdentityPB(p.ContainsKey("mode") ? int.Parse(p["mode"]) : 1, Get(p, "channel")));
            Commands["payquery"] = (a, p) => Print(manager.PayQueryPB());
            Commands["facecode"] = (a, p) => Print(manager.FaceCodeQueryPB());
            Commands["facecodeclean"] = (a, p) => Print(manager.FaceCodeCleanPB());
            Commands["clear"] = (a, p) => Print(manager.ClearDataPB());
            Commands["clearvip"] = (a, p) => Print(manager.ClearVipDataPB());
            Commands["clearlist"] = (a, p) => Print(manager.ClearListDataPB());
            Commands["facedisable"] = (a, p) => Print(manager.FaceDisablePB());
            Commands["phoneopen"] = (a, p) => Print(manager.PhoneQueryOpenPB());
            Commands["phoneclose"] = (a, p) => Print(manager.PhoneQueryClosePB());
            // wait 3: gives the device's asynchronous answers time to arrive
            Commands["wait"] = (a, p) => System.Threading.Thread.Sleep((int)(Dec(a[0]) * 1000));
            // fileitem path/to/file
            Commands["fileitem"] = (a, p) =>
            {
                FileItem file = new FileItem(a[0]);
                // Reads the file's name, MIME type and content length through FileItem.
                Console.WriteLine("  name: " + file.GetFileName() + "\n  mime: " + file.GetMimeType() + "\n  size: " + file.GetContent().Length);
            };
        }

        private static decimal Dec(string text)
        {
            // The invariant culture keeps '.' as the decimal separator whatever the machine's
            // locale, so 12.5 parses the same everywhere.
            return decimal.Parse(text, CultureInfo.InvariantCulture);
        }

        private static string Get(Dictionary<string, string> pairs, string key)
        {
            string value;
            // A missing key yields an empty string instead of throwing, so optional pairs can be
            // omitted.
            return pairs.TryGetValue(key, out value) ? value : string.Empty;
        }
    }
}
