/*
 * Talks to the native face portal library: it logs in with account settings, runs face recognition
 * on an image, registers new customers and registers this machine as a capture device.
 * PortalRecognition works on a session handle supplied by the caller. CreateCustomer and
 * RegisterDevice each log in, do their work and log out within one call, and they log out on every
 * exit after a successful login. Images are passed as a description that points at the Mat's pixel
 * memory. The machine is identified to the portal by the MAC address read through WMI.
 */
using System;
using System.Text;
using FaceRecognition.Model;
using System.Runtime.InteropServices;
using Emgu.CV;
using Emgu.CV.CvEnum;
using FaceRecognition.Common;
using System.Management;

namespace RSFaceSDK_EX
{
    /**
     * @brief 人脸云门户SDK功能类
     *        
     */
    public class FacePortalSDK
    {
        #region SDK接口
        /// <summary>
        /// stdcall entry points; each returns 0 on success, and the value returned is passed to
        /// callers as errCode or put into errmsg.
        /// </summary>
        [DllImport("FacePortal.dll", CallingConvention = CallingConvention.StdCall)]
        protected static extern int rsFacePortalLogin(out IntPtr rsHandle, ref admin_s admin);

        [DllImport("FacePortal.dll", CallingConvention = CallingConvention.StdCall)]
        protected static extern int rsFacePortalGetShopList(IntPtr rsHandle, IntPtr shops, ref int shop_cnt);

        [DllImport("FacePortal.dll", CallingConvention = CallingConvention.StdCall)]
        protected static extern int rsFacePortalRegisterDevice(IntPtr rsHandle, ref device_s dev);

        [DllImport("FacePortal.dll", CallingConvention = CallingConvention.StdCall)]
        protected static extern int rsFacePortalRecognition(IntPtr rsHandle, ref recog_param_s recog_param, ref recog_result_s recog_result);

        [DllImport("FacePortal.dll", CallingConvention = CallingConvention.StdCall)]
        protected static extern int rsFacePortalGetCustomerGroupList(IntPtr rsHandle, IntPtr customer_group, ref int cg_cnt);

        [DllImport("FacePortal.dll", CallingConvention = CallingConvention.StdCall)]
        protected static extern int rsFacePortalCreateCustomer(IntPtr rsHandle, ref customer_s customer);

        [DllImport("FacePortal.dll", CallingConvention = CallingConvention.StdCall)]
        protected static extern int rsFacePortalLogout(ref IntPtr rsHandle);
        #endregion

        /// <summary>
        /// The methods below take person_uuid and SettingData as parameters, which shadow these
        /// properties inside them.
        /// </summary>
        public string person_uuid { get; set; }

        public FaceSettingData SettingData { get; set; }

        /// <summary>
        /// 人脸识别
        /// </summary>
        /// <param name="rsHandle"></param>
        /// <param name="MatImage"></param>
        /// <param name="SettingData"></param>
        /// <param name="CaptureAt"></param>
        /// <param name="person_uuid"></param>
        /// <param name="errCode"></param>
        /// <returns></returns>
        public int PortalRecognition(IntPtr rsHandle, Mat MatImage, FaceSettingData SettingData, string CaptureAt, ref string person_uuid, ref int errCode)
        {
            try
            {
                // The request only describes the image; pData points into the Mat's own buffer, so
                // the Mat must stay alive until the native call returns.
                recog_param_s rp = new recog_param_s();
                rp.capture_at = CaptureAt;
                // The same threshold of 0.80 is set for blur, frontal pose, face score and
                // confidence.
                rp.face_blur = rp.face_front = rp.face_score = rp.confidence_value = 0.80F;
                rp.face_image.nFormat = ImageFormats.XPF_PIX_FORMAT_BGR888;
                rp.face_image.nWidth = MatImage.Cols;
                rp.face_image.nHeight = MatImage.Rows;
                rp.face_image.nPitch = MatImage.Step;
                rp.face_image.pData = MatImage.DataPointer;
                // Assumes tightly packed BGR rows; a 640x480 three-channel image gives 640 * 480 *
                // 3 = 921600 bytes.
                rp.face_image.nBufLength = MatImage.Cols * MatImage.Rows * MatImage.NumberOfChannels;
                rp.face_width = MatImage.Cols;
                rp.face_height = MatImage.Rows;
                rp.mac_address = GetMacAddress();
                Random random = new Random();
                // Random.Next excludes its upper bound, so the track id is a nine-digit number
                // from 100000000 to 999999998.
                rp.track_id = random.Next(100000000, 999999999);

                recog_result_s rr = new recog_result_s();
                LogWriter.WriteLog("人脸识别开始");
                int rst = rsFacePortalRecognition(rsHandle, ref rp, ref rr);
                LogWriter.WriteLog("人脸识别结束");
                // A native failure gives -3, with the native code in errCode; any exception gives
                // -100. person_uuid is written only on success.
                if (rst != 0)
                {
                    errCode = rst;
                    return -3;
                }
                person_uuid = rr.person_uuid.Trim();
            }
            catch (Exception ex)
            {
                LogWriter.WriteErrLog("FacePortalSDK.PortalRecognition人脸识别异常", ex);
                return -100;
            }

            return 0;

        }

        /// <summary>
        /// Returns 0 on success, -1 login failed, -3 recognition failed, -10 face already known, -4
        /// creation failed, -11 no id returned, -5 logout failed, -100 exception.
        /// </summary>
        public int CreateCustomer(Mat MatImage, FaceSettingData SettingData, string CaptureAt, ref string person_uuid, ref int errCode)
        {
            IntPtr rsHandle = IntPtr.Zero;//SDK使用上下文
            try
            {
                admin_s admin = new admin_s();
                admin.phone = SettingData.Acc;
                admin.password = SettingData.Pwd;
                int rst = rsFacePortalLogin(out rsHandle, ref admin);
                LogWriter.WriteLog("用户登录结束\r\n----------------------------------");
                // If login fails, no session exists, so this is the one early return that does not
                // log out.
                if (rst != 0)
                {
                    errCode = rst;
                    return -1;
                }

                recog_param_s rp = new recog_param_s();
                rp.capture_at = CaptureAt;
                rp.face_blur = rp.face_front = rp.face_score = rp.confidence_value = 0.80F;
                rp.face_image.nFormat = ImageFormats.XPF_PIX_FORMAT_BGR888;
                rp.face_image.nWidth = MatImage.Cols;
                rp.face_image.nHeight = MatImage.Rows;
                rp.face_image.nPitch = MatImage.Step;
                rp.face_image.pData = MatImage.DataPointer;
                rp.face_image.nBufLength = MatImage.Cols * MatImage.Rows * MatImage.NumberOfChannels;
                rp.face_width = MatImage.Cols;
                rp.face_height = MatImage.Rows;
                rp.mac_address = GetMacAddress();
                Random random = new Random();
                rp.track_id = random.Next(100000000, 999999999);

                recog_result_s rr = new recog_result_s();
                rst = rsFacePortalRecognition(rsHandle, ref rp, ref rr);
                LogWriter.WriteLog("人脸识别结束\r\n----------------------------------");
                // From here on, every early return logs out first so the session opened above does
                // not stay open.
                if (rst != 0)
                {
                    errCode = rst;
                    rsFacePortalLogout(ref rsHandle);
                    return -3;
                }
                //判断是否有人脸，如果有则退出云平台，返回
                if (rr.person_uuid.Length > 0)
                {
                    // A non-empty person_uuid from recognition means the face already matches a
                    // customer, so no new customer is created.
                    rsFacePortalLogout(ref rsHandle);
                    return -10;
                }

                //无人脸注册新用户
                customer_s customer = new customer_s();
                // The account value from the settings is used as both the customer name and the
                // phone number.
                customer.name = SettingData.Acc;
                customer.phone = SettingData.Acc;
                // A VipGroupId that is not an integer throws here, and the method returns -100.
                customer.customer_group_id = Convert.ToInt32(SettingData.VipGroupId);
                customer.face_image.nFormat = ImageFormats.XPF_PIX_FORMAT_BGR888;
                customer.face_image.nWidth = MatImage.Cols;
                customer.face_image.nHeight = MatImage.Rows;
                customer.face_image.nPitch = MatImage.Step;
                customer.face_image.pData = MatImage.DataPointer;
                customer.face_image.nBufLength = MatImage.Cols * MatImage.Rows * MatImage.NumberOfChannels;
                rst = rsFacePortalCreateCustomer(rsHandle, ref customer);
                LogWriter.WriteLog("人脸注册结束\r\n----------------------------------");
                if (rst != 0)
                {
                    errCode = rst;
                    rsFacePortalLogout(ref rsHandle);
                    return -4;
                }
                person_uuid = customer.person_uuid;
                // An empty id counts as failure even when the native call returned 0.
                if (person_uuid.Length < 1)
                {
                    rsFacePortalLogout(ref rsHandle);
                    return -11;
                }

                //退出云平台
                rst = rsFacePortalLogout(ref rsHandle);
                LogWriter.WriteLog("注销登录结束\r\n----------------------------------");
                // The customer already exists at this point, but a failed logout is still reported
                // as -5.
                if (rst != 0)
                {
                    errCode = rst;
                    return -5;
                }
            }
            catch (Exception ex)
            {
                // The handle is non-zero only after login has set it, so logout runs only for an
                // opened session.
                if (rsHandle != IntPtr.Zero) rsFacePortalLogout(ref rsHandle);
                LogWriter.WriteErrLog("FacePortalSDK.CreateCustomer人脸注册异常", ex);
                return -100;
            }
            return 0;

        }

        /// <summary>
        /// Returns 0 on success, -1 when login fails, -2 when device registration fails and -100 on
        /// an exception, with a readable message in errmsg.
        /// </summary>
        public int RegisterDevice(FaceSettingData SettingData, ref string errmsg)
        {
            IntPtr rsHandle = IntPtr.Zero;//SDK使用上下文
            try
            {
                admin_s admin = new admin_s();
                admin.phone = SettingData.Acc;
                admin.password = SettingData.Pwd;
                int rst = rsFacePortalLogin(out rsHandle, ref admin);
                if (rst != 0)
                {
                    errmsg = "用户名或密码错误 " + rst.ToString();
                    return -1;
                }
                device_s dev = new device_s();
                // The device is always registered under a fixed name and type, keyed by this
                // machine's MAC address and the configured shop.
                dev.name = "uvc camera";
                dev.mac_address = GetMacAddress();
                dev.device_type = "usb_snap";
                dev.shop_id = Convert.ToInt32(SettingData.ShopId);
                rst = rsFacePortalRegisterDevice(rsHandle, ref dev);
                // Logout runs before the registration result is checked, so the session is closed
                // on both outcomes.
                rsFacePortalLogout(ref rsHandle);
                if (rst != 0)
                {
                    errmsg = "硬件注册失败 " + rst.ToString();
                    return -2;
                }
            }
            catch (Exception ex)
            {
                errmsg = "硬件注册异常：" + ex.Message;
                // The logout is skipped when the exception came before login set the handle.
                if (rsHandle != IntPtr.Zero) rsFacePortalLogout(ref rsHandle);
                LogWriter.WriteErrLog("硬件注册异常", ex);
                return -100;
            }
            return 0;

        }

        private static string GetDefaultString(Byte[] utf8String)
        {

            // Re-encodes the UTF-8 bytes as UTF-16 and then decodes them, which gives the same
            // text as decoding the UTF-8 directly.
            utf8String = System.Text.Encoding.Convert(System.Text.Encoding.GetEncoding("UTF-8"), System.Text.Encoding.Unicode, utf8String);

            string text = System.Text.Encoding.Unicode.GetString(utf8String);

            // Native fixed-size buffers are NUL-padded, so text ends at the first '\0'; for
            // instance bytes "ab\0\0" become "ab". Without a NUL the whole decoded text is kept.
            int end = text.IndexOf('\0');
            if (end >= 0)
            {
                text = text.Substring(0, end);
            }

            return text;
        }
        /// <summary>
        /// Reads every Win32_NetworkAdapterConfiguration instance through WMI and disposes each one
        /// after use.
        /// </summary>
        private static string GetMacAddress()
        {
            string MacAddress = string.Empty;

            using (ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration"))
            using (ManagementObjectCollection moc = mc.GetInstances())
            foreach (System.Management.ManagementObject mo in moc)
            {
                using (mo)
                if (mo["IPEnabled"].ToString() == "True")
                {
                    // Each IP-enabled adapter overwrites the previous match, so the last one
                    // enumerated wins; with no such adapter the result is an empty string.
                    MacAddress = mo["MacAddress"].ToString();
                }
            }

            return MacAddress;
        }
    }

    /// <summary>
    /// A general reader for a contiguous native array of any struct type T; T must have a layout
    /// that Marshal.PtrToStructure can read.
    /// </summary>
    public class TypeConver_ex<T>
    {
        /**
         * @brief 	将指针转换为门店列表
         * @param   
         * @return  
         */
        public static T[] ToShopList(IntPtr shops, int shop_cnt)
        {
            T[] items = new T[shop_cnt];
            for (int i = 0; i < shop_cnt; i++)
            {
                int size = Marshal.SizeOf(typeof(T));
                // Same stride walk as ToRSCapResultArray: item i is read at shops + i * SizeOf(T),
                // and a count of 0 yields an empty array.
                IntPtr itemIntPtr = (IntPtr)((long)shops + i * size);
                items[i] = (T)Marshal.PtrToStructure(itemIntPtr, typeof(T));
            }
            return items;
        }


    }
}
