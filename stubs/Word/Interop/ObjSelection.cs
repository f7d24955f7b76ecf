// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): what the Selection holds of tables,
// cells, pictures, text boxes, content controls and fields, the header or footer it is in, inserting table
// rows, and Information[...]; the few selection facts the objects of this part ask the Application for.
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public partial class Selection
    {
        public Tables Tables { get { return Range.Tables; } }
        public Cells Cells { get { return Range.Cells; } }
        public InlineShapes InlineShapes { get { return Range.InlineShapes; } }
        public Fields Fields { get { return Range.Fields; } }
        public ContentControls ContentControls { get { return Range.ContentControls; } }
        public Borders Borders { get { return Range.Borders; } }
        public PageSetup PageSetup { get { return Range.Document.PageSetup; } }
        public RangeInformation Information { get { return Range.Information; } }

        public dynamic get_Information(WdInformation Type) { return Range.Information[Type]; }

        /// <summary>The selection as the Flat OPC XML of a .docx (Word's WordOpenXML).</summary>
        public string WordOpenXML { get { var r = Range; return r.Document.FlatOpc(r.Story, r.Start, r.End); } }

        /// <summary>The innermost content control holding the selection, or null.</summary>
        public ContentControl ParentContentControl
        {
            get
            {
                var r = Range;
                return r.Story.ControlList.Where(c => c.Span.Start <= r.Start && c.Span.End >= r.End && c.Span.End > c.Span.Start)
                    .OrderBy(c => c.Span.End - c.Span.Start).FirstOrDefault();
            }
        }

        /// <summary>The text boxes in the selection: inline ones and floating ones anchored in it.</summary>
        public ShapeRange ShapeRange
        {
            get
            {
                var r = Range;
                var list = r.Document.ShapeList.Where(s => s.Inline != null
                        ? s.Inline.Story == r.Story && s.Inline.Span.Start >= r.Start && s.Inline.Span.End <= Math.Max(r.End, r.Start + 1)
                        : s.AnchorSpan.Story == r.Story && s.AnchorSpan.Start >= r.Start && s.AnchorSpan.Start <= r.End).ToList();
                return new ShapeRange(list);
            }
        }

        /// <summary>The header or footer the selection is in (after View.SeekView moved it there).</summary>
        public HeaderFooter HeaderFooter
        {
            get
            {
                var hf = Range.Document.HeaderFooterOf(Range.Story);
                if (hf == null) throw new COMException("This is not a valid action for the header or footer.", unchecked((int)0x800A11FD));
                return hf;
            }
        }

        /// <summary>Inserts NumRows empty rows below the selection's last row and selects them.</summary>
        public void InsertRowsBelow(object NumRows = null)
        {
            var r = Range;
            var row = r.Story.RowAt(r.End > r.Start ? r.End - 1 : r.Start);
            if (row == null) throw new COMException("The selection is not in a table.", unchecked((int)0x800A1760));
            int n = NumRows == null || NumRows is System.Reflection.Missing ? 1 : Convert.ToInt32(NumRows);
            var table = row.Table;
            int at = table.RowList.IndexOf(row) + 1;
            Row first = null, last = null;
            for (int i = 0; i < n; i++)
            {
                var next = at + i < table.RowList.Count ? table.RowList[at + i] : null;
                var nr = next != null ? table.Rows.Add(next) : table.Rows.Add();
                // a new row is like the selected one
                nr.Height = row.Height; nr.HeightRule = row.HeightRule;
                for (int c = 0; c < nr.CellList.Count && c < row.CellList.Count; c++) nr.CellList[c].Width = row.CellList[c].Width;
                if (first == null) first = nr;
                last = nr;
            }
            if (first != null) new Range(table.Story, first.Start, last.End).Select();
        }
    }

    public partial class Application
    {
        /// <summary>Where the selection is in doc's main text (0 when it is elsewhere).</summary>
        internal int SelectionStartIn(Document doc)
        {
            var r = Selection.Range;
            return r.Story == doc.Main ? r.Start : 0;
        }

        /// <summary>The page the selection is on in the given layout of doc.</summary>
        internal int SelectionPageIn(Document doc, PageLayout layout)
        {
            var r = Selection.Range;
            return r.Document == doc ? layout.PageOf(r.Story, r.Start) : 1;
        }

        /// <summary>After text was put in place of the selection (a field), the selection goes after it, as in Word.</summary>
        internal void CollapseSelectionAfter(Story story, int start, int end)
        {
            var r = Selection.Range;
            if (r.Story == story && r.Start == start && (r.End == end || r.End == start)) Selection.SetRange(end, end, story);
        }
    }
}
