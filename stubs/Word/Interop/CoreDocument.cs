// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): Document, the in-memory document.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public partial class Document
    {
        internal Document(Application application)
        {
            Application = application;
            Main = new Story(this);
            Saved = true;
        }

        public Application Application { get; private set; }

        /// <summary>False once the text has changed since the last save.</summary>
        public bool Saved { get; set; }
    }
}
