/*
 * Form for browsing and editing a paper's questions. Creating it sets the shared
 * StaticMedian.is_Useing flag and calls bulid.InterimSave() before any controls exist, and closing
 * it clears the flag. Picking a sub-question in the sub-question grid loads an editor into the
 * goxTitChange group box, which holds at most one editor at a time. Style changes from ucSelStyle1
 * go to whichever editor is currently hosted there. Two header buttons collapse and expand the
 * question-info grid and the sub-question grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    public partial class fmTitListManage : Form
    {
        Panel panelBtn;
        private Panel panelMain;
        private TabControl tabControl1;
        private TabPage tabPaperAttribute;
        private TabPage tabPageTitManage;
        private SplitContainer splitCMain;
        private BasiceButton button1;
        private tabTitInfoData tabTitInfoData1;
        private BasiceButton button2;
        public tabSubTitListData tabSubTitListData1;
        private AfreshBulid bulid = new AfreshBulid();
        private GroupBox goxTitChange;
        private ucSelStyle ucSelStyle1;
        private BasiceButton button4;
        private BasiceButton button3;

        /// <summary>
        /// Both editors are built once with the form and reused for every selection. Whether each
        /// one is in goxTitChange.Controls decides whether it gets style changes.
        /// </summary>
        private ucChangeTit2Sty uc_subManage = new ucChangeTit2Sty();
        private ucReplaceTitle uc_titManage = new ucReplaceTitle(0, 0);

        public fmTitListManage()
        {
            StaticMedian.is_Useing = true;
            bulid.InterimSave();
            InitializeComponent();
            
            // Handlers are attached only after InitializeComponent, because the designer fields
            // are null until it runs.
            this.tabTitInfoData1.selTitEvent += new tabTitInfoData.SelTitEventHandler(this.TabTitInfoData1_selTitEvent);
            this.ucSelStyle1.changeStyEvent += new ucSelStyle.ChangeStyleEventHandler(this.UcSelStyle1_changeStyEvent);
            this.tabSubTitListData1.selSubEvent += new tabSubTitListData.SelSubtitEventHandler(this.TabSubTitListData1_selSubEvent);
            this.FormClosing += new FormClosingEventHandler(this.FmTitListManage_FormClosing);
            // Connects the title editor's onDisposedCfgCtl notification to DisposedUCEvent.
            this.uc_titManage.onDisposedCfgCtl += new DisposedUCEventHandler(DisposedUCEvent);
        }
        /// <summary>
        /// 小题目事件抓取
        /// </summary>
        /// <param name="subtit"></param>
        private void TabSubTitListData1_selSubEvent(SubTitInfo subtit)
        {
            // The editor gets the selected sub-question first. ViewTitChange then uses the same
            // object's tit1tit2seri key and type as the initial style.
            uc_subManage.thisSub = subtit;
            ViewTitChange(true, subtit.tit1tit2seri, subtit.type);
        }

        private void FmTitListManage_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Undoes the flag set in the constructor.
            StaticMedian.is_Useing = false;
        }

        private void UcSelStyle1_changeStyEvent(int in_style)
        {
            try
            {
                // The two checks are independent, so only an editor that is currently hosted
                // receives the new style.
                if (goxTitChange.Controls.Contains(uc_subManage))
                {
                    uc_subManage.ChangeSty(in_style);
                }
                if (goxTitChange.Controls.Contains(uc_titManage))
                {
                    uc_titManage.ChangeInterface(in_style);
                }
            }
            catch (Exception e)
            {
                // The exception is logged rather than rethrown, so a failing editor does not break
                // the form's event handling.
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 大题信息表
        /// </summary>

        private void TabTitInfoData1_selTitEvent(int in_tit, int ctl)
        {
           
        }
        #region 参数修改
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception)
            {
            }
        }
        private void button2_Click(object sender, EventArgs e)
        {
            // The sub-question grid starts hidden in the designer, so the first click shows it. ▲
            // marks the expanded state and ▼ the collapsed one.
            if (tabSubTitListData1.Visible)
            {
                tabSubTitListData1.Visible = false;
                button2.Text = "▼小题信息";
            }
            else
            {
                tabSubTitListData1.Visible = true;
                button2.Text = "▲小题信息";
            }
        }
        private void button1_Click(object sender, EventArgs e)
        {
            // Works the same way as button2_Click, but for the question-info grid, which starts
            // visible.
            if (tabTitInfoData1.Visible)
            {
                tabTitInfoData1.Visible = false;
                button1.Text = "▼大题信息";
            }
            else
            {
                tabTitInfoData1.Visible = true;
                button1.Text = "▲大题信息";
            }
        }

        /// <summary>
        /// Acts only when is_Save is true. ctl 0 does nothing. For ctl 1, the code branches on
        /// whether the key starts with "0.".
        /// </summary>
        public void DisposedUCEvent(object sender,bool is_Save,string tit1tit2seri,int ctl,int titSty,int oldSty = 0)
        {
            try
            {
                if (is_Save)
                {
                    switch (ctl)
                    {
                        case 0:
                            break;
                        case 1:
                            if (tit1tit2seri.StartsWith("0."))
                            {
                            }
                            else
                            {
                                //非0
                            }


                            break;
                    }
                }
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// When is_visitab is false, the method only hides the group box. Otherwise it removes both
        /// editors, resets ucSelStyle1 to the given type, and hosts the sub-question editor only
        /// for keys that do not start with "0.".
        /// </summary>
        private void ViewTitChange(bool is_visitab, string titseri, int type)
        {
            try
            {
                if (is_visitab)
                {
                    goxTitChange.Visible = true;

                    // Removing both editors first keeps the box to one editor and stops the same
                    // control from being added twice.
                    if (goxTitChange.Controls.Contains(uc_subManage))
                    {
                        goxTitChange.Controls.Remove(uc_subManage);
                    }
                    if (goxTitChange.Controls.Contains(uc_titManage))
                    {
                        goxTitChange.Controls.Remove(uc_titManage);
                    }

                    ucSelStyle1.initStyle(type);

                    if (titseri.StartsWith("0."))
                    {
                    }
                    else
                    {
                        //非0
                        goxTitChange.Controls.Add(uc_subManage);
                        uc_subManage.BringToFront();
                        // After BringToFront, docking gives this Fill control the space left below
                        // ucSelStyle1, which is docked Top.
                        uc_subManage.Dock = DockStyle.Fill;
                        // If titseri is missing from SubTitInfoDict, the indexer throws
                        // KeyNotFoundException. The catch below logs it, and the editor stays
                        // added but is not initialised.
                        uc_subManage.InitiaTit2Sty(StaticMedian.SubTitInfoDict[titseri], 0);
                    }
                }
                else {
                    goxTitChange.Visible = false;
                }
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodInfo.GetCurrentMethod().Name);
            }

        }
        #endregion
    }
}
