namespace EVLALIX.Controls.Enums
{
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraBars;

    public static class BarShortcutConvertor
    {
        /// <summary>
        /// The EVLALIXKeys value is cast directly, so its numbers must match the Keys values.
        /// </summary>
        public static BarShortcut GetBarShortcut(EVLALIXKeys key)
        {
            return new BarShortcut((Keys)key);
        }

        public static KeyShortcut GetKeyShortcut(EVLALIXKeys key)
        {
            return new KeyShortcut((Keys)key);
        }
    }
}
