using System;
using System.IO;
using System.Web;

namespace FT.GenericBL
{
    /// <summary>
    /// ErrorLog: the site's error log, App_Data/ErrorLog.txt under the web root.
    /// </summary>
    public static class ErrorLog
    {
        /// <summary>
        /// Appends one entry: time, page, method, the messages of the exception and its inner
        /// exceptions, and the stack trace when the status is "ON".
        /// </summary>
        public static void WriteLog(string strPage, string strMethod, string strStackTraceStatus, Exception ex)
        {
            string strLogDir = Path.Combine(HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            string strEntry = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " | " + strPage + " | " + strMethod + " | ";
            for (Exception exCurrent = ex; exCurrent != null; exCurrent = exCurrent.InnerException)
            {
                strEntry += exCurrent.Message + " ";
            }
            if (strStackTraceStatus == "ON")
            {
                strEntry += Environment.NewLine + ex;
            }
            lock (typeof(ErrorLog))
            {
                Directory.CreateDirectory(strLogDir);
                File.AppendAllText(Path.Combine(strLogDir, "ErrorLog.txt"), strEntry + Environment.NewLine);
            }
        }
    }
}
