// Example of the control library: a list of 45 products shown 20 to a page, with its TopBar
// (refresh, find, history) and paging bar; History opens the audit dialog for the selected row.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using EVLALIX.Controls.BarControls;
using EVLALIX.Controls.DetailViews;
using EVLALIX.Controls.GridControls;
using EVLALIX.Controls.ListViews;
using EVLALIX.Library.Models.Audit;
using EVLALIX.Library.Models.Security;
using EVLALIX.Library.SystemModels;

namespace EVLALIX.Controls.Example
{
    public class Product
    {
        public string Name { get; set; }
        public decimal Price { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Every instance gets a new Guid, so ids change on each run.
        /// </summary>
        public Guid rowguid { get; set; } = Guid.NewGuid();
        public override string ToString() { return Name; }
    }

    /// <summary>What a service's async call hands back: the page in Result.</summary>
    public class PageLoadedEventArgs<T> : AsyncCompletedEventArgs
    {
        public PageLoadedEventArgs(PageList<T> result) : base(null, false, null) { Result = result; }
        public PageList<T> Result { get; }
    }

    public class ProductListView : ListViewBase
    {
        /// <summary>
        /// Prices are i * 12.5, so product 3 costs 37.5. Products 10, 20, 30 and 40 are marked
        /// IsDeleted, and LoadPage does not filter on that flag.
        /// </summary>
        readonly List<Product> products = Enumerable.Range(1, 45).Select(i => new Product { Name = "Товар " + i, Price = i * 12.5m, IsDeleted = i % 10 == 0 }).ToList();
        public readonly GridControlEx Grid = new GridControlEx { Dock = DockStyle.Fill, Name = "grid" };
        readonly BarManagerEx bars = new BarManagerEx { BarType = BarType.TopBar };

        public ProductListView()
        {
            Name = "ProductListView";
            Controls.Add(Grid);
            // Bringing the grid to the front of the z-order docks it last. It then fills the space
            // that the other docked controls leave.
            Grid.BringToFront();
            // The cast throws if MainView is not a GridViewEx.
            GridView = (GridViewEx)Grid.MainView;
            GridView.ShowReportSettingContextMenu = true;
            GridView.Columns.AddRange(new[] {
                new GridColumn { Caption = "Название", FieldName = "Name", Name = "colName", Visible = true, VisibleIndex = 2 },
                new GridColumn { Caption = "Цена", FieldName = "Price", Name = "colPrice", Visible = true, VisibleIndex = 3 } });
            var permission = new RolePermission { Id = Guid.NewGuid(), AllowRead = true, AllowNavigate = true };
            var topBar = new TopBar(bars) { RolePermission = permission };
            // Every TopBar button reloads, whatever action it reports.
            topBar.ButtonClick += (s, action) => LoadData();
            topBar.History += (s, action) => ShowHistory();
            bars.MainMenu = MainBar = topBar;
            bars.Form = this;
            // Each list change reloads the current page from the in-memory list.
            OnListChanged += (s, e) => LoadPage();
        }

        /// <summary>Loads the page the paging bar asks for, filtered by the find text.</summary>
        void LoadPage()
        {
            Page page = PagingControl.Page;
            // Contains compares case-sensitively. A null or empty filter keeps all 45 products.
            var found = products.Where(p => string.IsNullOrEmpty(page.Filter) || p.Name.Contains(page.Filter)).ToList();
            // Page.Index counts from 1. For example, index 3 with size 20 skips 40 and takes the
            // last 5, products 41 to 45.
            var rows = found.Skip((page.Index - 1) * page.Size).Take(page.Size).ToList();
            // Both counts are the filtered total, not the page's row count.
            var result = new PageList<Product>(page, found.Count, found.Count, rows);
            Grid.DataSource = result.Collection;
            PagingControl.SetPageInfo(result);
            // Completes the load the way an asynchronous service reply would, handing the page
            // over in Result.
            LoadComplete(new PageLoadedEventArgs<Product>(result));
        }

        void ShowHistory()
        {
            using (var view = new ProductAuditView())
            {
                // Opens the audit dialog for the focused row's product.
                view.SetAuditObject(GridView.GetCurrentObject<Product>());
                view.ShowDialog(this);
            }
        }
    }

    /// <summary>The audit history needs the database of EVLALIX.Core: here every record has an empty history.</summary>
    public class ProductAuditView : SensitiveInformationAuditDetailView
    {
        public override bool LoadData()
        {
            if (!base.LoadData()) return false;
            var page = PagingControl.Page;
            // Every audit page is empty, with 0 as both counts.
            return LoadCompleted(new PageLoadedEventArgs<SensitiveInformationAudit>(new PageList<SensitiveInformationAudit>(page, 0, 0, new List<SensitiveInformationAudit>())));
        }
    }

    static class Program
    {
        /// <summary>
        /// WinForms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            var list = new ProductListView { Dock = DockStyle.Fill };
            var form = new Form { Text = "EVLALIX.Controls", Width = 640, Height = 480 };
            form.Controls.Add(list);
            // Data is first loaded in Load, after the form is made and before it shows.
            form.Load += (s, e) => list.LoadData();
            Application.Run(form);
        }
    }
}
