// Stand-in for DevExpress XtraReports (DevExpress.XtraReports.UI: XtraReport, the bands,
// ReportPrintTool; DevExpress.XtraReports.IReport): a plain text renderer. A report prints its
// visible bands in page order (margins, report header, group headers, then for each row of its
// DataSource the detail band and the detail reports over their DataMember of that row, by Level,
// then group footers and the report footer; an empty source prints them once, without values); a band prints its controls from top to bottom, then
// its sub-bands. Print(printer) appends the text to printers/<printer or "default">.txt in the
// current folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Xml;

namespace DevExpress.XtraReports
{
    public interface IReport
    {
        void Print(string printerName = null);
    }
}

namespace DevExpress.XtraReports.UI
{
    public class Band : XRControl
    {
        public List<XRControl> Controls { get; } = new List<XRControl>();
        public List<SubBand> SubBands { get; } = new List<SubBand>();
        internal override IEnumerable<XRControl> Children => Controls.Concat(SubBands);

        internal override IEnumerable<string> Render(object row) => !Visible ? Enumerable.Empty<string>() :
            Controls.OrderBy(c => c.LocationFloat.Y).ThenBy(c => c.LocationFloat.X).SelectMany(c => c.Render(row))
                .Concat(SubBands.SelectMany(b => b.Render(row)));
    }

    public class SubBand : Band { }
    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class ReportHeaderBand : Band { }
    public class ReportFooterBand : Band { }
    public class GroupHeaderBand : Band { }
    public class GroupFooterBand : Band { }

    public enum XRColumnSortOrder { None, Ascending, Descending }

    public class GroupField
    {
        public GroupField(string fieldName, XRColumnSortOrder sortOrder)
        {
            FieldName = fieldName;
            SortOrder = sortOrder;
        }
        public string FieldName { get; }
        public XRColumnSortOrder SortOrder { get; }
    }

    public class DetailBand : Band
    {
        public List<GroupField> SortFields { get; } = new List<GroupField>();
    }

    public class XtraReportBase : Band
    {
        public List<Band> Bands { get; } = new List<Band>();
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        internal override IEnumerable<XRControl> Children => Bands;

        /// <summary>The rows of a data source: a list, a list source (BindingSource, DataTable) or one object.</summary>
        internal static List<object> List(object source) =>
            source is IListSource listSource ? listSource.GetList().Cast<object>().ToList()
            : source is IEnumerable items && !(source is string) ? items.Cast<object>().ToList()
            : source == null ? new List<object>() : new List<object> { source };

        /// <summary>The rows this report prints; a report without a DataSource prints its detail once.</summary>
        internal virtual List<object> Rows(object parentRow)
        {
            var rows = DataSource == null ? new List<object> { null } : List(DataSource);
            return string.IsNullOrEmpty(DataMember) ? rows : rows.SelectMany(r => List(Value(r, DataMember))).ToList();
        }

        internal override IEnumerable<string> Render(object parentRow)
        {
            if (!Visible)
                return Enumerable.Empty<string>();
            var data = Rows(parentRow);
            if (data.Count == 0)
                data.Add(null); // an empty source prints its bands once, without values
            var detail = Bands.OfType<DetailBand>().FirstOrDefault();
            foreach (var field in detail?.SortFields ?? new List<GroupField>())
                if (field.SortOrder != XRColumnSortOrder.None)
                    data = (field.SortOrder == XRColumnSortOrder.Ascending ? data.OrderBy(r => Value(r, field.FieldName)) : data.OrderByDescending(r => Value(r, field.FieldName))).ToList();
            var rows = data.Select(r => new ReportRow { Data = r, Parent = parentRow as ReportRow }).ToList();
            var lines = new List<string>();
            foreach (var band in Bands.OfType<TopMarginBand>().Concat<Band>(Bands.OfType<ReportHeaderBand>()).Concat(Bands.OfType<GroupHeaderBand>()))
                lines.AddRange(band.Render(rows[0]));
            foreach (var row in rows)
            {
                if (detail != null)
                    lines.AddRange(detail.Render(row));
                foreach (var detailReport in Bands.OfType<DetailReportBand>().OrderBy(d => d.Level))
                    lines.AddRange(detailReport.Render(row));
            }
            foreach (var band in Bands.OfType<GroupFooterBand>().Concat<Band>(Bands.OfType<ReportFooterBand>()).Concat(Bands.OfType<BottomMarginBand>()))
                lines.AddRange(band.Render(rows[rows.Count - 1]));
            return lines;
        }
    }

    /// <summary>A detail report prints the rows its DataMember names on the parent report's current row.</summary>
    public class DetailReportBand : XtraReportBase
    {
        public int Level { get; set; }
        internal override List<object> Rows(object parentRow) => List(Value(parentRow ?? List(DataSource).FirstOrDefault(), DataMember));
    }

    public enum ReportUnit { HundredthsOfAnInch, TenthsOfAMillimeter, Pixels }

    /// <summary>Printer, designer and export options of a report: kept, not used.</summary>
    public class ReportOptions
    {
        public bool UsePaperKind { get; set; }
        public bool ShowExportWarnings { get; set; }
        public bool ShowPrintingWarnings { get; set; }
        public string DefaultFileName { get; set; }
        public ReportOptions PrintPreview => this;
    }

    public class XtraReport : XtraReportBase, IReport
    {
        public string DisplayName { get; set; }
        public string Bookmark { get; set; }
        public string Version { get; set; }
        public Margins Margins { get; set; }
        public int PageHeight { get; set; }
        public int PageWidth { get; set; }
        public PaperKind PaperKind { get; set; }
        public string PaperName { get; set; }
        public ReportUnit ReportUnit { get; set; }
        public bool RollPaper { get; set; }
        public bool ShowPrintMarginsWarning { get; set; }
        public float SnapGridSize { get; set; }
        public List<XRControlStyle> StyleSheet { get; } = new List<XRControlStyle>();
        public ReportOptions DefaultPrinterSettingsUsing { get; } = new ReportOptions();
        public ReportOptions DesignerOptions { get; } = new ReportOptions();
        public ReportOptions ExportOptions { get; } = new ReportOptions();

        /// <summary>The report as plain text lines.</summary>
        public IEnumerable<string> Render() => Render(null);

        /// <summary>Appends the report's text and an empty line to printers/&lt;printer or "default"&gt;.txt.</summary>
        public void Print(string printerName = null)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Environment.CurrentDirectory, "printers")).FullName;
            var file = string.IsNullOrWhiteSpace(printerName) ? "default" : string.Join("_", printerName.Split(Path.GetInvalidFileNameChars()));
            File.AppendAllLines(Path.Combine(folder, file + ".txt"), Render().Concat(new[] { "" }));
        }

        /// <summary>
        /// Reads a layout file: XML whose root element's ControlType attribute names the report
        /// class ("Namespace.Class, Assembly", made with its parameterless constructor); every
        /// element with a Name attribute sets the other attributes as properties of the control
        /// of that name (for example &lt;Item Name="label_Title" Text="KITCHEN" Visible="false"/&gt;).
        /// </summary>
        public static XtraReport FromFile(string path, bool loadState)
        {
            var layout = new XmlDocument();
            layout.Load(path);
            var report = (XtraReport)Activator.CreateInstance(Type.GetType(layout.DocumentElement.GetAttribute("ControlType"), true));
            var controls = new List<XRControl> { report };
            for (int i = 0; i < controls.Count; i++)
                controls.AddRange(controls[i].Children);
            foreach (XmlElement element in layout.SelectNodes("//*[@Name]"))
            {
                var control = controls.First(c => c.Name == element.GetAttribute("Name"));
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    var property = TypeDescriptor.GetProperties(control)[attribute.Name];
                    if (attribute.Name != "Name" && property != null && !property.IsReadOnly)
                        property.SetValue(control, property.Converter.ConvertFromInvariantString(attribute.Value));
                }
            }
            return report;
        }
    }

    /// <summary>Prints a report: Print() to the default printer, Print(name) to the named one.</summary>
    public class ReportPrintTool
    {
        private readonly IReport _report;
        public ReportPrintTool(IReport report) { _report = report; }
        public void Print(string printerName = null) => _report.Print(printerName);
    }
}
