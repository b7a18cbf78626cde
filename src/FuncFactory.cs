/*
 * Picks the implementation for each face task from the configured model and device type: a search
 * from VipAndSetData, a search from ServiceSettingData, a totals query, and registration. Every
 * method returns null when no branch matches, so each caller must check for null; the dialog's
 * search does, and shows a not-implemented message. Only ReadSense looks at DeviceType, and the
 * other models map one-to-one.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using FaceRecognition.Func;
using FaceRecognition.Func.DeepGlint;
using FaceRecognition.Func.ReadSense;
using FaceRecognition.Func.Reconova;
using FaceRecognition.Func.Reconova.Register;
using FaceRecognition.Model;

namespace FaceRecognition
{
    internal class FuncFactory
    {
        #region Sta
        /// <summary>
        /// Under ReadSense, qiangji and dianji get separate classes and any other device type
        /// returns null. Reconova and DeepGlint ignore DeviceType. param.FaceSettingData must not
        /// be null, or the switch throws.
        /// </summary>
        internal static FuncBase<List<FaceData>, VipAndSetData> Create_Sta_FaceDataFunc(VipAndSetData param)
        {
            FuncBase<List<FaceData>, VipAndSetData> func =null;

            switch (param.FaceSettingData.ModelType)
            {
                case ModelType.ReadSense:
                    switch (param.FaceSettingData.DeviceType)
                    {
                        case DeviceType.qiangji:
                            func = new Rs_Lig_Sta_FaceDataFunc();
                            break;
                        case DeviceType.dianji:
                            func = new Rs_Sta_FaceDataFunc();
                            break;
                    }
                    break;
                case ModelType.Reconova:
                    func = new RnFaceDataFunc();
                    break;
                case ModelType.DeepGlint:
                    func = new Dg_FaceDataFunc();
                    break;

            }

            return func;
        }
        #endregion


        #region Con
        /// <summary>
        /// Only ReadSense with qiangji or dianji gives an object; every other model returns null.
        /// </summary>
        internal static FuncBase<List<FaceData>, ServiceSettingData> Create_Con_FaceDataFunc(ServiceSettingData serviceSettingData)
        {
            FuncBase<List<FaceData>, ServiceSettingData> func = null;

            switch (serviceSettingData.ModelType)
            {
                case ModelType.ReadSense:
                    switch (serviceSettingData.DeviceType)
                    {
                        case DeviceType.qiangji:
                            func = new Rs_Lig_Con_FaceDataFunc();
                            break;
                        case DeviceType.dianji:
                            func = new Rs_Con_FaceDataFunc();
                            break;
                    }
                    break;
            }

            return func;
        }
        #endregion

        /// <summary>
        /// Takes the model directly, not settings; Reconova has its own case but returns null just
        /// like an unlisted model.
        /// </summary>
        internal static FuncBase<FaceTotalData_Ex, VipAndSetData> CreateTotalDataFunc(ModelType type)
        {
            FuncBase<FaceTotalData_Ex, VipAndSetData> func = null;
            switch (type)
            {
                case ModelType.ReadSense:
                    func = new Rs_Sta_TotalDataFunc_20();
                    break;
                case ModelType.Reconova:
                    break;
            }

            return func;
        }

        #region Register
        /// <summary>
        /// ReadSense registration supports microcamera and microcameraV2, which the search factory
        /// does not, while dianji and WXFrog return null. Reconova and DeepGlint ignore DeviceType.
        /// </summary>
        internal static FuncBase<FaceData, VipAndSetData> Create_Sta_RegisterFunc(VipAndSetData param)
        {
            FuncBase<FaceData, VipAndSetData> func = null;

            switch (param.FaceSettingData.ModelType)
            {
                case ModelType.ReadSense:
                    switch (param.FaceSettingData.DeviceType)
                    {
                        case DeviceType.dianji:
                            break;
                        case DeviceType.qiangji:
                            func = new Rs_Lig_Sta_RegisterFunc();
                            break;
                        case DeviceType.microcamera:
                            func = new Rs_Lig_Sta_RegisterMicroFunc();
                            break;
                        case DeviceType.microcameraV2:
                            func = new Rs_Lig_Sta_RegisterMicroFuncV2();
                            break;
                        case DeviceType.WXFrog:
                            func = null;
                            break;
                    }
                    break;
                case ModelType.Reconova:
                    func = new RnRegisterFunc();
                    break;
                case ModelType.DeepGlint:
                    func = new Dg_RegisterFunc();
                    break;
            }

            return func;
        }
        #endregion

    }
}
