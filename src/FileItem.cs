/*
 * Holds one file to upload, built either from a file on disk or from a name and bytes with an
 * optional media type. The disk-based form reads nothing up front: GetFileName, GetContent and
 * GetMimeType fill their fields on first call and cache them, and GetMimeType pulls the content
 * through GetContent when no type was given.
 */
using System;
using System.IO;

namespace FaceRecognition
{
    /// <summary>
    /// 文件结构
    /// </summary>
    public class FileItem
    {
        #region Fields

        /// <summary>
        /// 文件名
        /// </summary>
        private string fileName;

        /// <summary>
        /// 媒体类型
        /// </summary>
        private string mimeType;

        /// <summary>
        /// 文件内容
        /// </summary>
        private byte[] content;

        /// <summary>
        /// 文件信息
        /// </summary>
        private FileInfo fileInfo;

        #endregion

        #region Constructors

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fileInfo">文件信息</param>
        public FileItem(FileInfo fileInfo)
        {
            // A missing file is rejected here, and each getter checks Exists again before it
            // reads.
            if (fileInfo == null || !fileInfo.Exists)
            {
                throw new ArgumentException("fileInfo is null or not exists!");
            }

            this.fileInfo = fileInfo;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public FileItem(string filePath)
            : this(new FileInfo(filePath))
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="content">文件内容</param>
        public FileItem(string fileName, byte[] content)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            // Empty content is rejected too, so an item built from bytes always has at least one
            // byte.
            if (content == null || content.Length == 0)
            {
                throw new ArgumentNullException("content");
            }

            this.fileName = fileName;
            this.content = content;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="content">文件内容</param>
        /// <param name="mimeType">媒体类型</param>
        public FileItem(string fileName, byte[] content, string mimeType)
            : this(fileName, content)
        {
            // Runs after the two-argument constructor, so the name and content have already been
            // checked by then.
            if (string.IsNullOrEmpty(mimeType))
            {
                throw new ArgumentNullException("mimeType");
            }

            this.mimeType = mimeType;
        }

        #endregion

        #region Methods

        /// <summary>
        /// 获取文件名
        /// </summary>
        /// <returns>文件名</returns>
        public string GetFileName()
        {
            if (fileName == null && fileInfo != null && fileInfo.Exists)
            {
                // For a disk-based item the name is the full path, not only the file name.
                fileName = fileInfo.FullName;
            }

            return fileName;
        }

        /// <summary>
        /// 获取媒体类型
        /// </summary>
        /// <returns>媒体类型</returns>
        public string GetMimeType()
        {
            if (mimeType == null)
            {
                // Worked out once from the content and then kept; a disk-based file is read at
                // this point if GetContent has not run yet.
                mimeType = AopUtils.GetMimeType(GetContent());
            }

            return mimeType;
        }

        /// <summary>
        /// 获取文件内容
        /// </summary>
        /// <returns>文件内容</returns>
        public byte[] GetContent()
        {
            if (content == null && fileInfo != null && fileInfo.Exists)
            {
                using (Stream stream = fileInfo.OpenRead())
                {
                    // On the first call the whole file is loaded into one array sized to its
                    // length, and later calls return that same array.
                    content = new byte[stream.Length];
                    stream.Read(content, 0, content.Length);
                }
            }

            return content;
        }

        #endregion
    }
}
