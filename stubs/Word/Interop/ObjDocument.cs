// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): the document's collections of
// tables, shapes, pictures, content controls and fields; its file (Documents.Open, Save, SaveAs, SaveAs2 of
// .docx); protection with its password; and the PDF export.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public partial class Document
    {
        public Tables Tables { get { return new Tables(Main, 0, Main.Length); } }
        public Shapes Shapes { get { return new Shapes(this); } }
        public InlineShapes InlineShapes { get { return new InlineShapes(Main, 0, Main.Length); } }
        public ContentControls ContentControls { get { return new ContentControls(Main, null); } }
        public Fields Fields { get { return new Fields(Main, 0, Main.Length); } }

        // ---- file ----

        string fullName;

        /// <summary>The file's full path ("" until the document is saved or when it was opened from nothing).</summary>
        public string FullName { get { return fullName ?? Name; } }
        public string Name { get { return fullName != null ? System.IO.Path.GetFileName(fullName) : untitledName ?? (untitledName = "文档" + (++untitled)); } }
        /// <summary>The file's folder, written as Word writes it (Windows separators; the add-in cuts "\Word" off it).</summary>
        public string Path { get { return fullName != null ? System.IO.Path.GetDirectoryName(fullName).Replace('/', '\\') : ""; } }
        string untitledName;
        static int untitled;

        static string Str(object o) { return o == null || o is Missing ? null : o.ToString(); }

        /// <summary>A Windows path as the add-in writes it ('\\' separators) made a path of this system.</summary>
        internal static string Native(string file)
        {
            return System.IO.Path.DirectorySeparatorChar == '/' ? file.Replace('\\', '/') : file;
        }

        /// <summary>Word's rule: a name without an extension gets the one of the format (.docx by default).</summary>
        static string WithExtension(string file, object format)
        {
            if (!string.IsNullOrEmpty(System.IO.Path.GetExtension(file))) return file;
            int f = format == null || format is Missing ? (int)WdSaveFormat.wdFormatDocumentDefault : Convert.ToInt32(format);
            return file + (f == (int)WdSaveFormat.wdFormatDocument ? ".doc" : f == (int)WdSaveFormat.wdFormatPDF ? ".pdf" : ".docx");
        }

        internal void OpenedFrom(string path) { fullName = System.IO.Path.GetFullPath(Native(path)); Hold(); }

        // Word keeps the file of an open document open, so that Windows refuses to delete it until the document
        // is closed or saved under another name.
        System.IO.FileStream held;

        internal void Hold()
        {
            Release();
            held = new System.IO.FileStream(fullName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
        }

        internal void Release()
        {
            if (held != null) held.Dispose();
            held = null;
        }

        public void Save()
        {
            if (fullName == null) throw new COMException("The document has no file name yet.", unchecked((int)0x800A1066));
            Release();
            SaveDocx(fullName);
            Hold();
            Saved = true;
        }

        public void SaveAs2(object FileName = null, object FileFormat = null, object LockComments = null, object Password = null,
            object AddToRecentFiles = null, object WritePassword = null, object ReadOnlyRecommended = null, object EmbedTrueTypeFonts = null,
            object SaveNativePictureFormat = null, object SaveFormsData = null, object SaveAsAOCELetter = null, object Encoding = null,
            object InsertLineBreaks = null, object AllowSubstitutions = null, object LineEnding = null, object AddBiDiMarks = null,
            object CompatibilityMode = null)
        {
            string file = Str(FileName) ?? FullName;
            file = WithExtension(Native(file), FileFormat);
            if (FileFormat != null && !(FileFormat is Missing) && Convert.ToInt32(FileFormat) == (int)WdSaveFormat.wdFormatPDF)
            {
                ExportAsFixedFormat(file, WdExportFormat.wdExportFormatPDF);
                return;
            }
            Release();
            SaveDocx(file);
            fullName = System.IO.Path.GetFullPath(file);
            Hold();
            Saved = true;
        }

        public void SaveAs2(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks,
            ref object CompatibilityMode)
        {
            SaveAs2(FileName, FileFormat);
        }

        public void SaveAs2(ref object FileName, object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks,
            object CompatibilityMode)
        {
            SaveAs2(FileName, FileFormat);
        }

        public void SaveAs(object FileName = null, object FileFormat = null, object LockComments = null, object Password = null,
            object AddToRecentFiles = null, object WritePassword = null, object ReadOnlyRecommended = null, object EmbedTrueTypeFonts = null,
            object SaveNativePictureFormat = null, object SaveFormsData = null, object SaveAsAOCELetter = null, object Encoding = null,
            object InsertLineBreaks = null, object AllowSubstitutions = null, object LineEnding = null, object AddBiDiMarks = null)
        {
            SaveAs2(FileName, FileFormat);
        }

        // ---- protection ----

        WdProtectionType protection = WdProtectionType.wdNoProtection;
        string passwordHash, passwordSalt;
        const int SpinCount = 1000;

        public WdProtectionType ProtectionType { get { return protection; } }

        public void Protect(WdProtectionType Type, object NoReset = null, object Password = null, object UseIRM = null, object EnforceStyleLock = null)
        {
            if (protection != WdProtectionType.wdNoProtection)
                throw new COMException("This method or property is not available because the document is already protected.", unchecked((int)0x800A11FD));
            protection = Type;
            string pwd = Str(Password) ?? "";
            if (pwd.Length == 0) { passwordHash = passwordSalt = null; return; }
            var salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
            passwordSalt = Convert.ToBase64String(salt);
            passwordHash = Hash(pwd, salt);
        }

        public void Protect(WdProtectionType Type, ref object NoReset, object Password, ref object UseIRM, ref object EnforceStyleLock)
        {
            Protect(Type, NoReset, Password, UseIRM, EnforceStyleLock);
        }

        /// <summary>Removes the protection when the password is the one it was set with; a wrong one is Word's error 5485.</summary>
        public void Unprotect(object Password = null)
        {
            if (protection == WdProtectionType.wdNoProtection) return;
            string pwd = Str(Password) ?? "";
            bool ok = passwordHash == null ? pwd.Length == 0 : Hash(pwd, Convert.FromBase64String(passwordSalt)) == passwordHash;
            if (!ok) throw new COMException("The password is incorrect. Word cannot open the document.", unchecked((int)0x800A156D));
            protection = WdProtectionType.wdNoProtection;
            passwordHash = passwordSalt = null;
        }

        public void Unprotect(ref object Password) { Unprotect(Password); }

        /// <summary>The password hash of ISO/IEC 29500 document protection: SHA-512 over salt and password, iterated.</summary>
        static string Hash(string password, byte[] salt)
        {
            using (var sha = SHA512.Create())
            {
                byte[] h = sha.ComputeHash(salt.Concat(Encoding.Unicode.GetBytes(password)).ToArray());
                for (int i = 0; i < SpinCount; i++) h = sha.ComputeHash(h.Concat(BitConverter.GetBytes(i)).ToArray());
                return Convert.ToBase64String(h);
            }
        }

        // ---- PDF ----

        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport = false,
            WdExportOptimizeFor OptimizeFor = WdExportOptimizeFor.wdExportOptimizeForPrint, WdExportRange Range = WdExportRange.wdExportAllDocument,
            int From = 1, int To = 1, WdExportItem Item = WdExportItem.wdExportDocumentContent, bool IncludeDocProps = false,
            bool KeepIRM = true, WdExportCreateBookmarks CreateBookmarks = WdExportCreateBookmarks.wdExportCreateNoBookmarks,
            bool DocStructureTags = true, bool BitmapMissingFonts = true, bool UseISO19005_1 = false)
        {
            var layout = Layout();
            int first = 1, last = layout.Pages;
            if (Range == WdExportRange.wdExportFromTo) { first = Math.Max(1, From); last = Math.Min(layout.Pages, To); }
            else if (Range == WdExportRange.wdExportCurrentPage) first = last = Application.SelectionPageIn(this, layout);
            PdfExport.Write(this, layout, OutputFileName, first, last, CreateBookmarks == WdExportCreateBookmarks.wdExportCreateWordBookmarks);
        }

        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport,
            WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To, WdExportItem Item, bool IncludeDocProps,
            bool KeepIRM, WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags, bool BitmapMissingFonts,
            bool UseISO19005_1, ref object FixedFormatExtClassPtr)
        {
            ExportAsFixedFormat(OutputFileName, ExportFormat, OpenAfterExport, OptimizeFor, Range, From, To, Item, IncludeDocProps,
                KeepIRM, CreateBookmarks, DocStructureTags, BitmapMissingFonts, UseISO19005_1);
        }
    }
}
