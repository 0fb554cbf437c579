// Stand-in for DevExpress.Utils (appearance, shortcuts, image collections), DevExpress.Data and
// DevExpress.Images: plain .NET types holding what the callers set.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum HorzAlignment { Default, Near, Center, Far }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";

        public string Format(object value)
        {
            if (value == null || value == DBNull.Value) return "";
            return value is IFormattable f && !string.IsNullOrEmpty(FormatString) ? f.ToString(FormatString, null) : value.ToString();
        }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseImage { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions { public HorzAlignment HAlignment { get; set; } }

    public class AppearanceObject
    {
        public event EventHandler Changed;
        Color backColor, foreColor;
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Color BackColor { get { return backColor; } set { backColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
    }

    public class SerializableAppearanceObject : AppearanceObject { }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    /// <summary>An image strip read from a stream; ImageCollection cuts it into ImageSize pieces.</summary>
    public class ImageCollectionStreamer
    {
        public ImageCollectionStreamer(Stream stream)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            Strip = new Bitmap(copy);
        }
        public Image Strip { get; }
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection(IContainer container) { container?.Add(this); }

        public Size ImageSize { get; set; } = new Size(16, 16);
        public ImageList.ImageCollection Images => list.Images;
        readonly ImageList list = new ImageList();

        public ImageCollectionStreamer ImageStream
        {
            set
            {
                list.ImageSize = ImageSize;
                if (value == null) return;
                for (int x = 0; x + ImageSize.Width <= value.Strip.Width; x += ImageSize.Width)
                    list.Images.Add(((Bitmap)value.Strip).Clone(new Rectangle(new Point(x, 0), ImageSize), value.Strip.PixelFormat));
            }
        }

        public void InsertGalleryImage(string name, string galleryName, Image image, int index) { InsertImage(image, name, null, index); }

        /// <summary>ImageList cannot insert in the middle: images are added in index order.</summary>
        public void InsertImage(Image image, string name, Type resourceType, int index)
        {
            // An index inside the list replaces the image there and drops the name, while an index
            // at or past the end appends. DevExpress inserts at the index and shifts the rest.
            if (index < list.Images.Count) list.Images[index] = image; else list.Images.Add(name, image);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption) { Caption = caption; }
        public event EventHandler Click;
        public string Caption { get; set; }
        public object Tag { get; set; }
        public void PerformClick() { Click?.Invoke(this, EventArgs.Empty); }
    }
}

namespace DevExpress.Utils.Drawing
{
    public class BorderPainter { }
    public class EmptyBorderPainter : BorderPainter { }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.Images
{
    /// <summary>The vendor's image gallery is not here: every image is a blank 16x16 placeholder.</summary>
    public class ImageResourceCache
    {
        public static ImageResourceCache Default { get; } = new ImageResourceCache();
        public Image GetImage(string name) { return new Bitmap(16, 16); }
    }
}
