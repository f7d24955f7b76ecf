using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BuildPaper_PA1;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper.Tests
{
    // The ribbon's other tools (暂存, 退出, 版面, 审阅, 内部测试) and the companion's messages, through the add-in as the
    // Word stand-in loads it.
    public class RibbonToolsTests
    {
        /// <summary>Presses the button with this text on the next modal box (MessageBox) that opens; the list gets the
        /// box's message.</summary>
        static System.Collections.Generic.List<string> Answer(string button)
        {
            var shown = new System.Collections.Generic.List<string>();
            Timer timer = new Timer { Interval = 50 };
            // only while this Word runs
            Form word = Application.OpenForms.OfType<WordStandIn.HostWindow>().Last();
            timer.Tick += (s, e) =>
            {
                if (word.IsDisposed) timer.Dispose();
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    Button b = WordSession.All(f).OfType<Button>().FirstOrDefault(x => x.Text == button);
                    if (f.Modal && b != null)
                    {
                        timer.Dispose();
                        // Mono's message box keeps its text in a field of its own
                        var text = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                        shown.Add(text == null ? f.Text : (string)text.GetValue(f));
                        b.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
            return shown;
        }

        /// <summary>Lets Word's window run until the condition holds (answers of the companion come back later).</summary>

        /// <summary>How often the add-in's log of today holds this text (it notes each message of the companion).</summary>
        static int Logged(string text)
        {
            string log = Path.Combine(StaticPara.tempFolderLog.Replace('\\', '/'), DateTime.Now.ToString("yyyyMMdd") + ".txt");
            if (!File.Exists(log)) return 0;
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
                return reader.ReadToEnd().Split(new[] { text }, StringSplitOptions.None).Length - 1;
        }

        [Fact]
        public void TemporarySave_UploadsThePaperThroughTheCompanion()
        {
            string uuid = "215017295875349001";
            using (var word = WordSession.Start(2, editPaper: p => p["uuid"] = uuid))
            {
                word.Click("创建");
                word.ClickPane("下一步");

                int answers = Logged("收到暂存成功消息");
                Answer("No");
                word.Click("暂存");

                string uploaded = Path.Combine(WordSession.ServerFolder, "upload", uuid);
                Assert.True(WordSession.PumpUntil(() => Logged("收到暂存成功消息") > answers));
                foreach (string file in new[] { "JSON_History.txt", "JSON.txt", "paper.zip" })
                    Assert.True(File.Exists(Path.Combine(uploaded, file)));
                Assert.Contains("\"qrID\":\"" + uuid + "\"", File.ReadAllText(Path.Combine(uploaded, "JSON_History.txt")));
                Assert.True(File.Exists(Path.Combine(word.SaveFolder, "Word", uuid + ".docx")));
                Assert.StartsWith("暂存成功", word.Message);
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

        /// <summary>Mode 1 up to the step where the paper is built (button 导出试卷).</summary>
        static WordSession BuiltPaper()
        {
            var word = WordSession.Start(2);
            word.Click("创建");
            word.ClickPane("下一步");
            word.ClickPane("生成试卷");
            Assert.True(word.Pane.btn_nxt.Text == "导出试卷", word.Message);
            return word;
        }

        /// <summary>The user puts the cursor on a new empty line at the end of the paper.</summary>
        static void CursorOnNewLastLine(WordSession word)
        {
            word.App.Selection.EndKey(Word.WdUnits.wdStory);
            word.App.Selection.TypeParagraph();
        }

        [Fact]
        public void AddNoAnswerZone_InsertsTheBoxAtTheCursor()
        {
            using (var word = WordSession.Start(2))
            {
                word.Click("创建");
                word.ClickPane("下一步");
                CursorOnNewLastLine(word);
                int tables = word.Doc.Tables.Count;

                word.Click("添加禁答区");

                Assert.Equal(tables + 1, word.Doc.Tables.Count);
                Word.Table zone = word.Doc.Tables[word.Doc.Tables.Count];
                Assert.StartsWith("请勿在此作答", zone.Cell(1, 1).Range.Text);
                Assert.Equal(38f, zone.Cell(1, 1).Range.Font.Size);
                Assert.Equal(Word.WdLineStyle.wdLineStyleSingle, zone.Borders.OutsideLineStyle);
            }
        }

        [Fact]
        public void AddEssayGrid_InsertsA1000CharacterGridWithItsMark()
        {
            using (var word = WordSession.Start(2))
            {
                word.Click("创建");
                word.ClickPane("下一步");
                CursorOnNewLastLine(word);

                word.Click("添加作文格");

                Assert.True(word.Doc.Bookmarks.Exists("OrtherArt_1"));
                Word.Table grid = word.Doc.Bookmarks["OrtherArt_1"].Range.Tables[1];
                Assert.Equal(96, grid.Rows.Count);
                Assert.Equal(21, grid.Columns.Count);
                Assert.Contains("▲1000字", grid.Range.Text);
            }
        }

        [Fact]
        public void DeleteHeader_EmptiesThePrimaryHeaderAndItsLine()
        {
            using (var word = WordSession.Start(2))
            {
                word.Click("创建");
                Word.View view = word.Doc.ActiveWindow.View;
                view.SeekView = Word.WdSeekView.wdSeekPrimaryHeader;
                word.App.Selection.TypeText("示例学校2026学年第一学期");
                word.App.Selection.HeaderFooter.Range.ParagraphFormat.Borders[Word.WdBorderType.wdBorderBottom].LineStyle = Word.WdLineStyle.wdLineStyleSingle;
                view.SeekView = Word.WdSeekView.wdSeekMainDocument;

                word.Click("删除页眉");

                Assert.Equal(Word.WdViewType.wdPrintView, view.Type);
                view.SeekView = Word.WdSeekView.wdSeekPrimaryHeader;
                Assert.Equal("", word.App.Selection.HeaderFooter.Range.Text.TrimEnd('\r'));
                Assert.Equal(Word.WdLineStyle.wdLineStyleNone, word.App.Selection.HeaderFooter.Range.ParagraphFormat.Borders[Word.WdBorderType.wdBorderBottom].LineStyle);
            }
        }

        [Fact]
        public void DeleteEndLines_ShrinksTheLastEmptyLine()
        {
            using (var word = WordSession.Start(2))
            {
                word.Click("创建");
                word.App.Selection.EndKey(Word.WdUnits.wdStory);
                for (int i = 0; i < 3; i++) word.App.Selection.TypeParagraph();

                word.Click("删除末尾空行");

                Word.Paragraph last = word.Doc.Paragraphs[word.Doc.Paragraphs.Count];
                Assert.Equal("\r", last.Range.Text);
                Assert.Equal(Word.WdLineSpacing.wdLineSpaceExactly, last.Range.ParagraphFormat.LineSpacingRule);
                Assert.Equal(0.7f, last.Range.ParagraphFormat.LineSpacing);
            }
        }

        [Fact]
        public void ShowQuestionRanges_CommentsEveryQuestionWithItsNumber()
        {
            using (var word = BuiltPaper())
            {
                word.Click("显示小题范围");

                var ids = word.Doc.Comments.Cast<Word.Comment>().Select(c => c.Range.Text).ToArray();
                Assert.Equal(StaticPara.SubTitInfoDict.Keys.Where(k => !k.StartsWith("0.")).OrderBy(k => k), ids.OrderBy(k => k));
                Assert.NotEmpty(ids);
            }
        }

        [Fact]
        public void SelectionBrackets_SwitchTheOptionStyle()
        {
            using (var word = BuiltPaper())
            {
                Assert.Contains("[ A ]", word.Doc.Content.Text);

                word.Click("选择题括号");

                Assert.DoesNotContain("[ A ]", word.Doc.Content.Text);
                Assert.Contains("\t[A] 米", word.Doc.Content.Text);
                Assert.DoesNotContain("[ [A]", word.Doc.Content.Text.Replace("\t", " "));
                Assert.Contains("[A]", word.Message);
            }
        }

        [Fact]
        public void MarkCheck_ReportsAMissingMarkInRed()
        {
            using (var word = BuiltPaper())
            {
                word.Doc.Bookmarks["qr1"].Delete();

                word.Click("标记检查");

                Assert.Contains("第1份试卷二维码标记不存在", word.Message);
            }
        }

        [Fact]
        public void BlankCheck_MarksEveryBlankOfAFillInQuestion()
        {
            using (var word = BuiltPaper())
            {
                // The fill-in question is marked blank by blank (as online marking has it), not by a score cell.
                StaticPara.SubTitInfoDict["2.3"].subscotag = 0;
                Word.Range blank = word.Doc.Content;
                Assert.True(blank.Find.Execute("冰的熔点是______"));
                blank.InsertAfter("，密度是______");
                Assert.False(word.Doc.Bookmarks.Exists("blk_2_3_3"));

                word.Click("空格检查");

                Assert.True(word.Doc.Bookmarks.Exists("blk_2_3_3"));
                Assert.Equal("______", word.Doc.Bookmarks["blk_2_3_3"].Range.Text);
            }
        }

        [Fact]
        public void NumberCheck_MarksAQuestionNumberOutOfOrder()
        {
            using (var word = WordSession.Start(2))
            {
                word.Click("创建");
                Word.Range three = word.Doc.Content;
                Assert.True(three.Find.Execute("3．在标准"));
                three.Text = "5．在标准";

                word.Click("序号检查");

                Assert.Contains("5小题序号", word.Message);
            }
        }

        [Fact]
        public void TemporarySave_RefusedByTheServer_AsksToSaveAgain()
        {
            string uuid = "215017295875349002";
            // The server cannot store this paper's files: a file stands where their folder goes.
            Directory.CreateDirectory(Path.Combine(WordSession.ServerFolder, "upload"));
            File.WriteAllText(Path.Combine(WordSession.ServerFolder, "upload", uuid), "");
            using (var word = WordSession.Start(2, editPaper: p => p["uuid"] = uuid))
            {
                word.Click("创建");
                word.ClickPane("下一步");
                var shown = new System.Collections.Generic.List<string>();
                word.Pane.uc_MsgTit.warni.TextChanged += (s, e) => shown.Add(word.Pane.uc_MsgTit.warni.Text);

                Answer("No");
                word.Click("暂存");

                Assert.True(WordSession.PumpUntil(() => shown.Contains("网络连接失败，点击“暂存”尝试再次暂存试卷。")));
            }
        }

        [Fact]
        public void CompanionMessages_TokenLockUnlockAndClose()
        {
            using (var word = WordSession.Start(2))
            {
                word.Click("创建");
                var paper = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(word.PaperFile));
                paper["token"] = "renewed-token";
                File.WriteAllText(word.PaperFile, paper.ToString());
                MainInterface pane = word.Pane;

                Companion.CompanionApp.Send("token");
                Assert.Equal("renewed-token", StaticPara.token);

                Companion.CompanionApp.Send("lock");
                Assert.False(word.Window.Enabled);
                Companion.CompanionApp.Send("unlock");
                Assert.True(word.Window.Enabled);

                Companion.CompanionApp.Send("close");
                WordSession.Pump();
                Assert.True(pane.IsDisposed);
                Assert.True(word.Window.IsDisposed);
            }
        }

        [Fact]
        public void InternalTests_ShownOnlyToDevTester()
        {
            using (var word = WordSession.Start(2))
                Assert.Equal(Environment.UserName == "devtester", Globals.Ribbons.Ribbon1.option.Visible);
        }

        // The group 内部测试 shows only to the Windows user devtester; the tests press its buttons as that user does.
        // Each mode's pane is RibbonTests' (创建 ends in the same MBtn_Click); here the button's own mode counts.
        [Fact]
        public void ModeButton_OpensThatModesPane()
        {
            using (var word = WordSession.Start(2))
            {
                word.Click("M3");

                Assert.IsType<ModeThree>(word.Pane);
                Assert.StartsWith("智慧出卷", RibbonX.ctp1.Title);
            }
        }

        /// <summary>暂存 after the scan (and the step given): the save folder then holds the paper's history (JSON_History.txt) and Word copy.</summary>
        static void SaveTemporarily(WordSession word, string step = null)
        {
            word.Click("创建");
            word.ClickPane("下一步");
            if (step != null) word.ClickPane(step);
            int answers = Logged("收到暂存成功消息");
            Answer("No");
            word.Click("暂存");
            Assert.True(WordSession.PumpUntil(() => Logged("收到暂存成功消息") > answers));
        }

        [Fact]
        public void M1Auto_NextPaperTakesTheSettingsOfTheChosenRecord()
        {
            using (var word = WordSession.Start(2))
            {
                SaveTemporarily(word);
                string record = Path.Combine(word.SaveFolder, "JSON_History.txt");
                var history = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(record));
                Assert.Equal("mix", (string)history["StuNumMode"]);
                history["StuNumMode"] = "qr";
                File.WriteAllText(record, history.ToString());

                word.Click("M1自动");
                Form auto = Application.OpenForms.OfType<fmAutoPaper>().Single();
                WordSession.All(auto).OfType<TextBox>().Single().Text = record;
                WordSession.All(auto).OfType<Button>().Single(b => b.Text == "确定").PerformClick();
                word.Click("M1");
                word.ClickPane("下一步");

                Assert.Equal("qr", StaticPara.StuNumMode);
            }
        }

        [Fact]
        public void ReCreate_EditsTheSavedPaperAgainFromItsHistory()
        {
            using (var word = WordSession.Start(2))
            {
                SaveTemporarily(word, "生成试卷");
                // The saved Word copy is opened from the save folder's Word folder (the paper made is closed), then M T.
                Word.Document made = word.Doc;
                word.App.Documents.Open(Path.Combine(word.SaveFolder, "Word", MsgForm.qrID + ".docx"));
                made.Close(false);
                StaticPara.SubTitInfoDict.Clear();

                word.Click("M T");

                Assert.IsType<ModeOne>(word.Pane);
                Assert.Equal(2, MsgForm.re_edit);
                Assert.Contains("在原试卷基础上进行编辑", word.Message);
                word.ClickPane("下一步");
                Assert.Contains("2.3", StaticPara.SubTitInfoDict.Keys);
                // exported again: the score cells of 2.3 and 3.4 (marks in text boxes) are read from the saved copy
                word.ClickPane("导出试卷");
                Answer("Cancel");
                var shown = Answer("OK");
                word.ClickPane("确认导出");
                var questions = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(word.SaveFolder, "JSON.txt")))["sections"][0]["questions"];
                Assert.Equal(new[] { 3, 2 }, questions.Skip(2).Select(q => (int)q["check_cells_count"]).ToArray());
                // and uploaded: the companion's answer asks for the PDF (not saved here)
                WordSession.PumpUntil(() => shown.Count > 0);
                Assert.StartsWith("上传成功", word.Message);
            }
        }

        [Fact]
        public void ReEdit_ASavedPaperAsANewOne_ExportsIntoAnEmptyFolder()
        {
            string before, docx, uuid = "215017295875349005";
            using (var word = WordSession.Start(2))
            {
                SaveTemporarily(word, "生成试卷");
                before = word.SaveFolder;
                docx = Path.Combine(before, "Word", MsgForm.qrID + ".docx");
            }
            // the companion's re-edit: a new paper number and save folder, Word started on the saved copy
            using (var word = WordSession.Start(2, docx, editPaper: p => { p["re_edit"] = 1; p["pre_save_folder"] = before; p["uuid"] = uuid; }))
            {
                word.Click("创建");
                word.ClickPane("下一步");
                word.ClickPane("导出试卷");
                Answer("Cancel");
                var shown = Answer("OK");
                word.ClickPane("确认导出");
                WordSession.PumpUntil(() => shown.Count > 0);

                Assert.StartsWith("上传成功", word.Message);
                Assert.True(File.Exists(Path.Combine(WordSession.ServerFolder, "upload", uuid, "paper.zip")));
            }
        }

        [Fact]
        public void AddNoAnswerZone_InsideAMark_IsRefused()
        {
            using (var word = WordSession.Start(2))
            {
                word.Click("创建");
                word.ClickPane("下一步");
                Word.Range question = word.Doc.Content;
                Assert.True(question.Find.Execute("下列物理量"));
                question.Select();
                int tables = word.Doc.Tables.Count;

                var shown = Answer("OK");
                word.Click("添加禁答区");

                Assert.Equal(new[] { "请在空白区添加！" }, shown);
                Assert.Equal(tables, word.Doc.Tables.Count);
            }
        }

        [Fact]
        public void MarkCheck_AllMarksInPlace_SaysSo()
        {
            // the sample paper as generated, its 解答题 (one score-cell mark j_3_4 in mode 1) included
            using (var word = BuiltPaper())
            {
                Assert.True(word.Doc.Bookmarks.Exists("j_3_4"));
                var shown = Answer("OK");
                word.Click("标记检查");

                Assert.True(shown.SequenceEqual(new[] { "标记正确！" }), word.Message);
            }
        }

        [Fact]
        public void ShowQuestionRanges_Again_ReplacesTheComments()
        {
            using (var word = BuiltPaper())
            {
                word.Click("显示小题范围");
                int comments = word.Doc.Comments.Count;

                word.Click("显示小题范围");

                Assert.Equal(comments, word.Doc.Comments.Count);
            }
        }

        [Fact]
        public void Create_WithThePaneOpen_ShowsItAgainAndUploadsTheLog()
        {
            string uuid = "215017295875349003";
            using (var word = WordSession.Start(2, editPaper: p => p["uuid"] = uuid))
            {
                word.Click("创建");
                MainInterface pane = word.Pane;
                RibbonX.ctp1.Visible = false;

                word.Click("创建");

                Assert.Same(pane, word.Pane);
                Assert.True(RibbonX.ctp1.Visible);
                Assert.True(File.Exists(Path.Combine(WordSession.ServerFolder, "log", uuid + "_Log.zip")));
            }
        }
    }
}
