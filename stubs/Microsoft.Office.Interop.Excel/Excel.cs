// Stand-in for Microsoft Excel's interop assembly (Microsoft.Office.Interop.Excel), which NuGet
// does not serve and which drives Excel, a host program. It holds only the members that
// CommonMultiLanguage calls. A workbook keeps the cells it is given; SaveAs writes them to the
// named file as plain text, one "address<TAB>value" line per cell, and Open reads such a file back.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat
    {
        xlWorkbookNormal = -4143
    }

    public enum XlSaveAsAccessMode
    {
        xlExclusive = 3
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Add(object template)
        {
            return new Workbook();
        }

        public Workbook Open(string filename, object updateLinks, object readOnly, object format, object password,
            object writeResPassword, object ignoreReadOnlyRecommended, object origin, object delimiter, object editable,
            object notify, object converter, object addToMru, object local, object corruptLoad)
        {
            var workbook = new Workbook();
            foreach (string line in File.ReadAllLines(filename, Encoding.UTF8))
            {
                int tab = line.IndexOf('\t');
                workbook.Sheet.Cells[line.Substring(0, tab)] = Unescape(line.Substring(tab + 1));
            }
            return workbook;
        }

        private static string Unescape(string text)
        {
            var builder = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    builder.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                }
                else
                {
                    builder.Append(text[i]);
                }
            }
            return builder.ToString();
        }
    }

    public class Workbook
    {
        internal Worksheet Sheet { get; } = new Worksheet();

        /// <summary>
        /// The workbook's one sheet, as Sheets[1].
        /// </summary>
        public Sheets Sheets
        {
            get { return new Sheets(Sheet); }
        }

        public void SaveAs(object filename, object fileFormat, object password, object writeResPassword,
            object readOnlyRecommended, object createBackup, XlSaveAsAccessMode accessMode, object conflictResolution,
            object addToMru, object textCodepage, object textVisualLayout, object local)
        {
            File.WriteAllLines(filename.ToString(), Sheet.Cells.Select(cell => cell.Key + "\t" + Escape(cell.Value?.ToString() ?? "")), Encoding.UTF8);
        }

        public void Close(object saveChanges, object filename, object routeWorkbook)
        {
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }
    }

    public class Sheets
    {
        private readonly Worksheet _sheet;

        internal Sheets(Worksheet sheet)
        {
            _sheet = sheet;
        }

        public object this[object index]
        {
            get { return _sheet; }
        }
    }

    public class Worksheet
    {
        internal Dictionary<string, object> Cells { get; } = new Dictionary<string, object>();

        /// <summary>
        /// The cell named by cell1, such as "A1"; a single cell is all the callers ask for.
        /// </summary>
        public Range get_Range(object cell1, object cell2)
        {
            return new Range(this, cell1.ToString());
        }
    }

    public class Range
    {
        private readonly Worksheet _sheet;
        private readonly string _address;

        internal Range(Worksheet sheet, string address)
        {
            _sheet = sheet;
            _address = address;
        }

        /// <summary>
        /// The cell's value, null when the cell is empty.
        /// </summary>
        public dynamic Value2
        {
            get { return _sheet.Cells.TryGetValue(_address, out object value) ? value : null; }
            set { _sheet.Cells[_address] = value; }
        }

        public object RowHeight { get; set; }

        public object ColumnWidth { get; set; }
    }
}
