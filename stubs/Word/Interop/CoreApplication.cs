// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): Application, Word itself.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public partial class Application
    {
    }
}
