using NLog;
using System;
using System.Diagnostics;

namespace VELTEVAN.Warehouse.LogSheetFinder
{
    /// <summary>
    /// A class to auto trace the entry and exit of a method when using the Nlog library
    /// </summary>
    /// <remarks>
    /// To use the class when logging:
    /// var logger = LogManager.GetCurrentClassLogger();
    /// using (new NLogTraceMethodPath(logger, ""))
    /// </remarks>
    internal class NLogTraceMethodPath : IDisposable
    {
        /// <summary>
        /// If the logger level is set and we create this object then this method is called.
        /// logs to a method entry in the trace listeners
        /// </summary>
        public NLogTraceMethodPath(NLog.Logger logger, string parameter)
        {
            //Only trace if the logging level is set for trace
            //Only the level is used to determine if we should trace method path.

            if (logger != null && logger.IsTraceEnabled)
            {
                // Only assigned when tracing is enabled, so m_logger and MethodName stay null
                // otherwise.
                m_logger = logger;

                //Get the method, filename, and method line number
                GetLoggingDetails();

                //Write the log entry.
                m_logger.Trace("{0} (line {1}) : {2} - Entry {3}", FileName, m_lineNumber, MethodName, parameter);
            }
        }


        /// <summary>
        /// Gets or sets the name of the method that this object was created in.
        /// </summary>
        public string MethodName { get; set; }

        /// <summary>
        /// Gets the name of the file that this method object was created in.
        /// </summary>
        public string FileName { get; set; }


        #region IDisposable Members       
        /// <summary>
        /// Called when the current statement block closes so we can write our method exit
        /// It's recommended to use this within a using statement
        /// </summary>
        public void Dispose()
        {
            // MethodName is set only when the entry was traced, so an exit line is written only
            // when an entry line was.
            if (!string.IsNullOrEmpty(MethodName))
            {
                m_logger.Trace<string, int, string>("{0} (line {1}) : {2} - Exit", FileName, m_lineNumber, MethodName);
            }
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Gets the method name and line numbers for the calling method
        /// </summary>
        private void GetLoggingDetails()
        {
            //Gets the name of the executing method, the filename, and the line
            //number of where the call is happening.
            //Stack frame of 2 tells us where in the code the TraceMethodPath object 
            //is being used then we get the method name and line number.
            StackFrame frame = new StackTrace(true).GetFrame(2);

            // Without debug symbols the file name is null and the line number is 0.
            FileName      = frame.GetFileName();
            MethodName    = frame.GetMethod().Name;
            m_lineNumber = frame.GetFileLineNumber();
        }
        #endregion

        #region Variables
        //The number of the line in the code that we are logging
        private int m_lineNumber;

        //A reference to the nlog 
        private NLog.Logger m_logger;
        #endregion
    }
}
