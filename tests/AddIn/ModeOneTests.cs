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
                Assert.Equal(step, word.Pane.btn_nxt.Text);
                word.ClickPane(step);
            }
            return word;
        }

        static DataGridViewRow Row(WordSession word, string question)
        {
            return word.Pane.ucDataGrid.dGridView.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[1].Value.ToString() == question);
        }

        /// <summary>Types a new score into the question's score cell of the grid, as the user does.</summary>
        static void EditScore(WordSession word, string question, decimal score)
        {
            DataGridView grid = word.Pane.ucDataGrid.dGridView;
            grid.CurrentCell = Row(word, question).Cells[3];
            Assert.True(grid.BeginEdit(true));
            ((NumericUpDown)grid.EditingControl).Value = score;
            grid.EndEdit();
            WordSession.Pump();
        }

        static string BookmarkText(WordSession word, string name)
        {
            object n = name;
            return word.Doc.Bookmarks.get_Item(ref n).Range.Text;
        }

        static string Message(WordSession word)
        {
            return word.Pane.uc_MsgTit.warni.Text;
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
                Assert.True(word.Doc.Bookmarks.Exists("tit2_2_3"));
                Assert.StartsWith("扫描完成", Message(word));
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
    }
}
