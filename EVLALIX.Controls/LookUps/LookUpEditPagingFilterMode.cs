/*
 * Selects whether paging filtering reacts to KeyUp or to PressEnter.
 */
namespace EVLALIX.Controls.LookUps
{
    public enum LookUpEditPagingFilterMode
    {
        KeyUp,
        PressEnter
    }
}
