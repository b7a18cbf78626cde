/*
 * Declares a Reconova total-statistics function type that adds no members of its own.
 */
using FaceRecognition.Common;
using FaceRecognition.Model;
using FaceRecognition.Model.Reconova;
using Newtonsoft.Json;
using System;

namespace FaceRecognition.Func.Reconova
{
    class RnTotalDataFunc : RnFuncBase<FaceTotalData>
    {
    }
}
