/*
 * Context menu for a grid view with one item per GridViewExMenuItemAction value, each captioned by
 * the value's name with underscores turned into spaces and tagged with the value. A click passes
 * the tagged action and the menu's view to GridViewEx.DoMenuAction.
 */
namespace EVLALIX.Controls.GridControls
{
    using System;
    using DevExpress.Utils.Menu;
    using DevExpress.XtraGrid.Menu;

    public class GridViewExMenu : GridViewMenu
    {
        private GridViewEx viewEx;

        private BandedGridViewEx viewBandedEx;

        public GridViewExMenu(GridViewEx view)
            : base(view)
        {
            this.viewEx = view;
        }

        public GridViewExMenu(BandedGridViewEx view)
            : base(view)
        {
            this.viewBandedEx = view;
        }

        protected override void CreateItems()
        {
            foreach (GridViewExMenuItemAction action in Enum.GetValues(typeof(GridViewExMenuItemAction)))
            {
                // For example, Сохранить_шаблон becomes the caption "Сохранить шаблон"; items
                // follow the order of the enum's values.
                this.Items.Add(new DXMenuItem(action.ToString().Replace('_', ' ')) { Tag = action });
            }
        }

        protected override void OnMenuItemClick(object sender, EventArgs e)
        {
            var baseItem = sender as DXMenuItem;
            // Items without an action tag are ignored.
            if (baseItem.Tag == null || !(baseItem.Tag is GridViewExMenuItemAction))
            {
                return;
            }
            GridViewEx.DoMenuAction(this.View, (GridViewExMenuItemAction)baseItem.Tag);
        }
    }
}
