// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): what the clipboard keeps of the objects
// anchored in copied text (tables, pictures and inline text boxes, fields, content controls) and gives back on
// paste, and PasteSpecial as a picture.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    internal sealed partial class Clip
    {
        /// <summary>Each copied object, made again at an offset of the pasted text.</summary>
        readonly List<Action<Story, int>> objects = new List<Action<Story, int>>();

        partial void CopyObjects(Story story, int start, int end)
        {
            foreach (var s in story.InlineList.Where(x => x.Span.Start >= start && x.Span.End <= end && x.Span.End > x.Span.Start))
            {
                int off = s.Span.Start - start;
                float w = s.Box != null ? s.Box.Width : s.Width, h = s.Box != null ? s.Box.Height : s.Height;
                byte[] image = s.Image; string title = s.Title;
                var box = s.Box;
                objects.Add((st, at) =>
                {
                    var ns = new InlineShape(st, box == null ? null : box.CloneAt(st, at + off)) { Width = w, Height = h, Image = image, Title = title };
                    if (ns.Box != null) ns.Box.Inline = ns;
                    ns.Span = st.AddSpan(at + off, at + off + 1, ns);
                    st.InlineList.Add(ns);
                });
            }
            foreach (var f in story.FieldList.Where(x => x.Span.Start >= start && x.Span.End <= end))
            {
                int s0 = f.Span.Start - start, e0 = f.Span.End - start;
                var type = f.Type; string code = f.CodeStory.Text.TrimEnd('\r');
                objects.Add((st, at) =>
                {
                    var nf = new Field(st, type, code);
                    nf.Span = st.AddSpan(at + s0, at + e0, nf);
                    st.FieldList.Add(nf);
                });
            }
            foreach (var c in story.ControlList.Where(x => x.Span.Start >= start && x.Span.End <= end))
            {
                int s0 = c.Span.Start - start, e0 = c.Span.End - start;
                var type = c.Type; string title = c.Title; bool lk = c.LockContentControl, lc = c.LockContents;
                objects.Add((st, at) =>
                {
                    var nc = new ContentControl(st, type) { Title = title, LockContentControl = lk, LockContents = lc };
                    nc.Span = st.AddSpan(at + s0, at + e0, nc);
                    st.ControlList.Add(nc);
                });
            }
            foreach (var t in story.TableList.Where(x => x.RowList.Count > 0 && x.Start >= start && x.End <= end))
            {
                var rows = t.RowList.Select(r => new
                {
                    r.Height, r.HeightRule, r.LeftIndent, r.Alignment, Mark = r.EndMark.Start - start,
                    Cells = r.CellList.Select(c => new { S = c.Span.Start - start, E = c.Span.End - start, c.Width, c.VerticalAlignment }).ToList()
                }).ToList();
                var outside = t.Borders.OutsideLineStyle; var inside = t.Borders.InsideLineStyle;
                objects.Add((st, at) =>
                {
                    var nt = new Table(st);
                    nt.Borders.OutsideLineStyle = outside; nt.Borders.InsideLineStyle = inside;
                    foreach (var r in rows)
                    {
                        var row = new Row(nt) { Height = r.Height, HeightRule = r.HeightRule, LeftIndent = r.LeftIndent, Alignment = r.Alignment };
                        foreach (var c in r.Cells)
                        {
                            var cell = new Cell(row) { Width = c.Width, VerticalAlignment = c.VerticalAlignment };
                            cell.Span = st.AddSpan(at + c.S, at + c.E, cell);
                            row.CellList.Add(cell);
                        }
                        row.EndMark = st.AddSpan(at + r.Mark, at + r.Mark + 2, row);
                        nt.RowList.Add(row);
                    }
                    st.TableList.Add(nt);
                    st.TableList.Sort((a, b) => a.Start.CompareTo(b.Start));
                });
            }
        }

        partial void PasteObjects(Story story, int at)
        {
            foreach (var o in objects) o(story, at);
        }
    }

    public partial class Shape
    {
        /// <summary>A copy of this text box anchored at story[pos]: its size, place, formats and text.</summary>
        internal Shape CloneAt(Story story, int pos)
        {
            var c = new Shape(Doc, story.AddSpan(pos, pos, null))
            {
                Name = Name, Title = Title, Left = Left, Top = Top, Width = Width, Height = Height, Rotation = Rotation,
                RelH = RelH, RelV = RelV,
                Orientation = Orientation, Image = Image, ShapeStyle = ShapeStyle
            };
            c.Fill.Visible = Fill.Visible; c.Fill.ForeColor.RGB = Fill.ForeColor.RGB;
            c.Line.Visible = Line.Visible; c.Line.Weight = Line.Weight; c.Line.DashStyle = Line.DashStyle;
            var tf = TextFrame; var ct = c.TextFrame;
            ct.MarginLeft = tf.MarginLeft; ct.MarginRight = tf.MarginRight; ct.MarginTop = tf.MarginTop; ct.MarginBottom = tf.MarginBottom;
            ct.VerticalAnchor = tf.VerticalAnchor;
            ct.Story.ReplaceText(0, ct.Story.Length, tf.Story.Text);
            for (int i = 0; i < tf.Story.Formats.Count && i < ct.Story.Formats.Count; i++) ct.Story.Formats[i] = tf.Story.Formats[i];
            // a text box that was cut takes the bookmarks in its text to where it is pasted, as in Word
            if (!Doc.ShapeList.Contains(this) || (Inline != null ? Inline.Span.Removed : AnchorSpan.Removed))
                foreach (var b in Doc.Bookmarks.Cast<Bookmark>().Where(b => b.Span.Story == tf.Story).ToList())
                    Doc.Bookmarks.Add(b.Name, new Range(ct.Story, b.Start, b.End));
            Doc.ShapeList.Add(c);
            return c;
        }
    }

    public partial class Selection
    {
        /// <summary>
        /// PasteSpecial as a picture (an enhanced metafile): a pasted picture or text box stays as it is and is
        /// selected; a shape cut as an object comes back inline; pasted text becomes a picture as large as its lines.
        /// </summary>
        partial void PastedSpecial(int start, int end, object dataType, object placement)
        {
            if (!Range.Given(dataType) || Convert.ToInt32(dataType) != (int)WdPasteDataType.wdPasteEnhancedMetafile) return;
            var st = Story;
            var pics = st.InlinesIn(start, end);
            if (pics.Count == 1 && end - start == 1) { SetRange(start, end); return; }
            var clip = Application.Clipboard;
            InlineShape pic;
            if (end == start && clip != null && clip.Shape != null)
                pic = clip.Shape.CloneAt(st, start).ConvertToInlineShape();
            else
            {
                var lines = st.Text.Substring(start, end - start).Split('\r', '\v');
                float w = Math.Max(PageLayout.FontSize, lines.Max(l => l.Sum(c => PageLayout.CharWidth(c))));
                float h = PageLayout.LineHeight * lines.Length;
                if (end > start) st.ReplaceText(start, end, "");
                pic = st.InsertInline(start, w, h, null);
            }
            SetRange(pic.Span.Start, pic.Span.End);
        }
    }
}
