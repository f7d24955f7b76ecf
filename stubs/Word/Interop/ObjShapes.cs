// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): floating shapes (text boxes), inline
// shapes (pictures and text boxes made inline) and their format objects. A floating shape is anchored at a
// point of a story and placed on the page of that point; an inline shape is one character ("/") of the text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    internal partial class Story
    {
        internal readonly List<InlineShape> InlineList = new List<InlineShape>();

        internal List<InlineShape> InlinesIn(int start, int end)
        {
            Prune();
            return InlineList.Where(s => s.Span.Start >= start && s.Span.End <= end).OrderBy(s => s.Span.Start).ToList();
        }

        /// <summary>Inserts a picture or inline text box as one character at pos.</summary>
        internal InlineShape InsertInline(int pos, float width, float height, Shape box)
        {
            ReplaceText(pos, pos, "/");
            var s = new InlineShape(this, box) { Width = width, Height = height };
            s.Span = AddSpan(pos, pos + 1, s);
            InlineList.Add(s);
            return s;
        }
    }

    public partial class Document
    {
        internal readonly List<Shape> ShapeList = new List<Shape>();

        /// <summary>Drops the floating shapes whose anchor an edit deleted, and the inline ones whose character went.</summary>
        internal void PruneShapes()
        {
            ShapeList.RemoveAll(s => s.Inline == null ? s.AnchorSpan.Removed : s.Inline.Span.Removed || s.Inline.Span.End == s.Inline.Span.Start);
        }
    }

    public partial class Shapes : IEnumerable
    {
        readonly Document doc;
        internal Shapes(Document doc) { this.doc = doc; }

        List<Shape> Items
        {
            get
            {
                doc.PruneShapes();
                return doc.ShapeList.Where(s => s.Inline == null && s.AnchorSpan.Story.Document == doc).ToList();
            }
        }

        public int Count { get { return Items.Count; } }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

        /// <summary>
        /// A text box at Left/Top of the page (Word's rule when no anchor is given), anchored at the selection in
        /// the main text (or at the anchor range given).
        /// </summary>
        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height, object Anchor = null)
        {
            var r = Anchor as Range;
            Story story = r != null ? r.Story : doc.Main;
            int pos = r != null ? r.Start : doc.Application.SelectionStartIn(doc);
            var shp = new Shape(doc, story.AddSpan(pos, pos, null))
            {
                Left = Left, Top = Top, Width = Width, Height = Height, Orientation = Orientation,
                Name = "Text Box " + (doc.ShapeList.Count + 1)
            };
            doc.ShapeList.Add(shp);
            return shp;
        }

        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height, ref object Anchor)
        {
            return AddTextbox(Orientation, Left, Top, Width, Height, Anchor);
        }
    }

    public partial class Shape
    {
        internal readonly Document Doc;
        /// <summary>The point the shape is anchored at (zero length).</summary>
        internal readonly TextSpan AnchorSpan;
        /// <summary>The inline character standing for the shape once it is inline.</summary>
        internal InlineShape Inline;
        internal MsoTextOrientation Orientation;
        /// <summary>The picture's image file bytes when the shape is a picture.</summary>
        internal byte[] Image;

        internal Shape(Document doc, TextSpan anchor)
        {
            Doc = doc;
            AnchorSpan = anchor;
            anchor.Owner = this;
            TextFrame = new TextFrame(new Story(doc));
            WrapFormat = new WrapFormat(this);
            Fill = new FillFormat();
            Line = new LineFormat();
            RelH = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
            RelV = WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;
        }

        public string Name { get; set; }
        public string Title { get; set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Rotation { get; set; }
        internal WdRelativeHorizontalPosition RelH;
        internal WdRelativeVerticalPosition RelV;

        /// <summary>What Left counts from; changing it keeps the shape where it is on the page (Left is recounted).</summary>
        public WdRelativeHorizontalPosition RelativeHorizontalPosition
        {
            get { return RelH; }
            set
            {
                var l = Doc.Layout();
                int page; float ox0, ox1, oy;
                l.Origin(this, RelH, RelV, out page, out ox0, out oy);
                l.Origin(this, value, RelV, out page, out ox1, out oy);
                Left += ox0 - ox1;
                RelH = value;
            }
        }

        /// <summary>What Top counts from; changing it keeps the shape where it is on the page (Top is recounted).</summary>
        public WdRelativeVerticalPosition RelativeVerticalPosition
        {
            get { return RelV; }
            set
            {
                var l = Doc.Layout();
                int page; float ox, oy0, oy1;
                l.Origin(this, RelH, RelV, out page, out ox, out oy0);
                l.Origin(this, RelH, value, out page, out ox, out oy1);
                Top += oy0 - oy1;
                RelV = value;
            }
        }
        public TextFrame TextFrame { get; private set; }
        public WrapFormat WrapFormat { get; private set; }
        public FillFormat Fill { get; private set; }
        public LineFormat Line { get; private set; }
        public MsoShapeStyleIndex ShapeStyle { get; set; }
        /// <summary>A text box, or a picture when the shape holds an image.</summary>
        public MsoShapeType Type { get { return Image != null ? MsoShapeType.msoPicture : MsoShapeType.msoTextBox; } }
        /// <summary>The point of the text the shape is anchored at.</summary>
        public Range Anchor { get { return new Range(AnchorSpan.Story, AnchorSpan.Start, AnchorSpan.Start); } }

        public void IncrementTop(float Increment) { Top += Increment; }

        /// <summary>Selects the shape: its inline character, or (as an object that Copy and Cut take) the shape itself.</summary>
        public void Select(object Replace = null)
        {
            if (Inline != null) { Inline.Select(); return; }
            new Range(AnchorSpan.Story, AnchorSpan.Start, AnchorSpan.End).Select();
            Doc.Application.Selection.SelectedShape = this;
        }

        public void Delete()
        {
            if (Inline != null) Inline.Delete();
            AnchorSpan.Story.RemoveSpan(AnchorSpan);
            Doc.ShapeList.Remove(this);
        }

        /// <summary>Makes the shape inline: one character at its anchor that stands for the box.</summary>
        public InlineShape ConvertToInlineShape()
        {
            if (Inline == null)
            {
                Inline = AnchorSpan.Story.InsertInline(AnchorSpan.Start, Width, Height, this);
                Inline.Title = Title;
                Inline.Image = Image;
            }
            return Inline;
        }
    }

    public partial class ShapeRange
    {
        readonly List<Shape> items;
        internal ShapeRange(List<Shape> items) { this.items = items; }

        Shape First
        {
            get
            {
                if (items.Count == 0) throw new System.Runtime.InteropServices.COMException("The selection contains no shape.", unchecked((int)0x800A1066));
                return items[0];
            }
        }

        public float Width { get { return First.Width; } set { items.ForEach(s => s.Width = value); } }
        public float Height { get { return First.Height; } set { items.ForEach(s => s.Height = value); } }
        public float Rotation { get { return First.Rotation; } set { items.ForEach(s => s.Rotation = value); } }
        public TextFrame TextFrame { get { return First.TextFrame; } }
        public WrapFormat WrapFormat { get { return First.WrapFormat; } }
    }

    public partial class WrapFormat
    {
        readonly Shape shape;
        WdWrapType type = WdWrapType.wdWrapNone;
        internal WrapFormat(Shape shape) { this.shape = shape; }

        /// <summary>wdWrapInline makes the shape inline, as Word does.</summary>
        public WdWrapType Type
        {
            get { return shape.Inline != null ? WdWrapType.wdWrapInline : type; }
            set { if (value == WdWrapType.wdWrapInline) shape.ConvertToInlineShape(); else type = value; }
        }
    }

    public partial class FillFormat
    {
        internal FillFormat() { Visible = (MsoTriState)(-1); ForeColor = new ColorFormat { RGB = 0xFFFFFF }; }
        public MsoTriState Visible { get; set; }
        public ColorFormat ForeColor { get; private set; }
    }

    public partial class ColorFormat
    {
        /// <summary>The colour as Word's BGR integer (0x00BBGGRR).</summary>
        public int RGB { get; set; }
    }

    public partial class LineFormat
    {
        internal LineFormat() { Visible = (MsoTriState)(-1); Weight = 0.75f; DashStyle = MsoLineDashStyle.msoLineSolid; }
        public MsoTriState Visible { get; set; }
        public float Weight { get; set; }
        public MsoLineDashStyle DashStyle { get; set; }
    }

    public partial class TextFrame
    {
        internal readonly Story Story;
        internal TextFrame(Story story)
        {
            Story = story;
            MarginLeft = MarginRight = 7.2f;
            MarginTop = MarginBottom = 3.6f;
        }

        /// <summary>The text of the box up to (not including) its final paragraph mark.</summary>
        public Range TextRange { get { return new Range(Story, 0, Story.Length - 1); } }
        public float MarginLeft { get; set; }
        public float MarginRight { get; set; }
        public float MarginTop { get; set; }
        public float MarginBottom { get; set; }
        public MsoVerticalAnchor VerticalAnchor { get; set; }
    }

    public partial class InlineShapes : IEnumerable
    {
        readonly Story story;
        readonly int start, end;
        internal InlineShapes(Story story, int start, int end) { this.story = story; this.start = start; this.end = end; }

        List<InlineShape> Items { get { return story.InlinesIn(start, end); } }

        public int Count { get { return Items.Count; } }
        public InlineShape this[int Index] { get { return Items[Index - 1]; } }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

        /// <summary>
        /// Puts the picture file in place of Range (at the selection for the document's collection, at the start
        /// of this range otherwise), sized from its pixels at its resolution.
        /// </summary>
        public InlineShape AddPicture(string FileName, object LinkToFile = null, object SaveWithDocument = null, object Range = null)
        {
            byte[] data = System.IO.File.ReadAllBytes(FileName);
            float w, h;
            using (var ms = new System.IO.MemoryStream(data))
            using (var img = System.Drawing.Image.FromStream(ms))
            {
                w = img.Width * 72f / (img.HorizontalResolution > 0 ? img.HorizontalResolution : 96f);
                h = img.Height * 72f / (img.VerticalResolution > 0 ? img.VerticalResolution : 96f);
            }
            var r = Range as Range;
            Story st = r != null ? r.Story : story;
            int pos;
            if (r != null)
            {
                pos = r.Start;
                if (r.End > r.Start) st.ReplaceText(r.Start, r.End, "");
            }
            else if (start == 0 && end >= story.Length && story == story.Document.Main) pos = story.Document.Application.SelectionStartIn(story.Document);
            else pos = start;
            // a picture put in a table cell narrower than it is made smaller to fit the cell, as Word does
            var cell = st.CellAt(pos);
            if (cell != null)
            {
                float room = cell.Width - cell.Row.Table.LeftPadding - cell.Row.Table.RightPadding;
                if (room > 0 && w > room) { h = h * room / w; w = room; }
            }
            var s = st.InsertInline(pos, w, h, null);
            s.Image = data;
            return s;
        }

        public InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range)
        {
            return AddPicture(FileName, LinkToFile, SaveWithDocument, Range);
        }
    }

    public partial class InlineShape
    {
        internal readonly Story Story;
        internal TextSpan Span;
        /// <summary>The text box this character stands for, or null for a picture.</summary>
        internal readonly Shape Box;
        /// <summary>The picture's image file bytes (png/jpeg), when it is a picture.</summary>
        internal byte[] Image;
        float scaleH = 100, scaleW = 100;

        internal InlineShape(Story story, Shape box) { Story = story; Box = box; PictureFormat = new PictureFormat(); }

        public string Title { get; set; }
        internal float Width;
        internal float Height;
        public Range Range { get { return new Range(Story, Span.Start, Span.End); } }
        public PictureFormat PictureFormat { get; private set; }

        /// <summary>Scales the shape's height, in percent of its size at 100.</summary>
        public float ScaleHeight
        {
            get { return scaleH; }
            set { Height = Height * value / scaleH; scaleH = value; if (Box != null) Box.Height = Height; }
        }
        public float ScaleWidth
        {
            get { return scaleW; }
            set { Width = Width * value / scaleW; scaleW = value; if (Box != null) Box.Width = Width; }
        }

        public void Select() { Range.Select(); }

        public void Delete()
        {
            int s = Span.Start, e = Span.End;
            Story.RemoveSpan(Span);
            Story.InlineList.Remove(this);
            if (e > s) Story.ReplaceText(s, e, "");
        }
    }

    public partial class PictureFormat
    {
        internal PictureFormat() { Brightness = 0.5f; }
        public float Brightness { get; set; }
    }
}
