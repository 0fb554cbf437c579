/*
 * Maps commands to keyboard shortcuts by storing Keys values, with modifier flags OR-ed in, as the
 * enum's integers.
 */
using System.Windows.Forms;

namespace EVLALIX.Controls.Enums
{
    public enum EVLALIXKeys
    {
        Save = (int)(Keys.Enter | Keys.Control),
        SaveAs = (int)(Keys.S | Keys.Shift | Keys.Control),
        Close = (int)Keys.F9,
        Edit = (int)Keys.F4,
        Delete = (int)Keys.Delete,
        Add = (int)(Keys.N | Keys.Control),
        AddLegal = (int)(Keys.N | Keys.Shift | Keys.Control),
        AddFromEditControl = (int)Keys.F2,
        Merge = (int)(Keys.M | Keys.Control),
        Refresh = (int)Keys.F5,
        /// <summary>
        /// Same key as Refresh plus Control, so the two values differ.
        /// </summary>
        LookUpRefresh = (int)(Keys.F5 | Keys.Control),
        Find = (int)Keys.F3,
        History = (int)(Keys.H | Keys.Control)
    }
}
