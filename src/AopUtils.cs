/*
 * Picks a MIME type from a byte array's leading signature bytes and falls back to
 * application/octet-stream when none matches. Arrays that are null or shorter than four bytes
 * always get the fallback.
 */
namespace FaceRecognition
{
    /// <summary>
    /// 上传文件辅助方法
    /// </summary>
    internal static class AopUtils
    {
        /// <summary>
        /// 根据文件内容的文件头获取媒体类型
        /// </summary>
        internal static string GetMimeType(byte[] fileData)
        {
            // The length check guards every index below, including the four-byte PNG test.
            if (fileData != null && fileData.Length >= 4)
            {
                if (fileData[0] == 0xFF && fileData[1] == 0xD8)
                {
                    return "image/jpeg";
                }
                if (fileData[0] == 0x89 && fileData[1] == 0x50 && fileData[2] == 0x4E && fileData[3] == 0x47)
                {
                    return "image/png";
                }
                if (fileData[0] == 0x47 && fileData[1] == 0x49 && fileData[2] == 0x46)
                {
                    return "image/gif";
                }
                if (fileData[0] == 0x42 && fileData[1] == 0x4D)
                {
                    return "image/bmp";
                }
            }
            return "application/octet-stream";
        }
    }
}
