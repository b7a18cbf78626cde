using FaceRecognition;
using FaceRecognition.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PosHost
{
    /// <summary>The face-platform commands: FaceRecognitionForPB (pick a face, register a member, totals, service list).</summary>
    internal static partial class Program
    {
        /// <summary>One settings object per model (face_model_type), kept as the POS keeps it, so each platform signs in once.</summary>
        private static readonly Dictionary<int, FaceSettingDataPB> faceSettings = new Dictionary<int, FaceSettingDataPB>();

        static partial void AddPlatformCommands()
        {
            FaceRecognitionForPB face = new FaceRecognitionForPB();
            // facepick face_model_type=1 face_device_type=2 face_url=... face_acc=... face_pwd=... face_device_id=... face_shop_id=... face_time_space=300
            // The picker opens over the POS window (0,0 1024x768): click a face, or 取消.
            Commands["facepick"] = (a, p) => Print(face.GetFaceDataPB(FaceSetting(p), new PLInfoForPB { Width = 1024, Height = 768 }));
            // faceregister face_...=... name=Li phone=13900000000 pic=<picture url> [areacode=86 persontype=1]
            Commands["faceregister"] = (a, p) => Print(face.RegisterFacePB(FaceSetting(p), new VipData
            {
                VipName = Get(p, "name"), phone = Get(p, "phone"), PicUrl = Get(p, "pic"), areacode = Get(p, "areacode"), personTypeId = Get(p, "persontype")
            }));
            Commands["facetotal"] = (a, p) => Print(face.GetTotalDataPB(FaceSetting(p)));
            // facelist face_...=...: a host service's ServiceSettingData (ReadSense dianji / qiangji); its urls are used as given (end them in /)
            Commands["facelist"] = (a, p) =>
            {
                FaceSettingDataPB s = FaceSetting(p);
                FuncResult<List<FaceData>> result = face.GetFaceDataList(new ServiceSettingData
                {
                    ModelType = (ModelType)s.ModelType, DeviceType = s.DeviceType == 2 ? DeviceType.dianji : DeviceType.qiangji, Url = s.Url, Url2 = s.Url2,
                    Acc = s.Acc, Pwd = s.Pwd, DeviceId = s.DeviceId, ShopId = s.ShopId, TimeSpace = s.TimeSpace
                });
                Console.WriteLine("  Status: " + result.Status + "\n  Msg: " + result.Msg);
                foreach (FaceData f in result.Data ?? new List<FaceData>())
                {
                    Console.WriteLine("  " + f.FaceID + " " + f.PicUrl + " age " + f.Age + (f.Pic == null ? " (no picture)" : ""));
                }
            };
        }

        /// <summary>The kept settings of the model, updated from the face_* pairs given (the PB codes: model 1 ReadSense/2 Reconova/3 DeepGlint; device 1 qiangji/2 dianji/3 microcamera/4 microcameraV2).</summary>
        private static FaceSettingDataPB FaceSetting(Dictionary<string, string> p)
        {
            int model = int.Parse(p["face_model_type"]);
            FaceSettingDataPB s;
            if (!faceSettings.TryGetValue(model, out s))
            {
                faceSettings[model] = s = new FaceSettingDataPB { ModelType = model };
            }
            Dictionary<string, Action<string>> set = new Dictionary<string, Action<string>>
            {
                { "face_url", v => s.Url = v }, { "face_url2", v => s.Url2 = v }, { "face_acc", v => s.Acc = v }, { "face_pwd", v => s.Pwd = v },
                { "face_device_id", v => s.DeviceId = v }, { "face_device_type", v => s.DeviceType = int.Parse(v) }, { "face_shop_id", v => s.ShopId = v },
                { "face_time_space", v => s.TimeSpace = int.Parse(v) }, { "face_Key", v => s.FaceKey = v }, { "face_Secret", v => s.FaceSecret = v },
                { "face_vip_group_id", v => s.VipGroupId = v }
            };
            foreach (KeyValuePair<string, string> pair in p.Where(kv => set.ContainsKey(kv.Key)))
            {
                set[pair.Key](pair.Value);
            }
            return s;
        }
    }
}
