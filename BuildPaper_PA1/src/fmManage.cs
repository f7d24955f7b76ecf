/*
 * Edits the paper settings and the list of big questions shown as ucTitInfo controls in
 * panel_titList, working on the StaticMedian dictionaries copied from StaticPara. The constructor
 * fills the panel, and the combo boxes and radio buttons write their choices straight into
 * StaticMedian fields. Save rebuilds both StaticMedian dictionaries from the panel's controls and
 * restores the previous entries if that fails; OK saves, then runs AfreshBulidMedian and closes.
 * StaticMedian.is_Useing is set true while the form is open and false on OK or close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    public partial class fmManage : Form
    {

        /// <summary>
        /// Shared by InitTitInfoTab (InterimSave) and button4_Click (AfreshBulidMedian).
        /// </summary>
        AfreshBulid afresh = new AfreshBulid();

        public fmManage()
        {
            InitializeComponent();
            InitTitInfoTab();
            // For ppmode below 2 the add button is hidden and the settings button takes its place.
            if (RibbonX.ppmode < 2)
            {
                btn_addTit.Visible = false;
                button1.Location = btn_addTit.Location;
            }
        }

        /// <summary>
        /// 初始化大题结构面板
        /// </summary>
        public void InitTitInfoTab()
        {
            StaticMedian.is_Useing = true;
            afresh.InterimSave();
            RefershPaperMsg();
            // Both dictionaries are emptied first because Dictionary.Add throws on a key that is
            // already present.
            StaticMedian.TitInfoDict.Clear();
            StaticMedian.SubTitInfoDict.Clear();

            foreach (var subdic in StaticPara.SubTitInfoDict)
            {
                SubTitInfo thesubtit = new SubTitInfo();
                BaseModule.InitSubTitInfo(thesubtit, subdic.Value, true);
                StaticMedian.SubTitInfoDict.Add(thesubtit.tit1tit2seri,
                    thesubtit);
                // One ucTitInfo is created for each sub entry whose key starts with "0."; the next
                // loop reaches these controls by position.
                if (subdic.Key.StartsWith("0."))
                {
                    ucTitInfo nowsubct = new ucTitInfo();
                    panel_titList.Controls.Add(nowsubct);
                    nowsubct.Dock = DockStyle.Top;
                }
            }

            //全新展示所有大题类型
            foreach (var thecon in StaticPara.TitInfoDict)
            {

                TitInfo nowcontrol_t = new TitInfo();
                BaseModule.InitTitInfo(nowcontrol_t, thecon.Value);
                StaticMedian.TitInfoDict.Add(thecon.Key, nowcontrol_t);
                ucTitInfo theControl =
                    (ucTitInfo)panel_titList.Controls[nowcontrol_t.tit1seri - 1];
                theControl.InitTitInfo(nowcontrol_t.tit1seri);
                // With Dock Top, the control brought to front last is laid out lowest, so the
                // questions stack in dictionary order.
                theControl.BringToFront();
            }
            // Recomputes the per-question and paper totals from the controls just filled.
            UpdateNumSco();
        }

        private void RefershPaperMsg()
        {

            // The handlers are detached so that filling the controls below does not write values
            // back into StaticMedian; they are reattached at the end.
            cBox_size.SelectedIndexChanged -= cBox_size_SelectedIndexChanged;
            cBox_head.SelectedIndexChanged -= cBox_head_SelectedIndexChanged;

            txt_PaperName.Text = StaticMedian.docName;

            //装载继续格式列表
            List<ListItem> datasourceStyle = new List<ListItem>();
            datasourceStyle.Add(new ListItem("A4/16K 大边距", "A4_B"));
            datasourceStyle.Add(new ListItem("A4/16K 小边距", "A4_S"));
            datasourceStyle.Add(new ListItem("A3/8k 两栏", "A3_2"));
            datasourceStyle.Add(new ListItem("A3/8k 三栏", "A3_3"));

            cBox_size.DataSource = datasourceStyle;
            // PgCircle 2 with width 17.4 selects index 1 (A4 small margin), PgCircle 2 otherwise
            // index 0, PgCircle 4 index 2 (A3 two columns), and any other value index 3.
            cBox_size.SelectedIndex = StaticMedian.PgCircle == 2 ?
                (StaticMedian.PaperWidth == 17.4f ? 1 : 0) :
                (StaticMedian.PgCircle == 4 ? 2 : 3);

            cBox_head.DataSource = new string[] { "学号", "二维码" };
            // StuNumMode "qr" shows the QR code option; any other value shows the student number
            // option.
            cBox_head.Text = StaticMedian.StuNumMode == "qr" ? "二维码" : "学号";

            rbtn_Online.Checked = StaticMedian.MarkingStyle == "Online";
            rbtn_absence.Checked = StaticMedian.is_absence;

            cBox_size.SelectedIndexChanged += cBox_size_SelectedIndexChanged;
            cBox_head.SelectedIndexChanged += cBox_head_SelectedIndexChanged;
        }

        private void rbtn_Online_Click(object sender, EventArgs e)
        {
            // Toggles between the two styles; any other stored value becomes "Onpaper".
            StaticMedian.MarkingStyle = 
                (StaticMedian.MarkingStyle == "Onpaper") ?
                "Online": "Onpaper";

            // Checked is set from the stored state because a lone radio button cannot be cleared
            // by clicking it again.
            rbtn_Online.Checked = StaticMedian.MarkingStyle == "Online";
        }

        private void rbtn_absence_Click(object sender, EventArgs e)
        {
            // Same toggle pattern as rbtn_Online_Click, for the absence flag.
            StaticMedian.is_absence = !StaticMedian.is_absence;
            rbtn_absence.Checked = StaticMedian.is_absence;
        }


        private void cBox_head_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With a string array as data source, SelectedValue is the shown string: the student
            // number option maps to "mix", the QR option to "qr".
            StaticMedian.StuNumMode = cBox_head.SelectedValue.ToString()
                == "学号" ? "mix" : "qr";
        }

        private void cBox_size_SelectedIndexChanged(object sender, EventArgs e)
        {
            // For example "A3_3" gives PaperSize "A3", PgCircle 6, PgBoundry "large" and LineSeal
            // 1, while "A4_S" gives "A4", 2, "small" and the LineSeal from StaticPara.
            string datasource = (cBox_size.SelectedItem as ListItem).Value;
            StaticMedian.PaperSize = datasource.Substring(0, 2);
            StaticMedian.PgCircle = StaticMedian.PaperSize == "A4" ? 2
                : (datasource == "A3_2" ? 4 : 6);
            StaticMedian.PgBoundry = datasource == "A4_S" ? "small" : "large";
            if (StaticMedian.PgCircle > 2)
            {
                StaticMedian.LineSeal = 1;
            }
            else
            {
                StaticMedian.LineSeal = StaticPara.LineSeal;
            }
        }

        /// <summary>
        /// 点击后出现更多设置
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // Opens a modal dialog that hosts a BasicUserControl in ManagePaper mode; it is the
            // only content of the dialog, whose width follows the control.
            BasiceForm thefm = new BasiceForm();
            thefm.Text = "试卷信息设置";
            BasicUserControl baseUc =
                new BasicUserControl(new SubTitInfo(), MainControl.ManagePaper);
            baseUc.onDisposedUC += BaseUc_onDisposedUC;
            thefm.panel_Main.Controls.Add(baseUc);
            baseUc.Dock = DockStyle.Top;
            baseUc.BringToFront();
            thefm.Width = baseUc.Width;
            thefm.ShowDialog(this);
        }

        private void BaseUc_onDisposedUC(object sender, bool is_Save,
                                             string tit1tit2seri, int ctl,
                                             int titSty, int titOld=0)
        {
            // The paper fields are reloaded from StaticMedian whenever the control is disposed,
            // whatever is_Save says.
            RefershPaperMsg();

        }

        /// <summary>
        ///添加新大题
        /// </summary>
        private void btn_addTit_Click(object sender, EventArgs e)
        {
            // The new question is added as one more docked control and brought to front, so it
            // appears at the bottom of the list.
            ucTitInfo nowSUC = new ucTitInfo();
            panel_titList.Controls.Add(nowSUC);
            nowSUC.Dock = DockStyle.Top;

            TitInfo newTit = new TitInfo();
            // Numbers follow the current count: with 3 questions the new one is 4.
            newTit.tit1seri = (StaticMedian.TitInfoDict.Count()) + 1;
            newTit.tit1type = 3001;
            newTit.charnums = 4;
            newTit.tit2nums = 1;
            newTit.tit2score = 1;
            newTit.seldirection = 0;

            SubTitInfo nesubtit = new SubTitInfo();
            // This overload builds the question's own sub entry from newTit, which is also added
            // to SubTitInfoDict.
            BaseModule.InitSubTitInfo(nesubtit, newTit);
            StaticMedian.SubTitInfoDict.Add(nesubtit.tit1tit2seri, nesubtit);
            StaticMedian.TitInfoDict.Add(newTit.tit1seri, newTit);

            nowSUC.InitTitInfo(newTit.tit1seri);
            nowSUC.BringToFront();
        }

        /// <summary>
        /// 删除某大题内容
        /// </summary>
        public void DeleteTit(int tit1num)
        {
            // The controls are copied to a list first because removing from panel_titList.Controls
            // while iterating it directly would change the collection under the loop. The
            // dictionaries are not touched here; SaveChange rebuilds them from the controls left.
            foreach (var twocontrol in panel_titList.Controls.Cast<Control>().ToList())
            {
                ucTitInfo subtitInfoControl = twocontrol as ucTitInfo;
                if (subtitInfoControl.tabSubTitListData1.
                        theTitInfo.tit1seri == tit1num)
                {
                    panel_titList.Controls.Remove(subtitInfoControl);
                }
                else if (subtitInfoControl.tabSubTitListData1.
                        theTitInfo.tit1seri > tit1num)
                {
                    // Later questions move up by one: deleting 2 of 4 turns 3 into 2 and 4 into 3.
                    subtitInfoControl.changeTit
                    (subtitInfoControl.tabSubTitListData1.theTitInfo.tit1seri - 1);
                }

            }
        }

        /// <summary>
        /// 保存按钮
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            SaveChange();
        }

        private bool SaveChange()
        {
            // Snapshots of the current entries, used by the catch block to restore both
            // dictionaries.
            var titBackup = StaticMedian.TitInfoDict.ToList();
            var subTitBackup = StaticMedian.SubTitInfoDict.ToList();
            try
            {
                // Large margin or an A3/8K paper gives 15.4, replaced by 16 for PgCircle 4 and 12
                // for PgCircle 6. A small margin gives 16.4 when LineSeal is 1, otherwise 17.4,
                // the value RefershPaperMsg checks for.
                if (StaticMedian.PgBoundry == "large"
                    || StaticMedian.PaperSize == "A3"
                    || StaticMedian.PaperSize == "8K")
                {
                    StaticMedian.PaperWidth = 15.4f;
                    if (StaticMedian.PgCircle == 4)
                    {
                        StaticMedian.PaperWidth = 16;
                    }
                    else if (StaticMedian.PgCircle == 6)
                    {
                        StaticMedian.PaperWidth = 12;
                    }
                }
                else if (StaticMedian.PgBoundry == "small")
                {
                    if (StaticMedian.LineSeal == 1)
                    {
                        StaticMedian.PaperWidth = 16.4f;
                    }
                    else
                    {
                        StaticMedian.PaperWidth = 17.4f;
                    }
                }

                // Both dictionaries are rebuilt only from the panel's controls. An exception, such
                // as a duplicate key, is logged and shown, and the previous entries are restored.
                StaticMedian.TitInfoDict.Clear();
                StaticMedian.SubTitInfoDict.Clear();
                foreach (var theTitSubControl in panel_titList.Controls)
                {
                    ucTitInfo itemControl = theTitSubControl as ucTitInfo;

                    TitInfo newTitinfo = new TitInfo();
                    BaseModule.InitTitInfo(newTitinfo, itemControl.tabSubTitListData1.theTitInfo);

                    // Each control contributes its own sub entry and then a copy of every entry in
                    // its subTitDic, all under their tit1tit2seri keys.
                    StaticMedian.SubTitInfoDict.Add
                        (itemControl.theTitSub.tit1tit2seri,
                        itemControl.theTitSub);
                    StaticMedian.TitInfoDict.Add(
                        newTitinfo.tit1seri, newTitinfo);

                    foreach (var subTitInfo
                        in itemControl.tabSubTitListData1.subTitDic.Values)
                    {
                        SubTitInfo thesubtit = new SubTitInfo();
                        BaseModule.InitSubTitInfo(thesubtit, subTitInfo, true);
                        StaticMedian.SubTitInfoDict.Add(thesubtit.tit1tit2seri,
                        thesubtit);
                    }


                }
                return true;
            }
            catch (Exception ex)
            {
                // Logs the error, puts back the snapshotted entries, shows the message, and
                // returns false so the caller can keep the form open.
                ThisAddIn.log.WirteLog(MessageType.Error,
                    "信息转录错误"+ex.ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
                StaticMedian.TitInfoDict.Clear();
                foreach (var kv in titBackup)
                {
                    StaticMedian.TitInfoDict.Add(kv.Key, kv.Value);
                }
                StaticMedian.SubTitInfoDict.Clear();
                foreach (var kv in subTitBackup)
                {
                    StaticMedian.SubTitInfoDict.Add(kv.Key, kv.Value);
                }
                MessageBox.Show(this, "信息转录错误：" + ex.Message);
                return false;
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            // The flag is cleared before saving and set back to true if saving fails, so the form
            // stays open in its editing state.
            StaticMedian.is_Useing = false;
            if (!SaveChange())
            {
                StaticMedian.is_Useing = true;
                return;
            }
            // The rebuild runs only after a successful save; closing then raises FormClosed, which
            // clears the flag again.
            afresh.AfreshBulidMedian();
            this.Close();
        }

        #region

        /// <summary>
        /// 更新总分数
        /// </summary>
        public void UpdateNumSco()
        {
            float sumSco = 0;
            int big_1seri = 0;
            // With no questions the labels are left as they are.
            if (StaticMedian.TitInfoDict.Count == 0)
            {

            }
            else
            {
                foreach (var theTitSubControl in panel_titList.Controls)
                {
                    ucTitInfo subtitInfoControl = theTitSubControl as ucTitInfo;
                    // Each question's total and small-question count are reset and rebuilt from
                    // its subTitDic.
                    subtitInfoControl.tabSubTitListData1.theTitInfo.totscores = 0f;
                    subtitInfoControl.tabSubTitListData1.theTitInfo.tit2nums = 0;
                    foreach (SubTitInfo subTitInfo
                        in subtitInfoControl.tabSubTitListData1.subTitDic.Values)
                    {
                        big_1seri = int.Parse(subTitInfo.tit1tit2seri.Split('.')[0]);

                        // An entry counts as a new small question when tit2seri has no dot, ends
                        // in ".1", or is type 7001: "3" and "3.1" count, "3.2" does not.
                        if (subTitInfo.tit2seri.Split('.').Count() == 1
                            || subTitInfo.tit2seri.EndsWith(".1")
                            || subTitInfo.type == 7001)
                        {
                            subtitInfoControl.tabSubTitListData1.theTitInfo.tit2nums++;
                        }


                        if (BaseModule.s_Between(subTitInfo.type, 4000, 6000))//如果是条形码
                        {
                            // Without mutilscostp the score string is used; otherwise the first
                            // value of each array is added.
                            if (subTitInfo.mutilscostp == null)
                            {
                                sumSco += float.Parse(subTitInfo.score);
                                subtitInfoControl.tabSubTitListData1.theTitInfo.totscores += float.Parse(subTitInfo.score);
                            }
                            else
                            {

                                foreach (float[] mutisco in subTitInfo.mutilscostp)
                                {
                                    sumSco += mutisco[0];
                                    subtitInfoControl.tabSubTitListData1.theTitInfo.totscores += mutisco[0];
                                }
                            }
                        }
                        else //非条形码
                        {
                            subtitInfoControl.tabSubTitListData1.theTitInfo.totscores += float.Parse(subTitInfo.score);
                            sumSco += float.Parse(subTitInfo.score);
                        }
                        // After the loop tit2score holds the score of the last entry visited.
                        subtitInfoControl.tabSubTitListData1.theTitInfo.tit2score = float.Parse(subTitInfo.score);
                        // The question's label is read from TitInfoDict using the control's Tag as
                        // key.
                        subtitInfoControl.lbl_sumsco.Text = "共" + StaticMedian.TitInfoDict[(int)subtitInfoControl.Tag].totscores.ToString() + "分";
                    }

                }
                lbl_sumsco.Text = "总分：" + sumSco + " 分";
                this.Update(); this.Refresh();
            }
        }
        #endregion

        private void fmManage_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clears the flag however the form is closed.
            StaticMedian.is_Useing = false;
        }
    }
}
