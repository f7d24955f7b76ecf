/*
 * Edits the scoring bars of one question; each grid row is one bar with a score, a step and a flag
 * for splitting tens and units. The constructor fills a fresh SubTitInfo from the given one and
 * builds the grid. It loads rows from blankstyle (two ints per row) and mutilscostp ({score, step}
 * per row). Buttons, clicks and double-clicks add, remove and toggle rows, and CellEndEdit keeps
 * score and step in half points with step not above score. RefrshScoLst turns the grid into score
 * lists, writes them into a given SubTitInfo and disposes the control, so it must be called last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    public partial class ucMultiScoManage : UserControl
    {
        public SubTitInfo theSub;
        public ucMultiScoManage(SubTitInfo in_theSub)
        {
            InitializeComponent();
            // theSub is a new instance filled by BaseModule.InitSubTitInfo from in_theSub, so grid
            // edits reach the caller's data only through RefrshScoLst.
            theSub = new SubTitInfo();
            BaseModule.InitSubTitInfo(theSub, in_theSub);
            // When the type is outside the 4000–6000 range checked by s_Between, the info is
            // filled again from its own series and score, with "1" and type 4003.
            if (!BaseModule.s_Between(theSub.type, 4000, 6000))
            {
                BaseModule.InitSubTitInfo(theSub, theSub.tit1seri, theSub.tit2seri, theSub.score, "1", 4003);
            }
            DataGridRefesh();
            InitUCData();
        }
        private void DataGridRefesh()
        {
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

            // Columns: 0 number, 1 "是/否" text for the split flag, 2 score, 3 step, 4 delete
            // button, 5 hidden split flag (0 or 1). The code always decides from column 5, and
            // column 1 only displays it.
            dataScoList.ColumnCount = 6;
            dataScoList.Columns[0].HeaderText = "序号"; dataScoList.Columns[0].Width = 42;
            // Widths come from integer division: a 414-wide control gives (414 − 82) / 7 = 47, so
            // the columns are 141, 94 and 94.
            dataScoList.Columns[1].HeaderText = "十位个位是否分开"; dataScoList.Columns[1].Width = (this.Width - 82) / 7 * 3;
            dataScoList.Columns[2].HeaderText = "分数"; dataScoList.Columns[2].Width = (this.Width - 82) / 7 * 2;
            dataScoList.Columns[3].HeaderText = "步进"; dataScoList.Columns[3].Width = (this.Width - 82) / 7 * 2;
            dataScoList.Columns[4].HeaderText = ""; dataScoList.Columns[4].Width = 40;
            dataScoList.Columns[5].Visible = false;
            dataScoList.RowHeadersVisible = false;

            dataScoList.Columns[4].ReadOnly = true;
            dataScoList.Columns[0].ReadOnly = true;
            dataScoList.Columns[1].ReadOnly = true;

            // blankstyle holds two ints per bar, so its length halved is the bar count.
            dataScoList.RowCount = theSub.blankstyle.Count() / 2;

            for (int i = 0; i < dataScoList.Columns.Count; i++)
            {
                dataScoList.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // In online marking, bars cannot be added or removed here; CellClick and the
            // double-click toggle check the same flag.
            if (StaticPara.MarkingStyle == "Online")
            {
                this.btn_add.Enabled = false;
                this.btn_delete.Enabled = false;
            }

            dataScoList.CellClick += DataScoList_CellClick;
            dataScoList.CellDoubleClick += DataScoList_CellDoubleClick;
            dataScoList.CellValueChanged += DataScoList_CellValueChanged;
            dataScoList.CellEndEdit += DataScoList_CellEndEdit;

            // This height depends only on the column count: 46 + 8 × 30 + 5 = 291.
            // ucMultiScoManage_SizeChanged then caps it at 210.
            this.Height = dataScoList.Location.Y + (dataScoList.ColumnCount + 2) * 30 + 5;
        }
        private void InitUCData()
        {
            if (StaticPara.TitInfoDict[theSub.tit1seri].tit2scotag == 0)
            {
                dataScoList.Columns[1].ReadOnly = true;
            }

            for (int i = 0; i < theSub.blankstyle.Count() / 2; i++)
            {
                dataScoList[0, i].Value = i + 1;
                // The even element of each blankstyle pair is the split flag; it is mirrored as
                // text in column 1 and as a number in hidden column 5.
                dataScoList[1, i].Value = theSub.blankstyle[i * 2] == 0 ? "否" : "是";
                dataScoList[5, i].Value = theSub.blankstyle[i * 2];

                // mutilscostp[i] is {score, step} for bar i.
                dataScoList[2, i].Value = theSub.mutilscostp[i][0];
                if (theSub.blankstyle[i * 2] == 0)
                {
                    // Only bars that are not split get a typed step; split bars switch between 1
                    // and 0.5 by double-click.
                    dataScoList[3, i].ReadOnly = false;
                }
                else
                {
                    dataScoList[3, i].ReadOnly = true;
                    dataScoList[3, i] = new DataGridViewTextBoxCell();
                }
                dataScoList[3, i].Value = theSub.mutilscostp[i][1];
                // Row 0 gets no delete button, and CellClick also refuses row 0, so at least one
                // bar always remains.
                if (i != 0)
                {
                    DataGridViewButtonCell dgvc = new DataGridViewButtonCell();
                    dgvc.Value = "删除";
                    dataScoList[4, i] = dgvc;
                }
            }

            // Hides the add/delete strip and shrinks it to the title label when ppmode is 0 or the
            // big question's tit2scotag is 0.
            if (RibbonX.ppmode == 0 || StaticPara.TitInfoDict[theSub.tit1seri].tit2scotag == 0)
            {
                this.btn_add.Visible = false;
                this.btn_delete.Visible = false;
                panel10.Height = label1.Height;
            }
        }

        #region 增加/删除打分条
        private void btn_add_Click(object sender, EventArgs e)
        {
            // A new bar copies row 0's split flag, score and step, and is numbered by the new row
            // count.
            dataScoList.Rows.Add();
            int count = dataScoList.Rows.Count;
            dataScoList.Rows[count - 1].Cells[0].Value = count;
            dataScoList[1, count - 1].Value = dataScoList[1, 0].Value;
            dataScoList[5, count - 1].Value = dataScoList[5, 0].Value;
            // The same step-cell rule as InitUCData, chosen by the copied hidden flag.
            if (dataScoList[5, count - 1].Value.ToString() == "0")
            {
                dataScoList[3, count - 1].ReadOnly = false;
            }
            else
            {
                dataScoList[3, count - 1].ReadOnly = true;
                dataScoList[3, count - 1] = new DataGridViewTextBoxCell();
            }
            dataScoList[2, count - 1].Value = dataScoList[2, 0].Value;
            dataScoList[3, count - 1].Value = dataScoList[3, 0].Value;

            DataGridViewButtonCell dgvc = new DataGridViewButtonCell();
            dgvc.Value = "删除";
            dataScoList[4, count - 1] = dgvc;
            this.Height = dataScoList.Location.Y + (dataScoList.ColumnCount + 2) * 30 + 5;
        }

        private void btn_delete_Click(object sender, EventArgs e)
        {
            // Removes only the last bar, and never the only one.
            if (dataScoList.Rows.Count > 1)
            {
                dataScoList.Rows.RemoveAt(dataScoList.Rows.Count - 1);
                this.Height = dataScoList.Location.Y + (dataScoList.ColumnCount + 2) * 30 + 5;
            }
        }

        private void DataScoList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 4 && e.RowIndex > 0 && StaticPara.MarkingStyle != "Online")
            {
                // Deleting a middle row renumbers the rows after it; removing index 1 of 4 makes
                // the old rows 3 and 4 become 2 and 3.
                dataScoList.Rows.Remove(dataScoList.Rows[e.RowIndex]);
                for (int i = e.RowIndex; i < dataScoList.Rows.Count; i++)
                {
                    dataScoList[0, i].Value = i + 1;
                }
            }
        }
        #endregion
        #region 修改单元格内容时规范validate
        private void DataScoList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            //四舍五入到0.5
            DataGridView dgv = sender as DataGridView;
            DataGridViewCell dgc = (dgv[e.ColumnIndex, e.RowIndex]);
            if (e.RowIndex != -1 && e.ColumnIndex == 2 || e.RowIndex != -1 && e.ColumnIndex == 3)
            {
                float sco;
                // Empty, non-numeric or negative entries become 0, and the rounding below then
                // turns that 0 into 0.5.
                if (!float.TryParse(Convert.ToString(dgc.Value), out sco) || sco < 0)
                {
                    sco = 0;
                }
                // Rounds up to the next multiple of 0.5 and keeps multiples: 7.2 → 7.5, 7 → 7.
                dgc.Value = (int)(sco / 0.501 + 1) * 0.5;


                //十位个位分开时，满分改为浮点数，步进改为0.5
                if (e.ColumnIndex == 2)
                {

                    string columnValue = this.dataScoList[2, e.RowIndex].Value.ToString();
                    // A fractional score such as 7.5 on a split bar forces the step to 0.5, since
                    // whole steps could not reach it.
                    if (columnValue.IndexOf('.') != -1)
                    {
                        if (this.dataScoList[5, e.RowIndex].Value != null)
                        {
                            if (this.dataScoList[5, e.RowIndex].Value.ToString() == "1")
                            {
                                this.dataScoList[3, e.RowIndex].Value = "0.5";
                            }
                        }
                    }
                }
            }

            //结束第3列编辑，步进值大于分数值，自动改回为分数
            if (e.RowIndex != -1 && e.ColumnIndex == 3)
            {
                // A step larger than the score is set back to the score.
                if (float.Parse(dataScoList[2, e.RowIndex].Value.ToString()) < float.Parse(dgc.Value.ToString()))
                {
                    dgc.Value = dataScoList[2, e.RowIndex].Value;
                }
            }

            if (e.RowIndex != -1 && e.ColumnIndex == 2)
            {
                // Lowering the score below the current step pulls the step down to match.
                if (float.Parse(dataScoList[3, e.RowIndex].Value.ToString()) > float.Parse(dgc.Value.ToString()))
                {
                    dataScoList[3, e.RowIndex].Value = dgc.Value;
                }
            }

            if (e.RowIndex != -1 && e.ColumnIndex == 2)
            {
                try
                {
                    // Scores above 99.5 are reset to 1.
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
        private void DataScoList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
        }
        #endregion
        #region 改变选项双击事件
        private void DataScoList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            int nrow = e.RowIndex;
            int ncol = e.ColumnIndex;
            if (nrow == -1 || ncol == -1)
            {
                return;
            }
            DataGridViewCell dgvc = dataScoList[ncol, nrow];
            if (ncol == 1 && nrow != -1)
            {
                if (StaticPara.TitInfoDict[theSub.tit1seri].tit2scotag == 0 || StaticPara.MarkingStyle == "Online")
                {
                    return;
                }
                // Switching a split bar to unsplit gives it an editable step of 1.
                if (dataScoList[5, nrow].Value.ToString() == "1")
                {
                    dataScoList[5, nrow].Value = 0;
                    dgvc.Value = "否";
                    dataScoList[3, nrow].Value = 1;
                    dataScoList[3, nrow].ReadOnly = false;
                }
                else
                {
                    dataScoList[3, nrow].ReadOnly = true;
                    // Switching to split sets a read-only step of 0.5 for a fractional score,
                    // otherwise 1.
                    dataScoList[3, nrow].Value = dataScoList[2, nrow].Value.ToString().IndexOf('.') != -1 ? 0.5 : 1;
                    dataScoList[5, nrow].Value = 1;
                    dgvc.Value = "是";
                }
            }
            else if (nrow != -1 && ncol == 3)
            {
                if (dataScoList[5, nrow].Value.ToString() == "1")
                {
                    // On split bars, double-clicking the step toggles it between 1 and 0.5, but it
                    // stays 0.5 while the score is fractional.
                    if (dgvc.Value.ToString() == "0.5" && dataScoList[2, nrow].Value.ToString().IndexOf('.') != -1)
                    {
                        return;
                    }
                    dgvc.Value = dgvc.Value.ToString() == "1" ? "0.5" : "1";
                }
            }
        }
        #endregion

        #region 刷新打分条值
        private void ucMultiScoManage_SizeChanged(object sender, EventArgs e)
        {
            // Caps the control at 210 pixels, overriding the larger heights set after the grid is
            // built or rows change.
            if (this.Height > 210)
            {
                this.Height = 210;
            }
        }
        /// <summary>
        /// Builds the selectable score list for each bar and stores everything in in_sub; the
        /// control disposes itself at the end, so nothing may use it afterwards.
        /// </summary>
        public void RefrshScoLst(SubTitInfo in_sub)
        {
            List<float[]> mutilscostp = new List<float[]>();
            List<float[]> mutilscoreLst = new List<float[]>();
            List<float> ilscoreLst = new List<float>();
            float tmpsco = 0, sco, step;
            List<int> lstblankstyle = new List<int>();
            for (int i = 0; i < dataScoList.RowCount; i++)
            {
                ilscoreLst.Clear();
                tmpsco = 0;
                //refresh ucmuliscomange data
                sco = float.Parse(dataScoList[2, i].Value.ToString());
                step = float.Parse(dataScoList[3, i].Value.ToString());
                // An unsplit bar lists 0, step, 2·step, … while below the score, then the score
                // itself: score 5 with step 2 gives 0, 2, 4, 5.
                if (dataScoList[5, i].Value.ToString() == "0")
                {
                    // Both elements of the blankstyle pair are 0 for an unsplit bar.
                    lstblankstyle.Add(0);
                    lstblankstyle.Add(0);
                    while (tmpsco < sco)
                    {
                        ilscoreLst.Add(tmpsco);
                        tmpsco += step;
                    }
                    ilscoreLst.Add(sco);
                }
                else
                {
                    // The second element of a split bar's pair is 1 for half steps, 0 for whole
                    // steps; _upper caps the digit values listed.
                    float _upper = 100f;
                    lstblankstyle.Add(1);
                    if (dataScoList[3, i].Value.ToString() == "0.5")
                    {
                        lstblankstyle.Add(1);
                        ilscoreLst.Add(0);
                        ilscoreLst.Add(0.5f);
                        // A half-step score up to 39.5 caps values at 39.5 unless PgCircle is 6.
                        if (sco <= 39.5f && StaticPara.PgCircle != 6)
                        {
                            _upper = 39.5f;
                        }
                    }
                    else
                    {
                        lstblankstyle.Add(0);
                        // A whole-step score up to 50 caps values at 50 unless PgCircle is 6.
                        if (sco <= 50 && StaticPara.PgCircle != 6)
                        {
                            _upper = 50;
                        }
                    }

                    // j is 1, then 10 only when the score is at least 10, so the list holds units
                    // 0–9 and then tens 0, 10, 20, …. With score 25, step 1, the cap is 50, giving
                    // 0–9 then 0, 10, 20, 30, 40, 50.
                    for (int j = 1; j <= 10 && j <= sco; j += 9)
                    {
                        for (int k = 0; k < 10 && j * k <= _upper; k++)
                        {
                            ilscoreLst.Add(j * k);
                        }
                    }
                }
                // mutilscostp keeps {score, step} per bar, the shape InitUCData reads back.
                mutilscostp.Add(new float[] { sco, step });
                mutilscoreLst.Add(ilscoreLst.ToArray());
            }

            in_sub.mutilscoreLst = mutilscoreLst;
            in_sub.mutilscostp = mutilscostp;
            in_sub.blankstyle = lstblankstyle.ToArray();
            // The single-value score, step and score list fields take bar 0's values.
            in_sub.score = dataScoList[2, 0].Value.ToString();
            in_sub.oriscore = dataScoList[2, 0].Value.ToString();
            in_sub.step = dataScoList[3, 0].Value.ToString();
            in_sub.oristep = dataScoList[3, 0].Value.ToString();
            in_sub.scoreLst = mutilscoreLst[0];
            this.Dispose();
        }
        #endregion

    }
}
