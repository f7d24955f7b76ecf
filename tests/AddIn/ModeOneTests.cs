using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BuildPaper_PA1;
using Newtonsoft.Json.Linq;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper.Tests
{
    // Mode 1 (the companion's paper mode 2, pane ModeOne) on the sample paper: 下一步 scan → grid, scores, 生成试卷
    // score cells, 确认修改, 导出试卷 checks, 坐标检查, 确认导出 → files → upload through the companion stand-in.
    public class ModeOneTests
    {
        const string QrID = "215017295875345701";

        /// <summary>Starts Word on the sample paper and walks mode 1 from 创建 through the pane's buttons given.</summary>
        static WordSession Walk(params string[] steps)
        {
            WordSession word = WordSession.Start(mode: 2);
            word.Click("创建");
            foreach (string step in steps)
            {
                Assert.True(step == word.Pane.btn_nxt.Text, "the pane offers " + word.Pane.btn_nxt.Text + ": " + word.Message);
                word.ClickPane(step);
            }
            return word;
        }

        static DataGridViewRow Row(WordSession word, string question)
        {
            return word.Pane.ucDataGrid.dGridView.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[1].Value.ToString() == question);
        }

        static string BookmarkText(WordSession word, string name)
        {
            object n = name;
            return word.Doc.Bookmarks.get_Item(ref n).Range.Text;
        }

        /// <summary>
        /// Answers the modal windows that open while it runs, as the user would: the save dialog gets the file name
        /// given, a message box is read and closed with its first button (OK / 是), the coordinate check viewer is read
        /// and closed.
        /// </summary>
        sealed class Modals : IDisposable
        {
            readonly Timer timer = new Timer { Interval = 100 };
            public readonly List<string> Seen = new List<string>();
            public string SaveAs;

            public Modals()
            {
                timer.Tick += (s, e) =>
                {
                    Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (modal == null) return;
                    List<Control> all = WordSession.All(modal).ToList();
                    if (modal is AxisConfirm)
                    {
                        Seen.Add("AxisConfirm");
                        modal.Close();
                    }
                    else if (modal.Text == "Save As" && SaveAs != null)
                    {
                        Seen.Add("Save As");
                        all.Last(c => c.GetType() == typeof(ComboBox)).Text = SaveAs;
                        all.OfType<Button>().First(b => b.Text == "Save").PerformClick();
                    }
                    else if (modal.GetType().Name == "MessageBoxForm")
                    {
                        Seen.Add(modal.Text + ":" + string.Join(" ", all.Select(c => c.Text)) + ReadMessage(modal));
                        Button first = all.OfType<Button>().FirstOrDefault();
                        if (first != null) first.PerformClick(); else modal.Close();
                    }
                };
                timer.Start();
            }

            static string ReadMessage(Form box)
            {
                var field = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                return field == null ? "" : (string)field.GetValue(box);
            }

            public void Dispose()
            {
                timer.Dispose();
            }
        }

        [Fact]
        public void Next_ScansTheQuestionsAndTheirScoresIntoTheGrid()
        {
            using (var word = Walk("下一步"))
            {
                Assert.Equal("生成试卷", word.Pane.btn_nxt.Text);
                var grid = word.Pane.ucDataGrid.dGridView.Rows.Cast<DataGridViewRow>()
                    .Select(r => r.Cells[1].Value + "=" + r.Cells[3].Value).ToArray();
                Assert.Equal(new[] { "0.1=共:6分", "1.1=3", "1.2=3", "0.2=共:4分", "2.3=4", "0.3=共:10分", "3.4=10" }, grid);
                // a choice question has no step to edit; the worked answer's step can be edited
                Assert.True(Row(word, "1.1").Cells[4].ReadOnly);
                Assert.False(Row(word, "3.4").Cells[4].ReadOnly);
                Assert.True(word.Doc.Bookmarks.Exists("tit2_2_3"));
                Assert.StartsWith("扫描完成", word.Message);
            }
        }

        [Fact]
        public void GeneratePaper_InsertsTheHeaderAndTheScoreCells()
        {
            using (var word = Walk("下一步", "生成试卷"))
            {
                Assert.Equal("导出试卷", word.Pane.btn_nxt.Text);
                Assert.True(word.Doc.Bookmarks.Exists("qr1"));
                Assert.Equal(new float[] { 4, 2, 0 }, StaticPara.SubTitInfoDict["2.3"].scoreLst);
                Assert.Equal(new float[] { 10, 0 }, StaticPara.SubTitInfoDict["3.4"].scoreLst);
                Assert.Equal("[4] [2] [0]", BookmarkText(word, "j_2_3"));
                Assert.Equal("[10] [0]", BookmarkText(word, "j_3_4"));
            }
        }

        [Fact]
        public void ScoreEdit_ThenConfirmChange_RebuildsTheScoreCells()
        {
            using (var word = Walk("下一步", "生成试卷"))
            {
                word.EditScore("2.3", 6);

                Assert.Equal("确认修改", word.Pane.btn_nxt.Text);
                Assert.Equal("6", StaticPara.SubTitInfoDict["2.3"].score);
                word.ClickPane("确认修改");

                Assert.Equal("[6] [4] [2] [0]", BookmarkText(word, "j_2_3"));
                Assert.Equal("导出试卷", word.Pane.btn_nxt.Text);
            }
        }

        [Fact]
        public void ExportPaper_ChecksConfirmsTheAnswersAndProtectsThePaper()
        {
            using (var word = Walk("下一步", "生成试卷", "导出试卷"))
            {
                Assert.Equal("确认导出", word.Pane.btn_nxt.Text);
                Assert.Equal("重新编辑", word.Pane.btn_back.Text);
                Assert.True(word.Pane.btn_axisconfirm.Visible);
                Assert.Equal(Word.WdProtectionType.wdAllowOnlyReading, word.Doc.ProtectionType);
                Assert.True(File.Exists(Path.Combine(word.SaveFolder, "JSON_History.txt")));
            }
        }

        [Fact]
        public void AxisCheck_WritesThePaperModelAndShowsTheCheckedPageImages()
        {
            using (var word = Walk("下一步", "生成试卷", "导出试卷"))
            using (var modals = new Modals())
            {
                word.ClickPane("坐标检查");

                Assert.Contains("AxisConfirm", modals.Seen);
                string axis = Path.Combine(WordSession.Root, "temp", "synomex", "AXIS_PIC");
                Assert.NotEmpty(Directory.GetFiles(axis, QrID + "_0_0_*.png"));
                JObject json = JObject.Parse(File.ReadAllText(Path.Combine(word.SaveFolder, "JSON.txt")));
                Assert.Equal(QrID, (string)json["uuid"]);
                Assert.Equal(20, (float)json["full_marks"]);
                JToken[] questions = json["sections"][0]["questions"].ToArray();
                Assert.Equal(new[] { "1.1", "1.2", "2.3", "3.4" }, questions.Select(q => (string)q["number"]).ToArray());
                // the score cells (2.3: [4] [2] [0], 3.4: [10] [0]) are read where they stand, below the options of 1.2
                Assert.Equal(new[] { 3, 2 }, questions.Skip(2).Select(q => (int)q["check_cells_count"]).ToArray());
                int[] y = questions.Select(q => (int)q["check_cells_axis"][2]).ToArray();
                Assert.True(y[1] < y[2] && y[2] < y[3], string.Join(" ", y));
                Assert.Equal("确认导出", word.Pane.btn_nxt.Text);
            }
        }

        [Fact]
        public void ConfirmExport_WritesThePapersFilesUploadsThemAndSavesThePdf()
        {
            using (var word = Walk("下一步", "生成试卷", "导出试卷"))
            using (var modals = new Modals { SaveAs = Path.Combine(WordSession.Root, "期末.pdf") })
            {
                word.ClickPane("确认导出");
                WordSession.PumpUntil(() => modals.Seen.Any(m => m.Contains("试卷PDF导出完成")));

                string[] saved = Directory.GetFiles(word.SaveFolder).Select(Path.GetFileName).ToArray();
                Assert.Contains(QrID + "_0.pdf", saved);
                Assert.Contains(QrID + "_0_0.png", saved);
                Assert.Contains("JSON.txt", saved);
                Assert.Contains("paper.zip", saved);
                string uploaded = Path.Combine(WordSession.ServerFolder, "upload", QrID);
                Assert.Equal(File.ReadAllBytes(Path.Combine(word.SaveFolder, "JSON.txt")), File.ReadAllBytes(Path.Combine(uploaded, "JSON.txt")));
                Assert.True(File.Exists(Path.Combine(uploaded, "paper.zip")));
                Assert.Contains("Save As", modals.Seen);
                Assert.Equal(File.ReadAllBytes(Path.Combine(word.SaveFolder, QrID + "_0.pdf")), File.ReadAllBytes(Path.Combine(WordSession.Root, "期末", "期末.pdf")));
                WordSession.PumpUntil(() => word.Window.IsDisposed || !word.Window.Visible, 5);
                Assert.True(word.Window.IsDisposed || !word.Window.Visible);
            }
        }

        [Fact]
        public void ExportPaper_RefusesATotalThatIsNotWhole()
        {
            using (var word = Walk("下一步", "生成试卷"))
            {
                word.EditScore("2.3", 4.5m);
                word.ClickPane("确认修改");
                Assert.Equal("导出试卷", word.Pane.btn_nxt.Text);

                word.ClickPane("导出试卷");

                Assert.Equal("总分必须为整数，请调整。", word.Message.Trim());
                Assert.Equal("导出试卷", word.Pane.btn_nxt.Text);
                Assert.Equal(Word.WdProtectionType.wdNoProtection, word.Doc.ProtectionType);
            }
        }

        [Fact]
        public void UploadRefusedByTheServer_OffersReexport_WhichUploadsOnceTheServerTakesIt()
        {
            const string uuid = "215017295875345799";
            using (var word = WordSession.Start(mode: 2, editPaper: p => p["uuid"] = uuid))
            using (var modals = new Modals { SaveAs = Path.Combine(word.Folder, "重传.pdf") })
            {
                // the server cannot store this paper's uploads: a file stands where its folder goes
                string upload = Path.Combine(WordSession.ServerFolder, "upload", uuid);
                Directory.CreateDirectory(Path.GetDirectoryName(upload));
                File.WriteAllText(upload, "");
                word.Click("创建");
                foreach (string step in new[] { "下一步", "生成试卷", "导出试卷", "确认导出" }) word.ClickPane(step);
                WordSession.PumpUntil(() => word.Pane.btn_nxt.Text == "重新导出");

                Assert.Equal("重新导出", word.Pane.btn_nxt.Text);
                Assert.Contains("点击“重新导出”尝试再次导出试卷", word.Message);
                Assert.True(word.Pane.btn_nxt.Enabled);

                File.Delete(upload);
                word.ClickPane("重新导出");
                WordSession.PumpUntil(() => modals.Seen.Any(m => m.Contains("试卷PDF导出完成")));

                Assert.True(File.Exists(Path.Combine(upload, "JSON.txt")));
                Assert.True(File.Exists(Path.Combine(word.Folder, "重传", "重传.pdf")));
            }
        }

        [Fact]
        public void PaperOverItsPages_OffersTheNextPaper_CreateMakesIt_AndBothAreExported()
        {
            using (var word = WordSession.Start(mode: 2, editPaper: p => p["paper_size"] = "A4"))
            using (var modals = new Modals())
            {
                // the teacher's paper runs over the two A4 pages of one paper: sections 二 and 三 start new pages
                foreach (string heading in new[] { "二、填空题", "三、解答题" })
                {
                    int at = word.Doc.Content.Text.IndexOf(heading);
                    word.Doc.Range(at, at).InsertAfter("\f");
                }
                word.Click("创建");
                foreach (string step in new[] { "下一步", "生成试卷", "导出试卷" }) word.ClickPane(step);

                Assert.Contains(modals.Seen, m => m.Contains("是否需要创建第2份试卷"));
                Assert.Equal("创建", word.Pane.btn_nxt.Text);
                word.ClickPane("创建");

                Assert.Contains("创建第 2 份试卷完成", word.Message);
                Assert.Equal(2, StaticPara.PaperNum);
                Assert.True(word.Doc.Bookmarks.Exists("p2") && word.Doc.Bookmarks.Exists("qr2"));
                // both papers are exported and uploaded: each has its page images and its PDF
                modals.SaveAs = Path.Combine(word.Folder, "两份.pdf");
                word.ClickPane("导出试卷");
                word.ClickPane("确认导出");
                string[] pdfs = { Path.Combine(word.Folder, "两份", "两份_0.pdf"), Path.Combine(word.Folder, "两份", "两份_1.pdf") };
                WordSession.PumpUntil(() => pdfs.All(File.Exists));

                Assert.True(pdfs.All(File.Exists));
                Assert.True(File.Exists(Path.Combine(word.SaveFolder, QrID + "_1_0.png")));
                JObject json = JObject.Parse(File.ReadAllText(Path.Combine(WordSession.ServerFolder, "upload", QrID, "JSON.txt")));
                Assert.Equal(2, json["sections"].Count());
            }
        }
    }
}
