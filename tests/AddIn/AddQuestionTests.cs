using System.Linq;
using System.Windows.Forms;
using BuildPaper_PA1;
using Xunit;

namespace BuildPaper.Tests
{
    // Adding a question from the mode 1 grid's right-click menu: the score editor, then the click in Word where the
    // new question starts.
    public class AddQuestionTests
    {
        [Fact]
        public void AddBelow_TheClickInWordPlacesTheNewQuestionAndRenumbersTheFollowingOne()
        {
            using (var word = WordSession.Start(mode: 2))
            {
                word.Click("创建");
                word.ClickPane("下一步");
                word.ClickPane("生成试卷");
                // the teacher has typed the new question after question 1
                int second = word.Doc.Content.Text.IndexOf("2．光在真空中");
                word.Doc.Range(second - 1, second - 1).Text = "\r2．声音在空气中传播（  ）\rA．需要介质　　B．不需要介质";
                int start = word.Doc.Content.Text.IndexOf("2．声音");

                DataGridView grid = word.Pane.ucDataGrid.dGridView;
                int row = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[1].Value.ToString() == "1.1").Index;
                word.Pane.dGrid_CellMouseDown(grid, new DataGridViewCellMouseEventArgs(2, row, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
                ContextMenuStrip menu = (ContextMenuStrip)typeof(MainInterface).GetField("contextMS_List",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(word.Pane);
                menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "在下方添加小题").PerformClick();
                WordSession.Pump();
                BasicUserControl editor = word.Pane.panel_data.Controls.OfType<BasicUserControl>().Single();
                WordSession.All(editor).OfType<Button>().First(b => b.Text == "确定" && b.Visible).PerformClick();
                WordSession.Pump();

                // the user clicks where the new question starts: Word's selection goes there and Word tells the add-in
                word.Doc.Range(start, start).Select();
                word.App.SelectionChanged(word.App.Selection);
                WordSession.Pump();

                Assert.False(ScanChange.is_Add);
                Assert.Equal(new[] { "1.1", "1.2", "1.3" }, StaticPara.subTitLst.Where(s => s.tit1seri == 1 && !s.tit1tit2seri.StartsWith("0.")).Select(s => s.tit1tit2seri));
                Assert.Equal(StaticPara.SubTitInfoDict["1.1"].tit1name, StaticPara.SubTitInfoDict["1.2"].tit1name);
                Assert.Equal(new[] { "1.1", "1.2", "1.3" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()).Where(s => s.StartsWith("1.")));
                Assert.Contains("声音在空气中", StaticPara.TitScopeRng["1.2"].Text);
                Assert.StartsWith("3．光在真空中", StaticPara.TitScopeRng["1.3"].Text);
                Assert.DoesNotContain("声音", StaticPara.TitScopeRng["1.1"].Text);
                Assert.Equal("1.2小题添加完成", word.Pane.uc_MsgTit.warni.Text);

                // the paper was generated: the new question gets its option boxes once the change is confirmed
                word.ClickPane("确认修改");
                Assert.Contains("[ A ] 需要介质", word.Doc.Content.Text);
                Assert.Equal("导出试卷", word.Pane.btn_nxt.Text);
            }
        }
    }
}
