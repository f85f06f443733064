// Stand-in for the Excel interop assembly, which isn't served, and for Excel, a host program that
// doesn't exist here. Only the types and members that BackUpsPage's export uses: they hold the
// values they are given and do nothing else. As in the real embedded interop types, the indexers
// give dynamic values.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlRgbColor
    {
        rgbBlack = 0,
        rgbBlanchedAlmond = 13495295
    }

    public class _Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
        public bool Visible { get; set; }
        public void Quit() { }
    }

    public class Application : _Application { }

    public class Workbooks
    {
        public Workbook Add(object Template)
        {
            return new Workbook();
        }
    }

    public class _Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();
        public Sheets Sheets { get { return Worksheets; } }
        public void SaveCopyAs(object Filename) { }
        public void Close(object SaveChanges, object Filename, object RouteWorkbook) { }
    }

    public class Workbook : _Workbook { }

    public class Sheets
    {
        private readonly List<Worksheet> sheets = new List<Worksheet> { new Worksheet { Name = "Sheet1" } };

        public dynamic this[object Index]
        {
            get { return Index is int ? sheets[(int)Index - 1] : sheets.Find(s => s.Name == (string)Index); }
        }
    }

    public class _Worksheet
    {
        public string Name { get; set; }
        public Range Range { get; } = new Range();
        public Range Columns { get; } = new Range();
        public Range Cells { get; } = new Range();
    }

    public class Worksheet : _Worksheet { }

    public class Range
    {
        private readonly Dictionary<string, object> items = new Dictionary<string, object>();

        public dynamic this[object Cell1, object Cell2]
        {
            get
            {
                object item;
                if (!items.TryGetValue(Cell1 + "," + Cell2, out item))
                {
                    item = new Range();
                    items[Cell1 + "," + Cell2] = item;
                }
                return item;
            }
            set { items[Cell1 + "," + Cell2] = value; }
        }

        public Interior Interior { get; } = new Interior();
        public Font Font { get; } = new Font();
        public Range EntireColumn { get { return this; } }
        public object ColumnWidth { get; set; }
    }

    public class Interior
    {
        public object Color { get; set; }
    }

    public class Font
    {
        public object Color { get; set; }
        public object Bold { get; set; }
        public object Size { get; set; }
    }
}
