/*
 * Edits the sub-question layout of one big question in a grid and turns the grid back into
 * sub-question records. Row 0 holds sub-question serials and column 0 only carries row labels;
 * rows 1 to 4 hold, depending on the type code in mTitSty, blank or option counts, score, score
 * step, second-level counts or essay size, and a yes/no flag. InitTit2DataTab lays out the rows
 * and calls ChangeTitDataTab, which either fills default values (mStyle 0) or rebuilds the columns
 * from existing records held in mOldSubDic (mStyle 1). Cell events clamp every written value and,
 * in mStyle 1, keep mOldSubDic in step with the serial and count rows. OutputTit2Data then reads
 * the columns, builds records through SetSubTitInfo, which reuses matching entries of mOldSubDic,
 * and passes the list with the summed score to RefreshDic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using System.Reflection;

namespace BuildPaper_PA1
{
// 小题数据表

    public class Tit2DataTab : DataGridView
    {
        /// <summary>
        /// Mode flag: ChangeTitDataTab sets 0 when it fills default values and 1 when it rebuilds
        /// columns from existing records. CellEndEdit keeps mOldSubDic in sync only in mode 1, and
        /// SetSubTitInfo copies whole old records only in mode 1.
        /// </summary>
        public int mStyle = 0;  //表示修改过
        /// <summary>
        /// Type code of the big question; the layout, clamping and output branches all test its
        /// range. OutputTit2Data overwrites it with in_titInfo.tit1type.
        /// </summary>
        private int mTitSty = 0;
        /// <summary>
        /// Number of the big question; mOldSubDic keys and tit1tit2seri values are built as this
        /// number, a dot and the sub serial, e.g. 5 and serial 2.1 give "5.2.1".
        /// </summary>
        private int mTit1Num = 0;
        /// <summary>
        /// ChangeScoresStyle sets 1 for whole-point simple scoring, 0.5 for half-point simple
        /// scoring and 0 for normal scoring; when it is nonzero, ChangeTitDataTab writes it as the
        /// default step and sets the flag row to yes.
        /// </summary>
        private float scounit = 0f;     // 针对小分值的特殊处理（一个单位分）
        /// <summary>
        /// Working set of sub-question records keyed by tit1tit2seri. ChangeTitDataTab loads it
        /// once, ChangeSubSum, AddSubDic and CellEndEdit add and drop entries, SortSubList reorders
        /// it, and SetSubTitInfo reads it to carry old data into the output records.
        /// </summary>
        private Dictionary<string, SubTitInfo> mOldSubDic = new Dictionary<string, SubTitInfo>();
        // 绑定列表
        private BindingList<SubTitInfo> subTitLst = new BindingList<SubTitInfo>();
        /// <summary>
        /// Editing control of the cell being edited, stored by EditingControlShowing so that
        /// Cells_KeyPress can read its text, selection and caret position.
        /// </summary>
        private DataGridViewTextBoxEditingControl dgvTxt = null;
        //
        public Tit2DataTab(int ctl = 0)
        {
            // ctl 0 takes StaticPara.subTitLst; any other value builds a list from the values of
            // StaticMedian.SubTitInfoDict. This class only reads the list: ChangeTitDataTab counts
            // second-level entries in it and OutputTit2Data looks up the big-question entry.
            if (ctl == 0)
                subTitLst = StaticPara.subTitLst;
            else
                subTitLst = new BindingList<SubTitInfo>(StaticMedian.SubTitInfoDict.Values.ToList());
            //
            this.AllowUserToAddRows = false;
            // Rows and columns come only from InitTit2DataTab and ChangeTitDataTab, so the user
            // cannot add or delete them.
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeColumns = false;
            this.AllowUserToResizeRows = true;
            this.BackgroundColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // With both header bands hidden, row 0 serves as the serial header and column 0 as the
            // label column.
            this.ColumnHeadersVisible = false;
            this.RowHeadersVisible = false;

            ThisAddIn.log.WirteLog(MessageType.Pass, "绑定", MethodBase.GetCurrentMethod().Name);
            // CellEndEdit renumbers serials and syncs mOldSubDic, CellValueChanged clamps every
            // value written (by the user or by code), EditingControlShowing attaches the key
            // filter, and CellDoubleClick toggles the half-point settings.
            CellEndEdit+=new DataGridViewCellEventHandler(Tit2DataTab_CellEndEdit);
            CellValueChanged += new DataGridViewCellEventHandler(Tit2DataTab_CellValueChanged);
            EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(Tit2DataTab_EditingControlShowing);
            CellDoubleClick += new DataGridViewCellEventHandler(Tit2DataTab_CellDoubleClick);
        } 

        /// <summary>
        /// Five rows are built only when the type is strictly between 4000 and 6000, otherwise two.
        /// There is one column per sub-question plus the label column; labels and read-only states
        /// follow the type and RibbonX.ppmode. The closing call to ChangeTitDataTab passes tit2pro
        /// 1, so default values are filled and mStyle becomes 0. Any exception is shown in a
        /// message box.
        /// </summary>
        public void InitTit2DataTab(int tit1num, int titSty, int tit2num)
        {
            try
            {
                mTit1Num = tit1num;
                mTitSty = titSty;
                int rowCount=2;
                if (mTitSty > 4000 && mTitSty < 6000) rowCount=5;
                //
                DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                // Column 0 is the label column, so tit2num sub-questions need tit2num + 1 columns.
                ColumnCount = tit2num + 1; //
                RowCount = rowCount;
                Rows[0].Cells[0].Value = "小题序号";
                //
                Rows[0].DefaultCellStyle.BackColor = System.Drawing.Color.LightGoldenrodYellow;
                Columns[0].Width = 100;
                Rows[0].ReadOnly = false;
                // Column 0 stays read-only so the labels survive; CellValueChanged tests the row 1
                // label to find blank and option counts.
                Columns[0].ReadOnly = true;
                // In ppmode 0 and 1 serials cannot be typed; in ppmode 2 ChangeTitDataTab numbers
                // them 1 to n.
                if (RibbonX.ppmode == 1 || RibbonX.ppmode == 0) Rows[0].ReadOnly = true;
                //
                if (BaseModule.s_Between(mTitSty, 1000, 2000))
                {
                    // Row 1 holds the blank count; it is locked only in ppmode 0.
                    Rows[1].Cells[0].Value = "空格数";
                    if (RibbonX.ppmode == 0) Rows[1].ReadOnly = true;
                }
                else if (BaseModule.s_Between(mTitSty, 3000, 4000))
                {
                    // Row 1 holds the option count, locked in ppmode 0 and editable otherwise.
                    Rows[1].Cells[0].Value = "选项数";
                    Rows[1].ReadOnly = RibbonX.ppmode == 0;
                }
                else if (BaseModule.s_Between(mTitSty, 4000, 6000) || RibbonX.ppmode == 1 && mTitSty == 8001)
                {
                    // The empty catch lets layout continue when a row index is out of range, as in
                    // the two-row grid built for type 8001 in ppmode 1.
                    try
                    {
                        Rows[4].Cells[0].Value = "是否十位个位分开";
                        Rows[1].Cells[0].Value = "每题分值";
                        Rows[2].Cells[0].Value = "分值步进";
                        Rows[3].Cells[0].Value = "二级小题数";
                        // In online marking style the flag row is hidden, but it is still locked
                        // and its values are still written and read.
                        if (StaticPara.MarkingStyle == "Online") Rows[4].Visible = false;
                        Rows[4].ReadOnly = true;
                        // Types 5501 and 5502 relabel row 3 as essay word count (5501) or line
                        // count (5502) and leave it editable; for other types row 3 is locked
                        // below ppmode 2.
                        if (mTitSty == 5502 || mTitSty == 5501)
                        {
                            Rows[3].Cells[0].Value = mTitSty == 5502 ? "作文行数" : "作文字数";
                        }
                        else if (RibbonX.ppmode < 2)
                        {
                            Rows[3].ReadOnly = true;
                        }
                    }
                    catch { }
                }
                else if (mTitSty == 8001)
                {
                    // For type 8001 outside ppmode 1, row 1 holds the second-level count.
                    Rows[1].Cells[0].Value = "二级小题数";
                }
                //
                if (BaseModule.s_Between(mTitSty, 4000, 6000) || BaseModule.s_Between(mTitSty, 1000, 2000) || mTitSty==8001 || BaseModule.s_Between(mTitSty, 3000, 4000))
                {
                    // Row 1 is shown only for the types labelled above; for other types the
                    // two-row grid shows just the serial row.
                    Rows[1].Visible = true;
                }
                else Rows[1].Visible = false;
                //
                ChangeTitDataTab(RibbonX.ppmode == 1 ? ColumnCount - 1 : 1, 1f, 100);
            }
            catch (Exception ers)
            {
                MessageBox.Show("题型设置错误：\n" + ers.ToString());
            }
        } // end of function

        // 生成小题，默认为1行
        public void ChangeTitDataTab(int tit2num, float tit2pro = 0f, int numWords = 100)
        {
            try
            {
                // Does nothing when the grid has not been laid out yet.
                if (RowCount == 0) { return; }
                ///////////////////
                if (tit2pro != 0)
                {
                    // A nonzero tit2pro fills default values with tit2pro as each item's score;
                    // the serial row is made taller when more than 7 sub-questions are requested.
                    if (tit2num > 7)
                        Rows[0].Height = 30;
                    else
                        Rows[0].Height = 25;
                    mStyle = 0;
                    // Outside ppmode 2 the requested count is ignored and the current column count
                    // kept, so only ppmode 2 resizes here; with 6 columns (5 sub-questions) and
                    // tit2num 8 the grid stays at 5.
                    tit2num = RibbonX.ppmode != 2 ? ColumnCount - 1 : tit2num;
                    ColumnCount = tit2num + 1;
                    //
                    for (int i = 1; i <= tit2num; i++)
                    {
                        this.Columns[i].Width = 30;
                        // Only ppmode 2 writes serials here, numbering columns 1, 2, 3 and so on.
                        if (RibbonX.ppmode == 2) this.Rows[0].Cells[i].Value = i;
                        //
                        if (BaseModule.s_Between(mTitSty, 1000, 2000) || mTitSty == 8001)
                        {
                            this.Rows[1].Cells[i].Value = 1;
                        }
                        else if (BaseModule.s_Between(mTitSty, 3000, 4000))
                        {
                            // numWords above 14 gives 4 options, so the call from InitTit2DataTab
                            // with 100 yields 4; values up to 14 are used as given.
                            this.Rows[1].Cells[i].Value = numWords > 14 ? 4 : numWords;
                        }
                        else if (BaseModule.s_Between(mTitSty, 4000, 6000))
                        {
                            this.Rows[1].Cells[i].Value = tit2pro;
                            this.Rows[2].Cells[i].Value = 1;
                            this.Rows[1].ReadOnly = false;
                            this.Rows[2].ReadOnly = false;
                            if (RibbonX.ppmode == 2)
                                this.Rows[3].Cells[i].Value = 1;
                            else
                            {
                                // Counts entries of the bound list under this column's serial: for
                                // big question 3 and serial 2, "3.2", "3.2.1" and "3.2.2" match,
                                // but "3.20" does not because of the trailing dot in the prefix.
                                int tmpcount = 0;
                                foreach (SubTitInfo st in subTitLst)
                                {
                                    if (st.tit1tit2seri.StartsWith(mTit1Num + "." + this.Rows[0].Cells[i].Value + ".") || st.tit1tit2seri == mTit1Num + "." + this.Rows[0].Cells[i].Value)
                                    {
                                        tmpcount++;
                                    }
                                }
                                this.Rows[3].Cells[i].Value = tmpcount;

                            }
                            this[i, 4].Value = "否";
                            // With simple scoring active, the step becomes scounit, or "0.5" when
                            // tit2pro prints with a decimal point such as 2.5, and the flag row
                            // becomes yes. Each of these writes runs through CellValueChanged.
                            if (RowCount == 5 && scounit != 0)
                            {
                                this[i, 2].Value = scounit;
                                if (tit2pro.ToString().IndexOf('.') != -1) this[i, 2].Value = "0.5";
                                this[i, 4].Value = "是";                                    //客观题
                            }
                            if (mTitSty == 5502 || mTitSty == 5501) // 作文行数单独列出
                            {
                                // Essay types replace the counted value with numWords and show row
                                // 3.
                                this.Rows[3].Cells[i].Value = numWords;
                                this.Rows[3].Visible = true;
                            }
                        }
                    }
                }
                else if (tit2pro == 0f)
                {
                    // tit2pro 0 rebuilds the columns from existing records and switches to mode 1.
                    mStyle = 1;
                    // The first call loads the records from FindSubTitList; later calls keep the
                    // working set and let ChangeSubSum resize it. ChangeSubSum has to run before
                    // the column count changes below, because it reads the old count and the
                    // serials of the columns being removed.
                    if (mOldSubDic == null || mOldSubDic.Count() == 0)
                        mOldSubDic = RibbonX.uc_Main.base_RefershTitInfo.FindSubTitList(mTit1Num, false);
                    else   // 存在旧题目信息时增减小题
                    {
                        ChangeSubSum(tit2num);
                    }

                    ColumnCount = tit2num + 1; // 列数为 (小题数+1)
                    int colCunt = 1;    //  小题指针
                    // Counts second-level records per top-level serial, e.g. "2" maps to 2 when
                    // 2.1 and 2.2 exist.
                    Dictionary<string, int> dic = new Dictionary<string, int>();
                    foreach (SubTitInfo sub in mOldSubDic.Values)
                    {
                        int oriser = 0;
                        // A serial "x.1" opens the count for x and falls through to write a column
                        // for x; any other "x.k" only raises that count and writes no column.
                        // Records 1, 2.1, 2.2 and 3 give columns 1, 2 and 3 with a count of 2 for
                        // "2". An "x.k" seen before its "x.1", or a second "x.1", throws and is
                        // logged by the outer catch.
                        if (sub.tit2seri.IndexOf(".") > 0)
                        {
                            if (sub.tit2seri.Split('.')[1] == "1")
                            {
                                oriser = int.Parse(sub.tit2seri.Split('.')[0]);
                                dic.Add(oriser + "", 1);
                            }
                            else
                            {
                                dic[sub.tit2seri.Split('.')[0]]++;
                                continue;
                            }
                        }
                        else
                        {
                            oriser = int.Parse(sub.tit2seri);
                        }
                        // 写表格（子题信息）
                        if (BaseModule.s_Between(mTitSty, 1000, 2000) || mTitSty == 8001)
                        {
                            this.Rows[1].Cells[colCunt].Value = 1;
                            this.Columns[colCunt].Width = 30;
                            this.Rows[0].Cells[colCunt].Value = oriser;
                            // Under type 8001, a sub-question whose own type is in 5500–6000 gets
                            // a locked count cell.
                            if (mTitSty == 8001 && BaseModule.s_Between(sub.type, 5500, 6000)) this.Rows[1].Cells[colCunt].ReadOnly = true;
                        }
                        else if (BaseModule.s_Between(mTitSty, 3000, 4000))
                        {
                            this.Rows[1].Cells[colCunt].Value = sub.selcount;
                            this.Columns[colCunt].Width = 30;
                            this.Rows[0].Cells[colCunt].Value = oriser;
                        }
                        else if (BaseModule.s_Between(mTitSty, 4000, 6000))
                        {
                            this.Rows[1].Cells[colCunt].Value = sub.score;
                            // An empty step falls back to the score, so a 3-point item without a
                            // step shows step 3.
                            this.Rows[2].Cells[colCunt].Value = string.IsNullOrEmpty(sub.step) ? sub.score : sub.step;
                            if (RibbonX.ppmode == 2) this.Rows[3].Cells[colCunt].Value = 1;
                            // A missing blankstyle is read as {0, 0}: flag no and step left
                            // editable. A first value of 1 sets the flag to yes, locks the step
                            // and shows 0.5 when the second value is 1, otherwise 1.0.
                            int[] style = (sub.blankstyle != null && sub.blankstyle.Count() > 0) ? sub.blankstyle : new int[2];      // 空格信息
                            this.Rows[4].Cells[colCunt].Value = style[0]==1?"是":"否";
                            //
                            if (mTitSty == 5501 || mTitSty == 5502)
                            {
                                this.Rows[3].Cells[colCunt].Value = sub.selcount;       /* 只针对字数/频次有效 */
                                this.Rows[3].Visible = true;
                            }
                            if (style[0] == 1)
                            {
                                this.Rows[2].Cells[colCunt].ReadOnly = true;
                                this.Rows[2].Cells[colCunt].Value = style[1] == 1 ? 0.5 : 1.0;
                            }
                            this.Columns[colCunt].Width = 30;
                            this.Rows[0].Cells[colCunt].Value = oriser;
                        }
                        else
                        {
                            // Other types write tit2seri unchanged as the column header instead of
                            // the parsed top-level number.
                            this.Columns[colCunt].Width = 30;
                            this.Rows[0].Cells[colCunt].Value = sub.tit2seri;
                        }

                        //
                        colCunt++;
                    }
                    // After all columns exist, each column's second-level count from dic is
                    // written to row 3 for the 4000–5500 range, or to row 1 for 1000–2000 and
                    // 8001; serials missing from dic get 1. In the example above, column 2 gets 2.
                    if (BaseModule.s_Between(mTitSty, 1000, 2000) || BaseModule.s_Between(mTitSty, 4000, 5500) || mTitSty == 8001)  // 二级小题，调整相应的频次
                        for (int i = 1; i < ColumnCount; i++)
                        {
                            int num = dic.ContainsKey(this.Rows[0].Cells[i].Value.ToString()) ? dic[this.Rows[0].Cells[i].Value.ToString()] : 1;
                            if (BaseModule.s_Between(mTitSty, 4000, 5500))
                            {
                                this.Rows[3].Cells[i].Value = num;
                            }
                            else
                            {
                                this.Rows[1].Cells[i].Value = num;
                            }
                        }
                }
                //////////////////////
            }
            catch (Exception err)
            {
                // Errors are only logged, so the grid may be left partly filled.
                ThisAddIn.log.WirteLog(MessageType.Error, err.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        
        /// <summary>
        /// 保存修改后的小题，不能产生新值，否则会出现原题型遗留数据丢失问题。
        /// </summary>
        /// <param name="tit2num"></param>
        private void ChangeSubSum(int tit2num)
        {
            // Current number of sub-questions, read before any resize: column count minus the
            // label column.
            int newColumnCount = ColumnCount - 1;      // 新小题数
            if (tit2num < newColumnCount)
            {
                // 删除
                List<string> l=new List<string>();
                // Collects the serials of the trailing columns to drop, e.g. with 5 columns of
                // sub-questions and tit2num 3, the serials in columns 5 and 4.
                for(int i=newColumnCount;i>tit2num;i--)
                {
                    l.Add(this[i, 0].Value.ToString());
                }
                //
                for (int j = 0; j < mOldSubDic.Count(); j++)
                {
                    // Type 7001 records match on the full tit2seri, others on the part before the
                    // first dot, so dropping serial 4 also drops 4.1 and 4.2. j steps back after
                    // each removal because ElementAt positions shift down.
                    string str = mOldSubDic.ElementAt(j).Value.type == 7001 ? mOldSubDic.ElementAt(j).Value.tit2seri : mOldSubDic.ElementAt(j).Value.tit2seri.Split('.')[0];
                    if (l.IndexOf(str) != -1)
                    {
                        mOldSubDic.Remove(mOldSubDic.ElementAt(j).Key);
                        j--;
                    }
                }
                
            }
            else if (tit2num > newColumnCount)     // 加小题的数据要从copy中获取
            {
                // Numbering continues from the last column's top-level serial: a last serial of
                // "6" or "6.2" adds serials 7, 8 and so on. An unchanged count adds and removes
                // nothing.
                int oriser = int.Parse(this[ColumnCount - 1, 0].Value.ToString().Split('.')[0]);
                for (int i = newColumnCount; i < tit2num; i++)     //   
                {
                    oriser++;
                    AddSubDic(oriser + "");
                }
                SortSubList();          // 对复制后的题目列表进行排序
            }
            //
        }

        /// <summary>
        /// Bubble-sorts a copy of the records and then rebuilds mOldSubDic from it keyed by
        /// tit1tit2seri; a duplicate key there would throw.
        /// </summary>
        private void SortSubList()
        {
            // 排序
            List<SubTitInfo> subTitLst = mOldSubDic.Values.ToList();
            for (int i = subTitLst.Count() - 1; i >= 0; i--)
            {
                for (int j = 0; j < i; j++)
                {
                    SubTitInfo tmpsub = new SubTitInfo();
                    // Both tit2seri values are parsed as float for every type, so "2.1" works but
                    // a three-level serial throws and aborts the sort in the caller.
                    float jsn = float.Parse(subTitLst[j].tit2seri);
                    float j1sn = float.Parse(subTitLst[j + 1].tit2seri);
                    int[] jsub = subTitLst[j].tit1tit2seri.Split('.').Select(x => int.Parse(x)).ToArray();
                    int[] j1sub = subTitLst[j + 1].tit1tit2seri.Split('.').Select(x => int.Parse(x)).ToArray();
                    // Type 7001 orders by tit2seri as a number: a pair stays only when the earlier
                    // value is smaller; equal or larger pairs swap.
                    if (mTitSty == 7001 && jsn < j1sn) continue;
                    if (mTitSty != 7001)
                    {
                        bool is_Sw = false;
                        // Comparing level by level as numbers puts 3.2 before 3.10: in
                        // "3.2","3.10" level 1 is 2 against 10 and the pair stays, while
                        // "3.10","3.2" swaps. "3.2" before "3.2.1" stays, since the missing level
                        // counts as 0.
                        for (int k = 0; k < 4; k++)
                        {
                            // The first of the four levels that differs decides: a pair stays in
                            // place when that level is smaller in the earlier item. Missing levels
                            // count as 0; otherwise the pair swaps.
                            int jLevel = jsub.Count() > k ? jsub[k] : 0;
                            int j1Level = j1sub.Count() > k ? j1sub[k] : 0;
                            if (jLevel < j1Level)
                            {
                                is_Sw = true;
                                break;
                            }
                            if (jLevel > j1Level) break;
                        }
                        if (is_Sw) continue;
                    }
                    tmpsub = subTitLst[j];
                    subTitLst[j] = subTitLst[j + 1];
                    subTitLst[j + 1] = tmpsub;
                }
            }

            mOldSubDic = subTitLst.ToDictionary(i => i.tit1tit2seri);
        }

        /// <summary>
        /// 在复制修改列表里补充小题信息
        /// </summary>
        /// <param name="tit2seri"></param>
        private void AddSubDic(string tit2seri)
        {
            // Selects whether the StaticMedian or the StaticPara dictionaries are used for the
            // big-question lookup.
            bool is_ture = StaticMedian.is_Useing ? true : false;
            // Adds a record only when its key is new and the big question exists in the chosen
            // dictionary; otherwise the call has no effect, so repeating it for the same serial
            // changes nothing.
            if (!mOldSubDic.ContainsKey(this.mTit1Num + "." + tit2seri) && (is_ture ? StaticMedian.TitInfoDict.ContainsKey(mTit1Num) : StaticPara.TitInfoDict.ContainsKey(mTit1Num)))
            {
                SubTitInfo tmpsub = new SubTitInfo();
                // Type 8001 builds the record from the big question: its tit2score as score, step
                // "1", type code 4003 and its charnums. Other types copy the last record in
                // mOldSubDic, so the set must not be empty there. The serials are overwritten
                // afterwards in both cases.
                if(mTitSty == 8001)
                {
                    TitInfo ti =is_ture? StaticMedian.TitInfoDict[mTit1Num]: StaticPara.TitInfoDict[mTit1Num];
                    SetSubTitInfo(tmpsub, mTit1Num ,tit2seri, ti.tit2score.ToString() ,"1",4003,ti.charnums, null);
                }
                else
                    BaseModule.InitSubTitInfo(tmpsub, mOldSubDic.Last().Value, false); //复制一个子题信息
                //
                tmpsub.tit2seri = tit2seri;
                tmpsub.tit1tit2seri = mTit1Num + "." + tmpsub.tit2seri;
                mOldSubDic.Add(tmpsub.tit1tit2seri, tmpsub);
            }
        }
        /// <summary>
        /// 简易打分是赋分
        /// </summary>
        /// <param name="ctl">0-正常打分，1-简易打分</param>
        /// <param name="pre">分值——0整数，1小数</param>
        /// <param name="tag"></param>
        public void ChangeScoresStyle(int ctl, int pre,int tag)
        {
            // Expects the five-row grid. Every value written here runs through CellValueChanged,
            // so a score with a fraction can end with step "0.5" when its flag is yes.
            Rows[2].Visible = true;
            Rows[4].Visible = true;
            if (ctl == 0 && tag==0)
            {
                Rows[2].ReadOnly = false;
                Columns[0].ReadOnly = true;
                scounit = 0f;
                for (int i = 1; i < ColumnCount; i++)
                {
                    this[i, 4].Value = "否";
                }
                for (int i = 1; i < ColumnCount; i++)
                {
                    // In normal scoring an empty step takes the score text, e.g. a score of 4 with
                    // no step gives step "4".
                    this[i, 2].Value = this[i, 2].Value == null ? this[i, 1].Value.ToString() : this[i, 2].Value.ToString();
                }
                if (StaticPara.MarkingStyle == "Online") Rows[4].Visible = false;
            }
            else if (tag == 2)
            {
                // tag 2 hides the step and flag rows and sets every flag to no, leaving the steps
                // as they are.
                Rows[2].Visible = false;
                Rows[4].Visible=false;
                for (int i = 1; i < ColumnCount; i++)
                {
                    this[i, 4].Value = "否";
                }
            }
            else
            {
                Rows[2].ReadOnly = true;
                if (tag == 1) Rows[4].Visible = false;
                // The remaining cases (ctl nonzero with tag 0, or tag 1) set a fixed step. pre 0
                // gives scounit 1, with step 1.0 for whole scores and 0.5 for scores containing a
                // dot ("2" gives 1.0, "2.5" gives 0.5); pre 1 gives 0.5 everywhere. Every flag
                // becomes yes.
                scounit = pre == 0 ? 1f : 0.5f;
                for (int i = 1; i < ColumnCount; i++)
                {
                    this[i, 2].Value = pre == 0 && this[i, 1].Value.ToString().IndexOf('.')==-1 ? 1.0 : 0.5;
                    this[i, 4].Value = "是";
                }
            }
        }
        /// <summary>
        /// 代码简约实现一个树形结构显示方式。功能包括显示题型、将小题按级排序并联动、跳过空白区域不计入小题信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tit2DataTab_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            int r = e.RowIndex;     // 行坐标
            int c = e.ColumnIndex;  // 列坐标
            DataGridViewCell col = this[e.ColumnIndex, e.RowIndex];
            // Mode 0 only renumbers serials; mode 1 also keeps mOldSubDic in step with the grid.
            if (mStyle != 1)
            {
                if (e.ColumnIndex != 0 && e.RowIndex == 0)
                {
                    // Renumbers forward from the edited column so each serial is larger than the
                    // one to its left: 1,2,3,4 with column 2 set to 3 become 1,3,4,5. Columns to
                    // the left of the edit are left alone.
                    for (int j = 1; j < ColumnCount; j++)
                    {
                        float first = float.Parse(this[j, 0].Value.ToString());
                        float last = j == 1 ? 0 : float.Parse(this[j - 1, 0].Value.ToString());
                        if (j > c && last >= first)
                        {
                            this[j, 0].Value = (int)last + 1;
                        }
                    }
                }
            }
            else
            {
                if (e.ColumnIndex != 0 && e.RowIndex == 0)  //序号
                {
                    // In mode 1, a serial not above its left neighbour becomes the neighbour's
                    // integer part plus 1 (4 followed by a typed 3 gives 5) and the handler stops,
                    // so mOldSubDic is not resynced for that edit.
                    float now = float.Parse(col.Value.ToString());
                    float last = e.ColumnIndex == 1 ? 0 : float.Parse(this[e.ColumnIndex - 1, e.RowIndex].Value.ToString());
                    if (now <= last)
                    {
                        this[e.ColumnIndex, e.RowIndex].Value = (int)last + 1;
                        return;
                    }
                }
                if (e.ColumnIndex != 0 && e.RowIndex == 1 && BaseModule.s_Between(mTitSty, 3000, 4000))
                {
                    // For option types, listeners get true when every option count in row 1 equals
                    // the first column's count, and false otherwise.
                    EventCharnumsDif(IsCharnumsDiff());
                }
                // An edit to the serial, count or second-level row (outside essay types 5501 and
                // 5502) renumbers, lists the serials the grid now needs and syncs mOldSubDic to
                // that list.
                if (e.ColumnIndex != 0 && (e.RowIndex == 0 || e.RowIndex == 1 || e.RowIndex == 3) && mTitSty != 5501 && mTitSty != 5502)
                {
                    List<string> exist_sub = new List<string>();
                    for (int j = 1; j < ColumnCount; j++)
                    {
                        float first = float.Parse(this[j, 0].Value.ToString());
                        float last = j == 1 ? 0 : float.Parse(this[j - 1, 0].Value.ToString());
                        if (j > c && last >= first)
                        {
                            this[j, 0].Value = (int)last + 1;
                        }
                        // The second-level count comes from row 3 for 4000–6000, from row 1 for
                        // 1000–2000 and 8001, and is 1 otherwise. A count of 1 needs serial "x"; n
                        // needs "x.1" to "x.n". Raising column 2 from 1 to 3 makes AddSubDic
                        // create 2.1, 2.2 and 2.3, and the loop below drops the old "2".
                        int subNumber = BaseModule.s_Between(mTitSty, 4000, 6000) ? int.Parse(this[j, 3].Value.ToString()) : (BaseModule.s_Between(mTitSty, 1000, 2000) || mTitSty == 8001) ? int.Parse(this[j, 1].Value.ToString()) : 1;
                        if (subNumber == 1)
                        {
                            exist_sub.Add(this[j, 0].Value.ToString());         // 只有单一小题的情况
                            AddSubDic(this[j, 0].Value.ToString());
                        }
                        else
                        {
                            for (int k = 1; k <= subNumber; k++)
                            {
                                exist_sub.Add(this[j, 0].Value.ToString() + "." + k);   // 子小题
                                AddSubDic(this[j, 0].Value.ToString() + "." + k);
                            }
                        }
                    }
                    // Removes records whose tit2seri is no longer listed; i steps back after each
                    // removal because positions shift.
                    for (int i = 0; i < mOldSubDic.Count(); i++)
                    {
                        if (!exist_sub.Contains(mOldSubDic.ElementAt(i).Value.tit2seri))
                        {
                            mOldSubDic.Remove(mOldSubDic.ElementAt(i).Key);
                            i--;
                        }
                    }//
                    // Re-sorting restores the serial order after records were added at the end.
                    SortSubList();
                }
            }
        }

        /// <summary>
        /// 输入框重写
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Tit2DataTab_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ThisAddIn.log.WirteLog(MessageType.Pass, "绑定键入：", MethodBase.GetCurrentMethod().Name);
            // The cast assumes a text-box editor, which the text-box columns created by setting
            // ColumnCount provide.
            dgvTxt = (DataGridViewTextBoxEditingControl)e.Control;
            dgvTxt.SelectAll();
            // The same editing control is reused from cell to cell, so removing the handler first
            // leaves exactly one subscription.
            dgvTxt.KeyPress -= new KeyPressEventHandler(Cells_KeyPress);
            dgvTxt.KeyPress += new KeyPressEventHandler(Cells_KeyPress);
        }
        /// <summary>
        /// 判定是否是数字输入，优先解决误输入，删除一个数字键也是一次输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cells_KeyPress(object sender, KeyPressEventArgs e)
        {
            // This first pass blocks everything except digits and backspace; the range check below
            // can override its decision.
            if (e.KeyChar != (int)Keys.Back && !char.IsDigit(e.KeyChar))//只允许输入数字和删除键 
            {
                e.Handled = true;
            }
            // 输入范围内，允许通过。
            float d = 0f;
            // The candidate text is empty when the whole text is selected, so it fails to parse
            // and the first decision stands; otherwise the key is inserted at the caret, e.g. "12"
            // with the caret at the end and key '3' gives "123".
            string txt = dgvTxt.SelectedText == dgvTxt.Text ? "" : dgvTxt.Text.Insert(dgvTxt.SelectionStart, e.KeyChar.ToString());
            // A candidate that parses decides on its own: '.' after "2" gives "2.", which parses
            // as 2 and is let through, so decimal points can be typed.
            if (float.TryParse(txt, out d))
            {
                // Rows other than 0 accept up to 99.5 and row 0 up to 499, so "123" passes in row
                // 0 and is blocked elsewhere. Essay row 3 (5500–6000) accepts up to 1000, 1500 or
                // 2000 when PgCircle is 2, 4 or 6: 1200 passes with 4 and is blocked with 2.
                if (d <= 99.5f && CurrentCell.RowIndex != 0)
                {
                    e.Handled = false;
                }
                else if (d <= 499 && CurrentCell.RowIndex == 0)
                {
                    e.Handled = false;
                }
                else if (CurrentCell.RowIndex == 3 && BaseModule.s_Between(mTitSty, 5500, 6000) && d <= 1000 && StaticPara.PgCircle == 2)
                {
                    e.Handled = false;
                }
                else if (CurrentCell.RowIndex == 3 && BaseModule.s_Between(mTitSty, 5500, 6000) && d <= 1500 && StaticPara.PgCircle == 4)
                {
                    e.Handled = false;
                }
                else if (CurrentCell.RowIndex == 3 && BaseModule.s_Between(mTitSty, 5500, 6000) && d <= 2000 && StaticPara.PgCircle == 6)
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }
        // 控制分值的整数小数
        private void Tit2DataTab_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Runs for every value set, by the user or by code, including the corrections made
            // below, so each correction re-enters this handler with the corrected value.
            DataGridView sd = sender as DataGridView;
            DataGridViewCell col = sd[e.ColumnIndex, e.RowIndex];
            int b = 0;
            //
            if (col != null && (col.Value == null || col.Value.ToString() == "" || col.Value.ToString() == "0"))
            {
                col.Value = "1";
            }
            // 分值改变
            if ((e.ColumnIndex != 0 && e.RowIndex == 2) || (BaseModule.s_Between(mTitSty, 4000, 6000) && e.ColumnIndex != 0 && (e.RowIndex == 1 || (RowCount == 5 && e.RowIndex == 4))))
            {
                float a = float.Parse(sd[e.ColumnIndex, 1].Value.ToString());
                // Rounds the score up to a multiple of 0.5. Below 250, exact multiples stay as
                // they are: 3 stays 3, 3.2 and 3.5 give 3.5, and 3.6 gives 4. Writing row 1 fires
                // this handler again, but the rounded value rounds to itself, so the nested pass
                // changes nothing. (Mono raises the event on every set, .NET only on a change: an
                // equal value is not set again.)
                object rounded = (int)(a / 0.501 + 1) * 0.5;
                if (!rounded.Equals(sd[e.ColumnIndex, 1].Value)) sd[e.ColumnIndex, 1].Value = rounded;
                // After rounding, a score with a fraction and flag yes forces step "0.5", e.g. an
                // objective item scored 2.5.
                if ((e.RowIndex == 1 || e.RowIndex == 4) && sd[e.ColumnIndex, 1].Value.ToString().IndexOf('.') != -1 && RowCount == 5 && sd[e.ColumnIndex, 4].Value != null && sd[e.ColumnIndex, 4].Value.ToString() == "是")
                {
                    sd[e.ColumnIndex, 2].Value = "0.5";     //针对客观题做修正
                }
            }
            // A step above its score is cut back to the score: score 2 with step 3 gives step 2.
            if (e.ColumnIndex != 0 && e.RowIndex == 2 && float.Parse(sd[e.ColumnIndex, e.RowIndex - 1].Value.ToString()) < float.Parse(col.Value.ToString()))
            {
                col.Value = sd[e.ColumnIndex, e.RowIndex - 1].Value;
            }
            // Lowering a score pulls the step down with it: step 3 and a score changed to 2 give
            // step 2.
            if (BaseModule.s_Between(mTitSty, 4000, 6000) && e.ColumnIndex != 0 && e.RowIndex == 1 && sd[e.ColumnIndex, e.RowIndex + 1].Value != null && float.Parse(sd[e.ColumnIndex, e.RowIndex + 1].Value.ToString()) > float.Parse(col.Value.ToString()))
            {
                sd[e.ColumnIndex, e.RowIndex + 1].Value = col.Value;
            }
            // 题型改小分值之后，要限定每小题分值范围 这里是空格数小于100
            if (e.ColumnIndex != 0 && e.RowIndex == 1)
            {
                try 
                { 
                    // Row 1 values above 99.5 or not parsable become 1, matching the key filter's
                    // limit.
                    if (float.Parse(col.Value.ToString()) > 99.5) col.Value = 1;
                }
                catch
                {
                    col.Value = 1;
                }
            }
            // 题型改小分值之后，要限定每小题空格数范围在1～14,对于题型1,3,8-1
            if (e.ColumnIndex != 0 && e.RowIndex == 1 && sd.Rows.Count > 1 && sd.Columns.Count > 0 && sd.Rows[1].Cells[0].Value != null && (sd.Rows[1].Cells[0].Value.ToString() == "空格数" || sd.Rows[1].Cells[0].Value.ToString() == "选项数"))
            {
                // Applies only to rows labelled blank count or option count. A non-integer becomes
                // "1" for blanks and "4" for options; option counts outside 2 to 14 become 4,
                // while integer blank counts are kept.
                if (!int.TryParse(col.Value.ToString(), out b))
                {
                    col.Value = sd.Rows[1].Cells[0].Value.ToString() == "空格数" ? "1" : "4";
                }
                else if ((b < 2 || b > 14) && sd.Rows[1].Cells[0].Value.ToString() == "选项数") // 判定是否首次修改
                {
                    col.Value = "4";
                }
            }
            // 对于第一次修改，题型改小题数之后，第二个小题要比第一个
            if (mTitSty != 7001 && e.ColumnIndex != 0 && e.RowIndex == 0)
            {
                    // Serial fixes outside type 7001: a non-integer becomes 1 when there is a
                    // single sub-question, the next serial minus 1 in column 1, or the previous
                    // serial plus 1 elsewhere. An integer not above the previous serial becomes
                    // previous plus 1, so 5 followed by 5 gives 6.
                    if (!int.TryParse(col.Value.ToString(), out b))
                    {
                        col.Value = sd.Columns.Count <= 2 ? 1 : e.ColumnIndex == 1 ? int.Parse(sd[e.ColumnIndex + 1, 0].Value.ToString()) - 1 : int.Parse(sd[e.ColumnIndex - 1, 0].Value.ToString()) + 1;
                    }
                    else if (e.ColumnIndex >= 2 && int.Parse(sd[e.ColumnIndex - 1, 0].Value.ToString()) >= int.Parse(col.Value.ToString()))
                    {
                        col.Value = int.Parse(sd[e.ColumnIndex - 1, 0].Value.ToString()) + 1;
                    }
            }
            //若作文行数输入为非整数，则调整为默认值
            if (e.ColumnIndex != 0 && e.RowIndex == 3)
            {
                // A non-integer in row 3 becomes 100 for type 5501, 10 for 5502 and 1 for all
                // other types.
                int d = 0;
                if (!int.TryParse(col.Value.ToString(), out d))
                {
                    col.Value = mTitSty == 5501 ? 100 : mTitSty == 5502 ? 10 : 1;
                }
            }
            //若作文字数超出上限，则调整为上限值
            if (e.ColumnIndex != 0 && e.RowIndex == 3 && mTitSty == 5501)
            {
                // The word limit is 1500 unless PgCircle is 6, where it is 2000: 1800 becomes 1500
                // with PgCircle 4 and is kept with 6; 2500 becomes 2000 with 6.
                if (int.Parse(col.Value.ToString()) > 1500 && StaticPara.PgCircle != 6)
                {
                    col.Value = 1500;
                }
                else if (int.Parse(col.Value.ToString()) > 2000)
                {
                    col.Value = 2000;
                }
            }

            // For type 7001, serials in columns 2 to next-to-last that fall below their left
            // neighbour become its integer part plus 1 (2.5 followed by 2 gives 3); the last
            // column is not checked and parse failures are ignored.
            if (mTitSty == 7001 && e.ColumnIndex > 0 && e.ColumnIndex < sd.Columns.Count - 1)
            {
                DataGridViewCell cll = sd.CurrentCell;
                try
                {
                    // 实现在主序号中的自动添加功能。
                    if (e.ColumnIndex > 1)
                    {
                        if (float.Parse(sd.Rows[0].Cells[e.ColumnIndex].Value.ToString()) < float.Parse(sd.Rows[0].Cells[e.ColumnIndex - 1].Value.ToString()))
                        {
                            sd.Rows[0].Cells[e.ColumnIndex].Value = (int)(float.Parse(sd.Rows[0].Cells[e.ColumnIndex - 1].Value.ToString()) + 1);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        void Tit2DataTab_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicking a locked step cell (flag yes) toggles the step between 1 and 0.5 for
            // whole-number scores; scores with a fraction keep their step.
            if (e.ColumnIndex > 0 && e.RowIndex == 2 && BaseModule.s_Between(mTitSty,4000,6000) && this[e.ColumnIndex, e.RowIndex].ReadOnly)
            {
                if (this[e.ColumnIndex, 1].Value.ToString().IndexOf('.') == -1)
                    this[e.ColumnIndex, e.RowIndex].Value = this[e.ColumnIndex, e.RowIndex].Value.ToString() == "1" ? 0.5 : 1;
            } //  半分题型鼠标双击后切换选择
            // The flag toggles between yes and no: yes to no unlocks the step, no to yes locks it.
            // The write fires CellValueChanged, which sets step "0.5" for a score with a fraction.
            if (e.ColumnIndex > 0 && e.RowIndex == 4 && BaseModule.s_Between(mTitSty, 4000, 6000))
            {
                if (this[e.ColumnIndex, e.RowIndex].Value.ToString() == "是")
                {
                    this[e.ColumnIndex, e.RowIndex].Value = "否";
                    this[e.ColumnIndex, 2].ReadOnly = false;
                }
                else 
                {
                    this[e.ColumnIndex, e.RowIndex].Value = "是";
                    this[e.ColumnIndex, 2].ReadOnly = true;
                }
            }
        }


        public delegate void CharnumsDifferentEventHandler(bool is_Dif);
        /// <summary>
        /// Raised by CellEndEdit after an option count is edited for option types.
        /// </summary>
        public event CharnumsDifferentEventHandler EventCharnumsDif;

        private bool IsCharnumsDiff()
        {
            // Returns true when every row-1 value from column 1 on matches column 1's text; values
            // are compared as strings, so "4" and "4.0" differ, and the label column is skipped.
            string tol = Rows[1].Cells[1].Value.ToString();
            for (int i = 1; i < Rows[1].Cells.Count; i++)
            {
                if (Rows[1].Cells[i].Value.ToString() != tol)
                    return false;
            }
            return true;
        }

// 输出小题信息，包括修改和增加两种情况
        public void OutputTit2Data(TitInfo in_titInfo, string in_titName, string sco, int ctl)
        {
            try
            {
                try
                {
                    // Builds the output: the big-question record first, then one or more records
                    // per column. The summed score goes to in_titInfo.totscores and the list, with
                    // ctl, to RefreshDic.
                    List<SubTitInfo> subTitLst = new List<SubTitInfo>();
                    SubTitInfo subTitInfo = new SubTitInfo();
                    // 大题信息
                    if (ctl == 0 || ctl == 3)
                    {
                        BaseModule.InitSubTitInfo(subTitInfo, in_titInfo);
                        subTitInfo.tit1name = in_titName;
                    }
                    else
                    {
                        // For ctl other than 0 and 3, the existing big-question record is taken
                        // from the bound list under the key "0." plus tit1seri; a missing key or a
                        // duplicate tit1tit2seri throws, which is logged, and nothing is
                        // refreshed.
                        subTitInfo = this.subTitLst.ToDictionary(i => i.tit1tit2seri)["0." + (in_titInfo.tit1seri)];
                    }
                    // 小题信息// titSty在大题时已经判断了
                    mTitSty = in_titInfo.tit1type;
                    subTitLst.Add(subTitInfo);
                    float score = 0f;
                    for (int i = 1; i < ColumnCount; i++)
                    {
                        SubTitInfo subTitInfo1 = new SubTitInfo();
                        //
                        if (BaseModule.s_Between(mTitSty, 1000, 2000) || mTitSty == 8001)
                        {
                            // 二级小题
                            int subNum = int.Parse(this[i, 1].Value.ToString());
                            // A count of 1, or ppmode 0 for types other than 8001, gives one
                            // record per column. In ppmode 0 the count is kept as AIblanks and the
                            // score multiplied by it, e.g. 2 with 3 blanks gives 6. Otherwise
                            // records "x.1" to "x.n" are made, each scored with sco.
                            if (subNum == 1 || (RibbonX.ppmode == 0 && mTitSty != 8001)) 
                            {
                                SetSubTitInfo(subTitInfo1, mTit1Num, this[i, 0].Value.ToString(), sco, null, mTitSty, in_titInfo.charnums, in_titInfo);
                                if (RibbonX.ppmode == 0)
                                {
                                    subTitInfo1.AIblanks = subNum;
                                    subTitInfo1.score = (float.Parse(subTitInfo1.score) * subNum).ToString();
                                }
                                score += float.Parse(subTitInfo1.score);
                                // Scoring tag 2 clears the step.
                                if (in_titInfo.tit2scotag == 2) subTitInfo1.step = null;
                                subTitLst.Add(subTitInfo1);
                            }
                            else
                            {
                                for (int j = 1; j <= subNum; j++)
                                {
                                    SubTitInfo subTitInfo2 = new SubTitInfo();
                                    SetSubTitInfo(subTitInfo2, mTit1Num, this[i, 0].Value.ToString() + "." + j, sco, null, mTitSty, in_titInfo.charnums, in_titInfo);
                                    score += float.Parse(subTitInfo2.score);
                                    if (in_titInfo.tit2scotag == 2) subTitInfo2.step = null;
                                    subTitLst.Add(subTitInfo2);
                                }
                            }
                        }
                        else if (BaseModule.s_Between(mTitSty, 2000, 4000) || mTitSty == 7001)
                        {
                            // Option types pass the column's option count as charnums; the
                            // 2000–3000 range and type 7001 pass the big question's charnums.
                            if (BaseModule.s_Between(mTitSty, 3000, 4000))
                                SetSubTitInfo(subTitInfo1, mTit1Num, this[i, 0].Value.ToString(), sco, null, mTitSty, int.Parse(this[i, 1].Value.ToString()), in_titInfo);
                            else
                                SetSubTitInfo(subTitInfo1, mTit1Num, this[i, 0].Value.ToString(), sco, null, mTitSty, in_titInfo.charnums, in_titInfo);
                            score += float.Parse(subTitInfo1.score);
                            subTitLst.Add(subTitInfo1);
                        }// 这sco传值，就小题所有的score(Json:score)
                        else if (BaseModule.s_Between(mTitSty, 4000, 6000))
                        {
                            int subNum = int.Parse(this[i, 3].Value.ToString());
                            // The essay range 5500–6000 gives one record with the column's score,
                            // step and row-3 value as charnums. Flag yes passes {1, 0} for step
                            // "1" and {1, 1} otherwise, flag no {0, 0}; this is the same pair
                            // ChangeTitDataTab reads back from blankstyle.
                            if (BaseModule.s_Between(mTitSty, 5500, 6000))
                            {
                                SetSubTitInfo(subTitInfo1, mTit1Num, this[i, 0].Value.ToString(), this[i, 1].Value.ToString(), this[i, 2].Value.ToString(), mTitSty, int.Parse(this[i, 3].Value.ToString()), in_titInfo);
                                if (RowCount == 5 && this[i, 4].Value.ToString() == "是")
                                {
                                    BaseModule.InitSubTitInfo(subTitInfo1, new int[] { 1, (this[i, 2].Value.ToString() == "1" ? 0 : 1) });
                                }
                                else
                                {
                                    BaseModule.InitSubTitInfo(subTitInfo1, new int[2]);
                                }
                                score += float.Parse(subTitInfo1.score);
                                subTitLst.Add(subTitInfo1);
                            }
                            else
                            {
                                if (subNum == 1)
                                {
                                    // A single record keeps a null step as null; with flag no, the
                                    // step text is copied onto the record.
                                    SetSubTitInfo(subTitInfo1, mTit1Num, this[i, 0].Value.ToString(), this[i, 1].Value.ToString(), this[i, 2].Value == null ? null : this[i, 2].Value.ToString(), mTitSty, in_titInfo.charnums, in_titInfo);
                                    if (RowCount == 5 && this[i, 4].Value.ToString() == "是")         // 客观题用小分值（0.5）打分，0.5表示半对。
                                    {
                                        BaseModule.InitSubTitInfo(subTitInfo1, new int[] { 1, (this[i, 2].Value.ToString() == "1" ? 0 : 1) });
                                    }
                                    else
                                    {
                                        subTitInfo1.step = this[i, 2].Value == null ? null : this[i, 2].Value.ToString();
                                        BaseModule.InitSubTitInfo(subTitInfo1, new int[2]);
                                    }
                                    // Scoring tag 2 replaces the pair with {2, 0}; the
                                    // multi-record branch does this only outside ppmode 0.
                                    if (in_titInfo.tit2scotag == 2) BaseModule.InitSubTitInfo(subTitInfo1, new int[] { 2, 0 });
                                    score += float.Parse(subTitInfo1.score);
                                    subTitLst.Add(subTitInfo1);
                                }
                                else
                                {
                                    for (int j = 1; j <= subNum; j++)
                                    {
                                        SubTitInfo subTitInfo2 = new SubTitInfo();
                                        SetSubTitInfo(subTitInfo2, mTit1Num, this[i, 0].Value.ToString() + "." + j, this[i, 1].Value.ToString(), this[i, 2].Value.ToString(), mTitSty, in_titInfo.charnums, in_titInfo);
                                        if (RowCount == 5 && this[i, 4].Value.ToString() == "是")        // 客观题用小分值（0.5）打分，0.5表示半对。
                                        {
                                            BaseModule.InitSubTitInfo(subTitInfo2, new int[] { 1, (this[i, 2].Value.ToString() == "1" ? 0 : 1) });
                                        }
                                        else
                                        {
                                            BaseModule.InitSubTitInfo(subTitInfo2, new int[2]);
                                        }
                                        if (in_titInfo.tit2scotag == 2 && RibbonX.ppmode != 0) BaseModule.InitSubTitInfo(subTitInfo2, new int[] { 2, 0 });
                                        score += float.Parse(subTitInfo2.score);
                                        subTitLst.Add(subTitInfo2);
                                    }
                                }
                            }
                        }
                    }
                    // Sum of every record's score, e.g. columns of 2, 2 split into two records of
                    // 2, and 2 give 8.
                    in_titInfo.totscores = score; //控制！
                    // RefreshDic gets the whole list including the big-question record, with ctl
                    // and StaticMedian.is_Useing.
                    RibbonX.uc_Main.base_RefershTitInfo.RefreshDic(in_titInfo, subTitLst, ctl, StaticMedian.is_Useing);
                }
                catch (Exception err)
                {
                    ThisAddIn.log.WirteLog(MessageType.Error, err.ToString(), MethodBase.GetCurrentMethod().Name);
                }
            }
            finally
            { }
        } // end of function

        //  
        public void SetSubTitInfo(SubTitInfo subInfo, int tit1seri, string tit2seri, string score, string step, int type, int charnums, TitInfo in_titInfo)
        {
            // The old record is searched by the exact key, then by the top-level serial, then by
            // the top-level serial with ".1": for big question 5 and serial 2.3 that is "5.2.3",
            // then "5.2", then "5.2.1".
            SubTitInfo tmpSubTit = null;
            // 题型的情况不一样
            if ((mOldSubDic != null) && (mOldSubDic.ContainsKey(tit1seri + "." + tit2seri) || mOldSubDic.ContainsKey(tit1seri + "." + tit2seri.Split('.')[0]) || mOldSubDic.ContainsKey(tit1seri + "." + tit2seri.Split('.')[0] + ".1")))
            {
                tmpSubTit = mOldSubDic.ContainsKey(tit1seri + "." + tit2seri) ? mOldSubDic[tit1seri + "." + tit2seri] : mOldSubDic.ContainsKey(tit1seri + "." + tit2seri.Split('.')[0]) ? mOldSubDic[tit1seri + "." + tit2seri.Split('.')[0]] : mOldSubDic.ContainsKey(tit1seri + "." + tit2seri.Split('.')[0] + ".1") ? mOldSubDic[tit1seri + "." + tit2seri.Split('.')[0] + ".1"] : null;
                // 对于选择题，以及填空题时的情况，要限定设置a. 小题类型相等，(题型在处理子题时不是同一类型) b.  && type <= 2000
                if ((tmpSubTit != null) && (mStyle == 1 && RibbonX.ppmode > 0 && (tmpSubTit.type == type || mTitSty == 8001)))
                {
                    // 用过去的数据填满
                    BaseModule.InitSubTitInfo(subInfo, tmpSubTit, true);
                    // 用新数据赋值
                    BaseModule.InitSubTitInfo(subInfo, tit1seri, tit2seri);
                    if (BaseModule.s_Between(subInfo.type, 4000, 6000))
                    {
                        // For 4000–6000 types the incoming score and step replace the old ones;
                        // for 1000–2000 types with a step, the old score and step are passed
                        // through again.
                        BaseModule.RefreshScoStp(subInfo, score, step);
                    }
                    else if (BaseModule.s_Between(subInfo.type, 1000, 2000) && !string.IsNullOrEmpty(subInfo.step))
                    {
                        BaseModule.RefreshScoStp(subInfo, subInfo.score, subInfo.step);
                    }
                    if ((mTitSty != 8001 && (RibbonX.ppmode == 1 || (RibbonX.ppmode == 2 && mStyle == 0))) || (mTitSty != 8001 && BaseModule.s_Between(subInfo.type, 3000, 4000)))
                    {
                        // charnums is refreshed outside type 8001 in ppmode 1 or for option types,
                        // and also for 1000–2000 types whose big question exists in
                        // StaticPara.TitInfoDict and for essay types.
                        BaseModule.RefreshCharnums(subInfo, charnums);  // 题型限定第一空格数
                    }
                    if (BaseModule.s_Between(subInfo.type, 1000, 2000) && mTitSty != 8001)
                    {
                        if (StaticPara.TitInfoDict.ContainsKey(mTit1Num))
                        {
                            BaseModule.RefreshCharnums(subInfo, charnums);
                        }
                    }
                    if (BaseModule.s_Between(subInfo.type, 5500, 6000) && !(mTitSty == 8001))
                    {
                        BaseModule.RefreshCharnums(subInfo, charnums);
                    }
                    return;
                }
            }
            // Without a full copy, a matching old record still passes on its knowledge and
            // topicID.
            if (tmpSubTit != null)
            {
                subInfo.knowledge = tmpSubTit.knowledge;
                subInfo.topicID = tmpSubTit.topicID;
            }
            // 题型赋值
            if (RibbonX.ppmode == 0 && tmpSubTit!=null)
            {
                // In ppmode 0 with a match, the new score is paired with the old step, and the old
                // type, AIblanks and selcount are kept; without a match, the record is built from
                // the arguments alone.
                BaseModule.InitSubTitInfo(subInfo, tit1seri, tit2seri, score, tmpSubTit.step, type, charnums, in_titInfo);      // 满分值变化对应的步进值会赋值
                subInfo.oritype = tmpSubTit.type;
            
                subInfo.AIblanks = tmpSubTit.AIblanks;
                subInfo.selcount = tmpSubTit.selcount;      
            }else
                BaseModule.InitSubTitInfo(subInfo, tit1seri, tit2seri, score, step, type, charnums, in_titInfo);
        }
    }
}
