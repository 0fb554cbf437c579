/*
 * A DevExpress bar with Save and Cancel buttons that turns their clicks into one ButtonClick event
 * carrying ButtonAction.Save or ButtonAction.Cancel. The constructor builds both buttons and then
 * records whether the process runs inside Visual Studio. CheckPermission later hides Save unless
 * the role allows writing. When Save is not hidden, it takes the visibility last set through
 * SaveButtonVisibility. The check is skipped in the designer, so both buttons stay visible there.
 */
using EVLALIX.Library.Models.Security;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using EVLALIX.Controls.Enums;
using EVLALIX.Controls.Helpers.Delegates;

namespace EVLALIX.Controls.BarControls
{ 
    public class BottomBar : Bar
    {
        public BottomBar()
        {
            InitializeComponent();
            // The flag is static, so every BottomBar in the process shares it. It is true when the
            // process name contains "devenv".
            isDesignModeCustom = !(System.Diagnostics.Process.GetCurrentProcess().ProcessName.IndexOf("devenv") == -1);
        }

        public event VoidEventHandler<ButtonAction> ButtonClick;

        public RolePermission RolePermission { get; set; }

        /// <summary>
        /// Keeps the visibility the caller asked for. The getter reports the button's real
        /// visibility instead, which CheckPermission may have forced to Never.
        /// </summary>
        private BarItemVisibility _SaveButtonVisibility;
        public BarItemVisibility SaveButtonVisibility
        {
            get { return SaveButton == null ? _SaveButtonVisibility : SaveButton.Visibility; }
            set
            {
                if (SaveButton != null) SaveButton.Visibility = value;
                _SaveButtonVisibility = value;
            }
        }

        private BarItemVisibility _CancelButtonVisibility;
        public BarItemVisibility CancelButtonVisibility
        {
            get { return CancelButton == null ? _CancelButtonVisibility : CancelButton.Visibility; }
            set
            {
                if (CancelButton != null) CancelButton.Visibility = value;
                _CancelButtonVisibility = value;
            }
        }

        private BarItemLinkAlignment _ButtonsAlignment = BarItemLinkAlignment.Left;
        public BarItemLinkAlignment ButtonsAlignment
        {
            get { return _ButtonsAlignment; }
            set
            {
                if (SaveButton != null && CancelButton != null)
                {
                    SaveButton.Alignment = CancelButton.Alignment = value;
                }
                _ButtonsAlignment = value;
            }
        }
        protected bool IsDesignModeCustom { [System.Diagnostics.DebuggerStepThrough] get { return isDesignModeCustom; } }
        private static bool isDesignModeCustom;

        private void InitializeComponent()
        {
            SaveButton = new BarButtonItem();
            CancelButton = new BarButtonItem();
            SaveButton.Caption = "Сохранить";
            SaveButton.Glyph = Properties.Resources.save2;
            SaveButton.Hint = "Сохранить";
            SaveButton.Id = 0;
            SaveButton.ItemShortcut = BarShortcutConvertor.GetBarShortcut(EVLALIXKeys.Save);
            SaveButton.Name = "SaveButton";
            SaveButton.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            SaveButton.ItemClick += new ItemClickEventHandler(ActionButton_ItemClick);

            CancelButton.Caption = "Отменить";
            CancelButton.Glyph = Properties.Resources.delete2;
            CancelButton.Hint = "Отменить";
            CancelButton.Id = 1;
            CancelButton.ItemShortcut = BarShortcutConvertor.GetBarShortcut(EVLALIXKeys.Close);
            CancelButton.Name = "CancelButton";
            CancelButton.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            CancelButton.ItemClick += new ItemClickEventHandler(ActionButton_ItemClick);

            OptionsBar.AllowQuickCustomization = false;
            LinksPersistInfo.AddRange(new[] { new LinkPersistInfo(SaveButton), new LinkPersistInfo(CancelButton) });
        }

        private BarButtonItem SaveButton;
        internal BarButtonItem CancelButton;

        /// <summary>
        /// Uses and stores the given permission; otherwise the stored one; otherwise a new
        /// RolePermission. Only Save depends on it, and Cancel keeps its visibility.
        /// </summary>
        public void CheckPermission(RolePermission permission = null)
        {
            if (permission != null)
            {
                RolePermission = permission;
            }
            else if (permission == null && RolePermission != null)
            {
                permission = RolePermission;
            }
            else
            {
                permission = new RolePermission();
            }

            if (!IsDesignModeCustom)
            {
                SaveButton.Visibility = permission != null && permission.AllowWrite ? _SaveButtonVisibility : BarItemVisibility.Never;
                // An empty Id fails only when Save was asked to be always visible, and only after
                // Save's visibility has already been set.
                if (permission.Id == System.Guid.Empty && _SaveButtonVisibility == BarItemVisibility.Always)
                {
                    throw new System.Exception("RolePermission не установлен");
                }
            }
        }
        public void SetButtonsEnabled(bool enabled)
        {
            CancelButton.Enabled = SaveButton.Enabled = enabled;
        }
        /// <summary>
        /// Focuses the first link, which is Save as long as the links keep the order added in
        /// InitializeComponent.
        /// </summary>
        public void SetFocusToSaveButton()
        {
            ItemLinks[0].Focus();
        }

        /// <summary>
        /// Clicks and shortcuts are ignored while the bar is hidden, the item is not Always
        /// visible, or the form cannot take focus. Enabled is not checked here, and
        /// SetButtonsEnabled relies on the bar manager for that.
        /// </summary>
        private void ActionButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Visible &&
              e.Item.Visibility == BarItemVisibility.Always &&
              BarControl != null &&
              BarControl.Manager != null &&
              BarControl.Manager.Form.CanFocus)
            {
                if (ReferenceEquals(e.Item, SaveButton))
                {
                    if (ButtonClick != null) ButtonClick(SaveButton, ButtonAction.Save);
                }
                else
                {
                    if (ReferenceEquals(e.Item, CancelButton))
                    {
                        if (ButtonClick != null) ButtonClick(CancelButton, ButtonAction.Cancel);
                    }
                }
            }
        }
    }
}
