using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BuildPaper_PA1;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BuildPaper.Tests
{
    // Mode 2 (the companion's paper mode 3, pane ModeTwo): the paper plus a separate answer card, 查看答题卡/返回试卷,
    // export. Mode 3 (paper mode 4, pane ModeThree): an answer card from scratch with the section editor, export.
    public class ModeTwoThreeTests
    {
        const string QrID = "215017295875345701";

        static WordSession Walk(int mode, params string[] steps)
        {
            WordSession word = WordSession.Start(mode);
            word.Click("创建");
            Next(word, steps);
            return word;
        }

        static void Next(WordSession word, params string[] steps)
        {
            foreach (string step in steps)
            {
                Assert.True(step == word.Pane.btn_nxt.Text, word.Pane.btn_nxt.Text + ": " + word.Message);
                word.ClickPane(step);
            }
        }

        /// <summary>The section editor (ucReplaceTitle) the pane shows, filled in and confirmed as the user does.</summary>
        static void AddSection(WordSession word, string type, int questions, decimal score)
        {
            var editor = WordSession.All(word.Pane).OfType<ucReplaceTitle>().Single();
            var all = WordSession.All(editor).ToList();
            if (type != null)
            {
                ComboBox types = all.OfType<ComboBox>().Single();
                types.SelectedIndex = types.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(type);
            }
            all.OfType<NumericUpDown>().Single(n => n.Name == "num_Tit2Num").Value = questions;
            all.OfType<NumericUpDown>().Single(n => n.Name == "num_Score").Value = score;
            all.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
            WordSession.Pump();
        }

        /// <summary>
        /// Answers the modal windows that open while it runs, as the user would: a message box with its first button
        /// (是 / OK), the save dialog for the paper's PDF with the file name given, the coordinate check viewer closed.
        /// </summary>
        sealed class Modals : IDisposable
        {
            readonly Timer timer = new Timer { Interval = 100 };
            public readonly List<string> Seen = new List<string>();

            public Modals(string saveAs = null)
            {
                timer.Tick += (s, e) =>
                {
                    Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (modal == null) return;
                    List<Control> all = WordSession.All(modal).ToList();
                    Seen.Add(modal.Text);
                    if (modal is AxisConfirm)
                    {
                        modal.Close();
                    }
                    else if (modal.Text == "Save As" && saveAs != null)
                    {
                        all.Last(c => c.GetType() == typeof(ComboBox)).Text = saveAs;
                        all.OfType<Button>().First(b => b.Text == "Save").PerformClick();
                    }
                    else
                    {
                        Button first = all.OfType<Button>().FirstOrDefault();
                        if (first != null) first.PerformClick(); else modal.Close();
                    }
                };
                timer.Start();
            }

            public void Dispose()
            {
                timer.Dispose();
            }
        }

        static JToken[] Questions(string folder)
        {
            JObject json = JObject.Parse(File.ReadAllText(Path.Combine(folder, "JSON.txt")));
            Assert.Equal(QrID, (string)json["uuid"]);
            return json["sections"].SelectMany(s => s["questions"]).ToArray();
        }

        [Fact]
        public void ModeTwo_CardBesideThePaper_ExportsAndUploadsTheCardModel()
        {
            using (var word = Walk(3, "下一步", "创建答题卡"))
            using (var modals = new Modals(Path.Combine(WordSession.Root, "card.pdf")))
            {
                Assert.Equal("返回试卷", word.Pane.btn_card.Text);
                Assert.StartsWith(QrID + "_card", word.Doc.Name);
                // the card saved by 返回试卷 and opened again by 查看答题卡 keeps its layout: every answer mark stays in place
                Func<string> marks = () => string.Join(" ", word.Doc.Bookmarks.Cast<Microsoft.Office.Interop.Word.Bookmark>().Where(b => b.Name.StartsWith("j_"))
                    .Select(b => b.Name + "@" + Math.Round(Convert.ToSingle(b.Range.Information[Microsoft.Office.Interop.Word.WdInformation.wdHorizontalPositionRelativeToPage]))
                        + "," + Math.Round(Convert.ToSingle(b.Range.Information[Microsoft.Office.Interop.Word.WdInformation.wdVerticalPositionRelativeToPage]))));
                string before = marks();
                word.ClickPane("返回试卷");
                word.ClickPane("查看答题卡");
                Assert.Equal(before, marks());
                Next(word, "导出答题卡", "确认导出");
                string upload = Path.Combine(WordSession.ServerFolder, "upload", QrID);
                WordSession.PumpUntil(() => File.Exists(Path.Combine(WordSession.Root, "card.pdf")));

                JToken[] questions = Questions(word.SaveFolder);
                Assert.Equal(File.ReadAllText(Path.Combine(word.SaveFolder, "JSON.txt")), File.ReadAllText(Path.Combine(upload, "JSON.txt")));
                Assert.Equal(new[] { "1.1", "1.2", "2.3.1", "2.3.2", "3.4" }, questions.Select(q => (string)q["number"]).ToArray());
                // every question of the card has its score cells or option boxes where the card's PDF shows them
                Assert.All(questions, q => Assert.NotEmpty(q["check_cells_axis"]));
                // the four option boxes of each choice question stand side by side on one line (page, x, y, w, h each)
                foreach (int[] options in questions.Take(2).Select(q => q["check_cells_axis"].Select(v => (int)v).ToArray()))
                    for (int k = 5; k < options.Length; k += 5)
                        Assert.True(options[k + 1] >= options[k - 4] + options[k - 2] && Math.Abs(options[k + 2] - options[2]) <= 2, string.Join(",", options));
                Assert.True(File.Exists(Path.Combine(upload, "paper.zip")));
                Assert.StartsWith("上传成功", word.Message);
                // the .docx files Word saved passed the add-in's schema check (ValidateWordDocument logs each error)
                Assert.DoesNotContain("unexpected child element", File.ReadAllText(Path.Combine(WordSession.Root, "temp", "synomexLog", QrID + ".txt")));
            }
        }

        [Fact]
        public void ModeThree_CardFromScratch_SectionsAddedThenExported()
        {
            using (var word = Walk(4, "下一步"))
            using (var modals = new Modals(Path.Combine(WordSession.Root, "card3.pdf")))
            {
                AddSection(word, "计算题", 3, 10);
                word.ClickPane("＋添加新大题");
                AddSection(word, "单项选择题", 3, 1);
                word.ClickPane("＋添加新大题");
                AddSection(word, "填空题", 3, 2);
                Assert.Equal("总分：39 分", word.Pane.lb_totsco.Text);
                Assert.Equal("三、填空题", StaticPara.SubTitInfoDict["0.3"].tit1name);
                Assert.True(word.Doc.Bookmarks.Exists("tit1_3_"));

                Next(word, "导出答题卡", "确认导出");
                string upload = Path.Combine(WordSession.ServerFolder, "upload", QrID);
                WordSession.PumpUntil(() => File.Exists(Path.Combine(WordSession.Root, "card3.pdf")));
                Assert.StartsWith("上传成功", word.Message);

                JToken[] questions = Questions(word.SaveFolder);
                Assert.Equal(File.ReadAllText(Path.Combine(word.SaveFolder, "JSON.txt")), File.ReadAllText(Path.Combine(upload, "JSON.txt")));
                Assert.Equal(new[] { "1.1", "1.2", "1.3", "2.1", "2.2", "2.3", "3.1", "3.2", "3.3" }, questions.Select(q => (string)q["number"]).ToArray());
                Assert.Equal(new[] { 4001, 4001, 4001, 3001, 3001, 3001, 1001, 1001, 1001 }, questions.Select(q => (int)q["question_type"]).ToArray());
                // 1.3 and the sections after it stand in the right column (x past the middle of the 3071-pixel side)
                Assert.True(questions.Skip(2).All(q => (int)q["check_cells_axis"][1] > 1500), string.Join(" ", questions.Select(q => q["check_cells_axis"][1])));
                CardExportTests.AreasHoldTheirBoxes(word.SaveFolder);
            }
        }

        [Fact]
        public void ModeTwo_CardButton_SwitchesBetweenCardAndPaper()
        {
            using (var word = Walk(3, "下一步", "创建答题卡"))
            {
                word.ClickPane("返回试卷");
                Assert.Equal(QrID + "_source.docx", word.Doc.Name);
                Assert.Equal("查看答题卡", word.Pane.btn_card.Text);
                Assert.False(word.Pane.btn_changeName.Enabled);
                Assert.Equal(1, word.App.Documents.Count);

                word.ClickPane("查看答题卡");
                Assert.Equal(QrID + "_card.docx", word.Doc.Name);
                Assert.Equal("返回试卷", word.Pane.btn_card.Text);
                Assert.True(word.Pane.btn_changeName.Enabled);
                Assert.True(word.Doc.Bookmarks.Exists("j_3_4"));
            }
        }

        [Fact]
        public void ModeTwo_ScoreEditedOnThePaper_ConfirmChangeRebuildsTheCard()
        {
            using (var word = Walk(3, "下一步", "创建答题卡"))
            {
                word.ClickPane("返回试卷");
                word.EditScore("3.4", 12);
                Assert.Equal("确认修改", word.Pane.btn_nxt.Text);

                word.ClickPane("确认修改");

                // the card is shown again, with the new score in place of the old one
                Assert.Equal(QrID + "_card.docx", word.Doc.Name);
                object name = "tit1_3_4";
                Assert.Contains("(12分)", word.Doc.Bookmarks.get_Item(ref name).Range.Paragraphs[1].Range.Text);
                Assert.DoesNotContain("(10分)", word.Doc.Bookmarks.get_Item(ref name).Range.Paragraphs[1].Range.Text);
                Assert.Equal("导出答题卡", word.Pane.btn_nxt.Text);
            }
        }

        [Fact]
        public void ModeTwo_BackAtCardExport_ReopensTheScannedPaper()
        {
            using (var word = Walk(3, "下一步", "创建答题卡"))
            using (var modals = new Modals())
            {
                word.ClickPane("返回设置");

                Assert.Contains("信息提示", modals.Seen);
                Assert.Equal(QrID + "_ori.docx", word.Doc.Name);
                Assert.Equal("下一步", word.Pane.btn_nxt.Text);
                Assert.False(word.Doc.Bookmarks.Exists("j_3_4"));
            }
        }

        [Fact]
        public void ModeTwo_ReEditAfterExport_GoesBackToTheCardEditor()
        {
            using (var word = Walk(3, "下一步", "创建答题卡", "导出答题卡"))
            {
                Assert.Equal("确认导出", word.Pane.btn_nxt.Text);
                Assert.True(word.Pane.btn_axisconfirm.Visible);

                word.ClickPane("重新编辑");

                Assert.Equal("导出答题卡", word.Pane.btn_nxt.Text);
                Assert.False(word.Pane.btn_axisconfirm.Visible);
                Assert.True(word.Doc.Bookmarks.Exists("j_3_4"));
                Assert.Equal(Microsoft.Office.Interop.Word.WdProtectionType.wdNoProtection, word.Doc.ProtectionType);
            }
        }

        [Fact]
        public void CardExport_RefusesAHalfPointTotal()
        {
            using (var word = Walk(3, "下一步", "创建答题卡"))
            {
                word.EditScore("3.4", 9.5m);
                word.ClickPane("确认修改");

                word.ClickPane("导出答题卡");

                Assert.Equal("总分必须为整数，请调整。", word.Message);
                Assert.Equal("导出答题卡", word.Pane.btn_nxt.Text);
                Assert.False(File.Exists(Path.Combine(word.SaveFolder, "JSON_History.txt")));
            }
        }

        [Fact]
        public void ModeThree_EditorCancelled_AddsNoSectionAndExportIsRefused()
        {
            using (var word = Walk(4, "下一步"))
            {
                var editor = WordSession.All(word.Pane).OfType<ucReplaceTitle>().Single();
                WordSession.All(editor).OfType<Button>().Single(b => b.Text == "取消").PerformClick();
                WordSession.Pump();
                Assert.Empty(WordSession.All(word.Pane).OfType<ucReplaceTitle>());
                Assert.Empty(StaticPara.TitInfoDict);

                word.ClickPane("导出答题卡");

                Assert.Equal("无大题，不可导出试卷！", word.Message);
                Assert.Equal("导出答题卡", word.Pane.btn_nxt.Text);
            }
        }

        [Fact]
        public void ModeThree_ExportRefusedWithoutTheQrCode_BackAsked_ClearsTheCard()
        {
            using (var word = Walk(4, "下一步"))
            using (var modals = new Modals())
            {
                AddSection(word, null, 2, 2);
                Assert.True(word.Doc.Bookmarks.Exists("tit1_1_"));
                // the QR code at the top is deleted: export is refused, and the pane's steps stay open for the back it asks for
                word.Doc.Bookmarks["qr1"].Range.Delete();
                word.ClickPane("导出答题卡");
                Assert.Equal("导出答题卡", word.Pane.btn_nxt.Text);
                Assert.True(word.Pane.panel_flow.Enabled);

                word.ClickPane("返回设置");

                Assert.Contains("信息提示", modals.Seen);
                Assert.Equal("下一步", word.Pane.btn_nxt.Text);
                Assert.Empty(StaticPara.subTitLst);
                Assert.Equal("\r", word.Doc.Content.Text);
            }
        }

        [Fact]
        public void ModeThree_ScoreEdited_ConfirmChangeRewritesTheSection()
        {
            using (var word = Walk(4, "下一步"))
            {
                AddSection(word, "计算题", 1, 10);
                word.EditScore("1.1", 12);
                Assert.Equal("确认修改", word.Pane.btn_nxt.Text);

                word.ClickPane("确认修改");

                object name = "tit1_1_";
                Assert.Contains("共12分", word.Doc.Bookmarks.get_Item(ref name).Range.Paragraphs[1].Range.Text);
                Assert.Equal("导出答题卡", word.Pane.btn_nxt.Text);
                Assert.Equal("总分：12 分", word.Pane.lb_totsco.Text);
            }
        }

        [Fact]
        public void ModeThree_AxisCheck_WritesTheCardModelAndProtectsTheCardAgain()
        {
            using (var word = Walk(4, "下一步"))
            using (var modals = new Modals())
            {
                AddSection(word, null, 2, 1);
                Next(word, "导出答题卡");

                word.ClickPane("坐标检查");

                Assert.Contains("坐标检查", modals.Seen);
                Assert.Equal(new[] { "1.1", "1.2" }, Questions(word.SaveFolder).Select(q => (string)q["number"]).ToArray());
                Assert.Equal(Microsoft.Office.Interop.Word.WdProtectionType.wdAllowOnlyReading, word.Doc.ProtectionType);
                Assert.Equal("确认导出", word.Pane.btn_nxt.Text);
            }
        }

        [Fact]
        public void ModeThree_CardOverItsPages_CreatesTheNextPaper()
        {
            using (var word = Walk(4, "下一步"))
            using (var modals = new Modals())
            {
                AddSection(word, "计算题", 12, 10);
                Assert.True(word.Doc.ComputeStatistics(Microsoft.Office.Interop.Word.WdStatistic.wdStatisticPages) > StaticPara.PgCircle);

                Next(word, "导出答题卡");

                Assert.Contains("提示", modals.Seen);
                Assert.Equal(2, StaticPara.PaperNum);
                Next(word, "创建");
                Assert.Equal("导出答题卡", word.Pane.btn_nxt.Text);
                // the first paper is protected: its last question 1.11 is locked in the grid, 1.12 on the new paper is not
                var rows = word.Pane.ucDataGrid.dGridView.Rows.Cast<DataGridViewRow>().ToDictionary(r => r.Cells[1].Value.ToString());
                Assert.True(rows["1.11"].Cells[3].ReadOnly);
                Assert.False(rows["1.12"].Cells[3].ReadOnly);
                Assert.True(word.Doc.Bookmarks.Exists("nxtpp_1"));
                Assert.True(word.Doc.Bookmarks.Exists("qr2"), word.Message);
                Assert.True(File.Exists(Path.Combine(word.SaveFolder, "qr1.png")));
            }
        }

        [Fact]
        public void ModeTwo_ScoreEditedBeforeTheCard_ConfirmChangeCreatesTheCard()
        {
            using (var word = Walk(3, "下一步"))
            {
                word.EditScore("3.4", 12);
                Assert.Equal("确认修改", word.Pane.btn_nxt.Text);

                word.ClickPane("确认修改");

                Assert.Equal(QrID + "_card.docx", word.Doc.Name);
                Assert.Equal("返回试卷", word.Pane.btn_card.Text);
                object name = "tit1_3_4";
                Assert.Contains("(12分)", word.Doc.Bookmarks.get_Item(ref name).Range.Paragraphs[1].Range.Text);
                Assert.Equal("导出答题卡", word.Pane.btn_nxt.Text);
            }
        }

        [Fact]
        public void ModeTwo_AxisCheckWithThePaperShown_BuildsTheModelFromTheCard()
        {
            using (var word = Walk(3, "下一步", "创建答题卡", "导出答题卡"))
            using (var modals = new Modals())
            {
                word.ClickPane("返回试卷");
                Assert.Equal(QrID + "_source.docx", word.Doc.Name);

                word.ClickPane("坐标检查");

                Assert.Contains("坐标检查", modals.Seen);
                Assert.True(word.Doc.Bookmarks.Exists("j_3_4"));
                Assert.Equal(new[] { "1.1", "1.2", "2.3.1", "2.3.2", "3.4" }, Questions(word.SaveFolder).Select(q => (string)q["number"]).ToArray());
                // the card button still leads back to the paper (the paper file is not overwritten by the card)
                word.ClickPane("返回试卷");
                Assert.Contains("一辆汽车以20 m/s的速度", word.Doc.Content.Text);
            }
        }
    }
}
