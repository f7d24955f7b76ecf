// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): Borders and Border of cells, rows,
// tables, ranges and text. A side left unset (null) falls back to the row's and then the table's border when
// the page layout draws a table.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public partial class Borders
    {
        readonly Dictionary<WdBorderType, Border> sides = new Dictionary<WdBorderType, Border>();
        internal Borders() { }

        static readonly WdBorderType[] Outside = { WdBorderType.wdBorderTop, WdBorderType.wdBorderLeft, WdBorderType.wdBorderBottom, WdBorderType.wdBorderRight };
        static readonly WdBorderType[] Inside = { WdBorderType.wdBorderHorizontal, WdBorderType.wdBorderVertical };

        public Border this[WdBorderType Index]
        {
            get
            {
                Border b0;
                if (!sides.TryGetValue(Index, out b0)) sides[Index] = b0 = new Border();
                return b0;
            }
        }

        internal Border SideOrNull(WdBorderType side)
        {
            Border b;
            return sides.TryGetValue(side, out b) && b.style != null ? b : null;
        }

        void SetAll(WdBorderType[] which, System.Action<Border> set) { foreach (var t in which) set(this[t]); }

        public WdLineStyle OutsideLineStyle
        {
            get { return this[WdBorderType.wdBorderTop].LineStyle; }
            set { SetAll(Outside, b => b.LineStyle = value); }
        }
        public WdLineStyle InsideLineStyle
        {
            get { return this[WdBorderType.wdBorderHorizontal].LineStyle; }
            set { SetAll(Inside, b => b.LineStyle = value); }
        }
        public WdLineWidth OutsideLineWidth
        {
            get { return this[WdBorderType.wdBorderTop].LineWidth; }
            set { SetAll(Outside, b => b.LineWidth = value); }
        }
        public WdLineWidth InsideLineWidth
        {
            get { return this[WdBorderType.wdBorderHorizontal].LineWidth; }
            set { SetAll(Inside, b => b.LineWidth = value); }
        }
        public WdColor OutsideColor
        {
            get { return this[WdBorderType.wdBorderTop].Color; }
            set { SetAll(Outside, b => b.Color = value); }
        }
        public WdColor InsideColor
        {
            get { return this[WdBorderType.wdBorderHorizontal].Color; }
            set { SetAll(Inside, b => b.Color = value); }
        }
        public WdColorIndex OutsideColorIndex
        {
            get { return this[WdBorderType.wdBorderTop].ColorIndex; }
            set { SetAll(Outside, b => b.ColorIndex = value); }
        }
    }

    public partial class Border
    {
        internal WdLineStyle? style;

        internal Border() { LineWidth = WdLineWidth.wdLineWidth050pt; Color = WdColor.wdColorAutomatic; }

        public WdLineStyle LineStyle
        {
            get { return style ?? WdLineStyle.wdLineStyleNone; }
            set { style = value; }
        }
        public WdLineWidth LineWidth { get; set; }
        public WdColor Color { get; set; }
        public WdColorIndex ColorIndex { get; set; }
    }
}

namespace Microsoft.Office.Interop.Word
{
    internal partial class Story
    {
        /// <summary>Borders set on stretches of text (Font.Borders) and on paragraphs (ParagraphFormat.Borders).</summary>
        internal readonly List<KeyValuePair<TextSpan, Borders>> TextBorders = new List<KeyValuePair<TextSpan, Borders>>();

        internal Borders BordersOf(int start, int end, bool paragraph)
        {
            foreach (var kv in TextBorders)
                if (kv.Key.Start == start && kv.Key.End == end && kv.Value.Paragraph == paragraph) return kv.Value;
            var b = new Borders { Paragraph = paragraph };
            TextBorders.Add(new KeyValuePair<TextSpan, Borders>(AddSpan(start, end, b), b));
            return b;
        }
    }

    public partial class Borders
    {
        /// <summary>True for a paragraph's borders (they run the width of the column).</summary>
        internal bool Paragraph;
    }

    public partial class Font
    {
        /// <summary>The borders around the font's text.</summary>
        public Borders Borders
        {
            get
            {
                var r = Core.Range;
                return r == null ? new Borders() : r.Story.BordersOf(r.Start, r.End, false);
            }
        }
    }

    public partial class ParagraphFormat
    {
        /// <summary>The borders of the paragraphs the range touches.</summary>
        public Borders Borders
        {
            get
            {
                var r = Core.Range;
                if (r == null) return new Borders();
                string t = r.Story.Text;
                int s = r.Start > 0 ? t.LastIndexOf('\r', r.Start - 1) + 1 : 0;
                int e = t.IndexOf('\r', Math.Max(r.Start, r.End - 1));
                return r.Story.BordersOf(s, e < 0 ? t.Length : e + 1, true);
            }
        }
    }
}
