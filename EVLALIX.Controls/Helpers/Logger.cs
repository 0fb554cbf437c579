/*
 * Routes error reporting through one class. Write shows the text in an error message box through
 * MessageHelper. WriteSilent's string overload has an empty body, so nothing is shown.
 */
using System;

namespace EVLALIX.Controls.Helpers
{
    /// <summary>
    /// Класс предназначенный для логирования ошибок во время работы приложения
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Passes ToString(), so the stack trace is included.
        /// </summary>
        public static void Write(Exception error)
        {
            Write(error.ToString());
        }

        public static void Write(string message)
        {
            MessageHelper.ShowErrorMessageBox(message);
        }

        public static void WriteSilent(Exception error)
        {
            WriteSilent(error.ToString());
        }

        public static void WriteSilent(string message)
        {
        }
    }
}
