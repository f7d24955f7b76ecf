/*
 * Checks and extends a Word exam document made of several paper copies, each taking
 * StaticPara.PgCircle pages. CheckCellsMan checks one sub-question's hand-scoring shape, and
 * RefreshWordScope resets paragraph and table formatting. IsCreatNext runs first: when the page
 * count passes PgCircle × PaperNum and the user agrees, it raises StaticPara.PaperNum.
 * CreatNextPaper then either undoes that raise or calls InsertNxtPaper for the new zero-based
 * index. InsertNxtPaper separates the new paper at its first page, bookmarks it, inserts the QR
 * and student numbers, and re-protects the document. All of them share wddoc, wdapp's Selection,
 * StaticPara and the ribbon controls.
 */
using MSWordApp = Microsoft.Office.Interop.Word.Application;

using System;
using System.Windows.Forms;

using Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1 {
    public partial class JudCreateNxtPaper : BaseModule {        
        RefreshTitInfo rfreshTitList = new RefreshTitInfo();

        /// <summary>
        /// Returns an empty string when the shape passes, otherwise a message naming the major and
        /// minor question; exceptions, including a non-numeric score, are logged and turned into a
        /// message instead of thrown.
        /// </summary>
        private string CheckCellsMan(SubTitInfo subtit) {
            string rets = "";

            try {
                // For tit1seri "3" and tit2seri "2.1" the name is "j_3_2", or "j_3_2d1" when
                // ppmode is above zero.
                string cellName = "j_"+subtit.tit1seri + "_" +subtit.tit2seri.Split('.')[0];
                if (RibbonX.ppmode>0) {
                    cellName = "j_" + subtit.tit1seri + "_" + subtit.tit2seri.Replace('.', 'd');
                }

                if (!wddoc.Bookmarks.Exists(cellName)) {
                    return subtit.tit1seri + "大题" + subtit.tit2seri + "小题无手写判分格！";
                }

                SelectBM(cellName);
                Microsoft.Office.Interop.Word.ShapeRange shrange = wdapp.Selection.ShapeRange;

                int blank = 2;

                // A score of 10 or more counts as two blanks and a lower score as one;
                // blankstyle[1] equal to 1 adds two more.
                if (float.Parse(subtit.score) >= 10) {
                    blank = 2;
                } else {
                    blank = 1;
                }

                string tmpstr = blank.ToString();
                if (subtit.blankstyle[1]==1) {
                    tmpstr = tmpstr + "_";
                    blank = blank + 2;
                }

                // The required width is blank × 1.4 cm, minus 1.4 cm once blank exceeds 2, plus
                // 0.2 cm. With score 12 and blankstyle[1] 1, blank is 4, giving 4 × 1.4 − 1.4 +
                // 0.2 = 4.4 cm. With score 5 and no underscore, it is 1 × 1.4 + 0.2 = 1.6 cm.
                float codeX = wdapp.CentimetersToPoints(blank * (float)1.4 - (blank>2?(float)1.4:0) + (float)0.2);
                float codeY =wdapp.CentimetersToPoints((float)1.5);
                // Sizes are truncated to whole points, and a 1-point shortfall is tolerated. The
                // shape may be larger than required but not rotated.
                if ((int)shrange.Width >= (int)codeX - 1 && (int)shrange.Height >= (int)codeY - 1 && 
                    shrange.Rotation==0) {
                } else {
                    return "第"+subtit.tit1seri+"大题"+subtit.tit2seri+"小题手写判分格被修改！";                    
                }

                ThisAddIn.log.WirteLog(MessageType.Pass, "\n" + subtit.tit1tit2seri + "小题手写判分格正确", System.Reflection.MethodBase.GetCurrentMethod().Name);
            } catch (Exception e) {
                ThisAddIn.log.WirteLog(MessageType.Error, "检查出错：" + e.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                rets = "检查第" + subtit.tit1seri + "大题" + subtit.tit2seri + "小题手写判分格出错。";
            }

            return rets;
        }


        /// <summary>
        /// Each paragraph and bookmark has its own try, so one failing item does not stop the rest.
        /// Both paths return an empty string.
        /// </summary>
        public string RefreshWordScope() {
            try {
                foreach (Paragraph wdpa in wddoc.Paragraphs) {
                    try {
                        wdpa.Range.ParagraphFormat.WordWrap=0;
                        wdpa.Range.ParagraphFormat.HangingPunctuation=0;
                    } catch { };
                }

                foreach (Bookmark wdbm in wddoc.Bookmarks) {
                    try {
                        // For bookmarks named "form_…", the first table in the bookmark's range
                        // gets its rows shifted to a left indent of −0.19 cm.
                        if (wdbm.Name.StartsWith("form_")) {                            
                                wdbm.Range.Tables[1].Rows.LeftIndent = wdapp.CentimetersToPoints((float)-0.19);
                        }
                    } catch { };
                }

                return "";
            } catch (Exception) {
                return "";
            }

        }


        public bool InsertNxtPaper(int pSeri, Microsoft.Office.Interop.Word.Document wddoc) {
            bool retb = false;
            // Gives the first page of paper pSeri: with PgCircle 4 and pSeri 1, the paper begins
            // on page 5.
            int secondOneBegin = pSeri * StaticPara.PgCircle + 1;

            // A read-only document is unprotected before editing; ProtectPartialDoc at the end
            // restores protection.
            if (wddoc.ProtectionType==WdProtectionType.wdAllowOnlyReading) {
                wddoc.Unprotect(BaseModule.DocPassword);
                wddoc.DeleteAllEditableRanges(WdEditorType.wdEditorEveryone);
            }
            
            // If CreateQR fails, the method returns before any page is changed.
            if (!RibbonX.uc_Main.CreateQR(StaticPara.docNum + pSeri.ToString(), StaticPara.saveFolder, pSeri.ToString())) {
                return false;
            }

            DelAllLook();

            Microsoft.Office.Interop.Word.Range nullrg;

            wdapp.Selection.GoTo(WdGoToItem.wdGoToPage, WdGoToDirection.wdGoToFirst, System.Type.Missing, secondOneBegin);
            // When the new paper's first page starts inside a table, a column break is inserted
            // there. If the cursor is still on the previous page afterwards, a paragraph is typed
            // to push it onto the new page. Failures are only logged, and the method continues.
            if (wdapp.Selection.Information[WdInformation.wdWithInTable]) {
                wdapp.Selection.GoTo(WdGoToItem.wdGoToPage, WdGoToDirection.wdGoToFirst, System.Type.Missing, secondOneBegin);
                try {
                    Microsoft.Office.Interop.Word.Table tb = wdapp.Selection.Tables[1];
                    int totalrow = (int)wdapp.Selection.Range.Information[WdInformation.wdEndOfRangeRowNumber];

                    wdapp.Selection.InsertBreak(WdBreakType.wdColumnBreak);
                    if (wdapp.Selection.Information[WdInformation.wdActiveEndPageNumber] == secondOneBegin - 1) {
                        wdapp.Selection.TypeParagraph();
                    }
                    // Every "form_" or "Article_" bookmark in the selection is re-added under the
                    // same name over a range ending one character earlier.
                    foreach (Bookmark bm in wdapp.Selection.Range.Bookmarks) {
                        if (bm.Name.StartsWith("form_") || bm.Name.StartsWith("Article_")) {
                            nullrg = bm.Range;
                            nullrg.End = nullrg.End - 1;
                            wddoc.Bookmarks.Add(bm.Name, nullrg);
                        }
                    }
                } catch (Exception e) {
                    ThisAddIn.log.WirteLog(MessageType.Pass, "拆分表格失败：" + e.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            } else {
                // Steps back one character from the new page's start. If that lands on the
                // previous page, a paragraph is typed. Inside a table, the cursor first moves back
                // right; outside one, up to five paragraphs are typed, stopping once the cursor
                // reaches the new page.
                wdapp.Selection.MoveLeft();
                if (wdapp.Selection.Information[WdInformation.wdActiveEndPageNumber]==secondOneBegin-1) {
                    if (wdapp.Selection.Information[WdInformation.wdWithInTable]) {
                        wdapp.Selection.MoveRight();
                        wdapp.Selection.TypeParagraph();
                    } else {
                        for (int kk=0;kk < 5;kk++) {
                            wdapp.Selection.TypeParagraph();
                            if (wdapp.Selection.Information[WdInformation.wdActiveEndPageNumber]==secondOneBegin) {
                                break;
                            }
                        }
                    }                    
                }
            }
            wdapp.Selection.GoTo(WdGoToItem.wdGoToPage, WdGoToDirection.wdGoToFirst, System.Type.Missing, secondOneBegin);
            // Extends the selection by one character so its outside borders can be cleared. Then
            // it collapses left, so the "nxtpp_" bookmark is added at the new paper's start.
            wdapp.Selection.MoveRight(1, 1, 1);
            try {
                wdapp.Selection.Borders.OutsideLineStyle=WdLineStyle.wdLineStyleNone;
            } catch { };
            wdapp.Selection.MoveLeft();
            wddoc.Bookmarks.Add("nxtpp_" + pSeri);

            try {
                // Looks for the QR image at saveFolder + "qr" + pSeri + ".png". A false result or
                // an exception shows the same error and returns false.
                retb = Insert4StuNum(StaticPara.docName, StaticPara.saveFolder + "qr" + pSeri.ToString() + ".png", StaticPara.stuNums, pSeri, wddoc);
                if (!retb) {
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "插入二维码出错，请重新制作试卷", System.Drawing.Color.Black);
                    return false;
                }              
                
            } catch (Exception e) {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "插入二维码出错，请重新制作试卷", System.Drawing.Color.Black);
                return false;
            }            
            
            StaticPara.infotxt = "创建完成";

            // Moves back to the new paper's first page before re-protecting the document for that
            // paper index.
            wdapp.Selection.GoTo(WdGoToItem.wdGoToPage, WdGoToDirection.wdGoToFirst, System.Type.Missing, secondOneBegin);
            ProtectPartialDoc(pSeri,wddoc);
            return retb;
        }


        /// <summary>
        /// Returns true only when the document has more pages than the current papers allow and the
        /// user chooses Yes. In that case PaperNum is incremented, and CreatNextPaper must follow.
        /// </summary>
        public bool IsCreatNext() {
            bool retb = false;
            bool isprotected = false;
            RefreshWord();
            
            if (wddoc.ProtectionType==WdProtectionType.wdAllowOnlyReading) {
                isprotected = true;
                wddoc.Unprotect(BaseModule.DocPassword);
                wddoc.DeleteAllEditableRanges(WdEditorType.wdEditorEveryone);
            }


            // Moves to the end of the document (wdStory) and sets exact line spacing there. The
            // spacing is 0.7 pt when ppmode is non-zero.
            wdapp.Selection.EndKey(6);
            wdapp.Selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
            if (RibbonX.ppmode != 0) {
                wdapp.Selection.ParagraphFormat.LineSpacing = (float)0.7;
            }

            // Re-protection uses the index PaperNum − 1 from before any increment below.
            if (isprotected) {
                ProtectPartialDoc(StaticPara.PaperNum-1,wddoc);
                wdapp.ActiveWindow.View.ShadeEditableRanges = 0;
            }

            int finalpage = wddoc.ComputeStatistics(WdStatistic.wdStatisticPages);
            // With PgCircle 4 and PaperNum 1, a fifth page triggers the prompt. Choosing No leaves
            // PaperNum unchanged and reports the 4-page limit.
            if (finalpage>StaticPara.PgCircle*StaticPara.PaperNum) {                
                if (System.Windows.Forms.MessageBox.Show("文档超过" + StaticPara.PgCircle * StaticPara.PaperNum + "页，是否需要创建第" + (StaticPara.PaperNum+1).ToString() + "份试卷？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Remind, "根据需要调整前" + StaticPara.PgCircle * StaticPara.PaperNum + "页格式，\r\n完成后点击“创建”创建第" + (StaticPara.PaperNum+1) + "份试卷", System.Drawing.Color.Black);
                    StaticPara.PaperNum++;
                    ThisAddIn.log.WirteLog(MessageType.Pass, "创建第" + StaticPara.PaperNum + "份试卷", System.Reflection.MethodBase.GetCurrentMethod().Name);
                    RibbonX.uc_Main.btn_nxt.Text = "创建";
                    retb = true;
                } else {
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "请调整文档格式，总页数应不超过" + StaticPara.PgCircle * StaticPara.PaperNum + "页。", System.Drawing.Color.Black);
                }
            }

            return retb;
        }


        public void CreatNextPaper() {
            int finalpage = wddoc.ComputeStatistics(WdStatistic.wdStatisticPages);
            // PaperNum has already been raised at this point. With PgCircle 4 and PaperNum 2, a
            // document of 4 pages or fewer rolls PaperNum back to 1 and restores the export label.
            if (finalpage <= StaticPara.PgCircle * (StaticPara.PaperNum - 1)) {
                BaseModule.RestoreEnv("",1);
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Pass, "调整后文档未超过" + StaticPara.PgCircle * (StaticPara.PaperNum-1) + "页，无须创建第" + StaticPara.PaperNum + "份试卷。", System.Drawing.Color.Black);
                StaticPara.PaperNum--;
                if (RibbonX.ppmode == 0) {
                    RibbonX.uc_Main.btn_nxt.Text = "导出试卷";
                } else {
                    RibbonX.uc_Main.btn_nxt.Text = "导出答题卡";
                }
            } else {
                bool isok = false;

                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Remind, "开始创建 . . .", System.Drawing.Color.Black);
                RibbonX.uc_Main.proBar.Refresh();

                // Refreshes the progress bar and waits briefly before the long Word edits.
                Delay(10);
                // PaperNum − 1 is the zero-based index of the paper being created. With PaperNum
                // 2, InsertNxtPaper(1) starts it on page PgCircle + 1.
                isok = InsertNxtPaper(StaticPara.PaperNum - 1, wddoc);
                ThisAddIn.log.WirteLog(MessageType.Pass, "创建结束：" + isok.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (isok) {
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Pass, "创建第" + StaticPara.PaperNum + "份试卷成功。", System.Drawing.Color.Black);
                    if (RibbonX.ppmode == 0) {
                        RibbonX.uc_Main.btn_nxt.Text = "导出试卷";
                    } else {
                        RibbonX.uc_Main.btn_nxt.Text = "导出答题卡";
                    }
                    // Only a successful insert relabels the button and locks the grid cells. On
                    // failure, PaperNum keeps its raised value.
                    RibbonX.uc_Main.LockDataGridCell();
                } else {
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "创建第" + StaticPara.PaperNum + "份试卷出错，请检查试卷格式然后重试。", System.Drawing.Color.Black);
                }
            }
        }       
    }
}
