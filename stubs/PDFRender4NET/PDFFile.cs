// Stand-in for O2S.Components.PDFRender4NET (not served by any registry): the members that pdf2jpg
// calls. Page count and rendering are handed on to Debian's poppler-utils (pdfinfo, pdftoppm).
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;

namespace O2S.Components.PDFRender4NET
{
    public class PDFFile : IDisposable
    {
        // A private copy of the document, so the file opened can be moved or overwritten meanwhile.
        private readonly string copyPath;

        private PDFFile(string copyPath, int pageCount)
        {
            this.copyPath = copyPath;
            PageCount = pageCount;
        }

        public int PageCount { get; private set; }

        /// <summary>Opens a PDF file; throws when it cannot be read or is not a PDF.</summary>
        public static PDFFile Open(string fileName)
        {
            string copy = Path.Combine(Path.GetTempPath(), "pdfrender_" + Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllBytes(copy, File.ReadAllBytes(fileName));
            try
            {
                Match m = Regex.Match(Run("pdfinfo", Quote(copy)), @"^Pages:\s+(\d+)", RegexOptions.Multiline);
                if (!m.Success)
                    throw new IOException("not a readable PDF file: " + fileName);
                return new PDFFile(copy, int.Parse(m.Groups[1].Value));
            }
            catch
            {
                File.Delete(copy);
                throw;
            }
        }

        /// <summary>Renders one page (zero-based) at the given resolution.</summary>
        public Bitmap GetPageImage(int pageIndex, float dpi)
        {
            string prefix = copyPath.Substring(0, copyPath.Length - 4) + "_" + pageIndex;
            int page = pageIndex + 1;
            Run("pdftoppm", "-f " + page + " -l " + page + " -r " + dpi.ToString(System.Globalization.CultureInfo.InvariantCulture)
                + " -png -singlefile " + Quote(copyPath) + " " + Quote(prefix));
            string png = prefix + ".png";
            try
            {
                Bitmap bmp;
                using (Image img = Image.FromFile(png))
                {
                    bmp = new Bitmap(img);
                }
                bmp.SetResolution(dpi, dpi);
                return bmp;
            }
            finally
            {
                File.Delete(png);
            }
        }

        public void Dispose()
        {
            File.Delete(copyPath);
        }

        private static string Quote(string s)
        {
            return "\"" + s + "\"";
        }

        /// <summary>Runs a poppler tool and returns its output; a failing exit throws with its message.</summary>
        private static string Run(string tool, string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo(tool, args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                CreateNoWindow = true
            };
            using (Process p = Process.Start(psi))
            {
                var err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new IOException(tool + " failed: " + err.Result.Trim());
                return output;
            }
        }
    }
}
