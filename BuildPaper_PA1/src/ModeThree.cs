/*
 * Holds per-question scoring and answer settings, page rectangles for slicing, and a Word add-in
 * panel that walks the user through building and exporting an answer sheet. QuesJson takes some of
 * its defaults from RibbonX.ppmode, and SlicingInfo groups SlicingLocation rectangles under a
 * title number. ModeThree runs the workflow as a state machine keyed on the text of btn_nxt. Each
 * click runs the step for the current label and usually sets the label for the next step.
 * btn_back_Click reads the same label to choose between a full reset and undoing only the export
 * preparation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Newtonsoft.Json;
using System.Reflection;
using Gma.QrCodeNet.Encoding;

namespace BuildPaper_PA1
{
    /// <summary>
    /// Settings for one sub-question: its score split, answer and answer coordinates, option count,
    /// knowledge tags and check-cell layout.
    /// </summary>
    public class QuesJson
    {
        //小题
        public String number { get; set; }
        public String ques_name { get; set; }
        public int ques_disable { get; set; }//0:确定，1:跳过
        public int additional { get; set; }//加标记
        public int with_question { get; set; }//是否附加题
        public int question_type { get; set; }//自动生成1，手动生成0；
        public int judge_type { get; set; }//judge_type：特殊类型题。0常规类型题，1英语完型讲话题，2英语完型阅读题，3英语完型写作题，4高中语文写作题，5小学初中语文主观题，6小学初中英语主观题，7数学分析综合题
        public int multiselection_calc_mode { get; set; }//多选题计分模式。0为全对计分，1为全对+漏选计分，，2为全对+错选计分，3为全对+错选+漏选计分，4全对+每题得n分
        public float multiselection_calc_stp { get; set; }//按题计算分数的模式下的n分

        /// <summary>
        /// Per-part scores for a multi-answer question. The default constructor starts it as an
        /// empty array, not null.
        /// </summary>
        public float[] multianswer_score { get; set; }//多选题每小问分
        public float score { get; set; }
        public float[] sub_score { get; set; }//小问分，可包含非定位坐标部分

        //ANSWER
        public String answer { get; set; }
        /// <summary>
        /// Coordinates of the answer area. The default constructor starts this as an empty list.
        /// </summary>
        public List<int> answer_axis { get; set; }
        //AI_ANSWER
        public int ai_answer_match { get; set; }//1启用AI计算答案
        /// <summary>
        /// The default constructor seeds this with one empty string array, so it has one entry even
        /// before any AI answer is set. ai_answer_axis starts with no entries.
        /// </summary>
        public List<String[]> ai_answer { get; set; }
        public List<int[]> ai_answer_axis { get; set; }

        //SELECTION
        public int options_count { get; set; }//ABC个数
        public String char_cn { get; set; }

        //KNOWLEDGE
        public List<String> knowledge { get; set; }

        //CHECK
        public int check_cells_count { get; set; }
        public int check_cells_fill_w { get; set; }
        public int check_cells_fill_h { get; set; }
        public List<int> check_cells_axis { get; set; }
        //有可能不是定位坐标，可以是个空的list

        public float[] check_cells_score { get; set; }

        /// <summary>
        /// Check-cell coordinates and scores per sub-part. Both start as empty lists.
        /// </summary>
        public List<List<int>> sub_check_cells_axis { get; set; }
        public List<float[]> sub_check_cells_score { get; set; }

        public int sat_math_mode { get; set; }//SAT数学模式

        /// <summary>
        /// The copy constructor gives this array its own copy, so changing a copy's score_version
        /// leaves the source unchanged.
        /// </summary>
        public int[] score_version { get; set; }
        public int ques_subject { get; set; }

        /// <summary>
        /// Defaults depend on RibbonX.ppmode when the object is built. With ppmode 1: with_question
        /// = 1, multiselection_calc_mode = 1 and multiselection_calc_stp = 1. With ppmode 2:
        /// with_question = 0 and both multi-selection values are 0. Any other ppmode gives
        /// with_question = 1 and zeros for both.
        /// </summary>
        public QuesJson()
        {
            check_cells_score = new float[0];
            char_cn = "";
            check_cells_axis = new List<int>();
            knowledge = new List<string>();
            answer = "";
            answer_axis = new List<int>();
            with_question = RibbonX.ppmode == 2 ? 0 : 1;
            judge_type = 0;
            multiselection_calc_mode = RibbonX.ppmode == 1 ? 1 : 0;
            multiselection_calc_stp = RibbonX.ppmode == 1 ? 1 : 0;
            multianswer_score = new float[0];
            ai_answer_match = 0;
            ai_answer = new List<string[]> { new string[0] };
            ai_answer_axis = new List<int[]> { };
            // A one-element array holding 0, so index 0 can be read straight away.
            score_version = new int[1];
            sub_score = new float[0];
            sub_check_cells_axis = new List<List<int>>();
            sub_check_cells_score = new List<float[]>();
        }

        /// <summary>
        /// Copies field by field. Only score_version gets a new array. Every other list or array
        /// (answer_axis, knowledge, check_cells_axis, sub_score and the rest) is the same object as
        /// in oldJson, so editing its contents through either instance shows in both.
        /// </summary>
        public QuesJson(QuesJson oldJson)
        {
            ques_subject = oldJson.ques_subject;
            number = oldJson.number;
            ques_name = oldJson.ques_name;
            with_question = oldJson.with_question;
            question_type = oldJson.question_type;
            judge_type = oldJson.judge_type;
            multiselection_calc_mode = oldJson.multiselection_calc_mode;
            multiselection_calc_stp = oldJson.multiselection_calc_stp;
            multianswer_score = oldJson.multianswer_score;
            score = oldJson.score;
            sub_score = oldJson.sub_score;
            answer = oldJson.answer;
            answer_axis = oldJson.answer_axis;
            ai_answer_match = oldJson.ai_answer_match;
            ai_answer = oldJson.ai_answer;
            ai_answer_axis = oldJson.ai_answer_axis;
            options_count = oldJson.options_count;
            char_cn = oldJson.char_cn;
            knowledge = oldJson.knowledge;
            check_cells_count = oldJson.check_cells_count;
            check_cells_fill_w = oldJson.check_cells_fill_w;
            check_cells_fill_h = oldJson.check_cells_fill_h;
            check_cells_axis = oldJson.check_cells_axis;
            check_cells_score = oldJson.check_cells_score;
            sub_check_cells_axis = oldJson.sub_check_cells_axis;
            sub_check_cells_score = oldJson.sub_check_cells_score;
            sat_math_mode = oldJson.sat_math_mode;
            score_version = new List<int>(oldJson.score_version).ToArray();

        }
    }

    /// <summary>
    /// Slicing regions for one title. The constructor sets only titseri, so axisList,
    /// answerScopeList and scope4pic stay null until assigned.
    /// </summary>
    public class SlicingInfo
    {
        public string titseri { get; set; }
        public int paperIndex { get; set; }
        public Dictionary<int, List<SlicingLocation>> axisList { get; set; }
        public List<SlicingLocation> answerScopeList { get; set; }
        public List<SlicingLocation> scope4pic { get; set; }

        public SlicingInfo(string titnum)
        {
            titseri = titnum;
        }
    }

    public class SlicingLocation
    {
        public int paperIdx { get; set; }
        public int pgn { get; set; }
        public int x { get; set; }
        public int y { get; set; }
        public int height { get; set; }
        public int width { get; set; }

        /// <summary>
        /// Parameters run page, x, y, height, then width, so height comes before width. The paper
        /// index defaults to 0 when omitted.
        /// </summary>
        public SlicingLocation(int in_png, int in_X, int in_Y, int in_height, int in_width, int in_paIdx = 0)
        {
            pgn = in_png;
            x = in_X;
            y = in_Y;
            height = in_height;
            width = in_width;
            paperIdx = in_paIdx;
        }
    }

    public class ModeThree : MainInterface
    {
        void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // ModeOne
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Name = "ModeOne";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Dispatches on btn_nxt.Text. Order matters: the guarded "下一步" case comes before the plain
        /// one, so re-edit values 1 and 2 go to ReEditPaper and other values take the new-paper
        /// path. While the step runs, the data grid, the flow panel and Word screen updating are
        /// turned off. Exceptions are logged and not rethrown.
        /// </summary>
        public override void btn_nxt_Click(object sender, EventArgs e)
        {
            try
            {

                // Stops before any UI is disabled if the main process check fails, so nothing
                // needs restoring.
                if (!FindMainProcess()) return;

                if (ucDataGrid != null)
                {
                    ucDataGrid.Enabled = false;
                }

                panel_flow.Enabled = false;

                BaseModule.wdapp.ScreenUpdating = false;
                BaseModule.ConvertCombination2Pic(BaseModule.wddoc);

                switch (btn_nxt.Text)
                {
                    // MsgForm.re_edit equal to 1 or 2 selects this branch.
                    case "下一步" when MsgForm.re_edit == 1 || MsgForm.re_edit == 2:
                        ReEditPaper();
                        break;

                    case "下一步":
                        EnabledOperationalZone(false, false, false, false);
                        // Grid binding and the add-title panel only happen once the document
                        // configuration is set up. If that fails, the case ends and the finally
                        // block re-enables the grid.
                        if (InitializeDocCfg())
                        {
                            ucDataGrid.BindData();
                            ucDataGrid.UpdateFormat();
                            dDataEventHandling();
                            btn_add_Click(null, null);
                        }

                        break;

                    // If CheckQrBkmk returns false, no case matches and default does nothing, so
                    // the label stays as it is.
                    case "导出答题卡" when CheckQrBkmk():
                        uc_MsgTit.writeMsg(MessageType.Remind, "准备导出答题卡 . . .", System.Drawing.Color.Black);

                        if (StaticPara.subTitLst.Count == 0)
                        {
                            uc_MsgTit.writeMsg(MessageType.Error, "无大题，不可导出试卷！", System.Drawing.Color.Black);
                            EnabledOperationalZone(true, true, true, true);
                            break;
                        }

                        ConfirmTheChange();

                        StaticPara.UpdateProBar();

                        // IsSubTitRange is called with 0 here and with 1 below. A failure at 0
                        // ends the export step with the label unchanged.
                        if (!IsSubTitRange(0))
                        {
                            break;
                        }

                        var q = BaseModule.wddoc.ComputeStatistics(WdStatistic.wdStatisticPages, Missing.Value);

                        // Compares the page count with the page capacity of the current papers.
                        // For example, with PgCircle 4 and PaperNum 2, a document of 9 pages goes
                        // to the next-paper branch and one of 8 pages goes on to export.
                        if (q > StaticPara.PgCircle * StaticPara.PaperNum)
                        {
                            JudNxtPaper = new JudCreateNxtPaper();
                            bool createNext = JudNxtPaper.IsCreatNext();
                            if (createNext)
                            {
                                bool canFit = IsSubTitRange(1);
                                if (!canFit)
                                {
                                    // When the extra paper still cannot hold the titles, PaperNum
                                    // goes back one and the label returns to export.
                                    StaticPara.PaperNum--;
                                    btn_nxt.Text = "导出答题卡";
                                }
                            }

                            EnabledOperationalZone(true, true, true, true);
                        }
                        else
                        {
                            if (!IsSubTitRange(1))
                            {
                                btn_nxt.Text = "导出答题卡";
                                EnabledOperationalZone(true, true, true, true);
                                break;
                            }

                            StaticPara.UpdateProBar();

                            DeleteAllJpg();

                            // JSON is generated at this point only when PgCircle is 4. A failure
                            // ends the step with the controls re-enabled.
                            if (StaticPara.PgCircle == 4)
                            {
                                BaseModule.wdapp.ScreenUpdating = false;
                                if (!saveModel.GenJsonFlowCtrl())
                                {
                                    EnabledOperationalZone(true, true, true, true);
                                    break;
                                }
                            }

                            if (!AnswerConfirmation())
                            {
                                // The label is set to "确认导出" just before calling btn_back_Click.
                                // That makes the back handler take its export-stage branch: it
                                // deletes the images, restores the grid and shows the add/rename
                                // buttons again. The label is then set back to "导出答题卡".
                                btn_nxt.Text = "确认导出";
                                btn_back_Click(null, null);
                                EnabledOperationalZone(true, false, true, true);
                                btn_nxt.Text = "导出答题卡";

                                // A return inside try still runs the finally block, so screen
                                // updating and the grid are restored here as well.
                                return;
                            }

                            // btn_axisconfirm takes btn_add's position while add and rename are
                            // hidden. The back handler reverses this.
                            btn_axisconfirm.Visible = true;
                            btn_axisconfirm.Location = btn_add.Location;
                            btn_axisconfirm.Enabled = true;

                            btn_changeName.Visible = false;
                            btn_add.Visible = false;

                            EnabledOperationalZone(true, true, true, true);
                            btn_nxt.Text = "确认导出";
                        }

                        break;
                    case "创建":
                        EnabledOperationalZone(false, false, true, false);
                        // Inserts the paper at index PaperNum - 1, which is the last paper.
                        expPaper.InsertNxtPaper(StaticPara.PaperNum - 1, BaseModule.wddoc);
                        if (StaticPara.PaperNum > 1)
                            ucDataGrid.LockPrePaper(expPaper.CheckScope(1));
                        String numStr = " ";
                        // Builds the list of protected papers from 1 to PaperNum - 1. For example,
                        // PaperNum 3 gives " 1 2 ".
                        for (int i = 1; i < StaticPara.PaperNum; i++)
                            numStr += i + " ";
                        uc_MsgTit.writeMsg(MessageType.Pass, "创建第 " + StaticPara.PaperNum + " 份试卷完成。\r\n" + "第" + numStr + "份试卷已被保护，不可编辑", System.Drawing.Color.Blue);

                        EnabledOperationalZone(true, true, true, true);
                        btn_nxt.Text = "导出答题卡";
                        break;
                    case "确认导出":
                    case "重新导出":
                        EnabledOperationalZone(false, false, true, false);

                        btn_axisconfirm.Enabled = false;

                        // Upload preparation is redone on the first export, while jsonGenerated is
                        // false, and on every "重新导出". A plain "确认导出" after JSON already exists
                        // goes straight to UploadModel.
                        if (!jsonGenerated || btn_nxt.Text == "重新导出")
                        {
                            if (!M2M3PrepareUpload())
                            {
                                EnabledOperationalZone(true, false, true, false);
                                break;
                            }
                        }

                        UploadModel();

                        // After a re-export, or when UploadModel left an error message, the
                        // controls come back so the user can retry or go back.
                        if (btn_nxt.Text == "重新导出" || uc_MsgTit.msg == MessageType.Error)
                        {
                            EnabledOperationalZone(true, false, true, false);
                        }
                        break;
                    case "确认修改":
                        EnabledOperationalZone(false, false, true, false);
                        ConfirmTheChange();

                        EnabledOperationalZone(true, true, true, true);
                        uc_MsgTit.writeMsg(MessageType.Pass, "修改完成。", System.Drawing.Color.Black);
                        break;

                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // Cleanup runs after every step, including the early return and any logged
                // exception.
                if (ucDataGrid != null && !ucDataGrid.Enabled) ucDataGrid.Enabled = true;
                BaseModule.wdapp.ScreenUpdating = true;
                // In the export stages the flow panel stays disabled and the progress bar keeps
                // its value unless an error was reported. The grade combo box is locked in both of
                // those cases.
                if (btn_nxt.Text != "确认导出" && btn_nxt.Text != "重新导出")
                {
                    panel_flow.Enabled = true;
                    proBar.Value = 0;
                }
                else
                {
                    // 生成文档阶段报错情况下，进度条归零，允许操作
                    if (uc_MsgTit.msg == MessageType.Error)
                    {
                        proBar.Value = 0;
                        EnabledOperationalZone(true, false, true, true);
                    }

                    cbox_TitGrade.Enabled = false;
                }
                proBar.Refresh();
                BaseModule.wdapp.Selection.HomeKey(); //选区跳转至文档开始位置

            }
        }

        /// <summary>
        /// The reset depends on how far the workflow got, read from btn_nxt's label. Before export,
        /// everything is reset. In the export stages, only the export preparation is undone.
        /// </summary>
        public override void btn_back_Click(object sender, EventArgs e)
        {
            try
            {
                switch (btn_nxt.Text)
                {
                    case "下一步":
                    case "导出答题卡":
                    case "确认修改":
                    case "创建":
                        ResetAll();
                        break;

                    case "确认导出":
                    case "重新导出":
                        DeleteAllJpg();
                        // 恢复datagrid内容
                        BackDgrid();
                        btn_axisconfirm.Visible = false;
                        btn_changeName.Visible = true;
                        btn_add.Visible = true;
                        // Clearing the flag makes the next "确认导出" run M2M3PrepareUpload again
                        // instead of reusing the earlier result.
                        jsonGenerated = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// Opens a title editor (ucReplaceTitle with arguments 0, 0) docked at the top of
        /// panel_data. All operational zones stay disabled until DisposedUCEvent handles the
        /// editor's disposal. The "下一步" path calls this with null arguments once configuration
        /// succeeds.
        /// </summary>
        public override void btn_add_Click(object sender, EventArgs e)
        {
            try
            {
                EnabledOperationalZone(false, false, false, false);
                var addnew = new ucReplaceTitle(0, 0);
                panel_data.Controls.Add(addnew);
                addnew.Dock = System.Windows.Forms.DockStyle.Top;
                addnew.onDisposedCfgCtl += new DisposedUCEventHandler(DisposedUCEvent);
                uc_MsgTit.writeMsg(MessageType.Pass, "填写大题信息，点击“确定”增加大题，点击“取消”返回上一界面。", System.Drawing.Color.Black);
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                BaseModule.wdapp.ScreenUpdating = true;
            }
        }

        /// <summary>
        /// Works like btn_add_Click but builds the editor with 3 and the given title serial. It
        /// also passes true as the last EnabledOperationalZone argument, where btn_add_Click passes
        /// false.
        /// </summary>
        public void ChangeTitSty(int tit1seri)
        {
            try
            {
                EnabledOperationalZone(false, false, false, true);
                var changeNew = new ucReplaceTitle(3, tit1seri);
                panel_data.Controls.Add(changeNew);
                changeNew.Dock = System.Windows.Forms.DockStyle.Top;
                changeNew.onDisposedCfgCtl += new DisposedUCEventHandler(DisposedUCEvent);
                uc_MsgTit.writeMsg(MessageType.Pass, "填写大题信息，点击“确定”修改完成，点击“取消”返回数据展示页面。", System.Drawing.Color.Black);
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                BaseModule.wdapp.ScreenUpdating = true;
            }
        }
    }
}
