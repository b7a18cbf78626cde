/*
 * Appends timestamped entries to one text file per day, FaceLog_yyyyMMdd.txt, inside a FaceLog
 * folder under the application base directory. Both methods do nothing when FacePayGvar.Writelog
 * is false, take the same static lock so entries from different threads never interleave, and
 * swallow every exception so logging never disturbs the caller. WriteLog records a plain message;
 * WriteErrLog records an exception with its type, message, method and stack, plus one level of
 * inner exception.
 */
using System;
using System.IO;
using System.Text;
using FaceRecognition.Model;
namespace FaceRecognition.Common
{
    class LogWriter
    {
        /// <summary>
        /// 写普通日志
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="isBlock">是否分块</param>
        public static void WriteLog(string msg, bool isBlock = false)
        {
            // Null or empty messages are dropped before the lock is taken, so they cost no file
            // access.
            if (string.IsNullOrEmpty(msg))
                return;
            if (!FacePayGvar.Writelog)
                return;
            // Serializes writers within this process; the file is opened and closed inside the
            // lock for every entry.
            lock (lockFlag)
            {
                FileStream fsData = null;
                try
                {
                    string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FaceLog");
                    // The date in the name comes from local time, so the first entry after
                    // midnight starts a new file.
                    string fileName = Path.Combine(folder, "FaceLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);

                    if (!File.Exists(fileName))
                        fsData = File.Create(fileName);
                    else
                    {
                        File.SetAttributes(fileName, FileAttributes.Normal);//必须先修改属性成正常，否则修改文件会提示 “被拒绝访问”
                        // Append mode places writes at the end of the existing file, so earlier
                        // entries are kept.
                        fsData = File.Open(fileName, FileMode.Append);
                    }


                    if (fsData != null)
                    {
                        StringBuilder sbMsg = new StringBuilder();
                        sbMsg.Append("时间：");
                        // The timestamp carries milliseconds, which keeps entries written close
                        // together apart.
                        sbMsg.AppendLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"));
                        sbMsg.AppendLine(msg);
                        // The separator line marks where a multi-line block ends.
                        if (isBlock)
                            sbMsg.Append("----------------------------------\r\n");
                        byte[] data = Encoding.UTF8.GetBytes(sbMsg.ToString());
                        fsData.Write(data, 0, data.Length);
                        fsData.Flush();
                    }
                }
                catch (Exception) { }
                finally
                {
                    // Close and Dispose sit in their own try, so a failure while closing is
                    // ignored as well.
                    try
                    {
                        if (fsData != null)
                        {
                            fsData.Close();
                            fsData.Dispose();
                        }
                    }
                    catch (Exception) { }
                }
            }
        }
        /// <summary>
        /// 写错误日志
        /// </summary>
        /// <param name="msg"></param>
        public static void WriteErrLog(string msg, Exception ex)
        {
            // Without an exception nothing is written, even when msg has text.
            if (ex == null)
                return;
            if (!FacePayGvar.Writelog)
                return;
            lock (lockFlag)
            {
                FileStream fsData = null;
                try
                {
                    string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FaceLog");
                    string fileName = Path.Combine(folder, "FaceLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);

                    if (!File.Exists(fileName))
                        fsData = File.Create(fileName);
                    else
                    {
                        File.SetAttributes(fileName, FileAttributes.Normal);
                        fsData = File.Open(fileName, FileMode.Append);
                    }


                    if (fsData != null)
                    {
                        StringBuilder sbMsg = new StringBuilder();
                        // The message is optional here and comes first when present.
                        if (!string.IsNullOrEmpty(msg))
                            sbMsg.AppendLine(msg);

                        sbMsg.Append("出现时间：\r\n");
                        sbMsg.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"));
                        sbMsg.Append("\r\n异常类型：\r\n");
                        sbMsg.Append(ex.GetType().ToString());
                        sbMsg.Append("\r\n异常信息：\r\n");
                        if (!string.IsNullOrEmpty(ex.Message))
                            sbMsg.Append(ex.Message);

                        sbMsg.Append("\r\n异常方法：\r\n");
                        // TargetSite can be null, for example for an exception that was created
                        // but never thrown, so it is checked before use.
                        if ((ex.TargetSite != null) && !string.IsNullOrEmpty(ex.TargetSite.Name))
                            sbMsg.Append(ex.TargetSite.Name);

                        sbMsg.Append("\r\n异常堆栈：\r\n");
                        if (!string.IsNullOrEmpty(ex.StackTrace))
                            sbMsg.Append(ex.StackTrace);
                        // Only the first inner exception is written; exceptions nested deeper than
                        // that are not recorded.
                        if (ex.InnerException != null)
                        {
                            sbMsg.Append("\r\n\r\nInnerException异常信息：\r\n");
                            if (!string.IsNullOrEmpty(ex.InnerException.Message))
                                sbMsg.Append(ex.InnerException.Message);
                            sbMsg.Append("\r\nInnerException异常方法：\r\n");
                            if ((ex.InnerException.TargetSite != null) && !string.IsNullOrEmpty(ex.InnerException.TargetSite.Name))
                                sbMsg.Append(ex.InnerException.TargetSite.Name);
                            sbMsg.Append("\r\nInnerException异常堆栈：\r\n");
                            if (!string.IsNullOrEmpty(ex.InnerException.StackTrace))
                                sbMsg.Append(ex.InnerException.StackTrace);
                        }
                        // Every error entry ends with the separator and a blank line, whereas
                        // WriteLog adds the separator only on request.
                        sbMsg.Append("\r\n----------------------------------\r\n\r\n");
                        byte[] data = Encoding.UTF8.GetBytes(sbMsg.ToString());
                        fsData.Write(data, 0, data.Length);
                        fsData.Flush();
                    }
                }
                catch (Exception) { }
                finally
                {
                    try
                    {
                        if (fsData != null)
                        {
                            fsData.Close();
                            fsData.Dispose();
                        }
                    }
                    catch (Exception) { }
                }
            }
        }
        /// <summary>
        /// One lock object serves both methods, so a plain entry and an error entry can never be
        /// written to the file at the same moment.
        /// </summary>
        static object lockFlag = new object();
    }
}
