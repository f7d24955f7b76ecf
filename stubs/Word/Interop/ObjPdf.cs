// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): ExportAsFixedFormat's PDF, written with
// iTextSharp.LGPLv2.Core. Each page of the plain page layout becomes a PDF page of PageSetup's size, its text
// drawn where the layout places it (in WenQuanYi Micro Hei, embedded, so CJK text renders and extracts), table
// and text box borders as lines, pictures as images, and on request the bookmarks as outline entries.
using System;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Microsoft.Office.Interop.Word
{
    internal static class PdfExport
    {
        internal const string CjkFont = "/usr/share/fonts/truetype/wqy/wqy-microhei.ttc,0";

        internal static void Write(Document doc, PageLayout layout, string file, int first, int last, bool bookmarks)
        {
            var ps = doc.PageSetup;
            file = Document.Native(file);
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            var pdf = new iTextSharp.text.Document(new Rectangle(ps.PageWidth, ps.PageHeight), 0, 0, 0, 0);
            using (var fs = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                var w = PdfWriter.GetInstance(pdf, fs);
                pdf.Open();
                var font = BaseFont.CreateFont(CjkFont, BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
                float H = ps.PageHeight;
                for (int page = first; page <= last; page++)
                {
                    if (page > first) pdf.NewPage();
                    var cb = w.DirectContent;
                    // an empty page still needs some content for iText to emit it
                    cb.SetLineWidth(0.5f);
                    foreach (var l in layout.Lines.Where(x => x.Page == page))
                    {
                        cb.SetLineWidth(Math.Max(0.25f, l.Width));
                        if (l.Dashed) cb.SetLineDash(3f, 2f, 0f); else cb.SetLineDash(0f);
                        cb.MoveTo(l.X1, H - l.Y1);
                        cb.LineTo(l.X2, H - l.Y2);
                        cb.Stroke();
                    }
                    cb.SetLineDash(0f);
                    foreach (var im in layout.Images.Where(x => x.Page == page))
                    {
                        try
                        {
                            var img = Image.GetInstance(im.Data);
                            img.ScaleAbsolute(im.W, im.H);
                            img.SetAbsolutePosition(im.X, H - im.Y - im.H);
                            cb.AddImage(img);
                        }
                        catch (Exception) { /* an image format iText cannot read is left out, as a missing picture */ }
                    }
                    var texts = layout.Texts.Where(x => x.Page == page).ToList();
                    if (texts.Count > 0)
                    {
                        cb.BeginText();
                        foreach (var t in texts)
                        {
                            cb.SetFontAndSize(font, t.Size);
                            // baseline a little above the bottom of the line
                            cb.SetTextMatrix(t.X, H - t.Y - t.Size);
                            // each character where the layout puts it: the font's own advance is corrected to
                            // the layout's width
                            var arr = new PdfTextArray();
                            foreach (char c in t.Text)
                            {
                                arr.Add(c.ToString());
                                arr.Add((font.GetWidthPoint(c, t.Size) - PageLayout.CharWidth(c)) * 1000f / t.Size);
                            }
                            cb.ShowText(arr);
                        }
                        cb.EndText();
                    }
                    else
                    {
                        cb.MoveTo(0, 0);
                        cb.Stroke();
                    }
                }
                if (bookmarks)
                {
                    var root = w.RootOutline;
                    foreach (Bookmark b in doc.Bookmarks)
                    {
                        var r = b.Range;
                        int page; float x, y;
                        layout.Position(r.Story, r.Start, out page, out x, out y);
                        if (page < first || page > last) continue;
                        var dest = new PdfDestination(PdfDestination.XYZ, x, H - y, 0);
                        new PdfOutline(root, PdfAction.GotoLocalPage(page - first + 1, dest, w), b.Name);
                    }
                }
                pdf.Close();
            }
        }
    }
}
