using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BuildPaper_PA1;
using Microsoft.Office.Tools.Ribbon;
using Newtonsoft.Json.Linq;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

// The add-in's tests share the add-in's static state and one Word window at a time: they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BuildPaper.Tests
{
    /// <summary>
    /// Starts the add-in as the start command does: the server stand-in on 127.0.0.1, then the Word stand-in's own
    /// start (companion stand-in inside it, add-in loaded through ThisAddIn) on a copy of the sample paper, with the
    /// companion's paper file written for the mode asked (2, 3, 4 → the add-in's modes 1, 2, 3).
    /// </summary>
    public sealed class WordSession : IDisposable
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "bp_addin_" + Guid.NewGuid().ToString("N"));
        public static readonly string ServerFolder = Path.Combine(Root, "server");
        static Server.ServiceStandIn server;
        static string serverUrl;

        public readonly string Folder;
        public readonly string SaveFolder;
        public readonly string PaperFile;
        internal WordStandIn.HostWindow Window;

        static WordSession()
        {
            // The add-in reads %TEMP% once (StaticPara) and its service addresses from BUILDPAPER_SERVER.
            Directory.CreateDirectory(Path.Combine(Root, "temp"));
            Environment.SetEnvironmentVariable("TEMP", Path.Combine(Root, "temp"));
            Environment.SetEnvironmentVariable("MONO_IOMAP", "all");
            int port = new Random().Next(20000, 40000);
            serverUrl = "http://127.0.0.1:" + port + "/";
            server = new Server.ServiceStandIn(port, ServerFolder, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.json"));
            server.Start();
            Environment.SetEnvironmentVariable("BUILDPAPER_SERVER", serverUrl);
        }

        WordSession(int mode, string docx, bool companion, Action<JObject> editPaper)
        {
            NewProcessState();
            Folder = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            SaveFolder = Path.Combine(Folder, "save");
            Directory.CreateDirectory(SaveFolder);
            string doc = Path.Combine(Folder, Path.GetFileName(docx ?? "paper.docx"));
            File.Copy(docx ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "paper.docx"), doc);
            JObject paper = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "paper.json")));
            paper["mode"] = mode;
            paper["save_folder"] = SaveFolder;
            if (editPaper != null) editPaper(paper);
            PaperFile = Path.Combine(Folder, "paper.json");
            File.WriteAllText(PaperFile, paper.ToString());
            var args = new[] { doc, "--paper", PaperFile, "--server", serverUrl };
            Window = WordStandIn.Program.Start(companion ? args : args.Concat(new[] { "--no-companion" }).ToArray());
            Pump();
        }

        /// <summary>
        /// Word loads an add-in once per process (Globals accepts its objects once), and each test stands for a new
        /// start of Word: the add-in's static state goes back to what a new process has.
        /// </summary>
        static void NewProcessState()
        {
            foreach (Type type in typeof(RibbonX).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!field.IsLiteral) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
            }
        }

        public static WordSession Start(int mode = 2, string docx = null, bool companion = true, Action<JObject> editPaper = null)
        {
            return new WordSession(mode, docx, companion, editPaper);
        }

        public Word.Application App { get { return Globals.ThisAddIn.Application; } }

        public Word.Document Doc { get { return App.ActiveDocument; } }

        /// <summary>The task pane "智慧出卷…" the add-in opened, if any.</summary>
        public MainInterface Pane { get { return RibbonX.uc_Main; } }

        /// <summary>Presses the ribbon button (or menu entry) with this label, as the user does.</summary>
        public void Click(string label)
        {
            RibbonBase ribbon = Globals.Ribbons.Ribbon1;
            RibbonButton button = ribbon.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Select(f => f.GetValue(ribbon)).OfType<RibbonButton>().Single(b => b.Label == label);
            button.PerformClick();
            Pump();
        }

        /// <summary>Presses the button with this text on the task pane, as the user does.</summary>
        public void ClickPane(string text)
        {
            Button button = All(Pane).OfType<Button>().First(b => b.Text == text && b.Visible);
            button.PerformClick();
            Pump();
        }

        /// <summary>The pane's message (信息提示).</summary>
        public string Message { get { return Pane.uc_MsgTit.warni.Text; } }

        /// <summary>Types a score into the question's row of the grid, as the user does.</summary>
        public void EditScore(string question, decimal score)
        {
            DataGridView grid = Pane.ucDataGrid.dGridView;
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[1].Value.ToString() == question).Cells[3];
            Assert.True(grid.BeginEdit(true));
            ((NumericUpDown)grid.EditingControl).Value = score;
            grid.EndEdit();
            Pump();
        }

        /// <summary>Lets the window messages run until the condition holds (the companion answers from another
        /// thread); whether it does.</summary>
        public static bool PumpUntil(Func<bool> condition, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }

        public static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control grand in All(child)) yield return grand;
            }
        }

        public static void Pump()
        {
            for (int i = 0; i < 5; i++) Application.DoEvents();
        }

        public void Dispose()
        {
            // Word and the companion close: every window of theirs, shown or hidden.
            foreach (Form f in WordStandIn.Messaging.Windows())
                f.Dispose();
            RibbonX.uc_Main = null;
            RibbonX.ctp1 = null;
            Pump();
        }
    }
}
