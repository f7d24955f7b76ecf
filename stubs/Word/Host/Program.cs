// Stand-in for Microsoft Word's executable: opens the document named on the command line and loads the add-in.
// Start: mono Word.exe [DOCUMENT.docx] [--no-companion] [--paper FILE] [--server URL]
//   DOCUMENT.docx   opened with Documents.Open (else a new document)
//   --no-companion  the companion stand-in is not started (the add-in then finds no companion window)
//   --paper, --server are the companion stand-in's options (see stubs/Companion/CompanionApp.cs)
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Tools;
using Word = Microsoft.Office.Interop.Word;

namespace WordStandIn
{
    static class Program
    {
        [System.STAThread]
        static void Main(string[] args)
        {
            System.Windows.Forms.Application.Run(Start(args));
        }

        /// <summary>Everything Word does at start before its message loop runs; the tests start Word this way too.</summary>
        internal static HostWindow Start(string[] args)
        {
            Messaging.Register();
            Word.Application application = new Word.Application();
            if (args.Length > 0 && !args[0].StartsWith("--"))
                application.Documents.Open(Path.GetFullPath(args[0]));
            else
                application.Documents.Add();

            HostWindow window = new HostWindow(application);
            window.Show();
            if (!args.Contains("--no-companion")) Companion.CompanionApp.Start(args);

            // As VSTO starts an add-in: its assembly from the host's folder, its entry class by name, given the
            // factory and the host's objects; its ribbons are then shown, and it is shut down when Word closes.
            Assembly addInAssembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BuildPaper_PA1.dll"));
            ServiceContainer services = new ServiceContainer();
            services.AddService(typeof(Word.Application), application);
            AddInBase addIn = (AddInBase)Activator.CreateInstance(addInAssembly.GetType("BuildPaper_PA1.ThisAddIn", true),
                new Microsoft.Office.Tools.Word.ApplicationFactory(window.TaskPaneArea), services);
            window.ShowRibbons(addIn.Start());
            window.FormClosing += (s, e) => addIn.Stop();
            return window;
        }
    }
}
