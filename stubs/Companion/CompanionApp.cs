// Stand-in for the product's desktop client (the "companion"), which in real use starts Word, hands the add-in the
// paper's details and uploads what the add-in exports. It runs inside the Word stand-in's process and talks to the
// add-in only through window messages (user32 SendMessage, stubs/User32):
// - hidden windows titled as the add-in looks for them: "FrmTpl" (MsgForm.addrFrmTpl) and the message module
//   "6E4C0B34-27A4-47AD-B7A3-ED96FE45EF72";
// - WM_APP+600 (0,0): answers at once with WM_COPYDATA type 1, the paper-info JSON read from the paper file
//   (--paper FILE, default paper.json beside this assembly; a relative save_folder is taken under the temp folder);
// - WM_APP+600 (1,0) upload / (2,0) temporary save: PUTs the save folder's paper.zip and JSON*.txt files to
//   <server>/upload/<uuid>/<file name> (--server URL or environment variable COMPANION_SERVER), then answers
//   WM_APP+600 (w,0) on success, WM_COPYDATA type 3 {err,msg} when the server refuses an upload or JSON.txt is
//   missing, WM_APP+600 (w,1) when the server can't be reached;
// - WM_APP+600 (1,2) close the client: the companion closes its windows;
// - a small visible window whose menu sends type 2 (token) and the lock / unlock / close-Word messages.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace Companion
{
    public static class CompanionApp
    {
        const string RequestWindowTitle = "FrmTpl";
        const string MessageModuleTitle = "6E4C0B34-27A4-47AD-B7A3-ED96FE45EF72";
        /// <summary>Title of the add-in's mailbox window (MsgForm.addrMsg).</summary>
        const string AddInWindowTitle = "5ABFD50D_31BC_4654_9542_7D7A5C22146E";
        const int WM_COPYDATA = 0x004A;
        const int WM_APP = 0x8000;

        struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpData;
        }

        [DllImport("user32.dll")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);

        [DllImport("user32.dll")]
        static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        static string paperFile;
        static string server;
        static Form[] windows;
        /// <summary>The paper last handed to the add-in: its uuid and save folder name the files to upload.</summary>
        static string uuid, saveFolder;

        /// <summary>Opens the companion's windows. Options: --paper FILE, --server URL.</summary>
        public static void Start(string[] args)
        {
            paperFile = Option(args, "--paper") ?? Path.Combine(Path.GetDirectoryName(typeof(CompanionApp).Assembly.Location), "paper.json");
            server = Option(args, "--server") ?? Environment.GetEnvironmentVariable("COMPANION_SERVER");
            Form menuWindow = new Form { Text = "出卷客户端（替身）", Size = new System.Drawing.Size(320, 90), StartPosition = FormStartPosition.Manual };
            menuWindow.Location = new System.Drawing.Point(0, Screen.PrimaryScreen.WorkingArea.Bottom - menuWindow.Height);
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem messages = new ToolStripMenuItem("发送消息");
            string[][] items = { new[] { "发送令牌", "token" }, new[] { "锁定 Word", "lock" }, new[] { "解锁 Word", "unlock" }, new[] { "关闭 Word", "close" } };
            foreach (string[] item in items)
                messages.DropDownItems.Add(item[0], null, (s, e) => Send(item[1]));
            menu.Items.Add(messages);
            menuWindow.Controls.Add(menu);
            windows = new Form[] { new MessageWindow(RequestWindowTitle), new MessageWindow(MessageModuleTitle), menuWindow };
            menuWindow.Show();
        }

        static string Option(string[] args, string name)
        {
            int i = Array.IndexOf(args, name);
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }

        /// <summary>Sends the add-in one of the client's messages: "token" (WM_COPYDATA type 2 with the paper file's
        /// token), "lock" / "unlock" (WM_APP+1001 / +1101: Word's window disabled / enabled), "close" (WM_APP+601 (1,0)).</summary>
        public static void Send(string what)
        {
            switch (what)
            {
                case "token": SendCopyData(2, new JObject { ["token"] = ReadPaper()["token"] }); break;
                case "lock": SendMessage(FindWindow(null, AddInWindowTitle), WM_APP + 1001, 0, 0); break;
                case "unlock": SendMessage(FindWindow(null, AddInWindowTitle), WM_APP + 1101, 0, 0); break;
                case "close": SendMessage(FindWindow(null, AddInWindowTitle), WM_APP + 601, 1, 0); break;
            }
        }

        static JObject ReadPaper()
        {
            return JObject.Parse(File.ReadAllText(paperFile));
        }

        static void SendCopyData(int kind, JObject content)
        {
            string text = content.ToString(Newtonsoft.Json.Formatting.None);
            COPYDATASTRUCT data = new COPYDATASTRUCT { dwData = (IntPtr)kind, cbData = (text.Length + 1) * 2, lpData = text };
            SendMessage(FindWindow(null, AddInWindowTitle), WM_COPYDATA, 0, ref data);
        }

        /// <summary>A WM_APP+600 request of the add-in, received by one of the hidden windows.</summary>
        static void OnRequest(Control window, int module, int result)
        {
            if (module == 0 && result == 0)
            {
                JObject paper = ReadPaper();
                string folder = (string)paper["save_folder"];
                saveFolder = Path.IsPathRooted(folder) ? folder : Path.Combine(Path.GetTempPath(), folder);
                Directory.CreateDirectory(saveFolder);
                paper["save_folder"] = saveFolder;
                uuid = (string)paper["uuid"];
                SendCopyData(1, paper);
            }
            else if ((module == 1 || module == 2) && result == 0)
            {
                // The upload runs beside the add-in, which goes on; the answer comes back later on the window's thread.
                Task.Run(() => Upload(module)).ContinueWith(t => window.BeginInvoke(t.Result));
            }
            else if (module == 1 && result == 2)
            {
                window.BeginInvoke(new Action(() => { foreach (Form f in windows) f.Dispose(); }));
            }
        }

        /// <summary>PUTs paper.zip and the JSON*.txt files of the save folder; returns the answer to send the add-in.</summary>
        static Action Upload(int module)
        {
            if (module == 1 && !File.Exists(Path.Combine(saveFolder, "JSON.txt")))
                return () => SendCopyData(3, new JObject { ["err"] = "1000", ["msg"] = "1000 JSON.txt not found" });
            string[] files = Directory.GetFiles(saveFolder).Where(f => Path.GetFileName(f) == "paper.zip"
                || (Path.GetFileName(f).StartsWith("JSON") && f.EndsWith(".txt"))).ToArray();
            foreach (string file in files)
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(server.TrimEnd('/') + "/upload/" + uuid + "/" + Uri.EscapeDataString(Path.GetFileName(file)));
                    request.Method = "PUT";
                    request.ContentType = "application/octet-stream";
                    byte[] body = File.ReadAllBytes(file);
                    using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
                    request.GetResponse().Close();
                }
                catch (WebException e) when (e.Response is HttpWebResponse && module == 1)
                {
                    // The client's codes: 1002 the JSON could not be submitted, 1007 the zip upload failed.
                    string code = file.EndsWith(".zip") ? "1007" : "1002";
                    string msg = code + " " + Path.GetFileName(file) + ": " + (int)((HttpWebResponse)e.Response).StatusCode;
                    return () => SendCopyData(3, new JObject { ["err"] = code, ["msg"] = msg });
                }
                catch (Exception)
                {
                    return () => SendMessage(FindWindow(null, AddInWindowTitle), WM_APP + 600, module, 1);
                }
            }
            return () => SendMessage(FindWindow(null, AddInWindowTitle), WM_APP + 600, module, 0);
        }

        /// <summary>A hidden window of the client that the add-in finds by its title and sends its requests to.</summary>
        class MessageWindow : Form
        {
            internal MessageWindow(string title)
            {
                Text = title;
                CreateHandle();
            }

            protected override void WndProc(ref Message m)
            {
                if (m.Msg == WM_APP + 600)
                    OnRequest(this, m.WParam.ToInt32(), m.LParam.ToInt32());
                base.WndProc(ref m);
            }
        }
    }
}
