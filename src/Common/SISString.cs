/*
 * Converts any object to an int, long or trimmed string, falling back to a caller-given default on
 * null or unparsable text, and deep-copies objects through an in-memory binary serialize and
 * deserialize round trip. The helpers share no state.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace FaceRecognition.Common
{
    internal static class SISString
    {
        /// <summary>
        /// 数字转换
        /// </summary>
        public static int TryInt(object obj, int defValue = 0)
        {
            int v = defValue;
            // TryParse sets v to 0 on failure, so v is reset to the default below; " 42 " gives
            // 42, while "4.2" gives defValue.
            if (obj == null || !int.TryParse(obj.ToString().Trim(), out v))
            {
                v = defValue;
            }
            return v;
        }

        /// <summary>
        /// 数字转换
        /// </summary>
        public static long TryLong(this object obj, long defValue = 0)
        {
            long v = defValue;
            if (obj == null || !long.TryParse(obj.ToString().Trim(), out v))
            {
                v = defValue;
            }
            return v;
        }

        /// <summary>
        /// 字符串转换
        /// </summary>
        public static string TryString(object obj, string defValue = "")
        {
            string v = defValue;
            try
            {
                if (obj != null)
                {
                    // If ToString throws, the catch returns the default.
                    v = obj.ToString().Trim();
                }
            }
            catch
            {
                v = defValue;
            }
            return v;
        }

        /// <summary>
        /// 深度复制一个对象
        /// </summary>
        public static T DeepCopy<T>(T obj) where T : class
        {
            // A null input returns null without serializing.
            if (obj == null) { return default(T); }
            object retval = null;
            using (MemoryStream ms=new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, obj);
                // Rewind so Deserialize reads from the start of the bytes just written.
                ms.Seek(0, SeekOrigin.Begin);
                retval = bf.Deserialize(ms);
                ms.Close();
            }
            return (T)retval;
        }
    }
}
