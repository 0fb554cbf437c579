// Stand-in for DevExpress.XtraBars: a BarManager docks one ToolStrip (BarControl) per bar on its
// form; bar items become ToolStrip items and raise ItemClick when clicked.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }

    public class BarShortcut
    {
        public BarShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    public class BarItem : Component
    {
        internal readonly List<BarItemLink> Links = new List<BarItemLink>();
        BarItemVisibility visibility;
        bool enabled = true;
        string caption;
        int width;
        BarItemLinkAlignment alignment;

        public event ItemClickEventHandler ItemClick;
        public string Name { get; set; }
        public int Id { get; set; }
        public string Hint { get; set; }
        /// <summary>
        /// Glyph is read only when the ToolStrip button is made. Later changes are not shown,
        /// unlike DevExpress, which redraws the item's links.
        /// </summary>
        public Image Glyph { get; set; }
        public Image LargeGlyph { get; set; }
        /// <summary>
        /// The shortcut is only stored, so pressing its keys does not click the item here, unlike
        /// in DevExpress.
        /// </summary>
        public BarShortcut ItemShortcut { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public int Width { get { return width; } set { width = value; Update(); } }
        public string Caption { get { return caption; } set { caption = value; Update(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Update(); } }
        public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; Update(); } }
        public BarItemLinkAlignment Alignment { get { return alignment; } set { alignment = value; Update(); } }

        protected void Update() { foreach (var l in Links) l.Update(); }

        public void PerformClick() { ItemClick?.Invoke(this, new ItemClickEventArgs(this, Links.FirstOrDefault())); }
    }

    public class BarButtonItem : BarItem { }

    public class BarEditItem : BarItem
    {
        object editValue;
        public RepositoryItem Edit { get; set; }
        public bool AutoFillWidth { get; set; }
        public object EditValue { get { return editValue; } set { editValue = value; Update(); } }
    }

    /// <summary>One shown place of an item on a bar: the ToolStrip items that show it.</summary>
    public class BarItemLink
    {
        internal BarItemLink(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public BarItem Item { get; }
        public bool BeginGroup { get; }
        internal ToolStripItem[] Shown = new ToolStripItem[0];

        internal ToolStripItem[] Create()
        {
            if (Item is BarEditItem edit)
            {
                var box = new BarEditBox { Name = Item.Name };
                box.Leave += (s, e) => PostEditor();
                if (edit.Edit != null) box.KeyDown += (s, e) => edit.Edit.RaiseKeyDown(box.TextBox, e);
                var buttons = (edit.Edit as RepositoryItemButtonEdit)?.Buttons.Select(b => (ToolStripItem)new ToolStripButton(b.Caption, b.Image, (s, e) =>
                    { if (box.Owner is BarControl bc) bc.Manager.ActiveEditItemLink = this; ((RepositoryItemButtonEdit)edit.Edit).RaiseButtonClick(box.TextBox, new ButtonPressedEventArgs(b)); }) { ToolTipText = b.Kind.ToString() });
                Shown = new ToolStripItem[] { box }.Concat(buttons ?? new ToolStripItem[0]).ToArray();
                box.GotFocus += (s, e) => { if (box.Owner is BarControl bc) bc.Manager.ActiveEditItemLink = this; };
            }
            else
                Shown = new ToolStripItem[] { new ToolStripButton(Item.Caption, Item.Glyph, (s, e) => Item.PerformClick()) { Name = Item.Name } };
            Update();
            return Shown;
        }

        internal void Update()
        {
            foreach (var t in Shown)
            {
                // Only Always shows the item here. In DevExpress, OnlyInRuntime items are also
                // visible at run time.
                t.Visible = Item.Visibility == BarItemVisibility.Always;
                t.Enabled = Item.Enabled;
                t.Alignment = Item.Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
                t.ToolTipText = Item.Hint;
                if (t is ToolStripTextBox box) { box.Text = Convert.ToString((Item as BarEditItem).EditValue); if (Item.Width > 0) box.TextBox.Width = Item.Width; }
                else if (t is ToolStripButton && Item is BarButtonItem) t.Text = Item.Caption;
            }
        }

        /// <summary>Moves the text typed into the editor into the item's EditValue.</summary>
        public void PostEditor()
        {
            if (Item is BarEditItem edit && Shown.FirstOrDefault() is ToolStripTextBox box) edit.EditValue = box.Text;
        }

        public void Focus() { Shown.FirstOrDefault()?.Select(); }
    }

    /// <summary>Mono lays a ToolStripTextBox out 0 px wide: this one asks for its text box's width.</summary>
    class BarEditBox : ToolStripTextBox
    {
        public override Size GetPreferredSize(Size constrainingSize) { return new Size(TextBox.Width, base.GetPreferredSize(constrainingSize).Height); }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; Link = new BarItemLink(item, beginGroup); Item.Links.Add(Link); }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
        public bool Visible { get; set; } = true;
    }

    public class LinksInfo : List<LinkPersistInfo> { }

    public class OptionsBar
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class Bar : Component
    {
        public Bar() { }
        public Bar(BarManager manager) { manager.Bars.Add(this); }

        public BarManager Manager { get; internal set; }
        public string BarName { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public bool Visible { get; set; } = true;
        public OptionsBar OptionsBar { get; } = new OptionsBar();
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public List<BarItemLink> ItemLinks => LinksPersistInfo.Select(i => i.Link).ToList();
        public BarControl BarControl { get; private set; }

        /// <summary>Builds the ToolStrip of this bar from LinksPersistInfo.</summary>
        internal BarControl CreateBarControl()
        {
            // Any dock style but Bottom docks at the top here, Left and Right included. DevExpress
            // docks Left and Right bars on those edges.
            BarControl = new BarControl(Manager) { Dock = DockStyle == BarDockStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom : System.Windows.Forms.DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            foreach (var info in LinksPersistInfo.Where(i => i.Visible))
            {
                if (info.Link.BeginGroup && BarControl.Items.Count > 0) BarControl.Items.Add(new ToolStripSeparator());
                BarControl.Items.AddRange(info.Link.Create());
            }
            OnBarChanged();
            return BarControl;
        }

        protected virtual void OnBarChanged() { }
    }

    public class BarControl : ToolStrip
    {
        public BarControl(BarManager manager) { Manager = manager; }
        public BarManager Manager { get; }
    }

    /// <summary>The strip along one edge of the form that holds the bars docked there.</summary>
    public class BarDockControl : Panel
    {
        public BarDockControl(BarManager manager) { Manager = manager; AutoSize = true; }
        public BarManager Manager { get; }
    }

    /// <summary>The bars of a manager: a bar added to them takes the manager.</summary>
    public class Bars : System.Collections.ObjectModel.Collection<Bar>
    {
        readonly BarManager manager;
        internal Bars(BarManager manager) { this.manager = manager; }
        protected override void InsertItem(int index, Bar item) { item.Manager = manager; base.InsertItem(index, item); }
    }

    public class BarManager : Component, ISupportInitialize
    {
        Control form;
        public BarManager() { Bars = new Bars(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }

        public Bars Bars { get; }
        public Bar MainMenu { get; set; }
        public bool AllowShowToolbarsPopup { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowCustomization { get; set; } = true;
        public BarItemLink ActiveEditItemLink { get; internal set; }

        /// <summary>The control the bars dock on; OnLoaded runs when its handle is made.</summary>
        public Control Form
        {
            get { return form; }
            set
            {
                form = value;
                if (form.IsHandleCreated) OnLoaded(); else form.HandleCreated += FormHandleCreated;
            }
        }

        void FormHandleCreated(object sender, EventArgs e)
        {
            form.HandleCreated -= FormHandleCreated;
            OnLoaded();
        }

        /// <summary>Docks the bars: one BarDockControl added last to the form, one ToolStrip per bar.</summary>
        protected virtual void OnLoaded()
        {
            // Bars fall into at most two groups, bottom and everything else, with one dock panel
            // for each group.
            foreach (var group in Bars.GroupBy(b => b.DockStyle == BarDockStyle.Bottom))
            {
                var dock = new BarDockControl(this) { Dock = group.Key ? DockStyle.Bottom : DockStyle.Top };
                foreach (var bar in group) dock.Controls.Add(bar.CreateBarControl());
                form.Controls.Add(dock);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
