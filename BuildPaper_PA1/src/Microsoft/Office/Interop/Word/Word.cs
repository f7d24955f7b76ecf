/*
 * Declares two delegate types matching the signatures of Word application events. The
 * TypeIdentifier attributes make them count as equivalent to the Word interop types of the same
 * name.
 */
namespace Microsoft.Office.Interop.Word
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.ApplicationEvents4_WindowActivateEventHandler")]
    public delegate void ApplicationEvents4_WindowActivateEventHandler([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc, [In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Window Wn);

    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.ApplicationEvents4_WindowSelectionChangeEventHandler")]
    public delegate void ApplicationEvents4_WindowSelectionChangeEventHandler([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Selection Sel);
}
