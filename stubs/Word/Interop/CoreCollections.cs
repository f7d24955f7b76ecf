// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): Paragraphs/Paragraph,
// Bookmarks/Bookmark (spans that follow edits), Editors (editable ranges of a protected document) and the
// automatic list numbers (Lists/List/ListFormat). Collections are 1-based as in Word.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>The paragraphs that the stretch [start, end) of a story touches.</summary>
    public partial class Paragraphs : IEnumerable
    {
        readonly Story story;
        readonly List<int> starts = new List<int>();

        internal Paragraphs(Story story, int start, int end)
        {
            this.story = story;
            int p = story.ParagraphStart(start);
            do { starts.Add(p); p = story.ParagraphEnd(p); } while (p < end && p < story.Length);
        }

        public int Count { get { return starts.Count; } }

        public Paragraph this[int Index] { get { return new Paragraph(story, starts[Index - 1]); } }

        public IEnumerator GetEnumerator() { return starts.Select(s => new Paragraph(story, s)).ToList().GetEnumerator(); }
    }

    public partial class Paragraph
    {
        readonly Range range;
        internal Paragraph(Story story, int start) { range = new Range(story, start, story.ParagraphEnd(start)); }

        /// <summary>The paragraph with its paragraph mark.</summary>
        public Range Range { get { return new Range(range.Story, range.Start, range.End); } }
    }

    /// <summary>The words of a range, each a Range.</summary>
    public partial class Words : IEnumerable
    {
        readonly List<Range> words = new List<Range>();

        internal Words(Range range)
        {
            var st = range.Story;
            for (int p = range.Start; p < range.End; )
            {
                int e = Math.Min(st.WordEnd(p), range.End);
                words.Add(new Range(st, p, e));
                p = e;
            }
        }

        public IEnumerator GetEnumerator() { return words.GetEnumerator(); }
    }

    /// <summary>The bookmarks of a document (by name, as Word lists them), or those a range touches (by place).</summary>
    public partial class Bookmarks : IEnumerable
    {
        readonly Document doc;
        readonly Range within;
        /// <summary>Every bookmark of the document, by name (kept on the document's own collection).</summary>
        readonly Dictionary<string, Bookmark> all;

        internal Bookmarks(Document doc, Range within)
        {
            this.doc = doc; this.within = within;
            all = within == null ? new Dictionary<string, Bookmark>(StringComparer.OrdinalIgnoreCase) : doc.Bookmarks.all;
        }

        IEnumerable<Bookmark> Items()
        {
            foreach (var gone in all.Values.Where(b => b.Span.Removed).ToList()) all.Remove(gone.Name);
            var list = all.Values.AsEnumerable();
            if (within != null)
            {
                int s = within.Start, e = within.End;
                // a range's bookmarks come in the order of their place in the text
                return list.Where(b => b.Span.Story == within.Story &&
                    (s == e ? b.Start <= s && s <= b.End : b.Start < e && b.End > s || b.Start == b.End && b.Start >= s && b.Start <= e))
                    .OrderBy(b => b.Start).ThenBy(b => b.End);
            }
            return list.OrderBy(b => b.Name, StringComparer.OrdinalIgnoreCase);
        }

        public int Count { get { return Items().Count(); } }

        public IEnumerator GetEnumerator() { return Items().ToList().GetEnumerator(); }

        public bool Exists(string Name) { return Items().Any(b => string.Equals(b.Name, Name, StringComparison.OrdinalIgnoreCase)); }

        /// <summary>By name or by 1-based number.</summary>
        internal Bookmark this[object Index]
        {
            get
            {
                var name = Index as string;
                if (name == null) return Items().ElementAt(Convert.ToInt32(Index) - 1);
                var b = Items().FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                if (b == null) throw new COMException("The requested member of the collection does not exist.");
                return b;
            }
        }

        public Bookmark get_Item(ref object Index) { return this[Index]; }

        /// <summary>Adds a bookmark over Range (over this collection's range, or the selection, when omitted);
        /// a bookmark of the same name moves there. Names are Word's: 1 to 40 letters, digits or underscores,
        /// not starting with a digit.</summary>
        public Bookmark Add(string Name, object Range = null)
        {
            if (Name == null || !System.Text.RegularExpressions.Regex.IsMatch(Name, @"^(?!\d)\w{1,40}$"))
                throw new COMException("Bad bookmark name.");
            var r = Range as Range ?? within ?? doc.ActiveWindow.Selection.Range;
            Bookmark old;
            if (all.TryGetValue(Name, out old)) old.Delete();
            var b = new Bookmark(doc, Name, r.Story.AddSpan(r.Start, r.End, null));
            all[Name] = b;
            return b;
        }

        public Bookmark Add(string Name, ref object Range) { return Add(Name, Range); }

        internal void Remove(Bookmark b) { all.Remove(b.Name); }
    }

    public partial class Bookmark
    {
        readonly Document doc;
        internal readonly TextSpan Span;

        internal Bookmark(Document doc, string name, TextSpan span)
        {
            this.doc = doc; Name = name; Span = span; span.Owner = this;
        }

        public string Name { get; private set; }
        public int Start { get { return Span.Start; } }
        public int End { get { return Span.End; } }
        public Range Range { get { return new Range(Span.Story, Span.Start, Span.End); } }

        public void Select() { Range.Select(); }

        public void Delete()
        {
            Span.Story.RemoveSpan(Span);
            doc.Bookmarks.Remove(this);
        }
    }

    /// <summary>The editors of a range: adding one marks the range as editable in a protected document.</summary>
    public partial class Editors
    {
        /// <summary>Owner of a span that an editor may change in a protected document.</summary>
        internal sealed class Editable { internal object Editor; }

        readonly Range range;
        internal Editors(Range range) { this.range = range; }

        public void Add(object EditorID)
        {
            range.Story.AddSpan(range.Start, range.End, new Editable { Editor = EditorID });
        }
    }

    /// <summary>The lists of a story: the runs of paragraphs that carry automatic numbers.</summary>
    public partial class Lists : IEnumerable
    {
        readonly Story story;
        internal Lists(Story story) { this.story = story; }

        public IEnumerator GetEnumerator()
        {
            var lists = new List<List>();
            int runStart = -1;
            for (int p = 0; p < story.Length; p = story.ParagraphEnd(p))
            {
                bool numbered = story.Formats[story.ParagraphEnd(p) - 1].ListString != null;
                if (numbered && runStart < 0) runStart = p;
                if (!numbered && runStart >= 0) { lists.Add(new List(story, runStart, p)); runStart = -1; }
            }
            if (runStart >= 0) lists.Add(new List(story, runStart, story.Length));
            return lists.GetEnumerator();
        }
    }

    public partial class List
    {
        readonly Range range;
        internal List(Story story, int start, int end) { range = new Range(story, start, end); }

        public void ConvertNumbersToText(ref object NumberType) { ListFormat.Convert(range.Story, range.Start, range.End); }
    }

    public partial class ListFormat
    {
        readonly Range range;
        internal ListFormat(Range range) { this.range = range; }

        public void ConvertNumbersToText(object NumberType = null) { Convert(range.Story, range.Start, range.End); }

        /// <summary>Writes the automatic number of each paragraph in [start, end) as text at its start.</summary>
        internal static void Convert(Story story, int start, int end)
        {
            var r = new Range(story, start, end);
            foreach (Paragraph p in r.Paragraphs)
            {
                var pr = p.Range;
                int mark = pr.End - 1;
                string number = story.Formats[mark].ListString;
                if (number == null) continue;
                story.SetFormat(mark, mark + 1, f => f.ListString = null);
                story.ReplaceText(pr.Start, pr.Start, number);
            }
        }
    }

    /// <summary>The equations (spans owned by an OMath, as the .docx reader registers them) a range touches.</summary>
    public partial class OMaths
    {
        readonly Range range;
        internal OMaths(Range range) { this.range = range; }

        public int Count
        {
            get
            {
                int s = range.Start, e = range.End;
                return range.Story.Spans.Count(x => x.Owner is OMath && (s == e ? x.Start <= s && s < x.End : x.Start < e && x.End > s));
            }
        }
    }

    /// <summary>Owner of the span of an equation.</summary>
    internal sealed class OMath { }

    public partial class Range
    {
        public Words Words { get { return new Words(this); } }

        public ListFormat ListFormat { get { return new ListFormat(this); } }

        public int Delete(ref object Unit, ref object Count) { return Delete(Unit, Count); }

        /// <summary>Puts the text of the range, with its formats, on the clipboard.</summary>
        public void Copy() { Clip.Take(Story, Start, End); }
    }
}
