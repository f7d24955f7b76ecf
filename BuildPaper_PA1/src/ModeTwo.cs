/*
 * Runs the second-mode workflow around an answer card: a Word document saved in the temp folder
 * under the qrID name with "_card", next to the paper saved with "_source". CreateCardFlow closes
 * any old card, creates and saves a new document, sets its page layout from PgCircle, reopens it,
 * reformats each page, and unlocks or strips the content controls in the first table.
 * btn_card_Click then swaps between card and paper, saving each before closing it and restoring
 * the cursor range remembered in the selection fields. M2ConfirmTheChange and btn_back_Click drive
 * these steps from the button captions, which act as the shared state of the workflow.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using System.IO;
using ZXing;
using System.Drawing;
using System.Linq;
using System.IO.Compression;
namespace BuildPaper_PA1
{
    /// <summary>
    /// 模式二 <返回父类/>
    /// </summary>
    public partial class ModeTwo : MainInterface
    {
        /// <summary>
        /// Cursor range in the card, recorded when leaving the card and reapplied when switching
        /// back to it.
        /// </summary>
        private int oldCardrgStart;
        private int oldCardrgEnd;
        private ScanDoc scanSource = new ScanDoc();
        private ScanChange schange = new ScanChange();
        private InsertScope insertScope = new InsertScope();
        /// <summary>
        /// Cursor range in the paper document; it is 1..1 until CreateCardFlow or a switch records
        /// the real selection.
        /// </summary>
        private int oldsourcergStart = 1;
        private int oldsourcergEnd = 1;
        /// <summary>
        /// 创建答题卡
        /// </summary>
        /// <returns></returns>
        public bool CreateCardFlow()
        {
            uc_MsgTit.writeMsg(MessageType.Remind, "创建答题卡 ...", Color.Black);
            try
            {
                // The paper's selection is recorded before the card is built, so the first switch
                // back to the paper can restore it.
                oldsourcergStart = BaseModule.wdapp.Selection.Start;
                oldsourcergEnd = BaseModule.wdapp.Selection.End;

                #region 另存为答题卡
                //关闭其他无关文档 * 2023-09-06
                try
                {

                    // Only the first open document whose name contains the card name is closed,
                    // without saving; a failure here is logged with the open document count and
                    // card creation continues.
                    foreach (Document item in BaseModule.wdapp.Documents)
                    {
                        if (item.Name.Contains(StaticPara.qrID + "_card"))
                        {
                            Document tempItem = item;
                            object ocurrent = false;
                            object oold = Type.Missing;
                            object ocsaveFormat = Type.Missing;

                            tempItem.Close(ref ocurrent, ref oold, ref ocsaveFormat);
                            break;
                        }
                    }
                }
                catch (Exception err)
                {
                    ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n关闭其他文档异常：" + err.ToString() + "\r\n文档总数：" + BaseModule.wdapp.Documents.Count, System.Reflection.MethodBase.GetCurrentMethod().Name);
                }

                BaseModule.RefreshWord();
                object oMissing = Type.Missing;
                object oFalse = false;
                // The fourth argument of Documents.Add is Visible, so the blank card is created
                // hidden and becomes BaseModule.wddoc.
                BaseModule.wddoc = BaseModule.wdapp.Documents.Add(ref oMissing, ref oMissing, ref oMissing, ref oFalse);
                object objDocName;
                object objWordFormat, objLockComments, objPassword, objAddtoRecentFiles, objWritePassword;
                object objReadOnlyRecommended, objEmbedFonts, objNativePictures, objSaveFormsData, objSaveAsAOCELetter;
                object objEncoding, objInsertLineBreaks, objAllowSubstitution, objLineEnding, objAddBiDiMarks;
                object objCompatibilityMode;
                // The name has no extension; Word adds .docx for the XML document format, which is
                // the path reopened further down.
                objDocName = StaticPara.tempFolder + StaticPara.qrID + "_card";
                objWordFormat = WdSaveFormat.wdFormatXMLDocument; //最新XML格式保存
                objLockComments = false;
                objPassword = "";
                objAddtoRecentFiles = false;
                objWritePassword = "";
                objReadOnlyRecommended = false;
                objEmbedFonts = false;
                objNativePictures = false;
                objSaveFormsData = false;
                objSaveAsAOCELetter = false;
                objEncoding = Type.Missing;
                objInsertLineBreaks = Type.Missing;
                objAllowSubstitution = Type.Missing;
                objLineEnding = Type.Missing;
                objAddBiDiMarks = Type.Missing;
                objCompatibilityMode = WdCompatibilityMode.wdWord2010;
                BaseModule.wddoc.SaveAs2(ref objDocName, ref objWordFormat, ref objLockComments, ref objPassword,
                    ref objAddtoRecentFiles, ref objWritePassword, ref objReadOnlyRecommended, ref objEmbedFonts,
                    ref objNativePictures, ref objSaveFormsData, ref objSaveAsAOCELetter, ref objEncoding,
                    ref objInsertLineBreaks, ref objAllowSubstitution, ref objLineEnding, ref objAddBiDiMarks,
                    ref objCompatibilityMode);
                #endregion
                StaticPara.UpdateProBar();

                //设置答题卡的页面参数
                if (StaticPara.PgCircle == 6)
                {
                    PageSetupFunc("A3_3", BaseModule.wddoc);
                }
                else if (StaticPara.PgCircle == 4)
                {
                    PageSetupFunc("A3_2", BaseModule.wddoc);
                }
                else
                {
                    PageSetupFunc("A4", BaseModule.wddoc);
                }
                // The card is saved and closed, then whichever document Word reports as active is
                // also saved and closed before the card file is reopened from disk.
                BaseModule.wddoc.Save();
                BaseModule.wddoc.Close(ref oFalse, ref oMissing, ref oMissing);
                BaseModule.wddoc = BaseModule.wdapp.ActiveDocument;
                BaseModule.wddoc.Save();
                BaseModule.wddoc.Close(ref oFalse, ref oMissing, ref oMissing);

                // Reopening the card makes it the active document, which the selection-based steps
                // below rely on.
                BaseModule.wddoc = BaseModule.wdapp.Documents.OpenNoRepairDialog(
                        StaticPara.tempFolder + StaticPara.qrID + "_card.docx", ref BaseModule.Nothing, ref BaseModule.Nothing,
                        ref BaseModule.Nothing, ref BaseModule.Nothing, ref BaseModule.Nothing,
                        ref BaseModule.Revert, ref BaseModule.Nothing, ref BaseModule.Nothing,
                        ref BaseModule.Nothing, ref BaseModule.Nothing, ref BaseModule.Nothing,
                        true, ref BaseModule.Nothing, ref BaseModule.Nothing, ref BaseModule.Nothing);

                objDocName = StaticPara.tempFolder + StaticPara.qrID + "_card.docx";
                objWordFormat = WdSaveFormat.wdFormatXMLDocument; //最新XML格式保存
                objLockComments = false;
                objPassword = "";
                objAddtoRecentFiles = false;
                objWritePassword = "";
                objReadOnlyRecommended = false;
                objEmbedFonts = false;
                objNativePictures = false;
                objSaveFormsData = false;
                objSaveAsAOCELetter = false;
                objEncoding = Type.Missing;
                objInsertLineBreaks = Type.Missing;
                objAllowSubstitution = Type.Missing;
                objLineEnding = Type.Missing;
                objAddBiDiMarks = Type.Missing;
                objCompatibilityMode = WdCompatibilityMode.wdWord2010;

                BaseModule.wddoc.SaveAs2(ref objDocName, ref objWordFormat, ref objLockComments, ref objPassword,
                    ref objAddtoRecentFiles, ref objWritePassword, ref objReadOnlyRecommended, ref objEmbedFonts,
                    ref objNativePictures, ref objSaveFormsData, ref objSaveAsAOCELetter, ref objEncoding,
                    ref objInsertLineBreaks, ref objAllowSubstitution, ref objLineEnding, ref objAddBiDiMarks,
                    ref objCompatibilityMode);

                // The cursor goes to the start of the card before each page is reformatted;
                // TitInfoDict must hold every key from 1 to Count, or the indexer throws and the
                // catch block reports failure.
                BaseModule.wdapp.Selection.HomeKey(WdUnits.wdStory, ref oMissing);
                for (int pg = 1; pg <= StaticPara.TitInfoDict.Count; pg++)
                {
                    base_RefershTitInfo.ReFormatWord(pg, 0, StaticPara.TitInfoDict[pg].tit1type);
                }

                StaticPara.UpdateProBar();

                // Selecting bookmark "p1" puts the cursor inside the first paper table, whose
                // controls are then processed.
                BaseModule.SelectBM("p" + 1);

                Table paperTb = BaseModule.wdapp.Selection.Tables[1];
                // The controls are copied to a list first because deleting or ungrouping them
                // changes the collection being walked.
                foreach (ContentControl item in paperTb.Range.ContentControls.Cast<ContentControl>().ToList())
                {
                    item.LockContentControl = false;
                    if (item.Type == WdContentControlType.wdContentControlPicture)
                    {
                        // Delete(false) removes the picture control but keeps its contents in the
                        // document.
                        item.Delete(false);
                    }
                    else
                    {
                        item.Ungroup();
                    }
                }
                // The table is looked up again after its controls changed, then passed to
                // LockPaperMsg with StaticPara.stuNums.
                BaseModule.SelectBM("p" + 1);
                Table paperTb1 = BaseModule.wdapp.Selection.Tables[1];
                base_RefershTitInfo.LockPaperMsg(paperTb1, StaticPara.stuNums);
                StaticPara.UpdateProBar();

                // These captions are the state read later by btn_card_Click, btn_back_Click and
                // M2ConfirmTheChange: "返回试卷" means the card is the open document.
                btn_card.Text = "返回试卷";
                btn_card.Visible = true;
                uc_MsgTit.writeMsg(MessageType.Pass, "答题卡创建完成，根据需要调整格式。\r\n您可以点击“查看答题卡”/“返回试卷”在答题卡和试卷之间切换。\r\n调整完毕后点击“导出答题卡”。", Color.Black);
                btn_nxt.Text = "导出答题卡";
                return true;
            }
            catch (Exception err)
            {
                // On failure the message names the current back-button caption as the retry
                // action, and false is returned.
                uc_MsgTit.writeMsg(MessageType.Error, "创建答题卡失败,点击“" + btn_back.Text + "”重试。：" + err.ToString(), Color.Black);
                return false;
            }
            finally
            {
                // The operation zone is re-enabled whether creation succeeded or failed.
                EnabledOperationalZone(true, false, true, true);
            }
        }
        /// <summary>
        /// 返回  <跳转文档/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void btn_card_Click(object sender, EventArgs e)
        {
            try
            {
                Range ppEditProtect;
                object ntime = Type.Missing;
                // The caption tells which document is open: "返回试卷" means the card is showing and
                // the paper will be opened, "查看答题卡" means the reverse, and any other caption does
                // nothing.
                if (btn_card.Text == "返回试卷")
                {
                    //200920 批量合并转换会将锁定选区转换为功能性控件
                    BaseModule.ConvertCombination2Pic(BaseModule.wddoc);
                    // The card's cursor is stored before closing so the next switch to the card
                    // can reapply it.
                    oldCardrgStart = BaseModule.wdapp.Selection.Start;
                    oldCardrgEnd = BaseModule.wdapp.Selection.End;
                    //记录答题卡光标
                    BaseModule.wddoc.SaveAs(StaticPara.tempFolder + StaticPara.qrID ?? "", WdSaveFormat.wdFormatDocumentDefault);
                    BaseModule.wddoc.SaveAs2(StaticPara.tempFolder + StaticPara.qrID + "_card", WdSaveFormat.wdFormatXMLDocument, false, "", false, "", false, false, false, false, false, CompatibilityMode: WdCompatibilityMode.wdWord2010);
                    BaseModule.wdapp.ActiveDocument.Close(false);
                    // The paper is reopened from "_source.docx" and saved again under the same
                    // name in the default format.
                    BaseModule.wddoc = BaseModule.wdapp.Documents.OpenNoRepairDialog(
                      StaticPara.tempFolder +  StaticPara.qrID + "_source.docx"
                     ,
                     ref ntime, ref ntime, ref ntime, ref ntime,
                     ref ntime, ref ntime, ref ntime, ref ntime,
                     ref ntime, ref ntime, ref ntime, true, ref ntime,
                     ref ntime, ref ntime);
                    BaseModule.wddoc.SaveAs(StaticPara.tempFolder + StaticPara.qrID + "_source", WdSaveFormat.wdFormatDocumentDefault);
                    btn_card.Text = "查看答题卡";
                    // Grade and rename controls are disabled while the paper is showing and
                    // re-enabled together with the card.
                    cbox_TitGrade.Enabled = false;
                    btn_changeName.Enabled = false;
                    // A whole-document range is narrowed to the stored paper selection and
                    // selected; on the first switch this is the selection recorded in
                    // CreateCardFlow.
                    ppEditProtect = BaseModule.wddoc.Range();
                    ppEditProtect.Start = oldsourcergStart;
                    ppEditProtect.End = oldsourcergEnd;
                    ppEditProtect.Select();
                }
                else if (btn_card.Text == "查看答题卡")
                {
                    //200920 批量合并转换会将锁定选区转换为功能性控件
                    BaseModule.ConvertCombination2Pic(BaseModule.wddoc);
                    // The paper's cursor is stored before closing so the next switch back can
                    // reapply it.
                    oldsourcergStart = BaseModule.wdapp.Selection.Start;
                    oldsourcergEnd = BaseModule.wdapp.Selection.End;
                    //记录试卷光标
                    BaseModule.wddoc.SaveAs(StaticPara.tempFolder + StaticPara.qrID ?? "", WdSaveFormat.wdFormatDocumentDefault);

                    // The paper is written under the bare qrID name, then to "_source", the file
                    // the other branch reopens.
                    BaseModule.wddoc.SaveAs(@StaticPara.tempFolder + StaticPara.qrID + "_source", WdSaveFormat.wdFormatDocumentDefault);
                    BaseModule.wdapp.ActiveDocument.Close(false);

                    BaseModule.wddoc = BaseModule.wdapp.Documents.OpenNoRepairDialog(StaticPara.tempFolder + StaticPara.qrID + "_card.docx",
                        ref ntime, ref ntime, ref ntime, ref ntime, ref ntime, ref ntime, ref ntime, ref ntime, ref ntime, ref ntime, ref ntime,
                        true, ref ntime, ref ntime, ref ntime);
                    BaseModule.wddoc.SaveAs2(StaticPara.tempFolder + StaticPara.qrID + "_card", WdSaveFormat.wdFormatXMLDocument, false, "", false, "", false, false, false, false, false, CompatibilityMode: WdCompatibilityMode.wdWord2010);

                    btn_card.Text = "返回试卷";
                    cbox_TitGrade.Enabled = true;
                    btn_changeName.Enabled = true;
                    ppEditProtect = BaseModule.wddoc.Range();
                    ppEditProtect.Start = oldCardrgStart;
                    ppEditProtect.End = oldCardrgEnd;
                    ppEditProtect.Select();
                }


            }
            catch (Exception err)
            {
                // Errors while switching are only logged; the caption and the open document are
                // left as they were when the error occurred.
                ThisAddIn.log.WirteLog(MessageType.Error, err.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 1)答题卡仅在"进入-参数设置-答题卡-确认修改"过程中存在
        /// 2)创建过答题卡不代表用户会查看答题卡
        /// 3)在第六步8：M2ConfirmTheChange重构了查看答题卡操作
        /// </summary>
        private void M2ConfirmTheChange()
        {
            // The operation zone is disabled while the change is applied; each branch re-enables
            // it with all four flags true.
            EnabledOperationalZone(false, false, true, false);
            // Without a card file, the caption is set to "创建答题卡" and the next-button handler is
            // invoked with that caption.
            if (!File.Exists(StaticPara.tempFolder + StaticPara.qrID + "_card.docx"))
            {
                //创建答题卡，保存文档为"_card"
                btn_nxt.Text = "创建答题卡";
                btn_nxt_Click(null, null);
                EnabledOperationalZone(true, true, true, true);
            }
            else
            {
                //如果当前是_source.docx，切换为_card.docx
                if (BaseModule.wdapp.ActiveDocument.Name.StartsWith(StaticPara.qrID + "_source.docx"))
                {
                    btn_card.Text = "查看答题卡";
                    btn_card_Click(null, null);
                }
                //强制查看答题卡
                if (btn_card.Text == "查看答题卡")
                {
                    btn_card_Click(null, null);
                }
                //将_card.docx“插入对象”内容刷新
                uc_MsgTit.writeMsg(MessageType.Remind, "更新Word. . .", Color.Black);
                ConfirmTheChange();
                EnabledOperationalZone(true, true, true, true);
            }
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ModeTwo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Name = "ModeTwo";
            this.ResumeLayout(false);

        }
        /// <summary>
        /// 返回到 <active"上一步"/> <检查方式以及 初始化设置，创建答题卡 />
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void btn_back_Click(object sender, EventArgs e)
        {
            // Grid controls are removed before any branch runs, including when the user then
            // answers No.
            RemoveGridControls();
            try
            {
                // The next-button caption tells the stage: the first four cases are editing before
                // export, while "确认导出" and "重新导出" are the export screen.
                switch (btn_nxt.Text)//这里是下一步
                {
                    case "下一步":
                    case "创建答题卡":
                    case "导出答题卡":
                    case  "确认修改":
                        // With the back caption "初始化设置", the prompt warns that all settings and
                        // edits are cleared; answering No leaves everything as it is.
                        if (btn_back.Text == "初始化设置")
                        {
                            if (MessageBox.Show("是否重新进行初始化设置？是则所有设置和编辑将会被清除。", "信息提示", System.Windows.Forms.MessageBoxButtons.YesNo)
                                == DialogResult.No) return;
                        }
                        else
                        {
                            // With more than one paper at the export-card stage, BackFristPaper is
                            // called and the caption kept, with no confirmation prompt and no
                            // document closed.
                            if (btn_nxt.Text == "导出答题卡" && btn_back.Text == "上一步" && StaticPara.PaperNum > 1)
                            {
                                BackFristPaper();
                                btn_nxt.Text = "导出答题卡";
                                break;
                            }
                            else
                            {
                                if (MessageBox.Show("确定返回参数设置界面？", "信息提示", System.Windows.Forms.MessageBoxButtons.YesNo)
                                == DialogResult.No) return;
                            }
                        }
                        //返回前关闭其他文档，存在修改情况不影响，仅close，直接后续flow-step：lock需要重开
                        btn_nxt.Text = "下一步";
                        object oFalse = false;
                        object oMissing = Type.Missing;
                        // The open document is closed without saving, and the "_ori.docx" copy is
                        // reopened if it exists before MainInit resets the interface.
                        BaseModule.wddoc.Close(ref oFalse, ref oMissing, ref oMissing);
                        //还原试卷
                        if (File.Exists(StaticPara.tempFolder + StaticPara.qrID + "_ori.docx"))
                        {
                            BaseModule.wddoc = BaseModule.wdapp.Documents.OpenNoRepairDialog(
                        StaticPara.tempFolder + StaticPara.qrID + "_ori.docx"
                            , ref oMissing, ref oMissing, ref oMissing,
                            ref oMissing, ref oMissing, ref oMissing,
                          ref oMissing, ref oMissing, ref oMissing,
                          ref oMissing, true, true, ref oMissing, ref oMissing,
                          ref oMissing);
                        }

                        MainInit();
                        uc_MsgTit.writeMsg(MessageType.Pass, "点击[下一步]开始扫描试卷。", Color.Black);
                        break;
                    //这里是导出
                    case "确认导出":
                    case "重新导出":
                        if (checkBox_AIKn.Checked)
                        {
                            // With the AI option checked, that button's left edge is moved to half
                            // the form width while its vertical position is kept.
                            btn_AIKn.Location = new Point(this.Width / 2, btn_AIKn.Location.Y);
                        }
                        btn_axisconfirm.Visible = false;
                        btn_changeName.Visible = true;
                        jsonGenerated = false;
                       
                        //自动切换为答题卡
                        if (BaseModule.wdapp.ActiveDocument.Name.StartsWith(StaticPara.qrID + "_source.docx"))
                        {
                            btn_card.Text = "查看答题卡";
                            btn_card_Click(null, null);
                        }
                        //强制查看答题卡
                        if (btn_card.Text == "查看答题卡")
                        {
                            btn_card_Click(null, null);
                        }
                        DeleteAllJpg();
                        //打开界面之前需先删除generateData图片，防止因为折叠DataGridView导致无法计算dataGrid大小
                        BackDgrid();
                        uc_MsgTit.writeMsg(MessageType.Pass, "已返回编辑界面。\r\n您可以调整试卷格式，如增减空行，调整插图，判分格位置等；\r\n或输入每题分数、步进、答案、知识点等信息。", Color.Black);
                        btn_nxt.Text = "导出答题卡";
                        // With more than one paper, the message is repeated in blue with the paper
                        // number, and earlier papers are locked in the grid using the scope from
                        // expPaper.CheckScope(1).
                        if (StaticPara.PaperNum > 1)
                        {
                            uc_MsgTit.writeMsg(MessageType.Pass, "已返回编辑界面。\r\n您可以调整试卷格式，如增减空行，调整插图，判分格位置等；\r\n或输入每题分数、步进、答案、知识点等信息，第"+ StaticPara.PaperNum + "份试卷之前的试卷已锁定不可修改", Color.Blue);
                            ucDataGrid.LockPrePaper(expPaper.CheckScope(1));
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception err)
            {
                // Any error in the back handler is only logged, so the captions may already be
                // partly changed.
                ThisAddIn.log.WirteLog(MessageType.Error, err.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }
    }
}
