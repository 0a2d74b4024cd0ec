// Stand-in for the ReportExporters library (ReportExporters.Common.Exporting): device-info
// settings that TableForm turns into text with ToString() and hands to the exporter.
// Own code, written from TableForm's calls.
using System;
using System.Globalization;
using System.Text;
using ReportExporters.Common.Model;

namespace ReportExporters.Common.Exporting
{
    /// <summary>
    /// Page settings for the PDF and image exports. ToString() gives the device-info text, an
    /// XML fragment such as
    /// &lt;DeviceInfo&gt;&lt;OutputFormat&gt;PDF&lt;/OutputFormat&gt;&lt;PageWidth&gt;1320px&lt;/PageWidth&gt;...&lt;/DeviceInfo&gt;;
    /// settings left unset are left out, and the exporter then uses its defaults.
    /// </summary>
    public class PdfDeviceInfoSettings
    {
        #region Properties
        public Rect Margin { get; set; }
        public Size PageHeight { get; set; }
        public Size PageWidth { get; set; }

        /// <summary>
        /// First page to export, counted from 1; 0 exports every page.
        /// </summary>
        public int StartPage { get; set; }
        #endregion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("<DeviceInfo><OutputFormat>PDF</OutputFormat>");
            Append(sb, "StartPage", this.StartPage.ToString(CultureInfo.InvariantCulture));
            Append(sb, "PageWidth", this.PageWidth);
            Append(sb, "PageHeight", this.PageHeight);
            if (this.Margin != null)
            {
                Append(sb, "MarginLeft", this.Margin.Left);
                Append(sb, "MarginTop", this.Margin.Top);
                Append(sb, "MarginRight", this.Margin.Right);
                Append(sb, "MarginBottom", this.Margin.Bottom);
            }
            return sb.Append("</DeviceInfo>").ToString();
        }

        private static void Append(StringBuilder sb, string name, object value)
        {
            if (value != null)
                sb.Append('<').Append(name).Append('>').Append(value).Append("</").Append(name).Append('>');
        }
    }

    /// <summary>
    /// Settings for the spreadsheet export; it has none but the output format.
    /// </summary>
    public class ExcelDeviceInfoSettings
    {
        public override string ToString()
        {
            return "<DeviceInfo><OutputFormat>Excel</OutputFormat></DeviceInfo>";
        }
    }
}
