/*
 * Lets the user set up one choice question, or every item of a choice group, on three tabs: a
 * partial-credit rule for multi-select, a table of accepted answers with their scores, and the
 * start position and spacing of the options. InitializeRules must be called first. It stores the
 * SubTitInfo, fixes the item score, removes the tabs that the ctl argument and the kind of item
 * exclude, and fills the remaining tabs through InitMultisel, InitSelAnsList and InitSelspace. The
 * OK button saves whichever tab is selected, writing into that SubTitInfo or calling other
 * modules. Save paths that complete end by raising onDisposedMulRules and disposing the control.
 * Text-box and grid handlers check input as it is typed or edited, and put back a valid value when
 * a check fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    public partial class ucMultiselRulesControl : UserControl
    {
        /// <summary>
        /// Maps each rule radio button to the text box holding its score. rbtnRule4 shares
        /// txtGrade1 with rbtnRule1, so both of those rules save the full item score.
        /// </summary>
        Dictionary<RadioButton, TextBox> rulesList = new Dictionary<RadioButton, TextBox>();
        /// <summary>
        /// Last accepted value of each grade box. txtGrade_TextChanged reads this to restore the
        /// text when an edit fails, so every box that has that handler attached needs an entry
        /// before its Text is set.
        /// </summary>
        Dictionary<TextBox, float> gradeList = new Dictionary<TextBox, float>();
        /// <summary>
        /// Item being edited, set by InitializeRules. Every save path writes its result back into
        /// this object.
        /// </summary>
        SubTitInfo theSubTit = null;
        /// <summary>
        /// Rule currently chosen. SaveMulti reads its Tag as the rule index and does nothing while
        /// it is null.
        /// </summary>
        RadioButton selRBtn = null;
        public event DisposedUCEventHandler onDisposedMulRules;
        /// <summary>
        /// When true, SaveMulti hands the rule back through the event in DEFINE mode instead of
        /// refreshing the document. It is set only when a group header has no TitInfoDict entry
        /// yet.
        /// </summary>
        public bool is_Creat = false;                                                               //是否是新建模板而来
        /// <summary>
        /// Score that the rule defaults and the read-only score boxes are built from.
        /// </summary>
        float thisScore = 0;                                                                        //小题分数
        /// <summary>
        /// Key sent with the REFRESH event and tested for the "0." group prefix in SaveMulti. Only
        /// InitMultisel assigns it, so in flows that skip InitMultisel it stays empty.
        /// </summary>
        string headerTxt = "";

        public ucMultiselRulesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 填补信息
        /// </summary>
        /// <param name="subTit"></param>
        public void InitializeRules(SubTitInfo subTit,bool in_IsSel=true,bool in_IsListSel = true,int ctl=0)
        {
            try
            {
                // in_IsSel false hides the single/multi selector. SaveMulti then always takes the
                // multi-select branch, because it checks panelSelStyle.Visible.
                panelSelStyle.Visible = true;
                if (!in_IsSel)
                {
                    panelSelStyle.Visible = false;
                    panelBtn.Visible = true;
                }
                else
                {
                    if (in_IsListSel)
                    {
                        ListSel.Checked = true;
                        ListSel_Click(ListSel, null);
                    }
                    else
                    {
                        oneSel.Checked = true;
                        ListSel_Click(oneSel, null);
                    }
                }
                theSubTit = subTit;
                // A tit1tit2seri starting with "0." marks a group header. Its score comes from the
                // group's tit2score when the group is already known; otherwise the item's own
                // score is used and the control is treated as newly created.
                if (theSubTit.tit1tit2seri.StartsWith("0."))
                {
                    if(StaticPara.TitInfoDict.ContainsKey(theSubTit.tit1seri))
                    {
                        thisScore = StaticPara.TitInfoDict[theSubTit.tit1seri].tit2score;
                    }
                    else
                    {
                        thisScore = float.Parse(theSubTit.score);
                        is_Creat = true;
                    }
                    lbl_name.Text = "第" + theSubTit.tit1seri + "大题选择题设置";
                    // For a group with single-select style, ctl is forced to 3, so both the rule
                    // tab and the answer tab are removed.
                    if (!in_IsListSel)
                    {
                        ctl = 3;
                    }
                }
                else
                {
                    thisScore = float.Parse(theSubTit.score);
                    lbl_name.Text = "第" + theSubTit.tit1tit2seri + "小题选择题设置";
                    // The combined-answer rule is offered only for group headers.
                    rbtnRule4.Visible = false;
                }
                // Setting a tab page's Parent to null removes it from tab_SelConf. ctl 0 keeps the
                // rule tab, 1 keeps the answer tab, 3 keeps neither, and any other value keeps
                // both. btnSaveRules_Click picks its action from the selected tab, so this choice
                // decides what OK saves.
                if (ctl == 0)
                {
                    Tab_MultiAnsConf.Parent = null;
                    InitMultisel(in_IsSel);
                }
                else if (ctl == 1)
                {
                    Tab_MultiselRule.Parent = null;
                    InitSelAnsList();
                }
                else if(ctl==3)
                {
                    Tab_MultiselRule.Parent = null;
                    Tab_MultiAnsConf.Parent = null;
                }
                else
                {
                    InitMultisel(in_IsSel);
                    InitSelAnsList();
                }

                // The spacing tab stays only when RibbonX.ppmode is 0 and the item is a group
                // header.
                if (RibbonX.ppmode == 0 && theSubTit.tit1tit2seri.StartsWith("0."))
                {
                    InitSelspace();
                }
                else
                {
                    tab_selspace.Parent = null;
                }
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodInfo.GetCurrentMethod().Name);
                MessageBox.Show("初始化选择题设置失败！");
            }
        }

        /// <summary>
        /// 初始化多选题规则界面
        /// </summary>
        private void InitMultisel(bool in_IsSel = true)
        {
            try
            {
                // The order below matters. gradeList and txtsumGrade must be filled before the
                // grade boxes' Text is set, because the TextChanged handler attached in the
                // designer compares each value against txtsumGrade and falls back on gradeList.
                // Without them it would throw while looking up the box.
                rulesList.Clear();
                rulesList.Add(rbtnRule1, txtGrade1);
                rulesList.Add(rbtnRule2, txtGrade2);
                rulesList.Add(rbtnRule3, txtGrade3);
                rulesList.Add(rbtnRule4, txtGrade1);
                gradeList.Clear();
                // Defaults are the full score, half the score and 0.5, rounded to one decimal. For
                // a score of 3 this gives 3, 1.5 and 0.5.
                gradeList.Add(txtGrade1, float.Parse(thisScore.ToString("F1")));
                gradeList.Add(txtGrade2, float.Parse((thisScore / 2).ToString("F1")));
                gradeList.Add(txtGrade3, 0.5f);
                txtsumGrade.Text = thisScore.ToString();
                txtsumGrade.ReadOnly = true;
                rbtnRule1.Checked = true;
                txtGrade2.ReadOnly = true;
                txtGrade2.Text = (thisScore / 2).ToString();
                txtGrade1.Text = thisScore.ToString();
                txtGrade3.Text = "0.5";
                selRBtn = rbtnRule1;
                headerTxt = theSubTit.tit1tit2seri;
                txtGrade2.TextChanged += new EventHandler(txtGrade_TextChanged);
                txtGrade2.KeyPress += new KeyPressEventHandler(txtGrade_KeyPress);
                txtGrade3.TextChanged += new EventHandler(txtGrade_TextChanged);
                txtGrade3.KeyPress += new KeyPressEventHandler(txtGrade_KeyPress);

                // scoreLst holds the rule saved by SaveMulti as { rule index, grade }. Index 0 to
                // 3 matches the Tag of rbtnRule1 to rbtnRule4, and for indexes 1 and 2 the grade
                // is written back into that rule's editable box.
                float[] scolst = theSubTit.scoreLst;
                if (scolst != null && scolst.Count() > 0)
                {
                    if (in_IsSel)
                    {
                        // A stored type inside the 3000 to 3500 range, as judged by
                        // BaseModule.s_Between, reopens with the single-select style. Any other
                        // type reopens as multi-select.
                        if (BaseModule.s_Between(theSubTit.type, 3000, 3500))
                        {
                            oneSel.Checked = true;
                            ListSel_Click(oneSel, null);
                        }
                        else
                        {
                            ListSel.Checked = true;
                            ListSel_Click(ListSel, null);
                        }
                    }

                    if (scolst[0] == 0)
                    {
                        rbtnRules_Click(rbtnRule1, null);
                    }
                    else if (scolst[0] == 1)
                    {
                        rbtnRules_Click(rbtnRule2, null);
                        txtGrade2.Text = scolst[1].ToString();
                    }
                    else if (scolst[0] == 2)
                    {
                        rbtnRules_Click(rbtnRule3, null);
                        txtGrade3.Text = scolst[1].ToString();
                    }
                    else if (scolst[0] == 3)
                    {
                        rbtnRules_Click(rbtnRule4, null);
                    }
                }
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodInfo.GetCurrentMethod().Name);
                MessageBox.Show("初始化多选题规则失败！");
            }
        }

        /// <summary>
        /// 初始化选择题答案界面
        /// </summary>
        private void InitSelAnsList()
        {
            try
            {
                txtScore.Text = thisScore.ToString();
                txtScore.ReadOnly = true;
                Dictionary<string, float> ansLst = new Dictionary<string, float>();

                // With no usable AIanswer list, the grid shows a single row built from rightans
                // and the item score. Otherwise answers in AIanswer[0] are paired by index with
                // scoreLst. A repeated answer makes Dictionary.Add throw, which lands in the catch
                // below.
                if (theSubTit.AIanswer == null || theSubTit.AIanswer.Count() == 0 || theSubTit.AIanswer[0] == null || theSubTit.AIanswer[0].Count() == 0)
                {
                    ansLst.Add(theSubTit.rightans, float.Parse(theSubTit.score));
                }
                else
                {
                    for (int i = 0; i < theSubTit.AIanswer[0].Count(); i++)
                    {
                        ansLst.Add(theSubTit.AIanswer[0][i], theSubTit.scoreLst[i]);
                    }
                }

                if (ansLst.Count > 0)
                {
                    dataGridView_ans.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dataGridView_ans.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    // The columns are row number, answer, score and a delete button. The two
                    // middle columns share what remains: at a grid width of 323 each gets 323 / 2
                    // - 42 = 119, and 40 + 119 + 119 + 40 = 318 fits.
                    dataGridView_ans.ColumnCount = 4;
                    dataGridView_ans.Columns[0].HeaderText = "序号";
                    dataGridView_ans.Columns[0].Width = 40;
                    dataGridView_ans.Columns[1].HeaderText = "答案";
                    dataGridView_ans.Columns[1].Width = dataGridView_ans.Width / 2 - 42;
                    dataGridView_ans.Columns[2].HeaderText = "分数";
                    dataGridView_ans.Columns[2].Width = dataGridView_ans.Width / 2 - 42;
                    dataGridView_ans.Columns[3].HeaderText = "";
                    dataGridView_ans.Columns[3].Width = 40;
                    dataGridView_ans.RowHeadersVisible = false;
                    dataGridView_ans.Columns[3].ReadOnly = true;
                    dataGridView_ans.Columns[0].ReadOnly = true;
                    // Rows are created by RowCount and then filled. The delete column gets a fresh
                    // DataGridViewButtonCell per row, so dataGridView_ans_CellClick can treat
                    // column 3 as a delete action.
                    dataGridView_ans.RowCount = ansLst.Count;
                    for (int i = 0; i < ansLst.Count(); i++)
                    {
                        dataGridView_ans[0, i].Value = i + 1;
                        dataGridView_ans[1, i].Value = ansLst.ElementAt(i).Key;
                        dataGridView_ans[2, i].Value = ansLst.ElementAt(i).Value;
                        DataGridViewButtonCell btn = new DataGridViewButtonCell();
                        btn.Value = "删除";
                        dataGridView_ans[3, i] = btn;
                    }
                }
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodInfo.GetCurrentMethod().Name);
                MessageBox.Show("初始化选择题设置失败！");
            }
        }

        /// <summary>
        /// 初始化选择题间距设置
        /// </summary>
        private void InitSelspace()
        {
            // The default spacing splits the paper width less 2 over four gaps, and the start
            // position is 0.8. txt_A_TextChanged checks edits against the same width.
            lbl_pagew.Text = "页面宽度:" + StaticPara.PaperWidth+"cm 选项个数:"+ theSubTit.selcount;
            txt_space.Text = ((StaticPara.PaperWidth - 2) / 4).ToString();
            txt_A.Text = "0.8";
        }

        #region Button

        private void btnSaveRules_Click(object sender, EventArgs e)
        {
            try
            {
                // Dispatches on the visible tab. Only the answer tab refreshes scores afterwards,
                // and every branch is followed by UpdateFormat. When a save succeeds, the control
                // has already raised its event and disposed itself by the time UpdateFormat runs.
                if (this.tab_SelConf.SelectedTab == Tab_MultiselRule)
                {
                    SaveMulti();
                }
                else if (this.tab_SelConf.SelectedTab == Tab_MultiAnsConf)
                {
                    SaveSelAns();
                    RibbonX.uc_Main.ucDataGrid.UpdateNumSco();
                }
                else
                {
                    SelSpaceChange();
                }
                RibbonX.uc_Main.ucDataGrid.UpdateFormat();
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodInfo.GetCurrentMethod().Name);
                MessageBox.Show("选择题设置保存失败！");
            }
        }

        private void SaveMulti()
        {
            if (selRBtn == null) return;
            // An empty grade box cancels the save silently and leaves the control open.
            if (txtGrade2.Text == "" || txtGrade1.Text == "" || txtGrade3.Text == "") return;

            // Choosing single-select drops the step text and scoreLst. A group is refreshed
            // through BaseModule.RefreshMultisel; a single item is reset to answer "A" with an
            // empty answer list.
            if (panelSelStyle.Visible && oneSel.Checked)            //单选题型，删除多选规则
            {
                theSubTit.step = null;
                theSubTit.scoreLst = null;
                if (headerTxt.StartsWith("0."))
                {
                    BaseModule.RefreshMultisel(theSubTit.tit1seri);
                }
                else
                {
                    theSubTit.tit1name = "";
                    theSubTit.step = "";
                    theSubTit.rightans = "A";
                    theSubTit.AIanswer = new List<string[]>();
                    theSubTit.scoreLst = null;
                }
                btnCancelRules_Click(null, null);
            }
            else     //多选题型
            {
                // The rule index comes from the radio button's Tag and the grade from its linked
                // box. For rule 1 with grade 1.5 this gives scoreLst { 1, 1.5 } and step
                // "选对但不全，得（1.5）分". Rule 0 keeps its label without a grade.
                float rulesIndex = float.Parse(selRBtn.Tag.ToString()); //规则index
                float grade = float.Parse(rulesList[selRBtn].Text.ToString()); //规则分数
                theSubTit.scoreLst = new float[] { (float)rulesIndex, grade };
                string str = selRBtn.Text.ToString();
                if (rulesIndex != 0)
                {
                    str += "（" + grade.ToString() + "）分";
                }
                theSubTit.step = str;

                if (is_Creat)                                                   //新建选择题，返回上级
                {
                    // The payload is "index|grade|step text", sent in DEFINE mode.
                    // onDisposedMulRules is invoked directly, so a handler must be attached before
                    // any save or cancel.
                    onDisposedMulRules(this, false, rulesIndex + "|" + grade + "|" + str, UPMMODE.DEFINE);
                    Dispose();
                }
                else                                                            //重新设置选择题
                {
                    // An existing group is refreshed through BaseModule.RefreshMultisel. A single
                    // item is given the 3501 type codes, answer "A" and the name 多选题.
                    if (headerTxt.StartsWith("0."))
                    {
                        BaseModule.RefreshMultisel(theSubTit.tit1seri);
                    }
                    else
                    {
                        theSubTit.type = 3501;
                        theSubTit.oritype = 3501;
                        theSubTit.rightans = "A";
                        theSubTit.tit1name = "多选题";
                    }
                    btnCancelRules_Click(null, null);
                }
            }
        }

        /// <summary>
        /// 保存多选答案设置
        /// </summary>
        private void SaveSelAns()
        {
            //判断设置
            Dictionary<string, float> ansLst = new Dictionary<string, float>();
            // Each row is checked by InspectAns and InspectScore, which also rewrite the cell to
            // its normalized or fallback value. The first failing row, or the first repeat of an
            // answer already seen, stops the save with a message and keeps the control open.
            for (int i = 0; i < dataGridView_ans.Rows.Count; i++)
            {
                string selanstip = InspectAns(dataGridView_ans[1, i].Value.ToString(), i) + InspectScore(dataGridView_ans[2, i].Value.ToString(), i);
                if (selanstip != "")
                {
                    MessageBox.Show("第" + (i + 1) + "行设置错误，" + selanstip);
                    return;
                }

                if (!ansLst.ContainsKey(dataGridView_ans[1, i].Value.ToString()))
                {
                    ansLst.Add(dataGridView_ans[1, i].Value.ToString(), float.Parse(dataGridView_ans[2, i].Value.ToString()));
                }
                else
                {
                    MessageBox.Show("第" + (i + 1) + "行答案与其他行重复。");
                    return;
                }
            }

            //设置有效性
            if (ansLst.Count > 1)
            {
                // Several answers are packed into rightans as "answer-score'" pairs joined by "|".
                // For AB at 2 and A at 1 this gives "AB-2'|A-1'|", and TrimEnd strips only the
                // final "|". The answers also go into AIanswer and the scores into scoreLst, by
                // index.
                string[] ansss = new string[ansLst.Count()];
                float[] scorss = new float[ansLst.Count()];
                string aass = "";
                for (int i = 0; i < ansLst.Count(); i++)
                {
                    KeyValuePair<string, float> keyvalue = ansLst.ElementAt(i);
                    ansss[i] = keyvalue.Key;
                    scorss[i] = keyvalue.Value;
                    aass += keyvalue.Key + "-" + Convert.ToDouble(keyvalue.Value).ToString() + "'|";
                }
                theSubTit.rightans = aass.TrimEnd(new char[] { ' ', '|', ' ' });
                theSubTit.scoreLst = scorss;
                theSubTit.AIanswer = new List<string[]> { ansss };
                theSubTit.oritype = 3701;
                theSubTit.type = 3701;
                // The name is set to 选择题 only when the parent group's tit1type is 8001; otherwise
                // it is cleared.
                if (StaticPara.TitInfoDict[theSubTit.tit1seri].tit1type == 8001)
                {
                    theSubTit.tit1name = "选择题";
                }
                else
                {
                    theSubTit.tit1name = "";
                }

                theSubTit.step = "";
                btnCancelRules_Click(null, null);
            }
            else if (ansLst.Count == 1)
            {
                // A single answer becomes the plain right answer and also replaces the item score.
                // The answer list is cleared.
                KeyValuePair<string, float> keyvalue = ansLst.ElementAt(0);
                theSubTit.rightans = keyvalue.Key;
                theSubTit.score = keyvalue.Value.ToString();
                theSubTit.oriscore = keyvalue.Value.ToString();
                theSubTit.AIanswer = new List<string[]>();
                theSubTit.scoreLst = null;

                // Under a parent whose type is in the 3000 to 3500 range, a one-letter answer gets
                // type 3101 and a longer one gets 3501. Under any other parent the type is left
                // unchanged.
                if (keyvalue.Key.Length == 1 && BaseModule.s_Between(StaticPara.TitInfoDict[theSubTit.tit1seri].tit1type, 3000, 3500))
                {
                    theSubTit.type = 3101;
                    theSubTit.oritype = 3101;
                }
                else if (BaseModule.s_Between(StaticPara.TitInfoDict[theSubTit.tit1seri].tit1type, 3000, 3500))
                {
                    theSubTit.type = 3501;
                    theSubTit.oritype = 3501;
                    theSubTit.tit1name = "多选题";
                }

                btnCancelRules_Click(null, null);
            }
            else
            {
                // Reached when every row has been deleted, since btn_delete_Click keeps one row
                // but the per-row delete button does not.
                MessageBox.Show("没有设置小题答案请设置。");
            }
        }

        /// <summary>
        /// 保存多选间距答案
        /// </summary>
        private void SelSpaceChange()
        {
            ScanDoc sd = new ScanDoc();
            InsertScoreCell ss = new InsertScoreCell();
            if (string.IsNullOrEmpty(txt_space.Text.ToString()) || string.IsNullOrEmpty(txt_A.Text.ToString()))
            {
                MessageBox.Show("请填写相关数据");
                return;
            }

            // sp is the spacing and ss1 the start position. They are passed to Insert4Sel in that
            // order. A value that is not a number throws here, and the caller catches it.
            float sp = float.Parse(txt_space.Text.ToString());
            float ss1 = float.Parse(txt_A.Text.ToString());
            // The scope depends on theSubTit. With none, every non-header item whose type lies in
            // 3000 to 4000 is updated. A header updates the items RefreshTitInfo finds under its
            // group, and any other item updates only itself. Keys have the form "j_" + tit1seri +
            // "_" + tit2seri.
            if (theSubTit == null)//主界面
            {
                foreach (var sTit in StaticPara.SubTitInfoDict.Values)
                {
                    if (BaseModule.s_Between(sTit.type, 3000, 4000)&&!sTit.tit1tit2seri.StartsWith("0."))//选择题
                    {
                        string key = "j_" + sTit.tit1seri + "_" + sTit.tit2seri;
                        // In "man" selection mode the item's option count is read by ScanDoc
                        // before the options are repositioned.
                        if (StaticPara.SelectionMode == "man") sd.GetSingleSelCount(sTit);
                        ss.Insert4Sel(key, new float[] { sp, ss1 });
                    }
                }
            }
            else if (theSubTit.tit1tit2seri.StartsWith("0."))//大题
            {
                RefreshTitInfo rt = new RefreshTitInfo();
                Dictionary<string, SubTitInfo> dict = rt.FindSubTitList(theSubTit.tit1seri, false);
                foreach (var sTit in dict.Values)
                {
                    string key = "j_" + sTit.tit1seri + "_" + sTit.tit2seri;
                    if (StaticPara.SelectionMode == "man") sd.GetSingleSelCount(sTit);
                    ss.Insert4Sel(key, new float[] { sp, ss1 });
                }
            }
            else//小题
            {
                string key = "j_" + theSubTit.tit1seri + "_" + theSubTit.tit2seri;
                if (StaticPara.SelectionMode == "man") sd.GetSingleSelCount(theSubTit);
                ss.Insert4Sel(key, new float[] { sp, ss1 });
            }
            btnCancelRules_Click(null, null);
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void btnCancelRules_Click(object sender, EventArgs e)
        {
            // Every completed save except a newly created rule ends here. The REFRESH event
            // carries headerTxt, and then the control disposes itself.
            onDisposedMulRules(this, false, headerTxt, UPMMODE.REFRESH);
            Dispose();
        }
        
        #endregion

        #region CheckedChanged

        /// <summary>
        /// 选题型规则清空
        /// </summary>
        private void ListSel_Click(object sender, EventArgs e)
        {
            // Keeps the two style radios opposite each other even when called from code with a
            // null EventArgs. Only the multi-select style shows the rule panel.
            RadioButton rbtn = sender as RadioButton;
            if (rbtn == oneSel)
            {
                ListSel.Checked = !oneSel.Checked;
            }
            else
            {
                oneSel.Checked = !ListSel.Checked;
            }
           
            if (ListSel.Checked)
            {
                panel_MultiselRules.Visible = true;
            }
            else
            {
                panel_MultiselRules.Visible = false;
            }
        }

        private void rbtnRules_Click(object sender, EventArgs e)
        {
            RadioButton rbtn = sender as RadioButton;
            // Only the first three rules are visited. Each one that was not clicked is unchecked
            // and its box made read-only.
            for (int i = 0; i < 3; i++)
            {
                if (rulesList.Keys.ElementAt(i) != rbtn)
                {
                    rulesList.Keys.ElementAt(i).Checked = false;
                    rulesList.Values.ElementAt(i).ReadOnly = true;
                }
            }
            rbtn.Checked = true;
            // txtGrade1 always holds the full score, so rbtnRule1 and rbtnRule4 leave every grade
            // box read-only. Rules 2 and 3 unlock their own box.
            if (rulesList[rbtn] != txtGrade1)
            {
                rulesList[rbtn].ReadOnly = false;
            }
            selRBtn = rbtn;
        }
        #endregion

        #region TextChange
        /// <summary>
        /// 限制文本框只能输入数字
        /// </summary>
        private void txtGrade_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox tb = sender as TextBox;
            // Only digits, backspace (8) and "." get through. The check for "." tests the text
            // with the point appended at the end, whatever the caret position.
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != 8 && e.KeyChar != '.')
                e.Handled = true;
            // A leading "." is refused. With "1.5", adding "." makes "1.5." which does not parse
            // while "1.5" does, so a second point is refused.
            if (e.KeyChar == '.')
            {
                if (tb.Text.Length > 0)
                {
                    float curScore, t;
                    bool isOldNum = false;
                    bool isCurNum = false;
                    isOldNum = float.TryParse(tb.Text, out t);
                    isCurNum = float.TryParse(tb.Text + e.KeyChar.ToString(), out curScore);
                    if (!isCurNum)
                    {
                        if (isOldNum)
                            e.Handled = true;
                        else
                            e.Handled = false;
                    }
                }
                else
                    e.Handled = true;
            }
        }

        /// <summary>
        /// 判断选择题规则分数范围
        /// </summary>
        private void txtGrade_TextChanged(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            try
            {
                // Blank text is accepted for now. SaveMulti later refuses to save while any grade
                // box is empty.
                if (tb.Text.Replace(" ", "") == "")
                    return;
                float tbGrade = float.Parse(tb.Text);
                //小数点后超过1位
                if (tb.Text.IndexOf('.') < tb.Text.Length - 2)
                {
                    tbGrade = float.Parse(tbGrade.ToString("F1"));
                    tb.Text = tbGrade + "";
                }
                //判断是否大于小题分数
                if (tbGrade <= float.Parse(txtsumGrade.Text.ToString()))
                {
                    gradeList[tb] = tbGrade;
                    return;
                }
            }
            catch { }
            tb.Text = gradeList[tb].ToString();
        }

        /// <summary>
        /// 综合题多选间距文本更改
        /// </summary>
        private void txt_A_TextChanged(object sender, EventArgs e)
        {
            // Waits until both boxes hold numbers before checking the layout.
            if (string.IsNullOrEmpty(txt_space.Text.ToString()) || string.IsNullOrEmpty(txt_A.Text.ToString()))
            {
                return;
            }

            float a1, a2;
            if (!float.TryParse(txt_A.Text.ToString(), out a1) || !float.TryParse(txt_space.Text.ToString(), out a2))
            {
                return;
            }
            // The start position may not pass half the paper width. For the spacing, the start
            // plus four gaps must fit the width: at width 21, 0.8 + 5 × 4 = 20.8 passes, while 0.8
            // + 5.1 × 4 = 21.2 resets both boxes to their defaults.
            if ((sender as TextBox) == txt_A)
            {
                if (a1 > StaticPara.PaperWidth / 2)
                {
                    MessageBox.Show("开始位置不可以超过" + StaticPara.PaperWidth / 2);
                    // Resetting the text fires this handler again, with txt_A as the sender.
                    txt_A.Text = "0.8";
                }
            }
            else
            {
                if (a1 + a2 * 4 > StaticPara.PaperWidth)
                {
                    MessageBox.Show("排列长度超过页面宽度" + StaticPara.PaperWidth);
                    txt_space.Text = ((StaticPara.PaperWidth - 2) / 4).ToString();
                    txt_A.Text = "0.8";
                }
            }
        }

        #endregion

        #region DataGridView
        /// <summary>
        /// 增加单元行
        /// </summary>
        private void btn_add_Click(object sender, EventArgs e)
        {
            // A new row defaults to answer "A" at the full item score, and its number is the new
            // row count.
            dataGridView_ans.Rows.Add();
            int rowCount = dataGridView_ans.Rows.Count;
            dataGridView_ans.Rows[rowCount - 1].Cells[0].Value = rowCount;
            dataGridView_ans[1, rowCount - 1].Value = "A";
            dataGridView_ans[2, rowCount - 1].Value = float.Parse(theSubTit.score);
            DataGridViewButtonCell btn = new DataGridViewButtonCell();
            btn.Value = "删除";
            dataGridView_ans[3, rowCount - 1] = btn;
        }

        /// <summary>
        /// 减少单元行
        /// </summary>
        private void btn_delete_Click(object sender, EventArgs e)
        {
            // Always leaves at least one row and removes only the last one.
            if (dataGridView_ans.Rows.Count > 1)
            {
                dataGridView_ans.Rows.RemoveAt(dataGridView_ans.Rows.Count - 1);
               
            }
        }

        /// <summary>
        /// 单元行删除
        /// </summary>
        private void dataGridView_ans_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if(e.ColumnIndex == 3 && e.RowIndex >= 0)
            {
                // After a row is removed, the rows below it are renumbered. Deleting row 2 of 4
                // turns the old rows 3 and 4 into rows 2 and 3.
                dataGridView_ans.Rows.Remove(dataGridView_ans.Rows[e.RowIndex]);
                for(int i = e.RowIndex;i<dataGridView_ans.Rows.Count;i++)
                {
                    dataGridView_ans[0, i].Value = i+1;
                }
            }

        }


        /// <summary>
        /// 检查输入是否遵循规则
        /// </summary>
        private void dataGridView_ans_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Each edited answer or score cell is checked as soon as editing ends. The check may
            // overwrite the cell with a corrected or fallback value, and the message explains why.
            DataGridViewCell dgwc = dataGridView_ans.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (e.ColumnIndex == 1)
            {
                string tip = InspectAns(dgwc.Value.ToString(), e.RowIndex);
                if (tip != "")
                {
                    MessageBox.Show(tip);
                }
            }
            if (e.ColumnIndex == 2)
            {
                string tip = InspectScore(dgwc.Value.ToString(), e.RowIndex);
                if (tip != "")
                {
                    MessageBox.Show(tip);
                }
                
            }
        }

        private string InspectAns(string theAns,int rowIdx)
        {
            // The answer is upper-cased and its letters sorted, so "cba" is stored as "ABC".
            char[] cs = theAns.ToUpper().ToArray();
            Array.Sort(cs);
            string tip = new string(cs);
            for (int i = 0; i < tip.Length; i++)
            {
                string s = tip.Substring(i, 1);
                // A letter appearing twice, as in "AAB", is refused and the cell reset to "A".
                if (tip.IndexOf(s) != tip.LastIndexOf(s))
                {
                    dataGridView_ans[1, rowIdx].Value = "A";
                    return "不能输入重复答案："+s;
                }
                // Each letter must occur in the BaseModule.SelAnsArray entry for this item's
                // option count, once "/" is removed from that entry.
                if (BaseModule.SelAnsArray[theSubTit.selcount].Replace("/", "").IndexOf(s) == -1)
                {
                    dataGridView_ans[1, rowIdx].Value = "A";
                    return "只能输入：" + BaseModule.SelAnsArray[theSubTit.selcount];
                }
            }

            // An empty answer skips the loop above and is replaced by "A".
            if (tip.Length < 1)
            {
                dataGridView_ans[1, rowIdx].Value = "A";
                return "答案不能为空。";
            }
            else
            {
                dataGridView_ans[1, rowIdx].Value = tip;
            }
            return "";
        }

        private string InspectScore(string tScore,int rowIdx)
        {
            float sco = 0;
            if (float.TryParse(tScore, out sco))
            {
                // A score above the item score, a zero score or text that is not a number resets
                // the cell to the item score and returns a message.
                if(float.Parse(theSubTit.score)<sco)
                {
                    dataGridView_ans[2, rowIdx].Value = Convert.ToDouble(theSubTit.score).ToString();
                    return "分数不能大于本小题分数。";
                }
                else if(sco==0)
                {
                    dataGridView_ans[2, rowIdx].Value = Convert.ToDouble(theSubTit.score).ToString();
                    return "分数不能为0。";
                }
                // Valid scores are rounded down to a multiple of 0.5, with 0.5 as the lowest
                // value. With an item score of 5, 2.7 becomes 2.5 and 0.3 becomes 0.5.
                sco= (int)(sco / (float)0.5) * (float)0.5;
                sco = sco == 0 ? (float)0.5 : sco;
            }
            else
            {
                dataGridView_ans[2, rowIdx].Value = Convert.ToDouble(theSubTit.score).ToString();
                return "必须填写数字。";
            }
            dataGridView_ans[2, rowIdx].Value = Convert.ToDouble(sco).ToString();
            return "";
        }

        private void ucMultiselRulesControl_SizeChanged(object sender, EventArgs e)
        {
            // Columns exist only after InitSelAnsList has run. When present, the answer and score
            // columns are resized with the same formula it uses.
            if (dataGridView_ans.ColumnCount > 0)
            {
                dataGridView_ans.Columns[1].Width = dataGridView_ans.Width / 2 - 42;
                dataGridView_ans.Columns[2].Width = dataGridView_ans.Width / 2 - 42;
            }
            
        }
        #endregion

    }
}
