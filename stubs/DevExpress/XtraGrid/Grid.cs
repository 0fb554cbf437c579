// Stand-in for DevExpress.XtraGrid: a GridControl is a DataGridView bound to its DataSource; its
// MainView (a GridView) gives the columns (FieldName, Caption, VisibleIndex, Width, DisplayFormat),
// raises the view events from the DataGridView's and saves/restores its column layout as XML. The first
// detail level shows the focused row's detail rows on a second DataGridView under the first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    public class GridLevelNode
    {
        public BaseView LevelTemplate { get; set; }
        public string RelationName { get; set; }
        public List<GridLevelNode> Nodes { get; } = new List<GridLevelNode>();
    }

    public class ViewCollection : List<BaseView> { }

    public class GridControl : Panel, ISupportInitialize
    {
        internal readonly DataGridView Grid = NewGrid();
        DataGridView detailGrid;
        object dataSource;
        BaseView mainView;
        bool loaded;

        public event EventHandler DataSourceChanged;

        public GridControl()
        {
            Controls.Add(Grid);
            Grid.CellFormatting += (s, e) => (MainView as ColumnView)?.FormatCell(e);
            Grid.CurrentCellChanged += (s, e) => (MainView as ColumnView)?.CheckFocusedRow();
            Grid.ColumnWidthChanged += (s, e) => { if (e.Column.Tag is GridColumn c) c.Width = e.Column.Width; };
            Grid.KeyDown += (s, e) => (MainView as ColumnView)?.RaiseKeyDown(e);
            Grid.MouseDown += (s, e) => (MainView as ColumnView)?.RaiseMouseDown(e);
        }

        static DataGridView NewGrid()
        {
            // Unlike DevExpress, cells here are always read-only, whatever
            // OptionsBehavior.Editable or OptionsColumn.AllowEdit say. Columns also come only from
            // the view's Columns: with AutoGenerateColumns off, nothing is built from the data
            // source even though OptionsBehavior.AutoPopulateColumns is true, while DevExpress
            // creates columns from the source's fields when the view has none.
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill, AutoGenerateColumns = false, ReadOnly = true, AllowUserToAddRows = false,
                AllowUserToDeleteRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersVisible = false
            };
            grid.DataError += (s, e) => e.ThrowException = false;
            return grid;
        }

        /// <summary>The DataGridView that shows the view: the MainView's, or the first level's detail grid.</summary>
        internal DataGridView GridOf(BaseView view)
        {
            return view == mainView ? Grid : detailGrid != null && view == LevelTree.Nodes[0].LevelTemplate ? detailGrid : null;
        }

        /// <summary>The focused row's list named by the first level's relation.</summary>
        void ShowDetail()
        {
            var row = Grid.CurrentRow?.DataBoundItem;
            detailGrid.DataSource = row?.GetType().GetProperty(LevelTree.Nodes[0].RelationName)?.GetValue(row);
        }

        public GridLevelNode LevelTree { get; } = new GridLevelNode();
        public ViewCollection ViewCollection { get; } = new ViewCollection();

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                Grid.DataSource = value;
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The shown view; made by CreateDefaultView when none was given.</summary>
        public BaseView MainView
        {
            get { if (mainView == null) MainView = CreateDefaultView(); return mainView; }
            set
            {
                mainView = value;
                if (value.GridControl != this) value.GridControl = this;
                if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                (value as ColumnView)?.RefreshColumns();
            }
        }

        protected virtual BaseView CreateDefaultView() { return CreateView("GridView"); }

        /// <summary>Makes a view through the registrator of that name.</summary>
        public BaseView CreateView(string name)
        {
            var available = new InfoCollection();
            RegisterAvailableViewsCore(available);
            return available.FirstOrDefault(r => r.ViewName == name)?.CreateView(this);
        }

        protected virtual void RegisterAvailableViewsCore(InfoCollection collection) { collection.Add(new GridInfoRegistrator()); }

        /// <summary>The views learn the grid is loaded once its control is made, and show the columns
        /// as they are set by then; a detail level gets its grid.</summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (loaded) return;
            loaded = true;
            var views = ViewCollection.Union(new[] { MainView }).ToList();
            // Only LevelTree.Nodes[0] is shown, in a separate grid docked under the master. Nested
            // Nodes and further levels are not shown, while DevExpress expands details inside the
            // master rows.
            if (LevelTree.Nodes.Count > 0)
            {
                detailGrid = NewGrid();
                detailGrid.Dock = DockStyle.Bottom;
                detailGrid.Height = Height / 3;
                detailGrid.CellFormatting += (s, e) => (LevelTree.Nodes[0].LevelTemplate as ColumnView)?.FormatCell(e);
                Controls.Add(detailGrid);
                Grid.CurrentCellChanged += (s, e) => ShowDetail();
                Grid.DataBindingComplete += (s, e) => ShowDetail();
                ShowDetail();
            }
            foreach (var view in views) view.GridLoadComplete();
            foreach (var view in views.OfType<ColumnView>()) view.RefreshColumns();
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Registrator
{
    public class InfoCollection : List<BaseInfoRegistrator> { }

    public abstract class BaseInfoRegistrator
    {
        public abstract string ViewName { get; }
        public abstract BaseView CreateView(GridControl grid);
        public virtual DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo CreateViewInfo(BaseView view) { return new DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo(view); }
        public virtual DevExpress.XtraGrid.Views.Base.Handler.BaseViewHandler CreateHandler(BaseView view) { return new DevExpress.XtraGrid.Views.Base.Handler.BaseViewHandler(view); }
    }

    public class GridInfoRegistrator : BaseInfoRegistrator
    {
        public override string ViewName => "GridView";
        public override BaseView CreateView(GridControl grid) { return new GridView(grid); }
    }

    /// <summary>Makes a banded view with its banded view info and handler.</summary>
    public class BandedGridInfoRegistrator : GridInfoRegistrator
    {
        public override string ViewName => "BandedGridView";
        public override BaseView CreateView(GridControl grid) { return new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView(grid); }
        public override DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo CreateViewInfo(BaseView view) { return new DevExpress.XtraGrid.Views.BandedGrid.ViewInfo.BandedGridViewInfo(view as DevExpress.XtraGrid.Views.BandedGrid.BandedGridView); }
        public override DevExpress.XtraGrid.Views.Base.Handler.BaseViewHandler CreateHandler(BaseView view) { return new DevExpress.XtraGrid.Views.BandedGrid.Handler.BandedGridHandler(view as DevExpress.XtraGrid.Views.BandedGrid.BandedGridView); }
    }
}

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    public class BaseViewInfo { public BaseViewInfo(BaseView view) { View = view; } public BaseView View { get; } }
}

namespace DevExpress.XtraGrid.Views.Base.Handler
{
    public class BaseViewHandler { public BaseViewHandler(BaseView view) { View = view; } public BaseView View { get; } }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum FilterPopupMode { Default, List, CheckedList }

    public class ColumnFilterInfo { }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public DefaultBoolean AllowGroup { get; set; }
        public bool AllowShowHide { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; }
        public bool ReadOnly { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool ShowCaption { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool FixedWidth { get; set; }
    }

    public class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public FilterPopupMode FilterPopupMode { get; set; }
    }

    public class GridColumn
    {
        public string Caption { get; set; }
        public string Name { get; set; }
        public string FieldName { get; set; }
        /// <summary>
        /// Visible and VisibleIndex are independent here: a column shows only when Visible is true
        /// and is ordered by VisibleIndex, which defaults to 0. In DevExpress, setting VisibleIndex
        /// to 0 or more makes a column visible, and setting Visible to false sets VisibleIndex to
        /// -1.
        /// </summary>
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; }
        public int Width { get; set; } = 75;
        /// <summary>
        /// SortOrder is stored and saved in the layout but never sorts the rows, since every grid
        /// column is made NotSortable, while DevExpress sorts the view by it.
        /// </summary>
        public ColumnSortOrder SortOrder { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public StringAlignment ImageAlignment { get; set; }
        public int ImageIndex { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public ColumnFilterInfo FilterInfo { get; set; }
        public override string ToString() { return Caption ?? FieldName; }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        internal Action Changed;
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }
        protected override void InsertItem(int index, GridColumn item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, object value, string displayText, int listSourceRowIndex) { Column = column; Value = value; DisplayText = displayText; ListSourceRowIndex = listSourceRowIndex; }
        public GridColumn Column { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
        public int ListSourceRowIndex { get; }
    }

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public GridColumn Column { get; set; }
        public int RowHandle { get; set; }
        public object Cell { get; set; }
    }

    public class OptionsBehavior
    {
        public bool AllowIncrementalSearch { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class OptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool UseIndicatorForSelection { get; set; } = true;
    }

    public abstract class BaseView : Component, ISupportInitialize
    {
        GridControl grid;
        public string Name { get; set; }
        public string ViewCaption { get; set; }
        protected virtual string ViewName => "BaseView";

        public GridControl GridControl
        {
            get { return grid; }
            set { var prev = grid; grid = value; if (prev != value) OnGridControlChanged(prev); }
        }

        protected virtual void OnGridControlChanged(GridControl prevControl) { }
        protected virtual void OnGridLoadComplete() { }
        internal void GridLoadComplete() { OnGridLoadComplete(); }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A view with columns, shown on its grid's DataGridView while it is the MainView.</summary>
    public class ColumnView : BaseView
    {
        int focusedRow = -1;

        public ColumnView() { Columns.Changed = RefreshColumns; }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event KeyEventHandler KeyDown;
        public event MouseEventHandler MouseDown;

        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public OptionsBehavior OptionsBehavior { get; } = new OptionsBehavior();
        public OptionsSelection OptionsSelection { get; } = new OptionsSelection();
        public object Images { get; set; }

        protected DataGridView Grid => GridControl?.GridOf(this);
        public int FocusedRowHandle => Grid?.CurrentCell?.RowIndex ?? -1;
        public IEnumerable<GridColumn> SortedColumns => Columns.Where(c => c.SortOrder != ColumnSortOrder.None);

        public object GetRow(int rowHandle) { return Grid != null && rowHandle >= 0 && rowHandle < Grid.Rows.Count ? Grid.Rows[rowHandle].DataBoundItem : null; }
        public int[] GetSelectedRows() { return Grid?.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray() ?? new int[0]; }
        public string GetFocusedDisplayText() { return Convert.ToString(Grid?.CurrentCell?.FormattedValue); }

        public void BestFitColumns()
        {
            Grid?.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        /// <summary>Shows the visible columns in VisibleIndex order on the grid.</summary>
        internal void RefreshColumns()
        {
            var grid = Grid;
            if (grid == null) return;
            var source = grid.DataSource;
            grid.DataSource = null;
            grid.Columns.Clear();
            foreach (var c in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ThenBy(c => Columns.IndexOf(c)).ToList())
                grid.Columns.Add(new DataGridViewTextBoxColumn
                {
                    Name = c.Name ?? c.FieldName, DataPropertyName = c.FieldName, HeaderText = c.OptionsColumn.ShowCaption ? c.ToString() : "",
                    Width = c.Width, Tag = c, SortMode = DataGridViewColumnSortMode.NotSortable
                });
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.DataSource = source;
        }

        internal void FormatCell(DataGridViewCellFormattingEventArgs e)
        {
            var column = Grid.Columns[e.ColumnIndex].Tag as GridColumn;
            if (column == null) return;
            object value = e.Value;
            var item = (column.ColumnEdit as RepositoryItemImageComboBox)?.Items.FirstOrDefault(i => Equals(i.Value, value));
            string text = item != null ? item.Description : column.DisplayFormat.Format(value);
            var args = new CustomColumnDisplayTextEventArgs(column, value, text, e.RowIndex);
            CustomColumnDisplayText?.Invoke(this, args);
            // A handler may set the format for the column: the text then follows it.
            e.Value = args.DisplayText == text && item == null ? column.DisplayFormat.Format(value) : args.DisplayText;
            e.FormattingApplied = true;
        }

        internal void CheckFocusedRow()
        {
            int row = FocusedRowHandle;
            if (row == focusedRow) return;
            int prev = focusedRow;
            focusedRow = row;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, row));
        }

        internal void RaiseKeyDown(KeyEventArgs e) { KeyDown?.Invoke(this, e); }
        internal void RaiseMouseDown(MouseEventArgs e) { MouseDown?.Invoke(this, e); }

        /// <summary>Writes each column's name, visibility, order, width and sort to an XML file.</summary>
        public void SaveLayoutToXml(string file)
        {
            new XElement("Layout", Columns.Select(c => new XElement("Column", new XAttribute("Name", c.Name ?? c.FieldName ?? ""),
                new XAttribute("Visible", c.Visible), new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width),
                new XAttribute("SortOrder", c.SortOrder)))).Save(file);
        }

        public void RestoreLayoutFromXml(string file)
        {
            foreach (var x in XElement.Load(file).Elements("Column"))
            {
                var c = Columns.FirstOrDefault(col => (col.Name ?? col.FieldName ?? "") == (string)x.Attribute("Name"));
                if (c == null) continue;
                c.Visible = (bool)x.Attribute("Visible");
                c.VisibleIndex = (int)x.Attribute("VisibleIndex");
                c.Width = (int)x.Attribute("Width");
                c.SortOrder = (ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), (string)x.Attribute("SortOrder"));
            }
            RefreshColumns();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DetailExpandButtonMode { Default, AlwaysEnabled, CheckAllDetails, CheckDefaultDetail }

    public class GridOptionsView
    {
        public bool ColumnAutoWidth { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        /// <summary>
        /// ShowIndicator defaults to true, but the grid's row headers are always hidden, so no
        /// indicator column is drawn. ShowGroupPanel and the other options here are only stored.
        /// </summary>
        public bool ShowIndicator { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public DefaultBoolean ShowVerticalLines { get; set; }
    }

    public class GridOptionsDetail { public DetailExpandButtonMode SmartDetailExpandButtonMode { get; set; } }

    public class GridView : ColumnView
    {
        public GridView() { }
        public GridView(GridControl ownerGrid) { GridControl = ownerGrid; }

        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        protected override string ViewName => "GridView";

        /// <summary>Never raised: the detail level is a grid of its own, with no expand buttons to draw.</summary>
        public event RowCellCustomDrawEventHandler CustomDrawCell { add { } remove { } }

        public Point PointToClient(Point p) { return GridControl.Grid.PointToClient(p); }

        public GridHitInfo CalcHitInfo(Point p)
        {
            var hit = new GridHitInfo { HitPoint = p, HitTest = GridHitTest.EmptyRow };
            if (Grid == null) return hit;
            var h = Grid.HitTest(p.X, p.Y);
            hit.RowHandle = h.RowIndex;
            hit.Column = h.ColumnIndex >= 0 ? Grid.Columns[h.ColumnIndex].Tag as GridColumn : null;
            hit.HitTest = h.Type == DataGridViewHitTestType.Cell ? GridHitTest.RowCell : h.Type == DataGridViewHitTestType.ColumnHeader ? GridHitTest.Column
                : h.Type == DataGridViewHitTestType.RowHeader ? GridHitTest.Row : GridHitTest.EmptyRow;
            return hit;
        }

        /// <summary>A relation is empty when its list on the row is.</summary>
        public int GetRelationCount(int rowHandle) { return GridControl?.LevelTree.Nodes.Count ?? 0; }

        public bool IsMasterRowEmptyEx(int rowHandle, int relationIndex)
        {
            var row = GetRow(rowHandle);
            var list = row?.GetType().GetProperty(GridControl.LevelTree.Nodes[relationIndex].RelationName)?.GetValue(row) as ICollection;
            return list == null || list.Count == 0;
        }

        public bool IsMasterRowEmpty(int rowHandle) { return GetRelationCount(rowHandle) == 0 || IsMasterRowEmptyEx(rowHandle, 0); }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, EmptyRow, Row, RowCell, RowDetail, GroupedRowFocus, Column }

    public class GridHitInfo
    {
        public GridHitTest HitTest { get; set; }
        public GridColumn Column { get; set; }
        public Point HitPoint { get; set; }
        public int RowHandle { get; set; }
    }

    public class GridCellInfo { public Rectangle CellButtonRect { get; set; } }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class BandedGridColumn : GridColumn { }

    /// <summary>
    /// The stub has no bands, so a banded view shows its columns like a plain GridView.
    /// </summary>
    public class BandedGridView : GridView
    {
        public BandedGridView() { }
        public BandedGridView(GridControl ownerGrid) : base(ownerGrid) { }
        protected override string ViewName => "BandedGridView";

        public new ViewInfo.BandedGridHitInfo CalcHitInfo(Point p) { return new ViewInfo.BandedGridHitInfo(base.CalcHitInfo(p)); }
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid.ViewInfo
{
    public class BandedGridViewInfo : DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo { public BandedGridViewInfo(BandedGridView view) : base(view) { } }

    public enum BandedGridHitTest { None, EmptyRow, Row, RowCell, RowDetail, GroupedRowFocus, Column }

    public class BandedGridHitInfo : GridHitInfo
    {
        public BandedGridHitInfo(GridHitInfo hit) { base.HitTest = hit.HitTest; Column = hit.Column; HitPoint = hit.HitPoint; RowHandle = hit.RowHandle; }
        public new BandedGridHitTest HitTest => (BandedGridHitTest)Enum.Parse(typeof(BandedGridHitTest), base.HitTest.ToString());
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid.Handler
{
    public class BandedGridHandler : DevExpress.XtraGrid.Views.Base.Handler.BaseViewHandler { public BandedGridHandler(BandedGridView view) : base(view) { } }
}

namespace DevExpress.XtraGrid.Menu
{
    /// <summary>The view's context menu, shown as a ContextMenuStrip over the grid.</summary>
    public class GridViewMenu
    {
        public GridViewMenu(GridView view) { View = view; }
        public GridView View { get; }
        public List<DevExpress.Utils.Menu.DXMenuItem> Items { get; } = new List<DevExpress.Utils.Menu.DXMenuItem>();

        public void Init(GridHitInfo hitInfo)
        {
            Items.Clear();
            CreateItems();
            foreach (var item in Items) item.Click += OnMenuItemClick;
        }
        protected virtual void CreateItems() { }
        protected virtual void OnMenuItemClick(object sender, EventArgs e) { }

        public void Show(Point point)
        {
            var strip = new ContextMenuStrip { Name = View.Name + "Menu" };
            foreach (var item in Items) { var i = item; strip.Items.Add(i.Caption, null, (s, e) => i.PerformClick()); }
            strip.Show(View.GridControl, point);
        }
    }
}
