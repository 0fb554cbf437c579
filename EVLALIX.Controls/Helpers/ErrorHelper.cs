/*
 * Records an error the user ran into. It captures either the whole screen or one window, then
 * writes the image and the exception text into a new folder under local application data, named by
 * the current second. After that it shows a dialog that points at the folder. Both public
 * overloads follow the same steps: build the path, capture, save, and open the dialog only if the
 * save succeeded. A static flag stops a second dialog from opening while one is already showing.
 */
using EVLALIX.Controls.DetailViews;
using System;

namespace EVLALIX.Controls.Helpers
{
    /// <summary>
    /// Класс содержащий функции и константы для записи ошибок которые возникли во время работы пользователя
    /// </summary>
    public static class ErrorHelper
    {
        public const string ScreenshotFile = "Screenshot.jpg";
        public const string ErrorFile = "Error.txt";

        /// <summary>
        /// True only while the modal dialog is up; any call that arrives during that time skips its
        /// own dialog.
        /// </summary>
        private static bool opened = false;

        public static void Error(Exception error, string systemName, string user)
        {
            string errorPath = getErrorPath();
            ScreenCapture sc = new ScreenCapture();

            if (saveErrorToFolder(errorPath, sc.CaptureScreen(), error))
                showErrorForm(errorPath, error.Message, systemName, user);
        }

        /// <summary>
        /// Same flow as the other overload, but only the window behind the given handle is
        /// captured.
        /// </summary>
        public static void Error(Exception error, IntPtr handle, string systemName, string user)
        {
            string errorPath = getErrorPath();
            ScreenCapture sc = new ScreenCapture();

            if (saveErrorToFolder(errorPath, sc.CaptureWindow(handle), error))
                showErrorForm(errorPath, error.Message, systemName, user);
        }

        /// <summary>
        /// Returns true only if both files were written. The screenshot is disposed in every case,
        /// so the caller must not use it afterwards.
        /// </summary>
        private static bool saveErrorToFolder(string path, System.Drawing.Image screenshot, Exception exception)
        {
            bool result = false;

            try
            {
                if (!System.IO.Directory.Exists(path))
                    System.IO.Directory.CreateDirectory(path);

                // The image is saved first, so if that save fails, no Error.txt is written.
                screenshot.Save(System.IO.Path.Combine(path, ScreenshotFile), System.Drawing.Imaging.ImageFormat.Jpeg);
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine(getLocalInfo());
                sb.AppendLine(exception.ToString());

                // saveStringToFile logs its own failure and returns false, so the catch below does
                // not see that case.
                result = saveStringToFile(sb.ToString(), path);
            }
            catch (Exception error)
            {
                Logger.Write(error);
                return false;
            }
            finally
            {
                screenshot.Dispose();
            }

            return result;
        }

        private static void showErrorForm(string path, string message, string systemName, string user)
        {
            if (opened)
                return;
            opened = true;
            ErrorDetailView edv = new ErrorDetailView(path, message, systemName, user);
            edv.ShowDialog();
            // Cleared once ShowDialog returns, so the next error can show a dialog again.
            opened = false;
        }

        private static string getLocalInfo()
        {
            return "";
        }

        private static bool saveStringToFile(string message, string path)
        {
            try
            {
                // The false argument overwrites any existing Error.txt, which is how errors in the
                // same second replace each other.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.Combine(path, ErrorFile), false, System.Text.Encoding.Default))
                {
                    sw.Write(message);
                    sw.Close();
                }
                return true;
            }
            catch (Exception error)
            {
                Logger.Write(error);
                return false;
            }
        }

        /// <summary>
        /// The yyyyMMddHHmmss format always gives 14 digits, so folder names sort in time order.
        /// </summary>
        private static string getErrorPath()
        {
            // Errors within the same second share one folder and overwrite its files.
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVLALIX", "Errors", DateTime.Now.ToString("yyyyMMddHHmmss"));
        }
    }
}
