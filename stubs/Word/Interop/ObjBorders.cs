// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): Borders and Border of cells, rows,
// tables, ranges and text. A side left unset (null) falls back to the row's and then the table's border when
// the page layout draws a table.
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
