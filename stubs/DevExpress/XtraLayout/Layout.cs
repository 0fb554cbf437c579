// Stand-in for DevExpress.XtraLayout and DevExpress.XtraDataLayout: a LayoutControl places each
// item's caption label and control inside the item's bounds (or one under another when an item
// has no size), walking the groups from Root.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    public class BaseLayoutItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool TextVisible { get; set; } = true;
        public string CustomizationFormText { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        internal readonly Label Caption = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft };
        public Control Control { get; set; }
        public Size TextSize { get; set; }
        /// <summary>
        /// Stored only: Place uses TextSize whenever its width is above zero and measures the text
        /// otherwise, while in DevExpress this mode decides whether TextSize or the measured text
        /// width is used.
        /// </summary>
        public TextAlignModeItem TextAlignMode { get; set; }
        public int TextToControlDistance { get; set; } = 5;
    }

    public enum TextAlignModeItem { UseParentOptions, AutoSize, CustomSize }

    /// <summary>A place left empty: an item without a control.</summary>
    public class EmptySpaceItem : LayoutControlItem
    {
        public bool AllowHotTrack { get; set; }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
        public AppearanceObject AppearanceGroup { get; } = new AppearanceObject();
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        /// <summary>
        /// Stored only: this stub draws no border or caption for a group, where DevExpress draws
        /// both while GroupBordersVisible is true.
        /// </summary>
        public bool GroupBordersVisible { get; set; } = true;
        public bool AllowDrawBackground { get; set; } = true;
    }

    public class LayoutAppearance
    {
        public AppearanceObject Control { get; } = new AppearanceObject();
        public AppearanceObject ControlDropDown { get; } = new AppearanceObject();
        public AppearanceObject ControlReadOnly { get; } = new AppearanceObject();
        public AppearanceObject DisabledLayoutGroupCaption { get; } = new AppearanceObject();
        public AppearanceObject DisabledLayoutItem { get; } = new AppearanceObject();
    }

    public class OptionsFocus { public bool AllowFocusControlOnLabelClick { get; set; } }

    public class OptionsView
    {
        public bool AllowHotTrack { get; set; }
        public bool HighlightDisabledItem { get; set; }
        public bool HighlightFocusedItem { get; set; }
    }

    public class OptionsCustomizationForm { public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; } }

    public class LayoutControl : Panel, ISupportInitialize
    {
        LayoutControlGroup root = new LayoutControlGroup { Name = "Root" };

        public bool AllowCustomizationMenu { get; set; } = true;
        public OptionsFocus OptionsFocus { get; } = new OptionsFocus();
        public OptionsView OptionsView { get; } = new OptionsView();
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public LayoutAppearance Appearance { get; } = new LayoutAppearance();
        public LayoutControlGroup Root { get { return root; } set { root = value; PerformLayout(); } }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int y = 0;
            // Item bounds are made for the Root's designed size: they are scaled to the control's.
            var scale = Root.Size.IsEmpty ? new SizeF(1, 1) : new SizeF((float)ClientSize.Width / Root.Size.Width, (float)ClientSize.Height / Root.Size.Height);
            Place(Root, Point.Empty, scale, ref y);
        }

        void Place(LayoutControlGroup group, Point origin, SizeF scale, ref int y)
        {
            origin.Offset(group.Location);
            foreach (var item in group.Items)
            {
                if (item is LayoutControlGroup inner) { Place(inner, origin, scale, ref y); continue; }
                var lci = (LayoutControlItem)item;
                if (lci.Control == null) continue;
                var bounds = lci.Size.IsEmpty ? new Rectangle(0, y, ClientSize.Width, lci.Control.Height)
                    : Rectangle.Round(new RectangleF((origin.X + lci.Location.X) * scale.Width, (origin.Y + lci.Location.Y) * scale.Height, lci.Size.Width * scale.Width, lci.Size.Height * scale.Height));
                int textWidth = !lci.TextVisible ? 0 : lci.TextSize.Width > 0 ? (int)(lci.TextSize.Width * scale.Width) : TextRenderer.MeasureText(lci.Text ?? "", Font).Width;
                lci.Caption.Text = lci.Text;
                lci.Caption.Visible = lci.TextVisible;
                if (Root.AppearanceItemCaption.Options.UseForeColor) lci.Caption.ForeColor = Root.AppearanceItemCaption.ForeColor;
                lci.Caption.Bounds = new Rectangle(bounds.X, bounds.Y, textWidth, bounds.Height);
                if (lci.Caption.Parent != this) Controls.Add(lci.Caption);
                if (lci.Control.Parent != this) Controls.Add(lci.Control);
                int gap = textWidth > 0 ? lci.TextToControlDistance : 0;
                lci.Control.Bounds = new Rectangle(bounds.X + textWidth + gap, bounds.Y, Math.Max(0, bounds.Width - textWidth - gap), lci.Control.Height);
                y = Math.Max(y, bounds.Bottom + 4);
            }
        }

        public void BeginInit() { }
        public void EndInit() { PerformLayout(); }
    }
}

namespace DevExpress.XtraDataLayout
{
    public class DataLayoutControl : DevExpress.XtraLayout.LayoutControl
    {
        public object DataSource { get; set; }

        /// <summary>Runs each editor's validation and writes its bound values to the data source;
        /// false when an editor refuses its value.</summary>
        public bool Validate()
        {
            foreach (Control c in Controls)
            {
                if (c is DevExpress.XtraEditors.BaseEdit edit && !edit.DoValidate()) return false;
                foreach (Binding b in c.DataBindings) b.WriteValue();
            }
            return true;
        }
    }
}
