/*
 * Lays out the per-question score grid bound to StaticPara.subTitLst and keeps the question totals
 * in StaticPara.TitInfoDict in step with it. BindUpdate runs three steps in a fixed order:
 * BindData attaches the list and sets column headers and widths, UpdateFormat turns score and step
 * cells into spinner cells row by row, and UpdateNumSco adds up the scores. Rows whose series
 * value in column 1 starts with "0." are big-question header rows and are skipped by the editing
 * logic. Each column index used here assumes the column order generated from SubTitInfo, and row j
 * is read as subTitLst[j].
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataGridViewNumericUpDownElements;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 小题分数表格类
    /// </summary>
    public partial class ucDataGridView : UserControl
    {
        public ucDataGridView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 选择列表格的样式更新
        /// </summary>
        public void UpdateFormat()
        {
            //选择题答案标志：有设置答案为true，未设置为false
            bool ckbCell = false;
            int subTitNum = 0;
            DataGridViewNumericUpDownCell c1;
            DataGridViewNumericUpDownCell c2;
            //设置单元格样式
            for (int j = 0; j < dGridView.Rows.Count; j++)
            {
                // A header row stays read-only and only gets left alignment; UpdateNumSco later
                // writes its "共:" count and total into cells 2 and 3.
                if (dGridView.Rows[j].Cells[1].Value.ToString().StartsWith("0."))
                {
                    dGridView.Rows[j].Cells[0].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    dGridView.Rows[j].ReadOnly = true;
                    dGridView.Rows[j].DefaultCellStyle.BackColor = Color.White;
                }
                else
                {
                    // Column 13 holds the numeric question type that the range checks and fixed
                    // codes below test; a value that does not parse throws and ends the whole
                    // method.
                    int type = int.Parse(dGridView.Rows[j].Cells[13].Value.ToString());
                    // Row j and subTitLst[j] line up only while the grid is bound to subTitLst by
                    // BindData and its row order is unchanged.
                    SubTitInfo subtitInfo = StaticPara.subTitLst[j];
                    // The parse only tests that the score is numeric; if it throws, the cell is
                    // kept as it was and the error is logged as Pass, not Error.
                    if (dGridView.Rows[j].Cells[3].Value != null)
                    {
                        try
                        {
                            float.Parse(dGridView.Rows[j].Cells[3].Value.ToString());
                            c1 = new DataGridViewNumericUpDownCell();
                            // decimal(5,0,0,false,1) is 5 scaled by 10^-1, so the spinner moves by
                            // 0.5; with Minimum 0.5 and Maximum decimal(995,…,1) = 99.5, a score
                            // can be set from 0.5 to 99.5 with one decimal place.
                            c1.Increment = new decimal(5, 0, 0, false, 1);

                            c1.DecimalPlaces = 1;
                            c1.Maximum = new decimal(995, 0, 0, false, 1);

                            c1.Minimum = new decimal(5, 0, 0, false, 1);
                            dGridView.Rows[j].Cells[3] = c1;

                            dGridView.Rows[j].Cells[3].Style.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
                            dGridView.Rows[j].Cells[3].Style.BackColor = Color.White;
                        }
                        catch (Exception ex)
                        {
                            ThisAddIn.log.WirteLog(MessageType.Pass, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else
                    {
                        // A row with no score gets a plain text cell in place of a spinner.
                        dGridView.Rows[j].Cells[3] = new DataGridViewTextBoxCell();
                    }
                    // A step spinner appears only when the step has a value, the type is not
                    // between 2000 and 4000, and the row is not a 4000–6000 type whose blankstyle
                    // starts with 1; the spinner has the same 0.5 increment and minimum as the
                    // score cell but no Maximum is set here.
                    if ((dGridView.Rows[j].Cells[4].Value != null) && dGridView.Rows[j].Cells[4].Value !="" && !BaseModule.s_Between(type, 2000, 4000) && !(subtitInfo.blankstyle != null && subtitInfo.blankstyle[0] == 1 && BaseModule.s_Between(type, 4000, 6000)))
                    {
                        try
                        {
                            float f = float.Parse(dGridView.Rows[j].Cells[4].Value.ToString());
                            c2 = new DataGridViewNumericUpDownCell();
                            c2.Increment = new decimal(5, 0, 0, false, 1);
                            c2.Minimum = new decimal(5, 0, 0, false, 1);
                            c2.DecimalPlaces = 1;
                            dGridView.Rows[j].Cells[4] = c2;
                            dGridView.Rows[j].Cells[4].Style.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
                            dGridView.Rows[j].Cells[4].Style.BackColor = Color.White;
                            dGridView.Rows[j].Cells[4].ReadOnly = false;
                        }
                        catch (Exception ex)
                        {
                            ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else
                    {
                        // When no step spinner applies, the step cell becomes a locked text cell,
                        // so a row that earlier held a spinner loses it on the next format pass.
                        dGridView.Rows[j].Cells[4] = new DataGridViewTextBoxCell();
                        dGridView.Rows[j].Cells[4].ReadOnly = true;
                    }
                    // Any row with an answer sets ckbCell, which later shows the answer column for
                    // the whole grid; type 3701 shows its answer but keeps it locked.
                    if ((dGridView.Rows[j].Cells[5].Value != null) )     // 有答案
                    {
                        ckbCell = true;
                        if (type != 3701)
                        {
                            dGridView.Rows[j].Cells[5].ReadOnly = false;
                        }
                        else
                        {
                            dGridView.Rows[j].Cells[5].ReadOnly = true;
                        }
                    }
                    else
                    {
                        dGridView.Rows[j].Cells[5].ReadOnly = true;
                    }
                    dGridView.Rows[j].DefaultCellStyle.BackColor = Color.White;
                }
            }
            // With the answer column visible, score, step and series columns each give up 10
            // pixels; without it they take the widths BindData set (65+10, 60+10, 60+10).
            if (ckbCell)
            {
                dGridView.Columns[5].Visible = true;
                dGridView.Columns[2].Width = 65;
                dGridView.Columns[3].Width = 60;
                dGridView.Columns[4].Width = 60;
            }
            else
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "无答案", MethodBase.GetCurrentMethod().Name);
                dGridView.Columns[5].Visible = false;
                dGridView.Columns[2].Width = 75;
                dGridView.Columns[3].Width = 70;
                dGridView.Columns[4].Width = 70;
            }
            // Special tests 2 and 4 hide step and knowledge-point columns and lock column 17,
            // which BindData labels "字数".
            if (StaticPara.SpecialTest == 2 || StaticPara.SpecialTest ==4)
            {
                dGridView.Columns[4].Visible = false;
                dGridView.Columns[6].Visible = false;
                dGridView.Columns[17].ReadOnly = true;      
            }
        }

        /// <summary>
        /// 绑定小题数据
        /// </summary> 
        public void BindData()
        {
            int mg = 0;

            // Columns are produced from the SubTitInfo list, so every index below depends on that
            // type's property order.
            dGridView.DataSource = StaticPara.subTitLst;

            dGridView.Columns[0].HeaderText = "大题";
            dGridView.Columns[0].ReadOnly = true;
            dGridView.Columns[1].Visible = false;
            // Only columns 0 and 2–6 stay visible; column 1 holds the series key and is read but
            // not shown.
            for (int i = 7; i < dGridView.Columns.Count; i++)
            {
                dGridView.Columns[i].Visible = false;
            }

            // The answer column starts hidden; UpdateFormat shows it once any row has an answer.
            dGridView.Columns[5].Visible = false;
            // mg widens series, score and step by 10 each for the layout without the answer
            // column.
            mg = 10;
            dGridView.Columns[2].HeaderText = "小题";
            dGridView.Columns[2].Width = 65 + mg;
            dGridView.Columns[2].ReadOnly = true;
            dGridView.Columns[3].HeaderText = "分数";
            dGridView.Columns[3].Width = 60 + mg;
            dGridView.Columns[4].HeaderText = "步进";
            dGridView.Columns[4].Width = 60 + mg;
            dGridView.Columns[5].HeaderText = "答案";
            dGridView.Columns[5].Width = 60;
            dGridView.Columns[6].HeaderText = "知识点";

            //设置列风格
            dGridView.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
           
            //取消自动调整宽度方式
            dGridView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;    
            dGridView.Columns[0].Width = 80;
            
            dGridView.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dGridView.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dGridView.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dGridView.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dGridView.Columns[5].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            
            dGridView.Columns[6].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            
            //设置知识点，自适应宽度方式
            dGridView.Columns[6].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            
            // For special tests the answer column fills the freed width, and column 17 is given a
            // header and width but left hidden.
            if (StaticPara.SpecialTest == 2 || StaticPara.SpecialTest == 4)
            {
                dGridView.Columns[4].Visible = false;
                dGridView.Columns[6].Visible = false;
                dGridView.Columns[5].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dGridView.Columns[17].HeaderText = "字数";
                dGridView.Columns[17].Width = 60;
                dGridView.Columns[17].Visible = false;
                dGridView.Columns[17].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            } 
            dGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            dGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// 重新统计大题和小题的总分数和总分
        /// </summary>
        ///<remarks>更新总分值，调用过程有多处，可多处调用，刷新类方法没有共同调用</remarks>
        public void UpdateNumSco()
        {
            float subTot = 0;
            int tit1Num = 0;
            float totSco = 0;
            // With no big questions there is nothing to total, so the label and fullMark are left
            // as they were.
            if (StaticPara.TitInfoDict.Count == 0)
            {
                return;
            }
            // 重新统计每道大题 中 小题的总分 与个数
            for (int i = 1; i <= StaticPara.TitInfoDict.Count; i++)
            {
                // Totals are rebuilt from zero each call, which expects TitInfoDict keys to run
                // from 1 to Count with no gaps.
                StaticPara.TitInfoDict[i].totscores  = 0;
                StaticPara.TitInfoDict[i].tit2nums = 0;
            }

            foreach (SubTitInfo subInit in StaticPara.subTitLst)
            {
                if (subInit.tit1tit2seri.StartsWith("0."))
                {
                    continue;
                }
                // The big-question number is the part of tit1tit2seri before the first dot, e.g.
                // "3.2" adds to entry 3.
                tit1Num = int.Parse(subInit.tit1tit2seri.Split(new char[] { '.' })[0]);
                //更新小题数
                if (subInit.tit2seri.Split(new char[] { '.' }).Count() == 1 || subInit.tit2seri.EndsWith(".1") || subInit.type == 7001)
                {
                    // A sub-question counts once: a tit2seri with no dot, the first part ending in
                    // ".1", or type 7001. For "2", "3.1", "3.2" the count goes up by 2.
                    StaticPara.TitInfoDict[tit1Num].tit2nums += 1;      // 指定大题的小题数+1
                }

                // For 4000–6000 types with a mutilscostp list, the first value of each array is
                // added in place of score; e.g. arrays starting 2 and 3 add 5.
                if (BaseModule.s_Between(subInit.type, 4000, 6000))     // 解答题
                {
                    if (subInit.mutilscostp == null)
                    {
                        //更新大题总分
                        subTot += float.Parse(subInit.score);
                        StaticPara.TitInfoDict[tit1Num].totscores += float.Parse(subInit.score);
                    }
                    else
                    {
                        foreach (float[] t in subInit.mutilscostp)
                        {
                            subTot += t[0];
                            StaticPara.TitInfoDict[tit1Num].totscores += t[0];
                        }
                    }
                }
                else            // 选择题
                {
                    StaticPara.TitInfoDict[tit1Num].totscores += float.Parse(subInit.score);    // 大题总分
                    subTot += float.Parse(subInit.score);
                }

                // tit2score is overwritten on each pass, so it ends as the score of the last
                // sub-question read for that big question.
                StaticPara.TitInfoDict[tit1Num].tit2score = float.Parse(subInit.score);         // 小题分数
            }
            // The grand total goes to the main panel label and to StaticPara.fullMark before the
            // grid rows are refreshed.
            RibbonX.uc_Main.lb_totsco.Text = @"总分：" + subTot + @" 分";
            StaticPara.fullMark = subTot;

            // The second pass writes the totals into header rows; an exception in any row is
            // passed to BaseModule.RestoreEnv and the loop goes on with the next row.
            for (int i = 0; i < dGridView.Rows.Count; i++)
            {
                try
                {
                    if (dGridView.Rows[i].Cells[1].Value.ToString().StartsWith("0."))
                    {
                        // 更新表格个数、总分
                        tit1Num = int.Parse(dGridView.Rows[i].Cells[1].Value.ToString().Split(new char[] { '.' })[1]);
                        // The header row's series "0.N" gives N after the dot, e.g. "0.3" reads
                        // entry 3 from TitInfoDict.
                        dGridView.Rows[i].Cells[2].Value = "共:" + StaticPara.TitInfoDict[tit1Num].tit2nums + "小题";
                        dGridView.Rows[i].Cells[3].Value =  "共:" + StaticPara.TitInfoDict[tit1Num].totscores + "分";
                        // 更新分数、个数 单元
                        if (RibbonX.uc_Main.btn_nxt.Text != "确认修改")
                        {
                            // Unless the next button reads "确认修改", the title area is updated:
                            // LockTit1Name when grades are hidden, otherwise UpdateWordNumSco with
                            // the new total.
                            if (!StaticPara.IsTitGradeVisible)
                            {
                                RibbonX.uc_Main.base_RefershTitInfo.LockTit1Name(StaticPara.TitInfoDict[tit1Num].tit1seri);
                            }
                            else
                            {
                                RibbonX.uc_Main.base_RefershTitInfo.UpdateWordNumSco(StaticPara.TitInfoDict[tit1Num].tit1seri, StaticPara.TitInfoDict[tit1Num].totscores);
                            }
                        }
                        if (dGridView.Rows[i + 1].Cells[3].Value == null)
                        {
                            continue;
                        }
                        var sco = dGridView.Rows[i + 1].Cells[3].Value.ToString();
                        var f = float.Parse(sco);
                    }
                    else
                    {
                        // Integer division by 100 picks types 1100–1199 (1101/100 = 11); such a
                        // row with "|" in its answer gets a locked answer cell.
                        if (int.Parse(dGridView.Rows[i].Cells[13].Value.ToString())/100 ==11 && dGridView.Rows[i].Cells[5].Value.ToString().Contains("|"))
                        {
                            dGridView.Rows[i].Cells[5].ReadOnly = true;
                        }

                    }
                }
                catch (Exception e)
                {
                    BaseModule.RestoreEnv("分数更新出错：" + e.ToString(), 1);
                    subTot = 0;
                }
            }
            // Update and Refresh repaint at once so the new totals show before control returns.
            this.Update();
            this.Refresh();
        }

        /// <summary>
        /// 绑定数据，格式化，刷新总分
        /// </summary>
        /// <remarks> 原子化方法</remarks>
        public void BindUpdate()
        {
            // The order matters: UpdateFormat needs the columns BindData creates, and UpdateNumSco
            // writes into header cells after formatting.
            BindData();
            UpdateFormat();
            UpdateNumSco();
        }

        /// <summary>
        /// 检查题库选择题是否都已选定
        /// </summary>
        /// <returns>提示信息</returns>
        public string IsNullAnswer()
        {
            string result = "";
            string ckbStr = "";

            for (int i = 0; i < dGridView.Rows.Count; i++)
            {
                if (dGridView.Rows[i].Cells[1].Value.ToString().StartsWith("0."))
                {
                    continue;
                }

                int dy = int.Parse(dGridView.Rows[i].Cells[13].Value.ToString());       // 判断题型

                // Only these five type codes are checked; an answer containing "*" means it still
                // has to be chosen.
                if (dy == 1111 || dy == 1101 || dy == 4101 || dy == 4111 || dy == 7001)
                {

                    ckbStr = dGridView.Rows[i].Cells[5].Value.ToString();
                    if (ckbStr.Contains("*"))
                    {
                        // Each series value is added followed by "、 ", e.g. "1.2、 1.5、 ".
                        result = result + dGridView.Rows[i].Cells[1].Value.ToString() + "、 ";
                    }
                }
            }
            if (result != "")
            {
                // TrimEnd(' ') and then TrimEnd('、') remove the trailing separator, giving
                // "…\r\r1.2、 1.5"; an empty return means every checked answer is set.
                result = "请设置下列小题的答案：\r\r" + result.TrimEnd(' ').TrimEnd('、');
            }
            return result;
        }

        /// <summary>
        /// 锁定最后一个小题之前的小题
        /// </summary>
        /// <param name="subTit">小题题序</param>
        /// <returns>操作成功返回真，失败返回假</returns>
        public bool LockPrePaper(string subTit)
        {
            try
            {
                ThisAddIn.log.WirteLog(MessageType.Info, "最后一小题：" + subTit, MethodBase.GetCurrentMethod().Name);
                dGridView.Enabled = true;
                dGridView.ReadOnly = false;

                int lockTit1Seri1;
                string lockTit2Seri1;
                // subTit is split into a big-question number and a remainder; the remainder's
                // parts before and after its dot become the second and third sort keys.
                BaseModule.SplitTitseri(subTit, out lockTit1Seri1, out lockTit2Seri1);
                int lockTit1 = lockTit1Seri1;
                // An empty remainder gives 0 for both lower keys, because "".Split('.') has one
                // element.
                int lockTit2 = lockTit2Seri1 == "" ? 0 : int.Parse(lockTit2Seri1.Split('.')[0]);
                int lockTit3 = lockTit2Seri1.Split('.').Count() == 1 ? 0 : int.Parse(lockTit2Seri1.Split('.')[1]);
                for (int irow = 0; irow < dGridView.Rows.Count; irow++)
                {
                    if (dGridView.Rows[irow].Cells[1].Value.ToString().StartsWith("0."))
                    {
                        continue;
                    }

                    int currTit1Seri1;
                    string currTit2Seri1;
                    BaseModule.SplitTitseri(dGridView.Rows[irow].Cells[1].Value.ToString(), out currTit1Seri1, out currTit2Seri1);
                    // The row's keys are found the same way; currTit1 and currTit2 hold the row's
                    // second and third keys, compared with lockTit2 and lockTit3.
                    int currTit1 = currTit2Seri1 == "" ? 0 : int.Parse(currTit2Seri1.Split('.')[0]);
                    int currTit2 = currTit2Seri1.Split('.').Count() == 1 ? 0 : int.Parse(currTit2Seri1.Split('.')[1]);
                    // Locks score and step for every question up to and including the given one.
                    if (lockTit1 > currTit1Seri1 || lockTit1 == currTit1Seri1 && (lockTit2 > currTit1 || lockTit2 == currTit1 && lockTit3 >= currTit2))
                    {
                        // Keys compare in order: with a lock key of (2,3,1), rows (1,9,9) and
                        // (2,3,0) are locked, (2,4,0) stays editable. Other cells keep their
                        // read-only state.
                        dGridView.Rows[irow].Cells[3].ReadOnly = true;
                        dGridView.Rows[irow].Cells[4].ReadOnly = true;
                    }
                    
                }
                // Screen updating on BaseModule.wdapp is turned back on only when the loop ends
                // without an exception.
                BaseModule.wdapp.ScreenUpdating = true;
                return true;
            }
            catch (Exception e)
            {
                // Any failure is logged and returned as false, leaving the rows locked so far as
                // they are.
                ThisAddIn.log.WirteLog(MessageType.Error,e.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }
    }
}
