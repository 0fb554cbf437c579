/*
 * Registrators that let a grid control create the extended views by name. Each reports its view
 * name and builds the matching view for a given grid, while the view info and handler come
 * unchanged from the base registrator.
 */
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid;

namespace EVLALIX.Controls.GridControls
{
	public class GridViewExInfoRegistrator : GridInfoRegistrator	{
	    
		public override string ViewName { get { return "GridViewEx"; } }

		public override BaseView CreateView(GridControl grid)
		{
			return new GridViewEx(grid);
		}
		public override BaseViewInfo CreateViewInfo(BaseView view)
		{
			return base.CreateViewInfo(view);
		}
		public override BaseViewHandler CreateHandler(BaseView view)
		{
			return base.CreateHandler(view);
		}
	}

	public class BandedGridViewExInfoRegistrator : BandedGridInfoRegistrator
	{
	    
		/// <summary>
		/// Returns the same string as the ViewName override in BandedGridViewEx.
		/// </summary>
		public override string ViewName { get { return "BandedGridViewEx"; } }

		public override BaseView CreateView(GridControl grid)
		{
			// Passes the grid to the constructor, so the view hooks the grid's events in
			// SetDefaultValues right away.
			return new BandedGridViewEx(grid);
		}
		public override BaseViewInfo CreateViewInfo(BaseView view)
		{
			return base.CreateViewInfo(view);
		}
		public override BaseViewHandler CreateHandler(BaseView view)
		{
			return base.CreateHandler(view);
		}
	}
	
}
