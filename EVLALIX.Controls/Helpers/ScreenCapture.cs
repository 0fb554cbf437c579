using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVLALIX.Controls.Helpers
{
    /// <summary>
    /// Снимки экрана для отчета об ошибке.
    /// </summary>
    public class ScreenCapture
    {
        /// <summary>
        /// The whole primary screen.
        /// </summary>
        public Image CaptureScreen()
        {
            return Capture(Screen.PrimaryScreen.Bounds);
        }

        /// <summary>
        /// The client area of the window with this handle; the whole screen when the handle is not
        /// a window of this program.
        /// </summary>
        public Image CaptureWindow(IntPtr handle)
        {
            Control control = Control.FromHandle(handle);
            return control == null ? CaptureScreen() : Capture(control.RectangleToScreen(control.ClientRectangle));
        }

        private static Image Capture(Rectangle bounds)
        {
            Bitmap image = new Bitmap(Math.Max(1, bounds.Width), Math.Max(1, bounds.Height));
            using (Graphics g = Graphics.FromImage(image))
            {
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            }
            return image;
        }
    }
}
