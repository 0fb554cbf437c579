/*
 * Factory helpers that the report classes combine in their InitializeComponent. Label and Table
 * place a control at a vertical offset in the report's units, with x always 0. Row and Cell build
 * tables, and Line draws a dashed separator.
 */
using DevExpress.Utils;
using DevExpress.XtraReports.UI;

namespace Evlalix.Cafe.Report
{
    /// <summary>
    /// The plain controls the tickets are made of: a fixed text or a value bound to the data
    /// source ("[Food]", "[Client].[Name]") and formatted, placed at a height.
    /// </summary>
    internal static class ReportControls
    {
        /// <summary>
        /// Sets the fixed text and the format, then adds a BeforePrint binding on Text only when an
        /// expression is given. The bound value then replaces the fixed text, formatted by
        /// TextFormatString: a Quantity of 2 with "x {0:#,0.####}" prints "x 2".
        /// </summary>
        public static T Bind<T>(T control, string text, string expression, string format) where T : XRControl
        {
            control.Text = text;
            control.TextFormatString = format;
            if (expression != null)
                control.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", expression));
            return control;
        }

        public static XRLabel Label(float y, string text, string expression = null, string format = null)
        {
            var label = Bind(new XRLabel(), text, expression, format);
            label.LocationFloat = new PointFloat(0F, y);
            return label;
        }

        public static XRTableCell Cell(string text, string expression = null, string format = null) => Bind(new XRTableCell(), text, expression, format);

        public static XRTableRow Row(params XRTableCell[] cells)
        {
            var row = new XRTableRow();
            row.Cells.AddRange(cells);
            return row;
        }

        /// <summary>
        /// Rows are added in the order given, so they stack top to bottom as listed.
        /// </summary>
        public static XRTable Table(float y, params XRTableRow[] rows)
        {
            var table = new XRTable { LocationFloat = new PointFloat(0F, y) };
            table.Rows.AddRange(rows);
            return table;
        }

        public static XRLine Line(float y) => new XRLine { LocationFloat = new PointFloat(0F, y), LineStyle = System.Drawing.Drawing2D.DashStyle.Dash };
    }
}
