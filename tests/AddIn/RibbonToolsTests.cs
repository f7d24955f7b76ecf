using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BuildPaper_PA1;
using Xunit;

namespace BuildPaper.Tests
{
    // The ribbon's other tools (暂存, 退出, 版面, 审阅, 内部测试) and the companion's messages, through the add-in as the
    // Word stand-in loads it.
    public class RibbonToolsTests
    {
        /// <summary>Presses the button with this text on the next modal box (MessageBox) that opens.</summary>
        static void Answer(string button)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    Button b = WordSession.All(f).OfType<Button>().FirstOrDefault(x => x.Text == button);
                    if (f.Modal && b != null)
                    {
                        timer.Dispose();
                        b.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>Lets Word's window run until the condition holds (answers of the companion come back later).</summary>
        static bool PumpUntil(Func<bool> condition, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }

        static string Message(WordSession word)
        {
            return word.Pane.uc_MsgTit.warni.Text;
        }

        [Fact]
        public void TemporarySave_UploadsThePaperThroughTheCompanion()
        {
            string uuid = "215017295875349001";
            using (var word = WordSession.Start(2, editPaper: p => p["uuid"] = uuid))
            {
                word.Click("创建");
                word.ClickPane("下一步");

                Answer("No");
                word.Click("暂存");

                string uploaded = Path.Combine(WordSession.ServerFolder, "upload", uuid);
                Assert.True(PumpUntil(() => File.Exists(Path.Combine(uploaded, "JSON_History.txt"))));
                Assert.Contains("\"qrID\":\"" + uuid + "\"", File.ReadAllText(Path.Combine(uploaded, "JSON_History.txt")));
                Assert.True(File.Exists(Path.Combine(uploaded, "JSON.txt")));
                Assert.True(File.Exists(Path.Combine(uploaded, "paper.zip")));
                Assert.True(File.Exists(Path.Combine(word.SaveFolder, "Word", uuid + ".docx")));
                Assert.StartsWith("暂存成功", Message(word));
            }
        }

        [Fact]
        public void Exit_DisposesThePaneAndClosesWord()
        {
            using (var word = WordSession.Start())
            {
                word.Click("创建");
                MainInterface pane = word.Pane;

                word.Click("退出");

                Assert.True(pane.IsDisposed);
                Assert.True(word.Window.IsDisposed);
            }
        }
    }
}
