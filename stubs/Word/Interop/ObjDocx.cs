// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): reading and writing .docx files with
// DocumentFormat.OpenXml 2.x. Read: paragraphs and their text (tabs, breaks), alignment, bold/size/font/
// underline of runs, tables (cell text, widths, row heights, borders), bookmarks, fields, content controls,
// inline and floating pictures, the first header and footer, page size and margins, and document protection.
// Written: the same.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using WPS = DocumentFormat.OpenXml.Office2010.Word.DrawingShape;
using M = DocumentFormat.OpenXml.Math;

namespace Microsoft.Office.Interop.Word
{
    public partial class Document
    {
        /// <summary>Reads a .docx into this (new, empty) document.</summary>
        internal void LoadDocx(string path)
        {
            using (var pkg = WordprocessingDocument.Open(path, false))
            {
                var main = pkg.MainDocumentPart;
                var reader = new DocxReader(this, Main, main);
                reader.Read(main.Document.Body);
                reader.Apply();
                var sect = main.Document.Body.Elements<W.SectionProperties>().LastOrDefault();
                if (sect != null)
                {
                    var size = sect.GetFirstChild<W.PageSize>();
                    var mar = sect.GetFirstChild<W.PageMargin>();
                    if (size != null && size.Width != null) { PageSetup.PageWidth = size.Width.Value / 20f; PageSetup.PageHeight = size.Height.Value / 20f; }
                    if (mar != null)
                    {
                        if (mar.Top != null) PageSetup.TopMargin = Math.Abs(mar.Top.Value) / 20f;
                        if (mar.Bottom != null) PageSetup.BottomMargin = Math.Abs(mar.Bottom.Value) / 20f;
                        if (mar.Left != null) PageSetup.LeftMargin = mar.Left.Value / 20f;
                        if (mar.Right != null) PageSetup.RightMargin = mar.Right.Value / 20f;
                        if (mar.Header != null) PageSetup.HeaderDistance = mar.Header.Value / 20f;
                        if (mar.Footer != null) PageSetup.FooterDistance = mar.Footer.Value / 20f;
                    }
                    var cols = sect.GetFirstChild<W.Columns>();
                    if (cols != null && cols.ColumnCount != null) PageSetup.TextColumns.SetCount(cols.ColumnCount.Value);
                }
                var hp = main.HeaderParts.FirstOrDefault();
                if (hp != null && hp.Header != null) { var r = new DocxReader(this, Header.Story, hp); r.Read(hp.Header); r.Apply(); }
                var fp = main.FooterParts.FirstOrDefault();
                if (fp != null && fp.Footer != null) { var r = new DocxReader(this, Footer.Story, fp); r.Read(fp.Footer); r.Apply(); }
                var prot = main.DocumentSettingsPart?.Settings?.GetFirstChild<W.DocumentProtection>();
                if (prot != null && prot.Enforcement != null && prot.Enforcement.Value && prot.Edit != null && prot.Edit.Value == W.DocumentProtectionValues.ReadOnly)
                {
                    protection = WdProtectionType.wdAllowOnlyReading;
                    passwordHash = prot.HashValue?.Value;
                    passwordSalt = prot.SaltValue?.Value;
                }
            }
            Saved = true;
        }

        /// <summary>Writes the document as a .docx.</summary>
        internal void SaveDocx(string path)
        {
            string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            using (var pkg = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
                Fill(pkg, Main, 0, Main.Length, true);
        }

        /// <summary>The Flat OPC XML of a .docx holding story[start, end) (Word's WordOpenXML).</summary>
        internal string FlatOpc(Story story, int start, int end)
        {
            using (var ms = new MemoryStream())
            using (var pkg = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document))
            {
                Fill(pkg, story, start, end, false);
                return pkg.ToFlatOpcString();
            }
        }

        void Fill(WordprocessingDocument pkg, Story story, int start, int end, bool whole)
        {
            var main = pkg.AddMainDocumentPart();
            var body = new W.Body();
            main.Document = new W.Document(body);
            new DocxWriter(this, story, main).Write(body, start, end);
            var sect = new W.SectionProperties();
            if (whole && header != null && header.Story.Text.Trim('\r').Length > 0)
            {
                var hp = main.AddNewPart<HeaderPart>();
                hp.Header = new W.Header();
                new DocxWriter(this, header.Story, hp).Write(hp.Header, 0, header.Story.Length);
                sect.Append(new W.HeaderReference { Type = W.HeaderFooterValues.Default, Id = main.GetIdOfPart(hp) });
            }
            if (whole && footer != null && footer.Story.Text.Trim('\r').Length > 0)
            {
                var fp = main.AddNewPart<FooterPart>();
                fp.Footer = new W.Footer();
                new DocxWriter(this, footer.Story, fp).Write(fp.Footer, 0, footer.Story.Length);
                sect.Append(new W.FooterReference { Type = W.HeaderFooterValues.Default, Id = main.GetIdOfPart(fp) });
            }
            var ps = PageSetup;
            sect.Append(new W.PageSize { Width = (UInt32Value)(uint)Math.Round(ps.PageWidth * 20), Height = (UInt32Value)(uint)Math.Round(ps.PageHeight * 20) });
            sect.Append(new W.PageMargin
            {
                Top = (int)Math.Round(ps.TopMargin * 20), Bottom = (int)Math.Round(ps.BottomMargin * 20),
                Left = (UInt32Value)(uint)Math.Round(ps.LeftMargin * 20), Right = (UInt32Value)(uint)Math.Round(ps.RightMargin * 20),
                Header = (UInt32Value)(uint)Math.Round(ps.HeaderDistance * 20), Footer = (UInt32Value)(uint)Math.Round(ps.FooterDistance * 20),
                Gutter = 0U
            });
            if (ps.TextColumns.Count > 1) sect.Append(new W.Columns { ColumnCount = (Int16Value)(short)ps.TextColumns.Count });
            body.Append(sect);
            var settings = main.AddNewPart<DocumentSettingsPart>();
            settings.Settings = new W.Settings();
            if (whole && protection != WdProtectionType.wdNoProtection)
            {
                settings.Settings.Append(new W.DocumentProtection
                {
                    Edit = protection == WdProtectionType.wdAllowOnlyReading ? W.DocumentProtectionValues.ReadOnly
                         : protection == WdProtectionType.wdAllowOnlyComments ? W.DocumentProtectionValues.Comments
                         : protection == WdProtectionType.wdAllowOnlyFormFields ? W.DocumentProtectionValues.Forms : W.DocumentProtectionValues.TrackedChanges,
                    Enforcement = true,
                    AlgorithmName = "SHA-512", HashValue = passwordHash, SaltValue = passwordSalt, SpinCount = SpinCount
                });
            }
            main.Document.Save();
        }
    }

    /// <summary>Builds a story's text and its objects from Open XML body content.</summary>
    sealed class DocxReader
    {
        readonly Document doc;
        Story story;
        readonly OpenXmlPart part;
        readonly StringBuilder sb = new StringBuilder();
        readonly List<Action> after = new List<Action>();
        readonly Dictionary<string, int> bookmarkStart = new Dictionary<string, int>();
        readonly Dictionary<string, string> bookmarkName = new Dictionary<string, string>();
        // complex field being read: its start, code and whether the result has begun
        readonly Stack<Tuple<int, StringBuilder, bool>> fields = new Stack<Tuple<int, StringBuilder, bool>>();

        /// <summary>Where in the story the text read goes (0: it replaces the whole story).</summary>
        int origin;

        readonly Numbering numbering;

        internal DocxReader(Document doc, Story story, OpenXmlPart part)
        {
            this.doc = doc; this.story = story; this.part = part;
            var defs = (part as MainDocumentPart)?.NumberingDefinitionsPart?.Numbering;
            if (defs != null) numbering = new Numbering(defs);
        }

        int Pos { get { return sb.Length; } }

        internal void Read(OpenXmlElement container)
        {
            foreach (var el in container.ChildElements) Element(el);
        }

        void Element(OpenXmlElement el)
        {
            if (el is W.Paragraph) Paragraph((W.Paragraph)el);
            else if (el is W.Table) Table((W.Table)el);
            else if (el is W.SdtBlock || el is W.SdtRun || el is W.SdtCell) Sdt((OpenXmlCompositeElement)el);
            else if (el is W.BookmarkStart) { var b = (W.BookmarkStart)el; BookmarkStart(b.Id?.Value, b.Name?.Value); }
            else if (el is W.BookmarkEnd) BookmarkEnd(((W.BookmarkEnd)el).Id?.Value);
            // a bookmark where the schema has none (inside a run or the paragraph properties) is read all the same
            else if (el is OpenXmlUnknownElement && el.LocalName == "bookmarkStart") BookmarkStart(WAttr(el, "id"), WAttr(el, "name"));
            else if (el is OpenXmlUnknownElement && el.LocalName == "bookmarkEnd") BookmarkEnd(WAttr(el, "id"));
            else if (el is W.Run) Run((W.Run)el);
            else if (el is W.SimpleField) SimpleField((W.SimpleField)el);
            else if (el is M.OfficeMath) Equation(el);
            else if (el is M.Text) sb.Append(((M.Text)el).Text);
            else if (el is W.SectionProperties || el is W.ParagraphProperties || el is W.SdtProperties || el is W.SdtEndCharProperties) { }
            else if (el is OpenXmlCompositeElement) Read(el);
        }

        /// <summary>An equation: its text, and a span owned by an OMath.</summary>
        void Equation(OpenXmlElement el)
        {
            int s = Pos;
            Read(el);
            int e = Pos;
            after.Add(() => story.AddSpan(origin + s, origin + e, new OMath()));
        }

        static string WAttr(OpenXmlElement el, string name)
        {
            var a = el.GetAttribute(name, "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            return a.Value;
        }

        void BookmarkStart(string id, string name)
        {
            if (id != null && name != null && name != "_GoBack") { bookmarkStart[id] = Pos; bookmarkName[id] = name; }
        }

        void BookmarkEnd(string id)
        {
            int s; string name;
            if (id == null || !bookmarkStart.TryGetValue(id, out s)) return;
            name = bookmarkName[id];
            int e = Pos;
            after.Add(() => doc.Bookmarks.Add(name, new Range(story, origin + s, origin + e)));
        }

        void Sdt(OpenXmlCompositeElement sdt)
        {
            var pr = sdt.GetFirstChild<W.SdtProperties>();
            int s = Pos;
            foreach (var c in sdt.ChildElements) if (!(c is W.SdtProperties)) Element(c);
            int e = Pos;
            var type = WdContentControlType.wdContentControlRichText;
            if (pr != null)
            {
                if (pr.GetFirstChild<W.SdtContentPicture>() != null) type = WdContentControlType.wdContentControlPicture;
                else if (pr.GetFirstChild<W.SdtContentText>() != null) type = WdContentControlType.wdContentControlText;
                else if (pr.ChildElements.Any(x => x.LocalName == "group")) type = WdContentControlType.wdContentControlGroup;
            }
            string title = pr?.GetFirstChild<W.SdtAlias>()?.Val?.Value;
            string tag = pr?.GetFirstChild<W.Tag>()?.Val?.Value;
            var lk = pr?.GetFirstChild<W.Lock>()?.Val;
            bool locked = lk != null && (lk.Value == W.LockingValues.SdtLocked || lk.Value == W.LockingValues.SdtContentLocked);
            bool contentLocked = lk != null && (lk.Value == W.LockingValues.ContentLocked || lk.Value == W.LockingValues.SdtContentLocked);
            after.Add(() =>
            {
                var cc = new ContentControl(story, type) { Title = title, Tag = tag, LockContentControl = locked, LockContents = contentLocked };
                cc.Span = story.AddSpan(origin + s, origin + e, cc);
                story.ControlList.Add(cc);
            });
        }

        void Paragraph(W.Paragraph p)
        {
            int s = Pos;
            foreach (var c in p.ChildElements)
            {
                // a bookmark written into the paragraph's properties (as the add-in's own XML edits do) marks its start
                if (c is W.ParagraphProperties) { foreach (var b in c.ChildElements.Where(x => x.LocalName == "bookmarkStart" || x.LocalName == "bookmarkEnd").ToList()) Element(b); }
                else Element(c);
            }
            sb.Append('\r');
            string number = numbering?.Next(p.ParagraphProperties?.NumberingProperties);
            if (number != null)
            {
                int mark = Pos - 1;
                after.Add(() => story.SetFormat(origin + mark, origin + mark + 1, f => f.ListString = number));
            }
            var jc = p.ParagraphProperties?.Justification?.Val;
            if (jc != null)
            {
                int e = Pos;
                var v = jc.Value;
                WdParagraphAlignment? a = v == W.JustificationValues.Center ? WdParagraphAlignment.wdAlignParagraphCenter
                    : v == W.JustificationValues.Right ? WdParagraphAlignment.wdAlignParagraphRight
                    : v == W.JustificationValues.Distribute ? WdParagraphAlignment.wdAlignParagraphDistribute : (WdParagraphAlignment?)null;
                if (a != null) after.Add(() => new Range(story, origin + s, origin + e).ParagraphFormat.Alignment = a.Value);
            }
        }

        void Run(W.Run r)
        {
            int s = Pos;
            foreach (var c in r.ChildElements)
            {
                if (c is W.FieldChar)
                {
                    var fc = (W.FieldChar)c;
                    var t = fc.FieldCharType?.Value;
                    if (t == W.FieldCharValues.Begin) fields.Push(Tuple.Create(Pos, new StringBuilder(), false));
                    else if (t == W.FieldCharValues.Separate && fields.Count > 0) { var f = fields.Pop(); fields.Push(Tuple.Create(Pos, f.Item2, true)); }
                    else if (t == W.FieldCharValues.End && fields.Count > 0) AddField(fields.Pop(), Pos);
                    continue;
                }
                if (c is W.FieldCode) { if (fields.Count > 0) fields.Peek().Item2.Append(((W.FieldCode)c).Text); continue; }
                // the code part of a complex field shows nothing
                if (fields.Count > 0 && !fields.Peek().Item3) continue;
                if (c is W.Text) sb.Append(((W.Text)c).Text);
                else if (c is W.TabChar) sb.Append('\t');
                else if (c is W.Break) sb.Append(((W.Break)c).Type != null && ((W.Break)c).Type.Value == W.BreakValues.Page ? '\f' : '\v');
                else if (c is W.CarriageReturn) sb.Append('\v');
                else if (c is W.SymbolChar) { var sym = ((W.SymbolChar)c).Char?.Value; int code; if (sym != null && int.TryParse(sym, System.Globalization.NumberStyles.HexNumber, null, out code)) sb.Append((char)(code >= 0xF000 ? code - 0xF000 : code)); }
                else if (c is W.Drawing) Drawing((W.Drawing)c);
                else if (c is W.NoBreakHyphen) sb.Append('\u001e');
                else if (c.LocalName == "bookmarkStart" || c.LocalName == "bookmarkEnd") Element(c);
            }
            int e = Pos;
            var rp = r.RunProperties;
            if (rp != null && e > s)
            {
                bool bold = rp.Bold != null && (rp.Bold.Val == null || rp.Bold.Val.Value);
                string size = rp.FontSize?.Val?.Value;
                string font = rp.RunFonts?.EastAsia?.Value ?? rp.RunFonts?.Ascii?.Value;
                bool under = rp.Underline?.Val != null && rp.Underline.Val.Value != W.UnderlineValues.None;
                uint? fit = rp.FitText?.Val?.Value;
                after.Add(() =>
                {
                    var rg = new Range(story, origin + s, origin + e);
                    var f = rg.Font;
                    if (bold) f.Bold = -1;
                    float sz; if (size != null && float.TryParse(size, out sz)) f.Size = sz / 2;
                    if (font != null) { f.Name = font; f.NameFarEast = font; }
                    if (under) f.Underline = WdUnderline.wdUnderlineSingle;
                    if (fit != null) rg.FitTextWidth = fit.Value / 20f;
                });
            }
        }

        void AddField(Tuple<int, StringBuilder, bool> f, int end)
        {
            int s = f.Item1;
            string code = f.Item2.ToString();
            if (!f.Item3) s = end;
            after.Add(() => AddFieldNow(s, end, code));
        }

        void AddFieldNow(int s, int e, string code)
        {
            var fld = new Field(story, Field.TypeOf(code), code);
            fld.Span = story.AddSpan(origin + s, origin + e, fld);
            story.FieldList.Add(fld);
        }

        void SimpleField(W.SimpleField f)
        {
            int s = Pos;
            Read(f);
            int e = Pos;
            string code = f.Instruction?.Value ?? "";
            after.Add(() => AddFieldNow(s, e, code));
        }

        void Drawing(W.Drawing d)
        {
            var inline = d.GetFirstChild<DW.Inline>();
            var anchor = d.GetFirstChild<DW.Anchor>();
            var extent = inline != null ? inline.Extent : anchor?.GetFirstChild<DW.Extent>();
            float w = extent?.Cx != null ? extent.Cx.Value / 12700f : 72, h = extent?.Cy != null ? extent.Cy.Value / 12700f : 72;
            var props = inline != null ? inline.DocProperties : anchor?.GetFirstChild<DW.DocProperties>();
            string title = props?.Title?.Value ?? props?.Description?.Value, name = props?.Name?.Value;
            byte[] data = null;
            var blip = d.Descendants<A.Blip>().FirstOrDefault();
            if (blip?.Embed != null)
            {
                try
                {
                    using (var st = part.GetPartById(blip.Embed.Value).GetStream())
                    using (var ms = new MemoryStream()) { st.CopyTo(ms); data = ms.ToArray(); }
                }
                catch (ArgumentOutOfRangeException) { }
            }
            // a text box: its text read now, put in its own story once the shape exists
            var wsp = d.Descendants<WPS.WordprocessingShape>().FirstOrDefault();
            var content = wsp?.GetFirstChild<WPS.TextBoxInfo2>()?.TextBoxContent;
            DocxReader inner = null;
            if (content != null) { inner = new DocxReader(doc, null, part); inner.Read(content); }
            int pos = Pos;
            bool isInline = inline != null || anchor == null;
            if (isInline) sb.Append('/');
            if (inner == null && isInline)
            {
                after.Add(() =>
                {
                    var s = new InlineShape(story, null) { Width = w, Height = h, Title = title, Image = data };
                    s.Span = story.AddSpan(origin + pos, origin + pos + 1, s);
                    story.InlineList.Add(s);
                });
                return;
            }
            float left = 0, top = 0;
            var hrel = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
            var vrel = WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;
            if (anchor != null)
            {
                long v;
                if (long.TryParse(anchor.HorizontalPosition?.PositionOffset?.Text, out v)) left = v / 12700f;
                if (long.TryParse(anchor.VerticalPosition?.PositionOffset?.Text, out v)) top = v / 12700f;
                var hf = anchor.HorizontalPosition?.RelativeFrom?.Value;
                if (hf == DW.HorizontalRelativePositionValues.Margin) hrel = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin;
                else if (hf == DW.HorizontalRelativePositionValues.Column) hrel = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionColumn;
                else if (hf == DW.HorizontalRelativePositionValues.Character) hrel = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionCharacter;
                else if (hf == DW.HorizontalRelativePositionValues.LeftMargin) hrel = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionLeftMarginArea;
                else if (hf == DW.HorizontalRelativePositionValues.RightMargin) hrel = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionRightMarginArea;
                var vf = anchor.VerticalPosition?.RelativeFrom?.Value;
                if (vf == DW.VerticalRelativePositionValues.Margin) vrel = WdRelativeVerticalPosition.wdRelativeVerticalPositionMargin;
                else if (vf == DW.VerticalRelativePositionValues.Paragraph) vrel = WdRelativeVerticalPosition.wdRelativeVerticalPositionParagraph;
                else if (vf == DW.VerticalRelativePositionValues.Line) vrel = WdRelativeVerticalPosition.wdRelativeVerticalPositionLine;
                else if (vf == DW.VerticalRelativePositionValues.TopMargin) vrel = WdRelativeVerticalPosition.wdRelativeVerticalPositionTopMarginArea;
                else if (vf == DW.VerticalRelativePositionValues.BottomMargin) vrel = WdRelativeVerticalPosition.wdRelativeVerticalPositionBottomMarginArea;
            }
            var sp = wsp?.GetFirstChild<WPS.ShapeProperties>();
            var body = wsp?.GetFirstChild<WPS.TextBodyProperties>();
            bool noFill = sp != null && sp.GetFirstChild<A.NoFill>() != null;
            string fill = sp?.GetFirstChild<A.SolidFill>()?.RgbColorModelHex?.Val?.Value;
            var ln = sp?.GetFirstChild<A.Outline>();
            bool noLine = wsp == null || ln != null && ln.GetFirstChild<A.NoFill>() != null;
            after.Add(() =>
            {
                var shp = new Shape(doc, story.AddSpan(origin + pos, origin + pos, null))
                {
                    Left = left, Top = top, Width = w, Height = h, Title = title, Name = name, Image = data,
                    RelH = hrel, RelV = vrel
                };
                if (noLine) shp.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                if (ln?.Width != null) shp.Line.Weight = ln.Width.Value / 12700f;
                if (noFill) shp.Fill.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                if (fill != null) { int rgb = Convert.ToInt32(fill, 16); shp.Fill.ForeColor.RGB = ((rgb & 0xFF) << 16) | (rgb & 0xFF00) | (rgb >> 16); }
                if (body != null)
                {
                    if (body.LeftInset != null) shp.TextFrame.MarginLeft = body.LeftInset.Value / 12700f;
                    if (body.RightInset != null) shp.TextFrame.MarginRight = body.RightInset.Value / 12700f;
                    if (body.TopInset != null) shp.TextFrame.MarginTop = body.TopInset.Value / 12700f;
                    if (body.BottomInset != null) shp.TextFrame.MarginBottom = body.BottomInset.Value / 12700f;
                }
                doc.ShapeList.Add(shp);
                if (isInline)
                {
                    shp.Inline = new InlineShape(story, shp) { Width = w, Height = h, Title = title };
                    shp.Inline.Span = story.AddSpan(origin + pos, origin + pos + 1, shp.Inline);
                    story.InlineList.Add(shp.Inline);
                }
                if (inner != null) inner.ApplyTo(shp.TextFrame.Story);
            });
        }

        void Table(W.Table t)
        {
            var rows = new List<Tuple<List<Tuple<int, int, float, WdCellVerticalAlignment>>, int, float, WdRowHeightRule>>();
            foreach (var tr in t.Elements<W.TableRow>())
            {
                var cells = new List<Tuple<int, int, float, WdCellVerticalAlignment>>();
                foreach (var tc in tr.Descendants<W.TableCell>().Where(x => x.Ancestors<W.TableRow>().First() == tr))
                {
                    int s = Pos;
                    int before = sb.Length;
                    foreach (var c in tc.ChildElements) if (!(c is W.TableCellProperties)) Element(c);
                    // the cell's last paragraph mark is followed by the end-of-cell mark
                    if (sb.Length == before || sb[sb.Length - 1] != '\r') sb.Append('\r');
                    sb.Append('\a');
                    float width = -1;
                    var tcw = tc.TableCellProperties?.TableCellWidth;
                    if (tcw?.Width != null && (tcw.Type == null || tcw.Type.Value == W.TableWidthUnitValues.Dxa)) float.TryParse(tcw.Width.Value, out width);
                    var va = tc.TableCellProperties?.TableCellVerticalAlignment?.Val;
                    var v = va == null ? WdCellVerticalAlignment.wdCellAlignVerticalTop
                        : va.Value == W.TableVerticalAlignmentValues.Center ? WdCellVerticalAlignment.wdCellAlignVerticalCenter
                        : va.Value == W.TableVerticalAlignmentValues.Bottom ? WdCellVerticalAlignment.wdCellAlignVerticalBottom : WdCellVerticalAlignment.wdCellAlignVerticalTop;
                    cells.Add(Tuple.Create(s, Pos, width / 20f, v));
                }
                int mark = Pos;
                sb.Append("\r\a");
                var trh = tr.TableRowProperties?.GetFirstChild<W.TableRowHeight>();
                float height = trh?.Val != null ? trh.Val.Value / 20f : 0;
                var rule = trh == null ? WdRowHeightRule.wdRowHeightAuto
                    : trh.HeightType != null && trh.HeightType.Value == W.HeightRuleValues.Exact ? WdRowHeightRule.wdRowHeightExactly : WdRowHeightRule.wdRowHeightAtLeast;
                rows.Add(Tuple.Create(cells, mark, height, rule));
            }
            var tp = t.GetFirstChild<W.TableProperties>();
            var tb = tp?.TableBorders;
            var ind = tp?.TableIndentation;
            float indent = ind?.Width != null ? ind.Width.Value / 20f : 0;
            var mar = tp?.TableCellMarginDefault;
            after.Add(() =>
            {
                if (rows.Count == 0) return;
                var table = new Table(story);
                if (tb != null)
                {
                    table.Borders.OutsideLineStyle = Style(tb.TopBorder);
                    table.Borders.InsideLineStyle = Style(tb.InsideHorizontalBorder);
                }
                if (mar != null)
                {
                    float top, bottom;
                    float.TryParse(mar.TopMargin?.Width?.Value, out top); float.TryParse(mar.BottomMargin?.Width?.Value, out bottom);
                    table.TopPadding = top / 20f; table.BottomPadding = bottom / 20f;
                    table.LeftPadding = mar.TableCellLeftMargin?.Width?.Value / 20f ?? table.LeftPadding;
                    table.RightPadding = mar.TableCellRightMargin?.Width?.Value / 20f ?? table.RightPadding;
                }
                foreach (var r in rows)
                {
                    var row = new Row(table) { Height = r.Item3, HeightRule = r.Item4, LeftIndent = indent };
                    foreach (var c in r.Item1)
                    {
                        var cell = new Cell(row) { Width = c.Item3 >= 0 ? c.Item3 : doc.PageSetup.TextWidth / r.Item1.Count, VerticalAlignment = c.Item4 };
                        cell.Span = story.AddSpan(origin + c.Item1, origin + c.Item2, cell);
                        row.CellList.Add(cell);
                    }
                    row.EndMark = story.AddSpan(origin + r.Item2, origin + r.Item2 + 2, row);
                    table.RowList.Add(row);
                }
                story.TableList.Add(table);
            });
        }

        static WdLineStyle Style(W.BorderType b)
        {
            if (b == null || b.Val == null) return WdLineStyle.wdLineStyleNone;
            var v = b.Val.Value;
            if (v == W.BorderValues.None || v == W.BorderValues.Nil) return WdLineStyle.wdLineStyleNone;
            if (v == W.BorderValues.Double) return WdLineStyle.wdLineStyleDouble;
            if (v == W.BorderValues.Dashed || v == W.BorderValues.DashSmallGap) return WdLineStyle.wdLineStyleDashLargeGap;
            if (v == W.BorderValues.Dotted) return WdLineStyle.wdLineStyleDot;
            return WdLineStyle.wdLineStyleSingle;
        }

        /// <summary>Puts the text in the story, then the tables, marks and formats found in it.</summary>
        internal void Apply()
        {
            if (fields.Count > 0) fields.Clear();
            string text = sb.ToString();
            if (text.Length == 0 || text[text.Length - 1] != '\r') text += "\r";
            story.ReplaceText(0, story.Length, text);
            origin = 0;
            foreach (var a in after) a();
            story.TableList.Sort((x, y) => x.Start.CompareTo(y.Start));
        }

        /// <summary>Puts the text read in a story made after reading (a text box's).</summary>
        internal void ApplyTo(Story target)
        {
            story = target;
            Apply();
        }

        /// <summary>Puts the text read in place of story[start, end), then its tables, marks and formats.</summary>
        internal void ApplyAt(int start, int end)
        {
            string text = sb.ToString();
            story.ReplaceText(start, end, text);
            origin = start;
            foreach (var a in after) a();
            story.TableList.Sort((x, y) => x.Start.CompareTo(y.Start));
        }
    }

    /// <summary>Writes a story's text and its objects as Open XML body content.</summary>
    sealed class DocxWriter
    {
        readonly Document doc;
        readonly Story story;
        readonly OpenXmlPart part;
        readonly Dictionary<int, List<OpenXmlElement>> startsAt = new Dictionary<int, List<OpenXmlElement>>();
        readonly Dictionary<int, List<OpenXmlElement>> endsAt = new Dictionary<int, List<OpenXmlElement>>();
        readonly Dictionary<int, Field> fieldAt;
        readonly Dictionary<int, InlineShape> inlineAt;
        int bookmarkId, drawingId = 1;

        internal DocxWriter(Document doc, Story story, OpenXmlPart part)
        {
            this.doc = doc; this.story = story; this.part = part;
            doc.PruneShapes();
            story.Prune();
            fieldAt = story.FieldList.Where(f => f.Span.End >= f.Span.Start).GroupBy(f => f.Span.Start).ToDictionary(g => g.Key, g => g.First());
            inlineAt = story.InlineList.Where(s => s.Span.End > s.Span.Start).GroupBy(s => s.Span.Start).ToDictionary(g => g.Key, g => g.First());
            // the bookmarks of this story (the text's, a text box's, the header's), numbered over the whole document
            foreach (Bookmark b in doc.Bookmarks)
            {
                var r = b.Range;
                string id = (bookmarkId++).ToString();
                if (r.Story != story) continue;
                At(startsAt, r.Start).Add(new W.BookmarkStart { Id = id, Name = b.Name });
                At(endsAt, r.End).Add(new W.BookmarkEnd { Id = id });
            }
        }

        static List<OpenXmlElement> At(Dictionary<int, List<OpenXmlElement>> d, int i)
        {
            List<OpenXmlElement> l;
            if (!d.TryGetValue(i, out l)) d[i] = l = new List<OpenXmlElement>();
            return l;
        }

        internal void Write(OpenXmlCompositeElement container, int start, int end)
        {
            Flow(container, start, end);
        }

        readonly HashSet<ContentControl> written = new HashSet<ContentControl>();

        /// <summary>Whether a control ending at p closes whole paragraphs or a table.</summary>
        bool BlockEnd(int p)
        {
            string t = story.Text;
            return p == t.Length || p > 0 && (t[p - 1] == '\r' && t[p] != '\a' || t[p - 1] == '\a' && story.TableList.Any(x => x.RowList.Count > 0 && x.End == p));
        }

        void Flow(OpenXmlCompositeElement container, int start, int end)
        {
            string text = story.Text;
            int i = start;
            while (i < end)
            {
                // a content control over whole paragraphs or tables
                var cc = story.ControlList.Where(c => c.Span.Start == i && c.Span.End > i && c.Span.End <= end && !written.Contains(c) && BlockEnd(c.Span.End))
                    .OrderByDescending(c => c.Span.End).FirstOrDefault();
                if (cc != null)
                {
                    written.Add(cc);
                    var content = new W.SdtContentBlock();
                    Flow(content, i, cc.Span.End);
                    container.Append(new W.SdtBlock(Properties(cc), content));
                    i = cc.Span.End;
                    continue;
                }
                var table = story.TableList.FirstOrDefault(t => t.RowList.Count > 0 && t.Start == i);
                if (table != null && table.End <= end) { container.Append(Table(table)); i = table.End; continue; }
                if (text[i] == '\a') { i++; continue; }
                int j = text.IndexOf('\r', i);
                if (j < 0 || j >= end) j = end;
                container.Append(Paragraph(i, j));
                i = j + 1;
            }
        }

        static W.SdtProperties Properties(ContentControl cc)
        {
            var pr = new W.SdtProperties();
            if (cc.Title != null) pr.Append(new W.SdtAlias { Val = cc.Title });
            if (cc.Tag != null) pr.Append(new W.Tag { Val = cc.Tag });
            if (cc.LockContentControl || cc.LockContents)
                pr.Append(new W.Lock
                {
                    Val = cc.LockContentControl && cc.LockContents ? W.LockingValues.SdtContentLocked
                        : cc.LockContentControl ? W.LockingValues.SdtLocked : W.LockingValues.ContentLocked
                });
            if (cc.Type == WdContentControlType.wdContentControlGroup) pr.Append(new W.SdtContentGroup());
            else if (cc.Type == WdContentControlType.wdContentControlPicture) pr.Append(new W.SdtContentPicture());
            else if (cc.Type == WdContentControlType.wdContentControlText) pr.Append(new W.SdtContentText());
            return pr;
        }

        W.Paragraph Paragraph(int s, int e)
        {
            // every paragraph starts with its properties, as Word writes it (the add-in's XML edits rely on it)
            var p = new W.Paragraph();
            var pPr = new W.ParagraphProperties();
            p.Append(pPr);
            var f = e < story.Formats.Count ? story.Formats[e] : null;
            if (f != null && f.Alignment != WdParagraphAlignment.wdAlignParagraphLeft)
            {
                var jc = f.Alignment == WdParagraphAlignment.wdAlignParagraphCenter ? W.JustificationValues.Center
                    : f.Alignment == WdParagraphAlignment.wdAlignParagraphRight ? W.JustificationValues.Right
                    : f.Alignment == WdParagraphAlignment.wdAlignParagraphDistribute ? W.JustificationValues.Distribute : W.JustificationValues.Both;
                pPr.Append(new W.Justification { Val = jc });
            }
            string text = story.Text;
            var run = new StringBuilder();
            int runStart = s;
            // runs go into the paragraph or into the innermost open content control
            var open = new Stack<Tuple<ContentControl, OpenXmlCompositeElement>>();
            Func<OpenXmlCompositeElement> target = () => open.Count > 0 ? open.Peek().Item2 : p;
            Action flush = () =>
            {
                if (run.Length > 0) target().Append(Run(runStart, run.ToString()));
                run.Clear();
            };
            var inside = story.ControlList.Where(c => c.Span.Start >= s && c.Span.End <= e && !written.Contains(c)).ToList();
            for (int i = s; i <= e; i++)
            {
                while (open.Count > 0 && open.Peek().Item1.Span.End == i && open.Peek().Item1.Span.Start < i) { flush(); open.Pop(); }
                foreach (var cc in inside.Where(c => c.Span.Start == i).OrderByDescending(c => c.Span.End).ToList())
                {
                    flush();
                    written.Add(cc);
                    var content = new W.SdtContentRun();
                    target().Append(new W.SdtRun(Properties(cc), content));
                    open.Push(Tuple.Create(cc, (OpenXmlCompositeElement)content));
                    if (cc.Span.End == i) open.Pop();
                }
                List<OpenXmlElement> marks;
                if (startsAt.TryGetValue(i, out marks)) { flush(); foreach (var m in marks) target().Append(m.CloneNode(true)); }
                if (endsAt.TryGetValue(i, out marks)) { flush(); foreach (var m in marks) target().Append(m.CloneNode(true)); }
                foreach (var shp in doc.ShapeList.Where(x => x.Inline == null && x.AnchorSpan.Story == story && x.AnchorSpan.Start == i))
                {
                    flush();
                    target().Append(new W.Run(Box(shp, false)));
                }
                if (i == e) break;
                Field fld;
                if (fieldAt.TryGetValue(i, out fld) && fld.Span.End <= e)
                {
                    flush();
                    var res = new W.Run(new W.Text(fld.Span.Text) { Space = SpaceProcessingModeValues.Preserve });
                    target().Append(new W.SimpleField(res) { Instruction = fld.CodeStory.Text.TrimEnd('\r') });
                    if (fld.Span.End > i)
                    {
                        i = fld.Span.End - 1;
                        runStart = i + 1;
                        continue;
                    }
                }
                InlineShape ins;
                if (inlineAt.TryGetValue(i, out ins))
                {
                    flush();
                    var dr = ins.Box != null ? Box(ins.Box, true) : Drawing(ins);
                    if (dr != null) target().Append(new W.Run(dr));
                    runStart = i + 1;
                    continue;
                }
                char c = text[i];
                if (run.Length > 0 && i < story.Formats.Count && runStart < story.Formats.Count && !SameFormat(story.Formats[runStart], story.Formats[i])) flush();
                if (run.Length == 0) runStart = i;
                if (c == '\a') continue;
                run.Append(c);
            }
            flush();
            return p;
        }

        /// <summary>A text box as a DrawingML shape (wps), inline or anchored at its place on the page.</summary>
        W.Drawing Box(Shape shp, bool inline)
        {
            long cx = (long)(shp.Width * 12700), cy = (long)(shp.Height * 12700);
            uint id = (uint)drawingId++;
            var content = new W.TextBoxContent();
            new DocxWriter(doc, shp.TextFrame.Story, part).Write(content, 0, shp.TextFrame.Story.Length);
            var tf = shp.TextFrame;
            int bgr = shp.Fill.ForeColor.RGB;
            string hex = ((bgr & 0xFF) << 16 | (bgr & 0xFF00) | (bgr >> 16 & 0xFF)).ToString("X6");
            var wsp = new WPS.WordprocessingShape(
                new WPS.NonVisualDrawingShapeProperties { TextBox = true },
                new WPS.ShapeProperties(
                    new A.Transform2D(new A.Offset { X = 0, Y = 0 }, new A.Extents { Cx = cx, Cy = cy }),
                    new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle },
                    shp.Fill.Visible == Microsoft.Office.Core.MsoTriState.msoFalse ? (OpenXmlElement)new A.NoFill() : new A.SolidFill(new A.RgbColorModelHex { Val = hex }),
                    shp.Line.Visible == Microsoft.Office.Core.MsoTriState.msoFalse ? new A.Outline(new A.NoFill())
                        : new A.Outline(new A.SolidFill(new A.RgbColorModelHex { Val = "000000" })) { Width = (int)(shp.Line.Weight * 12700) }),
                new WPS.TextBoxInfo2(content),
                new WPS.TextBodyProperties
                {
                    LeftInset = (int)(tf.MarginLeft * 12700), RightInset = (int)(tf.MarginRight * 12700),
                    TopInset = (int)(tf.MarginTop * 12700), BottomInset = (int)(tf.MarginBottom * 12700)
                });
            var graphic = new A.Graphic(new A.GraphicData(wsp) { Uri = "http://schemas.microsoft.com/office/word/2010/wordprocessingShape" });
            var docPr = new DW.DocProperties { Id = id, Name = shp.Name ?? "Text Box " + id, Title = shp.Title };
            if (inline)
                return new W.Drawing(new DW.Inline(new DW.Extent { Cx = cx, Cy = cy }, new DW.EffectExtent { LeftEdge = 0, TopEdge = 0, RightEdge = 0, BottomEdge = 0 },
                    docPr, new DW.NonVisualGraphicFrameDrawingProperties(), graphic)
                { DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U });
            var h = shp.RelH;
            var v = shp.RelV;
            return new W.Drawing(new DW.Anchor(
                new DW.SimplePosition { X = 0, Y = 0 },
                new DW.HorizontalPosition(new DW.PositionOffset(((long)(shp.Left * 12700)).ToString()))
                {
                    RelativeFrom = h == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin ? DW.HorizontalRelativePositionValues.Margin
                        : h == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionColumn ? DW.HorizontalRelativePositionValues.Column
                        : h == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionCharacter ? DW.HorizontalRelativePositionValues.Character
                        : h == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionLeftMarginArea ? DW.HorizontalRelativePositionValues.LeftMargin
                        : h == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionRightMarginArea ? DW.HorizontalRelativePositionValues.RightMargin
                        : DW.HorizontalRelativePositionValues.Page
                },
                new DW.VerticalPosition(new DW.PositionOffset(((long)(shp.Top * 12700)).ToString()))
                {
                    RelativeFrom = v == WdRelativeVerticalPosition.wdRelativeVerticalPositionMargin ? DW.VerticalRelativePositionValues.Margin
                        : v == WdRelativeVerticalPosition.wdRelativeVerticalPositionParagraph ? DW.VerticalRelativePositionValues.Paragraph
                        : v == WdRelativeVerticalPosition.wdRelativeVerticalPositionLine ? DW.VerticalRelativePositionValues.Line
                        : v == WdRelativeVerticalPosition.wdRelativeVerticalPositionTopMarginArea ? DW.VerticalRelativePositionValues.TopMargin
                        : v == WdRelativeVerticalPosition.wdRelativeVerticalPositionBottomMarginArea ? DW.VerticalRelativePositionValues.BottomMargin
                        : DW.VerticalRelativePositionValues.Page
                },
                new DW.Extent { Cx = cx, Cy = cy }, new DW.EffectExtent { LeftEdge = 0, TopEdge = 0, RightEdge = 0, BottomEdge = 0 },
                new DW.WrapNone(), docPr, new DW.NonVisualGraphicFrameDrawingProperties(), graphic)
            {
                DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U, SimplePos = false,
                RelativeHeight = id, BehindDoc = false, Locked = false, LayoutInCell = true, AllowOverlap = true
            });
        }

        static bool SameFormat(Fmt a, Fmt b)
        {
            return a.Bold == b.Bold && a.Size == b.Size && a.Name == b.Name && a.NameFarEast == b.NameFarEast && a.Underline == b.Underline && a.FitTextWidth == b.FitTextWidth;
        }

        W.Run Run(int at, string text)
        {
            var r = new W.Run();
            var f = at < story.Formats.Count ? story.Formats[at] : null;
            if (f != null)
            {
                var rp = new W.RunProperties();
                rp.Append(new W.RunFonts { Ascii = f.Name, HighAnsi = f.Name, EastAsia = f.NameFarEast });
                if (f.Bold != 0) rp.Append(new W.Bold());
                rp.Append(new W.FontSize { Val = ((int)Math.Round(f.Size * 2)).ToString() });
                if (f.Underline != WdUnderline.wdUnderlineNone) rp.Append(new W.Underline { Val = W.UnderlineValues.Single });
                if (f.FitTextWidth > 0) rp.Append(new W.FitText { Val = (uint)Math.Round(f.FitTextWidth * 20) });
                r.Append(rp);
            }
            var part0 = new StringBuilder();
            Action flush = () => { if (part0.Length > 0) r.Append(new W.Text(part0.ToString()) { Space = SpaceProcessingModeValues.Preserve }); part0.Clear(); };
            foreach (char c in text)
            {
                if (c == '\t') { flush(); r.Append(new W.TabChar()); }
                else if (c == '\v') { flush(); r.Append(new W.Break()); }
                else if (c == '\f') { flush(); r.Append(new W.Break { Type = W.BreakValues.Page }); }
                else if (c >= ' ' || c == '\u001e') part0.Append(c);
            }
            flush();
            return r;
        }

        W.Drawing Drawing(InlineShape s)
        {
            if (s.Image == null) return null;
            var type = s.Image.Length > 3 && s.Image[0] == 0xFF ? ImagePartType.Jpeg : ImagePartType.Png;
            var img = part is MainDocumentPart ? ((MainDocumentPart)part).AddImagePart(type)
                    : part is HeaderPart ? ((HeaderPart)part).AddImagePart(type) : ((FooterPart)part).AddImagePart(type);
            using (var ms = new MemoryStream(s.Image)) img.FeedData(ms);
            string rid = part.GetIdOfPart(img);
            long cx = (long)(s.Width * 12700), cy = (long)(s.Height * 12700);
            uint id = (uint)drawingId++;
            return new W.Drawing(new DW.Inline(
                new DW.Extent { Cx = cx, Cy = cy },
                new DW.DocProperties { Id = id, Name = "Picture " + id, Title = s.Title },
                new A.Graphic(new A.GraphicData(new PIC.Picture(
                    new PIC.NonVisualPictureProperties(new PIC.NonVisualDrawingProperties { Id = id, Name = "Picture " + id }, new PIC.NonVisualPictureDrawingProperties()),
                    new PIC.BlipFill(new A.Blip { Embed = rid }, new A.Stretch(new A.FillRectangle())),
                    new PIC.ShapeProperties(new A.Transform2D(new A.Offset { X = 0, Y = 0 }, new A.Extents { Cx = cx, Cy = cy }), new A.PresetGeometry { Preset = A.ShapeTypeValues.Rectangle })))
                { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))
            { DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U });
        }

        W.Table Table(Table t)
        {
            var table = new W.Table();
            var bs = t.Borders;
            table.Append(new W.TableProperties(
                new W.TableIndentation { Width = (int)Math.Round(t.RowList[0].LeftIndent * 20), Type = W.TableWidthUnitValues.Dxa },
                new W.TableBorders(
                    new W.TopBorder { Val = Val(bs.OutsideLineStyle), Size = 4 }, new W.LeftBorder { Val = Val(bs.OutsideLineStyle), Size = 4 },
                    new W.BottomBorder { Val = Val(bs.OutsideLineStyle), Size = 4 }, new W.RightBorder { Val = Val(bs.OutsideLineStyle), Size = 4 },
                    new W.InsideHorizontalBorder { Val = Val(bs.InsideLineStyle), Size = 4 }, new W.InsideVerticalBorder { Val = Val(bs.InsideLineStyle), Size = 4 }),
                new W.TableCellMarginDefault(
                    new W.TopMargin { Width = ((int)Math.Round(t.TopPadding * 20)).ToString(), Type = W.TableWidthUnitValues.Dxa },
                    new W.TableCellLeftMargin { Width = (short)Math.Round(t.LeftPadding * 20), Type = W.TableWidthValues.Dxa },
                    new W.BottomMargin { Width = ((int)Math.Round(t.BottomPadding * 20)).ToString(), Type = W.TableWidthUnitValues.Dxa },
                    new W.TableCellRightMargin { Width = (short)Math.Round(t.RightPadding * 20), Type = W.TableWidthValues.Dxa })));
            var grid = new W.TableGrid();
            foreach (var c in t.RowList.OrderByDescending(r => r.CellList.Count).First().CellList)
                grid.Append(new W.GridColumn { Width = ((int)Math.Round(c.Width * 20)).ToString() });
            table.Append(grid);
            foreach (var row in t.RowList)
            {
                var tr = new W.TableRow();
                if (row.Height > 0)
                    tr.Append(new W.TableRowProperties(new W.TableRowHeight
                    {
                        Val = (UInt32Value)(uint)Math.Round(row.Height * 20),
                        HeightType = row.HeightRule == WdRowHeightRule.wdRowHeightExactly ? W.HeightRuleValues.Exact : W.HeightRuleValues.AtLeast
                    }));
                foreach (var cell in row.CellList)
                {
                    var tc = new W.TableCell();
                    var pr = new W.TableCellProperties(new W.TableCellWidth { Width = ((int)Math.Round(cell.Width * 20)).ToString(), Type = W.TableWidthUnitValues.Dxa });
                    if (cell.VerticalAlignment != WdCellVerticalAlignment.wdCellAlignVerticalTop)
                        pr.Append(new W.TableCellVerticalAlignment
                        {
                            Val = cell.VerticalAlignment == WdCellVerticalAlignment.wdCellAlignVerticalCenter ? W.TableVerticalAlignmentValues.Center : W.TableVerticalAlignmentValues.Bottom
                        });
                    tc.Append(pr);
                    Flow(tc, cell.Span.Start, cell.Span.End - 1);
                    if (!tc.Elements<W.Paragraph>().Any() && !tc.Elements<W.Table>().Any()) tc.Append(new W.Paragraph());
                    tr.Append(tc);
                }
                table.Append(tr);
            }
            return table;
        }

        static W.BorderValues Val(WdLineStyle s)
        {
            switch (s)
            {
                case WdLineStyle.wdLineStyleNone: return W.BorderValues.None;
                case WdLineStyle.wdLineStyleDouble: return W.BorderValues.Double;
                case WdLineStyle.wdLineStyleDot: return W.BorderValues.Dotted;
                case WdLineStyle.wdLineStyleDashSmallGap:
                case WdLineStyle.wdLineStyleDashLargeGap: return W.BorderValues.Dashed;
                default: return W.BorderValues.Single;
            }
        }
    }

    /// <summary>
    /// The automatic numbers of numbered paragraphs (w:numPr), counted as Word does: a level's counter goes up at
    /// each of its paragraphs and the deeper levels start again.
    /// </summary>
    sealed class Numbering
    {
        readonly W.Numbering defs;
        readonly Dictionary<int, int[]> counters = new Dictionary<int, int[]>();

        internal Numbering(W.Numbering defs) { this.defs = defs; }

        internal string Next(W.NumberingProperties np)
        {
            if (np?.NumberingId?.Val == null) return null;
            int numId = np.NumberingId.Val.Value, ilvl = np.NumberingLevelReference?.Val?.Value ?? 0;
            var num = defs.Elements<W.NumberingInstance>().FirstOrDefault(n => n.NumberID?.Value == numId);
            var absId = num?.AbstractNumId?.Val?.Value;
            var abs = defs.Elements<W.AbstractNum>().FirstOrDefault(a => a.AbstractNumberId?.Value == absId);
            if (abs == null) return null;
            Func<int, W.Level> level = l => abs.Elements<W.Level>().FirstOrDefault(x => x.LevelIndex?.Value == l);
            Func<int, int> start = l =>
            {
                var ov = num.Elements<W.LevelOverride>().FirstOrDefault(o => o.LevelIndex?.Value == l)?.StartOverrideNumberingValue?.Val?.Value;
                return ov ?? level(l)?.StartNumberingValue?.Val?.Value ?? 1;
            };
            int[] c;
            if (!counters.TryGetValue(absId.Value, out c)) counters[absId.Value] = c = Enumerable.Repeat(int.MinValue, 9).ToArray();
            if (ilvl < 0 || ilvl > 8) return null;
            c[ilvl] = c[ilvl] == int.MinValue ? start(ilvl) : c[ilvl] + 1;
            for (int l = ilvl + 1; l < 9; l++) c[l] = int.MinValue;
            var lv = level(ilvl);
            string text = lv?.LevelText?.Val?.Value;
            if (text == null) return null;
            var fmt = lv.NumberingFormat?.Val?.Value ?? W.NumberFormatValues.Decimal;
            if (fmt == W.NumberFormatValues.Bullet) return text;
            for (int l = 0; l <= ilvl; l++)
            {
                int n = c[l] == int.MinValue ? start(l) : c[l];
                text = text.Replace("%" + (l + 1), Format(n, level(l)?.NumberingFormat?.Val?.Value ?? W.NumberFormatValues.Decimal));
            }
            return text;
        }

        static readonly string Digits = "零一二三四五六七八九";

        static string Format(int n, W.NumberFormatValues f)
        {
            if (f == W.NumberFormatValues.ChineseCounting || f == W.NumberFormatValues.ChineseCountingThousand
                || f == W.NumberFormatValues.IdeographTraditional || f == W.NumberFormatValues.TaiwaneseCountingThousand)
            {
                if (n < 10) return Digits[n].ToString();
                if (n < 100) return (n / 10 == 1 ? "" : Digits[n / 10].ToString()) + "十" + (n % 10 == 0 ? "" : Digits[n % 10].ToString());
                return n.ToString();
            }
            if (f == W.NumberFormatValues.DecimalEnclosedCircle || f == W.NumberFormatValues.DecimalEnclosedCircleChinese)
                return n >= 1 && n <= 20 ? ((char)(0x2460 + n - 1)).ToString() : n.ToString();
            if (f == W.NumberFormatValues.UpperLetter || f == W.NumberFormatValues.LowerLetter)
            {
                string s = new string((char)('A' + (n - 1) % 26), (n - 1) / 26 + 1);
                return f == W.NumberFormatValues.UpperLetter ? s : s.ToLowerInvariant();
            }
            if (f == W.NumberFormatValues.UpperRoman || f == W.NumberFormatValues.LowerRoman)
            {
                var sb = new StringBuilder();
                int[] v = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
                string[] r = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
                for (int i = 0; i < v.Length; i++) while (n >= v[i]) { sb.Append(r[i]); n -= v[i]; }
                return f == W.NumberFormatValues.UpperRoman ? sb.ToString() : sb.ToString().ToLowerInvariant();
            }
            return n.ToString();
        }
    }
}
