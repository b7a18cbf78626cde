/*
 * Adapts a service-level configuration into the input of the per-station face-data query. Func
 * copies the connection fields into a new FaceSettingData, wraps it in a VipAndSetData with no
 * member data, and runs whichever query CreateStaFunc builds, passing on the cancel flag. The
 * subclass only changes which query is built, so the copying and the cancel handoff are shared.
 */
using FaceRecognition.Model;
using System.Collections.Generic;

namespace FaceRecognition.Func.ReadSense
{
    /// <summary>
    /// 服务获取电脑人脸数据：由服务配置生成人脸设置后执行同一查询
    /// </summary>
    internal class Rs_Con_FaceDataFunc : FuncBase<List<FaceData>, ServiceSettingData>
    {
        /// <summary>
        /// 执行查询的功能
        /// </summary>
        protected virtual FuncBase<List<FaceData>, VipAndSetData> CreateStaFunc()
        {
            return new Rs_Sta_FaceDataFunc();
        }

        internal override FuncResult<List<FaceData>> Func(ServiceSettingData param)
        {
            // The settings object is new on each call, so no cached sign-in token carries over
            // between calls. VipGroupId, FaceKey and FaceSecret are left unset.
            FaceSettingData setting = new FaceSettingData();
            setting.ModelType = param.ModelType;
            setting.Url = param.Url;
            setting.Url2 = param.Url2;
            setting.Url3 = param.Url3;
            setting.Acc = param.Acc;
            setting.Pwd = param.Pwd;
            setting.DeviceId = param.DeviceId;
            setting.DeviceType = param.DeviceType;
            setting.TimeSpace = param.TimeSpace;
            setting.ShopId = param.ShopId;
            FuncBase<List<FaceData>, VipAndSetData> func = CreateStaFunc();
            func.IsCancel = IsCancel;
            return func.Func(new VipAndSetData { FaceSettingData = setting });
        }
    }

    /// <summary>
    /// 服务获取强机人脸数据
    /// </summary>
    internal class Rs_Lig_Con_FaceDataFunc : Rs_Con_FaceDataFunc
    {
        protected override FuncBase<List<FaceData>, VipAndSetData> CreateStaFunc()
        {
            return new Rs_Lig_Sta_FaceDataFunc();
        }
    }
}
