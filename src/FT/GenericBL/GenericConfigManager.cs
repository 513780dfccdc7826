using System.Configuration;

namespace FT.GenericBL
{
    /// <summary>
    /// Settings read from Web.config.
    /// </summary>
    public static class GenericConfigManager
    {
        /// <summary>
        /// Whether the error log writes stack traces (appSettings ExceptionStackTraceStatus).
        /// </summary>
        public static readonly bool EXCEPTION_STACKTRACE_STATUS = bool.Parse(ConfigurationManager.AppSettings["ExceptionStackTraceStatus"]);
    }
}
