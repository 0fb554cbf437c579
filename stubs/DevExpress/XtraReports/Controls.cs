// Stand-in for the DevExpress report controls (DevExpress.XtraReports.UI: XRControl, XRLabel,
// XRTable, XRLine, XRPictureBox, XRBarCode, XRRichText, ...). Each control turns into lines of plain
// text: its Text, or the value of its "Text" expression binding ("[Client].[Name]") on the current
// data row, formatted by TextFormatString. Position, size, fonts and styles are kept, not drawn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.BarCode;

namespace DevExpress.XtraReports.UI
{
    public class ExpressionBinding
    {
        public ExpressionBinding(string eventName, string propertyName, string expression)
        {
            EventName = eventName;
            PropertyName = propertyName;
            Expression = expression;
        }
        public string EventName { get; }
        public string PropertyName { get; }
        public string Expression { get; }
    }

    public class StylePriority
    {
        public bool UseTextAlignment { get; set; } = true;
        public bool UsePadding { get; set; } = true;
        public bool UseFont { get; set; } = true;
        public bool UseForeColor { get; set; } = true;
        public bool UseBorders { get; set; } = true;
        public bool UseBorderDashStyle { get; set; } = true;
        public bool UseBorderWidth { get; set; } = true;
    }

    public class XRControlStyle
    {
        public string Name { get; set; }
        public Font Font { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
    }

    public class XRControl : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string TextFormatString { get; set; }
        public bool Visible { get; set; } = true;
        public List<ExpressionBinding> ExpressionBindings { get; } = new List<ExpressionBinding>();
        public float Dpi { get; set; }
        public float HeightF { get; set; }
        public PointFloat LocationFloat { get; set; }
        public SizeF SizeF { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public Font Font { get; set; }
        public bool Multiline { get; set; }
        public bool CanShrink { get; set; }
        public bool AutoWidth { get; set; }
        public double Weight { get; set; }
        public string StyleName { get; set; }
        public StylePriority StylePriority { get; } = new StylePriority();
        public BorderDashStyle BorderDashStyle { get; set; }
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>The controls inside this one (for a layout file that names them).</summary>
        internal virtual IEnumerable<XRControl> Children => Enumerable.Empty<XRControl>();

        /// <summary>The text this control prints for a data row.</summary>
        internal string TextFor(object row)
        {
            var binding = ExpressionBindings.LastOrDefault(b => b.PropertyName == "Text");
            if (binding == null)
                return Text;
            var value = Value(row, binding.Expression);
            if (value == null)
                return "";
            return string.IsNullOrEmpty(TextFormatString) ? Convert.ToString(value) : string.Format(TextFormatString, value);
        }

        /// <summary>The lines this control prints for a data row; hidden or empty controls print none.</summary>
        internal virtual IEnumerable<string> Render(object row)
        {
            var text = Visible ? TextFor(row) : null;
            return string.IsNullOrEmpty(text) ? Enumerable.Empty<string>() : text.Replace("\r\n", "\n").Split('\n');
        }

        /// <summary>
        /// Reads a field path ("[Client].[Name]", "Client.Name" or "Items") from a row; a field the
        /// row of a detail report lacks is read from its parent rows. Null where a link is missing.
        /// </summary>
        internal static object Value(object row, string path)
        {
            var names = Regex.Matches(path, @"\[([^\]]+)\]").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            if (names.Length == 0)
                names = path.Split('.');
            var context = row as ReportRow;
            while (context?.Parent != null && context.Data?.GetType().GetProperty(names[0]) == null)
                context = context.Parent;
            var value = context != null ? context.Data : row;
            foreach (var name in names)
                value = value?.GetType().GetProperty(name)?.GetValue(value);
            return value;
        }
    }

    /// <summary>A data row of a report, with the row of the report above it.</summary>
    internal class ReportRow
    {
        public object Data;
        public ReportRow Parent;
    }

    public class XRLabel : XRControl { }

    public class XRTableCell : XRLabel { }

    public class XRTableRow : XRControl
    {
        public List<XRTableCell> Cells { get; } = new List<XRTableCell>();
        internal override IEnumerable<XRControl> Children => Cells;

        /// <summary>A row prints its visible cells on one line.</summary>
        internal override IEnumerable<string> Render(object row)
        {
            var text = string.Join(" ", Cells.Where(c => c.Visible).Select(c => c.TextFor(row)).Where(t => !string.IsNullOrEmpty(t)));
            return Visible && text.Length > 0 ? new[] { text } : Enumerable.Empty<string>();
        }
    }

    public class XRTable : XRControl
    {
        public List<XRTableRow> Rows { get; } = new List<XRTableRow>();
        internal override IEnumerable<XRControl> Children => Rows;
        internal override IEnumerable<string> Render(object row) => Visible ? Rows.SelectMany(r => r.Render(row)) : Enumerable.Empty<string>();
    }

    public class XRLine : XRControl
    {
        public System.Drawing.Drawing2D.DashStyle LineStyle { get; set; }
        internal override IEnumerable<string> Render(object row) => Visible ? new[] { new string('-', 32) } : Enumerable.Empty<string>();
    }

    public class XRPictureBox : XRControl
    {
        public Image Image { get; set; }
        public ImageAlignment ImageAlignment { get; set; }
        public ImageSizeMode Sizing { get; set; }
        internal override IEnumerable<string> Render(object row) =>
            Visible && Image != null ? new[] { $"[image {Image.Width}x{Image.Height}]" } : Enumerable.Empty<string>();
    }

    public class XRBarCode : XRControl
    {
        public bool AutoModule { get; set; }
        public float Module { get; set; }
        public bool ShowText { get; set; }
        public QRCodeGenerator Symbology { get; set; }
        internal override IEnumerable<string> Render(object row) => base.Render(row).Select(t => $"[QR: {t}]");
    }

    /// <summary>Rich text printed as its plain text: set as lines, RTF (read by a RichTextBox) or HTML (tags dropped).</summary>
    public class XRRichText : XRControl
    {
        public string[] Lines { set => Text = string.Join(Environment.NewLine, value); }
        public string Html { set => Text = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(value, @"<br\s*/?>|</p>", "\n", RegexOptions.IgnoreCase), "<[^>]*>", "")); }
        public string Rtf
        {
            set
            {
                using (var box = new System.Windows.Forms.RichTextBox { Rtf = value })
                    Text = box.Text;
            }
        }
        public string SerializableRtfString { set { if (!string.IsNullOrEmpty(value)) Rtf = value; } }
    }
}
