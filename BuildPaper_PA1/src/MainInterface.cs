/*
 * Drives the paper-building panel that sits beside a Word document. It copies start-up settings
 * into StaticPara, builds the parameter form and the title grid, and turns grid edits,
 * context-menu actions and editor callbacks into changes in Word through BaseModule and helper
 * classes. Most state is shared through static holders: StaticPara's title list, dictionaries and
 * revision queue, RibbonX.ppmode and MsgForm.re_edit. The captions of btn_nxt and btn_card also
 * record which step the user is in, and many branches test them. The constructor must call
 * GetPaperInfo before MainInit, and EnabledOperationalZone locks and unlocks the controls around
 * each long Word operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office;
using Word = Microsoft.Office.Interop.Word;
using System.Reflection;
using System.Runtime.InteropServices;
using Gma.QrCodeNet.Encoding;
using Gma.QrCodeNet.Encoding.Windows.Render;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Drawing.Imaging;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Core;
using O2S.Components.PDFRender4NET;

namespace BuildPaper_PA1
{
    /// <summary>
    /// MainInterface 主交互部分
    /// </summary>
    public partial class MainInterface : UserControl
    {
        //全局变量
        public ReCreatPaper recreat = null;
        /// <summary>
        /// Parameter form shown at the start of a fresh paper. MainInit creates it once and on
        /// later calls only runs InitConf to reset its values; both Init methods remove it from
        /// panel_Main once its settings have been read.
        /// </summary>
        public ucParamConfig uc_ParameterConf = null;
        /// <summary>
        /// Grid user control holding one row per title. MainInit builds a new one on every call and
        /// ReEditPaper re-adds it, so references to an older instance must not be kept.
        /// </summary>
        public ucDataGridView ucDataGrid = null;
        /// <summary>
        /// Shortcut to ucDataGrid.dGridView. It must be reassigned whenever ucDataGrid is replaced,
        /// as MainInit and ReEditPaper do, because the cell handlers index rows through dGrid.
        /// </summary>
        public DataGridView dGrid = null;
        /// <summary>
        /// Answer-check panel. LoadAnsConfirmPanel creates it in place of the grid and MainInit
        /// removes it again; M2M3PrepareUpload reads its panel_pdf in four-page layouts, so it must
        /// exist before that call.
        /// </summary>
        public ucAnschkControl uc_AnsData = null;
        /// <summary>
        /// Word refresh helper. Both Init methods create a new one, and the grade checkbox,
        /// num_ValueChanged, IfM1Refresh and DisposedUCEvent call through it, so one of those Init
        /// methods must have run first.
        /// </summary>
        public RefreshTitInfo base_RefershTitInfo = null;
        /// <summary>
        /// Knowledge-point form, kept across btn_Know_Click calls and dropped once the static
        /// thisclose flag on ucKnowLedgePoint reports it closed.
        /// </summary>
        public ucKnowLedgePoint KpFm = null;
        /// <summary>
        /// Coordinate-check dialog, built on the first btn_axisconfirm_Click and reused afterwards
        /// with the same FormClosed handler.
        /// </summary>
        public AxisConfirm axisChk = null;
        /// <summary>
        /// Writes the model files and the flow-control JSON. M2M3PrepareUpload creates a new one if
        /// this has been set to null.
        /// </summary>
        public SaveAllModel saveModel = new SaveAllModel();
        /// <summary>
        /// Checker used by IsSubTitRange. It is created there on first use and replaced by
        /// ReEditPaper.
        /// </summary>
        public JudCreateNxtPaper expPaper;

        /// <summary>
        /// Row index handed to the knowledge-point form in btn_Know_Click.
        /// </summary>
        public int currentRowIdx = 0;
        /// <summary>
        /// Message control that fills panel_msg. Almost every step reports progress or errors
        /// through its writeMsg, and DisposedUCEvent and ReEditPaper read its msg field to learn
        /// whether the last message was an error.
        /// </summary>
        public ucMessageTitle uc_MsgTit = new ucMessageTitle();
        public JudCreateNxtPaper JudNxtPaper = new JudCreateNxtPaper();
        /// <summary>
        /// Set once M2M3PrepareUpload has succeeded from the coordinate check. Later checks then
        /// reuse the generated model, and a failed attempt leaves it false so the next press tries
        /// again.
        /// </summary>
        public bool jsonGenerated = false;
        /// <summary>
        /// Colours in the integer form Word uses, built by colorFormat. colorB is applied by
        /// scopeNewFmt and colorScope0 by scopeOldFmt.
        /// </summary>
        int colorA = colorFormat(200, 200, 250);
        int colorB = colorFormat(0, 0, 0);
        int colorScope0 = colorFormat(124, 252, 0);
        int colorScope1 = colorFormat(255, 0, 255);
        /// <summary>
        /// Knowledge fetcher. btn_AIKn_Click creates a new one on each press.
        /// </summary>
        public AIGetKnowledge AIKnowledge = null;

        /// <summary>
        /// Word常量
        /// </summary>
        public const int wdCharacter = 1;
        /// <summary>
        /// These integers match Word's own enumeration values, so they can be passed where the
        /// interop accepts plain numbers, as MoveUp and EndKey do below.
        /// </summary>
        public const int wdExtent = 1;
        public const int wdExtend = 1;
        public const int wdGoToBookmark = -1;
        public const int wdLine = 5;
        public const int wdCell = 12;
        public const int wdTableFormatSimple2 = 2;
        public const int wdAlignParagraphRight = 2;
        public const int wdYellow = 7;
        public const int wdToggle = 9999998;
        public const int wdAlignParagraphCenter = 1;
        public const int wdSentence = 3;
        /// <summary>
        /// Unit for MoveUp in changeTit_changeName, which steps the selection back one paragraph
        /// into the title table.
        /// </summary>
        public const int wdParagraph = 4;
        /// <summary>
        /// Passed to Selection.EndKey to move the cursor to the end of the whole document.
        /// </summary>
        public const int wdStory = 6;
        public const int wdMove = 0;

        /// <summary>
        /// Win32 call that MainInit uses to bring the Word window to the front after FindWindow has
        /// found it.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Win32 window lookup by class and title. It returns a zero handle when nothing matches,
        /// and a null class matches any class, which is how FindMainProcess tests whether the main
        /// program's window still exists.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// 控件部分
        /// </summary>
        public MainInterface()
        {
            InitializeComponent();
            // Must run before MainInit, which reads StaticPara.sCourse, StaticPara.SpecialTest and
            // RibbonX.ppmode, all of which GetPaperInfo fills.
            GetPaperInfo();
            MainInit();
        }

        #region 全局控件事件
        /// <summary>
        /// 设置主界面信息
        /// </summary>
        public void MainInit()
        {
            try
            {
                // The grade option is made visible here and disabled a few lines below. It shows
                // but cannot be toggled until EnabledOperationalZone enables it again.
                this.cbox_TitGrade.Visible = true;
                //激活word
                IntPtr ptr2 = FindWindow("OpusApp", "Microsoft Word");
                if (ptr2 != IntPtr.Zero)
                {
                    SetForegroundWindow(ptr2);
                }
                BaseModule.wdapp.ScreenUpdating = true;
                this.cbox_TitGrade.Enabled = false;
                // Clears revisions still queued from an earlier session so they do not carry over
                // into a fresh start.
                StaticPara.ToBeRevised.Clear();

                //panel_msg 添加message 设置消息显示框
                if (uc_MsgTit == null)
                {
                    // The field initialiser already creates this control, so this only covers the
                    // case where it was set to null.
                    uc_MsgTit = new ucMessageTitle();
                }
                // Added to panel_msg and then brought to the front with Dock Fill. A front-most
                // filled control docks last, so it takes whatever space panel_docmsg and tb_totsco
                // leave free.
                this.panel_msg.Controls.Add(uc_MsgTit);
                btn_nxt.Text = "下一步";
                uc_MsgTit.Dock = DockStyle.Fill;
                uc_MsgTit.BringToFront();

                //清空答案配置面板
                if (uc_AnsData != null)
                {
                    // The answer panel from an earlier export is taken out so that the grid can
                    // have panel_data again.
                    panel_data.Controls.Remove(uc_AnsData);
                }
                uc_AnsData = null;

                //初始化全局变量
                BaseModule.InitialType();

                //重新编辑状态 或者 智能制卷状态
                if (MsgForm.re_edit == 1 || MsgForm.re_edit == 2)
                {
                    // Both states skip the parameter form. They clear tempFolder, create the
                    // ReCreatPaper that ReEditPaper later reads from, hide add and back
                    // navigation, and return early, waiting for Next.
                    cbox_TitGrade.Visible = false;
                    // Modes 1 and 0 both show the rename button disabled, in the add button's
                    // place; mode 0 also hides the grade option.
                    if (RibbonX.ppmode == 1)
                    {
                        btn_changeName.Visible = true;
                        btn_changeName.Enabled = false;
                        btn_changeName.Location = btn_add.Location;
                    }
                    else if (RibbonX.ppmode == 0)
                    {
                        btn_changeName.Visible = true;
                        btn_changeName.Enabled = false;
                        btn_changeName.Location = btn_add.Location;
                        cbox_TitGrade.Visible = false;
                    }
                    // Files left in tempFolder by an earlier run are removed before ReCreatPaper
                    // reads the saved paper.
                    ClearSpecFolder(StaticPara.tempFolder);
                    recreat = new ReCreatPaper();
                    btn_add.Visible = false;
                    lb_totsco.Visible = false;
                    btn_back.Visible = false;
                    btn_back.Enabled = false;
                    JudNxtPaper = new JudCreateNxtPaper();
                    uc_MsgTit.writeMsg(MessageType.Info, "点击“下一步”开始在原试卷基础上进行编辑。", Color.Black);
                    return;
                }

                //设置特殊考试文件
                if (StaticPara.SpecialTest > 0)
                {
                    // SpecialTest values come from GetPaperInfo. Value 1 gets its own prompt and
                    // returns; values 2 and 4 keep the total-score label and fall through to the
                    // normal setup below.
                    cbox_TitGrade.Visible = false;
                    panel_data.Visible = false;
                    panel_msg.Visible = true;
                    btn_add.Visible = false;
                    btn_changeName.Visible = false;
                    lb_totsco.Visible = false;
                    btn_back.Enabled = false;
                    checkBox_AIKn.Visible = false;
                    if (StaticPara.SpecialTest == 1)
                    {
                        uc_MsgTit.writeMsg(MessageType.Remind, "点击“下一步”开始创建文言文断句试卷。", Color.Black);
                        return;
                    }
                    else if (StaticPara.SpecialTest == 2 || StaticPara.SpecialTest == 4)
                    {
                        lb_totsco.Visible = true;
                        checkBox_AIKn.Visible = false;
                    }
                }
                //未进入特殊试卷制作 setButtons
                btn_card.Visible = false;
                btn_back.Enabled = false;
                // Mode 2 shows add and rename. The other modes hide them and show the AI knowledge
                // option instead, ticked by default only for the course numbers listed in
                // AISupport.
                if (RibbonX.ppmode != 2)
                {
                    btn_add.Visible = false;
                    btn_changeName.Visible = false;
                    checkBox_AIKn.Visible = true;
                    checkBox_AIKn.Text = "人工智能匹配知识点";
                    // Placed 138 pixels left of panel2 so that it sits beside the total-score
                    // area; btn_AIKn is given the same left edge and stays hidden until needed.
                    checkBox_AIKn.Left = panel2.Left - 138;
                    // Contains here is the LINQ extension on arrays. For example, sCourse 4 ticks
                    // the option and sCourse 1 clears it.
                    int[] AISupport = { 2, 4, 5 };
                    if (AISupport.Contains(StaticPara.sCourse))
                    {
                        checkBox_AIKn.Checked = true;
                    }
                    else
                    {
                        checkBox_AIKn.Checked = false;
                    }
                    btn_AIKn.Text = "刷新知识点";
                    btn_AIKn.Left = checkBox_AIKn.Left;
                    btn_AIKn.Visible = false;
                }
                else
                {
                    btn_add.Visible = true;
                    btn_changeName.Visible = true;
                }
                // Repeats the rename-button rule for modes 1 and 0 on this path, undoing the hide
                // just above, so in those modes rename is visible but disabled.
                if (RibbonX.ppmode == 1)
                {
                    btn_changeName.Visible = true;
                    btn_changeName.Enabled = false;
                    btn_changeName.Location = btn_add.Location;
                }
                else if (RibbonX.ppmode == 0)
                {
                    btn_changeName.Visible = true;
                    btn_changeName.Enabled = false;
                    btn_changeName.Location = btn_add.Location;
                    cbox_TitGrade.Visible = false;
                }
                // Placed after the mode branch because that branch turns checkBox_AIKn back on for
                // every mode except 2, even for special tests 2 and 4.
                if (StaticPara.SpecialTest == 2 || StaticPara.SpecialTest == 4)
                {
                    lb_totsco.Visible = true;
                    checkBox_AIKn.Visible = false;
                }

                // Both panels stay hidden until InitializeDocCfg or ReInitializeDocCfg shows them
                // after the parameters have been taken.
                panel_data.Visible = false;
                panel_msg.Visible = false;

                //创建uc_ParameterConf 放入panel_Main
                if (uc_ParameterConf == null)
                {
                    // Built once; later calls go to InitConf in the else branch, which keeps the
                    // same instance but resets its values for the new run.
                    uc_ParameterConf = new ucParamConfig();
                }
                else
                {
                    uc_ParameterConf.InitConf();
                }

                // Docked at the top of panel_Main. panel_msg and panel_data are hidden at this
                // point, so the form has the panel to itself.
                panel_Main.Controls.Add(uc_ParameterConf);
                uc_ParameterConf.Dock = DockStyle.Top;


                //刷新datagridview
                ThisAddIn.log.WirteLog(MessageType.Pass, "初始化datagridview", MethodBase.GetCurrentMethod().Name);
                // The old grid is removed and a fresh ucDataGridView is built on every MainInit,
                // so no rows from an earlier paper stay on screen.
                if (panel_data.Controls.Contains(ucDataGrid))
                {
                    panel_data.Controls.Remove(ucDataGrid);
                }
                ucDataGrid = new ucDataGridView();
                ucDataGrid.Dock = DockStyle.Fill;
                panel_data.Controls.Add(ucDataGrid);

                //主面板控件添加
                if (StaticPara.subTitLst.Count > 0)
                {
                    // ResetParameters runs only when a title list from before is still present.
                    StaticPara.ResetParameters();
                }


                // dGrid has to follow the new grid instance, because the handlers that
                // dDataEventHandling attaches use dGrid for their row lookups.
                dGrid = ucDataGrid.dGridView;
                // Each setup starts with one paper copy. Btn_Click, ConfirmTheChange and
                // CheckQrBkmk later compare this count with the qr1 to qrN bookmarks in Word.
                StaticPara.PaperNum = 1;

            }
            catch (Exception e)
            {
                // Any failure leaves the panel partly set up. The user sees a short notice and the
                // exception text goes to the log.
                MessageBox.Show("初始化界面失败！", "提示");
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
            }
        }

        /// <summary>
        /// 下一步按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void btn_nxt_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 下一步按钮框改变事件，应对更改按钮标题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void btn_nxt_TextChanged(object sender, EventArgs e)
        {
            // btn_nxt.Text stands for the current step, so every caption change relabels btn_back
            // to match. Setup captions offer returning to the settings, export confirmation offers
            // re-editing, and the export captions offer going back a paper only when there is more
            // than one.
            switch (btn_nxt.Text)
            {
                case "确认修改":
                case "下一步":
                case "创建答题卡":
                    btn_back.Text = "返回设置";
                    break;
                case "确认导出":
                case "重新导出":
                    is_changeName();
                    // Both export captions run is_changeName first. The re-export caption also
                    // calls refreshUpload, which moves the files that UploadModel set aside back
                    // into saveFolder.
                    if (btn_nxt.Text == "重新导出")
                    {
                        refreshUpload();
                    }
                    btn_back.Text = "重新编辑";
                    break;
                case "导出答题卡":
                case "导出试卷":
                    // For example, with PaperNum 2 the back button reads 上一步, and ResetAll then
                    // returns to the first copy instead of clearing the whole paper.
                    if (StaticPara.PaperNum > 1)
                    {
                        btn_back.Text = "上一步";
                    }
                    else
                    {
                        btn_back.Text = "返回设置";
                    }
                    break;
                case "生成试卷":
                    btn_back.Text = "返回设置";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 上一步按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void btn_back_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 试卷模式转换按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void btn_card_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 添加新大题按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void btn_add_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 测试模式
        /// </summary>
        public virtual void Auto_Test()
        {
        }
        /// <summary>
        /// 添加新大题按钮标题改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_add_VisibleChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 坐标配置界面按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void btn_axisconfirm_Click(object sender, EventArgs e)
        {
            // The three buttons stay disabled while the model is built and the dialog is open. The
            // finally block enables them again on success, on early return and on error.
            btn_axisconfirm.Enabled = false;
            btn_nxt.Enabled = false;
            btn_back.Enabled = false;
            try
            {
                // The model is generated only once per session of checks. A false result from
                // M2M3PrepareUpload leaves jsonGenerated unset so the next press retries, and the
                // return still passes through finally.
                if (!jsonGenerated)
                {
                    if (!M2M3PrepareUpload())
                    {
                        return;
                    }
                    jsonGenerated = true;
                }

                uc_MsgTit.writeMsg(MessageType.Remind, "坐标确认 . . .", Color.Black);
                // The dialog and its FormClosed handler are created together only once, so
                // reopening the dialog does not attach the handler a second time.
                if (axisChk == null)
                {
                    axisChk = new AxisConfirm();
                    // 设置窗口的起始位置为屏幕中央
                    axisChk.StartPosition = FormStartPosition.CenterScreen;
                    axisChk.FormClosed += new FormClosedEventHandler(AxisChk_FormClosed);
                }
                // Shown modally, with the panel held by RibbonX.uc_Main as owner. The lines below
                // run only after the dialog has been closed.
                axisChk.ShowDialog(RibbonX.uc_Main);

                // Emptied after the check so that the progress bar starts from zero for the export
                // that follows.
                proBar.Value = 0;
                proBar.Refresh();
                uc_MsgTit.writeMsg(MessageType.Remind, "请确认卷面格式。若需要调整，点击“重新编辑”回到编辑界面。\r\n若无需调整点击“确认导出”上传数据。", Color.Black);

            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                btn_nxt.Enabled = true;
                btn_back.Enabled = true;
                btn_axisconfirm.Enabled = true;

                // Screen updating is turned back on even when preparation failed while it was
                // switched off.
                BaseModule.wdapp.ScreenUpdating = true;

            }
        }

        /// <summary>
        /// Runs each time the coordinate dialog closes. A document that is already read-only is
        /// left untouched.
        /// </summary>
        public void AxisChk_FormClosed(object sender, FormClosedEventArgs e)
        {
            // 重新设置文档可编辑性，禁止回车键输入
            if (BaseModule.wdapp.ActiveDocument.ProtectionType != WdProtectionType.wdAllowOnlyReading)
            {
                // The current selection is marked editable by everyone before read-only protection
                // is applied, so that range stays editable under the protection;
                // ShadeEditableRanges 0 hides Word's shading of such ranges.
                BaseModule.wdapp.Selection.Editors.Add(WdEditorType.wdEditorEveryone);
                BaseModule.wdapp.ActiveDocument.Protect(WdProtectionType.wdAllowOnlyReading, Missing.Value, BaseModule.DocPassword);
                BaseModule.wdapp.ActiveWindow.View.ShadeEditableRanges = 0;
            }
        }

        /// <summary>
        /// 大题识别情况
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            // Opens the management form modally. button1 is created hidden in the layout, so this
            // only runs after it has been made visible.
            fmManage fm1 = new fmManage();
            fm1.ShowDialog(this);
        }
        /// <summary>
        /// 大题分数配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbox_TitGrade_CheckedChanged(object sender, EventArgs e)
        {
            // Ticked recalculates numbering and scores through the grid. Unticked deletes the
            // title grades from Word through base_RefershTitInfo, so one of the Init methods must
            // have set that helper first.
            StaticPara.IsTitGradeVisible = cbox_TitGrade.Checked;
            if (StaticPara.IsTitGradeVisible)
            {
                ucDataGrid.UpdateNumSco();
            }
            else
            {
                // The whole panel is disabled during DeltitGrade so that no other click can start
                // a Word change halfway through the deletion.
                this.Enabled = false;
                base_RefershTitInfo.DeltitGrade();
                this.Enabled = true;
            }
        }
        /// <summary>
        /// 関閉事件
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Works only on an explicit dispose with components present: the clipboard is cleared,
            // the components released and the main program notified before the base class
            // disposes.
            if (disposing && (components != null))
            {
                try
                {
                    // Clipboard.Clear can throw when another process holds the clipboard. The
                    // error is swallowed so that disposal always continues.
                    Clipboard.Clear();
                }
                catch
                {
                }
                components.Dispose();
                ThisAddIn.log.WirteLog(MessageType.Pass, "You are closing word ", MethodBase.GetCurrentMethod().Name);
                // Sends its notice using the same identifier string that FindMainProcess passes to
                // FindWindow as a window title.
                RibbonX.SndMsg("6E4C0B34-27A4-47AD-B7A3-ED96FE45EF72", 600, 1, 1);
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// 选择DataGridView事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void dGrid_CellMouseDownCard(object sender, MouseEventArgs e)
        {
            // Only right clicks act. contextMS_object.Tag must already hold the clicked row's key
            // in SubTitInfoDict, or the lookup below throws.
            if (e.Button == MouseButtons.Right)
            {
                SubTitInfo si = StaticPara.SubTitInfoDict[contextMS_object.Tag.ToString()];
                // Big-question header rows, whose key starts with "0.", get no subject menu.
                if (si.tit1tit2seri.StartsWith("0.")) { return; }
                // Only the two combined courses 101 and 102 offer a subject choice; any other
                // course returns without a menu. Each item's Tag receives the number that
                // m_object1_Click later parses into subobject.
                if (StaticPara.sCourse == 101)
                {
                    this.m_object1.Text = "政治";
                    this.m_object2.Text = "历史";
                    this.m_object3.Text = "地理";
                    this.m_object1.Tag = 7;
                    this.m_object2.Tag = 8;
                    this.m_object3.Tag = 9;
                }
                else if (StaticPara.sCourse == 102)
                {
                    this.m_object1.Text = "物理";
                    this.m_object2.Text = "化学";
                    this.m_object3.Text = "生物";
                    this.m_object1.Tag = 4;
                    this.m_object2.Tag = 5;
                    this.m_object3.Tag = 6;
                }
                else
                {
                    return;
                }
                // Shown at the cursor, because Control.MousePosition gives screen coordinates,
                // which is what Show expects here.
                contextMS_object.Show(Control.MousePosition.X, Control.MousePosition.Y);
            }
        }

        private void m_object1_Click(object sender, EventArgs e)
        {
            // Shared handler for all three subject items; the clicked item's Tag, set in
            // dGrid_CellMouseDownCard, decides the subject.
            ToolStripMenuItem tMI = sender as ToolStripMenuItem;
            string titname = (contextMS_object.Tag.ToString());
            SubTitInfo si = StaticPara.SubTitInfoDict[titname];
            // The subject is written to the shared SubTitInfo before any upload, so it is kept
            // even when the upload is skipped or fails.
            si.subobject = int.Parse(tMI.Tag.ToString());
            AIGetKnowledge agk = new AIGetKnowledge();
            
            // After an AI timeout, no single upload is attempted.
            if (StaticPara.AIgetKnTimeout)
            {
               return;
            }
            else
            {
               
                try
                {
                    agk.SingleUpload(si);
                }
                catch (Exception ex)
                {
                    // Upload errors only reach the log; the menu action shows nothing to the user.
                    ThisAddIn.log.WirteLog(MessageType.Pass, "UploadEachGroup上传出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                }
                
            }
        }

        /// <summary>
        /// 菜单操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Dispatches on the item's Tag as set in the layout. contextMS_List.Tag must hold the
            // target row's title number before the menu is opened.
            ToolStripMenuItem tMI = sender as ToolStripMenuItem;
            string titname = (contextMS_List.Tag.ToString());
            switch (tMI.Tag.ToString())
            {
                case "Del":
                    DelSubtit(titname);
                    break;
                case "AddUp":
                    AddSubtit(titname, 1);
                    break;
                case "AddDown":
                    AddSubtit(titname, 2);
                    break;
                case "Scan":
                    // After a rescan the grid is redrawn and its numbering, scores and formatting
                    // recomputed, so it shows the titles ScanCount produced.
                    ScanCount(titname);
                    ucDataGrid.Refresh();
                    ucDataGrid.UpdateNumSco();
                    ucDataGrid.UpdateFormat();
                    break;
                case "Lev2":
                    Tit2Subtit(titname);
                    break;
            }
        }

        /// <summary>
        /// 添加小题
        /// </summary>
        /// <param name="titname">小题编号</param>
        /// <param name="ctl">控制用户想要添加的位置，上方添加值为1，下方添加值为2</param>
        private void AddSubtit(string titname, int ctl)
        {
            // Every error is caught and logged, so a malformed title number never escapes the menu
            // click.
            try
            {
                // The new position is the clicked sub-question's second number part, plus one when
                // adding below. For "3.4", ctl 1 gives 4 and ctl 2 gives 5.
                int takeInSeri = int.Parse(titname.Split('.')[1]) + ctl - 1;
                var cSI = new SubTitInfo();
                // The new SubTitInfo is first initialised from the clicked row and then renumbered
                // with that row's big-question number and takeInSeri.
                BaseModule.InitSubTitInfo(cSI, StaticPara.SubTitInfoDict[titname], true);
                BaseModule.InitSubTitInfo(cSI, cSI.tit1seri, takeInSeri.ToString());
                cSI.tit1name = titname;
            
                // Buttons stay locked while the editor is open; DisposedUCEvent, attached just
                // below, unlocks them when it closes.
                EnabledOperationalZone(false, false, false, true);
                uc_MsgTit.writeMsg(MessageType.Remind, "设置填空题每空分数点击“确定”则保存，点击“取消”。", Color.Black);
                // The editor opens in AddSubTit mode and is docked at the top of panel_data, above
                // the grid.
                BasicUserControl stcfg = new BasicUserControl(cSI, MainControl.AddSubTit);
                stcfg.onDisposedUC += DisposedUCEvent;
                this.panel_data.Controls.Add(stcfg);
                stcfg.Dock = DockStyle.Top;
                stcfg.BringToFront();
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 删除小题
        /// </summary>
        /// <param name="titname">小题编号</param>
        private void DelSubtit(string titname)
        {
            try
            {
                // type 0 keeps the number as given, type 1 marks it as cut back to first level,
                // and both are passed on to DeleteSubtit.
                int type = 0;
                // Outside the 4000–5500 range, as judged by s_Between, a second-level number such
                // as "2.3.1" is cut to "2.3"; inside it the full number is kept.
                if (!BaseModule.s_Between(StaticPara.SubTitInfoDict[titname].type, 4000, 5500))
                {
                    titname = titname.Split('.')[0] + "." + titname.Split('.')[1];//统一修改为一级小题
                    type = 1;
                }
                

                if (MessageBox.Show("确定删除" + titname + "小题？", "提示", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    return;
                }
                //获取相应最新题号编排
                var changeit1tit2seri = new ScanChange();
                int sameLev2Num = 0, tit1numCnt = 0; ;
                // Counts over all keys. sameLev2Num counts children of the target, such as "2.3.1"
                // for "2.3"; tit1numCnt counts every key of the same big question, those starting
                // with "2.". Header keys "0.N" never match either count.
                foreach (string sKey in StaticPara.SubTitInfoDict.Keys)
                {
                    if (sKey.StartsWith(titname.Split('.')[0] + "." + titname.Split('.')[1] + "."))
                    {
                        sameLev2Num++;
                    }
                    if (sKey.StartsWith(titname.Split('.')[0] + "."))
                    {
                        tit1numCnt++;
                    }
                }
                // A sum of 1 means the target stands alone. For "2.3" that is the only "2." key
                // and has no children, the delete is refused.
                if (tit1numCnt + sameLev2Num == 1)
                {
                    MessageBox.Show(titname + "为大题中最后一小题不可删除!");
                    return;
                }
                // A second-level number that is its parent's only child asks whether to keep the
                // parent: Yes deletes just the child with mode 2, No deletes the parent with mode
                // 1, and Cancel does nothing. This path always returns.
                if (titname.Split('.').Count() == 3 && sameLev2Num == 1)
                {
                    DialogResult isSaveTit = MessageBox.Show(titname + "小题为第" + titname.Split('.')[0] + "." + titname.Split('.')[1] + "题中唯一小题，是否保留第" + titname.Split('.')[0] + "." + titname.Split('.')[1] + "题？\n【是】仅删除二级小题保留一级小题\n【否】一级小题和二级小题一起删除", "提示", MessageBoxButtons.YesNoCancel);
                    switch (isSaveTit)
                    {
                        case DialogResult.Cancel:
                            break;
                        case DialogResult.Yes:
                            changeit1tit2seri.DeleteSubtit(titname, 2);
                            break;
                        case DialogResult.No:
                            changeit1tit2seri.DeleteSubtit(titname.Split('.')[0] + "." + titname.Split('.')[1], 1);
                            break;
                    }
                    return;
                }
                
                // All other cases are deleted through ScanChange with the type worked out above.
                changeit1tit2seri.DeleteSubtit(titname, type);

            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// 修改试卷编号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_changeName_Click(object sender, EventArgs e)
        {
            try
            {
                if (!is_changeName()) { }
                // All controls stay locked until the InitPaper editor closes and DisposedUCEvent
                // runs.
                EnabledOperationalZone(false, false, false, false);

                uc_MsgTit.writeMsg(MessageType.Remind, " 设置试卷相关信息。", Color.Black);
                // An empty SubTitInfo is passed because this editor works on paper-level
                // information, not on a sub-question.
                BasicUserControl sC = new BasicUserControl(new SubTitInfo(), MainControl.InitPaper);
                sC.onDisposedUC += this.DisposedUCEvent;
                this.panel_data.Controls.Add(sC);
                sC.Dock = DockStyle.Top;
                sC.BringToFront();
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "异常：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Handler for AfreshBulid.changeName, wired in DisposedUCEvent for ctl 7. It writes the
        /// new title into every paper copy.
        /// </summary>
        private void changeTit_changeName(string newName, int tit1)
        {
            // Protection is removed only when the document was read-only, and is put back at the
            // end only in that case.
            bool is_Protect = false;
            if (BaseModule.wddoc.ProtectionType == WdProtectionType.wdAllowOnlyReading)
            {
                BaseModule.wddoc.Unprotect(BaseModule.DocPassword);
                is_Protect = true;
            }
            // A null or empty name counts as a cancel and leaves the document unchanged.
            if (newName != null && newName != "")
            {
                newName = Regex.Replace(newName, "", "");
                if (BaseModule.wddoc.Bookmarks.Count > 0)
                {
                    // Each paper copy has a title bookmark p1 to pN over a table. The copies are
                    // renamed in turn, and a failure on one copy is logged without stopping the
                    // others.
                    for (int page_num = 1; page_num <= StaticPara.PaperNum; page_num++)
                    {
                        try
                        {
                            BaseModule.SelectBM("p" + page_num);
                            Word.Table pg_tb = BaseModule.wdapp.Selection.Tables[1];
                            // Content controls in the title table are unlocked; picture controls
                            // are deleted and the rest ungrouped, so that the bookmark text can be
                            // overwritten.
                            foreach(Word.ContentControl wcc in pg_tb.Range.ContentControls)
                            {
                                wcc.LockContentControl = false;
                                if (wcc.Type == Word.WdContentControlType.wdContentControlPicture)
                                {
                                    wcc.Delete(false);
                                }
                                else
                                {
                                    wcc.Ungroup();
                                }
                            }
                            BaseModule.SelectBM("p" + page_num);
                            // After the text is replaced, the p<n> bookmark is added again over
                            // the new text, so that later SelectBM calls still find it.
                            BaseModule.wdapp.Selection.Text = newName;
                            BaseModule.wddoc.Bookmarks.Add("p" + page_num, BaseModule.wdapp.Selection);
                            ThisAddIn.log.WirteLog(MessageType.Pass, "BTN试卷名称修改为：" + newName, MethodBase.GetCurrentMethod().Name);
                            // Moves up one paragraph into the table above the title, which
                            // LockPaperMsg then locks again using the student-number count.
                            BaseModule.wdapp.Selection.MoveUp(wdParagraph);
                            BaseModule.Delay(5);
                            //修改预选区
                            StaticPara.docName = newName;
                            Word.Table addTable = BaseModule.wdapp.Selection.Tables[1];
                            BaseModule instance = new BaseModule();

                            instance.LockPaperMsg(addTable, StaticPara.stuNums);
                        }
                        catch (Exception e)
                        {
                            ThisAddIn.log.WirteLog(MessageType.Error, page_num + "更改名称失败" + e.ToString(), MethodBase.GetCurrentMethod().Name);
                        }
                    }
                }
                uc_MsgTit.writeMsg(MessageType.Remind, "新的试卷名称修改完成。", Color.Black);
                // Set once more after the loop so that docName holds the new name even when the
                // document has no bookmarks.
                StaticPara.docName = newName;
            }
            else
            {
                uc_MsgTit.writeMsg(MessageType.Info, "取消名称修改。", Color.Black);
            }

            ThisAddIn.log.WirteLog(MessageType.Pass, "更改名称完成 新名称：" + newName, MethodBase.GetCurrentMethod().Name);
            this.EnabledOperationalZone(true, true, true, true);
            if (is_Protect)
            {
                BaseModule.wddoc.Protect(WdProtectionType.wdAllowOnlyReading, Type.Missing, BaseModule.DocPassword, Type.Missing, Type.Missing);
                BaseModule.wdapp.ActiveWindow.View.ShadeEditableRanges = 0;
            }
        }

        /// <summary>
        /// AI知识点获取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_AIKn_Click(object sender, EventArgs e)
        {
            try
            {
                // Both flags are cleared before the fetch starts, so the progress form and
                // m_object1_Click do not act on results from an earlier run.
                StaticPara.AIgetKnDone = false;
                StaticPara.AIgetKnTimeout = false;
                 
                AIKnowledge = new AIGetKnowledge();
                AIKnowledge.GetKnowledge();
                // Screen updates stay off while the modal progress form is shown.
                BaseModule.wdapp.ScreenUpdating = false;
                var aiKnFm = new fmAIgetKnInfo();
                aiKnFm.ShowDialog(this);
                
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                uc_MsgTit.writeMsg(MessageType.Error, "知识点获取失败", Color.Black);
            }


        }

        /// <summary>
        /// Adds a floating button over a choice row's cell. It reads column 13 as the row's type
        /// code and column 1 as its title number, which becomes the button Tag that Btn_Click
        /// reads.
        /// </summary>
        private void addRulesBasiceButton(DataGridViewCell enterCell)
        {

            int rowIndex = enterCell.RowIndex;
            int myTitType = int.Parse(dGrid.Rows[rowIndex].Cells[13].Value.ToString());
            // Only choice rows get a button. A single-choice row in column 4 gets an adjust button
            // in mode 0 only, and any choice row in column 5, single choice included, gets a rules
            // button.
            if (BaseModule.s_Between(myTitType, 3000, 4000))
            {
                if (BaseModule.s_Between(myTitType, 3000, 3500) && enterCell.ColumnIndex == 4)
                {
                    if (RibbonX.ppmode == 0)
                    {
                        Button newRule = AddCellButton("edit_Rules", enterCell.ColumnIndex, enterCell.RowIndex, null);
                        newRule.Text = "调整";
                        newRule.Tag = dGrid[1, rowIndex].Value.ToString();
                        newRule.Click += new System.EventHandler(Btn_Click);
                    }
                }
                else if (enterCell.ColumnIndex == 5)
                {
                    Button newRule = AddCellButton("edit_Rules", enterCell.ColumnIndex, enterCell.RowIndex, null);
                    newRule.Text = "规则";
                    newRule.Tag = dGrid[1, rowIndex].Value.ToString();
                    newRule.Click += new System.EventHandler(Btn_Click);
                }
            }

        }

        /// <summary>
        /// Handler for a score spinner whose Tag is the big-question number. It pushes the new
        /// score to each sub-question of that big question and queues the ones whose Word layout
        /// has to be rebuilt.
        /// </summary>
        private void num_ValueChanged(object sender, EventArgs e)
        {
            var sender1 = sender as NumericUpDown;
            int seri = (int)sender1.Tag;
            SubTitInfo st_comSit1;
            SubTitInfo st_UsrIt1 = new SubTitInfo();
            int tit1type = StaticPara.TitInfoDict[seri].tit1type;
            TitInfo titInfo = StaticPara.TitInfoDict[seri];
            // Values above 100 are replaced by the big question's tit2score, or by 1 if that
            // cannot be set. Setting Value raises this event again with the smaller value.
            if (float.Parse(sender1.Value.ToString()) > 100)
            {
                try
                {
                    sender1.Value = (decimal)StaticPara.TitInfoDict[seri].tit2score;
                }
                catch
                {
                    sender1.Value = Decimal.One;
                }

            }
            // Header rows "0.N" are not rescored; the loop only keeps the last header row of this
            // big question in st_UsrIt1.
            for (int i = 0; i < StaticPara.subTitLst.Count; i++)
            {
                st_comSit1 = StaticPara.subTitLst[i];
                if (st_comSit1.tit1seri == seri && !(st_comSit1.tit1tit2seri.StartsWith("0.")))
                {
                    BaseModule.RefreshScoStp(st_comSit1, sender1.Value.ToString(), st_comSit1.step);
                    // Queued here are fill-in rows whose big question has a non-zero tit2scotag
                    // and either auto blank mode in mode 0 or big-question type 8001, and every
                    // row typed 4000–6000. The second test also queues fill-in big questions with
                    // tit2scotag 1 in modes above 0.
                    if ((BaseModule.s_Between(st_comSit1.type, 1000, 2000) && titInfo.tit2scotag != 0)
                        && ((RibbonX.ppmode == 0 && StaticPara.BlankMode == "auto") || tit1type == 8001)
                        || BaseModule.s_Between(st_comSit1.type, 4000, 6000)
                        )
                    {
                        if (!StaticPara.ToBeRevised.Contains(st_comSit1.tit1tit2seri))
                        {
                            StaticPara.ToBeRevised.Add(st_comSit1.tit1tit2seri);
                        }
                    }
                    if (RibbonX.ppmode > 0 && BaseModule.s_Between(StaticPara.TitInfoDict[seri].tit1type, 1000, 2000) && StaticPara.TitInfoDict[seri].tit2scotag == 1)
                    {
                        if (!StaticPara.ToBeRevised.Contains(st_comSit1.tit1tit2seri))
                        {
                            StaticPara.ToBeRevised.Add(st_comSit1.tit1tit2seri);
                        }
                    }
                }
                else if (st_comSit1.tit1seri == seri && st_comSit1.tit1tit2seri.StartsWith("0."))
                {
                    st_UsrIt1 = StaticPara.subTitLst[i];
                }
            }
            // Any queued revision switches Next to 确认修改, the caption under which ConfirmTheChange
            // applies the queue.
            if (StaticPara.ToBeRevised.Count > 0)
            {
                btn_nxt.Text = "确认修改";
            }
            ucDataGrid.UpdateNumSco();
            try
            {
                // Selecting the big question's bookmark only moves the view; failures are ignored.
                base_RefershTitInfo.SelTit1BookMark(seri);
                BaseModule.SelectBM("tit1_" + seri + "_");
            }
            catch
            {
            }
         
        }

        /// <summary>
        /// Opens the knowledge-point form for the row named in the button Tag, after saving the
        /// document to tempFolder.
        /// </summary>
        private void btn_Know_Click(object sender, EventArgs e)
        {
            BaseModule.wddoc.SaveAs2(StaticPara.tempFolder + StaticPara.qrID, WdSaveFormat.wdFormatXMLDocument, false, "", false, "", false, false, false, false, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, WdCompatibilityMode.wdWord2010); //用保存试卷到缓存folder，准备传给知识点模块用
            // Cell buttons are removed before the form opens, so none is left floating over the
            // grid.
            RemoveGridControls();
            dGrid.Refresh();
            var sender1 = sender as Button;
            String sti_tag = sender1.Tag.ToString();
            // KpFm is built only when missing, with thisclose set true beforehand. When thisclose
            // reads false after showing, the reference is dropped so that the next click builds a
            // new form.
            if (KpFm == null)
            {
                ucKnowLedgePoint.thisclose = true;
                KpFm = new ucKnowLedgePoint();
            }

            KpFm.Visible = true;
            if (!ucKnowLedgePoint.thisclose)
            {
                KpFm = null;
            }
            else
            {
                KpFm.BringToFront();
                try
                {
                    if (KpFm != null)
                    {
                        KpFm.Visible = true;
                        // The Tag uses underscores where the form expects dots; for example "2_3"
                        // becomes "2.3".
                        KpFm.SetTtNum(sti_tag.Replace('_', '.'), dGrid, currentRowIdx);
                    }
                }
                catch (Exception ex)
                {
                    ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                }
            }

        }

        /// <summary>
        /// Opens the editor that belongs to the clicked cell button, chosen by the button's Name,
        /// after checking the pending-revision state.
        /// </summary>
        private void Btn_Click(object sender, EventArgs e)
        {
            try
            {
                // No cell editor opens while revisions are waiting for 确认修改.
                if (btn_nxt.Text == "确认修改")
                {
                    MessageBox.Show("请先点击【确认修改】,再进行其他操作！", "提示");
                    return;
                }
                EnabledOperationalZone(false, false, false, false);
                // Under the 创建 caption, PaperNum is trimmed to the copies that have qr bookmarks,
                // and the caption moves on to the export step for the current mode.
                if (btn_nxt.Text == "创建")
                {
                    int i_page;
                    // Stops at the first missing qr<n> and steps back one; when all exist it ends
                    // at PaperNum + 1. For PaperNum 3 with qr3 missing, i_page ends at 2 and
                    // PaperNum drops to 2. The count falls by at most one per call.
                    for (i_page = 1; i_page <= StaticPara.PaperNum; ++i_page)
                    {
                        if (!BaseModule.wddoc.Bookmarks.Exists("qr" + i_page))
                        {
                            i_page--;
                            break;
                        }
                    }
                    if (i_page <= StaticPara.PaperNum - 1 && StaticPara.PaperNum != 1)
                    {
                        StaticPara.PaperNum--;
                    }
                    btn_nxt.Text = RibbonX.ppmode == 0 ? "导出试卷" : "导出答题卡";
                }

                var sender1 = sender as Button;
                string sti_tag = sender1.Tag.ToString();
                // The big-question number is the second part of a header tag and the first part
                // otherwise: "0.3" gives 3 and "2.5" gives 2.
                int seri = int.Parse(sti_tag.StartsWith("0.") ? sti_tag.Split('.')[1] : sti_tag.Split('.')[0]);
                TitInfo titInfo = StaticPara.TitInfoDict[seri];
                ThisAddIn.log.WirteLog(MessageType.Error, sender1.Tag.ToString() + "修改", MethodBase.GetCurrentMethod().Name);

                // Most branches below put their editor in uc, which is added to panel_data
                // afterwards; the title-style and rename editors add themselves to panel_data
                // directly, and edit_know opens nothing.
                UserControl uc = null;
                if (RibbonX.ppmode < 2)
                {
                    // In modes 0 and 1 the sub-question is highlighted in Word while its editor is
                    // open; DisposedUCEvent removes the highlight when it closes.
                    HighlightSub(sti_tag);
                }

                //修改*步进值
                switch (sender1.Name)
                {
                    case "edit_num":
                        var lx_uc = new ucSubListManage();
                        lx_uc.setDataGridEdit(seri, titInfo.tit1type, titInfo.tit2nums);
                        lx_uc.onDisposedSubMan += DisposedUCEvent;
                        lx_uc.Dock = DockStyle.Top;
                        uc = lx_uc;
                        break;

                    case "edit_know":
                        break;
                    case "edit_Rules":
                        var st_selected = StaticPara.SubTitInfoDict[sti_tag];
                        ucMultiselRulesControl newRules = new ucMultiselRulesControl();
                        newRules.Dock = DockStyle.Top;
                        newRules.onDisposedMulRules += DisposedUCEvent;
                        newRules.InitializeRules(st_selected, BaseModule.s_Between(titInfo.tit1type, 3000, 3500), BaseModule.s_Between(titInfo.tit1type, 3500, 4000), 0);
                        uc = newRules;
                        break;
                    case "edit_Conf":
                        ucBlankLenConfg bl_cfg = new ucBlankLenConfg();
                        bl_cfg.InitiaTitMessage(sti_tag);
                        bl_cfg.onDisposedCfgCtl += this.DisposedUCEvent;
                        bl_cfg.Dock = DockStyle.Top;
                        uc = bl_cfg;
                        break;
                    case "edit_changeSty":
                        var ucChangeSty = new ucChangeTit2Sty();
                        ucChangeSty.InitiaTit2Sty(sender1.Tag.ToString());
                        ucChangeSty.onDisposedChangeSubSty += this.DisposedUCEvent;
                        ucChangeSty.Location = new Point(dGrid.Location.X + 50, dGrid.Location.Y);
                        ucChangeSty.Dock = DockStyle.Top;
                        uc = ucChangeSty;
                        break;
                    case "edit_tit1sty":
                        ucReplaceTitle ucRTitle = new ucReplaceTitle(3, seri);
                        panel_data.Controls.Add(ucRTitle);
                        ucRTitle.Dock = DockStyle.Top;
                        ucRTitle.onDisposedCfgCtl += this.DisposedUCEvent;
                        break;
                    case "edit_changename":
                        // Rename starts from the header row "0.N" and reports back through
                        // changeTitName, not through DisposedUCEvent.
                        ucChangeName ucCName = new ucChangeName(StaticPara.SubTitInfoDict["0." + seri].tit1name, seri);
                        panel_data.Controls.Add(ucCName);
                        ucCName.BringToFront();
                        ucCName.Location = new Point(dGrid.Location.X + 50, dGrid.Location.Y);
                        ucCName.changeName += changeTitName;
                        break;
                    default:
                        break;
                }

                if (uc != null)
                {
                    panel_data.Controls.Add(uc);
                    uc.BringToFront();
                }
                // The flow buttons stay locked while the editor is open; DisposedUCEvent unlocks
                // them.
                EnabledOperationalZone(false, false, false, true);

            }
            catch (Exception xxx)
            {
                // On error the same locked state is set and the exception is logged.
                EnabledOperationalZone(false, false, false, true);
                ThisAddIn.log.WirteLog(MessageType.Error, xxx.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 单击编辑事件
        /// </summary>
        /// <param name="ctl"></param>
        public void DisposedUCEvent(object sender, bool is_Save, string tit1tit2seri, int ctl, int titSty = 0, int oldSty = 0)
        {
            // Editor callback: ctl is the editor's result code, titSty the new type and oldSty the
            // previous one. Any non-zero ctl first removes the sending editor from panel_data.
            if (ctl != 0 && sender != null)
            {
                Control thisc = sender as Control;
                if (panel_data.Controls.Contains(thisc))
                {
                    panel_data.Controls.Remove(thisc);
                }
            }

            //文件修改事件
            if (ctl == 5)
            {
                // For ctl 5 the highlight is cleared in mode 0, or in mode 1 when the paper view
                // is shown; the grid is then refreshed and the controls unlocked.
                if (RibbonX.ppmode == 0 || RibbonX.ppmode == 1 && (btn_card.Text == "查看答题卡" || btn_card.Text == "返回" || !btn_card.Visible))
                {
                    if(tit1tit2seri != null && !tit1tit2seri.StartsWith("0."))
                    {
                        disHighlightSub(tit1tit2seri);
                    }
                }
                ucDataGrid.Refresh();
                ucDataGrid.UpdateFormat();
                EnabledOperationalZone(true, true, true, true);
                return;
            }
            else if (ctl == 7)
            {
                // For ctl 7 the paper is rebuilt or only renamed, depending on is_Save, with
                // changeTit_changeName wired for the rename. The success message is skipped if
                // AfreshBulidMain left an error message.
                AfreshBulid ab = new AfreshBulid();
                ab.changeName += changeTit_changeName;
                ab.AfreshBulidMain(is_Save);
                if(uc_MsgTit.msg != MessageType.Error)
                {
                    string outS = is_Save ? "试卷重新创建完成。" : "试卷名称修改完成。";
                    uc_MsgTit.writeMsg(MessageType.Pass, outS, Color.Black);
                }
                EnabledOperationalZone(true, true, true, true);
                return;
            }
            
            try
            {
                // From here the flow buttons are locked; the finally block unlocks them again for
                // every path except the add path below.
                StaticPara.UpdateProBar();
                EnabledOperationalZone(false, false, false, false);
                //覆盖当前活动面
                if (ctl == 0 && (RibbonX.ppmode == 1 || RibbonX.ppmode == 0))
                {
                    // ctl 0 in modes 0 and 1 starts an interactive add. ScanChange is set to wait
                    // for a click at the new question's start in Word, and dGrid_CellEnter and
                    // dGrid_CellLeave ignore the grid while is_Add is true.
                    Control thisc = sender as Control;
                    if (panel_data.Controls.Contains(thisc))
                    {
                        panel_data.Controls.Remove(thisc);
                    }
                    ScanChange.is_Add = true;
                    ScanChange.Process = 0;
                    ScanChange.theSubtit = tit1tit2seri;
                    uc_MsgTit.writeMsg(MessageType.Info, "请点击第" + tit1tit2seri + "题题目开始位置", Color.Black);
                    EnabledOperationalZone(false, false, false, true);
                    return;
                }

                // Mode 0 applies changes to Word at once. A header "0.N" rebuilds the whole big
                // question and rebinds the grid, ctl 3 changes one sub-question's type, and ctl 6
                // redraws its answer box.
                if (RibbonX.ppmode == 0)
                {
                    if (tit1tit2seri.StartsWith("0."))
                    {
                        M1Refresh(int.Parse(tit1tit2seri.Split('.')[1]), titSty);
                        base_RefershTitInfo.ReFormSubTitDicSort();
                        // The dictionary is rebuilt from subTitLst after the re-sort, keyed by
                        // title number, so lookups match the new order; ToDictionary throws if two
                        // rows share a number.
                        StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);
                        RibbonX.uc_Main.ucDataGrid.dGridView.ClearSelection();
                        // DataSource is cleared before BindData so that the grid binds to the
                        // rebuilt list afresh.
                        RibbonX.uc_Main.ucDataGrid.dGridView.DataSource = null;
                        RibbonX.uc_Main.ucDataGrid.BindData();
                        StaticPara.UpdateProBar();
                        ucDataGrid.Refresh();
                        ucDataGrid.UpdateNumSco();
                        ucDataGrid.UpdateFormat();
                        EnabledOperationalZone(true, true, true, true);
                    }
                    else
                    {
                        if (ctl == 3)
                        {
                            M1ChangeType(tit1tit2seri, titSty);
                            ucDataGrid.UpdateNumSco();
                            ucDataGrid.UpdateFormat();
                        }
                        else if (ctl == 6)
                        {

                            // Types 6005 and 6010 go through the writing-box path; other types
                            // remove the old box and insert an AI box sized 100.
                            if (titSty == 6005 || titSty == 6010)
                            {
                                var fWrt = new WriteChinese();
                                fWrt.ChangeWriteBox(tit1tit2seri);

                            }
                            else
                            {
                                var bInstance = new BaseModule();
                                bInstance.RemoveOriBox(tit1tit2seri, titSty);
                                bInstance.InsertAIbox(tit1tit2seri, 100, null, BaseModule.wddoc);
                            }
                        }
                        disHighlightSub(tit1tit2seri);
                        EnabledOperationalZone(true, true, true, true);
                    }


                    //刷新界面
                    BaseModule.wddoc.UndoClear();
                    return;
                }
                // Other modes act only when the editor saved. In mode 1 on the paper view the
                // change is only queued, with oldSty stored as oritype for ConfirmTheChange, and
                // Next waits on 确认修改.
                if (is_Save)
                {
                    if (RibbonX.ppmode == 1 && (btn_card.Text == "查看答题卡" || btn_card.Text == "返回" || !btn_card.Visible))
                    {
                        StaticPara.SubTitInfoDict[tit1tit2seri].oritype = oldSty;
                        if (!StaticPara.ToBeRevised.Contains(tit1tit2seri))
                        {
                            StaticPara.ToBeRevised.Add(tit1tit2seri);
                        }
                        ucDataGrid.UpdateNumSco();
                        ucDataGrid.UpdateFormat();
                        btn_nxt.Text = "确认修改";
                        disHighlightSub(tit1tit2seri);
                        return;
                    }
                    // Otherwise Word is reformatted now and the matching queue entries are
                    // removed. A header clears entries of the whole big question; a sub-question
                    // clears entries that start with its number.
                    if (tit1tit2seri.StartsWith("0."))
                    {
                        base_RefershTitInfo.ReFormatWord(int.Parse(tit1tit2seri.Split('.')[1]), ctl, titSty);
                        // Removing at iify and stepping back one keeps the loop from skipping the
                        // entry that moves into the freed slot.
                        for (int iify = 0; iify < StaticPara.ToBeRevised.Count; iify++)
                        {
                            // For header "0.3", entries starting with "0.3" or "3." are removed,
                            // so "3.1" and "3.2.1" both go.
                            if (StaticPara.ToBeRevised[iify].StartsWith(tit1tit2seri) ||
                                StaticPara.ToBeRevised[iify].StartsWith(tit1tit2seri.Split('.')[1] + "."))
                            {
                                StaticPara.ToBeRevised.RemoveAt(iify);
                                iify--;
                            }
                        }
                    }
                    else
                    {
                        base_RefershTitInfo.ReformatT2(tit1tit2seri, oldSty, titSty, ctl);
                        for (int iify = 0; iify < StaticPara.ToBeRevised.Count; iify++)
                        {
                            if (StaticPara.ToBeRevised[iify].StartsWith(tit1tit2seri))
                            {
                                StaticPara.ToBeRevised.RemoveAt(iify);
                                iify--;
                            }
                        }
                    }
                    StaticPara.UpdateProBar();
                    ucDataGrid.Refresh();
                    ucDataGrid.UpdateNumSco();
                    ucDataGrid.UpdateFormat();
                }
            }
            catch (Exception e)
            {
                // The error is logged and shown; the finally block still unlocks the controls and
                // removes the cell buttons.
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodBase.GetCurrentMethod().Name);
                uc_MsgTit.writeMsg(MessageType.Error, tit1tit2seri + "Word更新出错。请重试或修改大题。", Color.Black);
            }
            finally
            {
                // The add path must stay locked until the click in Word completes the insertion,
                // so it is the only path that skips unlocking.
                if (ctl == 0 && (RibbonX.ppmode == 1 || RibbonX.ppmode == 0))
                {
                }
                else
                    EnabledOperationalZone(true, true, true, true);
                RemoveGridControls();
            }
            // Reached only by paths that did not return inside the try block.
            uc_MsgTit.writeMsg(MessageType.Pass, "创建完成后可修改小题信息或导出答题卡。", Color.Black);
        }

        /// <summary>
        /// Maps a type code to its Chinese name by range. Codes in 4000–5500 and codes outside
        /// every listed range give an empty string.
        /// </summary>
        private string UpdateTypeName(int in_type)
        {
            string outName = "";
            if (BaseModule.s_Between(in_type, 1000, 2000))
            {
                outName = "填空题";
            }
            else if (BaseModule.s_Between(in_type, 2000, 3000))
            {
                outName = "判断题";
            }
            else if (BaseModule.s_Between(in_type, 3000, 3500))
            {
                outName = "单选题";
            }
            else if (BaseModule.s_Between(in_type, 3500, 4000))
            {
                outName = "多选题";
            }
            else if (BaseModule.s_Between(in_type, 4000, 5500))
            {
                outName = "";
            }
            else if (BaseModule.s_Between(in_type, 5500, 6000))
            {
                outName = "作文题";
            }
            return outName;
        }


        /// <summary>
        /// Checks whether each sub-question of a big question can take the new type titSty. It
        /// returns false with a message at the first one that cannot, and any exception also gives
        /// false.
        /// </summary>
        public bool IfM1Refresh(int tit1num, int titSty, TitInfo titInfo)
        {
            var sd = new ScanDoc();
            var sb = base_RefershTitInfo.FindSubTitList(tit1num, false);
            try
            {
                for (int j = 0; j < sb.Count; j++)
                {
                    // Values.ToList() is built again on each step; index j follows the order of
                    // the collection FindSubTitList returns.
                    var item = sb.Values.ToList()[j];
                    if (BaseModule.s_Between(titSty, 2000, 4000))
                    {
                        if (BaseModule.s_Between(titSty, 3000, 4000))
                        {
                            // In auto selection mode, a second-level number such as "2.3.1" cannot
                            // become a choice question, and a row not already typed as a choice
                            // question must pass GetSingleSelCount.
                            if (StaticPara.SelectionMode == "auto" && item.tit1tit2seri.Split('.').Count() > 2)
                            {
                                MessageBox.Show(item.tit1tit2seri + "小题为二级小题，不可修改为选择题。");
                                return false;
                            }
                            if (StaticPara.SelectionMode == "auto")
                            {
                                if (!BaseModule.s_Between(item.type, 3000, 4000) && !sd.GetSingleSelCount(item))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    if (BaseModule.s_Between(titSty, 1000, 2000))
                    {
                        // A change to fill-in without a score tag needs at least one underlined
                        // blank in the sub-question's Word range.
                        if (titInfo.tit2scotag == 0)
                        {
                            int blankNum = sd.JudgeBlankNum(item.tit1tit2seri, StaticPara.TitScopeRng[item.tit1tit2seri], "tit2", false);
                            ThisAddIn.log.WirteLog(MessageType.Pass, "空格数" + blankNum, MethodBase.GetCurrentMethod().Name);
                            if (blankNum == 0)
                            {
                                MessageBox.Show(item.tit1tit2seri + "小题无带下划线空格，不可修改为填空题");
                                return false;
                            }
                        }
                    }
                }


                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
            finally
            {
                // Runs on every exit, false returns included. It clears the highlight of each
                // sub-question unless the big question is fill-in without a score tag, or judge or
                // choice with no score tag in manual selection mode.
                if (!((BaseModule.s_Between(StaticPara.TitInfoDict[tit1num].tit1type, 1000, 2000)
                    && StaticPara.TitInfoDict[tit1num].tit2scotag == 0)
                    || (BaseModule.s_Between(StaticPara.TitInfoDict[tit1num].tit1type, 2000, 4000)
                    && !StaticPara.IsExistScoTag && StaticPara.SelectionMode == "man"))
                )
                {
                    for (int j = 0; j < sb.Count; j++)
                    {
                        string stiNum = sb.ElementAt(j).Key;
                        disHighlightSub(stiNum);
                    }
                }
            }
        }

        /// <summary>
        /// Mode 0 rebuild of a whole big question: each sub-question is changed to titSty through
        /// M1ChangeType and then unhighlighted, and finally the header row is updated.
        /// </summary>
        private void M1Refresh(int tit1num, int titSty)
        {
            var sd = new ScanDoc();
            var sb = base_RefershTitInfo.FindSubTitList(tit1num, false);
            for (int j = 0; j < sb.Count; j++)
            {
                string stiNum = sb.ElementAt(j).Key;
                SubTitInfo silTItem = sb.ElementAt(j).Value;
                this.M1ChangeType(silTItem.tit1tit2seri, titSty, false, true);
                this.disHighlightSub(stiNum);
            }
            // 大题行（"0.N"）随之改为新题型，名称为“序号、题型”
            SubTitInfo head = StaticPara.SubTitInfoDict["0." + tit1num];
            head.type = titSty;
            // The type name is the TypeDict key whose value equals titSty, joined to the Chinese
            // sequence word for the big-question number.
            head.tit1name = BaseModule.titChineseSeq(tit1num) + "、" + StaticPara.TypeDict.FirstOrDefault(q => q.Value == titSty).Key;
            // StaticMedian's dictionary is emptied once the rebuild is complete.
            StaticMedian.SubTitInfoDict.Clear();
            RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Pass, "第" + tit1num + "大题重建成功。", Color.Black);
        }

        /// <summary>
        /// 屏蔽控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_nxt_MouseEnter(object sender, EventArgs e)
        {
            // Moving onto the Next button removes the floating cell buttons so none remains over
            // the grid.
            RemoveGridControls();
        }

        /// <summary>
        /// 创建动态button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private Button AddCellButton(String btn_name, int columnIndex, int rowIndex, String imgName)
        {
            // Builds a flat button exactly over one grid cell and adds it to the grid's own
            // controls, where RemoveGridControls finds it by its Name.
            Button btn = new Button();
            try
            {
                btn.Visible = true;
                btn.Name = btn_name;
                // GetCellDisplayRectangle with cutOverflow true gives only the visible part of the
                // cell, and an empty rectangle when the cell is not on screen.
                btn.Width = dGrid.GetCellDisplayRectangle(columnIndex, rowIndex, true).Width;
                if (imgName != null)
                {
                    Bitmap bmp = (Bitmap)BuildPaper_PA1.Properties.Resources.ResourceManager.GetObject(imgName);
                    btn.BackgroundImage = bmp;
                    btn.BackgroundImageLayout = ImageLayout.Zoom;
                }
                // A LightYellow row is the current row marked by dGrid_CellEnter, so the button
                // takes the same colour; all other rows give white.
                btn.BackColor = dGrid.Rows[rowIndex].DefaultCellStyle.BackColor == Color.LightYellow ? Color.LightYellow : Color.White;
                btn.FlatStyle = FlatStyle.Flat;
                btn.FlatAppearance.MouseOverBackColor = btn.BackColor;
                btn.FlatAppearance.MouseDownBackColor = Color.LightYellow;
                btn.FlatAppearance.BorderSize = 0;
                // Two pixels shorter than the cell and shifted one pixel right, so the grid lines
                // stay visible around the button.
                btn.Height = dGrid.GetCellDisplayRectangle(columnIndex, rowIndex, true).Height - 2;
                dGrid.Controls.Add(btn);
                btn.Location = new Point(dGrid.GetCellDisplayRectangle(columnIndex, rowIndex, true).Left + 1, dGrid.GetCellDisplayRectangle(columnIndex, rowIndex, true).Y);
                // Leaving the button removes it, so each button exists only while the pointer is
                // over it.
                btn.MouseLeave += new System.EventHandler(Btn_MouseLeave);
            }
            catch (Exception ex)
            {
                // On error the partly built button is still returned, so callers always receive a
                // non-null Button.
                ThisAddIn.log.WirteLog(MessageType.Pass, "新增按钮出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }

            return btn;
        }

        /// <summary>
        /// 鼠标离开控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_MouseLeave(object sender, EventArgs e)
        {
            RemoveGridControls();
        }

        /// <summary>
        /// 清除列控件
        /// </summary>
        public bool RemoveGridControls()
        {
            // Removes the floating cell buttons by name. RemoveByKey takes out one control for
            // each name, and the result tells whether any button was found.
            bool isRemove = false;
            //填空题题号修改
            DataGridView dataGrid = ucDataGrid.dGridView;
            if (dataGrid.Controls.ContainsKey("edit_num"))
            {
                isRemove = true;
                dataGrid.Controls.RemoveByKey("edit_num");
            }
            if (dataGrid.Controls.ContainsKey("edit_sco"))
            {
                isRemove = true;
                dataGrid.Controls.RemoveByKey("edit_sco");
            }
            if (dataGrid.Controls.ContainsKey("edit_know"))
            {
                isRemove = true;
                dataGrid.Controls.RemoveByKey("edit_know");
            }
            if (dataGrid.Controls.ContainsKey("edit_Rules"))
            {
                isRemove = true;
                dataGrid.Controls.RemoveByKey("edit_Rules");
            }
            if (dataGrid.Controls.ContainsKey("edit_Conf"))
            {
                isRemove = true;
                dataGrid.Controls.RemoveByKey("edit_Conf");
            }
            if (dataGrid.Controls.ContainsKey("edit_changeSty"))
            {
                isRemove = true;
                dataGrid.Controls.RemoveByKey("edit_changeSty");
            }
            if (dataGrid.Controls.ContainsKey("edit_tit1sty"))
            {
                isRemove = true;
                dataGrid.Controls.RemoveByKey("edit_tit1sty");
            }
            if (dataGrid.Controls.ContainsKey("edit_changename"))
            {
                isRemove = true;
                dataGrid.Controls.RemoveByKey("edit_changename");
            }
            return isRemove;
        }

        private void Num_DiscountAmount_MouseWheel(object sender, MouseEventArgs e)
        {
            // Marking the wheel event handled keeps a spinner from changing its value while the
            // user scrolls the panel; only HandledMouseEventArgs carries that flag.
            var newE = e as HandledMouseEventArgs;
            if (newE != null)
            {
                newE.Handled = true;
            }
        }
        /// <summary>
        /// 数据显示界面相关按钮初始化
        /// </summary>
        public void dDataEventHandling()
        {

            // Each call attaches another full set of grid handlers, so this must run once for each
            // new grid instance, as ReEditPaper does after rebuilding the grid.
            dGrid.CellMouseEnter += new DataGridViewCellEventHandler(dGrid_CellMouseEnter);
            dGrid.CellEndEdit += new DataGridViewCellEventHandler(dGrid_CellEndEdit);
            dGrid.CellDoubleClick += new DataGridViewCellEventHandler(dGrid_CellDoubleClick);
            dGrid.CellEnter += new DataGridViewCellEventHandler(dGrid_CellEnter);
            dGrid.CellLeave += new DataGridViewCellEventHandler(dGrid_CellLeave);
            dGrid.CellMouseLeave += new DataGridViewCellEventHandler(dGrid_CellMouseLeave);
            dGrid.Scroll += new ScrollEventHandler(dGrid_Scroll);
            dGrid.Paint += new PaintEventHandler(dGrid_Paint);
            dGrid.MouseEnter += new EventHandler(dGrid_MouseEnter);

            BaseModule.wdapp.ScreenUpdating = false;
            BaseModule.wddoc.Select();
            // A new paper without qr1 gets the header block with the paper name, qr0.png and the
            // student-number cells; the re-edit states keep their existing header.
            if (!BaseModule.wddoc.Bookmarks.Exists("qr1")
                && MsgForm.re_edit != 1 && MsgForm.re_edit != 2)
            {
                var insertS = new InsertScoreCell();
                insertS.Insert4StuNum(StaticPara.docName, StaticPara.saveFolder + "qr0.png", StaticPara.stuNums, 0, BaseModule.wddoc);
                // A paragraph with 5-point spacing is added after the header so that following
                // content starts below it.
                BaseModule.wdapp.Selection.EndKey(wdStory);
                BaseModule.wdapp.Selection.TypeParagraph();
                BaseModule.wdapp.Selection.ParagraphFormat.LineSpacing = 5;
                // Mode 2 saves the document to tempFolder as XML straight after the header is
                // inserted.
                if (RibbonX.ppmode == 2)
                {
                    BaseModule.wddoc.SaveAs2(StaticPara.tempFolder + StaticPara.qrID, Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatXMLDocument, false, "", false, "", false, false, false, false, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, WdCompatibilityMode.wdWord2010);
                }
            }
            BaseModule.wdapp.Selection.EndKey(wdStory);
        }

        /// <summary>
        /// 重新初始化配置信息
        /// </summary>
        public bool ReInitializeDocCfg()
        {
            // Re-entry version of InitializeDocCfg. It logs and checks the Word build, raises
            // process priority, regenerates qr0.png and shows the grid panels; it returns false
            // only when CreateQR fails.
            base_RefershTitInfo = new RefreshTitInfo();
            bool is_Success = true;
            try
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "打开程序版本：" +
                    BaseModule.wdapp.ToString() + "\n",
                    MethodBase.GetCurrentMethod().Name);
                // A ToString containing ComObject is taken as a host other than Word, and the user
                // is asked to change the default program. Work continues regardless.
                if (BaseModule.wdapp.ToString().Contains("ComObject"))
                {
                    MessageBox.Show("若当前程序为WPS，请更改操作系统设置，将文档默认打开方式设置为Office Word!");
                }
                string app_ver = BaseModule.wdapp.Build;
                string c_ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                ThisAddIn.log.WirteLog(MessageType.Pass, "office版本检测：" + app_ver + "\n程序版本检测：" + c_ver, MethodBase.GetCurrentMethod().Name);
                ThisAddIn.log.WirteLog(MessageType.Pass, "内存利用率:" + MySystem.get_utilization_rate() + "\n系统路径:" + MySystem.get_system_path() + "\nwindow路径:" + MySystem.get_window_path() + "\ncpu的id号:" + MySystem.get_CPUID() + "\n本机MAC地址:" + MySystem.get_mac_address() + "\n邻节点MAC地址:" + MySystem.get_remote_mac("192.168.42.129") + "\n本机的ip地址:" + MySystem.get_ip() + "\n硬盘id号:" + MySystem.get_disk_id() + "\n登陆用户名:" + MySystem.get_user() + "\n系统类型:" + MySystem.get_SystemType() + "\n物理总内存:" + MySystem.get_TotalPhysicalMemory() + "\n电脑名称:" + MySystem.get_ComputerName() + "\nos版本信息:" + MySystem.get_OSVersion(), MethodBase.GetCurrentMethod().Name);

                // Build prefixes map to versions: "14." is 2010, "15." is 2013 and "16." is 2016.
                // Any other build keeps the officeVers value already stored.
                if (app_ver.StartsWith("14."))
                {
                    StaticPara.officeVers = "2010";
                }
                else if (app_ver.StartsWith("15."))
                {
                    StaticPara.officeVers = "2013";
                }
                else if (app_ver.StartsWith("16."))
                {
                    StaticPara.officeVers = "2016";
                }
                // Only 2010 and 2016 pass silently; 2013 and unknown builds get a warning the user
                // may dismiss.
                if (StaticPara.officeVers !="2010"&& StaticPara.officeVers != "2016")
                {
                    MessageBox.Show("请使用Office 2010或 2016版本。\r\n\r\n若确认您系统安装的为Office 2010或 2016版本，请忽略此消息。");
                }
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "office版本检测异常：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            try
            {
                // Raises the current process, the one that hosts this panel, to high priority; a
                // failure is only logged.
                Process proCurrent = Process.GetCurrentProcess();
                proCurrent.PriorityClass = ProcessPriorityClass.High;
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "提高WORD程序优先级：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            try
            {
                // Outside special tests the parameter form is removed before the QR code is made
                // again.
                if (StaticPara.SpecialTest < 1) { panel_Main.Controls.Remove(uc_ParameterConf); }
                if (!CreateQR(StaticPara.qrID + "0", StaticPara.saveFolder, "0"))
                {
                    return false;
                }
                if (StaticPara.SpecialTest < 1)
                {
                    panel_data.Visible = true;
                    panel_data.BringToFront();
                    panel_msg.Visible = true;
                    EnabledOperationalZone(true, true, true, true);
                    panel_msg.Enabled = true;
                    panel_data.Enabled = true;
                    panel_msg.Refresh();
                    panel_data.Refresh();
                    // In mode 1 the card button offers 返回试卷 for switching between paper and answer
                    // card.
                    if (RibbonX.ppmode == 1)
                    {
                        btn_card.Visible = true;
                        btn_card.Text = "返回试卷";
                    }
                }
                // Mode 0 exports a paper; modes 1 and 2 both export an answer card.
                btn_nxt.Text = RibbonX.ppmode == 0 ? "导出试卷" : (RibbonX.ppmode == 1 ? "导出答题卡" : "导出答题卡");
            }
            catch (Exception e1)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e1.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            return is_Success;

        }
        /// <summary>
        /// 初始化配置信息
        /// </summary>
        public bool InitializeDocCfg()
        {

            // Takes the parameters for a new or re-edited paper, sets the page layout and qr0.png,
            // and shows the grid. False comes only from PageSetupFunc or CreateQR; other errors
            // are logged and true is still returned.
            base_RefershTitInfo = new RefreshTitInfo();
            BaseModule.wdapp.ScreenUpdating = false;
            string fm = "A4";
            bool is_Success = true;
            try
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "打开程序版本：" +
                    BaseModule.wdapp.ToString() + "\n" + Globals.ThisAddIn.ToString()+"\n",
                    MethodBase.GetCurrentMethod().Name);
                if (BaseModule.wdapp.ToString().Contains("ComObject"))
                {
                    MessageBox.Show("若当前程序为WPS，请更改操作系统设置，将文档默认打开方式设置为Office Word!");
                }
                string app_ver = BaseModule.wdapp.Build;
                string c_ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                ThisAddIn.log.WirteLog(MessageType.Pass, "office版本检测：" + app_ver + "\n程序版本检测：" + c_ver + "\n", MethodBase.GetCurrentMethod().Name);
                ThisAddIn.log.WirteLog(MessageType.Pass, System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName + "\n", MethodBase.GetCurrentMethod().Name);
                ThisAddIn.log.WirteLog(MessageType.Pass, "内存利用率:" + MySystem.get_utilization_rate() + "\n系统路径:" + MySystem.get_system_path() + "\nwindow路径:" + MySystem.get_window_path() + "\ncpu的id号:" + MySystem.get_CPUID() + "\n本机MAC地址:" + MySystem.get_mac_address() + "\n邻节点MAC地址:" + MySystem.get_remote_mac("192.168.42.129") + "\n本机的ip地址:" + MySystem.get_ip() + "\n硬盘id号:" + MySystem.get_disk_id() + "\n登陆用户名:" + MySystem.get_user() + "\n系统类型:" + MySystem.get_SystemType() + "\n物理总内存:" + MySystem.get_TotalPhysicalMemory() + "\n电脑名称:" + MySystem.get_ComputerName() + "\nos版本信息:" + MySystem.get_OSVersion(), MethodBase.GetCurrentMethod().Name);

                if (app_ver.StartsWith("14."))
                {
                    StaticPara.officeVers = "2010";
                }
                else if (app_ver.StartsWith("15."))
                {
                    StaticPara.officeVers = "2013";
                }
                else if (app_ver.StartsWith("16."))
                {
                    StaticPara.officeVers = "2016";
                }
                if (StaticPara.officeVers !="2010"&& StaticPara.officeVers != "2016")
                {
                    MessageBox.Show("请使用Office 2010或 2016版本。\r\n\r\n若确认您系统安装的为Office 2010或 2016版本，请忽略此消息。");
                }
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "office版本检测异常：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            try
            {
                Process proCurrent = Process.GetCurrentProcess();
                proCurrent.PriorityClass = ProcessPriorityClass.High;
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "提高WORD程序优先级：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            try
            {
                // A fresh paper, re_edit 0, empties both working folders first; ClearSpecFolder
                // keeps a few named files and folders.
                if (MsgForm.re_edit == 0)
                {
                    ClearSpecFolder(StaticPara.saveFolder);
                    ClearSpecFolder(StaticPara.tempFolder);
                }
                // The parameter form's settings are read only for fresh papers that are not
                // special test 1, and auto mode then applies the prepared paper message.
                if (MsgForm.re_edit == 0 && StaticPara.SpecialTest != 1)
                {
                    uc_ParameterConf.GetConfiguration();
                    if (RibbonX.isAuto)
                    {
                        ReCreatPaper recreat = new ReCreatPaper();
                        recreat.setPaperMsgJson(fmAutoPaper.autoPapermsg,true);
                    }
                    panel_Main.Controls.Remove(uc_ParameterConf);
                }

                // Layout name: in mode 2, PgCircle 2, 4 and 6 give A4, A3_2 and A3_3, and other
                // values stay A4; every other mode uses M2.
                if (RibbonX.ppmode == 2)
                {
                    switch (StaticPara.PgCircle)
                    {
                        case 2:
                            {
                                fm = "A4";
                                break;
                            }
                        case 4:
                            {
                                fm = "A3_2";
                                break;
                            }
                        case 6:
                            {
                                fm = "A3_3";
                                break;
                            }
                        default:
                            break;
                    }
                }
                else
                {
                    fm = "M2";
                }

                // Page setup and the QR code are redone only for a fresh paper; re-edits keep
                // their existing layout.
                if (MsgForm.re_edit == 0)
                {
                    ThisAddIn.log.WirteLog(MessageType.Pass, "页面调整: \t" + fm, MethodBase.GetCurrentMethod().Name);
                    bool pageYes = PageSetupFunc(fm, BaseModule.wddoc);
                    if (!pageYes)
                    {
                        return false;
                    }
                    if (!CreateQR(StaticPara.qrID + "0", StaticPara.saveFolder, "0"))
                    {
                        return false;
                    }
                }

                if (StaticPara.SpecialTest != 1)
                {
                    panel_data.Visible = true;
                    panel_data.BringToFront();
                    panel_msg.Visible = true;
                    // Add stays disabled while the flow buttons and grid are enabled.
                    EnabledOperationalZone(false, true, true, true);
                    panel_msg.Enabled = true;
                    panel_data.Enabled = true;
                    panel_msg.Refresh();
                    panel_data.Refresh();
                }
                // re_edit 2 keeps the Next caption it already has.
                if (MsgForm.re_edit != 2)
                {
                    btn_nxt.Text = RibbonX.ppmode == 0 ? "导出试卷" : "导出答题卡";
                }
                // wddoc is set to Word's active document so that later calls act on the document
                // now in front.
                BaseModule.wddoc = BaseModule.wdapp.ActiveDocument;
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            return is_Success;

        }

        /// <summary>
        /// 检查并确认小题范围，调整格式
        /// </summary>
        public bool IsSubTitRange(int ctl)
        {
            // Returns true only when every check passes. The first non-empty message wins, because
            // each later check runs only while sResult is still empty.
            string sResult = "";
            if (expPaper == null) { expPaper = new JudCreateNxtPaper(); }
            // The total must be a whole number: 100 formats as "100.0" and passes, 99.5 formats as
            // "99.5" and fails.
            if (!StaticPara.fullMark.ToString("F1").EndsWith("0"))
            {
                sResult = "总分必须为整数，请调整。";
            }
            sResult = sResult == "" ? ucDataGrid.IsNullAnswer() : sResult; //检查空答案 然后再检查其他的空
            //JudCreateNxtPaper 判断下一步操作是否可执行 

            if (RibbonX.ppmode > 0)
            {
                // Only modes above 0 check Word. RefreshWordScope runs first; then ctl 0 checks
                // the score cells and any other value checks scope 0.
                expPaper.RefreshWordScope();
                if (ctl == 0)
                {
                    sResult = sResult == "" ? expPaper.CheckCells(BaseModule.wddoc) : sResult;
                }
                else
                {
                    sResult = sResult == "" ? expPaper.CheckScope(0) : sResult;
                }

                //JudCreateNxtPaper 判断下一步操作是否可执行 判断空白区域是否包括小题
            }

            // On failure the message is shown and the controls enabled so the user can correct the
            // paper.
            if (sResult != "")
            {
                uc_MsgTit.writeMsg(MessageType.Error, sResult, Color.Black);
                EnabledOperationalZone(true, true, true, true);
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// 确认更改
        /// </summary>
        public void ConfirmTheChange()
        {
            try
            {
                // Applies the queued revisions to Word, empties the queue, trims PaperNum to the
                // copies that have qr bookmarks and sets Next to 导出答题卡.
                BaseModule.wdapp.ScreenUpdating = false;
                if (StaticPara.ToBeRevised.Count > 0)
                {
                    // The dictionary is rebuilt first so each queued number resolves to its
                    // current SubTitInfo.
                    StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);
                    // A snapshot array is walked because the queue shrinks inside the loop; the
                    // Contains test skips numbers an earlier step already handled.
                    string[] st = StaticPara.ToBeRevised.ToArray();
                    for (int i = 0; i < st.Count(); i++)
                    {
                        if (StaticPara.ToBeRevised.Contains(st[i]))
                        {
                            var consi = StaticPara.SubTitInfoDict[st[i]];
                            // A fill-in row in a fill-in big question reformats the whole big
                            // question with ctl 4 and clears all its queued entries: for 3.2, the
                            // entries 3.2, 3.4 and 3.4.1 all go, since they start with "3.".
                            if (BaseModule.s_Between(consi.type, 1000, 2000) && BaseModule.s_Between(StaticPara.TitInfoDict[consi.tit1seri].tit1type, 1000, 2000))
                            {
                                base_RefershTitInfo.ReFormatWord(consi.tit1seri, 4, StaticPara.TitInfoDict[consi.tit1seri].tit1type);
                                for (int iify = 0; iify < StaticPara.ToBeRevised.Count; iify++)
                                {
                                    if (StaticPara.ToBeRevised[iify].StartsWith(consi.tit1tit2seri) ||
                                        StaticPara.ToBeRevised[iify].StartsWith(consi.tit1seri + "."))
                                    {
                                        StaticPara.ToBeRevised.RemoveAt(iify);
                                        iify--;
                                    }
                                }
                                StaticPara.UpdateProBar();
                            }
                            else
                            {
                                // Every other row is reformatted on its own, from its oritype to
                                // its current type.
                                base_RefershTitInfo.ReformatT2(consi.tit1tit2seri, consi.oritype, consi.type, 1);
                                StaticPara.UpdateProBar();
                            }
                        }
                    }
                    uc_MsgTit.writeMsg(MessageType.Pass, "页面刷新完成。", Color.Black);
                }
                ucDataGrid.UpdateFormat();
                StaticPara.UpdateProBar();
                StaticPara.ToBeRevised.Clear();
                StaticPara.UpdateProBar();
                uc_MsgTit.writeMsg(MessageType.Remind, "更新文档 . . .", Color.Black);
                int i_page;
                // Same qr bookmark trim as in Btn_Click: PaperNum falls by one when a copy's
                // bookmark is missing.
                for (i_page = 1; i_page <= StaticPara.PaperNum; ++i_page)
                {
                    if (!BaseModule.wddoc.Bookmarks.Exists("qr" + i_page))
                    {
                        i_page--;
                        break;
                    }
                }
                if (i_page <= StaticPara.PaperNum - 1 && StaticPara.PaperNum != 1)
                {
                    StaticPara.PaperNum--;
                }
                btn_nxt.Text = "导出答题卡";
                ucDataGrid.UpdateNumSco();
                BaseModule.wdapp.ScreenUpdating = true;
            }
            catch (Exception e)
            {
                // The message names the current back-button caption so the user knows which button
                // to press.
                uc_MsgTit.writeMsg(MessageType.Error, "修改试卷错误，\r\n请点击【" + btn_back.Text + "】调整试卷重新导出", Color.Black);
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 添加页眉
        /// </summary>
        /// <param name="s_ppNum"></param>
        /// <param name="s_class"></param>
        public void AddHeader(string s_ppNum, string s_class, Word.Document wddoc, bool split = false)
        {
            // Mode 0 papers get no header. Other modes write the paper number and the class into
            // the primary header.
            if (RibbonX.ppmode == 0)
            {
            }
            else
            {
                BaseModule.wdapp.ActiveWindow.View.Type = Microsoft.Office.Interop.Word.WdViewType.wdPrintView;
                ThisAddIn.log.WirteLog(MessageType.Pass, "插入页眉" + s_ppNum, MethodBase.GetCurrentMethod().Name);
                string headerBlank = "    ";
                // Three-column layouts use wider spacing between the two parts, and a much wider
                // gap once Next reads 导出答题卡.
                if (StaticPara.PgCircle == 6)
                {
                    headerBlank = "       ";
                    if (btn_nxt.Text == "导出答题卡")
                    {
                        headerBlank = "                                                                    ";
                    }
                }
                string s_header = s_ppNum + headerBlank + s_class;

                try
                {
                    wddoc.ActiveWindow.View.Type = Word.WdViewType.wdPrintView;
                    wddoc.ActiveWindow.View.SeekView = WdSeekView.wdSeekPrimaryHeader;

                    // The old header is deleted, and the new text uses distributed alignment and
                    // single underline, with no bottom border.
                    BaseModule.wdapp.Selection.HeaderFooter.Range.Delete();
                    BaseModule.wdapp.Selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphDistribute;
                    BaseModule.wdapp.Selection.Font.Underline = WdUnderline.wdUnderlineSingle;
                    BaseModule.wdapp.Selection.ParagraphFormat.Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleNone;
                    BaseModule.wdapp.Selection.ParagraphFormat.WordWrap=0;
                    // Two-column A3 layouts use a header table: with split, one cell of
                    // PaperWidth; otherwise two PaperWidth cells with a 2.25 cm gap between them
                    // and the header text in both outer cells.
                    if (StaticPara.PgCircle == 4 && RibbonX.ppmode > 0)
                    {
                        Table newTable = null;
                        if (split)
                        {
                            newTable = wddoc.Tables.Add(BaseModule.wdapp.Selection.Range, 1, 1, Missing.Value, Missing.Value);
                            newTable.Cell(1, 1).Width = BaseModule.wdapp.CentimetersToPoints(StaticPara.PaperWidth);
                            newTable.Cell(1, 1).Range.Text = s_header;
                        }
                        else
                        {
                            newTable = wddoc.Tables.Add(BaseModule.wdapp.Selection.Range, 1, 3, Missing.Value, Missing.Value);
                            newTable.Cell(1, 1).Width = BaseModule.wdapp.CentimetersToPoints(StaticPara.PaperWidth);
                            newTable.Cell(1, 2).Width = BaseModule.wdapp.CentimetersToPoints(2.25f);
                            newTable.Cell(1, 3).Width = BaseModule.wdapp.CentimetersToPoints(StaticPara.PaperWidth);
                            newTable.Cell(1, 1).Range.Text = s_header;
                            newTable.Cell(1, 3).Range.Text = s_header;
                        }

                        // Word always keeps a paragraph after a table. Selecting the table and
                        // moving down reaches that paragraph, and exact 0.7-point spacing keeps it
                        // from adding height.
                        newTable.Select();
                        BaseModule.wdapp.Selection.MoveDown();
                        BaseModule.wdapp.Selection.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceExactly;
                        BaseModule.wdapp.Selection.ParagraphFormat.LineSpacing = 0.7f;
                    }
                    else
                    {
                        wddoc.ActiveWindow.ActivePane.Selection.InsertAfter(s_header);
                    }
                    // Returns to the main document so that later selection work does not land in
                    // the header.
                    wddoc.ActiveWindow.View.SeekView = WdSeekView.wdSeekMainDocument;

                }
                catch (Exception e)
                {
                    ThisAddIn.log.WirteLog(MessageType.Error, "页眉插入失败：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
                }


            }
        }
        /// <summary>
        /// Writes 第 N 页 (共 M 页) using PAGE and NUMPAGES fields into the current page footer. It
        /// runs in every mode, unlike AddHeader.
        /// </summary>
        public static void AddFooter(Word.Document wddoc, bool split = false)
        {
            BaseModule.wdapp.ActiveWindow.View.Type = Word.WdViewType.wdPrintView;
            try
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "插入页脚", MethodBase.GetCurrentMethod().Name);
                if (wddoc.ActiveWindow.View.Type != WdViewType.wdPrintView) wddoc.ActiveWindow.View.Type = WdViewType.wdPrintView;

                wddoc.ActiveWindow.View.SeekView = Word.WdSeekView.wdSeekCurrentPageFooter;

                // LinkToPrevious true makes this section reuse the footer of the section before
                // it.
                BaseModule.wdapp.Selection.HeaderFooter.LinkToPrevious = true;

                BaseModule.wdapp.Selection.HeaderFooter.Range.Delete();
                BaseModule.wdapp.Selection.HeaderFooter.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                BaseModule.wdapp.Selection.HeaderFooter.Range.Font.Bold = -1;
                BaseModule.wdapp.Selection.HeaderFooter.Range.Font.Name = "宋体";

                // Two-column A3 uses a three-cell table with 16 cm outer cells and a 2.23 cm gap,
                // filling both outer cells; with split, a single 16 cm cell.
                if (StaticPara.PgCircle == 4)
                {
                    if (!split)
                    {
                        object page = Word.WdFieldType.wdFieldPage;
                        object pages = Word.WdFieldType.wdFieldNumPages;


                        Table newTable = wddoc.Tables.Add(BaseModule.wdapp.Selection.Range, 1, 3, Missing.Value, Missing.Value);
                        newTable.Cell(1, 1).Width = BaseModule.wdapp.CentimetersToPoints(16);
                        newTable.Cell(1, 2).Width = BaseModule.wdapp.CentimetersToPoints(2.23f);
                        newTable.Cell(1, 3).Width = BaseModule.wdapp.CentimetersToPoints(16);
                        newTable.Cell(1, 1).Range.Select();
                        // HomeKey places the cursor at the start of the cell so that the text and
                        // fields are typed in order.
                        BaseModule.wdapp.Selection.HomeKey();
                        BaseModule.wdapp.Selection.TypeText("第");
                        BaseModule.wdapp.Selection.Fields.Add(BaseModule.wdapp.Selection.Range, ref page);
                        BaseModule.wdapp.Selection.TypeText("页    (共");
                        BaseModule.wdapp.Selection.Fields.Add(BaseModule.wdapp.Selection.Range, ref pages);
                        BaseModule.wdapp.Selection.TypeText("页)");



                        newTable.Cell(1, 3).Range.Select();
                        BaseModule.wdapp.Selection.HomeKey();
                        BaseModule.wdapp.Selection.TypeText("第");
                        BaseModule.wdapp.Selection.Fields.Add(BaseModule.wdapp.Selection.Range, ref page);
                        BaseModule.wdapp.Selection.TypeText("页    (共");
                        BaseModule.wdapp.Selection.Fields.Add(BaseModule.wdapp.Selection.Range, ref pages);
                        BaseModule.wdapp.Selection.TypeText("页)");

                        newTable.Select();
                        BaseModule.wdapp.Selection.MoveDown();
                        BaseModule.wdapp.Selection.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceExactly;
                        BaseModule.wdapp.Selection.ParagraphFormat.LineSpacing = 0.7f;

                    }
                    else if (split)
                    {
                        object page = Word.WdFieldType.wdFieldPage;
                        object pages = Word.WdFieldType.wdFieldNumPages;

                        Table newTable = wddoc.Tables.Add(BaseModule.wdapp.Selection.Range, 1, 1, Missing.Value, Missing.Value);
                        newTable.Cell(1, 1).Width = BaseModule.wdapp.CentimetersToPoints(16);
                        newTable.Cell(1, 1).Range.Select();
                        BaseModule.wdapp.Selection.HomeKey();
                        BaseModule.wdapp.Selection.TypeText("第");
                        BaseModule.wdapp.Selection.Fields.Add(BaseModule.wdapp.Selection.Range, ref page);
                        BaseModule.wdapp.Selection.TypeText("页    (共");
                        BaseModule.wdapp.Selection.Fields.Add(BaseModule.wdapp.Selection.Range, ref pages);
                        BaseModule.wdapp.Selection.TypeText("页)");

                        newTable.Select();
                        BaseModule.wdapp.Selection.MoveDown();
                        BaseModule.wdapp.Selection.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceExactly;
                        BaseModule.wdapp.Selection.ParagraphFormat.LineSpacing = 0.7f;
                    }
                }
                else
                {
                    BaseModule.wdapp.Selection.TypeText("第");
                    object page = Word.WdFieldType.wdFieldPage;
                    BaseModule.wdapp.Selection.Fields.Add(BaseModule.wdapp.Selection.Range, ref page);
                    BaseModule.wdapp.Selection.TypeText("页    (共");
                    object pages = Word.WdFieldType.wdFieldNumPages;
                    BaseModule.wdapp.Selection.Fields.Add(BaseModule.wdapp.Selection.Range, ref pages);
                    BaseModule.wdapp.Selection.TypeText("页)");

                }
                // 回到主文档

                wddoc.ActiveWindow.View.SeekView = Word.WdSeekView.wdSeekMainDocument;

            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "页脚插入失败：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 生成完全独立的word试卷进行操作,关闭原本word试卷
        /// </summary>
        public void CreateNewWord()
        {
            // 检查是否是新word试卷
            if (!File.Exists(StaticPara.tempFolder + StaticPara.qrID + "_fresh.docx"))
            { // 新建文档
                // A _fresh.docx in tempFolder marks the switch as already done. Without it, the
                // content is copied into a new blank document, saved there, the original closed,
                // and the copy reopened as wddoc.
                BaseModule.wddoc.Content.Copy();
                var appOfFresh = BaseModule.wdapp.Documents;
                // The last argument false opens the new document hidden.
                var freshWord = appOfFresh.Add(Type.Missing, Type.Missing, WdNewDocumentType.wdNewBlankDocument, false);
                freshWord.Content.Select();
                BaseModule.wdapp.Selection.Paste();
                freshWord.SaveAs2(StaticPara.tempFolder + StaticPara.qrID + "_fresh.docx", Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatDocumentDefault);
                freshWord.Close();
                // Close(false) discards unsaved changes to the original before the copy replaces
                // it as wddoc.
                BaseModule.wddoc.Close(false);
                var app = BaseModule.wdapp.Documents;
                BaseModule.wddoc = app.OpenNoRepairDialog(StaticPara.tempFolder + StaticPara.qrID + "_fresh.docx");
            }
        }

        /// <summary>
        /// Checks that model and paper files exist, moves picture files aside, notifies the main
        /// program, and restarts the drawing tool when the notice cannot be delivered. The log is
        /// uploaded in every case.
        /// </summary>
        public void UploadModel(bool is_Save = false)
        {
            try
            {
                // Stops here only when both JSON.txt and the first PDF are missing.
                if (!File.Exists(StaticPara.saveFolder + "JSON.txt") && !File.Exists(StaticPara.saveFolder + StaticPara.qrID + "0.pdf"))
                {
                    uc_MsgTit.writeMsg(MessageType.Error, "模型生成有缺失，请返回上一步重新出卷。", Color.Black);
                    proBar.Value = 0;
                    BaseModule.wdapp.ScreenUpdating = true;
                    return;
                }
                FileInfo jfile = new FileInfo(StaticPara.saveFolder + "JSON.txt");
                // A JSON.txt shorter than ten bytes is treated as a failed model.
                if (jfile.Length < 10)
                {
                    uc_MsgTit.writeMsg(MessageType.Error, "模型生成有误，请返回上一步重新出卷。", Color.Black);
                    proBar.Value = 0;
                    BaseModule.wdapp.ScreenUpdating = true;
                    return;
                }

                try
                {
                    // Each required file is checked in turn and the last message written stays on
                    // screen; any missing file stops the upload with Next and the flow panel
                    // enabled.
                    bool is_continue = true;
                    if (!File.Exists(StaticPara.saveFolder + "Word//" + StaticPara.qrID + ".docx"))
                    {
                        is_continue = false;
                        uc_MsgTit.writeMsg(MessageType.Error, "试卷不存在！\r\n请点击【" + btn_back.Text + "】调整试卷重新导出，或退出重新开始制作。", Color.Black);
                    }
                    if (RibbonX.ppmode < 2 && !File.Exists(StaticPara.saveFolder + "Word//" + StaticPara.qrID + "_ori.docx"))
                    {
                        is_continue = false;
                        uc_MsgTit.writeMsg(MessageType.Error, "源试卷不存在！\r\n请点击【" + btn_back.Text + "】调整试卷重新导出，或退出重新开始制作", Color.Black);
                    }
                    if (!File.Exists(StaticPara.saveFolder + "JSON_History.txt"))
                    {
                        is_continue = false;
                        uc_MsgTit.writeMsg(MessageType.Error, "试卷信息保存失败！\r\n请点击【" + btn_back.Text + "】调整试卷重新导出，或退出重新开始制作", Color.Black);
                    }

                    if (!is_continue)
                    {
                        proBar.Value = 0;
                        btn_nxt.Enabled = true;
                        panel_flow.Enabled = true;
                        return;
                    }

                    // Modes 0 and 1 zip a renamed copy of the source paper as paper.zip, replacing
                    // any old archive, and then delete the copy.
                    if (RibbonX.ppmode < 2)
                    {
                        if (File.Exists(StaticPara.saveFolder + "paper.zip"))
                        {
                            File.Delete(StaticPara.saveFolder + "paper.zip");
                        }
                        File.Copy(StaticPara.saveFolder + "Word\\" + StaticPara.qrID + "_ori.docx", StaticPara.saveFolder + "Word\\" + StaticPara.qrID + "_源试卷.docx");
                        BaseModule.Zip(StaticPara.saveFolder + "Word\\" + StaticPara.qrID + "_源试卷.docx", StaticPara.saveFolder + "paper.zip");
                        File.Delete(StaticPara.saveFolder + "Word\\" + StaticPara.qrID + "_源试卷.docx");
                    }

                    // OldFile is recreated empty, and the _PIC images and PDFs, JSON_SUB_PIC.txt
                    // and qr0.png are moved into it out of saveFolder; refreshUpload moves them
                    // back.
                    if (Directory.Exists(StaticPara.tempFolder + "\\OldFile")) Directory.Delete(StaticPara.tempFolder + "\\OldFile", true);
                    Directory.CreateDirectory(StaticPara.tempFolder + "\\OldFile");
                    List<string> Files = new List<string>(Directory.GetFiles(StaticPara.saveFolder));
                    List<string> Files1 = new List<string>(Directory.GetFiles(StaticPara.saveFolder + "\\Sub_Pic"));
                    foreach (string str in Files)
                    {
                        if (str.IndexOf("_PIC") > -1 && (str.EndsWith(".png") || str.EndsWith(".pdf")))
                        {
                            File.Copy(str, StaticPara.tempFolder + "\\OldFile\\" + str.Split('\\').Last());
                            File.Delete(str);
                        }

                    }
                    // The TagImg folder is deleted with its contents rather than moved.
                    Directory.Delete(StaticPara.saveFolder +"\\TagImg", true);
                    File.Copy(StaticPara.saveFolder + "\\JSON_SUB_PIC.txt", StaticPara.tempFolder + "\\OldFile\\JSON_SUB_PIC.txt");
                    File.Delete(StaticPara.saveFolder + "\\JSON_SUB_PIC.txt");
                    File.Copy(StaticPara.saveFolder + "\\qr0.png", StaticPara.tempFolder + "\\OldFile\\qr0.png");
                    File.Delete(StaticPara.saveFolder + "\\qr0.png");
                }
                catch { }
                uc_MsgTit.writeMsg(MessageType.Remind, "上传数据 . . .", Color.Black);
                StaticPara.UpdateProBar();
                ThisAddIn.log.WirteLog(MessageType.Pass, "通知主控程序，生成文件完成，可以开始上传了", MethodBase.GetCurrentMethod().Name);
                // is_Save selects which notice is sent; a false result means the main program did
                // not receive it.
                bool isSnd = true;
                if (is_Save)
                {
                    isSnd = RibbonX.SndMsg("6E4C0B34-27A4-47AD-B7A3-ED96FE45EF72", 600, 2, 0);
                }
                else
                {
                    isSnd = RibbonX.SndMsg("6E4C0B34-27A4-47AD-B7A3-ED96FE45EF72", 600, 1, 0);
                }

                BaseModule.wdapp.ScreenUpdating = true;
                if (!isSnd)
                {
                    // When the main program is gone: the log is uploaded for a save, the moved
                    // files restored, the user told to restart, and Draw.exe started from
                    // saveFolder; errors here are swallowed.
                    try
                    {
                        if (is_Save)
                        {
                            var uLog1 = new UploadLog();
                            string filePath = uLog1.getLoadPath(StaticPara.tempFolderLog + "\\" + StaticPara.qrID + "_Log.zip", StaticPara.qrID, StaticPara.token);
                            BaseModule.Zip(StaticPara.tempFolderLog + "\\" + StaticPara.qrID + ".txt", StaticPara.tempFolderLog + "\\" + StaticPara.qrID + "_Log.zip");
                            uLog1.UpLoadingLog(filePath, StaticPara.tempFolderLog + "\\" + StaticPara.qrID + "_Log.zip");
                        }
                        refreshUpload();

                        uc_MsgTit.writeMsg(MessageType.Error, "主程序出卷模块已退出。\r\n请关闭WORD，重新制作答题卡。", Color.Black);
                        proBar.Value = 0;
                        panel_flow.Enabled = true;
                        try
                        {
                            Clipboard.Clear();
                        }
                        catch { }
                        Process process = new Process();
                        process.StartInfo.FileName = StaticPara.saveFolder + @"Draw.exe";
                        process.StartInfo.WorkingDirectory = StaticPara.saveFolder;
                        process.Start();
                    }
                    catch { }
                    return;
                }
            }
            catch (Exception e)
            {
                // Any unexpected error leaves the user on 重新导出 with Next and the flow panel
                // enabled.
                ThisAddIn.log.WirteLog(MessageType.Pass, e.ToString(), MethodBase.GetCurrentMethod().Name);
                uc_MsgTit.writeMsg(MessageType.Error, "上传文件错误，请返回上一步", Color.Black);
                proBar.Value = 0;
                btn_nxt.Text = "重新导出";
                btn_nxt.Enabled = true;
                panel_flow.Enabled = true;

            }
            finally
            {
                // Always zips and uploads the log. After a save the user chooses between closing
                // Word and continuing.
                try
                {
                    UploadLog uLog = new UploadLog();
                    string filePath = uLog.getLoadPath(StaticPara.tempFolderLog + "\\" + StaticPara.qrID + "_Log.zip", StaticPara.qrID, StaticPara.token);
                    BaseModule.Zip(StaticPara.tempFolderLog + "\\" + StaticPara.qrID + ".txt", StaticPara.tempFolderLog + "\\" + StaticPara.qrID + "_Log.zip");
                    uLog.UpLoadingLog(filePath, StaticPara.tempFolderLog + "\\" + StaticPara.qrID + "_Log.zip");
                    if (is_Save)
                    {
                        if (MessageBox.Show("是否退出制卷程序？\n是则关闭Word返回主程序\n否则继续制卷", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            RibbonX.closeWord();
                        }
                        else
                        {
                            // Continuing keeps Word open and empties the progress bar.
                            RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Pass, "暂存成功\n  您可继续出卷或关闭Word中止出卷", Color.Black);
                            RibbonX.uc_Main.proBar.Value = 0;
                            RibbonX.uc_Main.proBar.Refresh();
                        }
                    }
                }
                catch (Exception e)
                {
                    ThisAddIn.log.WirteLog(MessageType.Pass, e.ToString(), MethodBase.GetCurrentMethod().Name);
                }
            }
        }
        /// <summary>
        /// Reverses the set-aside done by UploadModel: files in OldFile are copied back to
        /// saveFolder with overwrite, then OldFile is deleted. Nothing happens when OldFile is
        /// absent, and errors are swallowed.
        /// </summary>
        public void refreshUpload()
        {
            try
            {
                //将文件刷入upload文件夹
                if (Directory.Exists(StaticPara.tempFolder + "\\OldFile"))
                {
                    List<string> Files = new List<string>(Directory.GetFiles(StaticPara.tempFolder + "\\OldFile"));
                    foreach (string str in Files)
                    {
                        if (str.IndexOf("_PIC") > -1 && (str.EndsWith(".png")|| str.EndsWith(".pdf")))
                        {
                            File.Copy(str, StaticPara.saveFolder + "\\" + str.Split('\\').Last(), true);
                        }
                    }
                    File.Copy(StaticPara.tempFolder + "\\OldFile\\JSON_SUB_PIC.txt", StaticPara.saveFolder + "\\JSON_SUB_PIC.txt", true);
                    File.Copy(StaticPara.tempFolder + "\\OldFile\\qr0.png", StaticPara.saveFolder + "\\qr0.png", true);
                    Directory.Delete(StaticPara.tempFolder + "\\OldFile", true);
                }
            }
            catch { }
        }

        /// <summary>
        /// 检查主程序出卷模块是否仍在运行
        /// </summary>
        /// <returns></returns>
        public bool FindMainProcess()
        {
            // Auto mode skips the check and always reports the main program as running.
            if (RibbonX.isAuto)
            {
                return true;
            }
            else if (FindWindow(null, "6E4C0B34-27A4-47AD-B7A3-ED96FE45EF72") == IntPtr.Zero && StaticPara.saveFolder != "D:\\OneDriveTemp\\")
            {
                // Reached when no window carries the main program's title and saveFolder is not
                // the fixed folder GetPaperInfo uses without a start-up message; every control is
                // then locked.
                MessageBox.Show("主程序出卷模块已退出。\r\n请关闭WORD，重新制作。");
                EnabledOperationalZone(false, false, false, false);
                return false;
            }
            else
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "主程序出卷模块运行中\r\n", MethodBase.GetCurrentMethod().Name);
                return true;
            }
        }

        /// <summary>
        /// 单元格编辑结束，校验答案及分数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void dGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Validates an edited cell against its SubTitInfo. subTitLst is indexed by grid row,
            // so list order must match row order; header rows are skipped.
            DataGridViewCell editCell = ucDataGrid.dGridView[e.ColumnIndex, e.RowIndex];
            int rowIdx = e.RowIndex;
            SubTitInfo si = StaticPara.subTitLst[rowIdx];
            if (editCell.Value != null)
            {
                if (si.tit1tit2seri.StartsWith("0."))
                {
                    return;
                }
                try
                {
                    // Column 5 holds the answer.
                    if (e.ColumnIndex == 5)
                    {
                        string ansText = editCell.Value.ToString();
                        // AI-marked answers are types 1101 and 4101 always, and outside mode 2
                        // fill-in rows with BlankAI or rows typed 4000–6000 with CalcAI.
                        // Alternatives are split on ∥ and each must be no longer than AIchars.
                        if (si.type == 1101 || si.type == 4101
                            || RibbonX.ppmode != 2 && ((StaticPara.BlankAI && BaseModule.s_Between(si.type, 1000, 2000))
                            || (StaticPara.CalcAI && BaseModule.s_Between(si.type, 4000, 6000))))
                        {
                            // An empty AI answer sets rightans to *.
                            if (ansText.Length < 1)
                            {
                                MessageBox.Show("答案不能为空。");
                                si.rightans = "*";
                            }
                            else
                            {
                                string[] aiAnswers = ansText.Split('∥');
                                for (int k = 0; k < aiAnswers.Length; k++)
                                {
                                    if (aiAnswers[k].Length > si.AIchars)
                                    {
                                        MessageBox.Show("字数不能超过" + si.AIchars + "个。");
                                        si.rightans = "*";
                                        return;
                                    }
                                }
                                si.AIanswer = new List<string[]>() { aiAnswers };
                            }
                        }
                        // Judge answers must be one character; a longer one resets to the true
                        // mark and stops.
                        if (BaseModule.s_Between(si.type, 2000, 3000) && ansText.Length > 1)
                        {
                            MessageBox.Show("判断题只能输入一个答案。\r\n\r\n" + StaticPara.JudAns[true] + "表示本题正确，\r\n" + StaticPara.JudAns[false] + "表示本题错误。");
                            si.rightans = StaticPara.JudAns[true];
                            return;
                        }
                        // A single-choice answer longer than one character resets to A; accepted
                        // judge and choice answers are then upper-cased and stored.
                        if (BaseModule.s_Between(si.type, 3100, 3500) && ansText.Length > 1)
                        {
                            MessageBox.Show("单选题只能输入一个答案。");
                            si.rightans = "A";
                            return;
                        }
                        if (BaseModule.s_Between(si.type, 2000, 4000))
                        {
                            ansText = ansText.ToUpper();
                            si.rightans = ansText;
                            BaseModule.RefreshAns(si, ansText);
                        }
                        // Type 7001 answers, split on ∥, must have at most four characters from
                        // digits, dot and slash: "3/4" passes, while "12345" and "1,5" fail and
                        // reset to *.
                        if (si.type == 7001)
                        {
                            string validChars = "0123456789./";
                            string[] satAnswers = ansText.Split('∥');
                            foreach (string satAns in satAnswers)
                            {
                                if (satAns.Length > 4)
                                {
                                    MessageBox.Show("SAT答案长度不能超过4位");
                                    si.rightans = "*";
                                    return;
                                }
                                for (int c = 0; c < satAns.Length; c++)
                                {
                                    if (!validChars.Contains(satAns[c]))
                                    {
                                        MessageBox.Show("请填写正确答案，含有无效字符：" + satAns[c].ToString());
                                        si.rightans = "*";
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ThisAddIn.log.WirteLog(MessageType.Error, "单元格内容修改异常：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                }
                // Columns 3 and 4 are rounded down to a multiple of 0.5, and zero becomes 1: 2.7
                // gives 2.5 and 0.3 gives 1.
                if (e.ColumnIndex == 3 || e.ColumnIndex == 4)
                {
                    float newValue = (int)(float.Parse(editCell.Value.ToString()) / 0.5f) * 0.5f;
                    newValue = newValue == 0f ? 1f : newValue;
                    editCell.Value = newValue;
                    // Only a positive code from RefreshScoStp leads on, and codes 1, 3 and 5 run
                    // the revision checks below.
                    int refreshResult = BaseModule.RefreshScoStp(si, si.score, si.step);
                    if (refreshResult > 0)
                    {
                        if (refreshResult == 1 || refreshResult == 3 || refreshResult == 5)
                        {
                            // In mode 0, rows typed 4000–5500 with blankstyle[0] 2 or online
                            // marking only refresh the grid.
                            if (BaseModule.s_Between(si.type, 4000, 5500) && (si.blankstyle[0] == 2 || StaticPara.MarkingStyle == "Online") && RibbonX.ppmode == 0)
                            {
                                ucDataGrid.UpdateNumSco();
                                return;
                            }
                            // Judge and choice rows only flag 确认修改 in modes above 0, then stop.
                            if (BaseModule.s_Between(si.type, 2000, 4000))
                            {
                                if (RibbonX.ppmode > 0)
                                {
                                    btn_nxt.Text = "确认修改";
                                }
                                ucDataGrid.UpdateNumSco();
                                return;
                            }
                            // Other rows are queued when the card view is shown in mode 1, always
                            // in mode 2, or in mode 0 after the generation step when tit2scotag is
                            // 1.
                            bool needRevise = (RibbonX.ppmode == 1 && btn_card.Text != "查看答题卡" && btn_card.Text != "返回" && btn_card.Visible)
                                || RibbonX.ppmode == 2
                                || (RibbonX.ppmode == 0 && btn_nxt.Text != "生成试卷" && StaticPara.TitInfoDict[si.tit1seri].tit2scotag == 1);
                            if (needRevise)
                            {
                                if (!StaticPara.ToBeRevised.Contains(si.tit1tit2seri))
                                {
                                    StaticPara.ToBeRevised.Add(si.tit1tit2seri);
                                }
                                btn_nxt.Text = "确认修改";
                            }
                        }
                        ThisAddIn.log.WirteLog(MessageType.Pass, "现分数：" + si.score + "\t现步进：" + si.step, MethodBase.GetCurrentMethod().Name);
                        if (BaseModule.s_Between(si.type, 4000, 6000))
                        {
                            ThisAddIn.log.WirteLog(MessageType.Pass, "现分数样式：" + si.blankstyle[0] + "_" + si.blankstyle[1], MethodBase.GetCurrentMethod().Name);
                        }
                        if (btn_nxt.Text != "生成试卷")
                        {
                            // After generation, fill-in rows under the auto-blank or 8001 rule,
                            // rows typed 4000–6000, and fill-in rows with tit2scotag 1 are queued
                            // as well.
                            bool needReformat = (BaseModule.s_Between(si.type, 1000, 2000)
                                    && (StaticPara.TitInfoDict[si.tit1seri].tit2scotag != 0 || StaticPara.TitInfoDict[si.tit1seri].tit1type == 8001)
                                    && ((RibbonX.ppmode == 0 && StaticPara.BlankMode == "auto") || StaticPara.TitInfoDict[si.tit1seri].tit1type == 8001))
                                || BaseModule.s_Between(si.type, 4000, 6000)
                                || (BaseModule.s_Between(si.type, 1000, 2000) && StaticPara.TitInfoDict[si.tit1seri].tit2scotag == 1);
                            if (needReformat)
                            {
                                if (!StaticPara.ToBeRevised.Contains(si.tit1tit2seri))
                                {
                                    StaticPara.ToBeRevised.Add(si.tit1tit2seri);
                                }
                                btn_nxt.Text = "确认修改";
                            }
                        }
                        ucDataGrid.UpdateNumSco();
                    }
                }
            }
            else
            {
                // A cleared answer gets a default: the true mark for judge rows, * for types 1101
                // and 4101, and A for choice rows.
                if (e.ColumnIndex == 5)
                {
                    int titType = si.type;
                    if (BaseModule.s_Between(titType, 2000, 3000))
                    {
                        MessageBox.Show("答案不能为空。 ", "提示");
                        dGrid.Rows[rowIdx].Cells[5].Value = StaticPara.JudAns[true];
                    }
                    if (titType == 4101 || titType == 1101)
                    {
                        MessageBox.Show("答案不能为空。 ", "提示");
                        dGrid.Rows[rowIdx].Cells[5].Value = "*";
                    }
                    if (BaseModule.s_Between(titType, 3000, 4000))
                    {
                        MessageBox.Show("答案不能为空。 ", "提示");
                        dGrid.Rows[rowIdx].Cells[5].Value = "A";
                    }
                }
            }
            // Word's cursor returns to the line start and screen updates resume.
            BaseModule.wdapp.Selection.HomeKey();
            BaseModule.wdapp.ScreenUpdating = true;
        }

        private void dGrid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// 进入单元格，高亮对应小题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void dGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // During an interactive add the grid must not move Word's selection.
            if (ScanChange.is_Add)
            {
                return;
            }
            InsertScope scope = new InsertScope();
            if (dGrid.CurrentCell == null) return;
            try
            {
                int rowIdx = dGrid.CurrentCell.RowIndex;
                // LightYellow marks the current row; AddCellButton copies it and dGrid_CellLeave
                // resets it to white.
                dGrid.Rows[rowIdx].DefaultCellStyle.BackColor = Color.LightYellow;
            }
            catch
            {
            }
            // While the card button reads 返回试卷, nothing is highlighted.
            if (btn_card.Visible && btn_card.Text == "返回试卷")
            {
                return;
            }
            // The answer column does not highlight, and neither do header rows nor, in mode 1,
            // documents whose name contains _card.
            if (e.ColumnIndex != 5)
            {
                int curRow = dGrid.CurrentCell.RowIndex;
                if (!dGrid.Rows[curRow].Cells[1].Value.ToString().StartsWith("0.") && (RibbonX.ppmode == 0 || RibbonX.ppmode == 1 && !BaseModule.wddoc.Name.Contains("_card")))
                {
                    HighlightSub(dGrid.Rows[curRow].Cells[1].Value.ToString());
                }
            }
        }

        /// <summary>
        /// 高亮小题
        /// </summary>
        /// <param name="titseri"></param>
        private void HighlightSub(string titseri)
        {
            // For "2.3" the Word bookmark is Topic_2d3 and the marker images are titled sImg_2_3
            // and eImg_2_3.
            string[] seriParts = titseri.Split('.');
            // On the mode 1 view with 查看答题卡 shown, the bookmark is only selected, if present.
            if (RibbonX.ppmode == 1 && btn_card.Visible && btn_card.Text == "查看答题卡")
            {
                string bmName = "Topic_" + seriParts[0] + "d" + seriParts[1];
                if (BaseModule.wddoc.Bookmarks.Exists(bmName))
                {
                    BaseModule.SelectBM(bmName);
                }
                BaseModule.wdapp.Selection.HomeKey();
            }
            else
            {
                // Elsewhere the sub-question's range must be listed in TitScopeRng, and mode 1
                // card documents are skipped.
                if (!(seriParts.Count() >= 2 && StaticPara.TitScopeRng != null && StaticPara.TitScopeRng.Count != 0 && StaticPara.TitScopeRng.ContainsKey(seriParts[0] + "." + seriParts[1]))
                    || RibbonX.ppmode == 1 && BaseModule.wddoc.Name.Contains("_card"))
                {
                    return;
                }
                InsertScope scope = new InsertScope();
                if (seriParts.Count() >= 2 && !titseri.StartsWith("0.")
                    && (RibbonX.ppmode == 0 || RibbonX.ppmode == 1 && !BaseModule.wddoc.Name.Contains("_card") && BaseModule.wddoc.Name != StaticPara.qrID + ".docx"))
                {
                    if (MsgForm.re_edit != 1)
                    {
                        string bmName = "Topic_" + seriParts[0] + "d" + seriParts[1];
                        // Marker images are set to brightness 0.75 as the highlight, and
                        // disHighlightSub sets them back to 0.5. Shapes that fail are skipped by
                        // the empty catch.
                        foreach (Word.InlineShape inShape in BaseModule.wddoc.InlineShapes)
                        {
                            try
                            {
                                if (inShape.Title == "sImg_" + seriParts[0] + "_" + seriParts[1])
                                {
                                    inShape.PictureFormat.Brightness = 0.75f;
                                }
                                if (inShape.Title == "eImg_" + seriParts[0] + "_" + seriParts[1])
                                {
                                    inShape.PictureFormat.Brightness = 0.75f;
                                }
                            }
                            catch
                            {
                            }
                        }
                        // The bookmark is preferred; without it the stored range is selected
                        // instead.
                        if (BaseModule.wddoc.Bookmarks.Exists(bmName))
                        {
                            BaseModule.SelectBM(bmName);
                            BaseModule.wdapp.Selection.GoTo(WdGoToItem.wdGoToBookmark, Type.Missing, Type.Missing, bmName);
                        }
                        else
                        {
                            try
                            {
                                StaticPara.TitScopeRng[seriParts[0] + "." + seriParts[1]].Select();
                            }
                            catch
                            {
                            }
                        }
                        // HomeKey collapses the selection to its start, so the view moves there
                        // without leaving text selected.
                        BaseModule.wdapp.Selection.HomeKey();
                        BaseModule.wdapp.ScreenUpdating = true;
                    }
                }
            }
        }

        /// <summary>
        /// 取消小题高亮
        /// </summary>
        /// <param name="titseri"></param>
        public void disHighlightSub(string titseri)
        {
            // Mode 1 with the card button visible never removes highlights.
            if (RibbonX.ppmode == 1 && btn_card.Visible)
            {
                return;
            }
            // Second-level numbers fall back to their first two parts, because the markers exist
            // only at that level.
            if (titseri.Split('.').Count() > 2)
            {
                titseri = titseri.Split('.')[0] + "." + titseri.Split('.')[1];
            }
            // No work on the export confirmation step, or when the grid is not in panel_data.
            if (btn_nxt.Text == "确认导出" || !panel_data.Controls.Contains(ucDataGrid))
            {
                return;
            }
            if (MsgForm.re_edit != 1 && titseri.Split('.').Count() >= 2)
            {
                string bmName = "Topic_" + titseri.Split('.')[0] + "d" + titseri.Split('.')[1];
                foreach (Word.InlineShape inShape in BaseModule.wddoc.InlineShapes)
                {
                    try
                    {
                        if (inShape.Title == "sImg_" + titseri.Split('.')[0] + "_" + titseri.Split('.')[1])
                        {
                            inShape.PictureFormat.Brightness = 0.5f;
                        }
                        if (inShape.Title == "eImg_" + titseri.Split('.')[0] + "_" + titseri.Split('.')[1])
                        {
                            inShape.PictureFormat.Brightness = 0.5f;
                        }
                    }
                    catch
                    {
                    }
                }
                if (BaseModule.wddoc.Bookmarks.Exists(bmName))
                {
                    BaseModule.SelectBM(bmName);
                }
                BaseModule.wdapp.Selection.HomeKey();
            }
        }

        /// <summary>
        /// 离开单元格，取消对应小题高亮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void dGrid_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (ScanChange.is_Add)
            {
                return;
            }
            InsertScope scope = new InsertScope();
            // EndEdit commits a pending edit so dGrid_CellEndEdit runs before the row is left.
            dGrid.EndEdit();
            RemoveGridControls();
            int rowIdx = dGrid.CurrentCell.RowIndex;
            dGrid.Rows[rowIdx].DefaultCellStyle.BackColor = Color.White;
            if (btn_card.Visible && btn_card.Text == "返回试卷")
            {
                return;
            }
            int curRow = dGrid.CurrentCell.RowIndex;
            // Mono 在清空小题列表之后才离开当前格，此时该行已无小题
            if (curRow >= 0 && dGrid.Rows[curRow].Cells[1].Value == null) return;
            if (curRow >= 0 && !dGrid.Rows[curRow].Cells[1].Value.ToString().StartsWith("0.") && (RibbonX.ppmode == 0 || RibbonX.ppmode == 1 && !BaseModule.wddoc.Name.Contains("_card")))
            {
                // Markers are named by the first two parts, so leaving "2.3.1" unhighlights "2.3".
                string tit1tit2 = dGrid.Rows[curRow].Cells[1].Value.ToString().Split('.')[0] + "." + dGrid.Rows[curRow].Cells[1].Value.ToString().Split('.')[1];
                disHighlightSub(tit1tit2);
            }
        }

        /// <summary>
        /// Enlarges a scope shape and lifts it 2.75 points; scopeOldFmt lowers it by the same
        /// amount, so the two must alternate to keep the shape in place.
        /// </summary>
        private void scopeNewFmt(Word.Shape wsp)
        {
            try
            {
                wsp.ShapeStyle = MsoShapeStyleIndex.msoShapeStylePreset42;
                wsp.IncrementTop(-2.75f);
                wsp.Height = BaseModule.wdapp.CentimetersToPoints(0.5f);
                wsp.Width = BaseModule.wdapp.CentimetersToPoints(1f);
                wsp.TextFrame.TextRange.Select();
                BaseModule.wdapp.Selection.Font.Color = (WdColor)colorB;
                BaseModule.wdapp.Selection.Font.Size = 10f;
                BaseModule.wdapp.Selection.ParagraphFormat.LineSpacing = 7f;
            }
            catch
            {
                BaseModule.wdapp.ScreenUpdating = true;
            }
        }

        /// <summary>
        /// Packs colour the way Word reads it, red in the low byte and blue in the high:
        /// colorFormat(200, 200, 250) is (250 × 256 + 200) × 256 + 200 = 16435400.
        /// </summary>
        private static int colorFormat(int R, int G, int B)
        {
            int color = (B * 256 + G) * 256 + R;
            return color;
        }

        private void scopeOldFmt(Word.Shape wsp)
        {
            try
            {
                wsp.IncrementTop(2.75f);
                wsp.ShapeStyle = MsoShapeStyleIndex.msoLineStylePreset1;
                wsp.Line.Weight = 0.25f;
                wsp.Fill.ForeColor.RGB = colorScope0;
                wsp.Height = BaseModule.wdapp.CentimetersToPoints(0.4f);
                wsp.Width = BaseModule.wdapp.CentimetersToPoints(0.8f);
                wsp.TextFrame.TextRange.Select();
                BaseModule.wdapp.Selection.Font.Size = 8f;
                BaseModule.wdapp.Selection.ParagraphFormat.LineSpacing = 6f;
            }
            catch
            {
                BaseModule.wdapp.ScreenUpdating = true;
            }
        }

        public void dGrid_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
        }

        public void dGrid_Scroll(object sender, ScrollEventArgs e)
        {
        }

        public void dGrid_Paint(object sender, PaintEventArgs e)
        {
        }

        public void dGrid_MouseEnter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 获取试卷初始化信息
        /// </summary>
        public void GetPaperInfo()
        {
            // With a start-up message StaticPara is filled from MsgForm; otherwise fixed values
            // and a working folder are used.
            if (MsgForm.msggot)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "M3对象初始化信息获取", MethodBase.GetCurrentMethod().Name);
                StaticPara.docNum = MsgForm.docNum;
                StaticPara.docName = MsgForm.docName;
                // An empty or null name defaults to 测试.
                if (StaticPara.docName == "" || StaticPara.docName == null)
                {
                    StaticPara.docName = "测试";
                }
                StaticPara.testObj = MsgForm.testObj;
                StaticPara.stuNums = MsgForm.stuNums;
                StaticPara.saveFolder = MsgForm.saveFolder;
                StaticPara.qrID = MsgForm.qrID;
                StaticPara.schoolType = MsgForm.school_type;
                // MsgForm's mode value is offset by two to give ppmode.
                RibbonX.ppmode = MsgForm.mode - 2;
                StaticPara.sCourse = MsgForm.subject_id;
                // special_test 1 maps to 1, 3 maps to 2 (or to 4 for subject 3), and 4 maps to 4;
                // other values leave SpecialTest unchanged.
                if (MsgForm.special_test == 1)
                {
                    StaticPara.SpecialTest = 1;
                }
                else if (MsgForm.special_test == 3)
                {
                    StaticPara.SpecialTest = 2;
                    if (MsgForm.subject_id == 3)
                    {
                        StaticPara.SpecialTest = 4;
                    }
                }
                else if (MsgForm.special_test == 4)
                {
                    StaticPara.SpecialTest = 4;
                }
                StaticPara.PaperType = MsgForm.type;
                // The Bearer prefix is stripped so that only the bare token is stored.
                StaticPara.token = MsgForm.token.Replace("Bearer", "").Trim();
                StaticPara.PaperSize = MsgForm.paper_size;
                ThisAddIn.log.WirteLog(MessageType.Pass, "pgcircle = " + StaticPara.PgCircle, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                // Uses a fixed folder on drive D, or on C when D cannot be created.
                StaticPara.saveFolder = "D:\\OneDriveTemp\\";
                if (!Directory.Exists(StaticPara.saveFolder))
                {
                    try
                    {
                        Directory.CreateDirectory(StaticPara.saveFolder);
                    }
                    catch (Exception)
                    {
                        StaticPara.saveFolder = "C:\\OneDriveTemp\\";
                        Directory.CreateDirectory(StaticPara.saveFolder);
                    }
                }
                Random rnd = new Random();
                // Random.Next(10, 99) appends two digits from 10 to 98.
                StaticPara.docNum = "2150172958753457" + rnd.Next(10, 99);
                StaticPara.docName = "2016~2017年度示例学校物理期末考试模拟（1）";
                StaticPara.testObj = "示例初中测试学校";
                StaticPara.stuNums = 8;
                StaticPara.qrID = StaticPara.docNum;
                MsgForm.option_stuNums = new int[] { 8, 9, 10 };
                StaticPara.sCourse = 1;
                StaticPara.PaperType = 1;
                StaticPara.token = "<TEST_TOKEN>";
                StaticPara.PaperSize = "A3";
                StaticPara.SpecialTest = 0;
                StaticPara.schoolType = 1;
            }
            // A4 and 16K give PgCircle 2; every other size gives 4.
            if (StaticPara.PaperSize == "A4" || StaticPara.PaperSize == "16K")
            {
                StaticPara.PgCircle = 2;
            }
            else
            {
                StaticPara.PgCircle = 4;
            }
            // Both working folders are created if missing.
            if (!Directory.Exists(StaticPara.tempFolder))
            {
                Directory.CreateDirectory(StaticPara.tempFolder);
            }
            if (!Directory.Exists(StaticPara.saveFolder))
            {
                Directory.CreateDirectory(StaticPara.saveFolder);
            }
        }

        /// <summary>
        /// 生成二维码图片
        /// </summary>
        /// <param name="str">二维码内容</param>
        /// <param name="path">保存路径</param>
        /// <param name="pSeri">序号</param>
        /// <returns></returns>
        public bool CreateQR(string str, string path, string pSeri)
        {
            try
            {
                // High error correction, ten-pixel modules and a two-module quiet zone. The
                // content is str with OeCheck's parity digit appended, written to path + qr +
                // pSeri + .png.
                QrEncoder qrEncoder = new QrEncoder(ErrorCorrectionLevel.H);
                QrCode qrCode = new QrCode();
                qrEncoder.TryEncode(OeCheck(str), out qrCode);
                GraphicsRenderer renderer = new GraphicsRenderer(new FixedModuleSize(10, QuietZoneModules.Two), Brushes.Black, Brushes.White);
                string qrFile = path + "qr" + pSeri + ".png";
                // FileMode.Create overwrites an image already there.
                using (FileStream fs = new FileStream(qrFile, FileMode.Create))
                {
                    renderer.WriteToStream(qrCode.Matrix, ImageFormat.Png, fs);
                }
                ThisAddIn.log.WirteLog(MessageType.Pass, "二维码文件为：" + qrFile, MethodBase.GetCurrentMethod().Name);
                return true;
            }
            catch (Exception e)
            {
                // On failure the environment is restored with a message and false is returned.
                BaseModule.RestoreEnv("未能成功生成二维码，请退出重试：" + e.ToString(), 1);
                ThisAddIn.log.WirteLog(MessageType.Error, "未能成功生成二维码，请退出重试：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// 追加奇偶校验位
        /// </summary>
        /// <param name="ori"></param>
        /// <returns></returns>
        public static string OeCheck(string ori)
        {
            try
            {
                // XORs the low three bits of each character across the string and appends the
                // result as one digit from 0 to 7. For "12", '1' is 110001 and '2' is 110010,
                // giving bits 0, 1, 1, so "123" is returned.
                int[] parity = new int[3];
                // Convert.ToString drops leading zeros, so indexes 3 to 5 are the low three bits
                // only for six-digit values such as ASCII digits. A shorter value throws, and the
                // catch returns the input unchanged.
                string bits = Convert.ToString((int)ori[0], 2);
                parity[2] = int.Parse(bits[5].ToString());
                parity[1] = int.Parse(bits[4].ToString());
                parity[0] = int.Parse(bits[3].ToString());
                for (int i = 1; i < ori.Length; i++)
                {
                    bits = Convert.ToString((int)ori[i], 2);
                    parity[2] = parity[2] ^ int.Parse(bits[5].ToString());
                    parity[1] = parity[1] ^ int.Parse(bits[4].ToString());
                    parity[0] = parity[0] ^ int.Parse(bits[3].ToString());
                }
                return ori + Convert.ToInt32(string.Join<int>("", parity), 2);
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodBase.GetCurrentMethod().Name);
                return ori;
            }
        }

        public static bool ClearFolders()
        {
            ClearSpecFolder(StaticPara.tempFolder);
            ClearSpecFolder(StaticPara.saveFolder);
            return true;
        }

        /// <summary>
        /// 清空指定文件夹
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool ClearSpecFolder(string path)
        {
            // A missing folder is created, and false is returned.
            if (!Directory.Exists(path))
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "Path is not Existed!", MethodBase.GetCurrentMethod().Name);
                Directory.CreateDirectory(path);
                return false;
            }
            else
            {
                DirectoryInfo dirInfo = new DirectoryInfo(path);
                FileInfo[] files = dirInfo.GetFiles();
                foreach (FileInfo file in files)
                {
                    try
                    {
                        // Files with paint, Draw or Newtonsoft.Json in their names are kept,
                        // including the Draw.exe that UploadModel starts from saveFolder.
                        if (!file.Name.Contains("paint") && !file.Name.Contains("Draw") && !file.Name.Contains("Newtonsoft.Json"))
                        {
                            File.Delete(file.FullName);
                        }
                    }
                    catch (Exception)
                    {
                        ThisAddIn.log.WirteLog(MessageType.Pass, "Delete Failed!", MethodBase.GetCurrentMethod().Name);
                    }
                }
                // Subfolders ending in result are kept; all others are deleted with their
                // contents, and each failure is only logged.
                string[] subDirs = Directory.GetDirectories(path);
                foreach (string subDir in subDirs)
                {
                    try
                    {
                        if (!subDir.EndsWith("result"))
                        {
                            Directory.Delete(subDir, true);
                        }
                    }
                    catch (Exception)
                    {
                        ThisAddIn.log.WirteLog(MessageType.Pass, "Delete Failed!" + path, MethodBase.GetCurrentMethod().Name);
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// 删除保存目录中除二维码外的图片
        /// </summary>
        public void DeleteAllJpg()
        {
            string[] files = Directory.GetFiles(StaticPara.saveFolder);
            foreach (string file in files)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n处理文件: " + file, MethodBase.GetCurrentMethod().Name);
                try
                {
                    // Deletes every .png in saveFolder except names starting with qr; files in use
                    // are logged and left in place.
                    if (file.EndsWith(".png") && !Path.GetFileName(file).StartsWith("qr"))
                    {
                        File.Delete(file);
                        ThisAddIn.log.WirteLog(MessageType.Pass, "删除图片:\r\n " + file, MethodBase.GetCurrentMethod().Name);
                    }
                }
                catch
                {
                    ThisAddIn.log.WirteLog(MessageType.Pass, "文件被占用：" + file, MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// 检查所有的二维码是否存在书签
        /// </summary>
        /// <returns></returns>
        public bool CheckQrBkmk()
        {
            BaseModule.RefreshWord();
            // Each copy 1 to PaperNum needs its qr<n> bookmark; the first missing one is reported
            // with the back button's caption.
            for (int sw = 1; sw <= StaticPara.PaperNum; sw++)
            {
                if (!BaseModule.wddoc.Bookmarks.Exists("qr" + sw))
                {
                    MessageBox.Show("第" + sw + "份试卷，顶部二维码不可删除。\r\n\r\n请点击“" + btn_back.Text + "”重新制作试卷。");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 准备上传运行c#进程
        /// </summary>
        /// <returns>false 意味着包含错误 中断过程</returns>
        public bool M2M3PrepareUpload()
        {
            // In mode 1 on the paper view, the paper is saved to tempFolder as XML and closed, and
            // _card.docx is reopened as wddoc and saved, so the model is built from the card.
            if (RibbonX.ppmode == 1 && btn_card.Visible && btn_card.Text == "查看答题卡")
            {
                BaseModule.wddoc.SaveAs2(StaticPara.tempFolder + StaticPara.qrID, Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatXMLDocument, false, "", false, "", false, false, false, false, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, WdCompatibilityMode.wdWord2010); //用保存试卷到缓存folder，准备传给知识点模块用
                BaseModule.wdapp.ActiveDocument.Close(false);
                BaseModule.wddoc = BaseModule.wdapp.Documents.OpenNoRepairDialog(StaticPara.tempFolder + StaticPara.qrID + "_card.docx", BaseModule.Nothing, BaseModule.Nothing, BaseModule.Nothing, BaseModule.Nothing, BaseModule.Nothing, BaseModule.Revert, BaseModule.Nothing, BaseModule.Nothing, BaseModule.Nothing, BaseModule.Nothing, BaseModule.Nothing, true, BaseModule.Nothing, BaseModule.Nothing, BaseModule.Nothing);
                BaseModule.wddoc.SaveAs2(StaticPara.tempFolder + StaticPara.qrID + "_card.docx", Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatXMLDocument, false, "", false, "", false, false, false, false, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, WdCompatibilityMode.wdWord2010); //用保存试卷到缓存folder，准备传给知识点模块用
                btn_card.Text = "返回试卷";
            }

            // uc_AnsData must exist here in four-page layouts.
            if (StaticPara.PgCircle == 4)
            {
                uc_AnsData.panel_pdf.Enabled = false;
            }
            //保存模型数据
            uc_MsgTit.writeMsg(MessageType.Remind, "生成模型 . . .", Color.Black);
            StaticPara.UpdateProBar();
            if (saveModel == null) { saveModel = new SaveAllModel(); }
            // Either failure enables the controls, sets 重新导出 and returns false.
            bool Lb64 = saveModel.SaveFiles(false);
            if (!Lb64)
            {
                EnabledOperationalZone(true, true, true, true);
                btn_nxt.Text = "重新导出";
                return false;
            }
            //创建流程控制
            Lb64 = saveModel.GenJsonFlowCtrl();
            if (!Lb64)
            {
                EnabledOperationalZone(true, true, true, true);
                btn_nxt.Text = "重新导出";
                return false;
            }
            StaticPara.UpdateProBar();
            return true;
        }

        /// <summary>
        /// With split, split files are saved and the method stops if flow control fails; otherwise
        /// files are saved normally and the flow result is not checked.
        /// </summary>
        public void TwoColunmTransform()
        {
            BaseModule.RefreshWord();
            if (StaticPara.split)
            {
                saveModel.SaveFiles(true);
                if(!saveModel.GenJsonFlowCtrl())
                {
                    return;
                }
            }
            else
            {
                saveModel.SaveFiles(false);
                saveModel.GenJsonFlowCtrl();
            }
            var sd = new ScanDraw();
            StaticPara.UpdateProBar();

        }
        /// <summary>
        /// 重构试卷
        /// </summary>
        public void ReEditPaper()
        {
            lb_totsco.Visible = true;
            // re_edit 1 reads the saved paper as it is; other states pass true.
            if (MsgForm.re_edit == 1)
            {
                recreat.ReReadPaperMsg(MsgForm.preSaveFolder);
            }
            else
            {
                recreat.ReReadPaperMsg(MsgForm.preSaveFolder, true);
            }
            // A read error leaves the panel as it is, with the error message on screen.
            if (uc_MsgTit.msg == MessageType.Error)
            {
            }
            else
            {
                if (!InitializeDocCfg())
                { return; }
                if (ucDataGrid == null)
                {
                    ucDataGrid = new ucDataGridView();
                }
                dGrid = ucDataGrid.dGridView;
                // panel_data is emptied so that only the rebuilt grid remains; the grid is then
                // bound, formatted and wired.
                panel_data.Controls.Clear();
                panel_data.Controls.Add(ucDataGrid);
                panel_data.Visible = true;
                ucDataGrid.Visible = true;
                ucDataGrid.Dock = DockStyle.Fill;
                ucDataGrid.BindData();
                ucDataGrid.UpdateFormat();
                this.dDataEventHandling();

                ucDataGrid.UpdateNumSco();
                //根据模型状态调整配置
                if (RibbonX.ppmode == 2)
                {
                    btn_add.Visible = true;
                    btn_changeName.Visible = true;
                    cbox_TitGrade.Visible = true;
                }
                if (RibbonX.ppmode == 1)
                {
                    panel_card.Visible = true;
                    btn_changeName.Visible = true;
                    btn_changeName.Enabled = true;
                    btn_changeName.Location = btn_add.Location;
                    cbox_TitGrade.Visible = true;
                    if (MsgForm.re_edit == 1 || btn_nxt.Text == "导出答题卡")
                    {
                        btn_card.Text = "返回试卷";
                        btn_card.Visible = true;
                    }
                }
                // Modes above 0 apply queued revisions through ConfirmTheChange.
                if (RibbonX.ppmode > 0 && StaticPara.ToBeRevised.Count > 0)
                {
                    this.ConfirmTheChange();
                }
                // Mode 0 rebuilds queued sub-questions in two passes, so every old format is
                // removed before any cells are inserted.
                if (RibbonX.ppmode == 0)
                {
                    if (StaticPara.ToBeRevised.Count > 0)
                    {
                        uc_MsgTit.writeMsg(MessageType.Remind, "重新创建 . . .", Color.Black);
                        var sd1 = new InsertScoreCell();
                        var sca = new ScanDoc();
                        for (int i = 0; i < StaticPara.ToBeRevised.Count; i++)
                        {
                            var stit = StaticPara.ToBeRevised[i];
                            if (!stit.StartsWith("0."))
                            {
                                sd1.RemoveFormatted(stit, true);
                                this.M1Outline(stit, 4002, false);
                            }
                        }

                        for (int i = 0; i < StaticPara.ToBeRevised.Count; i++)
                        {
                            var stit = StaticPara.ToBeRevised[i];
                            if (!stit.StartsWith("0."))
                            {
                                var consit = StaticPara.SubTitInfoDict[stit];
                                sd1.InsertCellsAction(stit);

                            }

                        }
                        StaticPara.ToBeRevised.Clear();
                    }
                    btn_changeName.Visible = true;
                    btn_changeName.Enabled = true;
                    btn_changeName.Location = btn_add.Location;
                    cbox_TitGrade.Visible = false;
                }
                if (StaticPara.SpecialTest != 0)
                {
                    btn_AIKn.Visible = false;
                }
                btn_AIKn.Text = "刷新知识点";
                // Centred horizontally in the panel.
                btn_AIKn.Location = new Point(this.Width / 2, btn_AIKn.Location.Y);
                expPaper = new JudCreateNxtPaper();
                if (MsgForm.re_edit == 1)
                {
                    uc_MsgTit.writeMsg(MessageType.Pass, "试卷编号已更新为：" + StaticPara.docNum + "。", Color.Black);
                }
                else
                {
                    uc_MsgTit.writeMsg(MessageType.Pass, "试卷读取完成，请继续制作。", Color.Black);
                }
                // re_edit is reset to 0 so that later steps treat the paper as a normal one.
                MsgForm.re_edit = 0;
                btn_back.Visible = true;
                EnabledOperationalZone(true, true, true, true);
            }
        }

        /// <summary>
        /// 确认答案及格式
        /// </summary>
        public bool AnswerConfirmation()
        {
            try
            {
                    ucDataGrid.dGridView.Enabled = false;
                    // The paper JSON and Word file are saved again first; a failed Word save
                    // returns false with the grid still disabled.
                    ReSavePaper newSave = new ReSavePaper();
                    newSave.ReSavePaperJson ();
                    if (!newSave.ReSaveWord(false))
                    {
                        return false;
                    }
                    BaseModule.DelAllLook();
                    string uleStr = "请";

                    try
                    {
                        BaseModule.RefreshWord();
                        // Protection and editable ranges are removed so that the layout changes
                        // can run; errors are ignored.
                        if (BaseModule.wddoc.ProtectionType != WdProtectionType.wdNoProtection)
                        {
                            BaseModule.wddoc.Unprotect(BaseModule.DocPassword);
                            BaseModule.wddoc.DeleteAllEditableRanges(WdEditorType.wdEditorEveryone);
                        }
                    }
                    catch { }
                    BaseModule.wdapp.Selection.HomeKey(WdUnits.wdStory, Type.Missing);
                    

                    uleStr = "请";
                    if (StaticPara.PgCircle == 4)
                    {
                        uleStr += "选择导出的PDF页面大小，\r\n\r\n";
                    }

                    uleStr += "确认";


                    // The answer panel replaces the grid when any sub-question has an answer or
                    // the layout has four pages; only answers add their wording to the prompt.
                    if (BaseModule.SubListIsAns()||StaticPara.PgCircle==4)
                    {
                        if (BaseModule.SubListIsAns())
                            uleStr += "小题答案、";
                        LoadAnsConfirmPanel(BaseModule.SubListIsAns());
                    }

                    int pageBef = BaseModule.wddoc.ComputeStatistics(WdStatistic.wdStatisticPages);
                    ScanCardDoc fixApage = new ScanCardDoc();
                    // Modes other than 0 join the A4 pages into two-column or three-column A3.
                    if(RibbonX.ppmode!=0)
                    {
                        if (StaticPara.PgCircle == 4)
                        {
                            fixApage.ExchangeLayout("A4", "A3_2", false);
                        }
                        else if (StaticPara.PgCircle == 6)
                        {
                            fixApage.ExchangeLayout("A4", "A3_3", false);
                        }
                    }

                    int pageAft = BaseModule.wddoc.ComputeStatistics(WdStatistic.wdStatisticPages);
                    ThisAddIn.log.WirteLog(MessageType.Pass, "原页数：" + pageBef + " === 新页数：" + pageAft, MethodBase.GetCurrentMethod().Name);
                    // Integer check on the page counts: with PgCircle 4, 5 pages before and 2
                    // after trigger the warning, since (5 − 1) / 2 = 2.
                    if (((pageBef - 1) / (StaticPara.PgCircle / 2)) == pageAft)
                    {

                        BaseModule.wdapp.ScreenUpdating = true;
                        BaseModule.wdapp.ScreenRefresh();
                        BaseModule.wdapp.Selection.EndKey(WdUnits.wdStory);
                        MessageBox.Show("拼接成 " + (StaticPara.PgCircle / 2) + " 栏 A3 版面时，页数变化有异常，请调整最后一行行距。");
                        return false;
                    }
                    uleStr += "页面格式。";

                    uc_MsgTit.writeMsg(MessageType.Pass, uleStr, Color.Black);
                    StaticPara.UpdateProBar();
                    EnabledOperationalZone(true, false, true, true);

                    //将文档设为只读状态
                    if (StaticPara.PaperNum > 1)
                    {
                        // With several copies the editable ranges are deleted, and the document is
                        // then made read-only unless it is already protected.
                        BaseModule.wddoc.DeleteAllEditableRanges(WdEditorType.wdEditorEveryone);
                    }
                    if (BaseModule.wddoc.ProtectionType == WdProtectionType.wdNoProtection)
                    {
                        BaseModule.wddoc.Protect(WdProtectionType.wdAllowOnlyReading, Type.Missing, BaseModule.DocPassword);
                    }


                //整体页面铺满word界面至一页内
                BaseModule.wdapp.ActiveWindow.ActivePane.View.Zoom.PageFit = Microsoft.Office.Interop.Word.WdPageFit.wdPageFitBestFit;
                if (MsgForm.re_edit == 1)
                {
                    btn_back.Visible = true;
                }
                btn_changeName.Enabled = false;
                return true;
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodBase.GetCurrentMethod().Name);
                EnabledOperationalZone(true, false, true, true);
                return false;
            }
        }

        /// <summary>
        /// 加载答案确认控件
        /// </summary>
        public void LoadAnsConfirmPanel(bool withans)
        {
            try
            {
                // Replaces the grid with a new answer panel. BindAnsData returns an empty string
                // or "0" when there is nothing to report; any other text is shown as an error.
                panel_data.Controls.Remove(ucDataGrid);
                uc_AnsData = new ucAnschkControl();
                if (withans)
                {
                    string resulttest = uc_AnsData.BindAnsData();
                    if (resulttest != "")
                    {
                        if (resulttest != "0")
                        {
                            uc_MsgTit.writeMsg(MessageType.Error, resulttest, Color.Black);
                        }
                    }
                }
                panel_data.Controls.Add(uc_AnsData);
                ThisAddIn.log.WirteLog(MessageType.Pass, "加载 uc_AnsData ", MethodBase.GetCurrentMethod().Name);
                uc_AnsData.Dock = DockStyle.Fill;
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "加载 uc_AnsData出错： " + e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 退出选框提醒消息确认
        /// </summary>
        public void AffirmExport()
        {

        }

        /// <summary>
        /// 后退按钮事件
        /// </summary>
        public void ResetAll()
        {

            //当是双栏A3第二份试卷时进行判定
            if (btn_nxt.Text == "导出答题卡" && btn_back.Text == "上一步" && StaticPara.PaperNum > 1)
            {
                // Going back from a later copy in two-column A3 returns to the first copy;
                // otherwise, after confirmation, the document is emptied, all lists cleared and
                // MainInit run again.
                BackFristPaper();
                btn_nxt.Text = "导出答题卡";
            }
            else
            {
                if (MessageBox.Show("是否重新设置试卷参数。\r\n\r\n若重设参数，之前的设置和编辑内容将会被清除。", "信息提示", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
                try
                {

                    // Read-only protection is removed before clearing, and errors are ignored so
                    // the reset always goes on.
                    if (BaseModule.wddoc.ProtectionType == WdProtectionType.wdAllowOnlyReading)
                    {
                        BaseModule.wddoc.Unprotect(BaseModule.DocPassword);
                        BaseModule.wddoc.DeleteAllEditableRanges(WdEditorType.wdEditorEveryone);
                    }
                    BaseModule.RefreshWord();
                    BaseModule.DelAllLook();
                    BaseModule.wddoc.Range(Type.Missing, Type.Missing).Delete(Type.Missing, Type.Missing);
                }
                catch (Exception)
                {
                }
                StaticPara.subTitLst.Clear();
                StaticPara.TitInfoDict.Clear();
                StaticPara.SubTitInfoDict.Clear();
                MainInit();
                btn_nxt.Text = "下一步";
            }

        }
        #endregion

        /// <summary>
        /// 开启关闭控件操作
        /// </summary>
        /// <param name="is_Enable"></param>
        /// <param name="is_Add"></param>
        public void EnabledOperationalZone(bool is_Enable, bool is_Add, bool is_dataVis, bool is_updateProBar)
        {
            // is_Enable drives the flow buttons, is_Add the add button, is_dataVis the grid, and
            // is_updateProBar both Word screen updating and emptying the progress bar.
            panel_flow.Enabled = is_Enable;
            btn_add.Enabled = is_Add;
            btn_back.Enabled = is_Enable;
            btn_card.Enabled = is_Enable;
            btn_nxt.Enabled = is_Enable;
            // Rename and grade stay disabled in mode 1 on the paper view and under the generation
            // captions; otherwise they follow is_Enable, but only outside special tests.
            if ((RibbonX.ppmode == 1 && (btn_card.Text == "查看答题卡" || btn_card.Text == "返回" || !btn_card.Visible))
                || btn_nxt.Text == "生成试卷" || btn_nxt.Text == "创建答题卡")
            {
                btn_changeName.Enabled = false;
                cbox_TitGrade.Enabled = false;
            }
            else if (StaticPara.SpecialTest == 0)
            {
                btn_changeName.Enabled = is_Enable;
                cbox_TitGrade.Enabled = is_Enable;
            }
            if (ucDataGrid != null)
            {
                ucDataGrid.Visible = is_dataVis;
                ucDataGrid.dGridView.Refresh();
            }
            BaseModule.wdapp.ScreenUpdating = is_updateProBar;
            if (is_updateProBar)
            {
                proBar.Value = 0;
                proBar.Refresh();
            }
        }
        public void setProbMaximum(int value)
        {
            // Value is set to zero before Maximum, so the bar always starts empty at the new
            // range.
            this.proBar.Value = 0;
            this.proBar.Maximum = value;
            this.proBar.Refresh();
           
        }
        public void UpdateProBar()
        {
            // ProgressBar throws when Value passes Maximum, so callers must stay within the count
            // set through setProbMaximum.
            proBar.Value++;
            proBar.Refresh();
        }
        public void DisplayErrorAct(int ctl)
        {
            MessageBox.Show("Test");
        }

        /// <summary>
        /// AI知识点疏导界面
        /// </summary>
        public void ChkAIKnProgress()
        {
            // With AI matching ticked and not finished, the progress form is shown modally;
            // otherwise the grid is refreshed.
            if (checkBox_AIKn.Checked && !StaticPara.AIgetKnDone)
            {
                BaseModule.wdapp.ScreenUpdating = false;
                var aiKnFm = new fmAIgetKnInfo();
                aiKnFm.ShowDialog(this);
            }
            else
            {
                this.ucDataGrid.dGridView.Refresh();
                this.ucDataGrid.UpdateFormat();
            }
            if (checkBox_AIKn.Checked)
            {
                this.btn_AIKn.Location = new Point(this.Width / 2, btn_AIKn.Location.Y);
            }
            // The checkbox is hidden once its choice has been used.
            this.checkBox_AIKn.Visible = false;
        }

    }
}
