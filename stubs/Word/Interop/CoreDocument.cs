// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): Document, the in-memory document
// (its main story, window, name and file, ranges, paragraphs, bookmarks, editable ranges and list numbers).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>Word's _Document interface, which Document carries: Close.</summary>
    public partial class _Document
    {
        /// <summary>Closes the document (the stand-in never asks: changes are kept only when SaveChanges is
        /// true, which saves first).</summary>
        public void Close(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
        {
            var doc = (Document)this;
            if (Range.Given(SaveChanges) && Convert.ToInt32(SaveChanges) != 0) doc.Save();
            doc.Application.Documents.Remove(doc);
            doc.Release();
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            Close(SaveChanges, OriginalFormat, RouteDocument);
        }
    }

    public partial class Document : _Document
    {
        internal Document(Application application)
        {
            Application = application;
            Main = new Story(this);
            ActiveWindow = new Window(this);
            Saved = true;
        }

        public Application Application { get; private set; }
        public Window ActiveWindow { get; private set; }

        /// <summary>False once the text has changed since the last save.</summary>
        internal bool Saved { get; set; }

        public Range Range(object Start = null, object End = null)
        {
            int s = Word.Range.Given(Start) ? Convert.ToInt32(Start) : 0;
            int e = Word.Range.Given(End) ? Convert.ToInt32(End) : Main.Length;
            return new Range(Main, s, e);
        }

        public Range Range(ref object Start, ref object End) { return Range(Start, End); }

        /// <summary>The range of a bookmark (Name) or the start of a page of the plain layout (Count, or Name as
        /// its number).</summary>
        public Range GoTo(object What = null, object Which = null, object Count = null, object Name = null)
        {
            var what = Word.Range.Given(What) ? (WdGoToItem)Convert.ToInt32(What) : WdGoToItem.wdGoToPage;
            if (what == WdGoToItem.wdGoToBookmark) return Bookmarks[Name].Range;
            int page = Word.Range.Given(Count) ? Convert.ToInt32(Count) : Word.Range.Given(Name) ? Convert.ToInt32(Name) : 1;
            var layout = Layout();
            int pos = 0;
            while (pos < Main.Length - 1 && layout.PageOf(Main, pos) < page) pos++;
            return new Range(Main, pos, pos);
        }

        public Range GoTo(ref object What, ref object Which, ref object Count, ref object Name) { return GoTo(What, Which, Count, Name); }

        public Range Content { get { return new Range(Main, 0, Main.Length); } }

        public void Select() { Content.Select(); }

        public Paragraphs Paragraphs { get { return new Paragraphs(Main, 0, Main.Length); } }

        Bookmarks bookmarks;
        public Bookmarks Bookmarks { get { return bookmarks ?? (bookmarks = new Bookmarks(this, null)); } }

        /// <summary>The stand-in keeps no undo list, so there is nothing to clear.</summary>
        public void UndoClear() { }

        /// <summary>Removes every range that the given editor may change in a protected document.</summary>
        public void DeleteAllEditableRanges(object EditorID = null)
        {
            foreach (var story in StoryList)
                story.Spans.RemoveAll(s => s.Owner is Editors.Editable);
        }

        /// <summary>The lists (paragraphs with automatic numbers) of the main text.</summary>
        public Lists Lists { get { return new Lists(Main); } }

        /// <summary>Turns every automatic list number of the main text into plain text.</summary>
        public void ConvertNumbersToText(object NumberType = null) { ListFormat.Convert(Main, 0, Main.Length); }
    }
}
