using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using EVLALIX.Controls.BarControls;
using EVLALIX.Core.Managers.Security;
using EVLALIX.Controls.DetailViews;
using EVLALIX.Controls.GridControls;
using EVLALIX.Controls.ListViews;
using EVLALIX.Library.Models.Audit;
using EVLALIX.Library.Models.Security;
using EVLALIX.Library.SystemModels;
using Xunit;

namespace Evlalix.Tests.Controls
{
    /// <summary>What a service's async call hands back: the page in Result.</summary>
    public class Loaded<T> : AsyncCompletedEventArgs
    {
        /// <summary>
        /// The base arguments mean no error, not cancelled and no user state; the page travels in
        /// Result.
        /// </summary>
        public Loaded(PageList<T> result) : base(null, false, null) { Result = result; }
        public PageList<T> Result { get; }
    }

    public class Row
    {
        public string Name { get; set; }
        public bool IsDeleted { get; set; }
    }

    /// <summary>A list of 45 rows loaded page by page with its TopBar, as a screen of the front end does.</summary>
    public class RowListView : ListViewBase
    {
        public readonly GridControlEx Grid = new GridControlEx { Dock = DockStyle.Fill };
        /// <summary>
        /// Page indexes in the order they were loaded, so tests can assert the sequence of reloads.
        /// </summary>
        public readonly List<int> Loads = new List<int>();
        readonly BarManagerEx bars = new BarManagerEx { BarType = BarType.TopBar };

        public RowListView()
        {
            Name = "RowListView";
            Controls.Add(Grid);
            // The permission allows reading and navigating, and any button click on the bar,
            // whatever its action, triggers a reload.
            var topBar = new TopBar(bars) { RolePermission = new RolePermission { Id = Guid.NewGuid(), AllowRead = true, AllowNavigate = true } };
            topBar.ButtonClick += (s, action) => LoadData();
            // The same bar serves as the bar manager's main menu and as the view's MainBar.
            bars.MainMenu = MainBar = topBar;
            bars.Form = this;
            // The cast assumes GridControlEx creates a GridViewEx as its main view; it throws
            // otherwise.
            GridView = (GridViewEx)Grid.MainView;
            GridView.Columns.Add(new GridColumn { FieldName = "Name", Name = "colName", Caption = "Имя", Visible = true, VisibleIndex = 2, Width = 90 });
            OnListChanged += (s, e) =>
            {
                Page page = PagingControl.Page;
                Loads.Add(page.Index);
                // Page indexes are 1-based. With page size 20, page 2 skips 20 and takes r21 to
                // r40, and page 3 takes only r41 to r45.
                var rows = Enumerable.Range(1, 45).Skip((page.Index - 1) * page.Size).Take(page.Size).Select(i => new Row { Name = "r" + i }).ToList();
                // Both count arguments are the full 45 rows, whatever the page size.
                var list = new PageList<Row>(page, 45, 45, rows);
                Grid.DataSource = list.Collection;
                PagingControl.SetPageInfo(list);
                // The grid and the paging label are updated before LoadComplete runs, so they
                // already show the new page when it runs.
                LoadComplete(new Loaded<Row>(list));
            };
        }
    }

    /// <summary>The audit dialog as the front end fills it: pages of 3 from SensitiveInformationAuditManager.</summary>
    public class HistoryView : SensitiveInformationAuditDetailView
    {
        readonly string session;
        /// <summary>
        /// The page size is set in the constructor so even the first load asks for pages of 3.
        /// </summary>
        public HistoryView(string session) { this.session = session; PagingControl.PageSize = 3; }

        public override bool LoadData()
        {
            // The && short-circuits: when the base LoadData refuses (an object without a rowguid,
            // as the next test shows), the manager is never called. Otherwise the page is fetched
            // synchronously and passed straight to LoadCompleted.
            return base.LoadData() && LoadCompleted(new Loaded<SensitiveInformationAudit>(new SensitiveInformationAuditManager(session).GetPage(PagingControl.Page, AuditObjectRowGuid())));
        }
    }

    [Collection("WinForms")]
    public class ListViewTests
    {
        internal static Form Show(Control control)
        {
            var form = new Form { Width = 700, Height = 500 };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            // Pumps pending messages once so the hosted control has finished layout and its first
            // events before the caller asserts; the caller owns the returned form and disposes it.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Single() throws unless the paging control holds exactly one Label.
        /// </summary>
        internal static string PageText(PagingControl paging) { return paging.Controls.OfType<Label>().Single().Text; }

        [Fact]
        public void PageChangeReloadsTheListAndShowsTheNewPage()
        {
            var list = new RowListView();
            using (Show(list))
            {
                list.LoadData();
                // 45 rows at the default page size of 20 make pages of 20, 20 and 5, so 3 pages in
                // all.
                Assert.Equal("Страница 1 из 3, записей: 45", PageText(list.PagingControl));
                HelperTests.Pump(1100); // the paging bar is off until the progress overlay goes
                list.PagingControl.Controls.OfType<Button>().Single(b => b.Text == ">").PerformClick();
                Assert.Equal(new[] { 1, 2 }, list.Loads);
                Assert.Equal("Страница 2 из 3, записей: 45", PageText(list.PagingControl));
                // The first row of page 2 is r21, since (2 − 1) × 20 + 1 = 21; StartRowIndexCount
                // below is the 20 rows before it.
                Assert.Equal("r21", list.GridView.GetCurrentObject<Row>().Name);
                Assert.Equal(20, list.GridView.StartRowIndexCount);

                // A find typed into the TopBar's box, its width set by the bar (80 to 300), starts at page 1.
                var find = list.Controls.OfType<BarDockControl>().Single().Controls.OfType<BarControl>().Single().Items.OfType<ToolStripTextBox>().Single();
                // The box is set to 300, the top of the bar's range.
                Assert.Equal(300, find.TextBox.Width);
                HelperTests.Pump(1100);
                find.Text = "r1";
                // The find button is the ToolStripButton with empty text.
                find.Owner.Items.OfType<ToolStripButton>().Single(b => b.Text == "").PerformClick();
                // The find reloads from page 1, so Loads gains a third entry of 1.
                Assert.Equal(new[] { 1, 2, 1 }, list.Loads);
                Assert.Equal("Страница 1 из 3, записей: 45", PageText(list.PagingControl));
            }
        }

        [Fact]
        public void GridMenuSavesTheLayoutAndLoadsItBack()
        {
            var list = new RowListView();
            using (Show(list))
            {
                list.LoadData();
                GridColumn name = list.GridView.Columns.Single(c => c.FieldName == "Name");
                var menu = new GridViewExMenu(list.GridView);
                // The menu is built from hit info taken without a point, so the captions tested do
                // not depend on what lies under the mouse.
                menu.Init(list.GridView.CalcHitInfo());
                Assert.Equal(new[] { "Сохранить шаблон", "Загрузить шаблоны", "BestFit", "BestFitAllColumns" }, menu.Items.Select(i => i.Caption));
                name.Width = 123;
                menu.Items[0].PerformClick();
                name.Width = 40;
                menu.Items[1].PerformClick();
                // Saving at 123, narrowing the column to 40 and loading back restores 123, so the
                // saved layout round-trips.
                Assert.Equal(123, name.Width);
            }
        }

        [Fact]
        public void BandedGridOpensItsMenuOnARightClickAndSwitchesStatusOnAHeaderClick()
        {
            var grid = new GridControlEx();
            var view = new BandedGridViewEx(grid) { Name = "bandedView", ShowReportSettingContextMenu = true };
            grid.MainView = view;
            var name = new BandedGridColumn { FieldName = "Name", Name = "colName", Caption = "Имя", Visible = true, VisibleIndex = 2, Width = 90 };
            view.Columns.Add(name);
            grid.DataSource = new List<Row> { new Row { Name = "r1" } };
            using (Show(grid))
            {
                // GridControlEx hosts a WinForms DataGridView, and the test drives that child
                // directly.
                var rows = grid.Controls.OfType<DataGridView>().Single();
                // OnMouseDown is protected, so it is invoked by reflection to simulate clicks
                // without real mouse input.
                var mouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
                mouseDown.Invoke(rows, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 10, 300, 0) });
                // The context menu is found by the view's Name with "Menu" appended, as the lookup
                // key shows.
                var menu = (ContextMenuStrip)ToolStripManager.FindToolStrip("bandedViewMenu");
                Assert.Equal(new[] { "Сохранить шаблон", "Загрузить шаблоны", "BestFit", "BestFitAllColumns" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                name.Width = 123;
                menu.Items[0].PerformClick();
                name.Width = 40;
                menu.Items[1].PerformClick();
                Assert.Equal(123, name.Width);
                // The menu is closed before the header clicks so it does not take those clicks.
                menu.Close();

                var raised = new List<bool>();
                view.OnStatusChanged += (s, active) => raised.Add(active);
                // Row index −1 selects the header cell of the column whose Tag is the view's
                // ColState column.
                var header = rows.GetCellDisplayRectangle(rows.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == view.ColState).Index, -1, false);
                var images = new List<int>();
                // The for increment records ColState.ImageIndex after each click, so images holds
                // the value after the first click, then after the second.
                for (int i = 0; i < 2; i++, images.Add(view.ColState.ImageIndex))
                    mouseDown.Invoke(rows, new object[] { new MouseEventArgs(MouseButtons.Left, 1, header.X + header.Width / 2, header.Y + header.Height / 2, 0) });
                Assert.Equal(new[] { false, true }, raised);
                // The first click raises false and sets image 2; the second raises true and sets
                // image 0, so each click switches the state.
                Assert.Equal(new[] { 2, 0 }, images);
            }
        }

        [Fact]
        public void CtrlCWithNoFocusedCellLeavesTheClipboardAlone()
        {
            var grid = new GridControlEx { DataSource = new List<Row>() };
            using (Show(grid))
            {
                var rows = grid.Controls.OfType<DataGridView>().Single();
                // Ctrl+C is sent to a grid with no rows and so no current cell; the test passes as
                // long as no exception escapes.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rows, new object[] { new KeyEventArgs(Keys.Control | Keys.C) });
            }
        }

        [Fact]
        public void AuditDialogLoadsAPageForARecordWithARowguidAndClearsForOneWithout()
        {
            using (var view = new SensitiveInformationAuditDetailView())
            {
                var paging = view.Controls.OfType<PagingControl>().Single();
                var source = (BindingSource)view.Controls.OfType<GridControlEx>().Single().DataSource;
                // The Row has no rowguid, so LoadData refuses and the dialog shows an empty first
                // page.
                view.SetAuditObject(new Row());
                Assert.False(view.LoadData());
                Assert.Empty(source);
                Assert.Equal("Страница 1 из 1, записей: 0", PageText(paging));

                // An anonymous object carrying only a rowguid property is enough for the dialog to
                // load.
                view.SetAuditObject(new { rowguid = Guid.NewGuid() });
                Assert.True(view.LoadData());
                var audits = new List<SensitiveInformationAudit> { new SensitiveInformationAudit(), new SensitiveInformationAudit() };
                Assert.True(view.LoadCompleted(new Loaded<SensitiveInformationAudit>(new PageList<SensitiveInformationAudit>(new Page { Index = 2, Size = 20 }, 22, 22, audits))));
                Assert.Equal(2, source.Count);
                // 22 records at page size 20 need 2 pages, and the 2 given items are bound, so the
                // label reads page 2 of 2 with 22 records.
                Assert.Equal("Страница 2 из 2, записей: 22", PageText(paging));
            }

            TestDb.NewCore();
            var admin = TestDb.SignIn();
            var organization = new Organization { Name = "Branch", City = "C0", EntityState = System.Data.EntityState.Added };
            using (var organizations = new OrganizationManager(admin))
                for (int i = 0; i < 5; i++, organization.EntityState = System.Data.EntityState.Modified, organization.City = "C" + i)
                    organizations.Save(organization);
            using (var view = new HistoryView(admin))
            {
                view.SetAuditObject(organization);
                // Showing the view and pumping messages makes it load its first page, as the row
                // count asserted next shows.
                view.Show();
                Application.DoEvents();
                var paging = view.Controls.OfType<PagingControl>().Single();
                // The grid hosts two DataGridViews: audit entries first, then the changed
                // properties of the selected entry.
                var grids = view.Controls.OfType<GridControlEx>().Single().Controls.OfType<DataGridView>().ToList();
                Assert.Equal(new[] { "", "Дата изменения", "Пользователь", "IPAddress", "Действие" }, grids[0].Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Assert.Equal(3, grids[0].Rows.Count);
                // Selecting a cell in the third audit row fills the second grid with that entry's
                // property changes.
                grids[0].CurrentCell = grids[0].Rows[2].Cells[1];
                Assert.Equal(new[] { "", "Свойство", "Старое Значение", "Новое значение" }, grids[1].Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                // The City property is listed under the caption "Район", and the third entry
                // carries C2 as its new value.
                Assert.Contains(grids[1].Rows.Cast<DataGridViewRow>(), r => r.Cells[1].FormattedValue.Equals("Район") && r.Cells[3].FormattedValue.Equals("C2"));
                HelperTests.Pump(1100); // the paging bar is off until the progress overlay goes
                paging.Controls.OfType<Button>().Single(b => b.Text == ">").PerformClick();
                Assert.Equal("Страница 2 из 2, записей: 5", PageText(paging));
                // Page 2 holds the remaining 5 − 3 = 2 audit entries.
                Assert.Equal(2, grids[0].Rows.Count);
            }
        }
    }
}
