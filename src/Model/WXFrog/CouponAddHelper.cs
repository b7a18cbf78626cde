/*
 * Builds coupon lists step by step: GetNewInstance makes a CouponListPB with an empty list,
 * CreateCouponListData wraps raw fields in a CouponInfo, and AddItemList appends it in place and
 * returns the same list object.
 */
using System.Collections.Generic;

namespace FaceRecognition.Model.WXFrog
{
    public class CouponAddHelper
    {

        /// <summary>
        /// 添加优惠券
        /// </summary>
        /// <param name="listPB"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public CouponListPB AddItemList(CouponListPB listPB, CouponInfo item)
        {
            // A null list, a list whose itemList is null, or a null item makes this a silent
            // no-op; a CouponListPB made with new and no initializer has a null itemList, so start
            // from GetNewInstance.
            if (listPB != null && listPB.itemList != null && item != null)
            {
                listPB.itemList.Add(item);
            }
            return listPB;
        }
        /// <summary>
        /// 开始加入优惠券模型
        /// </summary>
        /// <returns></returns>
        public CouponListPB GetNewInstance()
        {
            return new CouponListPB
            {
                itemList = new List<CouponInfo>()
            };
        }
        /// <summary>
        ///  创建单个优惠券对象
        /// </summary>
        /// <param name="face_amt"></param>
        /// <param name="desc_short"></param>
        /// <param name="condition_use"></param>
        /// <param name="effect_date"></param>
        /// <param name="expire_date"></param>
        /// <param name="desc_detail"></param>
        /// <returns></returns>
        public CouponInfo CreateCouponListData(decimal face_amt, string desc_short, string condition_use, string effect_date, string expire_date, string desc_detail)
        {
            return new CouponInfo { face_amt = face_amt, desc_short = desc_short, condition_use = condition_use, effect_date = effect_date, expire_date = expire_date, desc_detail = desc_detail };
        }
    }
}
