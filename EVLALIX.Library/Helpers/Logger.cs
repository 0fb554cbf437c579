/*
 * Sends text to the Windows event log and turns exceptions into a single error entry of the form
 * "User:… Error:…". Every public overload ends in the private writer.
 */
using EVLALIX.Library.Models.Security;
using System;
using System.Diagnostics;

namespace EVLALIX.Library.Helpers
{
    /// <summary>
    /// Writes to the Windows event log under the source "EVLALIX.Core".
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Any exception from EventLog.WriteEntry is caught and dropped, so a logging failure never
        /// reaches the caller and leaves no trace.
        /// </summary>
        private static void WriteEventToWindowsLog(string strEvent, EventLogEntryType type)
        {
            try
            {
                EventLog.WriteEntry("EVLALIX.Core", strEvent, type);
            }
            catch
            {
            }
        }

        public static void Write(string strLog, EventLogEntryType type)
        {
            WriteEventToWindowsLog(strLog, type);
        }

        public static void Write(Exception error, User user)
        {
            // A null user is logged as "Unauthorized user!"; error.ToString() puts the exception
            // type, message and stack trace into the entry.
            if (user == null)
                Write(string.Format("User:{0}. Error:{1}", "Unauthorized user!", error.ToString()), EventLogEntryType.Error);
            else
                Write(string.Format("User:{0}. Error:{1}", user.UserName, error.ToString()), EventLogEntryType.Error);
        }

        public static void Write(Exception error, string user)
        {
            Write(string.Format("User:{0}. Error:{1}", user, error.ToString()), EventLogEntryType.Error);
        }
    }
}
