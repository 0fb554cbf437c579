using System.Drawing;

namespace EVLALIX.Controls.Properties
{
    /// <summary>
    /// Images of the buttons and the loader. Their art is not in the sources: each one is a blank
    /// placeholder of its size (16x16, or 32x32 for the _32x32 names).
    /// </summary>
    internal class Resources
    {
        private static Bitmap Blank(int size)
        {
            return new Bitmap(size, size);
        }

        internal static Bitmap plus { get { return Blank(16); } }
        internal static Bitmap plus_32x32 { get { return Blank(32); } }
        internal static Bitmap edit { get { return Blank(16); } }
        internal static Bitmap edit_32x32 { get { return Blank(32); } }
        internal static Bitmap delete { get { return Blank(16); } }
        internal static Bitmap delete_32x32 { get { return Blank(32); } }
        internal static Bitmap delete2 { get { return Blank(16); } }
        internal static Bitmap sitemap { get { return Blank(16); } }
        internal static Bitmap sitemap_32x32 { get { return Blank(32); } }
        internal static Bitmap refresh { get { return Blank(16); } }
        internal static Bitmap refresh_32x32 { get { return Blank(32); } }
        internal static Bitmap search { get { return Blank(16); } }
        internal static Bitmap full_time { get { return Blank(16); } }
        internal static Bitmap full_time_32x32 { get { return Blank(32); } }
        internal static Bitmap save2 { get { return Blank(16); } }
        internal static Bitmap publish { get { return Blank(16); } }
        internal static Bitmap collaboration { get { return Blank(16); } }
        internal static Bitmap loader { get { return Blank(32); } }
    }
}
