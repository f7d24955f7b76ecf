// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): PageSetup, the header and footer, and
// a plain page layout. No layout engine and no font metrics: every line is LineHeight points high, a CJK or
// full-width character is 10.5 points wide and any other character half of that, paragraphs wrap at the text
// width of PageSetup, a form feed starts a new page, table rows are as high as their fullest cell (or as their
// height rule says) and move whole to the next page. Page numbers, Information[...] positions,
// ComputeStatistics and the PDF export all come from this one layout.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public partial class PageSetup
    {
        internal PageSetup()
        {
            // Word's A4 page with its default margins (2.54 cm top and bottom, 3.17 cm left and right)
            PageWidth = 595.3f; PageHeight = 841.9f;
            TopMargin = BottomMargin = 72f;
            LeftMargin = RightMargin = 90f;
            HeaderDistance = 42.55f; FooterDistance = 49.6f;
            TextColumns = new TextColumns();
        }

        public float PageWidth { get; set; }
        public float PageHeight { get; set; }
        public float TopMargin { get; set; }
        public float BottomMargin { get; set; }
        public float LeftMargin { get; set; }
        public float RightMargin { get; set; }
        internal float HeaderDistance, FooterDistance;
        public TextColumns TextColumns { get; private set; }
        public int DifferentFirstPageHeaderFooter { get; set; }
        public int OddAndEvenPagesHeaderFooter { get; set; }

        internal float TextWidth { get { return PageWidth - LeftMargin - RightMargin; } }
    }

    public partial class TextColumns
    {
        internal TextColumns() { Count = 1; }
        public int Count { get; private set; }
        public void SetCount(int NumColumns) { Count = Math.Max(1, NumColumns); }
    }

    /// <summary>The primary header or footer: a story of its own, shown on every page.</summary>
    public partial class HeaderFooter
    {
        internal readonly Story Story;
        internal readonly bool IsHeader;
        internal HeaderFooter(Document doc, bool isHeader) { Story = new Story(doc); IsHeader = isHeader; LinkToPrevious = true; }

        public Range Range { get { return new Range(Story, 0, Story.Length); } }
        public bool LinkToPrevious { get; set; }
    }

    public partial class Document
    {
        PageSetup pageSetup;
        HeaderFooter header, footer;

        public PageSetup PageSetup { get { return pageSetup ?? (pageSetup = new PageSetup()); } set { pageSetup = value; } }
        internal HeaderFooter Header { get { return header ?? (header = new HeaderFooter(this, true)); } }
        internal HeaderFooter Footer { get { return footer ?? (footer = new HeaderFooter(this, false)); } }

        /// <summary>The header or footer whose story this is, or null.</summary>
        internal HeaderFooter HeaderFooterOf(Story story)
        {
            if (header != null && header.Story == story) return header;
            if (footer != null && footer.Story == story) return footer;
            return null;
        }

        /// <summary>The page layout of the document as it is now.</summary>
        internal PageLayout Layout() { return new PageLayout(this); }

        public int ComputeStatistics(WdStatistic Statistic, object IncludeFootnotesAndEndnotes = null)
        {
            return Statistics(Main, 0, Main.Length, Statistic);
        }

        public int ComputeStatistics(WdStatistic Statistic, ref object IncludeFootnotesAndEndnotes)
        {
            return ComputeStatistics(Statistic, IncludeFootnotesAndEndnotes);
        }

        internal int Statistics(Story story, int start, int end, WdStatistic statistic)
        {
            string t = story.Text.Substring(start, end - start);
            switch (statistic)
            {
                case WdStatistic.wdStatisticPages:
                    var l = Layout();
                    return story == Main && start == 0 && end == Main.Length ? l.Pages
                        : l.PageOf(story, Math.Max(start, end - 1)) - l.PageOf(story, start) + 1;
                case WdStatistic.wdStatisticLines:
                    var lay = Layout();
                    return lay.LinesIn(story, start, end);
                case WdStatistic.wdStatisticParagraphs:
                    return t.Split('\r').Count(p => p.Trim('\a', ' ').Length > 0);
                case WdStatistic.wdStatisticCharacters:
                    return t.Count(c => !char.IsWhiteSpace(c) && c >= ' ');
                case WdStatistic.wdStatisticCharactersWithSpaces:
                    return t.Count(c => c >= ' ');
                default:
                    // Word counts each CJK character as a word, and each run of other letters or digits as one
                    int words = 0; bool inWord = false;
                    foreach (char c in t)
                    {
                        if (PageLayout.Wide(c) && !char.IsWhiteSpace(c) && !char.IsPunctuation(c)) { words++; inWord = false; }
                        else if (char.IsLetterOrDigit(c)) { if (!inWord) words++; inWord = true; }
                        else inWord = false;
                    }
                    return words;
            }
        }
    }

    /// <summary>A piece of text placed on a page: Y is the top of its line.</summary>
    internal sealed class PlacedText
    {
        internal int Page; internal float X, Y, Size; internal string Text;
    }

    /// <summary>A straight line drawn on a page (table and text box borders).</summary>
    internal sealed class PlacedLine
    {
        internal int Page; internal float X1, Y1, X2, Y2, Width; internal bool Dashed;
    }

    internal sealed class PlacedImage
    {
        internal int Page; internal float X, Y, W, H; internal byte[] Data;
    }

    internal sealed partial class PageLayout
    {
        internal const float LineHeight = 15.6f;
        internal const float FontSize = 10.5f;

        sealed class Where { internal int[] Page; internal float[] X, Y; internal int[] Line; }

        readonly Document doc;
        readonly PageSetup ps;
        readonly Dictionary<Story, Where> at = new Dictionary<Story, Where>();
        internal readonly List<PlacedText> Texts = new List<PlacedText>();
        internal readonly List<PlacedLine> Lines = new List<PlacedLine>();
        internal readonly List<PlacedImage> Images = new List<PlacedImage>();
        internal int Pages = 1;
        int lineNo;

        internal PageLayout(Document doc)
        {
            this.doc = doc;
            ps = doc.PageSetup;
            doc.PruneShapes();
            doc.Main.Prune();
            foreach (var s in doc.ShapeList) s.TextFrame.Story.Prune();
            int page = 1; float y = ps.TopMargin;
            Flow(doc.Main, 0, doc.Main.Length, ps.LeftMargin, ColumnWidth, ref page, ref y, true);
            Pages = page;
            foreach (var shp in doc.ShapeList.Where(s => s.Inline == null).ToList()) PlaceBox(shp);
            HeadersAndFooters();
            foreach (var st in at.Keys.ToList()) TextBorders(st);
        }

        internal static bool Wide(char c) { return c >= 0x2E80 && !(c >= 0xFF61 && c <= 0xFFDC) || c == '—' || c == '…' || c == '“' || c == '”' || c == '‘' || c == '’'; }
        internal static float CharWidth(char c) { return Wide(c) ? FontSize : FontSize / 2; }

        /// <summary>Range.FitTextWidth: the characters around k that share it (within the paragraph s..e) take that width together.</summary>
        static float FitWidth(Story story, int k, int s, int e)
        {
            float w = story.Formats[k].FitTextWidth;
            Func<int, bool> same = i => i >= s && i < e && i < story.Formats.Count && story.Formats[i].FitTextWidth == w && story.Text[i] != '\r' && story.Text[i] != '\a';
            int a = k, b = k;
            while (same(a - 1)) a--;
            while (same(b + 1)) b++;
            return w / (b - a + 1);
        }

        Where WhereOf(Story story)
        {
            Where w;
            if (!at.TryGetValue(story, out w))
            {
                int n = story.Length + 1;
                w = new Where { Page = new int[n], X = new float[n], Y = new float[n], Line = new int[n] };
                for (int i = 0; i < n; i++) w.Page[i] = 1;
                at[story] = w;
            }
            return w;
        }

        void Put(Story story, int i, int page, float x, float y)
        {
            var w = WhereOf(story);
            if (i < 0 || i >= w.Page.Length) return;
            w.Page[i] = page; w.X[i] = x; w.Y[i] = y; w.Line[i] = lineNo;
        }

        internal int PageOf(Story story, int pos)
        {
            var hf = doc.HeaderFooterOf(story);
            if (hf != null) return 1;
            Story main; int p;
            Anchor(story, pos, out main, out p);
            Where w;
            if (!at.TryGetValue(main, out w)) return 1;
            return w.Page[Math.Max(0, Math.Min(p, w.Page.Length - 1))];
        }

        /// <summary>The position of a character on its page (points from the page's left and top edges).</summary>
        internal void Position(Story story, int pos, out int page, out float x, out float y)
        {
            Where w;
            page = PageOf(story, pos);
            if (at.TryGetValue(story, out w))
            {
                pos = Math.Max(0, Math.Min(pos, w.Page.Length - 1));
                x = w.X[pos]; y = w.Y[pos];
                if (at.ContainsKey(story) && story != doc.Main && doc.HeaderFooterOf(story) == null) page = w.Page[pos];
                return;
            }
            x = ps.LeftMargin; y = ps.TopMargin;
        }

        internal int LinesIn(Story story, int start, int end)
        {
            Where w;
            if (!at.TryGetValue(story, out w)) return 1;
            var lines = new HashSet<int>();
            for (int i = start; i < end && i < w.Line.Length; i++) lines.Add(w.Line[i]);
            return Math.Max(1, lines.Count);
        }

        /// <summary>For a text box's story, the point of the main text it is anchored at.</summary>
        void Anchor(Story story, int pos, out Story main, out int p)
        {
            main = story; p = pos;
            var shp = doc.ShapeList.FirstOrDefault(s => s.TextFrame.Story == story);
            if (shp != null)
            {
                main = shp.Inline != null ? shp.Inline.Story : shp.AnchorSpan.Story;
                p = shp.Inline != null ? shp.Inline.Span.Start : shp.AnchorSpan.Start;
                if (main != story) Anchor(main, p, out main, out p);
            }
        }

        /// <summary>
        /// Lays out story[start, end) from (left, y) in a column width wide: paragraphs and tables. With
        /// breakPages, lines and rows that pass the bottom margin go to the next page.
        /// </summary>
        void Flow(Story story, int start, int end, float left, float width, ref int page, ref float y, bool breakPages, bool record = true)
        {
            string text = story.Text;
            int i = start;
            while (i < end)
            {
                var table = story.TableList.FirstOrDefault(t => t.RowList.Count > 0 && t.Start == i);
                if (table != null && table.End <= end)
                {
                    Table(table, left, width, ref page, ref y, breakPages, record);
                    i = table.End;
                    continue;
                }
                if (text[i] == '\a') { i++; continue; }
                int j = text.IndexOf('\r', i);
                if (j < 0 || j >= end) j = end - 1;
                Paragraph(story, i, j, left, width, ref page, ref y, breakPages, record);
                i = j + 1;
            }
        }

        float Bottom { get { return ps.PageHeight - ps.BottomMargin; } }

        // the main text runs in PageSetup.TextColumns columns of equal width, side by side
        int column;
        float ColumnWidth { get { return ps.TextWidth / ps.TextColumns.Count; } }
        float ColumnLeft { get { return ps.LeftMargin + column * ColumnWidth; } }

        /// <summary>Goes on in the next column, or on the next page after the last column (or at a page break).</summary>
        void NextColumn(ref int page, ref float y, bool newPage)
        {
            column++;
            if (newPage || column >= ps.TextColumns.Count) { column = 0; page++; }
            y = ps.TopMargin;
        }

        /// <summary>One paragraph story[s..e] (e its mark), wrapped in lines of the column.</summary>
        void Paragraph(Story story, int s, int e, float left, float width, ref int page, ref float y, bool breakPages, bool record)
        {
            string text = story.Text;
            var inlines = story.InlineList.Where(x => x.Span.Start >= s && x.Span.Start <= e && x.Span.End > x.Span.Start)
                .GroupBy(x => x.Span.Start).ToDictionary(g => g.Key, g => g.First());
            var align = e < story.Formats.Count ? story.Formats[e].Alignment : WdParagraphAlignment.wdAlignParagraphLeft;
            int k = s;
            do
            {
                // one line: as many characters as fit
                float x = 0, height = LineHeight;
                int lineStart = k;
                bool pageBreak = false;
                var xs = new List<float>();
                while (k <= e)
                {
                    char c = text[k];
                    if (c == '\r' || c == '\a') { xs.Add(x); k++; if (c == '\r') break; continue; }
                    if (c == '\f' || c == '\v' || c == '\u000e') { xs.Add(x); k++; pageBreak = c != '\v'; break; }
                    float cw;
                    InlineShape ins;
                    if (inlines.TryGetValue(k, out ins))
                    {
                        cw = ins.Box != null ? ins.Box.Width : ins.Width;
                        height = Math.Max(height, ins.Box != null ? ins.Box.Height : ins.Height);
                    }
                    else if (c == '\t') cw = 21f - (x % 21f);
                    else if (k < story.Formats.Count && story.Formats[k].FitTextWidth > 0) cw = FitWidth(story, k, s, e);
                    else cw = CharWidth(c);
                    if (x + cw > width && k > lineStart) break;
                    xs.Add(x); x += cw; k++;
                }
                if (breakPages && y + height > Bottom && y > ps.TopMargin + 0.01f) NextColumn(ref page, ref y, false);
                if (breakPages) left = ColumnLeft;
                float off = align == WdParagraphAlignment.wdAlignParagraphCenter ? (width - x) / 2
                          : align == WdParagraphAlignment.wdAlignParagraphRight ? width - x : 0;
                if (off < 0) off = 0;
                if (record)
                {
                    var run = new System.Text.StringBuilder();
                    float runX = -1;
                    int pg = page; float ly = y + height - LineHeight;
                    Action flush = () =>
                    {
                        if (run.Length > 0) Texts.Add(new PlacedText { Page = pg, X = runX, Y = ly, Size = FontSize, Text = run.ToString() });
                        run.Clear(); runX = -1;
                    };
                    for (int n = 0; n < xs.Count; n++)
                    {
                        int idx = lineStart + n;
                        float cx = left + off + xs[n];
                        float cy = y;
                        InlineShape ins;
                        if (inlines.TryGetValue(idx, out ins))
                        {
                            flush();
                            float ih = ins.Box != null ? ins.Box.Height : ins.Height;
                            cy = y + height - ih;
                            if (ins.Box != null) PlaceBox(ins.Box, page, cx, cy);
                            else if (ins.Image != null) Images.Add(new PlacedImage { Page = page, X = cx, Y = cy, W = ins.Width, H = ins.Height, Data = ins.Image });
                        }
                        else
                        {
                            char c = text[idx];
                            if (c > ' ' && c != '\u00a0') { if (runX < 0) runX = cx; run.Append(c); }
                            else if (c == ' ' && runX >= 0) run.Append(c);
                            else flush();
                        }
                        Put(story, idx, page, cx, cy);
                    }
                    flush();
                    if (k > e && e + 1 == story.Length) Put(story, e + 1, page, left + off + x, y);
                }
                y += height;
                lineNo++;
                if (pageBreak && breakPages) NextColumn(ref page, ref y, text[k - 1] == '\f');
            } while (k <= e);
        }

        /// <summary>A table: each row as high as its fullest cell (or its height rule), moved whole to the next page when it does not fit.</summary>
        void Table(Table t, float left, float width, ref int page, ref float y, bool breakPages, bool record)
        {
            var story = t.Story;
            int ri = 0;
            foreach (var row in t.RowList)
            {
                ri++;
                float rowWidth = row.CellList.Sum(c => c.Width);
                float rowLeft = left + row.LeftIndent - t.LeftPadding;
                if (row.Alignment == WdRowAlignment.wdAlignRowCenter) rowLeft = left + (width - rowWidth) / 2;
                else if (row.Alignment == WdRowAlignment.wdAlignRowRight) rowLeft = left + width - rowWidth;
                // measure
                var need = new List<float>();
                foreach (var cell in row.CellList)
                {
                    int p0 = page; float y0 = 0;
                    Flow(story, cell.Span.Start, cell.Span.End, 0, Math.Max(FontSize, cell.Width - t.LeftPadding - t.RightPadding), ref p0, ref y0, false, false);
                    need.Add(y0 + t.TopPadding + t.BottomPadding);
                }
                float content = need.Count > 0 ? need.Max() : LineHeight;
                float h = row.HeightRule == WdRowHeightRule.wdRowHeightExactly && row.Height > 0 ? row.Height
                        : row.HeightRule == WdRowHeightRule.wdRowHeightAtLeast || row.Height > 0 ? Math.Max(row.Height, content) : content;
                if (breakPages && y + h > Bottom && y > ps.TopMargin + 0.01f) NextColumn(ref page, ref y, false);
                if (breakPages)
                {
                    rowLeft += ColumnLeft - left;
                    left = ColumnLeft;
                }
                float x = rowLeft;
                int ci = 0;
                foreach (var cell in row.CellList)
                {
                    float cy = y + t.TopPadding;
                    if (cell.VerticalAlignment == WdCellVerticalAlignment.wdCellAlignVerticalCenter) cy = y + (h - need[ci]) / 2 + t.TopPadding;
                    else if (cell.VerticalAlignment == WdCellVerticalAlignment.wdCellAlignVerticalBottom) cy = y + h - need[ci] + t.TopPadding;
                    int p0 = page;
                    if (record)
                    {
                        Flow(story, cell.Span.Start, cell.Span.End, x + t.LeftPadding, Math.Max(FontSize, cell.Width - t.LeftPadding - t.RightPadding), ref p0, ref cy, false, true);
                        CellBorders(t, row, cell, ri, ci, page, x, y, cell.Width, h);
                    }
                    x += cell.Width;
                    ci++;
                }
                if (record)
                    for (int m = row.EndMark.Start; m < row.EndMark.End; m++) Put(story, m, page, x, y);
                y += h;
                lineNo++;
            }
        }

        void CellBorders(Table t, Row row, Cell cell, int ri, int ci, int page, float x, float y, float w, float h)
        {
            bool firstRow = ri == 1, lastRow = ri == t.RowList.Count, firstCol = ci == 0, lastCol = ci == row.CellList.Count - 1;
            Edge(page, x, y, x + w, y, Side(t, row, cell, WdBorderType.wdBorderTop, firstRow ? WdBorderType.wdBorderTop : WdBorderType.wdBorderHorizontal));
            Edge(page, x, y, x, y + h, Side(t, row, cell, WdBorderType.wdBorderLeft, firstCol ? WdBorderType.wdBorderLeft : WdBorderType.wdBorderVertical));
            Edge(page, x, y + h, x + w, y + h, Side(t, row, cell, WdBorderType.wdBorderBottom, lastRow ? WdBorderType.wdBorderBottom : WdBorderType.wdBorderHorizontal));
            Edge(page, x + w, y, x + w, y + h, Side(t, row, cell, WdBorderType.wdBorderRight, lastCol ? WdBorderType.wdBorderRight : WdBorderType.wdBorderVertical));
        }

        /// <summary>The border of a cell's side: the cell's own, else the row's, else the table's.</summary>
        static Border Side(Table t, Row row, Cell cell, WdBorderType own, WdBorderType tableSide)
        {
            return cell.Borders.SideOrNull(own)
                ?? row.Borders.SideOrNull(own == WdBorderType.wdBorderTop || own == WdBorderType.wdBorderBottom || tableSide == own ? own : WdBorderType.wdBorderVertical)
                ?? t.Borders.SideOrNull(tableSide);
        }

        void Edge(int page, float x1, float y1, float x2, float y2, Border b)
        {
            if (b == null || b.LineStyle == WdLineStyle.wdLineStyleNone) return;
            Lines.Add(new PlacedLine
            {
                Page = page, X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, Width = (int)b.LineWidth / 8f,
                Dashed = b.LineStyle >= WdLineStyle.wdLineStyleDot && b.LineStyle <= WdLineStyle.wdLineStyleDashDotDot
            });
        }

        /// <summary>A floating text box, placed on the page of its anchor.</summary>
        void PlaceBox(Shape shp)
        {
            int page; float ox, oy;
            Origin(shp, shp.RelH, shp.RelV, out page, out ox, out oy);
            PlaceBox(shp, page, shp.Left + ox, shp.Top + oy);
        }

        /// <summary>The page of a floating shape and the point of it that its Left and Top count from.</summary>
        internal void Origin(Shape shp, WdRelativeHorizontalPosition h, WdRelativeVerticalPosition v, out int page, out float ox, out float oy)
        {
            Story main; int p;
            Anchor(shp.TextFrame.Story, 0, out main, out p);
            Where w;
            float ax = ps.LeftMargin, ay = ps.TopMargin;
            page = 1;
            if (at.TryGetValue(main, out w) && p < w.Page.Length) { page = w.Page[p]; ax = w.X[p]; ay = w.Y[p]; }
            switch (h)
            {
                case WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin:
                case WdRelativeHorizontalPosition.wdRelativeHorizontalPositionColumn: ox = ps.LeftMargin; break;
                case WdRelativeHorizontalPosition.wdRelativeHorizontalPositionRightMarginArea: ox = ps.PageWidth - ps.RightMargin; break;
                case WdRelativeHorizontalPosition.wdRelativeHorizontalPositionCharacter: ox = ax; break;
                default: ox = 0; break;
            }
            switch (v)
            {
                case WdRelativeVerticalPosition.wdRelativeVerticalPositionMargin: oy = ps.TopMargin; break;
                case WdRelativeVerticalPosition.wdRelativeVerticalPositionParagraph:
                case WdRelativeVerticalPosition.wdRelativeVerticalPositionLine: oy = ay; break;
                case WdRelativeVerticalPosition.wdRelativeVerticalPositionBottomMarginArea: oy = ps.PageHeight - ps.BottomMargin; break;
                default: oy = 0; break;
            }
        }

        void PlaceBox(Shape shp, int page, float x, float y)
        {
            var tf = shp.TextFrame;
            if (shp.Line.Visible != MsoTriState.msoFalse)
            {
                var b = new Border { LineStyle = WdLineStyle.wdLineStyleSingle, LineWidth = (WdLineWidth)(int)Math.Max(1, shp.Line.Weight * 8) };
                Edge(page, x, y, x + shp.Width, y, b); Edge(page, x, y + shp.Height, x + shp.Width, y + shp.Height, b);
                Edge(page, x, y, x, y + shp.Height, b); Edge(page, x + shp.Width, y, x + shp.Width, y + shp.Height, b);
            }
            float ty = y + tf.MarginTop;
            int p0 = page;
            Flow(tf.Story, 0, tf.Story.Length, x + tf.MarginLeft, Math.Max(FontSize, shp.Width - tf.MarginLeft - tf.MarginRight), ref p0, ref ty, false, true);
        }

        /// <summary>Lines for the borders set on text (around it) and on paragraphs (the column's width).</summary>
        void TextBorders(Story story)
        {
            Where w = at[story];
            foreach (var kv in story.TextBorders)
            {
                int s = kv.Key.Start, e = Math.Max(s, kv.Key.End - 1);
                if (kv.Key.End <= s || e >= w.Page.Length) continue;
                var b = kv.Value;
                int page = w.Page[s];
                float x1 = w.X[s], y1 = w.Y[s], y2 = w.Y[e] + LineHeight;
                float x2 = w.Y[e] == w.Y[s] ? w.X[e] + CharWidth(story.Text[e]) : ps.LeftMargin + ps.TextWidth;
                if (b.Paragraph) { x1 = ps.LeftMargin; x2 = ps.LeftMargin + ps.TextWidth; }
                Edge(page, x1, y1, x2, y1, b.SideOrNull(WdBorderType.wdBorderTop));
                Edge(page, x1, y2, x2, y2, b.SideOrNull(WdBorderType.wdBorderBottom));
                Edge(page, x1, y1, x1, y2, b.SideOrNull(WdBorderType.wdBorderLeft));
                Edge(page, x2, y1, x2, y2, b.SideOrNull(WdBorderType.wdBorderRight));
            }
        }

        /// <summary>The header and footer on every page, their PAGE and NUMPAGES fields showing that page's numbers.</summary>
        void HeadersAndFooters()
        {
            var hs = new[] { doc.HeaderFooterOf(doc.Header.Story), doc.HeaderFooterOf(doc.Footer.Story) };
            foreach (var hf in hs)
            {
                hf.Story.Prune();
                if (hf.Story.Text.Trim('\r', ' ').Length == 0) continue;
                for (int page = 1; page <= Pages; page++)
                {
                    int first = Texts.Count;
                    float y = hf.IsHeader ? ps.HeaderDistance : ps.PageHeight - ps.FooterDistance - LineHeight * hf.Story.Text.TrimEnd('\r').Split('\r').Length;
                    int p0 = page;
                    Flow(hf.Story, 0, hf.Story.Length, ps.LeftMargin, ps.TextWidth, ref p0, ref y, false, true);
                    foreach (var f in hf.Story.FieldList.Where(f => f.Type == WdFieldType.wdFieldPage || f.Type == WdFieldType.wdFieldNumPages))
                    {
                        string shown = f.Type == WdFieldType.wdFieldPage ? page.ToString() : Pages.ToString();
                        string old = f.Span.Text;
                        for (int n = first; n < Texts.Count; n++)
                        {
                            int ix = Texts[n].Text.IndexOf(old, StringComparison.Ordinal);
                            if (ix >= 0 && old.Length > 0) { Texts[n].Text = Texts[n].Text.Substring(0, ix) + shown + Texts[n].Text.Substring(ix + old.Length); break; }
                        }
                    }
                }
            }
        }
    }
}
