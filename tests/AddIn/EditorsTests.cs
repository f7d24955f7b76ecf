using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BuildPaper_PA1;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper.Tests
{
    // Mode 1's special papers (punctuation, dictation), the grid's per-question editors, knowledge points and the
    // paper-information editors, through the add-in as the Word stand-in loads it.
    public class EditorsTests
    {
        /// <summary>
        /// Starts Word in mode 1 with the companion's special_test given, the teacher's paper typed in as these
        /// paragraphs, and presses 创建.
        /// </summary>
        static WordSession Special(int specialTest, params string[] paragraphs)
        {
            WordSession word = WordSession.Start(mode: 2, editPaper: p => p["special_test"] = specialTest);
            word.Doc.Content.Text = string.Join("\r", paragraphs);
            word.Click("创建");
            return word;
        }

        static string Message(WordSession word)
        {
            return word.Pane.uc_MsgTit.warni.Text;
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
            }
        }
    }
}
