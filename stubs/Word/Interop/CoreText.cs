// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): the text store of a story and its
// single edit primitive. A story's text is one string with '\r' ending every paragraph (a table cell ends with
// "\r\a"). Every object anchored in the text is a TextSpan registered with its story; ReplaceText is the one
// edit that changes the text, and it moves or trims every registered span.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>A [Start, End) stretch of a story's text that follows edits. Owner is the object it anchors.</summary>
    internal partial class TextSpan
    {
        internal Story Story;
        internal int Start;
        internal int End;
        internal object Owner;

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
        /// <summary>Spans kept alive by the story (bookmarks, tables, content controls, ...).</summary>
        internal readonly List<TextSpan> Spans = new List<TextSpan>();
        /// <summary>Spans that follow edits only while someone holds them (Range objects).</summary>
        readonly List<WeakReference<TextSpan>> weakSpans = new List<WeakReference<TextSpan>>();

        internal Story(Document document) { Document = document; }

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
        /// insertion point takes the insertion in, a span ending there does not). The story keeps its final '\r'.
        /// </summary>
        internal void ReplaceText(int start, int end, string text)
        {
            if (text == null) text = "";
            if (start < 0) start = 0;
            if (end > Text.Length) end = Text.Length;
            if (end < start) end = start;
            string newText = Text.Substring(0, start) + text + Text.Substring(end);
            if (!newText.EndsWith("\r")) newText += "\r";
            int delta = text.Length - (end - start);
            Text = newText;
            foreach (var s in Spans) Shift(s, start, end, delta);
            for (int i = weakSpans.Count - 1; i >= 0; i--)
            {
                TextSpan s;
                if (weakSpans[i].TryGetTarget(out s)) Shift(s, start, end, delta);
                else weakSpans.RemoveAt(i);
            }
            Document.Saved = false;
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

    public partial class Document
    {
        /// <summary>The main text story.</summary>
        internal readonly Story Main;

        /// <summary>The edit primitive of the main story (see Story.ReplaceText).</summary>
        internal void ReplaceText(int start, int end, string text) { Main.ReplaceText(start, end, text); }
    }
}
