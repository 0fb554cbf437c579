/*
 * Grid view that adds a row-number column and an IsDeleted status column, and stays read-only with
 * multi-select unless ManualSettings is set. It formats enum, decimal and integer cells and copies
 * the focused cell on Ctrl+C. Construction builds the image collection, then SetDefaultValues sets
 * options and creates both columns; OnGridLoadComplete later inserts the status column and applies
 * the final editable flags. Data-source changes on the grid, or on a BindingSource behind it,
 * best-fit the columns and raise CurrentRowChanged, as focus changes also do. A left click in a
 * status cell toggles that column's header image and reports it through OnStatusChanged, and a
 * right click on a row can open a layout menu.
 */
namespace EVLALIX.Controls.GridControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using EVLALIX.Controls.Helpers.Delegates;
    using EVLALIX.Library.Enums;
    using EVLALIX.Library.SystemModels;

    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Menu;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Base.ViewInfo;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;

    public class GridViewEx : GridView
    {
        /// <summary>
        /// Editor of the status column: false shows image 0 captioned "Активный", and true shows
        /// image 1 captioned "Удален".
        /// </summary>
        private RepositoryItemImageComboBox imageComboBox;

        /// <summary>
        /// 12x12 images used both as the view's Images and by the status editor. Index 0, "active",
        /// comes from the resource stream, while 1, "notactive", and 2, "all", come from the
        /// gallery.
        /// </summary>
        private ImageCollection icEditors;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Raised on a left click in a status cell: true when the header image has just become
        /// index 0, false when it has become 2.
        /// </summary>
        public VoidEventHandler<bool> OnStatusChanged;

        /// <summary>
        /// Static, so shared by all views; each construction overwrites it with whether the process
        /// name contains "devenv".
        /// </summary>
        private static bool isDesignModeCustom;

        /// <summary>
        /// Receives the focused row handle on each focus change and after each data-source change.
        /// </summary>
        public VoidEventHandler<int> CurrentRowChanged;

        protected override string ViewName
        {
            get
            {
                return "GridViewEx";
            }
        }

        /// <summary>
        /// Must be true for a right click to open the layout menu.
        /// </summary>
        public bool ShowReportSettingContextMenu { get; set; }

        public bool StopSort { get; set; }

        /// <summary>
        /// True makes the view editable once the grid has loaded; false, the default, keeps it
        /// read-only.
        /// </summary>
        public bool ManualSettings { get; set; }

        public GridColumn ColNumber { get; set; }

        public GridColumn ColState { get; set; }

        /// <summary>
        /// Offset added to the displayed row numbers: with 20, the first data row shows 21.
        /// </summary>
        public int StartRowIndexCount { get; set; } = 0;

        /// <summary>
        /// SetDefaultValues sets this to true; OnGridLoadComplete reads it to decide whether the
        /// status column is inserted.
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

        /// <summary>
        /// When true, cells keep their detail expand buttons even for master rows without detail
        /// data.
        /// </summary>
        public bool ShowExpandButtonAlways { get; set; }

        public GridViewEx(GridControl ownerGrid)
            : base(ownerGrid)
        {
            this.InitializeComponent();
            this.SetDefaultValues();
        }

        public GridViewEx()
        {
            this.InitializeComponent();
            this.SetDefaultValues();
        }

        /// <summary>
        /// Builds the image collection with keys "active", "notactive" and "all" at indexes 0 to 2,
        /// which the status column and its editor refer to by index. Also hooks the Ctrl+C handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridViewEx));
            this.icEditors = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.icEditors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();

            this.icEditors.ImageSize = new System.Drawing.Size(12, 12);
            this.icEditors.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("icEditors.ImageStream")));
            this.icEditors.Images.SetKeyName(0, "active");
            this.icEditors.InsertGalleryImage("notactive", "grayscaleimages/edit/delete_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/edit/delete_16x16.png"), 1);
            this.icEditors.Images.SetKeyName(1, "notactive");
            this.icEditors.InsertGalleryImage("all", "grayscaleimages/other/differentoddandevenpages_16x16-.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/other/differentoddandevenpages_16x16-.png"), 2);
            this.icEditors.Images.SetKeyName(2, "all");

            this.KeyDown += GridViewEx_KeyDown;
            ((System.ComponentModel.ISupportInitialize)(this.icEditors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        private void SetDefaultValues()
        {
            isDesignModeCustom = !(Process.GetCurrentProcess().ProcessName.IndexOf("devenv") == -1);
            // The parameterless constructor has no grid control yet; OnGridControlChanged
            // subscribes once one is assigned.
            if (this.GridControl != null)
            {
                this.GridControl.DataSourceChanged += new EventHandler(this.GridControl_DataSourceChanged);
                this.GridControl.BindingContextChanged += new EventHandler(this.GridControl_BindingContextChanged);
            }

            this.FocusedRowChanged += new FocusedRowChangedEventHandler(GridViewEx_FocusedRowChanged);
            this.ShowStateColumn = true;
            this.OptionsDetail.SmartDetailExpandButtonMode = DetailExpandButtonMode.CheckAllDetails;
            this.OptionsBehavior.AllowIncrementalSearch = true;
            // Columns are not generated from the data source, so only columns added explicitly,
            // plus the two built here, appear.
            this.OptionsBehavior.AutoPopulateColumns = false;

            this.Images = this.icEditors;
            // ManualSettings is still false during construction, so this branch runs here and
            // OnGridLoadComplete sets the final values.
            if (!this.ManualSettings)
            {
                this.OptionsBehavior.Editable = false;
                this.OptionsBehavior.ReadOnly = true;
            }

            this.OptionsSelection.MultiSelect = true;
            this.OptionsSelection.UseIndicatorForSelection = false;
            this.OptionsView.ColumnAutoWidth = false;
            this.OptionsView.EnableAppearanceEvenRow = true;
            this.OptionsView.EnableAppearanceOddRow = true;
            this.OptionsView.ShowIndicator = false;
            this.OptionsView.ShowGroupPanel = false;
            this.OptionsView.ShowVerticalLines = DefaultBoolean.False;

            // Row-number column at position 0; it has no field name and gets its text from
            // CustomColumnDisplayText.
            ColNumber = new GridColumn() { Caption = "п.н.", Name = "colNumberOfRow", Visible = true, VisibleIndex = 0, Width = 30 };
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
            if (!this.Columns.Contains(ColNumber))
            {
                this.Columns.Insert(0, ColNumber);
            }

            // The status column is bound to IsDeleted but only created here; OnGridLoadComplete
            // inserts it after the row-number column.
            this.imageComboBox = new RepositoryItemImageComboBox();
            ColState = new GridColumn();
            ColState.ColumnEdit = this.imageComboBox;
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
            // The header image starts at index 0, and the mouse handler toggles it between 0 and
            // 2.
            ColState.ImageIndex = 0;

            this.imageComboBox.AutoHeight = false;
            this.imageComboBox.GlyphAlignment = HorzAlignment.Center;
            this.imageComboBox.Items.AddRange(new ImageComboBoxItem[] {
            new ImageComboBoxItem("Активный", false, 0),
            new ImageComboBoxItem("Удален", true, 1)});
            this.imageComboBox.Name = "imageComboBox";
            this.imageComboBox.SmallImages = this.icEditors;

            this.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.GridViewEx_CustomColumnDisplayText);
            this.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.GridViewEx_CustomDrawCell);

            this.MouseDown += this.GridViewEx_MouseDown;
        }

        /// <summary>
        /// Hit test at the current cursor position converted to grid client coordinates, for
        /// callers that are not inside a mouse event.
        /// </summary>
        public GridHitInfo CalcHitInfo()
        {
            return this.CalcHitInfo(PointToClient(Control.MousePosition));
        }

        /// <summary>
        /// Returns the objects of the selected rows, in GetSelectedRows order, cast to T. The list
        /// is empty when nothing is selected, and a row that does not cast to T throws
        /// InvalidCastException.
        /// </summary>
        public List<T> GetSelectedItems<T>()
        {
            List<T> result = new List<T>();
            int[] selectedRows = this.GetSelectedRows();
            if (selectedRows == null || selectedRows.Count() == 0)
            {
                return result;
            }

            foreach (int item in selectedRows)
            {
                result.Add((T)this.GetRow(item));
            }

            return result;
        }

        public T GetCurrentObject<T>()
        {
            return (T)this.GetRow(this.FocusedRowHandle);
        }

        /// <summary>
        /// Entries follow SortedColumns order, which is sort priority. Any order other than
        /// Ascending maps to Descending.
        /// </summary>
        public List<Sort> GetSortList()
        {
            List<Sort> sortList = new List<Sort>();
            foreach (GridColumn sortedColumn in this.SortedColumns)
            {
                // For example, "Name" sorted descending and then "Id" sorted ascending gives two
                // entries in that order.
                sortList.Add(new Sort { Property = sortedColumn.FieldName, Direction = sortedColumn.SortOrder == ColumnSortOrder.Ascending ? SortDirection.Ascending : SortDirection.Descending });
            }

            return sortList;
        }

        protected void DoShowMenu(GridHitInfo hi)
        {
            // Only row, empty-row, detail and focused group-row hits open the menu; clicks on
            // headers or panels do nothing.
            if (hi.HitTest == GridHitTest.GroupedRowFocus
                || hi.HitTest == GridHitTest.Row || hi.HitTest == GridHitTest.EmptyRow
                || hi.HitTest == GridHitTest.RowDetail)
            {
                GridViewExMenu m = new GridViewExMenu(this);
                m.Init(hi);
                m.Show(hi.HitPoint);
            }
        }

        /// <summary>
        /// Carries out a menu action on a GridViewEx or a BandedGridViewEx.
        /// </summary>
        internal static void DoMenuAction(GridView view, GridViewExMenuItemAction action)
        {
            // Actions other than the cases listed do nothing.
            switch (action)
            {
                case GridViewExMenuItemAction.Сохранить_шаблон:
                    // The layout folder is created first because writing a file into a missing
                    // folder fails.
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(LayoutFile(view)));
                    view.SaveLayoutToXml(LayoutFile(view));
                    break;
                case GridViewExMenuItemAction.Загрузить_шаблоны:
                    // A view with no saved template is left unchanged.
                    if (System.IO.File.Exists(LayoutFile(view)))
                        view.RestoreLayoutFromXml(LayoutFile(view));
                    break;
                // Both best-fit actions fit every column, not only the one clicked.
                case GridViewExMenuItemAction.BestFit:
                case GridViewExMenuItemAction.BestFitAllColumns:
                    view.BestFitColumns();
                    break;
            }
        }

        /// <summary>
        /// The saved template of a view: one file per screen and view name.
        /// </summary>
        internal static string LayoutFile(GridView view)
        {
            // For a grid whose parent is named "ordersPanel" and a view named "gridView1", the
            // file is ordersPanel.gridView1.xml under LocalApplicationData\EVLALIX\Layouts. The
            // grid control must have a parent.
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVLALIX", "Layouts", view.GridControl.Parent.Name + "." + view.Name + ".xml");
        }

        #region private event

        private void GridViewEx_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Row numbers come from the data-source index, so with StartRowIndexCount 0 the fifth
            // record shows 5 and keeps that number when the view is sorted or filtered.
            if (e.Column.Name == "colNumberOfRow" && e.ListSourceRowIndex >= 0)
            {
                e.DisplayText = (StartRowIndexCount + e.ListSourceRowIndex + 1).ToString();
            }
            else if (!IsDesignModeCustom)
            {
                // Enum values show the text from EnumHelper.GetEnumDescription instead of the
                // member name.
                if (e.Value is Enum)
                {
                    e.DisplayText = EnumHelper.GetEnumDescription(e.Value as Enum);
                }
                else if (e.Value != null && string.IsNullOrEmpty(e.Column.DisplayFormat.FormatString))
                {
                    // The format is written onto the column, and only while the column has none,
                    // so the first non-null value seen decides the format for the whole column.
                    if (e.Value.GetType() == typeof(decimal))
                    {
                        e.Column.DisplayFormat.FormatType = FormatType.Numeric;
                        // N2 shows two decimals with group separators: 1234.5 appears as 1,234.50
                        // under an English culture.
                        e.Column.DisplayFormat.FormatString = "N2";
                    }
                    else if (e.Value.GetType() == typeof(int) || e.Value.GetType() == typeof(Int16) || e.Value.GetType() == typeof(Int64))
                    {
                        // int, short and long values get N0: 1234567 appears as 1,234,567 under an
                        // English culture.
                        e.Column.DisplayFormat.FormatType = FormatType.Numeric;
                        e.Column.DisplayFormat.FormatString = "N0";
                    }
                }
            }
        }

        private void GridViewEx_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (ShowExpandButtonAlways)
                return;

            GridView view = sender as GridView;
            // Only the first visible column holds the expand button, and AlwaysEnabled mode never
            // hides it.
            if (e.Column.VisibleIndex == 0 && view.OptionsDetail.SmartDetailExpandButtonMode != DetailExpandButtonMode.AlwaysEnabled)
            {
                bool empty;
                if (view.OptionsDetail.SmartDetailExpandButtonMode == DetailExpandButtonMode.CheckAllDetails)
                {
                    empty = true;
                    // CheckAllDetails treats a row as empty only if every relation is empty. The
                    // loop stops at the first relation with data, and a row with no relations
                    // counts as empty.
                    for (int i = 0; i < view.GetRelationCount(e.RowHandle); i++)
                        if (!view.IsMasterRowEmptyEx(e.RowHandle, i))
                        {
                            empty = false;
                            break;
                        }
                }
                else
                {
                    // Other modes use the grid's own IsMasterRowEmpty result.
                    empty = view.IsMasterRowEmpty(e.RowHandle);
                }

                // An empty button rectangle stops the expand button from being drawn in that cell.
                if (empty)
                {
                    (e.Cell as GridCellInfo).CellButtonRect = Rectangle.Empty;
                }
            }
        }

        private void GridViewEx_MouseDown(object sender, MouseEventArgs e)
        {
            if (!IsDesignModeCustom)
            {
                GridHitInfo info = this.CalcHitInfo(new Point(e.X, e.Y));
                // Only a left click inside a status cell counts; clicks on its header are not
                // handled here.
                if (e.Button == MouseButtons.Left && info.HitTest == GridHitTest.RowCell && info.Column == ColState)
                {
                    // With no subscriber, the header image is not toggled either.
                    if (OnStatusChanged == null)
                        return;

                    // Toggles from 0 to 2 and back: starting from 0 the handler gets false, and
                    // starting from 2 it gets true.
                    ColState.ImageIndex = ColState.ImageIndex == 0 ? 2 : 0;
                    this.OnStatusChanged(this, ColState.ImageIndex == 0);
                }
                else if (e.Button == MouseButtons.Right && this.ShowReportSettingContextMenu)
                {
                    // DoShowMenu ignores hits that are not on rows.
                    this.DoShowMenu(info);
                }
            }
        }


        protected override void OnGridLoadComplete()
        {
            if (!IsDesignModeCustom)
            {
                // Inserted at index 1, right after the row-number column, and only once.
                if (ShowStateColumn && !this.Columns.Contains(ColState))
                {
                    this.Columns.Insert(1, ColState);
                }

                // These assignments replace the construction defaults, so ManualSettings must be
                // set before the grid finishes loading to decide whether the view is editable.
                this.OptionsBehavior.Editable = this.ManualSettings;
                this.OptionsBehavior.ReadOnly = !this.ManualSettings;

                if (this.Columns != null)
                {
                    foreach (GridColumn item in this.Columns)
                    {
                        // Clears any column filter and switches each filter popup to a checked
                        // list.
                        item.FilterInfo = new ColumnFilterInfo();
                        item.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                    }
                }
            }

            base.OnGridLoadComplete();
        }

        protected override void OnGridControlChanged(GridControl prevControl)
        {
            base.OnGridControlChanged(prevControl);
            // Handlers move from the previous grid control to the new one, so only the current
            // grid's events reach this view.
            if (prevControl != null)
            {
                prevControl.DataSourceChanged -= new EventHandler(this.GridControl_DataSourceChanged);
                prevControl.BindingContextChanged -= new EventHandler(this.GridControl_BindingContextChanged);
            }
            if (this.GridControl != null)
            {
                this.GridControl.DataSourceChanged += new EventHandler(this.GridControl_DataSourceChanged);
                this.GridControl.BindingContextChanged += new EventHandler(this.GridControl_BindingContextChanged);
            }
        }

        private void GridControl_BindingContextChanged(object sender, EventArgs e)
        {
            // Removing the handler before adding it keeps a single subscription when the binding
            // context changes more than once.
            if (this.GridControl != null && !IsDesignModeCustom && this.GridControl.DataSource is BindingSource)
            {
                (this.GridControl.DataSource as BindingSource).DataSourceChanged -= new EventHandler(this.GridControl_DataSourceChanged);
                (this.GridControl.DataSource as BindingSource).DataSourceChanged += new EventHandler(this.GridControl_DataSourceChanged);
            }
        }

        private void GridControl_DataSourceChanged(object sender, EventArgs e)
        {
            if (!IsDesignModeCustom)
            {
                // After new data, the columns are resized to their content and CurrentRowChanged
                // gets the current focused handle, with -1 as the previous one.
                this.BestFitColumns();
                this.GridViewEx_FocusedRowChanged(sender, new FocusedRowChangedEventArgs(-1, this.FocusedRowHandle));
            }
        }

        private void GridViewEx_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Without a subscriber, focus changes are ignored.
            if (this.CurrentRowChanged != null)
            {
                this.CurrentRowChanged(this, e.FocusedRowHandle);
            }
        }

        private void GridViewEx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C)
            {
                // Copies only the focused cell's formatted text, not the whole selection; an empty
                // cell or no focused cell leaves the clipboard as it is. Handled suppresses the
                // grid's own copy.
                string text = this.GetFocusedDisplayText();
                if (!string.IsNullOrEmpty(text))
                    Clipboard.SetText(text);
                e.Handled = true;
            }
        }

        #endregion
    }
}
