// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): Range, a stretch of a story's text.
// A Range follows edits made elsewhere (its span is registered with the story) and edits through the edit
// primitive Story.ReplaceText.
using System;
using System.Linq;
using System.Reflection;

namespace Microsoft.Office.Interop.Word
{
    public partial class Range
    {
        internal readonly Story Story;
        internal readonly TextSpan Span;

        internal Range(Story story, int start, int end)
        {
            Story = story;
            start = Math.Max(0, Math.Min(start, story.Length));
            end = Math.Max(start, Math.Min(end, story.Length));
            Span = story.AddWeakSpan(start, end, this);
        }

        /// <summary>True when an optional COM argument was given (not null, not Type.Missing).</summary>
        internal static bool Given(object o) { return o != null && !(o is Missing); }

        internal Document Document { get { return Story.Document; } }
        internal Application Application { get { return Story.Document.Application; } }

        public int Start
        {
            get { return Span.Start; }
            set { Span.Start = Math.Max(0, Math.Min(value, Story.Length)); if (Span.End < Span.Start) Span.End = Span.Start; }
        }

        public int End
        {
            get { return Span.End; }
            set { Span.End = Math.Max(0, Math.Min(value, Story.Length)); if (Span.Start > Span.End) Span.Start = Span.End; }
        }

        /// <summary>The text of the range; setting it replaces the text and the range then holds the new text.</summary>
        public string Text
        {
            get { return Story.Text.Substring(Start, End - Start); }
            set
            {
                int s = Start, e = End;
                // Word keeps the story's final paragraph mark and the end-of-cell mark
                if (e == Story.Length && e > s && !(value ?? "").EndsWith("\r")) e--;
                if (e - s >= 2 && Story.Text.Substring(e - 2, 2) == "\r\a") e -= 2;
                value = (value ?? "").Replace("\r\n", "\r").Replace('\n', '\r');
                Story.ReplaceText(s, e, value);
                Span.Start = s; Span.End = s + value.Length;
            }
        }

        public Font Font { get { return new Font(this); } }
        public ParagraphFormat ParagraphFormat { get { return new ParagraphFormat(this); } }
        Find find;
        /// <summary>The range's Find (its settings stay with the range, as in Word).</summary>
        public Find Find { get { return find ?? (find = new Find(this)); } }
        public Paragraphs Paragraphs { get { return new Paragraphs(Story, Start, End); } }
        public Bookmarks Bookmarks { get { return new Bookmarks(Story.Document, this); } }

        public WdColorIndex HighlightColorIndex
        {
            get { return new Font(this).Core.Uniform(f => f.Highlight, (WdColorIndex)9999999); }
            set { Story.SetFormat(Start, End, f => f.Highlight = value); }
        }

        /// <summary>The width in points that the text of the range is fitted into (0: not fitted).</summary>
        public float FitTextWidth
        {
            get { return new Font(this).Core.Uniform(f => f.FitTextWidth, 9999999f); }
            set { Story.SetFormat(Start, End, f => f.FitTextWidth = value); }
        }

        /// <summary>Makes the range the selection of the active window.</summary>
        public void Select()
        {
            Application.SelectRange(this);
        }

        /// <summary>Deletes the text of the range (Word keeps the story's final paragraph mark); returns 1 if
        /// something was deleted.</summary>
        public int Delete(object Unit = null, object Count = null)
        {
            int s = Start, e = End;
            if (s == e)
            {
                // an empty range deletes Count characters after it (before it when Count is negative)
                int n = Given(Count) ? Convert.ToInt32(Count) : 1;
                if (n < 0) { e = s; s = Math.Max(0, s + n); } else e = Math.Min(Story.Length - 1, s + n);
            }
            if (e == Story.Length) e--;
            // a cell's end mark stays, unless the range holds its whole table (then the table goes with the text)
            if (e - s >= 2 && Story.Text.Substring(e - 2, 2) == "\r\a" && !Story.TableList.Any(t => t.RowList.Count > 0 && t.Start >= s && t.End == e)) e -= 2;
            if (e <= s) return 0;
            Story.ReplaceText(s, e, "");
            Span.Start = s; Span.End = s;
            return 1;
        }

        /// <summary>Inserts text after the range and extends the range over it.</summary>
        public void InsertAfter(string Text)
        {
            int s = Start, e = End;
            Text = (Text ?? "").Replace("\r\n", "\r").Replace('\n', '\r');
            Story.ReplaceText(e, e, Text);
            Span.Start = s; Span.End = e + Text.Length;
        }
    }
}
