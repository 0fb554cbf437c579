// Stand-in for DevExpress.XtraEditors: editors are plain WinForms controls holding EditValue
// (TextEdit and its kin on a TextBox, CheckEdit on a CheckBox, ComboBoxEdit on a ComboBox, PictureEdit on
// a PictureBox), buttons, forms and message boxes.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight }

    public class XtraForm : Form { }
    /// <summary>The text box inside a TextEdit.</summary>
    public class TextBoxMaskBox : TextBox
    {
        public TextBoxMaskBox(BaseEdit owner) { OwnerEdit = owner; BorderStyle = BorderStyle.FixedSingle; }
        public BaseEdit OwnerEdit { get; }
    }

    public class XtraUserControl : UserControl { }

    public static class XtraMessageBox
    {
        /// <summary>
        /// DevExpress draws XtraMessageBox as its own skinned dialog, but this stub shows the
        /// standard WinForms MessageBox with the same text, caption, buttons and icon.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }
        public object StyleController { get; set; }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        protected override void OnCreateControl()
        {
            if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
            base.OnCreateControl();
        }
    }

    /// <summary>Base of the editors: holds EditValue; OnLoaded runs once the control is created.</summary>
    public class BaseEdit : Control
    {
        object editValue;
        public event EventHandler EditValueChanged;

        public BaseEdit()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            DataBindings.CollectionChanged += (s, e) => ParseNulls();
        }
        public object StyleController { get; set; }

        public virtual object EditValue
        {
            get { return editValue; }
            set { editValue = value; OnEditValueChanged(); }
        }

        /// <summary>The value the editor had when it took the focus.</summary>
        public object OldEditValue { get; private set; }

        protected virtual void OnEditValueChanged() { EditValueChanged?.Invoke(this, EventArgs.Empty); }

        protected override void OnEnter(EventArgs e) { OldEditValue = EditValue; base.OnEnter(e); }

        protected override void OnCreateControl() { base.OnCreateControl(); OnLoaded(); }

        /// <summary>Mono's Binding writes an empty value back as DBNull, which a string or nullable property
        /// refuses: it is written as null, as .NET does, for bindings added before or after the editor is placed.</summary>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            ParseNulls();
            base.OnBindingContextChanged(e);
        }

        void ParseNulls()
        {
            foreach (Binding b in DataBindings)
            {
                b.Parse -= ParseNull;
                b.Parse += ParseNull;
            }
        }

        static void ParseNull(object sender, ConvertEventArgs e)
        {
            if (e.Value is DBNull && (!e.DesiredType.IsValueType || Nullable.GetUnderlyingType(e.DesiredType) != null)) e.Value = null;
        }

        protected virtual void OnLoaded() { }

        /// <summary>Runs the Validating and Validated events; false when a handler cancels.</summary>
        public bool DoValidate()
        {
            var e = new CancelEventArgs();
            OnValidating(e);
            if (!e.Cancel) OnValidated(EventArgs.Empty);
            return !e.Cancel;
        }
    }

    public class TextEdit : BaseEdit
    {
        protected readonly TextBoxMaskBox Box;
        bool fromBox;

        public TextEdit() : this(new RepositoryItemTextEdit()) { }

        protected TextEdit(RepositoryItemTextEdit properties)
        {
            Properties = properties;
            Box = new TextBoxMaskBox(this) { Dock = DockStyle.Fill };
            Box.TextChanged += (s, e) => { fromBox = true; try { EditValue = ParseText(Box.Text); } finally { fromBox = false; } };
            Box.KeyDown += (s, e) => OnKeyDown(e);
            Controls.Add(Box);
            Size = new Size(100, 20);
        }

        public RepositoryItemTextEdit Properties { get; }

        public override string Text { get { return Box.Text; } set { Box.Text = value; } }

        protected virtual object ParseText(string text) { return text; }
        protected virtual string FormatValue(object value) { return Convert.ToString(value); }

        protected override void OnEditValueChanged()
        {
            if (!fromBox) Box.Text = FormatValue(EditValue);
            base.OnEditValueChanged();
        }

        protected override void OnLoaded()
        {
            // Properties are copied to the box only once, when the control is created, so later
            // changes to MaxLength, CharacterCasing or ReadOnly do not reach it, while DevExpress
            // applies them at once. A MaxLength of 0 here becomes the TextBox limit of 32767
            // characters, where DevExpress reads 0 as no limit.
            Box.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            Box.CharacterCasing = Properties.CharacterCasing;
            Box.ReadOnly = Properties.ReadOnly;
            base.OnLoaded();
        }
    }

    /// <summary>A TextEdit with its Properties.Buttons as buttons on the right that raise ButtonClick.</summary>
    public class ButtonEdit : TextEdit
    {
        public ButtonEdit() : this(new RepositoryItemButtonEdit()) { }
        protected ButtonEdit(RepositoryItemButtonEdit properties) : base(properties) { }

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        protected override void OnLoaded()
        {
            // The buttons are built once, at creation, so buttons added to or changed in
            // Properties.Buttons afterwards do not appear, while DevExpress updates them.
            foreach (var b in Properties.Buttons.Where(b => b.Visible))
            {
                var button = new Button { Dock = DockStyle.Right, Width = 20, Text = b.Image == null ? b.Caption : "", Image = b.Image };
                button.Click += (s, e) => Properties.RaiseButtonClick(this, new ButtonPressedEventArgs(b));
                Controls.Add(button);
            }
            base.OnLoaded();
        }
    }

    /// <summary>A date typed as text; EditValue is the DateTime, null when the text is no date or
    /// below Properties.MinValue.</summary>
    public class DateEdit : ButtonEdit
    {
        /// <summary>
        /// DevExpress opens a calendar from a dropdown button, but this stub only parses typed text
        /// and adds no button unless Properties.Buttons holds one.
        /// </summary>
        public DateEdit() : base(new RepositoryItemDateEdit()) { }

        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;

        public DateTime DateTime
        {
            get { return EditValue is DateTime d ? d : DateTime.MinValue; }
            set { EditValue = value; }
        }

        protected override object ParseText(string text)
        {
            DateTime d;
            return DateTime.TryParse(text, out d) && d >= Properties.MinValue ? (object)d : null;
        }

        protected override string FormatValue(object value) { return value is DateTime d ? d.ToString("d") : ""; }
    }

    public class LookUpEdit : ButtonEdit
    {
        /// <summary>
        /// ItemIndex is only stored here and neither selects a row nor changes EditValue, while in
        /// DevExpress setting it selects that row of the lookup list and sets EditValue from it.
        /// </summary>
        public int ItemIndex { get; set; } = -1;
    }

    public class SpinEdit : ButtonEdit
    {
        /// <summary>
        /// The stub has no spin buttons, and the value changes only through typed text or
        /// EditValue, unlike DevExpress, which steps it with up and down buttons.
        /// </summary>
        public decimal Value
        {
            get { return EditValue == null || EditValue == DBNull.Value || "".Equals(EditValue) ? 0m : Convert.ToDecimal(EditValue); }
            set { EditValue = value; }
        }
    }

    public class SimpleButton : Button
    {
        public object StyleController { get; set; }
    }

    /// <summary>A CheckBox captioned Properties.Caption; EditValue is its bool.</summary>
    public class CheckEdit : BaseEdit
    {
        readonly CheckBox box = new CheckBox { Dock = DockStyle.Fill };
        public CheckEdit()
        {
            Controls.Add(box);
            box.CheckedChanged += (s, e) => { if (!Equals(EditValue, box.Checked)) EditValue = box.Checked; };
        }
        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();

        protected override void OnEditValueChanged()
        {
            box.Checked = EditValue is bool b && b;
            base.OnEditValueChanged();
        }

        protected override void OnLoaded()
        {
            box.Text = Properties.Caption;
            box.Enabled = !Properties.ReadOnly;
            base.OnLoaded();
        }
    }

    /// <summary>A ComboBox offering Properties.Items; EditValue is the chosen or typed text.</summary>
    public class ComboBoxEdit : BaseEdit
    {
        readonly ComboBox box = new ComboBox { Dock = DockStyle.Fill };
        bool fromBox;
        public ComboBoxEdit()
        {
            Controls.Add(box);
            box.TextChanged += (s, e) => { fromBox = true; try { EditValue = box.Text; } finally { fromBox = false; } };
            Size = new Size(100, 20);
        }
        public RepositoryItemComboBox Properties { get; } = new RepositoryItemComboBox();
        public override string Text { get { return box.Text; } set { box.Text = value; } }

        protected override void OnEditValueChanged()
        {
            if (!fromBox) box.Text = Convert.ToString(EditValue);
            base.OnEditValueChanged();
        }

        protected override void OnLoaded()
        {
            // The items are copied once, at creation, so items added to Properties.Items
            // afterwards never show in the list, while DevExpress shows the current items.
            box.Items.AddRange(Properties.Items.ToArray());
            box.Enabled = !Properties.ReadOnly;
            base.OnLoaded();
        }
    }

    public class PictureEdit : BaseEdit
    {
        readonly PictureBox picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.CenterImage };
        public PictureEdit() { Controls.Add(picture); }
        public RepositoryItemPictureEdit Properties { get; } = new RepositoryItemPictureEdit();

        protected override void OnEditValueChanged()
        {
            picture.Image = EditValue as Image;
            base.OnEditValueChanged();
        }

        protected override void OnLoaded()
        {
            if (Properties.Appearance.Options.UseBackColor) picture.BackColor = BackColor = Properties.Appearance.BackColor;
            base.OnLoaded();
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Ellipsis, Delete, OK, Close, Right, Left, Up, Down, Combo, Glyph, Plus, Minus }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip,
            object tag, object superTip, bool enableImageTransparency)
        {
            // This constructor keeps only the kind, caption, visibility, image and tag. It ignores
            // the width, enabled state, left placement, shortcut, appearance, tooltip and the
            // other arguments, which DevExpress applies to the button.
            Kind = kind; Caption = caption; Visible = visible; Image = image; Tag = tag;
        }

        public EditorButton(ButtonPredefines kind) { Kind = kind; Visible = true; }

        public ButtonPredefines Kind { get; }
        public string Caption { get; }
        public bool Visible { get; }
        public Image Image { get; }
        public object Tag { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public string Description { get; }
        public object Value { get; }
        public int ImageIndex { get; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of an editor, shared by the editor and by grid and bar items.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public event KeyEventHandler KeyDown;
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public bool ReadOnly { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get; set; }
        internal void RaiseKeyDown(object sender, KeyEventArgs e) { KeyDown?.Invoke(sender, e); }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public int MaxLength { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public string NullValuePrompt { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public event ButtonPressedEventHandler ButtonClick;
        public System.Collections.Generic.List<EditorButton> Buttons { get; } = new System.Collections.Generic.List<EditorButton>();
        internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e) { ButtonClick?.Invoke(sender, e); }
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public DateTime MinValue { get; set; }
    }

    public class RepositoryItemPictureEdit : RepositoryItem { }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public string Caption { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public System.Collections.Generic.List<object> Items { get; } = new System.Collections.Generic.List<object>();
    }

    public class RepositoryItemImageComboBox : RepositoryItem
    {
        public System.Collections.Generic.List<ImageComboBoxItem> Items { get; } = new System.Collections.Generic.List<ImageComboBoxItem>();
        public HorzAlignment GlyphAlignment { get; set; }
        public object SmallImages { get; set; }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>Layout figures of a button editor: the content area and the text box inside it.</summary>
    public class ButtonEditViewInfo
    {
        public ButtonEditViewInfo(RepositoryItem item) { Item = item; }
        public RepositoryItem Item { get; }
        protected Rectangle fMaskBoxRect;
        public Rectangle ContentRect { get; private set; }
        public DevExpress.Utils.Drawing.BorderPainter BorderPainter { get; set; } = new DevExpress.Utils.Drawing.BorderPainter();
        protected virtual void CalcContentRect(Rectangle bounds) { ContentRect = bounds; }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>An ErrorProvider that knows which controls it marked.</summary>
    public class DXErrorProvider : ErrorProvider
    {
        readonly System.Collections.Generic.HashSet<Control> marked = new System.Collections.Generic.HashSet<Control>();
        public bool HasErrors => marked.Count > 0;

        public new void SetError(Control control, string text)
        {
            base.SetError(control, text);
            if (string.IsNullOrEmpty(text)) marked.Remove(control); else marked.Add(control);
        }

        public void ClearErrors()
        {
            foreach (var c in marked) base.SetError(c, "");
            marked.Clear();
        }
    }
}

namespace DevExpress.XtraRichEdit
{
    public class RichEditControl : RichTextBox { }
}
