/*
 * Computes a button editor's content rectangle with the base logic and copies it into the mask box
 * rectangle. The copy is shrunk by one pixel per side unless the border painter is an
 * EmptyBorderPainter.
 */
namespace EVLALIX.Controls.EditControls
{
    using DevExpress.Utils.Drawing;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraEditors.ViewInfo;
    using System.Drawing;

    public class ButtonEditExViewInfo : ButtonEditViewInfo
    {
        public ButtonEditExViewInfo(RepositoryItem item)
            : base(item)
        {

        }

        protected override void CalcContentRect(Rectangle bounds)
        {
            base.CalcContentRect(bounds);
            this.fMaskBoxRect = base.ContentRect;

            if (!(this.BorderPainter is EmptyBorderPainter))
            {
                // Inflate(-1, -1) trims one pixel from each edge, so a 100x20 content area gives a
                // 98x18 mask box inside the drawn border.
                this.fMaskBoxRect.Inflate(-1, -1);
            }
        }
    }
}
