/*
 * Grid control whose default view is a GridViewEx, created by name through the registrator it adds
 * to its available views.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace EVLALIX.Controls.GridControls
{
	public class GridControlEx : GridControl
	{
		private GridView gridView1;

		protected override BaseView CreateDefaultView()
		{
			// The name must equal GridViewExInfoRegistrator.ViewName for CreateView to find that
			// registrator.
			return CreateView("GridViewEx");
		}

		protected override void RegisterAvailableViewsCore(InfoCollection collection)
		{
			base.RegisterAvailableViewsCore(collection);
			collection.Add(new GridViewExInfoRegistrator());
		}

		private void InitializeComponent()
		{
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// gridView1
			// 
			this.gridView1.GridControl = this;
			this.gridView1.Name = "gridView1";
			// 
			// GridControlEx
			// 
			this.MainView = this.gridView1;
			this.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
