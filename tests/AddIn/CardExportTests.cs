using System.IO;
using System.Linq;
using System.Windows.Forms;
using BuildPaper_PA1;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BuildPaper.Tests
{
    // Export of an answer card laid out on A3 sides (mode 3, paper mode 4) that runs into a second paper.
    public class CardExportTests
    {
        const string QrID = "215017295875345701";

        /// <summary>
        /// Each question of the card has one area (JSON_PIC_CARD.txt), and its boxes (JSON.txt: page, x, y, w, h each) lie
        /// on the area's page image, within its width and across its height.
        /// </summary>
        internal static void AreasHoldTheirBoxes(string folder)
        {
            JToken[] areas = JObject.Parse(File.ReadAllText(Path.Combine(folder, "JSON_PIC_CARD.txt")))["sections"].SelectMany(s => s["questions"]).ToArray();
            foreach (JToken q in JObject.Parse(File.ReadAllText(Path.Combine(folder, "JSON.txt")))["sections"].SelectMany(s => s["questions"]))
            {
                JToken a = Assert.Single(areas, r => (string)r["number"] == (string)q["number"]);
                int[] b = q["check_cells_axis"].Select(v => (int)v).ToArray();
                for (int k = 0; k < b.Length; k += 5)
                    Assert.True(b[k] == (int)a["page"] && b[k + 1] >= (int)a["x"] && b[k + 1] + b[k + 3] <= (int)a["x"] + (int)a["w"]
                        && b[k + 2] < (int)a["y"] + (int)a["h"] && b[k + 2] + b[k + 4] > (int)a["y"], q["number"] + " " + a.ToString(Newtonsoft.Json.Formatting.None));
            }
        }

        static void Next(WordSession word, string step)
        {
            Assert.True(step == word.Pane.btn_nxt.Text, word.Pane.btn_nxt.Text + ": " + word.Pane.uc_MsgTit.warni.Text);
            word.ClickPane(step);
        }

        [Fact]
        public void ModeThree_CardOfTwoPapers_ExportsOneImagePerSideAndOneSectionPerPaper()
        {
            string pdf = Path.Combine(WordSession.Root, "card2papers.pdf");
            using (var word = WordSession.Start(4))
            using (var timer = new Timer { Interval = 100 })
            {
                // answers each modal as the user does: 是/OK, the PDF's save dialog with a file name, the coordinate check closed
                timer.Tick += (s, e) =>
                {
                    Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (modal == null) return;
                    var all = WordSession.All(modal).ToList();
                    if (modal is AxisConfirm) modal.Close();
                    else if (modal.Text == "Save As")
                    {
                        all.Last(c => c.GetType() == typeof(ComboBox)).Text = pdf;
                        all.OfType<Button>().First(b => b.Text == "Save").PerformClick();
                    }
                    else if (all.OfType<Button>().Any()) all.OfType<Button>().First().PerformClick();
                    else modal.Close();
                };
                timer.Start();
                word.Click("创建");
                Next(word, "下一步");
                var editor = WordSession.All(word.Pane).OfType<ucReplaceTitle>().Single();
                var fields = WordSession.All(editor).ToList();
                ComboBox types = fields.OfType<ComboBox>().Single();
                types.SelectedIndex = types.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf("计算题");
                fields.OfType<NumericUpDown>().Single(n => n.Name == "num_Tit2Num").Value = 12;
                fields.OfType<NumericUpDown>().Single(n => n.Name == "num_Score").Value = 10;
                fields.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
                WordSession.Pump();

                Next(word, "导出答题卡");
                Next(word, "创建");
                Next(word, "导出答题卡");
                Next(word, "确认导出");
                for (int i = 0; i < 1000 && !File.Exists(pdf); i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }

                Assert.StartsWith("上传成功", word.Pane.uc_MsgTit.warni.Text);
                Assert.Equal(2, StaticPara.PaperNum);
                Assert.True(File.Exists(Path.Combine(word.SaveFolder, QrID + "_0_0.png")));
                Assert.True(File.Exists(Path.Combine(word.SaveFolder, QrID + "_1_0.png")));
                JObject json = JObject.Parse(File.ReadAllText(Path.Combine(word.SaveFolder, "JSON.txt")));
                Assert.Equal(2, json["sections"].Count());
                Assert.Equal(new[] { "1.12" }, json["sections"][1]["questions"].Select(q => (string)q["number"]).ToArray());
                // 1.9 stands in the right column of the first paper's second side: its boxes lie on that side's image, right half
                JToken axis = json["sections"][0]["questions"].Single(q => (string)q["number"] == "1.9")["check_cells_axis"];
                using (var side = System.Drawing.Image.FromFile(Path.Combine(word.SaveFolder, QrID + "_0_1.png")))
                {
                    Assert.Equal(1, (int)axis[0]);
                    Assert.InRange((int)axis[1], side.Width / 2, side.Width);
                }
                // questions at the top of a column (1.3, 1.6, 1.9) have their areas there, and no area runs into the next question
                AreasHoldTheirBoxes(word.SaveFolder);
            }
        }
    }
}
