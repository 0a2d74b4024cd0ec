// Stand-in for the ReportExporters library (ReportExporters.Common.Adapters and the
// IReportExporter contract in ReportExporters.Common). Own code, written from TableForm's calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace ReportExporters.Common.Adapters
{
    /// <summary>
    /// The data of a report: its columns and its rows of values.
    /// </summary>
    public interface IReportDataAdapter
    {
        /// <summary>Column captions, in report order.</summary>
        string[] ColumnNames { get; }

        /// <summary>Value types of the columns, in the order of ColumnNames.</summary>
        Type[] ColumnTypes { get; }

        /// <summary>One array of values a row, in the order of ColumnNames.</summary>
        IEnumerable<object[]> GetRows();
    }

    /// <summary>
    /// Reads the report data from a DataView: every column of its table, the rows in view order
    /// (so the view's sort and filter apply).
    /// </summary>
    public class DataViewReportDataAdapter : IReportDataAdapter
    {
        private readonly DataView _view;

        public DataViewReportDataAdapter(DataView view)
        {
            _view = view;
        }

        public string[] ColumnNames
        {
            get
            {
                DataColumnCollection columns = _view.Table.Columns;
                string[] names = new string[columns.Count];
                for (int i = 0; i < names.Length; i++)
                    names[i] = columns[i].Caption;
                return names;
            }
        }

        public Type[] ColumnTypes
        {
            get
            {
                DataColumnCollection columns = _view.Table.Columns;
                Type[] types = new Type[columns.Count];
                for (int i = 0; i < types.Length; i++)
                    types[i] = columns[i].DataType;
                return types;
            }
        }

        public IEnumerable<object[]> GetRows()
        {
            int count = _view.Table.Columns.Count;
            foreach (DataRowView rowView in _view)
            {
                object[] values = new object[count];
                for (int i = 0; i < count; i++)
                    values[i] = rowView[i];
                yield return values;
            }
        }
    }
}

namespace ReportExporters.Common
{
    /// <summary>
    /// Turns a report into a file held in a MemoryStream. deviceInfo is the text of a
    /// PdfDeviceInfoSettings or ExcelDeviceInfoSettings.
    /// </summary>
    public interface IReportExporter
    {
        MemoryStream ExportToPdf(string deviceInfo);
        MemoryStream ExportToImage(string deviceInfo);
        MemoryStream ExportToXls(string deviceInfo);
    }
}
