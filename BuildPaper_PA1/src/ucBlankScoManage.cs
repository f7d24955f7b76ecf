/*
 * Lets the user set the score of each blank of one fill-in item held in theSub and writes the
 * result back. The constructor builds a two-column grid (sequence number, score) with one row per
 * AIblanks. It fills that grid either from stored per-blank scores or by splitting the total
 * evenly. As each score cell is left it is rounded to half points. SaveChange sums the grid,
 * stores the total and the per-blank scores into theSub, then raises onDisposedBlankSco; it is not
 * called from inside this control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    public partial class ucBlankScoManage : UserControl
    {
        /// <summary>
        /// Holds the caller's own object, not a copy, so SaveChange changes the SubTitInfo the
        /// caller passed in.
        /// </summary>
        public SubTitInfo theSub;
        public ucBlankScoManage(SubTitInfo in_theSub)
        {
            InitializeComponent();
            theSub = in_theSub;
            // DataGridRefesh must run first, because it sets ColumnCount and RowCount, and
            // InitUCData indexes into those cells.
            DataGridRefesh();
            InitUCData();
        }
        private void DataGridRefesh()
        {
            lbl_sco.Text ="分数："+ theSub.score+"分";
            dataScoList.AllowUserToAddRows = false;
            dataScoList.AllowUserToDeleteRows = false;
            dataScoList.AllowUserToResizeColumns = false;
            dataScoList.AllowUserToResizeRows = false;
            dataScoList.BackgroundColor = System.Drawing.Color.White;
            dataScoList.BorderStyle = BorderStyle.None;
            dataScoList.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            dataScoList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataScoList.RowHeadersVisible = false;
            dataScoList.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataScoList.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            dataScoList.ColumnCount = 2;
            dataScoList.Columns[0].HeaderText = "序号"; dataScoList.Columns[0].Width = 42;
            // The score column takes the rest of the control's width; ucBlankScoManage_SizeChanged
            // keeps it in step when the control is resized.
            dataScoList.Columns[1].HeaderText = "分数"; dataScoList.Columns[1].Width = this.Width - 42;
            dataScoList.RowHeadersVisible = false;

            dataScoList.Columns[0].ReadOnly = true;
            dataScoList.Columns[1].ReadOnly = false;
    

            // One row per blank; since users cannot add rows there is no trailing new-row, so
            // RowCount equals the blank count.
            dataScoList.RowCount = theSub.AIblanks;
           
            dataScoList.CellEndEdit += DataScoList_CellEndEdit;

            // Height follows the column count, not the row count: with Location.Y 36 and 2 columns
            // it is 36 + 4 × 30 + 5 = 161.
            this.Height = dataScoList.Location.Y + (dataScoList.ColumnCount + 2) * 30 + 5;
        }
        private void InitUCData()
        {
            //回显分数
            if (theSub.mutilscostp != null && theSub.mutilscostp.Count() == theSub.AIblanks)
            {
                // Stored scores are used only when there is exactly one entry per blank; element 0
                // of each entry is that blank's score.
                for (int i = 0; i < theSub.AIblanks; i++)
                {
                    dataScoList[0, i].Value = i + 1;
                    dataScoList[1, i].Value = theSub.mutilscostp[i][0];
                }
            }
            else
            {
                // Otherwise the total is split evenly, e.g. score "10" over 3 blanks gives 3.333…
                // each.
                float pergridsco = float.Parse(theSub.score) / theSub.AIblanks;
                for (int i = 0; i < theSub.AIblanks; i++)
                {
                    if (i == theSub.AIblanks - 1)
                    {
                        // The last blank gets the total minus what the others received, so the
                        // column still sums to the total after float rounding.
                        pergridsco = float.Parse(theSub.score) - i * pergridsco;
                    }
                    dataScoList[0, i].Value = i + 1;
                    dataScoList[1, i].Value = pergridsco;
                }
            }
        }

        private void ucBlankScoManage_SizeChanged(object sender, EventArgs e)
        {
            if (dataScoList.ColumnCount > 0)
            {
                // Keeps the score column filling the width left after the 42-pixel sequence
                // column, less a small margin.
                dataScoList.Columns[1].Width = this.Width - 44;
            }
        }

        private void DataScoList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                //四舍五入到0.5
                DataGridView dgv = sender as DataGridView;
                // The cell is fetched before the row check; a header index makes the indexer
                // throw, and the outer catch absorbs it.
                DataGridViewCell dgc = (dgv[e.ColumnIndex, e.RowIndex]);
                if (e.RowIndex != -1 && e.ColumnIndex == 1)
                {
                    // Rounds up to the next multiple of 0.5 and leaves multiples alone: 3.2 /
                    // 0.501 + 1 = 7.39 → 7 → 3.5, while 3 / 0.501 + 1 = 6.99 → 6 → 3. Non-numeric
                    // text throws here and stays in the cell for SaveChange to reject.
                    var sco = float.Parse(dgc.Value.ToString());
                    dgc.Value = (int)(sco / 0.501 + 1) * 0.5;
                }

                if (e.RowIndex != -1 && e.ColumnIndex == 1)
                {
                    try
                    {
                        // A blank score above 99.5 is reset to 1.
                        if (float.Parse(dgc.Value.ToString()) > 99.5)
                        {
                            dgc.Value = 1;
                        }
                    }
                    catch
                    {
                        dgc.Value = 1;
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
        }
        public void SaveChange()
        {
            try
            {
                float summit = 0;
                for (int i = 0; i < dataScoList.RowCount; i++)
                {
                    summit += float.Parse(dataScoList[1, i].Value.ToString());
                }
                // Totals over 99.5 are refused before anything in theSub is changed.
                if (summit > 99.5f)
                {
                    MessageBox.Show("小题总分不能超过100！", "提示");
                    return;
                }
                theSub.score = summit.ToString();

                // Rebuilt as one-element arrays, the shape InitUCData reads back through [i][0]
                // when the control is opened again.
                theSub.mutilscostp = new List<float[]>();
                for (int i = 0; i < dataScoList.RowCount; i++)
                {
                    theSub.mutilscostp.Add(new float[] { float.Parse(dataScoList[1, i].Value.ToString()) });
                }

                onDisposedBlankSco(this, false, theSub.tit1tit2seri, 5, theSub.type);

            }
            catch (Exception newex)
            {
                // Reached when any score cell is empty or not a number; the failure is logged and
                // reported to the user.
                ThisAddIn.log.WirteLog(MessageType.Pass, "填空题每格分数保存：" + newex, System.Reflection.MethodBase.GetCurrentMethod().Name);
                MessageBox.Show("分数保存失败，请检查每格分数是否为有效数字！", "提示");
            }
        }
        public event DisposedUCEventHandler onDisposedBlankSco;
    }
}
