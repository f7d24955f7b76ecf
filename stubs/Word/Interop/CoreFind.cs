// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): Find and Replacement. Word's wildcard
// patterns are mapped to .NET regular expressions; wanted formats (Find.Font, Replacement.Font, ...) are matched
// against and applied to the story's character formats.
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
    public partial class Find
    {
        /// <summary>The range searched and moved onto what is found (a Range, or the Selection's range).</summary>
        readonly Range range;
        readonly Selection selection;
        Font font;
        Replacement replacement;

        internal Find(Range range) { this.range = range; }
        internal Find(Selection selection) { this.selection = selection; }

        Range Target { get { return selection != null ? selection.Rng : range; } }

        public string Text { get; set; } = "";
        public bool Forward { get; set; } = true;
        public bool MatchWildcards { get; set; }
        public Font Font { get { return font ?? (font = new Font()); } }
        public Replacement Replacement { get { return replacement ?? (replacement = new Replacement()); } }

        /// <summary>Forgets the wanted character formats.</summary>
        public void ClearFormatting() { Font.Core.ClearWanted(); }

        /// <summary>Execute with every argument by reference, as COM callers write it.</summary>
        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
            ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format,
            ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics,
            ref object MatchAlefHamza, ref object MatchControl)
        {
            return Execute(FindText, MatchCase, MatchWholeWord, MatchWildcards, MatchSoundsLike, MatchAllWordForms, Forward,
                Wrap, Format, ReplaceWith, Replace, MatchKashida, MatchDiacritics, MatchAlefHamza, MatchControl);
        }

        /// <summary>
        /// Looks for FindText (else Text) in the range (from the range's start to the story's end when it is
        /// empty), backwards when Forward is false; the range moves onto what is found. With Replace it replaces
        /// the first match (wdReplaceOne) or every match in the searched stretch (wdReplaceAll) by ReplaceWith
        /// (else Replacement.Text). Returns whether something was found.
        /// </summary>
        public bool Execute(object FindText = null, object MatchCase = null, object MatchWholeWord = null,
            object MatchWildcards = null, object MatchSoundsLike = null, object MatchAllWordForms = null,
            object Forward = null, object Wrap = null, object Format = null, object ReplaceWith = null,
            object Replace = null, object MatchKashida = null, object MatchDiacritics = null,
            object MatchAlefHamza = null, object MatchControl = null)
        {
            if (Range.Given(FindText)) Text = Convert.ToString(FindText);
            if (Range.Given(MatchWildcards)) this.MatchWildcards = Convert.ToBoolean(MatchWildcards);
            if (Range.Given(Forward)) this.Forward = Convert.ToBoolean(Forward);
            if (Range.Given(ReplaceWith)) Replacement.Text = Convert.ToString(ReplaceWith);
            bool matchCase = Range.Given(MatchCase) && Convert.ToBoolean(MatchCase);
            bool wholeWord = Range.Given(MatchWholeWord) && Convert.ToBoolean(MatchWholeWord);
            bool useFormat = !Range.Given(Format) || Convert.ToBoolean(Format);
            var replace = Range.Given(Replace) ? (WdReplace)Convert.ToInt32(Replace) : WdReplace.wdReplaceNone;

            Range r = Target;
            Story st = r.Story;
            int from = r.Start, to = r.End;
            if (from == to) { if (this.Forward) to = st.Length; else from = 0; }

            var regex = new Regex(Pattern(Text, this.MatchWildcards, wholeWord),
                (this.MatchWildcards || matchCase ? RegexOptions.None : RegexOptions.IgnoreCase) | RegexOptions.CultureInvariant);
            var wanted = useFormat ? Font.Core : null;
            if (wanted != null && wanted.Tests.Count == 0) wanted = null;

            if (replace == WdReplace.wdReplaceAll)
            {
                bool any = false;
                int pos = from;
                while (true)
                {
                    Match m = Next(regex, st, pos, to, true, wanted);
                    if (m == null) break;
                    string rep = Replacement.Expand(m, this.MatchWildcards);
                    st.ReplaceText(m.Index, m.Index + m.Length, rep);
                    Replacement.ApplyFormat(st, m.Index, m.Index + rep.Length);
                    to += rep.Length - m.Length;
                    pos = m.Index + rep.Length + (m.Length == 0 && rep.Length == 0 ? 1 : 0);
                    any = true;
                }
                return any;
            }

            Match found = Next(regex, st, from, to, this.Forward, wanted);
            if (found == null) return false;
            int s = found.Index, e = found.Index + found.Length;
            if (replace == WdReplace.wdReplaceOne)
            {
                string rep = Replacement.Expand(found, this.MatchWildcards);
                st.ReplaceText(s, e, rep);
                Replacement.ApplyFormat(st, s, s + rep.Length);
                e = s + rep.Length;
            }
            if (selection != null) selection.SetRange(s, e); else { r.Span.Start = s; r.Span.End = e; }
            return true;
        }

        static readonly Regex AnyRun = new Regex(@"[\s\S]+");

        /// <summary>The first (or, backwards, the last) non-empty match inside [from, to) whose characters all have
        /// the wanted format; an empty pattern with a wanted format finds a run of characters having it.</summary>
        static Match Next(Regex regex, Story st, int from, int to, bool forward, FormatCore wanted)
        {
            string text = st.Text.Substring(0, to);
            Match best = null;
            if (regex.ToString().Length == 0)
            {
                if (wanted == null) return null;
                for (int a = from; a < to; a++)
                {
                    if (!wanted.Matches(st.Formats[a])) continue;
                    int b = a;
                    while (b < to && wanted.Matches(st.Formats[b])) b++;
                    best = AnyRun.Match(text.Substring(0, b), a);
                    if (forward) return best;
                    a = b;
                }
                return best;
            }
            for (Match m = regex.Match(text, from); m.Success; m = regex.Match(text, m.Index + 1))
            {
                if (m.Length > 0 && (wanted == null || Enumerable.Range(m.Index, m.Length).All(i => wanted.Matches(st.Formats[i]))))
                {
                    if (forward) return m;
                    best = m;
                }
                if (m.Index + 1 > text.Length) break;
            }
            return best;
        }

        /// <summary>Word's search text as a .NET pattern.</summary>
        internal static string Pattern(string text, bool wildcards, bool wholeWord)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '^' && i + 1 < text.Length)
                {
                    string code = Caret(text, ref i);
                    sb.Append(Regex.Escape(code));
                    continue;
                }
                if (!wildcards) { sb.Append(Regex.Escape(c.ToString())); continue; }
                switch (c)
                {
                    case '?': sb.Append(@"[\s\S]"); break;
                    case '*': sb.Append(@"[\s\S]*?"); break;
                    case '@': sb.Append('+'); break;
                    case '<': sb.Append(@"\b(?=\w)"); break;
                    case '>': sb.Append(@"\b(?<=\w)"); break;
                    case '(': case ')': sb.Append(c); break;
                    case '{':
                        int close = text.IndexOf('}', i);
                        sb.Append(text, i, close - i + 1); i = close; break;
                    case '\\':
                        if (i + 1 < text.Length) { i++; sb.Append(Regex.Escape(text[i].ToString())); }
                        break;
                    case '[':
                        int j = i + 1;
                        sb.Append('[');
                        if (j < text.Length && text[j] == '!') { sb.Append('^'); j++; }
                        for (; j < text.Length && text[j] != ']'; j++)
                        {
                            char k = text[j];
                            if (k == '-') sb.Append('-');
                            else if (k == '\\' || k == '[' || k == '^') sb.Append('\\').Append(k);
                            else sb.Append(k);
                        }
                        sb.Append(']'); i = j; break;
                    default: sb.Append(Regex.Escape(c.ToString())); break;
                }
            }
            string p = sb.ToString();
            // Word ignores MatchWholeWord with wildcards
            return wholeWord && !wildcards && p.Length > 0 ? @"\b" + p + @"\b" : p;
        }

        /// <summary>Word's ^ codes: ^p and ^13 paragraph mark, ^t and ^9 tab, ^l and ^11 line break, ^^ a caret.</summary>
        internal static string Caret(string text, ref int i)
        {
            int j = i + 1;
            if (char.IsDigit(text[j]))
            {
                int k = j;
                while (k < text.Length && char.IsDigit(text[k])) k++;
                i = k - 1;
                return ((char)int.Parse(text.Substring(j, k - j))).ToString();
            }
            i = j;
            switch (text[j])
            {
                case 'p': return "\r";
                case 't': return "\t";
                case 'l': return "\v";
                default: return text[j].ToString();
            }
        }
    }

    public partial class Replacement
    {
        Font font;
        ParagraphFormat paragraphFormat;

        public string Text { get; set; } = "";
        public Font Font { get { return font ?? (font = new Font()); } }
        public ParagraphFormat ParagraphFormat { get { return paragraphFormat ?? (paragraphFormat = new ParagraphFormat()); } }

        /// <summary>True (-1): the replacement text is highlighted in Options.DefaultHighlightColorIndex.</summary>
        public int Highlight { get; set; }

        public void ClearFormatting()
        {
            Font.Core.ClearWanted(); ParagraphFormat.Core.ClearWanted(); Highlight = 0;
        }

        /// <summary>The replacement for a match: \n groups (wildcards), ^& the match, ^ codes.</summary>
        internal string Expand(Match m, bool wildcards)
        {
            var sb = new StringBuilder();
            string t = Text ?? "";
            for (int i = 0; i < t.Length; i++)
            {
                char c = t[i];
                if (wildcards && c == '\\' && i + 1 < t.Length && char.IsDigit(t[i + 1])) { sb.Append(m.Groups[t[i + 1] - '0'].Value); i++; }
                else if (wildcards && c == '\\' && i + 1 < t.Length) { sb.Append(t[i + 1]); i++; }
                else if (c == '^' && i + 1 < t.Length && t[i + 1] == '&') { sb.Append(m.Value); i++; }
                else if (c == '^' && i + 1 < t.Length) sb.Append(Find.Caret(t, ref i));
                else sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>Gives the replaced text [start, end) the wanted formats.</summary>
        internal void ApplyFormat(Story st, int start, int end)
        {
            foreach (var a in Font.Core.Wanted.Values) st.SetFormat(start, end, a);
            if (Highlight != 0)
            {
                var color = st.Document.Application.Options.DefaultHighlightColorIndex;
                st.SetFormat(start, end, f => f.Highlight = color);
            }
            if (ParagraphFormat.Core.Wanted.Count > 0)
                new ParagraphFormat(new Range(st, start, end)).Core.Apply(f => { foreach (var a in ParagraphFormat.Core.Wanted.Values) a(f); });
        }
    }
}
