// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): Font and ParagraphFormat of a range
// (read from and written to the per-character formats of the story) or, for Find/Replacement, a set of wanted
// format values; TabStops of a paragraph.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    internal struct TabPos
    {
        internal float Position;
        internal WdTabAlignment Alignment;
        internal WdTabLeader Leader;
    }

    /// <summary>What Font and ParagraphFormat share: a range they read and write, or a wanted-format set.</summary>
    internal sealed class FormatCore
    {
        internal readonly Range Range;
        readonly Func<IEnumerable<Fmt>> formats;
        internal readonly Action<Action<Fmt>> Apply;
        /// <summary>For Find/Replacement: the format values asked for, by property name.</summary>
        internal readonly Dictionary<string, Action<Fmt>> Wanted;
        internal readonly Dictionary<string, Func<Fmt, bool>> Tests;

        internal FormatCore(Range range, Func<IEnumerable<Fmt>> formats, Action<Action<Fmt>> apply)
        {
            Range = range; this.formats = formats; Apply = apply;
            if (range == null)
            {
                Wanted = new Dictionary<string, Action<Fmt>>();
                Tests = new Dictionary<string, Func<Fmt, bool>>();
            }
        }

        /// <summary>The value all read formats share, or mixed (Word's wdUndefined) when they differ.</summary>
        internal T Uniform<T>(Func<Fmt, T> get, T mixed)
        {
            bool first = true; T v = default(T);
            foreach (var f in formats())
            {
                T x = get(f);
                if (first) { v = x; first = false; }
                else if (!EqualityComparer<T>.Default.Equals(v, x)) return mixed;
            }
            return v;
        }

        internal T Get<T>(string name, Func<Fmt, T> get, T mixed)
        {
            if (Range == null)
            {
                Action<Fmt> a;
                if (!Wanted.TryGetValue(name, out a)) return mixed;
                var f = new Fmt(); a(f); return get(f);
            }
            return Uniform(get, mixed);
        }

        internal void Set<T>(string name, Func<Fmt, T> get, Action<Fmt> set)
        {
            if (Range == null)
            {
                Wanted[name] = set;
                var f = new Fmt(); set(f); T v = get(f);
                Tests[name] = g => EqualityComparer<T>.Default.Equals(get(g), v);
                return;
            }
            Apply(set);
        }

        /// <summary>Find: does a character (or its paragraph) have every wanted value?</summary>
        internal bool Matches(Fmt f) { return Tests.Values.All(t => t(f)); }

        internal void ClearWanted() { Wanted.Clear(); Tests.Clear(); }
    }

    public partial class Font
    {
        internal readonly FormatCore Core;

        readonly Selection selection;

        internal Font(Range range, Selection selection = null)
        {
            this.selection = selection;
            Core = new FormatCore(range, Chars, set =>
            {
                // at an insertion point the format waits for the text typed next
                if (selection != null && range.Start == range.End) selection.Pending.Add(set);
                else range.Story.SetFormat(range.Start, range.End, set);
            });
        }

        internal Font() { Core = new FormatCore(null, null, null); }

        /// <summary>The formats of the range's characters; at an insertion point, the format text typed there
        /// gets (the character before it, with what was set there).</summary>
        IEnumerable<Fmt> Chars()
        {
            var r = Core.Range; var st = r.Story;
            if (r.Start == r.End)
            {
                int at = r.Start > 0 && st.Text[r.Start - 1] != '\r' && st.Text[r.Start - 1] != '\a' ? r.Start - 1 : Math.Min(r.Start, st.Length - 1);
                var f = st.Formats[at];
                if (selection != null && selection.Pending.Count > 0) { f = f.Clone(); foreach (var a in selection.Pending) a(f); }
                yield return f;
                yield break;
            }
            for (int i = r.Start; i < r.End && i < st.Formats.Count; i++) yield return st.Formats[i];
        }

        public string Name { get { return Core.Get("Name", f => f.Name, ""); } set { Core.Set("Name", f => f.Name, f => f.Name = value); } }
        public string NameFarEast { get { return Core.Get("NameFarEast", f => f.NameFarEast, ""); } set { Core.Set("NameFarEast", f => f.NameFarEast, f => f.NameFarEast = value); } }
        public float Size { get { return Core.Get("Size", f => f.Size, 9999999f); } set { Core.Set("Size", f => f.Size, f => f.Size = value); } }
        public int Bold { get { return Core.Get("Bold", f => f.Bold, 9999999); } set { Core.Set("Bold", f => f.Bold, f => f.Bold = value != 0 ? -1 : 0); } }
        public int Italic { get { return Core.Get("Italic", f => f.Italic, 9999999); } set { Core.Set("Italic", f => f.Italic, f => f.Italic = value != 0 ? -1 : 0); } }
        public int Superscript { get { return Core.Get("Superscript", f => f.Superscript, 9999999); } set { Core.Set("Superscript", f => f.Superscript, f => f.Superscript = value != 0 ? -1 : 0); } }
        public int Position { get { return Core.Get("Position", f => f.Position, 9999999); } set { Core.Set("Position", f => f.Position, f => f.Position = value); } }
        public int Scaling { get { return Core.Get("Scaling", f => f.Scaling, 9999999); } set { Core.Set("Scaling", f => f.Scaling, f => f.Scaling = value); } }
        public WdUnderline Underline { get { return Core.Get("Underline", f => f.Underline, (WdUnderline)9999999); } set { Core.Set("Underline", f => f.Underline, f => f.Underline = value); } }
        public WdColor Color { get { return Core.Get("Color", f => f.Color, (WdColor)9999999); } set { Core.Set("Color", f => f.Color, f => f.Color = value); } }
        public WdColorIndex ColorIndex { get { return Core.Get("ColorIndex", f => f.ColorIndex, (WdColorIndex)9999999); } set { Core.Set("ColorIndex", f => f.ColorIndex, f => f.ColorIndex = value); } }
        public WdLigatures Ligatures { get { return Core.Get("Ligatures", f => f.Ligatures, (WdLigatures)9999999); } set { Core.Set("Ligatures", f => f.Ligatures, f => f.Ligatures = value); } }
    }

    public partial class ParagraphFormat
    {
        internal readonly FormatCore Core;

        internal ParagraphFormat(Range range)
        {
            Core = new FormatCore(range, () => Marks().Select(i => range.Story.Formats[i]),
                set => { foreach (int i in Marks().ToList()) range.Story.SetFormat(i, i + 1, set); });
        }

        internal ParagraphFormat() { Core = new FormatCore(null, null, null); }

        /// <summary>The paragraph marks of the paragraphs the range touches.</summary>
        internal IEnumerable<int> Marks()
        {
            var r = Core.Range; var st = r.Story;
            int p = st.ParagraphStart(r.Start);
            do
            {
                int e = st.ParagraphEnd(p);
                yield return e - 1;
                p = e;
            } while (p < r.End && p < st.Length);
        }

        public WdParagraphAlignment Alignment { get { return Core.Get("Alignment", f => f.Alignment, (WdParagraphAlignment)9999999); } set { Core.Set("Alignment", f => f.Alignment, f => f.Alignment = value); } }
        public WdLineSpacing LineSpacingRule { get { return Core.Get("LineSpacingRule", f => f.LineSpacingRule, (WdLineSpacing)9999999); } set { Core.Set("LineSpacingRule", f => f.LineSpacingRule, f => { f.LineSpacingRule = value; if (value == WdLineSpacing.wdLineSpaceSingle) f.LineSpacing = 12f; }); } }
        public float LineSpacing { get { return Core.Get("LineSpacing", f => f.LineSpacing, 9999999f); } set { Core.Set("LineSpacing", f => f.LineSpacing, f => f.LineSpacing = value); } }
        public float SpaceBefore { get { return Core.Get("SpaceBefore", f => f.SpaceBefore, 9999999f); } set { Core.Set("SpaceBefore", f => f.SpaceBefore, f => f.SpaceBefore = value); } }
        public float SpaceAfter { get { return Core.Get("SpaceAfter", f => f.SpaceAfter, 9999999f); } set { Core.Set("SpaceAfter", f => f.SpaceAfter, f => f.SpaceAfter = value); } }
        public int SpaceBeforeAuto { get { return Core.Get("SpaceBeforeAuto", f => f.SpaceBeforeAuto, 9999999); } set { Core.Set("SpaceBeforeAuto", f => f.SpaceBeforeAuto, f => f.SpaceBeforeAuto = value); } }
        public int SpaceAfterAuto { get { return Core.Get("SpaceAfterAuto", f => f.SpaceAfterAuto, 9999999); } set { Core.Set("SpaceAfterAuto", f => f.SpaceAfterAuto, f => f.SpaceAfterAuto = value); } }
        public float LeftIndent { get { return Core.Get("LeftIndent", f => f.LeftIndent, 9999999f); } set { Core.Set("LeftIndent", f => f.LeftIndent, f => f.LeftIndent = value); } }
        public float FirstLineIndent { get { return Core.Get("FirstLineIndent", f => f.FirstLineIndent, 9999999f); } set { Core.Set("FirstLineIndent", f => f.FirstLineIndent, f => f.FirstLineIndent = value); } }
        public float LineUnitBefore { get { return Core.Get("LineUnitBefore", f => f.LineUnitBefore, 9999999f); } set { Core.Set("LineUnitBefore", f => f.LineUnitBefore, f => f.LineUnitBefore = value); } }
        public float LineUnitAfter { get { return Core.Get("LineUnitAfter", f => f.LineUnitAfter, 9999999f); } set { Core.Set("LineUnitAfter", f => f.LineUnitAfter, f => f.LineUnitAfter = value); } }
        public float CharacterUnitLeftIndent { get { return Core.Get("CharacterUnitLeftIndent", f => f.CharacterUnitLeftIndent, 9999999f); } set { Core.Set("CharacterUnitLeftIndent", f => f.CharacterUnitLeftIndent, f => f.CharacterUnitLeftIndent = value); } }
        public float CharacterUnitFirstLineIndent { get { return Core.Get("CharacterUnitFirstLineIndent", f => f.CharacterUnitFirstLineIndent, 9999999f); } set { Core.Set("CharacterUnitFirstLineIndent", f => f.CharacterUnitFirstLineIndent, f => f.CharacterUnitFirstLineIndent = value); } }
        public int DisableLineHeightGrid { get { return Core.Get("DisableLineHeightGrid", f => f.DisableLineHeightGrid, 9999999); } set { Core.Set("DisableLineHeightGrid", f => f.DisableLineHeightGrid, f => f.DisableLineHeightGrid = value); } }
        public int WordWrap { get { return Core.Get("WordWrap", f => f.WordWrap, 9999999); } set { Core.Set("WordWrap", f => f.WordWrap, f => f.WordWrap = value); } }
        public int HangingPunctuation { get { return Core.Get("HangingPunctuation", f => f.HangingPunctuation, 9999999); } set { Core.Set("HangingPunctuation", f => f.HangingPunctuation, f => f.HangingPunctuation = value); } }
        public int AutoAdjustRightIndent { get { return Core.Get("AutoAdjustRightIndent", f => f.AutoAdjustRightIndent, 9999999); } set { Core.Set("AutoAdjustRightIndent", f => f.AutoAdjustRightIndent, f => f.AutoAdjustRightIndent = value); } }
        public WdBaselineAlignment BaseLineAlignment { get { return Core.Get("BaseLineAlignment", f => f.BaseLineAlignment, (WdBaselineAlignment)9999999); } set { Core.Set("BaseLineAlignment", f => f.BaseLineAlignment, f => f.BaseLineAlignment = value); } }
        public TabStops TabStops { get { return new TabStops(this); } }
    }

    /// <summary>The tab stops of the paragraphs of a ParagraphFormat.</summary>
    public partial class TabStops
    {
        readonly ParagraphFormat format;
        internal TabStops(ParagraphFormat format) { this.format = format; }

        public void ClearAll() { format.Core.Apply(f => f.TabStops = new TabPos[0]); }

        public void Add(float Position, object Alignment = null, object Leader = null)
        {
            var t = new TabPos
            {
                Position = Position,
                Alignment = Range.Given(Alignment) ? (WdTabAlignment)Convert.ToInt32(Alignment) : WdTabAlignment.wdAlignTabLeft,
                Leader = Range.Given(Leader) ? (WdTabLeader)Convert.ToInt32(Leader) : WdTabLeader.wdTabLeaderSpaces
            };
            format.Core.Apply(f => f.TabStops = f.TabStops.Where(x => x.Position != Position).Concat(new[] { t }).OrderBy(x => x.Position).ToArray());
        }
    }
}
