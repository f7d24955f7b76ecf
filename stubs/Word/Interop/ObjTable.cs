// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): tables, rows, columns and cells.
// A table lives in a story's text as its cells one after another, each cell's text ending with "\r\a", and
// every row closed by a row-end mark "\r\a" (Word's convention). Each cell and each row-end mark is a
// TextSpan registered with the story, so the table follows every edit made through Story.ReplaceText.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    internal partial class Story
    {
        /// <summary>The tables whose cells lie in this story, in text order.</summary>
        internal readonly List<Table> TableList = new List<Table>();

        /// <summary>
        /// Drops the objects whose text an edit took away (their spans are Removed): table rows and cells,
        /// inline shapes, fields, content controls and text borders.
        /// </summary>
        internal void Prune()
        {
            foreach (var t in TableList)
            {
                foreach (var r in t.RowList) r.CellList.RemoveAll(c => c.Span.Removed);
                t.RowList.RemoveAll(r => r.EndMark.Removed || r.CellList.Count == 0 && r.EndMark.End == r.EndMark.Start);
            }
            TableList.RemoveAll(t => t.RowList.Count == 0);
            InlineList.RemoveAll(s => s.Span.Removed || s.Span.End == s.Span.Start);
            FieldList.RemoveAll(f => f.Span.Removed || f.Span.End == f.Span.Start);
            ControlList.RemoveAll(c => c.Span.Removed);
            TextBorders.RemoveAll(kv => kv.Key.Removed);
        }

        internal IEnumerable<Table> TablesIn(int start, int end)
        {
            Prune();
            return TableList.Where(t => t.Start < Math.Max(end, start + 1) && t.End > start).OrderBy(t => t.Start);
        }

        /// <summary>The cell holding position pos (its text or its end mark), or null.</summary>
        internal Cell CellAt(int pos)
        {
            foreach (var t in TablesIn(pos, pos))
                foreach (var r in t.RowList)
                    foreach (var c in r.CellList)
                        if (pos >= c.Span.Start && pos < c.Span.End) return c;
            return null;
        }

        /// <summary>The row holding position pos (a cell of it or its row-end mark), or null.</summary>
        internal Row RowAt(int pos)
        {
            foreach (var t in TablesIn(pos, pos))
                foreach (var r in t.RowList)
                    if (pos >= r.Start && pos < r.End) return r;
            return null;
        }

        /// <summary>
        /// Inserts count empty cell marks "\r\a" just after host (a cell or row-end span) and gives back their
        /// spans. The text goes in before host's own mark, so spans beginning right after host do not grow.
        /// </summary>
        internal List<TextSpan> InsertMarksAfter(TextSpan host, int count, object owner)
        {
            int end = host.End;
            ReplaceText(end - 2, end - 2, string.Concat(Enumerable.Repeat("\r\a", count)));
            host.End = end;
            var spans = new List<TextSpan>();
            for (int i = 0; i < count; i++) spans.Add(AddSpan(end + 2 * i, end + 2 * i + 2, owner));
            return spans;
        }
    }

    public partial class Tables : IEnumerable
    {
        readonly Story story;
        readonly int start, end;
        internal Tables(Story story, int start, int end) { this.story = story; this.start = start; this.end = end; }

        List<Table> Items { get { return story.TablesIn(start, end).ToList(); } }

        public int Count { get { return Items.Count; } }
        public Table this[int Index] { get { return Items[Index - 1]; } }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

        public Table Add(Range Range, int NumRows, int NumColumns, object DefaultTableBehavior = null, object AutoFitBehavior = null)
        {
            return Table.Create(Range.Story, Range.Start, Range.End, NumRows, NumColumns);
        }

        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            return Add(Range, NumRows, NumColumns, DefaultTableBehavior, AutoFitBehavior);
        }
    }

    public partial class Table
    {
        internal readonly Story Story;
        internal readonly List<Row> RowList = new List<Row>();

        internal Table(Story story)
        {
            Story = story;
            Borders = new Borders();
            Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
            Borders.InsideLineStyle = WdLineStyle.wdLineStyleSingle;
            Rows = new Rows(this);
            Columns = new Columns(this);
            LeftPadding = RightPadding = 5.4f;
        }

        internal int Start { get { return RowList[0].CellList.Count > 0 ? RowList[0].CellList[0].Span.Start : RowList[0].EndMark.Start; } }
        internal int End { get { return RowList[RowList.Count - 1].EndMark.End; } }

        /// <summary>
        /// Word's Tables.Add: the table takes the place of [start, end) at the start of a paragraph (the
        /// paragraph is split when start is inside it); cells share the text width equally.
        /// </summary>
        internal static Table Create(Story story, int start, int end, int rows, int cols)
        {
            if (end > start) story.ReplaceText(start, end, "");
            if (start > 0 && story.Text[start - 1] != '\r' && story.Text[start - 1] != '\a')
            {
                story.ReplaceText(start, start, "\r");
                start++;
            }
            var t = new Table(story);
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < rows * (cols + 1); i++) sb.Append("\r\a");
            story.ReplaceText(start, start, sb.ToString());
            // the cells share the width of the text column, or of the text box the table is in
            var box = story.Document.ShapeList.FirstOrDefault(s => s.TextFrame.Story == story);
            float width = (box != null ? box.Width - box.TextFrame.MarginLeft - box.TextFrame.MarginRight : story.Document.PageSetup.TextWidth) / cols;
            int p = start;
            for (int r = 0; r < rows; r++)
            {
                var row = new Row(t);
                for (int c = 0; c < cols; c++)
                {
                    var cell = new Cell(row) { Width = width };
                    cell.Span = story.AddSpan(p, p + 2, cell);
                    row.CellList.Add(cell);
                    p += 2;
                }
                row.EndMark = story.AddSpan(p, p + 2, row);
                p += 2;
                t.RowList.Add(row);
            }
            story.TableList.Add(t);
            story.TableList.Sort((a, b) => a.Start.CompareTo(b.Start));
            return t;
        }

        public Rows Rows { get; private set; }
        public Columns Columns { get; private set; }
        public Borders Borders { get; set; }
        public float LeftPadding { get; set; }
        public float RightPadding { get; set; }
        public float TopPadding { get; set; }
        public float BottomPadding { get; set; }
        public float Spacing { get; set; }
        public bool AllowAutoFit { get; set; }
        public bool AllowPageBreaks { get; set; }
        public float PreferredWidth { get; set; }
        internal object Style;

        /// <summary>Word's table style; "网格型" (Table Grid) draws every border single.</summary>
        public void set_Style(object Style)
        {
            this.Style = Style;
            if (Style as string == "网格型" || Style as string == "Table Grid")
            {
                Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
                Borders.InsideLineStyle = WdLineStyle.wdLineStyleSingle;
            }
        }

        public Range Range { get { return new Range(Story, Start, End); } }

        public Cell Cell(int Row, int Column)
        {
            // Word takes row 0 as the first row (the add-in asks for Cell(0, n) of a table whose score grid has no rows)
            if (Row == 0) Row = 1;
            if (Row < 1 || Row > RowList.Count || Column < 1 || Column > RowList[Row - 1].CellList.Count)
                throw new System.Runtime.InteropServices.COMException("The requested member of the collection does not exist.", unchecked((int)0x800A1745));
            return RowList[Row - 1].CellList[Column - 1];
        }

        public void Select() { Range.Select(); }

        public void Delete()
        {
            int s = Start, e = End;
            foreach (var r in RowList.ToList()) r.Forget();
            Story.ReplaceText(s, e, "");
            Story.TableList.Remove(this);
        }
    }

    public partial class Rows : IEnumerable
    {
        readonly Table table;
        readonly List<Row> only;
        internal Rows(Table table, List<Row> only = null) { this.table = table; this.only = only; }

        List<Row> Items { get { return only ?? table.RowList; } }

        public int Count { get { return Items.Count; } }
        public Row this[int Index] { get { return Items[Index - 1]; } }
        public IEnumerator GetEnumerator() { return Items.ToList().GetEnumerator(); }

        public float LeftIndent
        {
            get { return Items[0].LeftIndent; }
            set { foreach (var r in Items) r.LeftIndent = value; }
        }
        public float Height
        {
            get { return Items[0].Height; }
            set { foreach (var r in Items) r.Height = value; }
        }
        public WdRowHeightRule HeightRule
        {
            get { return Items[0].HeightRule; }
            set { foreach (var r in Items) r.HeightRule = value; }
        }
        public WdRowAlignment Alignment
        {
            get { return Items[0].Alignment; }
            set { foreach (var r in Items) r.Alignment = value; }
        }

        /// <summary>Adds a row like the last one (or before BeforeRow) with empty cells of the same widths.</summary>
        public Row Add(ref object BeforeRow) { return Add(BeforeRow); }

        public Row Add(object BeforeRow = null)
        {
            var before = BeforeRow as Row;
            var model = before ?? table.RowList[table.RowList.Count - 1];
            var row = new Row(table) { Height = model.Height, HeightRule = model.HeightRule, LeftIndent = model.LeftIndent, Alignment = model.Alignment };
            int n = Math.Max(1, model.CellList.Count);
            TextSpan host;
            int index;
            if (before == null) { host = table.RowList[table.RowList.Count - 1].EndMark; index = table.RowList.Count; }
            else
            {
                index = table.RowList.IndexOf(before);
                host = index > 0 ? table.RowList[index - 1].EndMark : null;
            }
            List<TextSpan> spans;
            if (host != null) spans = table.Story.InsertMarksAfter(host, n + 1, row);
            else
            {
                int p = table.Start;
                table.Story.ReplaceText(p, p, string.Concat(Enumerable.Repeat("\r\a", n + 1)));
                var first = before.CellList.Count > 0 ? before.CellList[0].Span : before.EndMark;
                first.Start = p + 2 * (n + 1);
                spans = Enumerable.Range(0, n + 1).Select(i => table.Story.AddSpan(p + 2 * i, p + 2 * i + 2, row)).ToList();
            }
            for (int i = 0; i < n; i++)
            {
                var cell = new Cell(row) { Span = spans[i] };
                spans[i].Owner = cell;
                cell.Width = i < model.CellList.Count ? model.CellList[i].Width : table.Story.Document.PageSetup.TextWidth;
                row.CellList.Add(cell);
            }
            row.EndMark = spans[n];
            table.RowList.Insert(index, row);
            return row;
        }
    }

    public partial class Row
    {
        internal readonly Table Table;
        internal readonly List<Cell> CellList = new List<Cell>();
        internal TextSpan EndMark;

        internal Row(Table table) { Table = table; Borders = new Borders(); HeightRule = WdRowHeightRule.wdRowHeightAuto; }

        internal int Start { get { return CellList.Count > 0 ? CellList[0].Span.Start : EndMark.Start; } }
        internal int End { get { return EndMark.End; } }

        public float Height { get; set; }
        public WdRowHeightRule HeightRule { get; set; }
        public float LeftIndent { get; set; }
        public WdRowAlignment Alignment { get; set; }
        public Borders Borders { get; set; }
        internal int Index { get { return Table.RowList.IndexOf(this) + 1; } }
        public Cells Cells { get { return new Cells(CellList.ToList()); } }
        public Range Range { get { return new Range(Table.Story, Start, End); } }

        public void Select() { Range.Select(); }

        internal void Forget()
        {
            foreach (var c in CellList) Table.Story.RemoveSpan(c.Span);
            Table.Story.RemoveSpan(EndMark);
            Table.RowList.Remove(this);
        }

        public void Delete()
        {
            if (Table.RowList.Count == 1) { Table.Delete(); return; }
            int s = Start, e = End;
            Forget();
            Table.Story.ReplaceText(s, e, "");
        }
    }

    public partial class Columns : IEnumerable
    {
        readonly Table table;
        internal Columns(Table table) { this.table = table; }

        int CountOf { get { return table.RowList.Count == 0 ? 0 : table.RowList.Max(r => r.CellList.Count); } }

        public int Count { get { return CountOf; } }
        public Column this[int Index] { get { return new Column(table, Index); } }
        public IEnumerator GetEnumerator()
        {
            for (int i = 1; i <= CountOf; i++) yield return new Column(table, i);
        }

        public float Width
        {
            get { return this[1].Width; }
            set { for (int i = 1; i <= CountOf; i++) this[i].Width = value; }
        }
    }

    public partial class Column
    {
        readonly Table table;
        readonly int index;
        internal Column(Table table, int index) { this.table = table; this.index = index; }

        IEnumerable<Cell> CellsOf { get { return table.RowList.Where(r => r.CellList.Count >= index).Select(r => r.CellList[index - 1]); } }

        public float Width
        {
            get { return CellsOf.Select(c => c.Width).FirstOrDefault(); }
            set { foreach (var c in CellsOf) c.Width = value; }
        }
    }

    public partial class Cells : IEnumerable
    {
        internal readonly List<Cell> Items;
        internal Cells(List<Cell> list) { Items = list; }

        public int Count { get { return Items.Count; } }
        public Cell this[int Index] { get { return Items[Index - 1]; } }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

        public float Width
        {
            get { return Items.Count > 0 ? Items[0].Width : 0; }
            set { foreach (var c in Items) c.Width = value; }
        }
        public WdCellVerticalAlignment VerticalAlignment
        {
            get { return Items.Count > 0 ? Items[0].VerticalAlignment : WdCellVerticalAlignment.wdCellAlignVerticalTop; }
            set { foreach (var c in Items) c.VerticalAlignment = value; }
        }

        /// <summary>Splits the cells (of one row) into NumColumns cells each, sharing each cell's width.</summary>
        public void Split(object NumRows = null, object NumColumns = null, object MergeBeforeSplit = null)
        {
            int n = NumColumns == null || NumColumns == Type.Missing ? 2 : Convert.ToInt32(NumColumns);
            var cells = Items.ToList();
            if (MergeBeforeSplit != null && MergeBeforeSplit != Type.Missing && Convert.ToBoolean(MergeBeforeSplit) && cells.Count > 1)
            {
                Merge();
                cells = new List<Cell> { cells[0] };
            }
            foreach (var cell in cells)
            {
                if (n < 2) continue;
                var row = cell.Row;
                var spans = row.Table.Story.InsertMarksAfter(cell.Span, n - 1, row);
                float w = cell.Width / n;
                cell.Width = w;
                int at = row.CellList.IndexOf(cell) + 1;
                foreach (var s in spans)
                {
                    var nc = new Cell(row) { Span = s, Width = w, VerticalAlignment = cell.VerticalAlignment };
                    s.Owner = nc;
                    row.CellList.Insert(at++, nc);
                }
            }
            Items.Clear();
        }

        /// <summary>Merges the cells of each row into its first one: their texts become its paragraphs.</summary>
        public void Merge()
        {
            foreach (var g in Items.GroupBy(c => c.Row).ToList())
            {
                var cells = g.OrderBy(c => c.Span.Start).ToList();
                if (cells.Count < 2) continue;
                var story = g.Key.Table.Story;
                var texts = cells.Select(c => c.Content).Where(t => t.Length > 0).ToList();
                string merged = string.Join("\r", texts) + "\r\a";
                int s = cells[0].Span.Start, e = cells[cells.Count - 1].Span.End;
                float width = cells.Sum(c => c.Width);
                foreach (var c in cells.Skip(1)) { story.RemoveSpan(c.Span); g.Key.CellList.Remove(c); }
                story.ReplaceText(s, e, merged);
                // the first cell's span went with the text it held: it gets a new one over the merged cell
                story.RemoveSpan(cells[0].Span);
                cells[0].Span = story.AddSpan(s, s + merged.Length, cells[0]);
                cells[0].Width = width;
            }
        }

        /// <summary>Deletes the cells (ShiftCells 0: the others move left; a row left empty goes).</summary>
        public void Delete(object ShiftCells = null)
        {
            foreach (var c in Items.OrderByDescending(c => c.Span.Start).ToList())
            {
                var row = c.Row;
                if (row.CellList.Count == 1) { row.Delete(); continue; }
                int s = c.Span.Start, e = c.Span.End;
                row.Table.Story.RemoveSpan(c.Span);
                row.CellList.Remove(c);
                row.Table.Story.ReplaceText(s, e, "");
            }
        }
    }

    public partial class Cell
    {
        internal readonly Row Row;
        internal TextSpan Span;

        internal Cell(Row row) { Row = row; Borders = new Borders(); }

        float width;

        /// <summary>The cell's text without its end mark.</summary>
        internal string Content { get { return Span.Story.Text.Substring(Span.Start, Span.End - Span.Start - 2); } }

        /// <summary>The cell's width in points; Word refuses a negative one or one over 22 inches.</summary>
        public float Width
        {
            get { return width; }
            set
            {
                if (value < 0 || value > 1584) throw new System.Runtime.InteropServices.COMException("Value out of range", unchecked((int)0x800A1787));
                width = value;
            }
        }
        public float Height { get { return Row.Height; } set { Row.Height = value; } }
        public WdCellVerticalAlignment VerticalAlignment { get; set; }
        public Borders Borders { get; set; }
        /// <summary>The cell's text without its end mark, so that writing it or typing over it keeps the cell.</summary>
        public Range Range { get { return new Range(Span.Story, Span.Start, Span.End - 2); } }

        public void Select() { Range.Select(); }
    }
}
