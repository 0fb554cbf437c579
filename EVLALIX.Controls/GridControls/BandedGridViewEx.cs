/*
 * Extends the banded grid view with a leading row-number column, an optional status column bound
 * to IsDeleted, read-only defaults and display formatting. Both constructors run
 * InitializeComponent to build the image set, then SetDefaultValues, which sets options, creates
 * the two columns and hooks events. OnGridLoadComplete later adds the status column and applies
 * ManualSettings. A data-source change, from the grid or from a BindingSource it holds, best-fits
 * the columns and re-raises CurrentRowChanged with the focused handle. Left clicks on the status
 * header toggle its image and raise OnStatusChanged, right clicks on rows can open a menu, and a
 * static flag set from the process name turns most of this off in the designer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVLALIX.Controls.Helpers.Delegates;
using EVLALIX.Library.Enums;
using EVLALIX.Library.SystemModels;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace EVLALIX.Controls.GridControls
{
	public class BandedGridViewEx : BandedGridView
	{
		/// <summary>
		/// Editor for the status column that shows an icEditors image for a false or true IsDeleted
		/// value.
		/// </summary>
		private RepositoryItemImageComboBox imageComboBox;

		/// <summary>
		/// Holds 12×12 images keyed active, notactive and all at indexes 0, 1 and 2; imageComboBox
		/// items and ColState.ImageIndex refer to these indexes.
		/// </summary>
		private ImageCollection icEditors;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Raised after a left click on the status header toggles its image; the bool is true when
		/// the header is back at image 0.
		/// </summary>
		public VoidEventHandler<bool> OnStatusChanged;

		/// <summary>
		/// Static, so every instance shares one value and each SetDefaultValues call overwrites it
		/// with the same process-name test.
		/// </summary>
		private static bool isDesignModeCustom;

		/// <summary>
		/// Receives the focused row handle on every focus change and again after each data-source
		/// change.
		/// </summary>
		public VoidEventHandler<int> CurrentRowChanged;

		protected override string ViewName => "BandedGridViewEx";

		public bool ShowReportSettingContextMenu { get; set; }

		public bool StopSort { get; set; }

		/// <summary>
		/// Once the grid has loaded, true makes the view editable and false keeps it read-only.
		/// </summary>
		public bool ManualSettings { get; set; }

		public BandedGridColumn ColNumber { get; set; }

		public BandedGridColumn ColState { get; set; }

		/// <summary>
		/// Offset added to the displayed row numbers; with 20, the first source row shows 21.
		/// </summary>
		public int StartRowIndexCount { get; set; }

		/// <summary>
		/// Read only in OnGridLoadComplete, so it must be set before the grid finishes loading to
		/// keep the status column out.
		/// </summary>
		public bool ShowStateColumn { get; set; }

		protected bool IsDesignModeCustom
		{
			[DebuggerStepThrough]
			get
			{
				return isDesignModeCustom;
			}
		}

		public bool ShowExpandButtonAlways { get; set; }

		public BandedGridViewEx(GridControl ownerGrid)
			: base(ownerGrid)
		{
			this.InitializeComponent();
			this.SetDefaultValues();
		}

		/// <summary>
		/// Without a grid, SetDefaultValues cannot hook the grid events; OnGridControlChanged hooks
		/// them once a grid is assigned.
		/// </summary>
		public BandedGridViewEx()
		{
			this.InitializeComponent();
			this.SetDefaultValues();
		}

		/// <summary>
		/// Loads the image stream from resources, then inserts three images and keys them so that
		/// they occupy indexes 0 to 2.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(GridViewEx));
			icEditors = new DevExpress.Utils.ImageCollection(components);
			((System.ComponentModel.ISupportInitialize)icEditors).BeginInit();
			((System.ComponentModel.ISupportInitialize)this).BeginInit();
			icEditors.ImageSize = new System.Drawing.Size(12, 12);
			icEditors.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)componentResourceManager.GetObject("icEditors.ImageStream");
			icEditors.InsertImage(Properties.Resources.publish, "active", typeof(Properties.Resources), 0);
			icEditors.Images.SetKeyName(0, "active");
			icEditors.InsertImage(Properties.Resources.delete2, "notactive", typeof(Properties.Resources), 1);
			icEditors.Images.SetKeyName(1, "notactive");
			icEditors.InsertImage(Properties.Resources.collaboration, "all", typeof(Properties.Resources), 2);
			icEditors.Images.SetKeyName(2, "all");
			((System.ComponentModel.ISupportInitialize)icEditors).EndInit();
			((System.ComponentModel.ISupportInitialize)this).EndInit();
		}

		private void SetDefaultValues()
		{
			// True when the process name contains the checked text, since IndexOf returns -1 only
			// when it is absent.
			isDesignModeCustom = !Process.GetCurrentProcess().ProcessName.IndexOf("devenv").Equals(-1);
			if (base.GridControl != null)
			{
				base.GridControl.DataSourceChanged += GridControl_DataSourceChanged;
				base.GridControl.BindingContextChanged += GridControl_BindingContextChanged;
			}
			base.FocusedRowChanged += GridViewEx_FocusedRowChanged;
			ShowStateColumn = true;
			OptionsDetail.SmartDetailExpandButtonMode = DetailExpandButtonMode.CheckDefaultDetail;
			OptionsBehavior.AllowIncrementalSearch = true;
			OptionsBehavior.AutoPopulateColumns = false;
			Images = icEditors;
			// During a constructor call ManualSettings still holds its default false, so the view
			// starts read-only and OnGridLoadComplete applies the real setting.
			if (!ManualSettings)
			{
				OptionsBehavior.Editable = false;
				OptionsBehavior.ReadOnly = true;
			}
			OptionsSelection.MultiSelect = true;
			OptionsSelection.UseIndicatorForSelection = false;
			OptionsView.ColumnAutoWidth = false;
			OptionsView.EnableAppearanceEvenRow = true;
			OptionsView.EnableAppearanceOddRow = true;
			OptionsView.ShowIndicator = false;
			OptionsView.ShowGroupPanel = false;
			OptionsView.ShowVerticalLines = DefaultBoolean.False;

			// Unbound row-number column: it has no FieldName, so its text comes only from
			// GridViewEx_CustomColumnDisplayText, and it is pinned first with sorting, filtering,
			// moving and focus disabled.
			ColNumber = new BandedGridColumn();
			ColNumber.Caption = "п.н.";
			ColNumber.Name = "colNumberOfRow";
			ColNumber.Visible = true;
			ColNumber.VisibleIndex = 0;
			ColNumber.Width = 30;
			ColNumber.OptionsColumn.AllowEdit = false;
			ColNumber.OptionsColumn.AllowFocus = false;
			ColNumber.OptionsColumn.AllowGroup = DefaultBoolean.False;
			ColNumber.OptionsColumn.AllowShowHide = false;
			ColNumber.OptionsColumn.AllowSort = DefaultBoolean.False;
			ColNumber.OptionsColumn.ReadOnly = true;
			ColNumber.OptionsColumn.AllowMove = false;
			ColNumber.OptionsFilter.AllowAutoFilter = false;
			ColNumber.OptionsFilter.AllowFilter = false;
			ColNumber.OptionsColumn.ShowCaption = false;
			if (!Columns.Contains(ColNumber))
			{
				Columns.Insert(0, ColNumber);
			}
			// Status column bound to IsDeleted; it is built here but added to Columns only in
			// OnGridLoadComplete.
			imageComboBox = new RepositoryItemImageComboBox();
			ColState = new BandedGridColumn();
			ColState.ColumnEdit = imageComboBox;
			ColState.Caption = "Статус";
			ColState.Name = "colStateOfRow";
			ColState.Visible = true;
			ColState.VisibleIndex = 1;
			ColState.FieldName = "IsDeleted";
			ColState.OptionsColumn.AllowEdit = false;
			ColState.OptionsColumn.AllowFocus = false;
			ColState.OptionsColumn.AllowGroup = DefaultBoolean.False;
			ColState.OptionsColumn.AllowShowHide = false;
			ColState.OptionsColumn.AllowSize = false;
			ColState.OptionsColumn.AllowSort = DefaultBoolean.False;
			ColState.OptionsColumn.FixedWidth = true;
			ColState.OptionsColumn.ReadOnly = true;
			ColState.OptionsColumn.AllowMove = false;
			ColState.OptionsColumn.ShowCaption = false;
			ColState.OptionsFilter.AllowAutoFilter = false;
			ColState.OptionsFilter.AllowFilter = false;
			ColState.AppearanceHeader.Options.UseImage = true;
			ColState.ImageAlignment = StringAlignment.Center;
			ColState.Width = 20;
			// Image 0 is the starting header state that GridViewEx_MouseDown toggles to 2 and
			// back.
			ColState.ImageIndex = 0;
			imageComboBox.AutoHeight = false;
			imageComboBox.GlyphAlignment = HorzAlignment.Center;
			// Maps IsDeleted false to image 0 and true to image 1 of icEditors.
			imageComboBox.Items.AddRange(
			                             new[]
			                             {
				                             new ImageComboBoxItem("Активный", false, 0),
				                             new ImageComboBoxItem("Удален", true, 1)
			                             });
			imageComboBox.Name = "imageComboBox";
			imageComboBox.SmallImages = icEditors;
			CustomColumnDisplayText += GridViewEx_CustomColumnDisplayText;
			MouseDown += GridViewEx_MouseDown;
		}

		/// <summary>
		/// Hit-tests where the cursor is now, converted to client coordinates, rather than a point
		/// taken from an event.
		/// </summary>
		public GridHitInfo CalcHitInfo()
		{
			return CalcHitInfo(PointToClient(Control.MousePosition));
		}

		/// <summary>
		/// Returns an empty list when nothing is selected; otherwise it casts each selected row, in
		/// GetSelectedRows order, to T, so a row of another type throws InvalidCastException.
		/// </summary>
		public List<T> GetSelectedItems<T>()
		{
			List<T> list = new List<T>();
			int[] selectedRows = GetSelectedRows();
			if (selectedRows == null || selectedRows.Count() == 0)
			{
				return list;
			}
			foreach (int rowHandle in selectedRows)
			{
				list.Add((T)GetRow(rowHandle));
			}
			return list;
		}

		/// <summary>
		/// Casts the focused row's object to T under the same cast rule as GetSelectedItems.
		/// </summary>
		public T GetCurrentObject<T>()
		{
			return (T)GetRow(FocusedRowHandle);
		}

		/// <summary>
		/// Lists the sorted columns in their SortedColumns order; any sort order other than
		/// Ascending becomes Descending.
		/// </summary>
		public List<Sort> GetSortList()
		{
			List<Sort> list = new List<Sort>();
			foreach (GridColumn sortedColumn in SortedColumns)
			{
				list.Add(
				         new Sort
				         {
					         Property = sortedColumn.FieldName,
					         Direction = ((sortedColumn.SortOrder != ColumnSortOrder.Ascending) ? SortDirection.Descending : SortDirection.Ascending)
				         });
			}
			return list;
		}

		private void GridViewEx_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			// Numbers follow ListSourceRowIndex, the row's position in the data source, so sorting
			// does not renumber rows; a negative index skips numbering and falls through to the
			// branch below.
			if (e.Column.Name == "colNumberOfRow" && e.ListSourceRowIndex >= 0)
			{
				e.DisplayText = (StartRowIndexCount + e.ListSourceRowIndex + 1).ToString();
			}
			else
			{
				// In the designer only the row numbers are produced.
				if (IsDesignModeCustom)
				{
					return;
				}
				if (e.Value is Enum)
				{
					e.DisplayText = EnumHelper.GetEnumDescription((Enum)e.Value);
				}
				else
				{
					// Returns when the column already has a format string, so the first non-null
					// decimal or integer value fixes the column's format and later cells keep it.
					if (e.Value == null || !string.IsNullOrEmpty(e.Column.DisplayFormat.FormatString))
					{
						return;
					}
					// The type must match exactly: a decimal gets two decimals (1234.5 shows as
					// 1,234.50 where commas group and dots separate), int, short and long get
					// none, and other types keep the default text.
					if (e.Value.GetType() == typeof(decimal))
					{
						e.Column.DisplayFormat.FormatType = FormatType.Numeric;
						e.Column.DisplayFormat.FormatString = "N2";
					}
					else if (e.Value.GetType() == typeof(int) || e.Value.GetType() == typeof(short) || e.Value.GetType() == typeof(long))
					{
						e.Column.DisplayFormat.FormatType = FormatType.Numeric;
						e.Column.DisplayFormat.FormatString = "N0";
					}
				}
			}
		}

		private void GridViewEx_MouseDown(object sender, MouseEventArgs e)
		{
			if (IsDesignModeCustom)
			{
				return;
			}
			BandedGridHitInfo bandedGridHitInfo = CalcHitInfo(new Point(e.X, e.Y));
			// Only a left click on the state column header acts, and only when something
			// listens to OnStatusChanged.
			if (e.Button.Equals(MouseButtons.Left) && bandedGridHitInfo.HitTest.Equals(BandedGridHitTest.Column) && object.Equals(bandedGridHitInfo.Column, ColState) && OnStatusChanged != null)
			{
				// Index 0 becomes 2 and any other index becomes 0; the handler gets true only when
				// the new index is 0, so the first click sends false.
				ColState.ImageIndex = ((ColState.ImageIndex == 0) ? 2 : 0);
				OnStatusChanged(this, ColState.ImageIndex == 0);
			}
			// As on GridViewEx, a right click in the row area opens the layout menu.
			else if (e.Button.Equals(MouseButtons.Right) && ShowReportSettingContextMenu
			         && (bandedGridHitInfo.HitTest == BandedGridHitTest.GroupedRowFocus || bandedGridHitInfo.HitTest == BandedGridHitTest.Row
			             || bandedGridHitInfo.HitTest == BandedGridHitTest.EmptyRow || bandedGridHitInfo.HitTest == BandedGridHitTest.RowDetail))
			{
				GridViewExMenu menu = new GridViewExMenu(this);
				menu.Init(bandedGridHitInfo);
				menu.Show(bandedGridHitInfo.HitPoint);
			}
		}

		protected override void OnGridLoadComplete()
		{
			if (!IsDesignModeCustom)
			{
				// Inserted at index 1, just after the row-number column, only once and only
				// outside the designer.
				if (ShowStateColumn && !Columns.Contains(ColState))
				{
					Columns.Insert(1, ColState);
				}
				OptionsBehavior.Editable = ManualSettings;
				OptionsBehavior.ReadOnly = !ManualSettings;
			}
			base.OnGridLoadComplete();
		}

		protected override void OnGridControlChanged(GridControl prevControl)
		{
			base.OnGridControlChanged(prevControl);
			// Attaches to each new grid and detaches from the previous one.
			if (prevControl != null)
			{
				prevControl.DataSourceChanged -= GridControl_DataSourceChanged;
				prevControl.BindingContextChanged -= GridControl_BindingContextChanged;
			}
			if (base.GridControl != null)
			{
				base.GridControl.DataSourceChanged += GridControl_DataSourceChanged;
				base.GridControl.BindingContextChanged += GridControl_BindingContextChanged;
			}
		}

		private void GridControl_BindingContextChanged(object sender, EventArgs e)
		{
			// Removing the handler before adding it keeps a single subscription however often the
			// binding context changes.
			if (base.GridControl != null && !IsDesignModeCustom && base.GridControl.DataSource is BindingSource)
			{
				(base.GridControl.DataSource as BindingSource).DataSourceChanged -= GridControl_DataSourceChanged;
				(base.GridControl.DataSource as BindingSource).DataSourceChanged += GridControl_DataSourceChanged;
			}
		}

		private void GridControl_DataSourceChanged(object sender, EventArgs e)
		{
			if (!IsDesignModeCustom)
			{
				// Resizes columns to the new data, then raises CurrentRowChanged through the focus
				// handler with -1 as the previous handle; that handler ignores the sender and
				// reports this view.
				BestFitColumns();
				GridViewEx_FocusedRowChanged(sender, new FocusedRowChangedEventArgs(-1, FocusedRowHandle));
			}
		}

		private void GridViewEx_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			// Does nothing when no handler is attached.
			if (CurrentRowChanged != null)
			{
				CurrentRowChanged(this, e.FocusedRowHandle);
			}
		}
	}
}
