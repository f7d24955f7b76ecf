using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BuildPaper_PA1;
using Newtonsoft.Json.Linq;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper.Tests
{
    // Mode 1's special papers (punctuation, dictation), the grid's per-question editors, knowledge points and the
    // paper-information editors, through the add-in as the Word stand-in loads it.
    public class EditorsTests : IDisposable
    {
        /// <summary>The answers armed for dialogs that may not have come: none may press a later test's buttons.</summary>
        readonly System.Collections.Generic.List<IDisposable> answered = new System.Collections.Generic.List<IDisposable>();

        public void Dispose()
        {
            foreach (IDisposable answer in answered) answer.Dispose();
        }

        /// <summary>
        /// Starts Word in mode 1 with the companion's special_test given, the teacher's paper typed in as these
        /// paragraphs, and presses 创建.
        /// </summary>
        static WordSession Special(int specialTest, params string[] paragraphs)
        {
            // each special paper has its own number, so that its upload is told from another's
            WordSession word = WordSession.Start(mode: 2, editPaper: p => { p["special_test"] = specialTest; p["uuid"] = "21501729587534600" + specialTest; });
            word.Doc.Content.Text = string.Join("\r", paragraphs);
            word.Click("创建");
            return word;
        }

        /// <summary>Starts Word on the sample paper and walks mode 1 through 创建, 下一步 and 生成试卷.</summary>
        static WordSession Generated()
        {
            WordSession word = WordSession.Start(mode: 2);
            word.Click("创建");
            word.ClickPane("下一步");
            word.ClickPane("生成试卷");
            Assert.Equal("导出试卷", word.Pane.btn_nxt.Text);
            return word;
        }

        static DataGridView Grid(WordSession word)
        {
            return word.Pane.ucDataGrid.dGridView;
        }

        static int RowOf(WordSession word, string question)
        {
            return Grid(word).Rows.Cast<DataGridViewRow>().Single(r => r.Cells[1].Value.ToString() == question).Index;
        }

        /// <summary>The mouse enters the question's cell: the grid puts the cell's edit button on it, which the user presses.</summary>
        static Button Hover(WordSession word, string question, int column)
        {
            word.Pane.dGrid_CellMouseEnter(Grid(word), new DataGridViewCellEventArgs(column, RowOf(word, question)));
            return Grid(word).Controls.OfType<Button>().Single(b => b.Name.StartsWith("edit_"));
        }

        static Button PaneButton(Control within, string text)
        {
            return WordSession.All(within).OfType<Button>().First(b => b.Text == text && b.Visible);
        }

        /// <summary>The 题型 button pressed: its editor (ucChangeTit2Sty) gets the type chosen and is confirmed.</summary>
        static void ChangeType(WordSession word, Button button, Func<ListItem, bool> type)
        {
            button.PerformClick();
            WordSession.Pump();
            ucChangeTit2Sty editor = word.Pane.panel_data.Controls.OfType<ucChangeTit2Sty>().Single();
            ComboBox types = WordSession.All(editor).OfType<ComboBox>().Single();
            types.SelectedItem = types.Items.Cast<ListItem>().Single(type);
            PaneButton(editor, "确定").PerformClick();
            WordSession.Pump();
        }

        /// <summary>Types a value into a cell of an editor's grid, as the user does.</summary>
        static void Type(DataGridView grid, int row, int column, string value)
        {
            grid.CurrentCell = grid[column, row];
            Assert.True(grid.BeginEdit(true));
            grid.EditingControl.Text = value;
            grid.EndEdit();
            WordSession.Pump();
        }

        /// <summary>Presses the button of the next modal dialogs (MessageBoxes or forms) that have it.</summary>
        static IDisposable Answer(string button, int times = 1)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    Button b = WordSession.All(f).OfType<Button>().FirstOrDefault(x => x.Text == button);
                    if (f.Modal && b != null)
                    {
                        if (--times == 0) timer.Dispose();
                        b.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>Lets Word's window run until the condition holds (the companion answers later).</summary>

        static object Field(object o, string name)
        {
            for (Type t = o.GetType(); ; t = t.BaseType)
            {
                var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                if (f != null) return f.GetValue(o);
            }
        }

        [Fact]
        public void Punctuation_TakesOutThePunctuationAndPutsAPointAfterEveryCharacter()
        {
            using (var word = Special(1, "文言文断句练习", "一、断句", "1．学而时习之，不亦说乎？", "3．温故而知新，可以为师矣。"))
            {
                word.ClickPane("下一步");   // a skipped number: the scan stops and says so, with the instruction once
                Assert.Equal("第1大题，第1小题之后小题序号不连续,点击“下一步”重新创建文言文断句试卷。", word.Message);
                word.Doc.Content.Text = "文言文断句练习\r一、断句\r1．学而时习之，不亦说乎？\r2．温故而知新，可以为师矣。";
                word.ClickPane("下一步");   // mended, scanned again

                Assert.Equal("导出试卷", word.Pane.btn_nxt.Text);
                Assert.Equal("2", StaticPara.SubTitInfoDict["1.1"].score);
                Assert.Equal(9, StaticPara.SubTitInfoDict["1.1"].selcount);
                Assert.Contains("学□而□时□习□之□不□亦□说□乎□", word.Doc.Content.Text);
                string[] points = word.Doc.Bookmarks.Cast<Word.Bookmark>().Select(b => b.Name).Where(n => n.StartsWith("b_001_")).ToArray();
                Assert.Equal(9, points.Length);
                Assert.Contains("b_001_0005_1_之", points);
                Assert.Contains("b_001_0004_m1_习", points);
                Assert.True(File.Exists(Path.Combine(word.SaveFolder, "Sub_Pic", "1.2.png")));

                answered.Add(Answer("Cancel"));   // the PDF's save dialog once the companion has uploaded
                answered.Add(Answer("OK"));       // PDF未保存。
                word.ClickPane("导出试卷");
                string uploaded = Path.Combine(WordSession.ServerFolder, "upload", MsgForm.qrID);
                Assert.True(WordSession.PumpUntil(() => File.Exists(Path.Combine(uploaded, "JSON.txt"))), word.Message);
                Assert.True(File.Exists(Path.Combine(uploaded, "paper.zip")));
                JObject json = JObject.Parse(File.ReadAllText(Path.Combine(uploaded, "JSON.txt")));
                Assert.Equal(4, (float)json["full_marks"]);
                // the paper head (QR code, student number) at the top, where the export reads its boxes
                int[] stuNum = json["sections"][0]["student_number_axis"].ToObject<int[]>();
                Assert.True(stuNum[1] > 0 && stuNum[2] > 0);
                Assert.True(word.Doc.Bookmarks.Exists("qr1"));
                Assert.Equal(0, word.Doc.Tables[1].Range.Start);
            }
        }

        [Fact]
        public void BlankScores_SplitsTheQuestionsScoreOverItsBlanks()
        {
            using (var word = Generated())
            {
                Button sco = Hover(word, "2.3", 3);
                Assert.Equal("分数", sco.Text);
                sco.PerformClick();
                WordSession.Pump();

                BasicUserControl editor = word.Pane.panel_data.Controls.OfType<BasicUserControl>().Single();
                DataGridView blanks = WordSession.All(WordSession.All(editor).OfType<ucBlankScoManage>().Single()).OfType<DataGridView>().Single();
                Assert.Equal(2, blanks.Rows.Count);
                Type(blanks, 1, 1, "3");
                PaneButton(editor, "确定").PerformClick();
                WordSession.Pump();

                SubTitInfo blank = StaticPara.SubTitInfoDict["2.3"];
                Assert.Equal(5f, float.Parse(blank.score));
                Assert.Equal(new[] { 2f, 3f }, blank.mutilscostp.Select(b => b[0]).ToArray());
                Assert.Contains("2.3", StaticPara.ToBeRevised);
                Assert.Equal("确认修改", word.Pane.btn_nxt.Text);
                Assert.Equal("总分：21 分", word.Pane.lb_totsco.Text);
            }
        }

        [Fact]
        public void RightClickDelete_RemovesTheQuestionAfterTheTeacherConfirms()
        {
            using (var word = WordSession.Start(mode: 2))
            {
                word.Click("创建");
                word.ClickPane("下一步");
                word.Pane.dGrid_CellMouseDown(Grid(word), new DataGridViewCellMouseEventArgs(2, RowOf(word, "1.2"), 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
                ContextMenuStrip menu = (ContextMenuStrip)Field(word.Pane, "contextMS_List");
                Assert.Equal("1.2", menu.Tag);

                answered.Add(Answer("OK"));
                menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "删除").PerformClick();
                WordSession.Pump();

                Assert.DoesNotContain("1.2", StaticPara.SubTitInfoDict.Keys);
                Assert.Equal(new[] { "0.1", "1.1", "0.2", "2.3", "0.3", "3.4" }, StaticPara.subTitLst.Select(t => t.tit1tit2seri).ToArray());
                Assert.Equal(6, Grid(word).Rows.Count);
                Assert.Equal("总分：17 分", word.Pane.lb_totsco.Text);
                Assert.Equal(new object[] { "共:1小题", "共:3分" }, new[] { 2, 3 }.Select(c => Grid(word)[c, RowOf(word, "0.1")].Value));
            }
        }

        [Fact]
        public void KnowledgePoints_TickedInTheCatalogueAndFoundByAI_AreTheQuestionsKnowledge()
        {
            using (var word = Generated())
            {
                Button know = Hover(word, "1.1", 6);
                Assert.Equal("知识点", know.Text);
                know.PerformClick();
                WordSession.Pump();

                ucKnowLedgePoint form = word.Pane.KpFm;
                Assert.True(form.Visible);
                Assert.Equal("1.1", ((Label)Field(form, "lbl_ttnum")).Text);
                CheckedListBox third = (CheckedListBox)Field(form, "checkedListBox_3rd");
                Assert.Equal("概括段落大意", third.Items[0].ToString());
                third.SelectedIndex = 0;
                third.SetItemChecked(0, true);
                typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(third, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                Assert.Equal("概括段落大意;", StaticPara.SubTitInfoDict["1.1"].knowledge);
                Assert.Equal("概括段落大意;", Grid(word)[6, RowOf(word, "1.1")].Value);

                ((Button)Field(form, "btn_AI")).PerformClick();
                WordSession.Pump();
                Assert.Equal(2, StaticPara.SubTitInfoDict["1.1"].topicID.Distinct().Count());
                Assert.Contains("理解词语含义", StaticPara.SubTitInfoDict["1.1"].knowledge);
            }
        }

        [Fact]
        public void BatchAI_FillsTheKnowledgeOfEveryQuestionWhilePaperIsGenerated()
        {
            using (var word = WordSession.Start(mode: 2))
            {
                word.Click("创建");
                word.ClickPane("下一步");
                Assert.True(word.Pane.checkBox_AIKn.Visible);
                word.Pane.checkBox_AIKn.Checked = true;

                word.ClickPane("生成试卷");

                Assert.True(StaticPara.AIgetKnDone);
                Assert.All(StaticPara.subTitLst.Where(t => !t.tit1tit2seri.StartsWith("0.")), t => Assert.NotEqual("", t.knowledge ?? ""));
                Assert.False(word.Pane.checkBox_AIKn.Visible);
            }
        }

        [Fact]
        public void ChangePaperInfo_RenamesThePaperInItsHeader()
        {
            using (var word = Generated())
            {
                word.ClickPane("修改试卷信息");
                BasicUserControl info = word.Pane.panel_data.Controls.OfType<BasicUserControl>().Single();
                TextBox name = WordSession.All(info).OfType<TextBox>().Single(t => t.Text == "示例学校物理期末考试");
                name.Text = "示例学校物理期中考试";
                PaneButton(info, "确定").PerformClick();
                WordSession.Pump();

                Assert.Equal("示例学校物理期中考试", StaticPara.docName);
                object p1 = "p1";
                Assert.Equal("示例学校物理期中考试", word.Doc.Bookmarks.get_Item(ref p1).Range.Text);
                Assert.Equal("试卷名称修改完成。", word.Message);
            }
        }

        [Fact]
        public void ChoiceRules_MakeASingleChoiceQuestionMultipleWithPartialCredit()
        {
            using (var word = Generated())
            {
                Button rules = Hover(word, "1.1", 5);
                Assert.Equal("规则", rules.Text);
                rules.PerformClick();
                WordSession.Pump();

                ucMultiselRulesControl editor = word.Pane.panel_data.Controls.OfType<ucMultiselRulesControl>().Single();
                WordSession.All(editor).OfType<RadioButton>().Single(r => r.Text == "多选题").PerformClick();
                WordSession.All(editor).OfType<RadioButton>().Single(r => r.Text == "选对但不全，得").PerformClick();
                PaneButton(editor, "确定").PerformClick();
                WordSession.Pump();

                SubTitInfo multi = StaticPara.SubTitInfoDict["1.1"];
                Assert.Equal(3501, multi.type);
                Assert.Equal("选对但不全，得（1.5）分", multi.step);
                Assert.Equal(new[] { 1f, 1.5f }, multi.scoreLst);
                Assert.False(word.Pane.panel_data.Controls.Contains(editor));
            }
        }

        [Fact]
        public void ChangeType_AChoiceQuestionBecomesAWorkedAnswerWithItsScoringBar()
        {
            using (var word = Generated())
            {
                ChangeType(word, Hover(word, "1.2", 2), i => i.Value == "4001");
                Assert.Equal("第1.2小题题型修改完成。", word.Message);

                Assert.Equal(new[] { "1.2", "3", "1", "" }, new[] { 1, 3, 4, 5 }.Select(c => (Grid(word)[c, RowOf(word, "1.2")].Value ?? "").ToString()));
                Hover(word, "1.2", 3).PerformClick();
                WordSession.Pump();
                DataGridView bars = WordSession.All(word.Pane.panel_data.Controls.OfType<BasicUserControl>().Single()).OfType<DataGridView>().Single();
                Assert.Equal("3", bars[2, 0].Value.ToString());
            }
        }

        [Fact]
        public void MultiScores_SetTheScoringBarOfAWorkedAnswer()
        {
            using (var word = Generated())
            {
                Hover(word, "3.4", 3).PerformClick();
                WordSession.Pump();

                BasicUserControl editor = word.Pane.panel_data.Controls.OfType<BasicUserControl>().Single();
                DataGridView bars = WordSession.All(WordSession.All(editor).OfType<ucMultiScoManage>().Single()).OfType<DataGridView>().Single();
                Assert.Equal("10", bars[2, 0].Value.ToString());
                Type(bars, 0, 2, "8");
                Type(bars, 0, 3, "-1");
                Assert.Equal("0.5", bars[3, 0].Value.ToString());   // a negative step counts as 0, raised to half a point
                PaneButton(editor, "确定").PerformClick();
                WordSession.Pump();

                SubTitInfo worked = StaticPara.SubTitInfoDict["3.4"];
                Assert.Equal(8f, float.Parse(worked.score));
                Assert.Equal(8f, worked.mutilscostp[0][0]);
                Assert.Contains("3.4", StaticPara.ToBeRevised);

                word.ClickPane("确认修改");
                Assert.Empty(StaticPara.ToBeRevised);
                Assert.Contains("三、解答题（每小题10分，共10分）（共8分）", word.Doc.Content.Text);
            }
        }

        [Fact]
        public void AddBelow_AsksForTheScoreThenForTheNewQuestionsPlaceInWord()
        {
            using (var word = WordSession.Start(mode: 2))
            {
                word.Click("创建");
                word.ClickPane("下一步");
                word.Pane.dGrid_CellMouseDown(Grid(word), new DataGridViewCellMouseEventArgs(2, RowOf(word, "1.2"), 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
                ContextMenuStrip menu = (ContextMenuStrip)Field(word.Pane, "contextMS_List");
                menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "在下方添加小题").PerformClick();
                WordSession.Pump();

                BasicUserControl editor = word.Pane.panel_data.Controls.OfType<BasicUserControl>().Single();
                PaneButton(editor, "确定").PerformClick();
                WordSession.Pump();

                Assert.True(ScanChange.is_Add);
                Assert.Equal("请点击第1.3题题目开始位置", word.Message);
            }
        }

        [Fact]
        public void ChangePaperInfo_WithAnotherSetting_RebuildsThePaper()
        {
            using (var word = Generated())
            {
                word.ClickPane("修改试卷信息");
                BasicUserControl info = word.Pane.panel_data.Controls.OfType<BasicUserControl>().Single();
                WordSession.All(info).OfType<CheckBox>().Single(c => c.Text == "缺考标记").Checked = false;
                PaneButton(info, "确定").PerformClick();
                WordSession.Pump();

                Assert.False(StaticPara.is_absence);
                Assert.Equal("试卷重新创建完成。", word.Message);
                Assert.DoesNotContain("缺考", word.Doc.Content.Text);
                Assert.Contains("\t[ A ] 米", word.Doc.Content.Text);  // each option boxed once, as 生成试卷 did
                Assert.True(word.Doc.Bookmarks.Exists("qr1"));
            }
        }

        /// <summary>The text of the section's heading in the card (its tit1_ bookmark's paragraph).</summary>
        static string Heading(WordSession word, int section)
        {
            object name = "tit1_" + section + "_";
            return word.Doc.Bookmarks.get_Item(ref name).Range.Paragraphs[1].Range.Text.Trim('\r', '\a');
        }

        [Fact]
        public void SectionScores_HiddenAndShownAgainInTheCardsHeadings()
        {
            using (var word = WordSession.Start(mode: 3))
            {
                word.Click("创建");
                word.ClickPane("下一步");
                word.ClickPane("创建答题卡");
                CheckBox grades = word.Pane.cbox_TitGrade;
                Assert.True(grades.Visible && grades.Checked);
                string shown = Heading(word, 1);

                grades.Checked = false;
                WordSession.Pump();
                Assert.False(StaticPara.IsTitGradeVisible);
                Assert.Equal("一、单项选择题（共6分）", shown);
                Assert.Equal("一、单项选择题", Heading(word, 1));

                grades.Checked = true;
                WordSession.Pump();
                Assert.Equal(shown, Heading(word, 1));
            }
        }

        [Fact]
        public void SectionRename_WritesTheNewNameInTheGridAndTheCard()
        {
            using (var word = WordSession.Start(mode: 3))
            {
                word.Click("创建");
                word.ClickPane("下一步");
                word.ClickPane("创建答题卡");
                Button rename = Hover(word, "0.3", 0);
                Assert.Equal("改名", rename.Text);
                rename.PerformClick();
                WordSession.Pump();

                ucChangeName editor = word.Pane.panel_data.Controls.OfType<ucChangeName>().Single();
                WordSession.All(editor).OfType<TextBox>().Single().Text = "三、计算与推导";
                PaneButton(editor, "确定").PerformClick();
                WordSession.Pump();

                Assert.Equal("三、计算与推导", StaticPara.SubTitInfoDict["0.3"].tit1name);
                Assert.StartsWith("三、计算与推导", Heading(word, 3));
                Assert.Equal("三、计算与推导", Grid(word).Rows[RowOf(word, "0.3")].Cells[0].Value);
            }
        }

        [Fact]
        public void PaperSettingsForm_ListsTheSectionsAndRebuildsWithTheSettingsChanged()
        {
            using (var word = Generated())
            {
                int sections = -1;
                Timer timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    fmManage form = Application.OpenForms.OfType<fmManage>().FirstOrDefault();
                    if (form == null || !form.Visible) return;
                    timer.Dispose();
                    sections = WordSession.All(form).OfType<ucTitInfo>().Count();
                    ((RadioButton)Field(form, "rbtn_absence")).PerformClick();
                    ((Button)Field(form, "button4")).PerformClick();
                };
                timer.Start();
                // the pane's hidden button 大题识别情况 opens the form
                typeof(MainInterface).GetMethod("button1_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(word.Pane, new object[] { null, EventArgs.Empty });
                WordSession.Pump();

                Assert.Equal(3, sections);
                Assert.False(StaticPara.is_absence);
                Assert.DoesNotContain("缺考", word.Doc.Content.Text);
                Assert.Contains("\t[ A ] 米", word.Doc.Content.Text);  // each option boxed once, as 生成试卷 did
                Assert.True(word.Doc.Bookmarks.Exists("qr1"));
            }
        }

        [Fact]
        public void SectionType_InModeOne_ChangesEveryQuestionOfTheSection()
        {
            using (var word = Generated())
            {
                Button type = Hover(word, "0.1", 2);
                Assert.Equal("题型", type.Text);
                ChangeType(word, type, i => i.Text == "计算题");
                Assert.Equal("第1大题重建成功。", word.Message);
                Assert.Equal(new[] { 4001, 4001, 4001 }, StaticPara.subTitLst.Take(3).Select(t => t.type).ToArray());
                Assert.Equal("一、计算题", Grid(word)[0, RowOf(word, "0.1")].Value);
                // the options are plain text again and each question has its score cells
                Assert.DoesNotContain("[ A ]", word.Doc.Content.Text);
                Assert.True(word.Doc.Bookmarks.Exists("j_1_1") && word.Doc.Bookmarks.Exists("j_1_2"));
            }
        }

        [Fact]
        public void NumericAnswers_ListedOrAsAnInterval()
        {
            // a section titled SAT scans as numeric questions (7001), which the answer card lays out as digit grids
            using (var word = WordSession.Start(mode: 3))
            {
                word.Doc.Content.Text = string.Join("\r", "SAT练习", "一、SAT", "1．若x+1=13，则x=？", "2．若x在1与5之间，写出一个x。");
                word.Click("创建");
                word.ClickPane("下一步");
                word.ClickPane("创建答题卡");
                Assert.True(word.Doc.Bookmarks.Exists("SAT_MATH_1_2"));
                Assert.True(Grid(word).Columns[5].Visible);   // the answer to be set ("*") shows the 答案 column

                Button answer = Hover(word, "1.1", 5);
                Assert.Equal("答案", answer.Text);
                answer.PerformClick();
                WordSession.Pump();
                ucSAT_ans editor = word.Pane.panel_data.Controls.OfType<ucSAT_ans>().Single();
                TextBox number = (TextBox)Field(editor, "txtSty1");
                number.Text = "12";
                PaneButton(editor, "添加").PerformClick();
                number.Text = "0";
                PaneButton(editor, "添加").PerformClick();
                PaneButton(editor, "删除").PerformClick();   // the 0 added, not the list's leading 0
                PaneButton(editor, "确定").PerformClick();
                WordSession.Pump();
                Assert.Equal("12", StaticPara.SubTitInfoDict["1.1"].rightans);
                Assert.Equal(new[] { "0", "12" }, StaticPara.SubTitInfoDict["1.1"].AIanswer[0]);

                Hover(word, "1.2", 5).PerformClick();
                WordSession.Pump();
                editor = word.Pane.panel_data.Controls.OfType<ucSAT_ans>().Single();
                ((RadioButton)Field(editor, "rbtnInterval")).PerformClick();
                number = (TextBox)Field(editor, "txtSty1");
                number.Text = "1";
                ((TabControl)Field(editor, "tabInterval")).SelectedIndex = 1;
                number.Text = "5";
                PaneButton(editor, "确定").PerformClick();
                WordSession.Pump();
                Assert.Equal("(1,5)", StaticPara.SubTitInfoDict["1.2"].rightans);

                word.ClickPane("导出答题卡");
                answered.Add(Answer("Cancel"));   // the PDF's save dialog once the companion has uploaded
                answered.Add(Answer("OK"));       // PDF未保存。
                word.ClickPane("确认导出");
                string json = Path.Combine(word.SaveFolder, "JSON.txt");
                Assert.True(WordSession.PumpUntil(() => File.Exists(json)), word.Message);
                var questions = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(json))["sections"].SelectMany(q => q["questions"]);
                Assert.Equal(new[] { 0, 2 }, questions.Select(q => (int)q["sat_math_mode"]).ToArray());
            }
        }

        [Fact]
        public void Rescan_CountsAFillInQuestionsBlanksAgain_OneQuestionABlank()
        {
            using (var word = WordSession.Start(mode: 2))
            {
                word.Click("创建");
                word.ClickPane("下一步");
                word.Pane.dGrid_CellMouseDown(Grid(word), new DataGridViewCellMouseEventArgs(2, RowOf(word, "2.3"), 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
                ContextMenuStrip menu = (ContextMenuStrip)Field(word.Pane, "contextMS_List");
                menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "重新识别").PerformClick();
                WordSession.Pump();

                Assert.Equal("第2.3小题重新识别完成，共2空。", word.Message);
                // each blank becomes a question of its own
                Assert.Equal(new[] { "0.2", "2.3.1", "2.3.2", "0.3" }, StaticPara.subTitLst.Skip(3).Take(4).Select(t => t.tit1tit2seri).ToArray());
                Assert.Equal(8, Grid(word).Rows.Count);
            }
        }

        [Fact]
        public void Delete_RefusesTheLastQuestionOfASection()
        {
            using (var word = WordSession.Start(mode: 2))
            {
                word.Click("创建");
                word.ClickPane("下一步");
                word.Pane.dGrid_CellMouseDown(Grid(word), new DataGridViewCellMouseEventArgs(2, RowOf(word, "3.4"), 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
                ContextMenuStrip menu = (ContextMenuStrip)Field(word.Pane, "contextMS_List");

                answered.Add(Answer("OK", 2));   // 确定删除3.4小题？ then 3.4为大题中最后一小题不可删除!
                menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "删除").PerformClick();
                WordSession.Pump();

                Assert.Contains("3.4", StaticPara.SubTitInfoDict.Keys);
                Assert.Equal(7, Grid(word).Rows.Count);
                Assert.True(word.Doc.Bookmarks.Exists("tit2_3_4"));
            }
        }

        [Fact]
        public void Dictation_ScansTheAnswersIntoWritingQuestionsAndCreatesTheBoxes()
        {
            using (var word = Special(3, "古诗文默写练习", "一、古诗文默写", "1．【学而时习之】，不亦说乎。", "2．温故而知新，【可以为师矣】。"))
            {
                word.ClickPane("下一步");
                Assert.Equal("生成试卷", word.Pane.btn_nxt.Text);
                Assert.Equal(new[] { "0.1", "1.1", "1.2" }, StaticPara.subTitLst.Select(s => s.tit1tit2seri).ToArray());
                Assert.Equal("学而时习之", StaticPara.SubTitInfoDict["1.1"].rightans);
                Assert.Equal(5, StaticPara.SubTitInfoDict["1.2"].AIchars);

                word.ClickPane("生成试卷");
                Assert.Equal("导出试卷", word.Pane.btn_nxt.Text);
                Assert.DoesNotContain("学而时习之", word.Doc.Content.Text);
                Assert.Equal(0, word.Doc.Tables[1].Range.Start);
                Assert.True(word.Doc.Bookmarks.Exists("qr1"));

                word.ClickPane("导出试卷");
                Assert.True("确认导出" == word.Pane.btn_nxt.Text, word.Message);
                answered.Add(Answer("Cancel"));   // the PDF's save dialog once the companion has uploaded
                answered.Add(Answer("OK"));       // PDF未保存。
                word.ClickPane("确认导出");
                string uploaded = Path.Combine(WordSession.ServerFolder, "upload", MsgForm.qrID);
                Assert.True(WordSession.PumpUntil(() => File.Exists(Path.Combine(uploaded, "JSON.txt"))), word.Message);
                Assert.Equal(2, (float)JObject.Parse(File.ReadAllText(Path.Combine(uploaded, "JSON.txt")))["full_marks"]);
            }
        }

        [Fact]
        public void DictationOfSpecialTest4_WritesTheWordsOnLinesAndExportsTheirBoxes()
        {
            // special_test 4: a dictation without score cells; an English word is written on an underline (6010),
            // a Chinese one in a grid of boxes (6005)
            using (var word = Special(4, "单词默写练习", "一、单词默写", "1．苹果【apple】", "2．banana【香蕉】"))
            {
                word.ClickPane("下一步");
                word.ClickPane("生成试卷");
                word.ClickPane("导出试卷");
                Assert.True("确认导出" == word.Pane.btn_nxt.Text, word.Message);
                Assert.Equal(6010, StaticPara.SubTitInfoDict["1.1"].type);
                answered.Add(Answer("Cancel"));   // the PDF's save dialog once the companion has uploaded
                answered.Add(Answer("OK"));       // PDF未保存。
                word.ClickPane("确认导出");
                string uploaded = Path.Combine(WordSession.ServerFolder, "upload", MsgForm.qrID);
                Assert.True(WordSession.PumpUntil(() => File.Exists(Path.Combine(uploaded, "JSON.txt"))), word.Message);
                JToken questions = JObject.Parse(File.ReadAllText(Path.Combine(uploaded, "JSON.txt")))["sections"][0]["questions"];
                Assert.Equal(10, questions[1]["ai_answer_axis"][0].Count());   // two boxes
                // the underline's box {page, x, y, w, h} lies on the underline of the page image (its dashes fill ~85% of a row)
                int[] line = questions[0]["ai_answer_axis"][0].ToObject<int[]>();
                using (var image = new System.Drawing.Bitmap(Path.Combine(word.SaveFolder, MsgForm.qrID + "_0_0.png")))
                    Assert.Contains(Enumerable.Range(line[2], line[4]), y => Enumerable.Range(line[1], line[3]).Count(x => image.GetPixel(x, y).R < 128) > line[3] * 0.7);
            }
        }
    }
}
