// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): Application (Word itself), Documents,
// Window/Pane/View/Zoom, Options and the clipboard that Copy and Paste share.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>Word's _Application interface, which Application carries: its Application property.</summary>
    public partial class _Application
    {
        public Application Application { get { return (Application)this; } }
    }

    public partial class Application : _Application
    {
        public Application()
        {
            Documents = new Documents(this);
            Options = new Options();
            UserName = Environment.UserName;
            ScreenUpdating = true;
            Visible = true;
        }

        /// <summary>Raised when what the screen shows may have changed (the host window repaints).</summary>
        internal event Action Refreshed;

        internal void Refresh() { var r = Refreshed; if (r != null) r(); }

        internal Document active;

        public Documents Documents { get; private set; }
        public Options Options { get; private set; }
        public string UserName { get; set; }
        public bool Visible { get; set; }

        /// <summary>The version of Word whose object model the stand-in follows (Word 2016, 16.0), with the
        /// stand-in's own build number.</summary>
        public string Build { get { return "16.0." + typeof(Application).Assembly.GetName().Version.Build; } }

        bool screenUpdating;
        public bool ScreenUpdating
        {
            get { return screenUpdating; }
            set { screenUpdating = value; if (value) Refresh(); }
        }

        public void ScreenRefresh() { Refresh(); }

        public Document ActiveDocument
        {
            get
            {
                if (active == null) throw new COMException("This command is not available because no document is open.");
                return active;
            }
        }

        public Window ActiveWindow { get { return ActiveDocument.ActiveWindow; } }
        public Selection Selection { get { return ActiveWindow.Selection; } }

        public float CentimetersToPoints(float Centimeters) { return Centimeters * 72f / 2.54f; }

        /// <summary>Makes the range's document the active one and selects the range in its window.</summary>
        internal void SelectRange(Range r)
        {
            var doc = r.Story.Document;
            Activate(doc);
            doc.ActiveWindow.Selection.SetRange(r.Start, r.End, r.Story);
        }

        internal void Activate(Document doc)
        {
            if (active == doc) return;
            active = doc;
            Refresh();
            var h = WindowActivate;
            if (doc != null && h != null) h(doc, doc.ActiveWindow);
        }

        /// <summary>Raised when a document's window becomes the active one.</summary>
        public event Action<Document, Window> WindowActivate;

        /// <summary>Raised when the user moves the selection in a document window (a click or selection in the text).</summary>
        public event Action<Selection> WindowSelectionChange;

        internal void SelectionChanged(Selection Sel) { var h = WindowSelectionChange; if (h != null) h(Sel); }

        /// <summary>Raised when Word quits (the host closes its window).</summary>
        internal event Action Quitting;

        /// <summary>Closes every document (saving them with wdSaveChanges) and ends Word.</summary>
        public void Quit(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
        {
            foreach (Document d in Documents) d.Close(SaveChanges);
            var q = Quitting;
            if (q != null) q();
        }

        /// <summary>The printer PrintOut prints on; the stand-in's printer writes PDF files.</summary>
        public string ActivePrinter { get; set; } = "Microsoft Print to PDF";

        /// <summary>Prints the active document to the file OutputFileName (a PDF of its pages).</summary>
        public void PrintOut(object Background = null, object Append = null, object Range = null, object OutputFileName = null)
        {
            ActiveDocument.ExportAsFixedFormat(Convert.ToString(OutputFileName), WdExportFormat.wdExportFormatPDF);
        }

        /// <summary>What Copy put on the clipboard.</summary>
        internal Clip Clipboard;
    }

    /// <summary>The open documents.</summary>
    public partial class Documents : IEnumerable
    {
        readonly Application app;
        internal readonly List<Document> List = new List<Document>();

        internal Documents(Application app) { this.app = app; }

        public int Count { get { return List.Count; } }

        public IEnumerator GetEnumerator() { return List.ToList().GetEnumerator(); }

        /// <summary>Creates an empty document, named as Word names new ones, and makes it the active one.</summary>
        internal Document Create()
        {
            var doc = new Document(app);
            List.Add(doc);
            app.Activate(doc);
            return doc;
        }

        internal void Remove(Document doc)
        {
            List.Remove(doc);
            if (app.active == doc) { app.active = null; app.Activate(List.LastOrDefault()); }
        }

        /// <summary>A new blank document (the template is not used: every new document is blank).</summary>
        public Document Add(object Template = null, object NewTemplate = null, object DocumentType = null, object Visible = null)
        {
            return Create();
        }

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            return Add(Template, NewTemplate, DocumentType, Visible);
        }
    }

    public partial class Window
    {
        internal Window(Document document)
        {
            Document = document;
            View = new View(this);
            ActivePane = new Pane(this);
            Selection = new Selection(this);
        }

        internal Document Document { get; private set; }
        internal Selection Selection { get; private set; }
        public View View { get; private set; }
        public Pane ActivePane { get; private set; }
    }

    public partial class Pane
    {
        readonly Window window;
        internal Pane(Window window) { this.window = window; }
        public View View { get { return window.View; } }
        public Selection Selection { get { return window.Selection; } }
    }

    public partial class View
    {
        readonly Window window;
        Range mainPlace;

        internal View(Window window)
        {
            this.window = window;
            Type = WdViewType.wdPrintView;
            Zoom = new Zoom();
        }

        public WdViewType Type { get; set; }
        public int ShadeEditableRanges { get; set; } = -1;
        public bool ShowAll { get; set; }
        public WdSpecialPane SplitSpecial { get; set; }
        public Zoom Zoom { get; private set; }

        WdSeekView seekView;
        /// <summary>Which story the selection edits: the main text, or the header or footer (the selection
        /// goes to its start, and back to where it was in the main text afterwards).</summary>
        public WdSeekView SeekView
        {
            get { return seekView; }
            set
            {
                // As Word: the header, footer or main text is chosen only in print layout view.
                if (Type != WdViewType.wdPrintView)
                    throw new COMException("This method or property is not available because the view is not print layout view.");
                var sel = window.Selection;
                var doc = window.Document;
                if (seekView == WdSeekView.wdSeekMainDocument && value != WdSeekView.wdSeekMainDocument)
                    mainPlace = new Range(sel.Story, sel.Start, sel.End);
                seekView = value;
                if (value == WdSeekView.wdSeekMainDocument)
                {
                    if (mainPlace != null) sel.SetRange(mainPlace.Start, mainPlace.End, doc.Main);
                    else sel.SetRange(0, 0, doc.Main);
                }
                else
                {
                    var hf = value == WdSeekView.wdSeekPrimaryHeader ? doc.Header : doc.Footer;
                    sel.SetRange(0, 0, hf.Story);
                }
            }
        }
    }

    public partial class Zoom
    {
        public int Percentage { get; set; } = 100;
        public WdPageFit PageFit { get; set; }
    }

    public partial class Options
    {
        public WdColorIndex DefaultHighlightColorIndex { get; set; } = WdColorIndex.wdYellow;
        public WdColorIndex CommentsColor { get; set; } = WdColorIndex.wdByAuthor;
    }

    /// <summary>
    /// What Range.Copy took: the text and its character formats (and, through the partial hooks, the objects
    /// anchored in it). The system clipboard gets the text too; when another program (or the add-in through
    /// System.Windows.Forms.Clipboard) has put other text there since, Paste pastes that text plainly.
    /// </summary>
    internal sealed partial class Clip
    {
        internal string Text;
        internal List<Fmt> Formats;
        /// <summary>A floating shape that was selected as an object when copied.</summary>
        internal Shape Shape;

        internal static void Take(Story story, int start, int end)
        {
            var c = new Clip
            {
                Text = story.Text.Substring(start, end - start),
                Formats = story.Formats.GetRange(start, end - start)
            };
            c.CopyObjects(story, start, end);
            story.Document.Application.Clipboard = c;
            if (c.Text.Length > 0) System.Windows.Forms.Clipboard.SetText(c.Text);
            else System.Windows.Forms.Clipboard.Clear();
        }

        internal static Clip Current(Application app)
        {
            string system = System.Windows.Forms.Clipboard.ContainsText() ? System.Windows.Forms.Clipboard.GetText() : "";
            var own = app.Clipboard;
            if (own != null && (own.Text == system || own.Text.Length == 0 && system.Length == 0)) return own;
            return new Clip { Text = system };
        }

        /// <summary>Gives the pasted text at story[at...] the copied formats and objects.</summary>
        internal void PasteInto(Story story, int at)
        {
            for (int i = 0; i < Formats.Count && at + i < story.Formats.Count; i++) story.Formats[at + i] = Formats[i];
            PasteObjects(story, at);
        }

        /// <summary>Hook for the objects anchored in the copied stretch (tables, pictures, ...).</summary>
        partial void CopyObjects(Story story, int start, int end);
        partial void PasteObjects(Story story, int at);
    }
}
