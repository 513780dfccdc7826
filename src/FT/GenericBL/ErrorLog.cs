using System;
using System.Configuration;
using System.IO;
using System.Web.Hosting;

namespace FT.GenericBL
{
    /// <summary>
    /// Appends errors to the file that appSettings ErrorLogFile names.
    /// </summary>
    public static class ErrorLog
    {
        /// <summary>
        /// Appends a line with the time, page, method and message, and the stack trace when stackTraceStatus is on.
        /// </summary>
        public static void WriteLog(string page, string method, bool stackTraceStatus, Exception ex)
        {
            string path = HostingEnvironment.MapPath(ConfigurationManager.AppSettings["ErrorLogFile"]);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string entry = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + page + "\t" + method + "\t" + ex.Message + Environment.NewLine;
            if (stackTraceStatus)
            {
                entry += ex.StackTrace + Environment.NewLine;
            }
            File.AppendAllText(path, entry);
        }
    }
}
