/*
 * Selects which single docked bar, if any, BarManagerEx builds on load.
 */
namespace EVLALIX.Controls.BarControls
{
    public enum BarType
    {
        Default,
        TopBar,
        BottomBar,
    }
}
