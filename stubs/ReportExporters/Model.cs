// Stand-in for the ReportExporters library (ReportExporters.Common.Model): the page
// measures TableForm passes into PdfDeviceInfoSettings. Own code, written from TableForm's calls.
using System;
using System.Globalization;
using System.Web.UI.WebControls;

namespace ReportExporters.Common.Model
{
    /// <summary>
    /// One length of a page (width, height or a margin), kept as a web Unit such as 10px.
    /// </summary>
    public class Size
    {
        internal readonly Unit Value;

        public Size(Unit value)
        {
            this.Value = value;
        }

        /// <summary>
        /// The length as device-info text, e.g. "10px", always with invariant digits.
        /// </summary>
        public override string ToString()
        {
            return this.Value.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The four page margins, given left, top, right, bottom.
    /// </summary>
    public class Rect
    {
        internal readonly Size Left;
        internal readonly Size Top;
        internal readonly Size Right;
        internal readonly Size Bottom;

        public Rect(Size left, Size top, Size right, Size bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }
    }
}
