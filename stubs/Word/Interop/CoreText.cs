// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): the text store of a story and its
// single edit primitive. A story's text is one string with '\r' ending every paragraph (a table cell ends with
// "\r\a"). Every object anchored in the text is a TextSpan registered with its story; ReplaceText is the one
// edit that changes the text, and it moves or trims every registered span.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>A [Start, End) stretch of a story's text that follows edits. Owner is the object it anchors.</summary>
    internal partial class TextSpan
    {
        internal Story Story;
        internal int Start;
        internal int End;
        internal object Owner;
        /// <summary>Set when an edit removed all of the span's text (the object it anchors is gone, as in Word).</summary>
        internal bool Removed;

        internal TextSpan(Story story, int start, int end, object owner)
        {
            Story = story; Start = start; End = end; Owner = owner;
        }

        internal string Text { get { return Story.Text.Substring(Start, End - Start); } }
    }

    /// <summary>One story (main text, a header, a text frame, a comment): its text and the spans anchored in it.</summary>
    internal partial class Story
    {
        internal readonly Document Document;
        internal string Text = "\r";
        /// <summary>The format of each character of Text (same length); a '\r' also carries its paragraph's format.</summary>
        internal readonly List<Fmt> Formats = new List<Fmt> { new Fmt() };
        /// <summary>Spans kept alive by the story (bookmarks, tables, content controls, ...).</summary>
        internal readonly List<TextSpan> Spans = new List<TextSpan>();
        /// <summary>Spans that follow edits only while someone holds them (Range objects).</summary>
        readonly List<WeakReference<TextSpan>> weakSpans = new List<WeakReference<TextSpan>>();

        internal Story(Document document) { Document = document; document.StoryList.Add(this); }

        internal int Length { get { return Text.Length; } }

        internal TextSpan AddSpan(int start, int end, object owner)
        {
            var s = new TextSpan(this, start, end, owner);
            Spans.Add(s);
            return s;
        }

        internal TextSpan AddWeakSpan(int start, int end, object owner)
        {
            var s = new TextSpan(this, start, end, owner);
            weakSpans.Add(new WeakReference<TextSpan>(s));
            return s;
        }

        internal void RemoveSpan(TextSpan span) { Spans.Remove(span); }

        /// <summary>
        /// The edit primitive: replaces Text[start, end) by text and moves every registered span.
        /// Positions before the edit stay, positions after it shift; positions inside the replaced stretch go to
        /// its start. A span that holds the whole replaced stretch holds the new text (a span starting at an
        /// insertion point takes the insertion in, a span ending there does not). A kept span whose text is all
        /// replaced is removed (Removed is set), as Word deletes a bookmark whose text is deleted or retyped;
        /// Range spans only shrink. The story keeps its final '\r'.
        /// </summary>
        internal void ReplaceText(int start, int end, string text)
        {
            if (text == null) text = "";
            if (start < 0) start = 0;
            if (end > Text.Length) end = Text.Length;
            if (end < start) end = start;
            string newText = Text.Substring(0, start) + text + Text.Substring(end);
            // new characters take the format of the character before them (of the one after them at the start
            // of a paragraph or cell); a new paragraph mark takes the paragraph format of the paragraph it splits
            Fmt before = start > 0 && Text[start - 1] != '\r' && Text[start - 1] != '\a'
                ? Formats[start - 1] : Formats[Math.Min(end, Formats.Count - 1)];
            int nextMark = Text.IndexOf('\r', end);
            Fmt para = Formats[nextMark < 0 ? Formats.Count - 1 : nextMark];
            var added = new Fmt[text.Length];
            for (int i = 0; i < text.Length; i++) added[i] = text[i] == '\r' ? before.WithParagraph(para) : before;
            Formats.RemoveRange(start, end - start);
            Formats.InsertRange(start, added);
            if (!newText.EndsWith("\r")) { newText += "\r"; Formats.Add(para); }
            int delta = text.Length - (end - start);
            Text = newText;
            if (end > start)
                foreach (var s in Spans.Where(x => Swallowed(x, start, end)).ToList()) { s.Removed = true; Spans.Remove(s); }
            foreach (var s in Spans) Shift(s, start, end, delta);
            for (int i = weakSpans.Count - 1; i >= 0; i--)
            {
                TextSpan s;
                if (weakSpans[i].TryGetTarget(out s)) Shift(s, start, end, delta);
                else weakSpans.RemoveAt(i);
            }
            Document.Saved = false;
        }

        /// <summary>Sets the format of the characters [start, end) through change, sharing the results.</summary>
        internal void SetFormat(int start, int end, Action<Fmt> change)
        {
            var done = new Dictionary<Fmt, Fmt>();
            for (int i = start; i < end && i < Formats.Count; i++)
            {
                Fmt f;
                if (!done.TryGetValue(Formats[i], out f)) { f = Formats[i].Clone(); change(f); done[Formats[i]] = f; }
                Formats[i] = f;
            }
        }

        /// <summary>Start of the paragraph holding pos.</summary>
        internal int ParagraphStart(int pos)
        {
            if (pos <= 0) return 0;
            int i = Text.LastIndexOf('\r', Math.Min(pos, Text.Length) - 1);
            return i + 1;
        }

        /// <summary>End of the word at pos as Word counts words: a run of letters or digits, or one other
        /// character (each CJK character is a word), with the spaces after it.</summary>
        internal int WordEnd(int pos)
        {
            string t = Text;
            if (pos >= t.Length) return pos;
            if (char.IsLetterOrDigit(t[pos]) && t[pos] < 0x2E80)
                while (pos < t.Length && char.IsLetterOrDigit(t[pos]) && t[pos] < 0x2E80) pos++;
            else pos++;
            while (pos < t.Length && t[pos] == ' ') pos++;
            return pos;
        }

        /// <summary>End (after its '\r') of the paragraph holding pos.</summary>
        internal int ParagraphEnd(int pos)
        {
            int i = Text.IndexOf('\r', Math.Min(Math.Max(pos, 0), Text.Length - 1));
            return i < 0 ? Text.Length : i + 1;
        }

        /// <summary>Does replacing [start, end) remove all of the span (an empty span on its edge stays)?</summary>
        static bool Swallowed(TextSpan s, int start, int end)
        {
            if (s.Start < start || s.End > end) return false;
            return s.Start < s.End || s.Start > start && s.Start < end;
        }

        static void Shift(TextSpan s, int start, int end, int delta)
        {
            s.Start = MoveStart(s.Start, start, end, delta);
            s.End = MoveEnd(s.End, start, end, delta);
            if (s.End < s.Start) s.End = s.Start;
        }

        static int MoveStart(int p, int start, int end, int delta)
        {
            if (p <= start) return p;
            if (p >= end) return p + delta;
            return start;
        }

        static int MoveEnd(int p, int start, int end, int delta)
        {
            if (p <= start) return p;
            if (p >= end) return p + delta;
            return start;
        }
    }

    /// <summary>The format of one character (and, on a paragraph mark, of its paragraph).</summary>
    internal sealed partial class Fmt
    {
        // character
        internal string Name = "宋体", NameFarEast = "宋体";
        internal float Size = 10.5f;
        internal int Bold, Italic, Superscript, Position, Scaling = 100;
        internal WdUnderline Underline = WdUnderline.wdUnderlineNone;
        internal WdColor Color = WdColor.wdColorAutomatic;
        internal WdColorIndex ColorIndex = WdColorIndex.wdAuto, Highlight = WdColorIndex.wdAuto;
        internal WdLigatures Ligatures = WdLigatures.wdLigaturesNone;
        internal float FitTextWidth;
        // paragraph
        internal WdParagraphAlignment Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
        internal WdLineSpacing LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
        internal float LineSpacing = 12f, SpaceBefore, SpaceAfter, LeftIndent, FirstLineIndent;
        internal float LineUnitBefore, LineUnitAfter, CharacterUnitLeftIndent, CharacterUnitFirstLineIndent;
        internal int SpaceBeforeAuto, SpaceAfterAuto, DisableLineHeightGrid, WordWrap = -1, HangingPunctuation = -1;
        internal int AutoAdjustRightIndent = -1;
        internal WdBaselineAlignment BaseLineAlignment = WdBaselineAlignment.wdBaselineAlignAuto;
        internal TabPos[] TabStops = new TabPos[0];
        /// <summary>The automatic list number shown before the paragraph (with the character after it), if any.</summary>
        internal string ListString;

        internal Fmt Clone() { return (Fmt)MemberwiseClone(); }

        /// <summary>This character format with the paragraph format of p.</summary>
        internal Fmt WithParagraph(Fmt p)
        {
            var f = Clone();
            f.Alignment = p.Alignment; f.LineSpacingRule = p.LineSpacingRule; f.LineSpacing = p.LineSpacing;
            f.SpaceBefore = p.SpaceBefore; f.SpaceAfter = p.SpaceAfter; f.LeftIndent = p.LeftIndent;
            f.FirstLineIndent = p.FirstLineIndent; f.LineUnitBefore = p.LineUnitBefore; f.LineUnitAfter = p.LineUnitAfter;
            f.CharacterUnitLeftIndent = p.CharacterUnitLeftIndent;
            f.CharacterUnitFirstLineIndent = p.CharacterUnitFirstLineIndent; f.SpaceBeforeAuto = p.SpaceBeforeAuto;
            f.SpaceAfterAuto = p.SpaceAfterAuto; f.DisableLineHeightGrid = p.DisableLineHeightGrid;
            f.WordWrap = p.WordWrap; f.HangingPunctuation = p.HangingPunctuation;
            f.AutoAdjustRightIndent = p.AutoAdjustRightIndent; f.BaseLineAlignment = p.BaseLineAlignment;
            f.TabStops = p.TabStops; f.ListString = p.ListString;
            return f;
        }
    }

    public partial class Document
    {
        /// <summary>Every story of the document: the main text, headers and footers, text frames, comments.</summary>
        internal readonly List<Story> StoryList = new List<Story>();

        /// <summary>The main text story.</summary>
        internal readonly Story Main;

        /// <summary>The edit primitive of the main story (see Story.ReplaceText).</summary>
        internal void ReplaceText(int start, int end, string text) { Main.ReplaceText(start, end, text); }
    }
}
