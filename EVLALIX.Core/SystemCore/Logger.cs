/*
 * Writes log messages to the Windows event log. Every overload funnels into one private writer
 * that locks around EventLog.WriteEntry and discards any exception it throws. The exception
 * overloads build a "User:{name}. Error:{exception text}" message and log it with the Error entry
 * type.
 */
using System;
using System.Diagnostics;
using EVLALIX.Library.Models.Security;

namespace EVLALIX.Core.SystemCore
{
    public class Logger
    {
        /// <summary>
        /// Shared by all callers, so a call to SetSource changes the source of every later entry.
        /// </summary>
        private static string source = "EVLALIX.Core";
        private static readonly Object _syncObject = new Object();

        public static void SetSource(string mySource)
        {
            source = mySource;
        }

        
        static void WriteEventToWindowsLog(string strEvent, EventLogEntryType type)
        {
            try
            {
                lock (_syncObject)
                {
                 EventLog.WriteEntry(source, strEvent, type);
                }
            }
            catch { }
        }

        public static void Write(string strLog, EventLogEntryType type)
        {
            WriteEventToWindowsLog(strLog, type);
        }

        public static void Write(Exception error, User user)
        {
            if (user == null)
            {
                // With no user, the entry still names one, as "Unauthorized user!".
                Write(string.Format("User:{0}. Error:{1}", "Unauthorized user!", error.ToString()), EventLogEntryType.Error);
            }
            else
            {
                Write(string.Format("User:{0}. Error:{1}", user.UserName, error.ToString()), EventLogEntryType.Error);
            }
        }

        public static void Write(Exception error)
        {
            // The cast selects the User overload, because a bare null would match both it and the
            // string overload.
            Write(error, (User)null);
        }

        public static void Write(Exception error, string user)
        {
            Write(string.Format("User:{0}. Error:{1}", user, error.ToString()), EventLogEntryType.Error);
        }
    }
}
