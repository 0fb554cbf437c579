/*
 * A DevExpress toolbar with New, Edit, Delete, Merge, Refresh and History buttons plus a
 * quick-search box, which reports clicks through the ButtonClick and History events. Each button
 * has a backing field holding the visibility the caller wants. CheckPermission combines those
 * fields with a RolePermission and writes the result onto the buttons. A resize handler, hooked in
 * OnBarChanged, stretches the search box into the space the visible buttons leave, keeping it
 * between 80 and 300 pixels. Clicks, shortcuts, the Enter key and the search-box buttons all pass
 * through ActionButton_ItemClick, which checks bar and item state before raising an event.
 */
using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors.Repository;
using EVLALIX.Controls.Enums;
using EVLALIX.Controls.Properties;
using System;
using EVLALIX.Controls.Helpers;
using System.Diagnostics;
namespace EVLALIX.Controls.BarControls
{ 
    public class TopBar : DevExpress.XtraBars.Bar
    {
        /// <summary>
        /// Buttons
        /// </summary>
        private DevExpress.XtraBars.BarItemVisibility _NewButtonVisibility = BarItemVisibility.Always;
        /// <summary>
        /// Like the field above, these keep the visibility requested through the properties, not
        /// the applied one. Because CheckPermission reads them, a button hidden for lack of rights
        /// returns to its requested state when a later permission allows it.
        /// </summary>
        private DevExpress.XtraBars.BarItemVisibility _EditButtonVisibility = BarItemVisibility.Always;
        private DevExpress.XtraBars.BarItemVisibility _DeleteButtonVisibility = BarItemVisibility.Always;
        private DevExpress.XtraBars.BarItemVisibility _MergeButtonVisibility = BarItemVisibility.Never;
        public DevExpress.XtraBars.BarItemVisibility _RefreshButtonVisibility = BarItemVisibility.Always;
        private DevExpress.XtraBars.BarItemVisibility _FindButtonVisibility = BarItemVisibility.Always;
        private DevExpress.XtraBars.BarItemVisibility _HistoryButtonVisibility = BarItemVisibility.Always;

        private DevExpress.XtraBars.BarButtonItem NewButton;
        private DevExpress.XtraBars.BarButtonItem EditButton;
        private DevExpress.XtraBars.BarButtonItem DeleteButton;
        private DevExpress.XtraBars.BarButtonItem MergeButton;
        private DevExpress.XtraBars.BarButtonItem RefreshButton;
        private DevExpress.XtraBars.BarEditItem FindButton;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit findButtonEdit;
        private DevExpress.XtraBars.BarButtonItem HistoryButton;

        /// <summary>
        /// Static, so one value is shared by all TopBar instances, and each constructor rewrites it
        /// from the process name.
        /// </summary>
        private static bool isDesignModeCustom;

        /// <summary>
        /// Bounds that BarControl_Resize clamps the search box width to.
        /// </summary>
        private int findButtonMinWidth = 80;
        private int findButtonMaxWidth = 300;

        /// <summary>
        /// Carries New, Edit, Delete, Merging and Refresh. The History button raises the History
        /// event below instead.
        /// </summary>
        public event Helpers.Delegates.VoidEventHandler<ButtonAction> ButtonClick;
        public event Helpers.Delegates.VoidEventHandler<ButtonAction> History;

        #region Public

        public Library.Models.Security.RolePermission RolePermission { get; set; }

        #region Properties

        /// <summary>
        /// When the button exists, the getter returns its actual visibility, which CheckPermission
        /// may have set to Never while the field still holds the requested value. The other
        /// visibility properties below follow the same pattern.
        /// </summary>
        public DevExpress.XtraBars.BarItemVisibility NewButtonVisibility
        {
            get
            {
                return this.NewButton != null ? this.NewButton.Visibility : this._NewButtonVisibility;
            }
            set
            {
                if (this.NewButton != null)
                {
                    this.NewButton.Visibility = value;
                }
                this._NewButtonVisibility = value;
            }
        }
        public DevExpress.XtraBars.BarItemVisibility EditButtonVisibility
        {
            get
            {
                return this.EditButton != null ? this.EditButton.Visibility : this._EditButtonVisibility;
            }
            set
            {
                if (this.EditButton != null)
                {
                    this.EditButton.Visibility = value;
                }
                this._EditButtonVisibility = value;
            }
        }
        public DevExpress.XtraBars.BarItemVisibility DeleteButtonVisibility
        {
            get
            {
                return this.DeleteButton != null ? this.DeleteButton.Visibility : this._DeleteButtonVisibility;
            }
            set
            {
                if (this.DeleteButton != null)
                {
                    this.DeleteButton.Visibility = value;
                }
                this._DeleteButtonVisibility = value;
            }
        }
        public DevExpress.XtraBars.BarItemVisibility MergeButtonVisibility
        {
            get
            {
                return this.MergeButton != null ? this.MergeButton.Visibility : this._MergeButtonVisibility;
            }
            set
            {
                if (this.MergeButton != null)
                {
                    this.MergeButton.Visibility = value;
                }
                this._MergeButtonVisibility = value;
            }
        }
        public DevExpress.XtraBars.BarItemVisibility RefreshButtonVisibility
        {
            get
            {
                return this.RefreshButton != null ? this.RefreshButton.Visibility : this._RefreshButtonVisibility;
            }
            set
            {
                if (this.RefreshButton != null)
                {
                    this.RefreshButton.Visibility = value;
                }
                this._RefreshButtonVisibility = value;
            }
        }
        public DevExpress.XtraBars.BarItemVisibility FindButtonVisibility
        {
            get
            {
                return this.FindButton != null ? this.FindButton.Visibility : this._FindButtonVisibility;
            }
            set
            {
                if (this.FindButton != null)
                {
                    this.FindButton.Visibility = value;
                }
                this._FindButtonVisibility = value;
            }
        }
        public DevExpress.XtraBars.BarItemVisibility HistoryButtonVisibility
        {
            get
            {
                return this.HistoryButton != null ? this.HistoryButton.Visibility : this._HistoryButtonVisibility;
            }
            set
            {
                if (this.HistoryButton != null)
                {
                    this.HistoryButton.Visibility = value;
                }
                this._HistoryButtonVisibility = value;
            }
        }
        /// <summary>
        /// Reads and writes the search item directly. InitializeComponent first sets it to Right.
        /// </summary>
        public DevExpress.XtraBars.BarItemLinkAlignment FindButtonAlignment
        {
            get
            {
                return this.FindButton.Alignment;
            }
            set
            {
                this.FindButton.Alignment = value;
            }
        }
        /// <summary>
        /// Returns the search box value as text. Typed text reaches EditValue only after the editor
        /// is posted, which the key and button handlers do before raising the event.
        /// </summary>
        public string FindText
        {
            get { return FindButton.EditValue.ToString(); }
            set { FindButton.EditValue = value; }
        }
        #endregion

        #endregion

        //Common flags
        protected bool IsDesignModeCustom { [DebuggerStepThrough] get { return isDesignModeCustom; } }

        #region Methods

        public TopBar()
        {
            InitializeComponent();
            // True when the process name contains "devenv", the Visual Studio host.
            TopBar.isDesignModeCustom = !Process.GetCurrentProcess().ProcessName.IndexOf("devenv").Equals(-1);
        }
        public TopBar(BarManager manager)
            : base(manager)
        {
            InitializeComponent();
            TopBar.isDesignModeCustom = !Process.GetCurrentProcess().ProcessName.IndexOf("devenv").Equals(-1);
        }

        /// <summary>
        /// MergeButtonVisibility is set before MergeButton exists, so only its backing field
        /// changes. Each button then copies its field. Edit and Delete start disabled until a
        /// caller enables them.
        /// </summary>
        private void InitializeComponent()
        {
            this.MergeButtonVisibility = DevExpress.XtraBars.BarItemVisibility.Never;
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            this.NewButton = new DevExpress.XtraBars.BarButtonItem();
            this.EditButton = new DevExpress.XtraBars.BarButtonItem();
            this.DeleteButton = new DevExpress.XtraBars.BarButtonItem();
            this.MergeButton = new DevExpress.XtraBars.BarButtonItem();
            this.RefreshButton = new DevExpress.XtraBars.BarButtonItem();
            this.FindButton = new DevExpress.XtraBars.BarEditItem();
            this.findButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.HistoryButton = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.findButtonEdit)).BeginInit();
            // 
            // NewButton
            // 
            this.NewButton.Caption = "Добавить";
            this.NewButton.Glyph = global::EVLALIX.Controls.Properties.Resources.plus;
            this.NewButton.LargeGlyph = global::EVLALIX.Controls.Properties.Resources.plus_32x32;
            this.NewButton.Hint = "Добавить";
            this.NewButton.Id = 0;
            this.NewButton.ItemShortcut = BarShortcutConvertor.GetBarShortcut(EVLALIXKeys.Add);
            this.NewButton.Name = "NewButton";
            this.NewButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ActionButton_ItemClick);
            this.NewButton.Visibility = this._NewButtonVisibility;
            // 
            // EditButton
            // 
            this.EditButton.Caption = "Изменить";
            this.EditButton.Glyph = global::EVLALIX.Controls.Properties.Resources.edit;
            this.EditButton.LargeGlyph = global::EVLALIX.Controls.Properties.Resources.edit_32x32;
            this.EditButton.Hint = "Изменить";
            this.EditButton.Id = 1;
            this.EditButton.ItemShortcut = BarShortcutConvertor.GetBarShortcut(EVLALIXKeys.Edit);
            this.EditButton.Name = "EditButton";
            this.EditButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ActionButton_ItemClick);
            this.EditButton.Enabled = false;
            this.EditButton.Visibility = this._EditButtonVisibility;
            // 
            // DeleteButton
            // 
            this.DeleteButton.Caption = "Удалить";
            this.DeleteButton.Glyph = global::EVLALIX.Controls.Properties.Resources.delete;
            this.DeleteButton.LargeGlyph = global::EVLALIX.Controls.Properties.Resources.delete_32x32;
            this.DeleteButton.Hint = "Удалить";
            this.DeleteButton.Id = 2;
            this.DeleteButton.ItemShortcut = BarShortcutConvertor.GetBarShortcut(EVLALIXKeys.Delete);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ActionButton_ItemClick);
            this.DeleteButton.Enabled = false;
            this.DeleteButton.Visibility = this._DeleteButtonVisibility;
            // 
            // MergeButton
            // 
            this.MergeButton.Caption = "Объединить";
            this.MergeButton.Glyph = global::EVLALIX.Controls.Properties.Resources.sitemap;
            this.MergeButton.LargeGlyph = global::EVLALIX.Controls.Properties.Resources.sitemap_32x32;
            this.MergeButton.Hint = "Объединить";
            this.MergeButton.Id = 3;
            this.MergeButton.ItemShortcut = BarShortcutConvertor.GetBarShortcut(EVLALIXKeys.Merge);
            this.MergeButton.Name = "MergeButton";
            this.MergeButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ActionButton_ItemClick);
            this.MergeButton.Visibility = this._MergeButtonVisibility;
            // 
            // RefreshButton
            // 
            this.RefreshButton.Caption = "Обновить";
            this.RefreshButton.Glyph = global::EVLALIX.Controls.Properties.Resources.refresh;
            this.RefreshButton.LargeGlyph = global::EVLALIX.Controls.Properties.Resources.refresh_32x32;
            this.RefreshButton.Hint = "Обновить";
            this.RefreshButton.Id = 6;
            this.RefreshButton.ItemShortcut = BarShortcutConvertor.GetBarShortcut(EVLALIXKeys.Refresh);
            this.RefreshButton.Name = "RefreshButton";
            this.RefreshButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ActionButton_ItemClick);
            this.RefreshButton.Visibility = this._RefreshButtonVisibility;
            // 
            // FindButton
            // 
            this.FindButton.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.FindButton.Caption = "Поиск";
            this.FindButton.Edit = this.findButtonEdit;
            this.FindButton.EditValue = "";
            this.FindButton.Hint = "Поиск";
            this.FindButton.Id = 4;
            this.FindButton.ItemShortcut = BarShortcutConvertor.GetBarShortcut(EVLALIXKeys.Find);
            this.FindButton.Name = "FindButton";
            this.FindButton.AutoFillWidth = true;
            this.FindButton.Width = 150;
            this.FindButton.Visibility = this._FindButtonVisibility;
            // 
            // findButtonEdit
            // 
            this.findButtonEdit.AutoHeight = false;
            this.findButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, global::EVLALIX.Controls.Properties.Resources.search, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete, "Очистить", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "", null, null, true)});
            this.findButtonEdit.Name = "findButtonEdit";
            this.findButtonEdit.NullValuePrompt = "Быстрый поиск (F3)";
            this.findButtonEdit.NullValuePromptShowForEmptyValue = true;
            this.findButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.findButtonEdit_ButtonClick);
            this.findButtonEdit.KeyDown += new KeyEventHandler(this.findButtonEdit_KeyDown);
            // 
            // HistoryButton
            // 
            this.HistoryButton.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.HistoryButton.Caption = "История";
            this.HistoryButton.Glyph = global::EVLALIX.Controls.Properties.Resources.full_time;
            this.HistoryButton.LargeGlyph = global::EVLALIX.Controls.Properties.Resources.full_time_32x32;
            this.HistoryButton.Hint = "История";
            this.HistoryButton.Id = 5;
            this.HistoryButton.ItemShortcut = BarShortcutConvertor.GetBarShortcut(EVLALIXKeys.History);
            this.HistoryButton.Name = "HistoryButton";
            this.HistoryButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ActionButton_ItemClick);
            this.HistoryButton.Visibility = this._HistoryButtonVisibility;
            // 
            // TopBar
            // 
            this.OptionsBar.AllowQuickCustomization = false;
            this.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.NewButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.EditButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.DeleteButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.MergeButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.RefreshButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.FindButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.HistoryButton, true)});
            ((System.ComponentModel.ISupportInitialize)(this.findButtonEdit)).EndInit();

        }


        #region CheckPermission

        /// <summary>
        /// Stores a given permission. Without one, it reuses the stored permission, or else a new
        /// RolePermission.
        /// </summary>
        public virtual void CheckPermission(EVLALIX.Library.Models.Security.RolePermission permission = null)
        {
            if (permission != null)
                RolePermission = permission;
            else if (permission == null && RolePermission != null)
                permission = RolePermission;
            else
                permission = new Library.Models.Security.RolePermission();

            //Если это дизайн-режим формы - то права не проверяем
            //Это для того чтобы в Дизайнере форм кнопки показывались
            if (!this.IsDesignModeCustom)
            {
                //Проверка на права выполнения действий
                this.NewButton.Visibility = permission != null && permission.AllowCreate ? this._NewButtonVisibility : BarItemVisibility.Never;
                // Edit needs read or write rights, while Refresh, Find and History below need read
                // or navigate rights.
                this.EditButton.Visibility = (permission != null && (permission.AllowRead || permission.AllowWrite)) ? this._EditButtonVisibility : BarItemVisibility.Never;
                this.DeleteButton.Visibility = permission != null && permission.AllowDelete ? this._DeleteButtonVisibility : BarItemVisibility.Never;
                this.MergeButton.Visibility = permission != null && permission.AllowWrite ? this._MergeButtonVisibility : BarItemVisibility.Never;
                this.RefreshButton.Visibility = permission != null && (permission.AllowRead || permission.AllowNavigate) ? this._RefreshButtonVisibility : BarItemVisibility.Never;
                this.FindButton.Visibility = permission != null && (permission.AllowRead || permission.AllowNavigate) ? this._FindButtonVisibility : BarItemVisibility.Never;
                this.HistoryButton.Visibility = permission != null && (permission.AllowRead || permission.AllowNavigate) ? this._HistoryButtonVisibility : BarItemVisibility.Never;

                // This check fails on any empty Id, whatever visibilities were requested, and only
                // after all buttons have been updated.
                if (permission.Id == Guid.Empty)
                    throw new Exception("RolePermission не установлен");
            }
        }

        #endregion

        #region SetButtonsEnabled

        /// <summary>
        /// Устанавливает доступность кнопок (т.е. bar.SetButtonsEnabled(false); отключит все кнопки)
        /// </summary>
        /// <param name="enabled"></param>
        public virtual void SetButtonsEnabled(bool enabled)
        {
            // Disables the whole bar control, search box included, so the per-item Enabled flags
            // are left untouched. Nothing happens before the bar control exists.
            if (this.BarControl != null)
                this.BarControl.Enabled = enabled;

        }
        /// <summary>
        /// Find and any action not listed are ignored.
        /// </summary>
        public virtual void SetButtonEnabled(ButtonAction action, bool enabled)
        {
            switch (action)
            {
                case ButtonAction.Edit: this.EditButton.Enabled = enabled; break;
                case ButtonAction.Delete: this.DeleteButton.Enabled = enabled; break;
                case ButtonAction.New: this.NewButton.Enabled = enabled; break;
                case ButtonAction.Refresh: this.RefreshButton.Enabled = enabled; break;
                case ButtonAction.Merging: this.MergeButton.Enabled = enabled; break;
                case ButtonAction.History: this.HistoryButton.Enabled = enabled; break;
                default: break;
            }
        }

        public void SetEditAndDeleteButtonEnabled(bool enabled)
        {
            this.EditButton.Enabled = this.DeleteButton.Enabled = enabled;
        }

        /// <summary>
        /// PerformClick goes through ActionButton_ItemClick, so nothing is raised while Edit is
        /// disabled or hidden, or while the form cannot take focus.
        /// </summary>
        public void EditButtonClick()
        {
            this.EditButton.PerformClick();
        }

        #endregion

        #region GetLinkPersistInfoByBarItem

        /// <summary>
        /// Returns the first visible link entry for the item, or null when it has none.
        /// </summary>
        public DevExpress.XtraBars.LinkPersistInfo GetLinkPersistInfoByBarItem(BarItem item)
        {
            foreach (DevExpress.XtraBars.LinkPersistInfo info in this.LinksPersistInfo)
            {
                if (info.Visible && info.Item == item)
                    return info;
            }
            return null;
        }

        /// <summary>
        /// The index counts positions after the old entry is removed. For example, moving History
        /// from 6 to 0 in the seven-entry list leaves six entries and inserts at 0. The new entry
        /// takes beginGroup in place of the old separator setting. Items with no visible entry stay
        /// where they are.
        /// </summary>
        public void ChangeItemIndex(BarItem item, int preferredIndex, bool beginGroup = false)
        {
            DevExpress.XtraBars.LinkPersistInfo linkPersistInfo = GetLinkPersistInfoByBarItem(item);
            if (linkPersistInfo != null)
            {
                this.LinksPersistInfo.Remove(linkPersistInfo);
                this.LinksPersistInfo.Insert(preferredIndex, new LinkPersistInfo(item, beginGroup));
            }
        }
        /// <summary>
        /// Sets caption and hint together. The Delete caption also feeds the lowercased
        /// confirmation question in ActionButton_ItemClick. Find and unlisted actions change
        /// nothing.
        /// </summary>
        public void ChangeBaseItemCaptionByButtonAction(ButtonAction action, string caption, BarItemPaintStyle paintStyle = BarItemPaintStyle.Standard)
        {

            BarButtonItem barButtonItem = null;

            switch (action)
            {
                case ButtonAction.New: barButtonItem = NewButton; break;
                case ButtonAction.Edit: barButtonItem = EditButton; break;
                case ButtonAction.Delete: barButtonItem = DeleteButton; break;
                case ButtonAction.Merging: barButtonItem = MergeButton; break;
                case ButtonAction.Refresh: barButtonItem = RefreshButton; break;
                case ButtonAction.History: barButtonItem = HistoryButton; break;
                default: break;
            }
            if (barButtonItem != null)
            {
                barButtonItem.Caption = barButtonItem.Hint = caption;
                barButtonItem.PaintStyle = paintStyle;
            }
        }

        #endregion

        #region GetButtonsWidthWithoutFind
        //Возвращает ширину тулбара, без ширины кнопки поиска
        private int getButtonsWidthWithoutFind()
        {
            // Only buttons set to Always count. 15 more pixels are added when quick customization
            // is allowed, which InitializeComponent turns off.
            int result = 0;
            if (NewButton.Visibility == BarItemVisibility.Always)
                result += NewButton.Width;
            if (EditButton.Visibility == BarItemVisibility.Always)
                result += this.EditButton.Width;
            if (DeleteButton.Visibility == BarItemVisibility.Always)
                result += this.DeleteButton.Width;
            if (MergeButton.Visibility == BarItemVisibility.Always)
                result += this.MergeButton.Width;
            if (RefreshButton.Visibility == BarItemVisibility.Always)
                result += RefreshButton.Width;
            if (HistoryButton.Visibility == BarItemVisibility.Always)
                result += HistoryButton.Width;
            if (OptionsBar.AllowQuickCustomization)
                result += 15;
            return result;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The bar control whose Resize event is already hooked.
        /// </summary>
        Control resizedBarControl;

        protected override void OnBarChanged()
        {
            base.OnBarChanged();
            // Hooks Resize once per bar control instance. A repeated change with the same control
            // is skipped, while a new control gets its own handler.
            if (this.BarControl != null && this.BarControl != this.resizedBarControl)
            {
                this.resizedBarControl = this.BarControl;
                this.BarControl.Resize += new EventHandler(this.BarControl_Resize);
            }
        }

        void BarControl_Resize(object sender, EventArgs e)
        {
            // Leaves 20 pixels beyond the other buttons. For a 700-pixel bar with 350 pixels of
            // buttons, 700-350-20 = 330, clamped to 300. For a 400-pixel bar it gives 30, raised
            // to 80.
            int newFindButtonWidth = this.BarControl.Width - getButtonsWidthWithoutFind() - 20;
            if (newFindButtonWidth < this.findButtonMinWidth)
                newFindButtonWidth = this.findButtonMinWidth;
            else if (newFindButtonWidth > this.findButtonMaxWidth)
                newFindButtonWidth = this.findButtonMaxWidth;
            this.FindButton.Width = newFindButtonWidth;
        }

        #endregion

        #region Events

        private void findButtonEdit_KeyDown(object sender, KeyEventArgs e)
        {
            // PostEditor commits the typed text to FindButton.EditValue before the click is
            // raised, so handlers reading FindText see it.
            if (e.KeyData == Keys.Return)
            {
                this.Manager.ActiveEditItemLink.PostEditor();
                this.ActionButton_ItemClick(sender, new ItemClickEventArgs(this.FindButton, this.GetLinkPersistInfoByBarItem(this.FindButton).Link));
            }
        }

        private void findButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            this.Manager.ActiveEditItemLink.PostEditor();
            // The clear button empties the text and still raises the same event as the search
            // glyph.
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                this.FindButton.EditValue = string.Empty;
            }
            this.ActionButton_ItemClick(sender, new ItemClickEventArgs(this.FindButton, this.GetLinkPersistInfoByBarItem(this.FindButton).Link));
        }

        private void ActionButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Clicks and shortcuts are dropped while the bar is hidden, the item is disabled or
            // not Always visible, the bar has no control or manager, or the form cannot take
            // focus.
            if (
                !this.Visible
                || !e.Item.Enabled
                || e.Item.Visibility != BarItemVisibility.Always
                || this.BarControl == null
                || this.BarControl.Manager == null
                || !this.BarControl.Manager.Form.CanFocus
                )
                return;
            // The search box raises ButtonClick as Refresh with RefreshButton as sender. Delete
            // asks a yes/no question built from its lowercased caption and raises only on yes.
            if (e.Item == this.NewButton && this.ButtonClick != null)
                this.ButtonClick.Invoke(this.NewButton, ButtonAction.New);
            else if (e.Item == this.EditButton && this.ButtonClick != null)
                this.ButtonClick.Invoke(this.EditButton, ButtonAction.Edit);
            else if (e.Item == this.MergeButton && this.ButtonClick != null)
                this.ButtonClick.Invoke(this.MergeButton, ButtonAction.Merging);
            else if (e.Item == this.RefreshButton && this.ButtonClick != null)
                this.ButtonClick.Invoke(this.RefreshButton, ButtonAction.Refresh);
            else if (e.Item == this.FindButton && this.ButtonClick != null)
                this.ButtonClick.Invoke(this.RefreshButton, ButtonAction.Refresh);
            else if (e.Item == this.HistoryButton && this.History != null)
                this.History.Invoke(this.HistoryButton, ButtonAction.History);
            else if (e.Item == this.DeleteButton && this.ButtonClick != null)
                if (MessageHelper.ShowQuestionMessageBox(string.Format("Вы действительно хотите {0} выбранную запись?", this.DeleteButton.Caption.ToLower())))
                    this.ButtonClick.Invoke(this.DeleteButton, ButtonAction.Delete);
        }

        #endregion

        #endregion

    }
}
