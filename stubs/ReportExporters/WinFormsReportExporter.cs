// Stand-in for the ReportExporters library (ReportExporters.WinForms.WinFormsReportExporter):
// lays the adapter's rows out as report pages drawn with System.Drawing, and writes them as a
// BMP image, as PDF pages through PDFsharp, or as SpreadsheetML text. Own code, written from
// TableForm's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using Unit = System.Web.UI.WebControls.Unit;
using UnitType = System.Web.UI.WebControls.UnitType;
using System.Xml;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using ReportExporters.Common;
using ReportExporters.Common.Adapters;

namespace ReportExporters.WinForms
{
    /// <summary>
    /// Every page has a header line with the column names and then one line a row: image columns
    /// show the image scaled into the cell, other columns the value as text. Rows that do not
    /// fit below the header go on further pages. Lengths are pixels at 96 dpi.
    /// </summary>
    public class WinFormsReportExporter : IReportExporter
    {
        #region Fields
        private const int HeaderHeight = 28;
        private const int RowHeight = 120;
        private const int ImageColumnWidth = 160;
        private const int Padding = 4;

        private readonly IReportDataAdapter _adapter;
        #endregion

        public WinFormsReportExporter(IReportDataAdapter adapter)
        {
            _adapter = adapter;
        }

        #region IReportExporter

        /// <summary>
        /// One PDF page a report page, each page drawn as a bitmap at twice the pixel size and
        /// placed over the whole page (page size in points = pixels * 72 / 96).
        /// </summary>
        public MemoryStream ExportToPdf(string deviceInfo)
        {
            PageSetup setup = new PageSetup(deviceInfo);
            PdfDocument document = new PdfDocument();
            foreach (Bitmap page in this.DrawPages(setup, 2))
            {
                MemoryStream png = new MemoryStream();
                page.Save(png, ImageFormat.Png);
                page.Dispose();
                png.Position = 0;

                PdfPage pdfPage = document.AddPage();
                pdfPage.Width = XUnit.FromPoint(setup.Width * 0.75);
                pdfPage.Height = XUnit.FromPoint(setup.Height * 0.75);
                using (XGraphics gfx = XGraphics.FromPdfPage(pdfPage))
                {
                    gfx.DrawImage(XImage.FromStream(png), 0, 0, pdfPage.Width.Point, pdfPage.Height.Point);
                }
            }
            MemoryStream ms = new MemoryStream();
            document.Save(ms, false);
            return ms;
        }

        /// <summary>
        /// The pages stacked top to bottom in one BMP image.
        /// </summary>
        public MemoryStream ExportToImage(string deviceInfo)
        {
            PageSetup setup = new PageSetup(deviceInfo);
            List<Bitmap> pages = this.DrawPages(setup, 1);
            MemoryStream ms = new MemoryStream();
            using (Bitmap all = new Bitmap(setup.Width, setup.Height * pages.Count, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(all))
                {
                    for (int i = 0; i < pages.Count; i++)
                    {
                        g.DrawImageUnscaled(pages[i], 0, i * setup.Height);
                        pages[i].Dispose();
                    }
                }
                all.Save(ms, ImageFormat.Bmp);
            }
            return ms;
        }

        /// <summary>
        /// The rows as an Excel 2003 XML (SpreadsheetML) workbook; image cells are left empty.
        /// </summary>
        public MemoryStream ExportToXls(string deviceInfo)
        {
            const string ss = "urn:schemas-microsoft-com:office:spreadsheet";
            MemoryStream ms = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            using (XmlWriter w = XmlWriter.Create(ms, settings))
            {
                w.WriteStartDocument();
                w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                w.WriteStartElement("Workbook", ss);
                w.WriteAttributeString("xmlns", "ss", null, ss);
                w.WriteStartElement("Worksheet", ss);
                w.WriteAttributeString("Name", ss, "Report");
                w.WriteStartElement("Table", ss);
                WriteXlsRow(w, _adapter.ColumnNames);
                foreach (object[] row in _adapter.GetRows())
                {
                    string[] texts = new string[row.Length];
                    for (int i = 0; i < row.Length; i++)
                        texts[i] = row[i] is Image ? null : ToText(row[i]);
                    WriteXlsRow(w, texts);
                }
                w.WriteEndDocument();
            }
            return ms;
        }
        #endregion

        #region Private Methods

        private static void WriteXlsRow(XmlWriter w, string[] texts)
        {
            const string ss = "urn:schemas-microsoft-com:office:spreadsheet";
            w.WriteStartElement("Row", ss);
            foreach (string text in texts)
            {
                w.WriteStartElement("Cell", ss);
                if (text != null)
                {
                    w.WriteStartElement("Data", ss);
                    w.WriteAttributeString("Type", ss, "String");
                    w.WriteString(text);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private static string ToText(object value)
        {
            return value == null || value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Draws the report pages from setup.StartPage on, each as a bitmap of the page size
        /// times scale. There is always at least one page, showing the header.
        /// </summary>
        private List<Bitmap> DrawPages(PageSetup setup, int scale)
        {
            string[] names = _adapter.ColumnNames;
            Type[] types = _adapter.ColumnTypes;
            List<object[]> rows = new List<object[]>(_adapter.GetRows());

            // Image columns get a fixed 4:3 width, the text columns share the rest equally.
            Rectangle area = new Rectangle(setup.Left, setup.Top,
                Math.Max(1, setup.Width - setup.Left - setup.Right),
                Math.Max(1, setup.Height - setup.Top - setup.Bottom));
            int imageColumns = 0;
            foreach (Type type in types)
                if (typeof(Image).IsAssignableFrom(type))
                    imageColumns++;
            int textWidth = names.Length > imageColumns
                ? Math.Max(1, (area.Width - imageColumns * ImageColumnWidth) / (names.Length - imageColumns))
                : 0;
            int[] widths = new int[names.Length];
            for (int i = 0; i < widths.Length; i++)
                widths[i] = typeof(Image).IsAssignableFrom(types[i]) ? ImageColumnWidth : textWidth;

            int rowsPerPage = Math.Max(1, (area.Height - HeaderHeight) / RowHeight);
            int pageCount = Math.Max(1, (rows.Count + rowsPerPage - 1) / rowsPerPage);

            List<Bitmap> pages = new List<Bitmap>();
            using (Font font = new Font(FontFamily.GenericSansSerif, 10f))
            using (Font bold = new Font(font, FontStyle.Bold))
            using (StringFormat format = new StringFormat())
            {
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                for (int p = Math.Min(Math.Max(setup.StartPage - 1, 0), pageCount - 1); p < pageCount; p++)
                {
                    Bitmap page = new Bitmap(setup.Width * scale, setup.Height * scale, PixelFormat.Format24bppRgb);
                    using (Graphics g = Graphics.FromImage(page))
                    {
                        g.ScaleTransform(scale, scale);
                        g.Clear(Color.White);
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                        int y = area.Top;
                        g.FillRectangle(Brushes.Gainsboro, area.Left, y, Sum(widths), HeaderHeight);
                        DrawLine(g, names, widths, area.Left, y, HeaderHeight, bold, format);
                        y += HeaderHeight;
                        for (int r = p * rowsPerPage; r < Math.Min(rows.Count, (p + 1) * rowsPerPage); r++)
                        {
                            DrawLine(g, rows[r], widths, area.Left, y, RowHeight, font, format);
                            y += RowHeight;
                        }
                    }
                    pages.Add(page);
                }
            }
            return pages;
        }

        /// <summary>
        /// One line of cells with their borders: images scaled into the cell keeping their
        /// aspect ratio, anything else as text.
        /// </summary>
        private static void DrawLine(Graphics g, object[] values, int[] widths, int x, int y, int height, Font font, StringFormat format)
        {
            for (int i = 0; i < widths.Length; i++)
            {
                Rectangle cell = new Rectangle(x, y, widths[i], height);
                Rectangle inner = Rectangle.Inflate(cell, -Padding, -Padding);
                Image image = values[i] as Image;
                if (image != null)
                {
                    double zoom = Math.Min((double)inner.Width / image.Width, (double)inner.Height / image.Height);
                    int w = (int)(image.Width * zoom);
                    int h = (int)(image.Height * zoom);
                    g.DrawImage(image, inner.X + (inner.Width - w) / 2, inner.Y + (inner.Height - h) / 2, w, h);
                }
                else
                {
                    g.DrawString(ToText(values[i]), font, Brushes.Black, inner, format);
                }
                g.DrawRectangle(Pens.Black, cell);
                x += widths[i];
            }
        }

        private static int Sum(int[] values)
        {
            int sum = 0;
            foreach (int v in values)
                sum += v;
            return sum;
        }
        #endregion

        /// <summary>
        /// Page size, margins and start page read back from the device-info text; anything
        /// missing falls back to an A4 portrait page without margins.
        /// </summary>
        private class PageSetup
        {
            public readonly int Width, Height, Left, Top, Right, Bottom, StartPage;

            public PageSetup(string deviceInfo)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(deviceInfo);
                this.Width = Pixels(doc, "PageWidth", 794);
                this.Height = Pixels(doc, "PageHeight", 1123);
                this.Left = Pixels(doc, "MarginLeft", 0);
                this.Top = Pixels(doc, "MarginTop", 0);
                this.Right = Pixels(doc, "MarginRight", 0);
                this.Bottom = Pixels(doc, "MarginBottom", 0);
                XmlNode start = doc.SelectSingleNode("/DeviceInfo/StartPage");
                this.StartPage = start == null ? 0 : int.Parse(start.InnerText, CultureInfo.InvariantCulture);
            }

            private static int Pixels(XmlDocument doc, string name, int fallback)
            {
                XmlNode node = doc.SelectSingleNode("/DeviceInfo/" + name);
                if (node == null)
                    return fallback;
                Unit unit = Unit.Parse(node.InnerText, CultureInfo.InvariantCulture);
                switch (unit.Type)
                {
                    case UnitType.Point: return (int)Math.Round(unit.Value * 96 / 72);
                    case UnitType.Pica: return (int)Math.Round(unit.Value * 16);
                    case UnitType.Inch: return (int)Math.Round(unit.Value * 96);
                    case UnitType.Cm: return (int)Math.Round(unit.Value * 96 / 2.54);
                    case UnitType.Mm: return (int)Math.Round(unit.Value * 96 / 25.4);
                    default: return (int)Math.Round(unit.Value);
                }
            }
        }
    }
}
