// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): content controls, comments and
// fields, each a span of a story's text. A field's span holds its result text; its code is a story of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    internal partial class Story
    {
        internal readonly List<ContentControl> ControlList = new List<ContentControl>();
        internal readonly List<Field> FieldList = new List<Field>();

        internal List<T> Within<T>(List<T> list, Func<T, TextSpan> span, int start, int end)
        {
            return list.Where(x => span(x).Start >= start && span(x).End <= end && (span(x).End > span(x).Start || start == end || span(x).Start < end))
                       .OrderBy(x => span(x).Start).ToList();
        }
    }

    public partial class ContentControls : IEnumerable
    {
        readonly Story story;
        readonly Range range;
        internal ContentControls(Story story, Range range) { this.story = story; this.range = range; }

        List<ContentControl> Items
        {
            get
            {
                story.Prune();
                if (range == null) return story.ControlList.OrderBy(c => c.Span.Start).ToList();
                // the controls inside the range, and those that hold it
                return story.ControlList.Where(c => (c.Span.Start >= range.Start && c.Span.End <= range.End)
                    || (c.Span.Start <= range.Start && c.Span.End >= range.End && range.End > range.Start))
                    .OrderBy(c => c.Span.Start).ToList();
            }
        }

        public int Count { get { return Items.Count; } }
        public ContentControl this[object Index] { get { return Items[Convert.ToInt32(Index) - 1]; } }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

        /// <summary>A control of the given type over the range (over the selection when added to a document).</summary>
        public ContentControl Add(WdContentControlType Type = WdContentControlType.wdContentControlRichText, object Range = null)
        {
            var r = Range as Range ?? range;
            int s, e;
            if (r != null) { s = r.Start; e = r.End; }
            else { s = e = story.Document.Application.SelectionStartIn(story.Document); }
            var cc = new ContentControl(story, Type);
            cc.Span = story.AddSpan(s, e, cc);
            story.ControlList.Add(cc);
            return cc;
        }

        public ContentControl Add(WdContentControlType Type, ref object Range) { return Add(Type, Range); }
    }

    public partial class ContentControl
    {
        internal readonly Story Story;
        internal TextSpan Span;
        internal ContentControl(Story story, WdContentControlType type) { Story = story; Type = type; }

        public WdContentControlType Type { get; set; }
        public string Title { get; set; }
        internal string Tag;
        /// <summary>True: the control cannot be deleted.</summary>
        public bool LockContentControl { get; set; }
        public bool LockContents { get; set; }
        public Range Range { get { return new Range(Story, Span.Start, Span.End); } }

        /// <summary>Removes the control; with DeleteContents its text goes too.</summary>
        public void Delete(bool DeleteContents = false)
        {
            int s = Span.Start, e = Span.End;
            Story.RemoveSpan(Span);
            Story.ControlList.Remove(this);
            if (DeleteContents && e > s) Story.ReplaceText(s, e, "");
        }

        /// <summary>Ends a group control: its content stays as plain text.</summary>
        public void Ungroup() { Delete(false); }
    }

    public partial class Comments : IEnumerable
    {
        readonly Document doc;
        // a comment whose text was deleted goes with it
        internal Comments(Document doc) { this.doc = doc; doc.CommentList.RemoveAll(c => c.Scope.Removed); }

        public int Count { get { return doc.CommentList.Count; } }
        public Comment this[int Index] { get { return doc.CommentList[Index - 1]; } }
        public IEnumerator GetEnumerator() { return doc.CommentList.ToList().GetEnumerator(); }

        /// <summary>A comment on the range, by the application's user name.</summary>
        public Comment Add(Range Range, object Text = null)
        {
            var c = new Comment(doc, Range.Story.AddSpan(Range.Start, Range.End, null), doc.Application.UserName);
            c.Scope.Owner = c;
            if (Text != null && !(Text is System.Reflection.Missing)) c.Range.Text = Text.ToString();
            doc.CommentList.Add(c);
            return c;
        }
    }

    public partial class Comment
    {
        readonly Document doc;
        internal readonly TextSpan Scope;
        internal readonly Story Story;
        internal Comment(Document doc, TextSpan scope, string author) { this.doc = doc; Scope = scope; Author = author; Story = new Story(doc); }

        internal string Author;
        /// <summary>The comment's own text.</summary>
        public Range Range { get { return new Range(Story, 0, Story.Length - 1); } }

        internal void Delete()
        {
            Scope.Story.RemoveSpan(Scope);
            doc.CommentList.Remove(this);
        }
    }

    public partial class Document
    {
        internal readonly List<Comment> CommentList = new List<Comment>();

        public Comments Comments { get { return new Comments(this); } }

        public void DeleteAllComments()
        {
            foreach (var c in CommentList.ToList()) c.Delete();
        }
    }

    public partial class Fields : IEnumerable
    {
        readonly Story story;
        readonly int start, end;
        internal Fields(Story story, int start, int end) { this.story = story; this.start = start; this.end = end; }

        List<Field> Items
        {
            get
            {
                // a field whose text was deleted is gone
                story.Prune();
                return story.Within(story.FieldList, f => f.Span, start, end);
            }
        }

        public int Count { get { return Items.Count; } }
        public Field this[int Index] { get { return Items[Index - 1]; } }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

        /// <summary>-1 (true) when every field is locked against updating.</summary>
        public int Locked
        {
            get { return Items.All(f => f.Locked) ? -1 : 0; }
            set { foreach (var f in Items) f.Locked = value != 0; }
        }

        /// <summary>Turns every field into its plain result text.</summary>
        public void Unlink() { foreach (var f in Items) f.Unlink(); }

        /// <summary>A field of the type at the range, showing its result; the range's selection goes after it.</summary>
        public Field Add(Range Range, ref object Type)
        {
            var type = Type == null || Type is System.Reflection.Missing ? WdFieldType.wdFieldEmpty : (WdFieldType)Convert.ToInt32(Type);
            return Field.Insert(Range, type, "");
        }
    }

    public partial class Field
    {
        internal readonly Story Story;
        internal TextSpan Span;
        internal readonly Story CodeStory;

        internal Field(Story story, WdFieldType type, string code)
        {
            Story = story; Type = type;
            CodeStory = new Story(story.Document);
            CodeStory.ReplaceText(0, 0, code);
        }

        internal static string CodeOf(WdFieldType type)
        {
            switch (type)
            {
                case WdFieldType.wdFieldPage: return " PAGE ";
                case WdFieldType.wdFieldNumPages: return " NUMPAGES ";
                case WdFieldType.wdFieldQuote: return " QUOTE ";
                case WdFieldType.wdFieldIncludePicture: return " INCLUDEPICTURE ";
                case WdFieldType.wdFieldEmbed: return " EMBED ";
                default: return "";
            }
        }

        internal static WdFieldType TypeOf(string code)
        {
            string w = (code ?? "").Trim().Split(' ')[0].ToUpperInvariant();
            switch (w)
            {
                case "PAGE": return WdFieldType.wdFieldPage;
                case "NUMPAGES": return WdFieldType.wdFieldNumPages;
                case "QUOTE": return WdFieldType.wdFieldQuote;
                case "INCLUDEPICTURE": return WdFieldType.wdFieldIncludePicture;
                case "EMBED": return WdFieldType.wdFieldEmbed;
                default: return WdFieldType.wdFieldEmpty;
            }
        }

        /// <summary>Puts a field in place of the range, its result computed from the page layout.</summary>
        internal static Field Insert(Range range, WdFieldType type, string code)
        {
            var story = range.Story;
            int s = range.Start;
            if (range.End > s) story.ReplaceText(s, range.End, "");
            var f = new Field(story, type, code == "" ? CodeOf(type) : code);
            string result = f.Compute(story.Document.Layout().PageOf(story, s));
            story.ReplaceText(s, s, result);
            f.Span = story.AddSpan(s, s + result.Length, f);
            story.FieldList.Add(f);
            story.Document.Application.CollapseSelectionAfter(story, s, s + result.Length);
            return f;
        }

        /// <summary>The result of a PAGE or NUMPAGES field on the given page; other fields keep theirs.</summary>
        internal string Compute(int page)
        {
            if (Type == WdFieldType.wdFieldPage) return page.ToString();
            if (Type == WdFieldType.wdFieldNumPages) return Story.Document.Layout().Pages.ToString();
            return Span == null ? "" : Span.Text;
        }

        public WdFieldType Type { get; private set; }
        public bool ShowCodes { get; set; }
        public bool Locked { get; set; }
        /// <summary>The field code, e.g. " PAGE ".</summary>
        public Range Code { get { return new Range(CodeStory, 0, CodeStory.Length - 1); } }
        public void Select() { new Range(Story, Span.Start, Span.End).Select(); }

        /// <summary>Replaces the field by its result as plain text.</summary>
        public void Unlink()
        {
            Story.RemoveSpan(Span);
            Story.FieldList.Remove(this);
        }
    }
}
