using System.Windows.Forms;

namespace EVLALIX.Controls.Enums
{
    /// <summary>
    /// Members combine Keys values cast to int, modifiers ORed with the key, so key data can be
    /// cast and compared directly.
    /// </summary>
    public enum EVLALIXKeys
    {
        Save = 131085,
        SaveAs = 196691,
        Close = (int)Keys.F9,
        Edit = (int)Keys.F4,
        Delete = (int)Keys.Delete,
        Add = 131150,
        AddLegal = 196686,
        AddFromEditControl = (int)Keys.F2,
        Merge = 131149,
        Refresh = (int)Keys.F5,
        LookUpRefresh = (int)(Keys.F5 | Keys.Control),
        Find = (int)Keys.F3,
        History = (int)(Keys.H | Keys.Control)
    }
}
