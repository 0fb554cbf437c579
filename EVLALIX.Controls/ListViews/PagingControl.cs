using System;
using System.Windows.Forms;
using EVLALIX.Controls.BarControls;
using EVLALIX.Controls.GridControls;
using EVLALIX.Controls.Helpers.Delegates;
using EVLALIX.Library.SystemModels;

namespace EVLALIX.Controls.ListViews
{
    /// <summary>
    /// Нижняя панель постраничной навигации списка. A click on a page button sets PageIndex and
    /// raises OnPagingChanged; the list then loads Page and shows the result with SetPageInfo.
    /// </summary>
    public class PagingControl : UserControl
    {
        private readonly Button firstButton = new Button { Text = "<<", Dock = DockStyle.Left, Width = 30 };
        private readonly Button previousButton = new Button { Text = "<", Dock = DockStyle.Left, Width = 30 };
        private readonly Button nextButton = new Button { Text = ">", Dock = DockStyle.Right, Width = 30 };
        private readonly Button lastButton = new Button { Text = ">>", Dock = DockStyle.Right, Width = 30 };
        private readonly Label infoLabel = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
        private int pageCount = 1;
        private string filterText;
        private string pageFilter;

        public event VoidEventHandler OnPagingChanged;

        public PagingControl()
        {
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.previousButton);
            this.Controls.Add(this.firstButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.lastButton);
            this.firstButton.Click += (s, e) => this.ChangePage(1);
            this.previousButton.Click += (s, e) => this.ChangePage(this.PageIndex - 1);
            this.nextButton.Click += (s, e) => this.ChangePage(this.PageIndex + 1);
            this.lastButton.Click += (s, e) => this.ChangePage(this.pageCount);
            this.SetPageInfo(null);
        }

        /// <summary>
        /// Представление таблицы: its row numbers continue from the rows of the earlier pages.
        /// </summary>
        public GridViewEx GridView { get; set; }

        /// <summary>
        /// Главное меню: its find text is the filter when FilterText is not set.
        /// </summary>
        public DevExpress.XtraBars.Bar MainMenu { get; set; }

        public string FilterText
        {
            get { return this.filterText ?? (this.MainMenu is TopBar ? (this.MainMenu as TopBar).FindText : null); }
            set { this.filterText = value; }
        }

        /// <summary>
        /// Номер текущей страницы, с 1.
        /// </summary>
        public int PageIndex { get; private set; } = 1;

        public int PageSize { get; set; } = 20;

        /// <summary>
        /// Запрос текущей страницы: номер, размер, сортировка таблицы и фильтр. A new filter starts
        /// at page 1.
        /// </summary>
        public Page Page
        {
            get
            {
                if (this.FilterText != this.pageFilter)
                {
                    this.pageFilter = this.FilterText;
                    this.PageIndex = 1;
                }
                return new Page { Index = this.PageIndex, Size = this.PageSize, Filter = this.FilterText, SortList = this.GridView == null ? null : this.GridView.GetSortList() };
            }
        }

        /// <summary>
        /// Shows the loaded page; null shows an empty first page.
        /// </summary>
        public void SetPageInfo(IPageList pageList)
        {
            this.PageIndex = pageList == null || pageList.PageIndex < 1 ? 1 : pageList.PageIndex;
            this.pageCount = pageList == null ? 1 : Math.Max(1, pageList.PageCount);
            this.infoLabel.Text = string.Format("Страница {0} из {1}, записей: {2}", this.PageIndex, this.pageCount, pageList == null ? 0 : pageList.TotalCount);
            this.firstButton.Enabled = this.previousButton.Enabled = pageList != null && pageList.HasPreviousPage;
            this.nextButton.Enabled = this.lastButton.Enabled = pageList != null && pageList.HasNextPage;
            if (this.GridView != null)
                this.GridView.StartRowIndexCount = (this.PageIndex - 1) * this.PageSize;
        }

        private void ChangePage(int pageIndex)
        {
            this.PageIndex = pageIndex;
            if (this.OnPagingChanged != null)
                this.OnPagingChanged(this);
        }
    }
}
