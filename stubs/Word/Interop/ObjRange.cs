// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): what a Range holds of tables, cells,
// pictures, text boxes, content controls and fields, its borders, and Information[...] from the page layout.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public partial class Range
    {
        public Tables Tables { get { return new Tables(Story, Start, End); } }
        public Cells Cells { get { return new Cells(Story.CellsIn(Start, End)); } }
        public InlineShapes InlineShapes { get { return new InlineShapes(Story, Start, End); } }
        public ContentControls ContentControls { get { return new ContentControls(Story, this); } }
        public Fields Fields { get { return new Fields(Story, Start, End); } }

        /// <summary>The borders of the cell when the range is (in) one cell, else of the range's text.</summary>
        public Borders Borders
        {
            get
            {
                var cells = Story.CellsIn(Start, End);
                if (cells.Count == 1) return cells[0].Borders;
                return Story.BordersOf(Start, End, false);
            }
        }

        /// <summary>Word's Information property, read as Information[type].</summary>
        public RangeInformation Information { get { return new RangeInformation(Story, Start, End); } }

        public dynamic get_Information(WdInformation Type) { return Information[Type]; }

        /// <summary>Puts the content of a Flat OPC .docx (as WordOpenXML gives) in place of the range.</summary>
        public void InsertXML(string XML, object Transform = null)
        {
            using (var pkg = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.FromFlatOpcString(XML))
            {
                var main = pkg.MainDocumentPart;
                var reader = new DocxReader(Document, Story, main);
                reader.Read(main.Document.Body);
                int s = Start;
                reader.ApplyAt(s, End);
            }
        }
    }

    internal partial class Story
    {
        /// <summary>The cells the stretch [start, end) lies in or runs over.</summary>
        internal List<Cell> CellsIn(int start, int end)
        {
            var list = new List<Cell>();
            foreach (var t in TablesIn(start, end))
                foreach (var r in t.RowList)
                    foreach (var c in r.CellList)
                        if (c.Span.Start < Math.Max(end, start + 1) && c.Span.End > start) list.Add(c);
            return list;
        }
    }

    /// <summary>The value of Information[type] for a stretch of a story (Word's Range/Selection.Information).</summary>
    public partial class RangeInformation
    {
        readonly Story story;
        readonly int start, end;
        internal RangeInformation(Story story, int start, int end) { this.story = story; this.start = start; this.end = end; }

        public dynamic this[WdInformation Type]
        {
            get
            {
                var doc = story.Document;
                switch (Type)
                {
                    case WdInformation.wdWithInTable:
                        return story.CellAt(start) != null || story.RowAt(start) != null;
                    case WdInformation.wdStartOfRangeRowNumber:
                    case WdInformation.wdEndOfRangeRowNumber:
                    case WdInformation.wdStartOfRangeColumnNumber:
                    case WdInformation.wdEndOfRangeColumnNumber:
                    {
                        bool atEnd = Type == WdInformation.wdEndOfRangeRowNumber || Type == WdInformation.wdEndOfRangeColumnNumber;
                        int p = atEnd && end > start ? end - 1 : start;
                        var row = story.RowAt(p);
                        if (row == null) return -1;
                        if (Type == WdInformation.wdStartOfRangeRowNumber || Type == WdInformation.wdEndOfRangeRowNumber) return row.Index;
                        var cell = story.CellAt(p);
                        return cell == null ? row.CellList.Count + 1 : row.CellList.IndexOf(cell) + 1;
                    }
                    case WdInformation.wdMaximumNumberOfRows:
                    {
                        var row = story.RowAt(start);
                        return row == null ? -1 : row.Table.RowList.Count;
                    }
                    case WdInformation.wdMaximumNumberOfColumns:
                    {
                        var row = story.RowAt(start);
                        return row == null ? -1 : row.Table.RowList.Max(r => r.CellList.Count);
                    }
                    case WdInformation.wdNumberOfPagesInDocument:
                        return doc.Layout().Pages;
                    case WdInformation.wdActiveEndSectionNumber:
                        return 1;
                    case WdInformation.wdActiveEndPageNumber:
                    case WdInformation.wdActiveEndAdjustedPageNumber:
                        return doc.Layout().PageOf(story, end > start ? end - 1 : end);
                    case WdInformation.wdFirstCharacterLineNumber:
                    case WdInformation.wdFirstCharacterColumnNumber:
                    {
                        int page; float x, y;
                        doc.Layout().Position(story, start, out page, out x, out y);
                        var ps = doc.PageSetup;
                        return Type == WdInformation.wdFirstCharacterLineNumber
                            ? (int)((y - ps.TopMargin) / PageLayout.LineHeight) + 1
                            : (int)((x - ps.LeftMargin) / (PageLayout.FontSize / 2)) + 1;
                    }
                    default:
                    {
                        // positions of the range's start, from the page's or the text's edges
                        int page; float x, y;
                        doc.Layout().Position(story, start, out page, out x, out y);
                        var ps = doc.PageSetup;
                        switch (Type)
                        {
                            case WdInformation.wdHorizontalPositionRelativeToPage: return x;
                            case WdInformation.wdVerticalPositionRelativeToPage: return y;
                            case WdInformation.wdHorizontalPositionRelativeToTextBoundary: return x - ps.LeftMargin;
                            case WdInformation.wdVerticalPositionRelativeToTextBoundary: return y - ps.TopMargin;
                        }
                        throw new System.Runtime.InteropServices.COMException("Value out of range", unchecked((int)0x800A1787));
                    }
                }
            }
        }
    }
}
