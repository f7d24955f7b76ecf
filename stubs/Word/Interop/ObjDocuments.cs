// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): Documents.Open and
// OpenNoRepairDialog of a .docx (read with DocumentFormat.OpenXml). The overloads mirror the ways the add-in
// writes these COM calls (by value, by ref, and mixed); all come to Load.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public partial class Documents
    {
        static bool Flag(object o, bool otherwise) { return o == null || o is Missing ? otherwise : Convert.ToBoolean(o); }

        /// <summary>Opens the file as a new document (visible unless Visible is false), which becomes the active one.</summary>
        Document Load(object FileName, object Visible)
        {
            string path = FileName == null || FileName is Missing ? null : Document.Native(FileName.ToString());
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                throw new COMException("Sorry, we couldn't find your file. Was it moved, renamed, or deleted?\n(" + path + ")", unchecked((int)0x800A1436));
            object missing = Type.Missing, visible = Flag(Visible, true);
            var doc = Add(ref missing, ref missing, ref missing, ref visible);
            doc.LoadDocx(path);
            doc.OpenedFrom(path);
            return doc;
        }

        public Document Open(object FileName, object ConfirmConversions = null, object ReadOnly = null, object AddToRecentFiles = null,
            object PasswordDocument = null, object PasswordTemplate = null, object Revert = null, object WritePasswordDocument = null,
            object WritePasswordTemplate = null, object Format = null, object Encoding = null, object Visible = null,
            object OpenAndRepair = null, object DocumentDirection = null, object NoEncodingDialog = null, object XMLTransform = null)
        {
            return Load(FileName, Visible);
        }

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
            ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            return Load(FileName, Visible);
        }

        public Document Open(object FileName, ref object ConfirmConversions, object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, object Visible,
            ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            return Load(FileName, Visible);
        }

        public Document OpenNoRepairDialog(object FileName, object ConfirmConversions = null, object ReadOnly = null, object AddToRecentFiles = null,
            object PasswordDocument = null, object PasswordTemplate = null, object Revert = null, object WritePasswordDocument = null,
            object WritePasswordTemplate = null, object Format = null, object Encoding = null, object Visible = null,
            object OpenAndRepair = null, object DocumentDirection = null, object NoEncodingDialog = null, object XMLTransform = null)
        {
            return Load(FileName, Visible);
        }

        public Document OpenNoRepairDialog(object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
            object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            return Load(FileName, Visible);
        }

        public Document OpenNoRepairDialog(object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, object Visible,
            object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            return Load(FileName, Visible);
        }
    }
}
