/*
 * Lists eight button actions; New is zero, later members count upward.
 */
namespace EVLALIX.Controls.Enums
{
    public enum ButtonAction
    {
        New,
        Edit,
        Delete,
        Merging,
        Refresh,
        History,
        Save,
        Cancel
    }
}
