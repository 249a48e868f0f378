/*
 * Adds NLog Logger helpers that run String.Format only when the requested level, or the error
 * level, is enabled, so disabled levels skip formatting; LogError also attaches the exception.
 */
using NLog;
using System;

namespace VELTEVAN.Warehouse.LogSheetFinder
{
    public static class LoggerExtensions
    {
        public static void LogIt(this NLog.Logger logger, LogLevel level, string format, params object[] args)
        {
            if (logger.IsEnabled(level))
            {
                logger.Log(level, String.Format(format, args));
            }
        }

        public static void LogError(this NLog.Logger logger, Exception ex, string format, params object[] args)
        {
            if (logger.IsErrorEnabled)
            {
                logger.ErrorException(String.Format(format, args), ex);
            }
        }

    }
}
