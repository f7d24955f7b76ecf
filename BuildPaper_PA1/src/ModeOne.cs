/*
 * Turns the Word document held in BaseModule.wddoc into an exam paper and exports it, as a step
 * machine keyed on the caption of btn_nxt. btn_nxt_Click picks a path from StaticPara.SpecialTest:
 * 1 runs PuncHandling, 2 and 4 run AncientProseWrite, and any other value runs the general scan,
 * generate, revise, create and export steps inline. Each step moves the flow on by rewriting
 * btn_nxt.Text, and btn_nxt_TextChanged maps the new caption to the back button's label and to
 * which buttons are enabled. Steps share state through the static BaseModule and StaticPara
 * members, the jsonGenerated flag and the totPgs field. The export paths unprotect the document,
 * clear highlighting and protect it read-only again; btn_axisconfirm_Click then builds the upload
 * data once and opens the coordinate-check dialog, and Auto_Test replays the general path
 * unattended over a folder of Word files.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Interop.Word;
using BP = BuildPaper_PA1;
using Microsoft.Office.Tools.Ribbon;
using Word = Microsoft.Office.Interop.Word;
using ZXing.QrCode;
using ZXing.QrCode.Internal;
using ZXing.Common;
using ZXing;
using O2S.Components.PDFRender4NET;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using DataGridViewNumericUpDownElements;
using Gma.QrCodeNet.Encoding;
using System.IO;
using Newtonsoft.Json;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace BuildPaper_PA1
{
    public partial class ModeOne : MainInterface
    {
        /// <summary>
        /// Page count of the active document, stored by the export steps from ComputeStatistics and
        /// read again by the "确认修改" (confirm changes) step, where it still holds the value from the
        /// last count rather than a fresh one.
        /// </summary>
        private int totPgs;

        /// <summary>
        /// Batch run of the general path: for each .doc or .docx file in the input folder it scans,
        /// generates and checks the paper, and when the page count fits it exports the paper and
        /// copies the resulting axis images into a shared output folder. Progress and exceptions go
        /// to a text log. Every failed step uses break, which ends the whole batch rather than
        /// skipping only that file.
        /// </summary>
        public override void Auto_Test()
        {
            // FileMode.Create replaces any earlier log, so each run's log starts with only the
            // marker line written next.
            System.IO.FileStream fs1 = new System.IO.FileStream(@"C:\OneDriveTemp\test_result\m1.txt", System.IO.FileMode.Create);
            System.IO.StreamWriter outFile = new System.IO.StreamWriter(fs1);
            outFile.WriteLine("Hello World.");
            try
            {
                // GetFiles returns the full paths of the top folder only, without subfolders, so
                // the suffix tests below run on whole paths.
                string[] files = System.IO.Directory.GetFiles(@"C:\OneDriveTemp\doc4test_result\");

                ThisAddIn.log.WirteLog(MessageType.Pass, string.Join(";", files), System.Reflection.MethodInfo.GetCurrentMethod().Name);

                try
                {
                    foreach (string file in files)
                    {
                        // Word keeps temporary owner files whose names start with "~$" beside open
                        // documents; they are skipped so that only real documents are opened.
                        if (file.Contains("~$")) continue;
                        // EndsWith is case-sensitive here, so a file ending ".DOCX" is not
                        // processed.
                        if (!(file.EndsWith(".doc") || file.EndsWith(".docx"))) continue;

                        // Per-document reset: a fresh qrID, a GUID formatted as 32 hex digits
                        // without hyphens, keys every temp, save and result path for this file, so
                        // outputs from different files do not collide.
                        StaticMedian.PaperType = 1;
                        StaticPara.qrID = System.Guid.NewGuid().ToString("N");
                        RibbonX.ppmode = 0;

                        // The opened document becomes the shared BaseModule.wddoc, which every
                        // later helper call in this pass works on.
                        BaseModule.wddoc = BaseModule.wdapp.Documents.Open(file);
                        string wnam = BaseModule.wddoc.Name;

                        BaseModule.wdapp.ScreenUpdating = true;

                        uc_MsgTit.writeMsg(MessageType.Remind, "开始智能扫描试卷 . . .", Color.Black);

                        this.proBar.Value = 0;

                        this.proBar.Value++;
                        // Same first step as the "下一步" (next) case of btn_nxt_Click, without its
                        // re-edit branch.
                        bool change = this.ScanDocChange();
                        if (!change)
                        {
                            System.Windows.Forms.MessageBox.Show("ScanDocChange fail");
                            break;
                        }

                        // Grid event hooks needed after a successful scan, the same set
                        // btn_nxt_Click attaches in its "下一步" case.
                        this.dGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dGrid_CellMouseDown);
                        this.ucDataGrid.dGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dGrid_CellEndEdit);
                        this.dGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dGrid_CellEnter);
                        this.dGrid.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dGrid_CellLeave);

                        uc_MsgTit.writeMsg(MessageType.Remind, "开始生成试卷 . . .", Color.Black);
                        this.proBar.Value = 0;
                        this.proBar.Value++;
                        // Same as the "生成试卷" (generate paper) step; a false result ends the batch
                        // behind a message box that blocks until it is dismissed.
                        bool isOk = this.ScanDocInsertCellnew();
                        if (!isOk)
                        {
                            System.Windows.Forms.MessageBox.Show("ScanDocInsertCellnew fail");
                            break;
                        }
                        this.btn_changeName.Enabled = true;

                        try
                        {
                            ucDataGrid.Refresh();
                        }
                        catch { }

                        // The checks from here to the page count mirror the "导出试卷" (export paper)
                        // step of btn_nxt_Click; a failing CheckQrBkmk ends the batch without
                        // writing anything to the log.
                        if (!this.CheckQrBkmk()) break;

                        this.scanSource.FormatBlanks();

                        // CheckScopeM1 reports problems as text: an empty string means the paper
                        // passed, and any other text is shown and stops the run.
                        string chkret = JudNxtPaper.CheckScopeM1();
                        if (chkret != "")
                        {
                            uc_MsgTit.writeMsg(MessageType.Error, chkret, Color.Black);
                            btn_add.Enabled = false;
                            break;
                        }
                        // The subject name comes from column 1 of the grid's current row; if the
                        // grid has no current cell this throws, and the inner catch below logs it
                        // and ends the loop.
                        this.disHighlightSub(this.dGrid.Rows[this.dGrid.CurrentCell.RowIndex].Cells[1].Value.ToString());


                        // Example: with PgCircle 4 and PaperNum 1, a 5-page document fails the
                        // test below (5 > 4) and is closed unexported, while a 4-page one goes on
                        // to export.
                        this.totPgs = BaseModule.wddoc.ComputeStatistics(Word.WdStatistic.wdStatisticPages);

                        if (this.totPgs > StaticPara.PgCircle * StaticPara.PaperNum)
                        {
                            // Closing with false discards changes, so the file on disk is left as
                            // it was opened.
                            BaseModule.wddoc.Close(false, Type.Missing, Type.Missing);
                            MainInit();
                        }
                        else
                        {
                            // When answers are present the answer confirmation panel is loaded;
                            // otherwise the grid is only disabled.
                            if (BaseModule.SubListIsAns())
                            {
                                LoadAnsConfirmPanel(BaseModule.SubListIsAns());
                            }
                            else
                            {
                                this.ucDataGrid.dGridView.Enabled = false;
                            }

                            // The seal line is inserted before the read-only protection below,
                            // since a document protected for reading only cannot be edited.
                            ScanCardDoc sdc = new ScanCardDoc();
                            sdc.InsertA3SealLine(BaseModule.wddoc);

                            // The axis-check button takes the add button's place on the panel.
                            this.btn_axisconfirm.Visible = true;
                            this.btn_axisconfirm.Location = this.btn_add.Location;
                            this.btn_axisconfirm.Enabled = true;

                            BaseModule.removeHightLight();
                            // The document has to be unprotected before highlights and editable
                            // ranges can be changed; DocPassword is the same password used to
                            // protect it again below.
                            if (BaseModule.wddoc.ProtectionType == Word.WdProtectionType.wdAllowOnlyReading) BaseModule.wddoc.Unprotect(BaseModule.DocPassword);

                            BaseModule.DelAllLook();

                            BaseModule.removeHightLight();
                            // A failure in any of these highlight resets skips the rest of the
                            // block and is ignored, so the export still goes on.
                            try
                            {
                                BaseModule.wdapp.Selection.WholeStory();
                                BaseModule.wdapp.Options.DefaultHighlightColorIndex = Word.WdColorIndex.wdAuto;
                                BaseModule.wdapp.Selection.Range.HighlightColorIndex = Word.WdColorIndex.wdAuto;
                                BaseModule.wddoc.Range().HighlightColorIndex = Word.WdColorIndex.wdAuto;
                                BaseModule.wddoc.Range().HighlightColorIndex = Word.WdColorIndex.wdAuto;
                            }
                            catch
                            { }
                            BaseModule.wdapp.Selection.HomeKey();
                            // Editable ranges for everyone are removed before read-only
                            // protection, so after Protect no part of the paper stays editable.
                            BaseModule.wddoc.DeleteAllEditableRanges(Word.WdEditorType.wdEditorEveryone);
                            BaseModule.wddoc.Protect(Word.WdProtectionType.wdAllowOnlyReading, Type.Missing, BaseModule.DocPassword, Type.Missing, Type.Missing);

                            // Turns off the shading Word draws over editable ranges.
                            BaseModule.wdapp.ActiveWindow.View.ShadeEditableRanges = 0;

                            this.proBar.Value = 0;

                            this.btn_nxt.Text = "确认导出";
                            uc_MsgTit.writeMsg(MessageType.Remind, "请确认卷面格式。若需要调整，点击“重新编辑”回到编辑界面。\r\n若无需调整点击“确认导出”上传数据。", Color.Black);
                            BaseModule.wdapp.Selection.HomeKey(Word.WdUnits.wdStory, Type.Missing);
                            btn_AIKn.Visible = false;

                            this.btn_axisconfirm.Enabled = false;
                            this.panel_flow.Enabled = false;

                            // Upload data is generated here only while jsonGenerated is false.
                            if (jsonGenerated == false || btn_nxt.Text == "重新导出") PrepareUpload();

                            // The document is closed without saving before the file copying and
                            // drawing below.
                            BaseModule.wddoc.Close(false, Type.Missing, Type.Missing);

                            // Result folder "<saveFolder><qrID>_result"; CreateDirectory does
                            // nothing if it already exists.
                            System.IO.Directory.CreateDirectory(StaticPara.saveFolder + StaticPara.qrID + "_result");
                            string[] filess = System.IO.Directory.GetFiles(StaticPara.saveFolder);
                            foreach (string fs in filess)
                            {
                                // Only .png, .txt and .exe files at the top of saveFolder are
                                // copied; File.Copy without an overwrite flag throws when the
                                // target exists, which ends the batch through the inner catch.
                                if (fs.EndsWith(".png") || fs.EndsWith(".txt") || fs.EndsWith(".exe"))
                                {
                                    System.IO.File.Copy(fs, StaticPara.saveFolder + StaticPara.qrID + "_result" + @"\" + System.IO.Path.GetFileName(fs));
                                }
                            }

                            // The original folders are kept here so they can be restored after
                            // drawing.
                            string ofs = StaticPara.saveFolder;
                            string otfs = StaticPara.tempFolder;

                            // Both folders are pointed at the result subfolder, and the AXIS_PIC
                            // listing afterwards reads from the redirected tempFolder; tempFolder
                            // is built from the saved ofs because saveFolder has already changed.
                            // Example: saveFolder "D:\s\" and qrID "ab" give "D:\s\ab_result\" for
                            // both.
                            StaticPara.saveFolder = StaticPara.saveFolder + StaticPara.qrID + "_result" + @"\";
                            StaticPara.tempFolder = ofs + StaticPara.qrID + "_result" + @"\";

                            ScanDraw scd = new ScanDraw();
                            scd.PaperScraDraw();

                            filess = System.IO.Directory.GetFiles(StaticPara.tempFolder + @"AXIS_PIC\");
                            foreach (string fs in filess)
                            {
                                // Only images ending "_1_1.png" are collected; each copy is named
                                // after the source document and then the image, for example
                                // "a.docx_x_1_1.png".
                                if (fs.EndsWith("_1_1.png"))
                                {
                                    System.IO.File.Copy(fs, @"C:\OneDriveTemp\allpic_result\" + System.IO.Path.GetFileName(file) + "_" + System.IO.Path.GetFileName(fs));
                                }
                            }

                            // The folders are restored only when the steps above finish; an
                            // exception in between leaves both pointing at the result subfolder.
                            StaticPara.saveFolder = ofs;
                            StaticPara.tempFolder = otfs;

                            // MainInit resets the interface before the next file.
                            MainInit();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reached on the first exception in any pass: it logs the name of the document
                    // that was open, and the remaining files are not processed.
                    outFile.WriteLine("Exception : " + BaseModule.wddoc.Name);
                    outFile.WriteLine(ex.ToString());
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-file loop, such as GetFiles throwing for a missing
                // input folder, are written to the log here.
                outFile.Write(ex.ToString());
                return;
            }

            // Flushing before closing writes the buffered log text to the file.
            outFile.Flush();
            outFile.Close();
            fs1.Close();
        }

        /// <summary>
        /// Step machine for copy-writing papers (SpecialTest 2 or 4): "下一步" (next) scans the answer
        /// areas, "生成试卷" (generate) splits and lays out the paper, "导出试卷" (export) checks pages and
        /// scope and protects the document, and "确认导出" or "重新导出" (confirm or re-export) writes the
        /// data and uploads. On success a case sets btn_nxt.Text to the next step; on failure the
        /// caption stays so the step can be retried. Exceptions are only logged, and finally
        /// re-enables the operational zone.
        /// </summary>
        void AncientProseWrite()
        {
            try
            {
                // Disabled for the whole step so no other step can start while Word is being
                // changed; the finally block turns it back on.
                EnabledOperationalZone(false);

                WriteChinese mr = new WriteChinese();

                switch (this.btn_nxt.Text)
                {
                    case "下一步":
                        uc_MsgTit.writeMsg(MessageType.Remind, "开始扫描 . . .", Color.Black);
                        // Screen updating is switched off here; btn_nxt_Click turns it back on
                        // after this method returns.
                        BaseModule.wdapp.ScreenUpdating = false;
                        // Layout values for this paper type, set before InitializeDocCfg runs.
                        StaticPara.PgBoundry = "small";
                        StaticPara.PaperWidth = 17.4f;

                        StaticPara.setProbMaximum(4);

                        // On failure the caption is put back to "下一步" so the user can retry after
                        // fixing the format.
                        if (!this.InitializeDocCfg())
                        {
                            uc_MsgTit.writeMsg(MessageType.Error, "试卷调整出错!请检查试卷格式或全部清除格式", Color.Black);

                            this.btn_nxt.Text = "下一步";
                        }
                        else
                        {
                            // The data grid is created on the first scan only and reused
                            // afterwards; dGrid is an alias of its inner DataGridView, which the
                            // later event hooks use.
                            if (this.ucDataGrid == null)
                            {
                                this.ucDataGrid = new ucDataGridView();
                                this.ucDataGrid.Dock = DockStyle.Fill;
                                dGrid = this.ucDataGrid.dGridView;
                                this.panel_data.Controls.Add(this.ucDataGrid);
                                this.panel_data.Visible = true;
                            }

                            // ScanPaper returns true when the answer areas were found; the
                            // progress bar is advanced either way.
                            bool b = mr.ScanPaper();
                            StaticPara.UpdateProBar();
                            // On failure the "no answers set" message is only written when the
                            // warning label already holds text, and the caption stays "下一步".
                            if (b)
                            {
                                BaseModule.wdapp.Selection.HomeKey();
                                uc_MsgTit.writeMsg(MessageType.Pass, "请检查默写区域是否正确？\n\n正确则点击【生成试卷】开始生成试卷；\n不正确请修改后点击【重新扫描】重新扫描填写区域。", Color.Black);
                                this.btn_nxt.Text = "生成试卷";
                                this.btn_back.Text = "重新扫描";
                            }
                            else
                            { if (this.uc_MsgTit.warni.Text != "")
                                    uc_MsgTit.writeMsg(MessageType.Error, "文档中未设置答案。样式为：【答案】。", Color.Black);
                                this.btn_nxt.Text = "下一步";
                            }
                        }
                        break;
                    case "生成试卷":
                        {
                            uc_MsgTit.writeMsg(MessageType.Remind, "开始生成 . . .", Color.Black);
                            // The progress maximum grows with the subtitle list: 3 entries in
                            // subTitLst give 4 + 3 = 7.
                            StaticPara.setProbMaximum(4 + StaticPara.subTitLst.Count());
                            BaseModule.removeHightLight();

                            ScanDoc scand = new ScanDoc();
                            // GetTitScope runs on the whole document before SplitPaper, the same
                            // order PuncHandling uses.
                            scand.GetTitScope(BaseModule.wddoc, 3);

                            SplitPaperClass spc = new SplitPaperClass();
                            bool sp = spc.SplitPaper();
                            if (!sp)
                            {
                                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "切图失败!请检查试卷格式或重新制作试卷", Color.Black);
                                break;
                            }

                            // Page size follows the pages per paper: PgCircle 2 selects "A4", and
                            // any other value, such as 4, selects "A3_2".
                            string paps = StaticPara.PgCircle == 2 ? "A4" : "A3_2";
                            bool ps = this.PageSetupFunc(paps, BaseModule.wddoc);
                            if (!ps)
                            {
                                uc_MsgTit.writeMsg(MessageType.Error, "试卷格式调整出错！请检查试卷格式或重新制作试卷", Color.Black);
                                break;
                            }

                            // The grid handlers for editing, double-click, hover and focus are
                            // attached only after CreatePaper succeeds.
                            bool b = mr.CreatePaper();
                            if (b)
                            {

                                this.ucDataGrid.dGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dGrid_CellEndEdit);

                                this.dGrid.CellDoubleClick += new DataGridViewCellEventHandler(this.dGrid_CellDoubleClick);
                                this.dGrid.CellMouseEnter += new DataGridViewCellEventHandler(this.dGrid_CellMouseEnter);
                                this.dGrid.CellMouseLeave += new DataGridViewCellEventHandler(this.dGrid_CellMouseLeave);
                                this.dGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dGrid_CellEnter);
                                this.dGrid.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dGrid_CellLeave);

                                this.ucDataGrid.UpdateNumSco();
                                uc_MsgTit.writeMsg(MessageType.Remind, "试卷生成完成。", Color.Black);
                                this.btn_nxt.Text = "导出试卷";
                                this.btn_back.Text = "上一步";
                            }
                            else
                            {
                                uc_MsgTit.writeMsg(MessageType.Error, "生成试卷出错！请检查试卷格式或重新制作试卷", Color.Black);
                            }
                        }
                        break;
                    case "导出试卷":
                        {
                            // isPage returns an empty string when the page setup is acceptable;
                            // otherwise its text is shown and the step stops with the zone
                            // re-enabled.
                            Base_PageSetup oo = new Base_PageSetup(false, false);
                            string pgst = oo.isPage();
                            if (pgst != "")
                            {
                                uc_MsgTit.writeMsg(MessageType.Error, pgst, Color.Black);
                                EnabledOperationalZone(true);
                                break;
                            }

                            //判断试卷格式是否超页
                            this.totPgs = BaseModule.wddoc.ComputeStatistics(Word.WdStatistic.wdStatisticPages, Type.Missing);
                            // Only one paper is allowed here: with PgCircle 2 a 3-page document is
                            // rejected and has to be shortened.
                            if (this.totPgs > StaticPara.PgCircle)
                            {
                                uc_MsgTit.writeMsg(MessageType.Remind, "试卷不能超过" + StaticPara.PgCircle + "页！请调整试卷。", Color.Black);
                                break;
                            }

                            string rst = JudNxtPaper.CheckScopeM1();
                            if (rst != "")
                            {
                                uc_MsgTit.writeMsg(MessageType.Error, rst, Color.Black);
                                btn_add.Enabled = false;
                                break;
                            }

                            // SubListIsAns decides between opening the answer confirmation panel
                            // and just disabling the grid.
                            if (BaseModule.SubListIsAns())
                            {
                                LoadAnsConfirmPanel(BaseModule.SubListIsAns());
                            }
                            else
                            {
                                this.ucDataGrid.dGridView.Enabled = false;
                            }

                            ScanCardDoc sdc = new ScanCardDoc();
                            sdc.InsertA3SealLine(BaseModule.wddoc);

                            this.btn_axisconfirm.Visible = true;
                            this.btn_axisconfirm.Location = this.btn_add.Location;
                            this.btn_axisconfirm.Enabled = true;

                            // Same protection sequence as the general export: clear marks and
                            // highlights, unprotect, reset highlight colours, drop editable
                            // ranges, then protect read-only with DocPassword.
                            BaseModule.DelAllLook();
                            BaseModule.removeHightLight();
                            if (BaseModule.wddoc.ProtectionType == Word.WdProtectionType.wdAllowOnlyReading)
                                BaseModule.wddoc.Unprotect(BaseModule.DocPassword);

                            BaseModule.wdapp.Selection.WholeStory();
                            BaseModule.wdapp.Options.DefaultHighlightColorIndex = Word.WdColorIndex.wdAuto;
                            BaseModule.wdapp.Selection.Range.HighlightColorIndex = Word.WdColorIndex.wdAuto;
                            BaseModule.wddoc.Range().HighlightColorIndex = Word.WdColorIndex.wdAuto;
                            BaseModule.wddoc.Range().HighlightColorIndex = Word.WdColorIndex.wdAuto;
                            BaseModule.wddoc.DeleteAllEditableRanges(Word.WdEditorType.wdEditorEveryone);
                            BaseModule.wddoc.Protect(Word.WdProtectionType.wdAllowOnlyReading, Type.Missing, BaseModule.DocPassword, Type.Missing, Type.Missing);

                            BaseModule.wdapp.ActiveWindow.View.ShadeEditableRanges = 0;

                            // Temporary JPG files are removed before the user is asked to confirm
                            // the export.
                            this.DeleteAllJpg();
                            this.ucDataGrid.UpdateNumSco();
                            uc_MsgTit.writeMsg(MessageType.Remind, "请检查试卷样式和答案点击“确认导出”确认导出试卷。", Color.Black);
                            this.proBar.Value = 0;
                            this.btn_nxt.Text = "确认导出";
                            BaseModule.wdapp.Selection.HomeKey(Word.WdUnits.wdStory, Type.Missing);
                        }
                        break;
                    case "确认导出":
                    case "重新导出":
                        {
                            // Unlike the general path, this case exports and uploads on every
                            // click without checking jsonGenerated.
                            mr.ExportWriteChinese();

                            UploadModel();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors go to the add-in log only; the user sees whatever message the step wrote
                // last.
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                EnabledOperationalZone(true);
            }
        }
        /// <summary>
        /// Undo step for the copy-writing flow. When ChangeWrite succeeds, the captions return to
        /// "生成试卷" (generate) and "重新扫描" (rescan), so the next click generates again. On failure the
        /// captions are left unchanged.
        /// </summary>
        void AncientPoseWriteBack()
        {
            try
            {
                EnabledOperationalZone(false);

                WriteChinese mr = new WriteChinese();
                BaseModule.wdapp.ScreenUpdating = false;
                if (!mr.ChangeWrite())
                {
                }
                else
                {

                    this.btn_nxt.Text = "生成试卷";
                    this.btn_back.Text = "重新扫描";
                }
                // Reached only when ChangeWrite returns without throwing.
                BaseModule.wdapp.ScreenUpdating = true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                EnabledOperationalZone(true);
            }
        }

        /// <summary>
        /// Step machine for punctuation papers (SpecialTest 1). "下一步" keeps copies of the document,
        /// scans the punctuation, sets the page size, inserts the break positions and splits the
        /// paper. "导出试卷" re-saves the JSON and Word output, exports the data flow and uploads. When
        /// inserting fails, the document is rebuilt from the saved "_source" copy and the flow
        /// starts over at "下一步"; unlike AncientProseWrite, this method does not touch the
        /// operational zone.
        /// </summary>
        void PuncHandling()
        {
            try
            {
                switch (this.btn_nxt.Text)
                {
                    case "下一步":
                        this.uc_MsgTit.writeMsg(MessageType.Remind, "开始扫描 . . .", Color.Black);
                        BaseModule.wdapp.ScreenUpdating = false;

                        // The untouched document is saved first as "<qrID>_ori" in .docx format
                        // with Word 2010 compatibility, before any layout change.
                        BaseModule.wddoc.SaveAs2(StaticPara.tempFolder + StaticPara.qrID + "_ori", Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatXMLDocument, false, "", false, "", false, false, false, false, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Word.WdCompatibilityMode.wdWord2010);

                        StaticPara.PgBoundry = "small";
                        StaticPara.PaperWidth = 17.4f;
                        // is_absence is cleared for this paper type before configuration.
                        StaticPara.is_absence = false;
                        StaticPara.setProbMaximum(4);

                        // A failed configuration stops the step without a message, and the caption
                        // stays "下一步".
                        if (!this.InitializeDocCfg())
                        {
                            break;
                        }

                        // "_source" is saved after configuration in the default format; the
                        // failure branch below reopens it as "_source.docx" to restart from this
                        // state.
                        BaseModule.wddoc.SaveAs(StaticPara.tempFolder + StaticPara.qrID + "_source",
                                                Word.WdSaveFormat.wdFormatDocumentDefault,
                                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                                Type.Missing, Type.Missing);

                        //保存一个原始文件，防止后续处理破坏原文档
                        BaseModule.wddoc.SaveAs2(StaticPara.tempFolder + StaticPara.qrID + "_card", Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatXMLDocument, false, "", false, "", false, false, false, false, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Word.WdCompatibilityMode.wdWord2010);
                        
                        StaticPara.UpdateProBar();


                        TraditionCNPunc tcnp = new TraditionCNPunc();
                        // ScanPuncDoc returns an empty string on success and error text otherwise;
                        // the same variable later takes the InsertPt result.
                        string retst = tcnp.ScanPuncDoc();
                        StaticPara.UpdateProBar();

                        if (retst == "")
                        {
                            string paps = StaticPara.PaperSize;
                            // PgCircle 2, 4 and 6 map to "A4", "A3_2" and "A3_3"; any other value
                            // keeps StaticPara.PaperSize.
                            switch (StaticPara.PgCircle)
                            {
                                case 2:
                                    paps = "A4";
                                    break;
                                case 4:
                                    paps = "A3_2";
                                    break;
                                case 6:
                                    paps = "A3_3";
                                    break;
                            }

                            bool b = this.PageSetupFunc(paps, BaseModule.wddoc);

                            // A failed page setup reports and returns at once, leaving the caption
                            // at "下一步".
                            if (!b)
                            {
                                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "试卷格式设置失败!\r\n请点击【" + btn_back.Text + "】调整试卷重新导出", Color.Black);
                                return;
                            }

                            //插入断句位置
                            retst = tcnp.InsertPt();

                            StaticPara.UpdateProBar();

                            // Exceptions while splitting are swallowed; only an explicit false
                            // from SplitPaper reports and returns.
                            try
                            {
                                ScanDoc scand = new ScanDoc();
                                scand.GetTitScope(BaseModule.wddoc, 3);

                                BaseModule.DelAllLook();

                                SplitPaperClass spc = new SplitPaperClass();
                                bool sp = spc.SplitPaper();
                                if (!sp)
                                {
                                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "切图失败!\r\n请点击【" + btn_back.Text + "】调整试卷重新导出", Color.Black);
                                    return;
                                }

                            }
                            catch { }
                            // wddoc is read again from the active document after splitting, so
                            // later calls work on whichever document Word now has active.
                            BaseModule.wddoc = BaseModule.wdapp.ActiveDocument;
                            // retst now holds the InsertPt result; empty means the break positions
                            // were inserted and the paper is ready for export.
                            if (retst == "")
                            {
                                this.btn_back.Enabled = true;
                                this.uc_MsgTit.writeMsg(MessageType.Pass, "试卷制作完成，调整好版面格式后点击“导出试卷”。", Color.Black);
                                btn_nxt.Text = "导出试卷";
                            }
                            else
                            {
                                this.btn_back.Enabled = false;

                                // Recovery path: the current state is saved as "_card", the active
                                // document is closed, the "_card" path is deleted, and the
                                // "_source" copy saved during configuration is reopened with
                                // repair on; ClearFolders then runs and the caption returns to
                                // "下一步".
                                BaseModule.wddoc.SaveAs2(StaticPara.tempFolder + StaticPara.qrID + "_card",
                                                       Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatXMLDocument, false, "", false, "",
                                                       false, false, false, false, false, Type.Missing, Type.Missing,
                                                       Type.Missing, Type.Missing, Type.Missing, Word.WdCompatibilityMode.wdWord2010);

                                BaseModule.wdapp.ActiveDocument.Close();

                                System.IO.File.Delete(StaticPara.tempFolder + StaticPara.qrID + "_card");

                                BaseModule.wddoc = BaseModule.wdapp.Documents.OpenNoRepairDialog(StaticPara.tempFolder + StaticPara.qrID + "_source.docx", OpenAndRepair: true);
                                MainInterface.ClearFolders();
                                
                                this.btn_back.Enabled = true;
                                this.btn_nxt.Text = "下一步";
                                this.btn_nxt.Enabled = true;
                                retst += ",点击“下一步”重新创建文言文断句试卷。";
                                this.uc_MsgTit.writeMsg(MessageType.Error, retst, Color.Black);
                            }
                        }
                        else
                        {
                            // ScanPuncDoc failed: the error and the restart hint are shown, and
                            // the flow resets to "下一步" without any page setup.
                            retst += ",点击“下一步”重新创建文言文断句试卷。";
                            this.uc_MsgTit.writeMsg(MessageType.Error, retst, Color.Black);

                            this.btn_back.Enabled = true;
                            MainInterface.ClearFolders();
                        
                            btn_nxt.Text = "下一步";
                            this.btn_nxt.Enabled = true;
                        }
                        break;
                    case "导出试卷":
                        {
                            JudNxtPaper.CheckScopeM1();

                            // Export order: the JSON is saved again, then the Word file, then the
                            // data flow is exported, then the upload runs.
                            ReSavePaper rsp = new ReSavePaper();
                            rsp.ReSavePaperJson(false);
                            rsp.ReSaveWord(false);

                            SaveAllModel me = new SaveAllModel();
                            me.ExportPuncDataFlow();

                            UploadModel();
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        #region  Component Designer generated code

        /// <summary>
        /// Designer setup that only sets the control name and the auto-scale dimensions.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ModeOne
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Name = "ModeOne";
            this.ResumeLayout(false);
        }
        #endregion

        #region 事件

        /// <summary>
        /// Click handler that runs one workflow step chosen by SpecialTest and the current btn_nxt
        /// caption, then restores the shared UI state. Special tests go to PuncHandling or
        /// AncientProseWrite; the general path is handled inline, with the grid and flow panel
        /// disabled while it runs. An early return skips the closing block that re-enables the
        /// buttons and screen updating.
        /// </summary>
        public override void btn_nxt_Click(object sender, EventArgs e)
        {
            try
            {
                // If FindMainProcess is false the click does nothing; exceptions in this preamble
                // are ignored and the step still runs.
                if (!this.FindMainProcess()) return;
                BaseModule.wddoc = BaseModule.wdapp.ActiveDocument;
                RemoveGridControls();
            }
            catch { }

            bool bw = false;
            string mst = "";


            // SpecialTest 1 is punctuation and 2 or 4 is copy-writing; 0 and any other value take
            // the general path below.
            if (StaticPara.SpecialTest == 1)
            {
                PuncHandling();
            }
            else if (StaticPara.SpecialTest == 2 || StaticPara.SpecialTest == 4)
            {
                AncientProseWrite();
            }
            else
            {
                try
                {
                    BaseModule.wdapp.ScreenUpdating = false;
                    // ConvertCombination2Pic runs on the document before every general step.
                    BaseModule.ConvertCombination2Pic(BaseModule.wddoc);
                    if (this.ucDataGrid != null)
                    {
                        this.ucDataGrid.Enabled = false;
                    }
                    panel_flow.Enabled = false;
                    BaseModule.wdapp.ScreenUpdating = false;
                    switch (this.btn_nxt.Text)
                    {

                        case "下一步":
                            {
                                // When MsgForm.re_edit is 1 or 2 the paper is re-edited instead of
                                // scanned, and only the mouse-down handler is attached.
                                if (MsgForm.re_edit == 1 || MsgForm.re_edit == 2)
                                {
                                    this.ReEditPaper();
                                    this.dGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dGrid_CellMouseDown);
                                    break;
                                }
                                this.uc_MsgTit.writeMsg(MessageType.Remind, "开始智能扫描试卷 . . .", Color.Black);

                                this.proBar.Value = 0;

                                this.proBar.Value++;

                                // General first step: scan the document; on failure the caption
                                // stays "下一步" and no grid handlers are attached.
                                bw = this.ScanDocChange();

                                if (!bw)
                                {
                                    btn_nxt.Text = "下一步";
                                    break;
                                }

                                this.dGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dGrid_CellMouseDown);
                                this.ucDataGrid.dGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dGrid_CellEndEdit);
                                this.dGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dGrid_CellEnter);
                                this.dGrid.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dGrid_CellLeave);
                                break;
                            }
                        case "生成试卷":
                            {

                                uc_MsgTit.writeMsg(MessageType.Remind, "开始生成试卷 . . .", Color.Black);

                                this.proBar.Value = 0;

                                this.proBar.Value++;

                                // Inserting the score cells; the rename button is enabled only
                                // when this succeeds.
                                bool isok = this.ScanDocInsertCellnew();
                                if (!isok)
                                    break;

                                this.btn_changeName.Enabled = true;
                                break;
                            }

                        case "确认修改":
                            // With pending entries in ToBeRevised the paper is reformatted; with
                            // none, the caption moves straight to "导出试卷" (export).
                            if (StaticPara.ToBeRevised.Count > 0)
                            {

                                this.uc_MsgTit.writeMsg(MessageType.Remind, "重新创建 . . .", Color.Black);

                                bw = this.insCell.ReFormat(true);
                                // 确认修改时 UpdateNumSco 不改文档中的大题分数，修改完成后补上
                                this.ucDataGrid.UpdateNumSco();
                                // StaticPara.infotxt carries a notice from the reformat; it is
                                // shown once and cleared, and when it says scores and steps were
                                // reset to 1 the grid figures are updated a second time.
                                if (StaticPara.infotxt == "")
                                {
                                    uc_MsgTit.writeMsg(MessageType.Pass, "重新创建完成。\r\n您可以调整试卷格式，如增减空行，调整插图，判分格位置等；\r\n或输入每题分数、步进、答案、知识点等信息。", Color.Black);
                                }
                                else
                                {
                                    uc_MsgTit.writeMsg(MessageType.Info, StaticPara.infotxt, Color.Black);
                                    if (StaticPara.infotxt.Contains("分数、步进重置为1"))
                                    {
                                        this.ucDataGrid.UpdateNumSco();
                                    }
                                    StaticPara.infotxt = "";
                                }
                            }
                            else
                            {
                                this.btn_nxt.Text = "导出试卷";
                            }
                            // Offers another paper when bookmark "p<PaperNum>" is missing and the
                            // stored page count exceeds the pages of the earlier papers. Example:
                            // PgCircle 4, PaperNum 2, totPgs 6: with no "p2" bookmark and 6 > 4,
                            // the caption becomes "创建" (create).
                            if (!BaseModule.wddoc.Bookmarks.Exists("p" + StaticPara.PaperNum))
                            {
                                if(this.totPgs > StaticPara.PgCircle * (StaticPara.PaperNum-1))
                                {
                                    uc_MsgTit.writeMsg(MessageType.Remind, "修改完成。\r\n点击“创建”，创建第" + StaticPara.PaperNum + "份试卷", Color.Black);
                                    this.btn_nxt.Text = "创建";
                                }
                            }
                            break;

                        case "创建":
                            // The total must be whole: fullMark 95 formats as "95.0" and passes,
                            // 95.5 gives "95.5" and is rejected; formatting rounds to one decimal
                            // first, so 95.04 also passes as "95.0".
                            if(!StaticPara.fullMark.ToString("F1").EndsWith("0"))
                            {
                                uc_MsgTit.writeMsg(MessageType.Error, "总分必须为整数，请调整。", Color.Black);
                                break;
                            }

                            // IsNullAnswer returns text about missing answers; any text blocks
                            // creation and disables the add button.
                            string ststk = this.ucDataGrid.IsNullAnswer();
                            if (ststk != "")
                            {
                                uc_MsgTit.writeMsg(MessageType.Info, ststk, Color.Black);
                                btn_add.Enabled = false;
                                break;
                            }

                            //总分输入正确
                            JudNxtPaper.CreatNextPaper();

                            // Once the next paper exists the grid cells are locked. The message
                            // lists the earlier papers: PaperNum 3 builds " 1 2 " from the loop
                            // over 1 and 2.
                            this.LockDataGridCell();

                            string curpage = " ";
                            for (int i = 1; i < StaticPara.PaperNum; i++)
                            {
                                curpage += i + " ";
                            }

                            this.uc_MsgTit.writeMsg(MessageType.Pass, "创建第 " + StaticPara.PaperNum + " 份试卷完成。\r\n第" + curpage + "份试卷已被保护，不可编辑", Color.Blue);


                            break;

                        case "导出试卷":
                            try
                            {
                                // Page setup check; a break inside this try still leaves the
                                // switch, and exceptions from the check are ignored so the export
                                // goes on.
                                this.ucDataGrid.Refresh();
                                Base_PageSetup oo = new Base_PageSetup(false, false); ;
                                string rst = oo.isPage();
                                if (rst != "")
                                {
                                    this.uc_MsgTit.writeMsg(MessageType.Error, rst, Color.Black);
                                    EnabledOperationalZone(true);
                                    break;
                                }
                            }
                            catch
                            { }
                            
                            // From here the export checks run in order: bookmarks, blank
                            // formatting, scope, whole-number total, missing answers, page count
                            // and answer confirmation; the first failure stops the step.
                            if (!this.CheckQrBkmk())
                                break;

                            this.scanSource.FormatBlanks();

                            mst = JudNxtPaper.CheckScopeM1();
                            if (mst != "")
                            {
                                uc_MsgTit.writeMsg(MessageType.Error, mst, Color.Black);
                                btn_add.Enabled = false;
                                break;
                            }
                            try
                            {
                                // Removes highlighting for the subject in column 1 of the current
                                // row; errors such as no current cell are ignored.
                                this.disHighlightSub(this.dGrid.Rows[this.dGrid.CurrentCell.RowIndex].Cells[1].Value.ToString());
                            }
                            catch
                            { }

                            if (!StaticPara.fullMark.ToString("F1").EndsWith("0"))
                            {
                                uc_MsgTit.writeMsg(MessageType.Error, "总分必须为整数，请调整。", Color.Black);
                                break;
                            }

                            string stst = this.ucDataGrid.IsNullAnswer();
                            if (stst != "")
                            {
                                uc_MsgTit.writeMsg(MessageType.Info, stst, Color.Black);
                                btn_add.Enabled = false;
                                break;
                            }

                            this.totPgs = BaseModule.wddoc.ComputeStatistics(Word.WdStatistic.wdStatisticPages);

                            // More pages than PaperNum papers hold means the document runs into
                            // another paper. Example: PgCircle 4, PaperNum 1, 5 pages: IsCreatNext
                            // runs and the scope is checked with argument 1; on an error PaperNum
                            // is decremented and the caption stays "导出试卷". The step stops in both
                            // cases.
                            if (this.totPgs > StaticPara.PgCircle * StaticPara.PaperNum)
                            {
                                JudNxtPaper.IsCreatNext();
                                string chkret = JudNxtPaper.CheckScopeM1(1);
                                if (chkret != "")
                                {
                                    uc_MsgTit.writeMsg(MessageType.Error, chkret, Color.Black);
                                    btn_add.Enabled = false;
                                    StaticPara.PaperNum--;
                                    btn_nxt.Text = "导出试卷";
                                }
                                break;
                            }

                            // When the answers are not confirmed, the caption reads "确认导出" only
                            // while btn_back_Click runs and is then set back to "导出试卷"; the return
                            // skips the closing UI block of this handler.
                            if (!this.AnswerConfirmation()) // false不导出 true导出
                            {
                                this.btn_nxt.Text = "确认导出";
                                btn_back_Click(null, null);
                                EnabledOperationalZone(true);
                                this.btn_nxt.Text = "导出试卷";
                                return;
                            }

                            // Same finalisation as in Auto_Test: seal line, unprotect, clear
                            // highlights, remove editable ranges, protect read-only, hide
                            // editable-range shading.
                            ScanCardDoc sdc = new ScanCardDoc();
                            sdc.InsertA3SealLine(BaseModule.wddoc);

                            this.btn_axisconfirm.Visible = true;
                            this.btn_axisconfirm.Location = this.btn_add.Location;
                            this.btn_axisconfirm.Enabled = true;

                            BaseModule.removeHightLight();
                            if (BaseModule.wddoc.ProtectionType == Word.WdProtectionType.wdAllowOnlyReading)
                                BaseModule.wddoc.Unprotect(BaseModule.DocPassword);
                            BaseModule.DelAllLook();

                            BaseModule.removeHightLight();
                            try
                            {
                                BaseModule.wdapp.Selection.WholeStory();
                                BaseModule.wdapp.Options.DefaultHighlightColorIndex = Word.WdColorIndex.wdAuto;
                                BaseModule.wdapp.Selection.Range.HighlightColorIndex = Word.WdColorIndex.wdAuto;
                                BaseModule.wddoc.Range().HighlightColorIndex = Word.WdColorIndex.wdAuto;
                                BaseModule.wddoc.Range().HighlightColorIndex = Word.WdColorIndex.wdAuto;
                            }
                            catch
                            { }
                            BaseModule.wdapp.Selection.HomeKey();
                            BaseModule.wddoc.DeleteAllEditableRanges(Word.WdEditorType.wdEditorEveryone);
                            BaseModule.wddoc.Protect(Word.WdProtectionType.wdAllowOnlyReading, Type.Missing, BaseModule.DocPassword, Type.Missing, Type.Missing);

                            BaseModule.wdapp.ActiveWindow.View.ShadeEditableRanges = 0;
                           
                            this.DeleteAllJpg();

                            this.proBar.Value = 0;

                            this.btn_nxt.Text = "确认导出";
                            // With PgCircle 6 the coordinate check opens right away instead of
                            // waiting for the user to click it.
                            if(StaticPara.PgCircle == 6)    btn_axisconfirm_Click(null, null);

                            uc_MsgTit.writeMsg(MessageType.Remind, "请确认卷面格式。若需要调整，点击“重新编辑”回到编辑界面。\r\n若无需调整点击“确认导出”上传数据。", Color.Black);
                            BaseModule.wdapp.Selection.HomeKey(Word.WdUnits.wdStory, Type.Missing);
                            btn_AIKn.Visible = false;
                            break;

                        case "确认导出":
                        case "重新导出":

                            btn_AIKn.Visible = false;

                            this.btn_axisconfirm.Enabled = false;
                            this.panel_flow.Enabled = false;
                            // Upload data is built only if jsonGenerated is false or the caption
                            // is "重新导出" (re-export); a failed build stops before UploadModel.
                            if (jsonGenerated == false || btn_nxt.Text == "重新导出")
                            {
                                if (!M2M3PrepareUpload())
                                {
                                    break;
                                }
                            };
                            UploadModel();

                            break;
                        default:
                            break;
                    }

                }
                catch (Exception ex)
                {
                    ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
                finally
                {
                    // Runs after exceptions too, so a failure does not leave the grid disabled.
                    if (this.ucDataGrid != null)
                    {
                        this.ucDataGrid.Enabled = true;
                    }
                }
            }

            // Closing block for every path that does not return early: screen updating back on,
            // flow panel enabled and both navigation buttons re-enabled.
            BaseModule.wdapp.ScreenUpdating = true;
            if (btn_nxt.Text != "确认导出" && btn_nxt.Text != "重新导出")
            {
                panel_flow.Enabled = true;

                // The rename button is shown only on the general path (SpecialTest 0) when the
                // warning label holds text; under the confirm-export captions it is hidden and
                // disabled.
                if(StaticPara.SpecialTest == 0 && uc_MsgTit.warni.Text != "")
                {
                    btn_changeName.Enabled = true;
                    btn_changeName.Visible = true;
                }
            }
            else
            {
                panel_flow.Enabled = true;

                btn_changeName.Enabled = false;
                btn_changeName.Visible = false;
            }
            this.btn_nxt.Enabled = true;
            this.btn_back.Enabled = true;

            // The progress bar keeps its value under the confirm-export captions and is reset
            // otherwise.
            if (btn_nxt.Text != "确认导出" && btn_nxt.Text != "重新导出")
                this.proBar.Value = 0;
        }


        /// <summary>
        /// Opens the coordinate-check dialog once the upload data exists. On the general path
        /// (SpecialTest 0) M2M3PrepareUpload runs once, and for copy-writing papers (2 or 4) the
        /// copy-writing data is exported once; jsonGenerated records either. Other SpecialTest
        /// values go straight to the dialog. The buttons are disabled while it runs and re-enabled
        /// in finally, also after an early return.
        /// </summary>
        public override void btn_axisconfirm_Click(object sender, EventArgs e)
        {
            this.btn_axisconfirm.Enabled = false;
            this.btn_nxt.Enabled = false;
            this.btn_back.Enabled = false;
            try
            {
                if (!jsonGenerated && StaticPara.SpecialTest == 0)
                {
                    // A failed preparation returns without setting jsonGenerated, so the next
                    // click tries again.
                    if (!this.M2M3PrepareUpload())
                    {
                        return;
                    }
                    jsonGenerated = true;
                }
                else if ((StaticPara.SpecialTest == 2 || StaticPara.SpecialTest == 4) && !jsonGenerated)
                {
                    WriteChinese mr = new WriteChinese();
                    mr.ExportWriteChinese();
                    jsonGenerated = true;

                    // A new ScanDraw's msg is checked right after the export; non-empty text is
                    // shown and the dialog is not opened, while jsonGenerated is already true.
                    ScanDraw scd = new ScanDraw();
                    if (scd.msg != "")
                    {
                        uc_MsgTit.writeMsg(MessageType.Error, scd.msg + "请检查试卷内容！返回上一步调整试卷重新导出", Color.Black);
                        return;
                    }
                }
                
                uc_MsgTit.writeMsg(MessageType.Remind, "坐标检查 . . .", Color.Black);
                // The dialog is created once and reused, and FormClosed is subscribed only at
                // creation, so the handler is added a single time.
                if (axisChk == null)
                {
                    axisChk = new AxisConfirm();
                    axisChk.StartPosition = FormStartPosition.CenterScreen;
                    axisChk.FormClosed += AxisChk_FormClosed;
                }

                // ShowDialog is modal and returns only when the dialog closes; TopMost is set
                // after that.
                axisChk.ShowDialog();

                axisChk.TopMost = true;

                this.proBar.Value = 0;
                this.proBar.Refresh();

                uc_MsgTit.writeMsg(MessageType.Remind, "请确认卷面格式。若需要调整，点击“重新编辑”回到编辑界面。\r\n若无需调整点击“确认导出”上传数据。", Color.Black);
            }
            catch(Exception)
            {
            }
            finally
            {
                // Re-enables the three buttons and screen updating, including after the early
                // returns and swallowed exceptions above.
                this.btn_nxt.Enabled = true;
                this.btn_back.Enabled = true;
                this.btn_axisconfirm.Enabled = true;
                BaseModule.wdapp.ScreenUpdating = true;
            }
        }

        /// <summary>
        /// Reacts to caption changes in two passes: the first decides which buttons are enabled,
        /// the second sets the back button's label. Add and back start enabled; "创建" and the
        /// confirm-export captions run is_changeName and then disable add and rename, while "下一步"
        /// and "重新制作" disable back.
        /// </summary>
        public override void btn_nxt_TextChanged(object sender, EventArgs e)
        {
            btn_add.Enabled = true;
            btn_back.Enabled = true;
            switch (this.btn_nxt.Text)
            {

                case "创建":
                case "确认导出":
                case "重新导出":
                    this.is_changeName();
                    btn_add.Enabled = false;
                    btn_changeName.Enabled = false;
                    break;
                case "下一步":
                case "重新制作":
                    btn_back.Enabled = false;
                    break;

                case "创建答题卡":
                    break;
                case "确认修改":
                    break;
                case "导出试卷":
                    break;
                case "导出答题卡":
                    break;
                default:
                    break;
            }
            // Back label per caption: "重新编辑" (re-edit) under the confirm-export captions, "上一步"
            // (previous) for "导出试卷" from the second paper on, and "返回设置" (back to settings) for
            // the first paper and for the scan, generate and confirm-changes captions; other
            // captions keep the current label.
            switch (this.btn_nxt.Text)
            {
                case "确认导出":
                case "重新导出":
                    // Switching to "重新导出" also calls refreshUpload.
                    if(btn_nxt.Text == "重新导出")refreshUpload();
                    this.btn_back.Text = "重新编辑";

                    break;
                case "导出试卷":
                    if (StaticPara.PaperNum > 1)
                    {
                        this.btn_back.Text = "上一步";
                    }
                    else
                    {
                        this.btn_back.Text = "返回设置";
                    }
                    break;

                case "确认修改":
                case "下一步":
                case "生成试卷":
                    this.btn_back.Text = "返回设置";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the upload model used by Auto_Test: saves the files, refreshes Word, runs the
        /// scope scan with argument 3 on the document, then generates the JSON flow. Returns false
        /// as soon as the scope scan or the JSON generation fails, and true only when both succeed.
        /// </summary>
        public bool PrepareUpload()
        {
            this.uc_MsgTit.writeMsg(MessageType.Remind, "生成模型 . . .", Color.Black);
            this.saveModel.SaveFiles();
            BaseModule.RefreshWord();

            bool b = this.scanSource.GetTitScopeNew(BaseModule.wddoc, 3);
            if (!b)
            {
                return false;
            }

            if (!saveModel.GenJsonFlowCtrl())
                return false;

            return true;
        }
        #endregion

        private ScanChange schange = new ScanChange();
        /// <summary>
        /// Shared scanner: FormatBlanks before export and GetTitScopeNew in PrepareUpload both use
        /// this one instance.
        /// </summary>
        private ScanDoc scanSource = new ScanDoc();
        /// <summary>
        /// Score-cell helper whose ReFormat(true) runs in the "确认修改" (confirm changes) step.
        /// </summary>
        private InsertScoreCell insCell = new InsertScoreCell();
        private InsertScope insertScope = new InsertScope();

        public ModeOne()
        {
        }
    }
}
