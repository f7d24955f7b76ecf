/*
 * Adds score cells, option markers and AI boxes to an exam paper open in Word, driven by the
 * shared state in StaticPara. The two ReFormat overloads work through the pending list
 * StaticPara.ToBeRevised, remove each item's old formatting and rebuild it through
 * InsertCellsAction. Insert4Blank builds a text box of bracketed score cells in Word, cuts it and
 * pastes it inline at the question. It then records the cell values in StaticPara.subTitLst and
 * locks the box in a group content control. Insert4Sel rewrites each option letter inside a
 * question's range through actRep and then lays the options out on four tab stops. ReformatLockSco
 * locks existing cells again for a single question.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using wd = Microsoft.Office.Interop.Word;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Core;


namespace BuildPaper_PA1
{
    partial class InsertScoreCell : BaseModule
    {
        /// <summary>
        /// Used only by ReformatLockSco, which hands questions with type 4000–6000 to its
        /// LookCardSco.
        /// </summary>
        RefreshTitInfo reftit = new RefreshTitInfo();
        /// <summary>
        /// Fills the optional arguments of the Word COM calls, such as Find.Execute and
        /// ContentControls.Add.
        /// </summary>
        object missing = System.Reflection.Missing.Value;
        /// <summary>
        /// Given as the Replace argument of Find.Execute, so each replace call changes only the
        /// first match inside the searched range.
        /// </summary>
        object replace = wd.WdReplace.wdReplaceOne;

        bool succ = false;

        /// <summary>
        /// Returns false on any exception, and the pending list is then not cleared, so its entries
        /// stay queued for the next run.
        /// </summary>
        public bool ReFormat()
        {
            wdapp.ScreenUpdating = false;
            try
            {
                foreach (string tit2 in StaticPara.ToBeRevised)
                {
                    // Old formatting is removed first, so an entry that is skipped below still
                    // ends up with no score cells.
                    RemoveFormatted(tit2, true);
                    if (StaticPara.SubTitInfoDict.ContainsKey(tit2))
                    {
                        SubTitInfo temptit = StaticPara.SubTitInfoDict[tit2];
                        // In Online marking style, only types in the 3000–4000 range are rebuilt.
                        // Entries missing from SubTitInfoDict are always skipped.
                        if (!s_Between(temptit.type, 3000, 4000))
                        {
                            if (StaticPara.MarkingStyle == "Online")
                            {
                                continue;
                            }
                        }
                    }
                    else
                    {
                        continue;
                    }

                    InsertCellsAction(tit2);
                }

                StaticPara.ToBeRevised.Clear();

                // The paper count is only adjusted while the button still shows its creation
                // caption. The caption is then changed to the export caption, so a later call
                // skips this step.
                if (RibbonX.uc_Main.btn_nxt.Text == "创建")
                {
                    // Looks for the highest n where bookmarks qr1..qrn all exist. For example,
                    // with PaperNum 3 where qr1 and qr2 exist but qr3 does not, i ends at 2 and
                    // the test below lowers PaperNum to 2. If all three exist, i ends at 4 and
                    // nothing changes.
                    int i = 1;
                    while (i <= StaticPara.PaperNum)
                    {
                        if (!wddoc.Bookmarks.Exists("qr" + i))
                        {
                            i--;
                            break;
                        }

                        i++;
                    }

                    // PaperNum drops by at most one per call, even when several qr bookmarks are
                    // missing, and it never drops when it is 1.
                    if ((i <= StaticPara.PaperNum - 1) && (StaticPara.PaperNum != 1))
                    {
                        StaticPara.PaperNum--;
                    }
                }

                RibbonX.uc_Main.btn_nxt.Text = "导出试卷";

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Adds an AI box in mode 1 at the end of the line that holds the question's Topic_
        /// bookmark. The bookmark name is the dotted serial with '.' replaced by 'd'; for example,
        /// 3.2 selects Topic_3d2. This only runs when StaticPara.CalcAI is on or the type is 4101.
        /// </summary>
        private void SaveScoresInsertAIBox(SubTitInfo temptit)
        {
            string[] tt = temptit.tit1tit2seri.Split('.');

            if (StaticPara.CalcAI || temptit.type == 4101)
            {
                SelectBM("Topic_" + temptit.tit1tit2seri.Replace('.', 'd'));
                wdapp.Selection.EndKey();
                InsertAIbox(temptit.tit1tit2seri, 1, temptit, wddoc);
            }
        }

        /// <summary>
        /// The bkmk argument is split on '_', so mark[1] is the major number and mark[2] the minor
        /// number, which may itself hold a dot for a nested item. The box lands at the current
        /// selection or at oriBkmk, depending on sPosition. Its cell values are stored in
        /// subTitLst, and types 1101 and 4101 also get AI boxes.
        /// </summary>
        private void Insert4Blank(string oriBkmk, string bkmk, SubTitInfo tempTit)
        {
            string[] mark = bkmk.Split('_');

            // Horizontal position of the new box. It stays at 10 points in "front" mode and is
            // read from the selection in "back" mode.
            float left = 10F;

            // Default cell count: one full-score cell plus a zero cell. It is recomputed only when
            // the question isn't of type 2000–4000 and one of these holds: BlankMode is auto with
            // type 1000–2000 and the major question's tit2scotag is 1, the major type is 8001, or
            // the minor serial contains a dot.
            int num = 2;

            /*填空题判分格计算逻辑
             * 取得总分数和判分精度，格数等于总分数和判分精度的商向上取整
             * 步长为1分，如果判分格过多影响排版，则可通过相应菜单修改步长。
             */
            if (((StaticPara.BlankMode == "auto" && s_Between(tempTit.type, 1000, 2000) && StaticPara.TitInfoDict[tempTit.tit1seri].tit2scotag == 1) ||
                    StaticPara.TitInfoDict[tempTit.tit1seri].tit1type == 8001 ||   //qs
                    tempTit.tit2seri.IndexOf('.') > -1) &&
                    !s_Between(tempTit.type, 2000, 4000))

            {
                // Number of cells is the score divided by the step, rounded up, plus one for zero.
                // For example, score 5 and step 1 give 6 cells, and score 2.5 and step 1 give 4
                // cells.
                num = (int)(Math.Ceiling(float.Parse(tempTit.score) / float.Parse(tempTit.step))) + 1;

                if (((StaticPara.PgCircle == 6 && num > 11) || (num > 16)))    //数字识别支持格数
                {
                    // The limit is 11 cells when PgCircle is 6 and 16 otherwise. For example,
                    // score 20 with step 1 gives 21 cells. That is over either limit, so a notice
                    // goes to infotxt and the question is reset to a single 1-point cell plus
                    // zero.
                    int pgCircle = StaticPara.PgCircle == 6 ? 11 : 16;
                    StaticPara.infotxt += "第" + mark[1] + "大题，第" + mark[2].Replace('d', '.') + "小题判分格数不能超过" + pgCircle + "格。分数、步进重置为1。\r\n";

                    tempTit.score = "1";
                    tempTit.step = "1";
                    tempTit.oriscore = "1";
                    tempTit.oristep = "1";
                    float[] iii = { 1, 0 };
                    tempTit.mutilscostp = new List<float[]>() { iii };
                    num = 2;
                }
            }
            else if ((s_Between(tempTit.type, 2000, 4000) &&
                     StaticPara.SelectionMode == "auto") ||
                     StaticPara.BlankMode == "2step" ||
                     StaticPara.TitInfoDict[tempTit.tit1seri].tit2scotag == 2)
            {
                // Choice and short-answer types with auto selection, the "2step" blank mode, and
                // tit2scotag 2 all keep two cells.
                num = 2;
            }


            // Type 1101 gets no score box, only the AI box added at the end.
            if (tempTit.type != 1101)
            {
                #region 判分格
                // In "front" mode the cursor goes up one paragraph and then right past the
                // question number. That is the minor number plus one character, or, for a nested
                // serial such as 2.1, the part after the dot plus two characters counted from the
                // start of oriBkmk.
                if (StaticPara.sPosition == "front")
                {
                    wdapp.Selection.MoveUp(wd.WdUnits.wdParagraph);
                    if (mark[2].IndexOf('.') > -1)
                    {
                        SelectBM(oriBkmk);
                        wdapp.Selection.MoveLeft();
                        wdapp.Selection.MoveRight(wd.WdUnits.wdCharacter, mark[2].Split('.')[1].Length + 2);
                    }
                    else
                    {
                        wdapp.Selection.MoveRight(wd.WdUnits.wdCharacter, mark[2].Length + 1);
                    }
                }
                else
                {
                    // In "back" mode the box goes at the end of the line. The cursor steps past a
                    // trailing equation first, and the page-relative horizontal position found
                    // there becomes the box's left edge.
                    wdapp.Selection.EndKey();


                    ////处理题目中的OMath
                    if (wdapp.Selection.OMaths.Count > 0)
                    {
                        wdapp.Selection.MoveRight();
                    }

                    if (mark[2].IndexOf('.') > -1)
                    {
                        SelectBM(oriBkmk);
                        wdapp.Selection.MoveLeft();
                        wdapp.Selection.MoveRight(wd.WdUnits.wdCharacter, mark[2].Split('.')[1].Length + 2);
                    }

                    left = wdapp.Selection.get_Information(wd.WdInformation.wdHorizontalPositionRelativeToPage);
                }

                // The insertion point is kept here, because the finished box is cut and pasted
                // back at this range.
                Range rng = wdapp.Selection.Range;
                float rgTop = wdapp.Selection.get_Information(wd.WdInformation.wdVerticalPositionRelativeToPage);
                object oMissing = System.Reflection.Missing.Value;

                ThisAddIn.log.WirteLog(MessageType.Pass, "插入文本框", MethodBase.GetCurrentMethod().Name);

                // The box starts at 1.4 × 0.6 cm. Its width is reset below once the cell count is
                // known.
                wd.Shape shp = wddoc.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal,
                    left, rgTop,
                    wdapp.CentimetersToPoints(1.4f),
                    wdapp.CentimetersToPoints(0.6f),
                    ref oMissing
                    );

                string shpName = "";
                try
                {
                    // The shape name uses the same major and minor parts as the bookmark, for
                    // example tb_3.2. A failure to rename is ignored, so the box keeps its default
                    // name.
                    shpName = "tb_" + mark[1] + "." + mark[2];

                    shp.Name = shpName;
                }
                catch { }


                // Making the shape inline lets it move with the text once it is pasted into the
                // question.
                shp.WrapFormat.Type = wd.WdWrapType.wdWrapInline; //设置为嵌入式图形
                shp.Select();
                shp.Fill.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                shp.TextFrame.TextRange.Select();


                ThisAddIn.log.WirteLog(MessageType.Pass, "插入书签：" + bkmk, MethodBase.GetCurrentMethod().Name);
                // Bookmarks the empty text frame now. It is bookmarked again after the cells are
                // filled in.
                InsertBkMk(bkmk, wddoc);

                shp.TextFrame.TextRange.ParagraphFormat.LineSpacingRule = wd.WdLineSpacing.wdLineSpaceExactly;
                shp.TextFrame.TextRange.ParagraphFormat.LineSpacing = 12f;
                // 字体
                ThisAddIn.log.WirteLog(MessageType.Pass, "字体", MethodBase.GetCurrentMethod().Name);
                shp.TextFrame.TextRange.Font.NameFarEast = "宋体";
                shp.TextFrame.TextRange.Font.Name = "宋体";
                shp.TextFrame.TextRange.Font.Size = 8;    //无判分格默认8号
                shp.TextFrame.TextRange.Font.Color = insertColor;

                ThisAddIn.log.WirteLog(MessageType.Pass, "插入判分格", MethodBase.GetCurrentMethod().Name);

                #region 插入判分格
                // For type 2000–3000 with auto selection, the box shows the two judgement labels
                // from StaticPara.JudAns instead of score cells. This branch leaves scoreLst
                // unchanged.
                if (s_Between(tempTit.type, 2000, 3000) && StaticPara.SelectionMode == "auto")
                {
                    shp.TextFrame.TextRange.Font.Size = 6F;
                    shp.TextFrame.TextRange.InsertAfter("[ " + StaticPara.JudAns[true] + " ]  [ " + StaticPara.JudAns[false] + " ]");
                    shp.TextFrame.TextRange.Font.Borders.OutsideLineStyle = wd.WdLineStyle.wdLineStyleNone;
                }
                else
                {
                    // Index 0 holds the full score and each later index holds the next lower cell
                    // value. The array is stored as the question's scoreLst.
                    float[] iii = new float[num];
                    string ppp = tempTit.score;
                    iii[0] = float.Parse(ppp);
                    string qtit2seri;

                    // For these cases the box shows a tick cell and a cross cell, and only full
                    // score and 0 are recorded. The cases are: a type below 2000 whose major
                    // question has tit2scotag 2 and isn't type 8001, or type 2000–4000 in man
                    // selection mode.
                    if (((tempTit.type < 2000 &&
                         StaticPara.TitInfoDict[tempTit.tit1seri].tit2scotag == 2 &&
                         StaticPara.TitInfoDict[tempTit.tit1seri].tit1type != 8001) ||   //qs
                         (s_Between(tempTit.type, 2000, 4000) && StaticPara.SelectionMode == "man")    //自由排版格式选择题 
                         ))
                    {

                        shp.Width = wdapp.CentimetersToPoints(1.96F);
                        //填空题
                        shp.TextFrame.TextRange.Font.Size = 6.5F;

                        shp.TextFrame.TextRange.InsertAfter("[ √ ]  [ × ]");
                        iii[1] = 0;
                    }
                    else
                    {
                        // Each cell takes about 0.87 cm, so 6 cells give a box about 5.2 cm wide.
                        shp.Width = wdapp.CentimetersToPoints(num * 0.8722F);
                        // A near-integer full score prints with no decimals and any other score
                        // with one, so 3 prints as "3" and 2.5 as "2.5".
                        if (Math.Abs((int)iii[0] - iii[0]) < 0.1)
                        {
                            ppp = iii[0].ToString("F0");
                        }
                        else
                        {
                            ppp = iii[0].ToString("F1");
                        }

                        shp.TextFrame.TextRange.Select();
                        // The text range is selected twice around a short delay before typing into
                        // the box.
                        Delay(5);
                        shp.TextFrame.TextRange.Select();
                        wdapp.Selection.TypeText("[" + ppp + "]");
                        // Selects back over the bracketed value just typed and fits it to 0.71 cm,
                        // so one-digit and two-digit values take the same width.
                        wdapp.Selection.MoveLeft(wd.WdUnits.wdCharacter, ppp.Length + 2, 1);
                        wdapp.Selection.Range.FitTextWidth = wdapp.CentimetersToPoints(0.71f);
                        wdapp.Selection.MoveRight(wd.WdUnits.wdCharacter, ppp.Length + 2);

                        wdapp.Selection.Font.Scaling = 100;     //取消FitTextWidth时的自动缩放值
                        for (int vtscore = 1; vtscore < num; vtscore++)
                        {
                            // Rounds the score up to a whole number of steps and subtracts vtscore
                            // steps. For example, score 5 and step 1 give 5 − vtscore, so the
                            // values are 4, 3, 2, 1. With score 2.5 and step 1 the top is 3, so
                            // after [2.5] come 2 and 1.
                            float pptfloat = ((int)((float.Parse(tempTit.score) - 0.01f) / float.Parse(tempTit.step)) + 1) * float.Parse(tempTit.step) - float.Parse(tempTit.step) * vtscore;

                            // The last cell is always written as "0", whatever the subtraction
                            // gives.
                            if (vtscore == num - 1)  //最后一组为0
                            {
                                ppp = "0";
                            }
                            else
                            {
                                // This rounding test decides between whole-number and one-decimal
                                // text. The text printed is also the value stored in the array.
                                if (Math.Abs((int)(pptfloat + 0.5) - pptfloat) < 0.01)
                                {
                                    ppp = pptfloat.ToString("F0");
                                }
                                else
                                {
                                    ppp = (pptfloat).ToString("F1");
                                }
                            }

                            wdapp.Selection.TypeText(" [" + ppp + "]");
                            wdapp.Selection.MoveLeft(wd.WdUnits.wdCharacter, ppp.Length + 2, 1);

                            wdapp.Selection.Range.FitTextWidth = wdapp.CentimetersToPoints(0.71f);
                            wdapp.Selection.MoveRight(wd.WdUnits.wdCharacter, ppp.Length + 2);

                            wdapp.Selection.Font.Scaling = 100;     //取消FitTextWidth时的自动缩放值

                            iii[vtscore] = float.Parse(ppp);
                        }
                    }

                    qtit2seri = tempTit.tit1tit2seri;
                    string temptitstr;

                    // Only the first entry in subTitLst with the same serial gets the new score
                    // list.
                    foreach (SubTitInfo i in StaticPara.subTitLst)
                    {
                        temptitstr = i.tit1tit2seri;
                        if (temptitstr == qtit2seri)
                        {
                            i.scoreLst = iii;
                            break;
                        }
                    }
                }
                shp.TextFrame.MarginLeft = 2;
                shp.TextFrame.MarginRight = 0;
                shp.TextFrame.MarginTop = 0;
                shp.TextFrame.MarginBottom = 0;
                shp.TextFrame.TextRange.ParagraphFormat.FirstLineIndent = wdapp.CentimetersToPoints(0F);
                shp.TextFrame.TextRange.ParagraphFormat.CharacterUnitFirstLineIndent = 0;
                shp.TextFrame.TextRange.ParagraphFormat.FirstLineIndent = wdapp.CentimetersToPoints(0F);

                // A box in a paragraph whose baseline is centred is anchored in the middle. Any
                // other box is anchored at the bottom with a small space after.
                if (rng.ParagraphFormat.BaseLineAlignment == wd.WdBaselineAlignment.wdBaselineAlignCenter)
                {
                    shp.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
                }
                else
                {
                    shp.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorBottom;
                    shp.TextFrame.TextRange.ParagraphFormat.LineUnitAfter = 0.1F;
                }

                shp.Line.DashStyle = Microsoft.Office.Core.MsoLineDashStyle.msoLineSolid;
                shp.Line.Weight = 0.25F;
                // The box outline is hidden. The character borders set next draw a gray frame
                // around the text.
                shp.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                shp.Select();
                shp.TextFrame.TextRange.Font.Borders.OutsideLineStyle = wd.WdLineStyle.wdLineStyleSingle;
                shp.TextFrame.TextRange.Font.Borders.OutsideColorIndex = wd.WdColorIndex.wdGray50;

                try
                {
                    System.Windows.Forms.Application.DoEvents();
                    // The clipboard is cleared before the Cut below. A failure here is only
                    // logged.
                    Clipboard.Clear();

                }
                catch (Exception e)
                {
                    ThisAddIn.log.WirteLog(MessageType.Error, "粘贴板无法清除：\r\n" + e.ToString(), MethodBase.GetCurrentMethod().Name);
                }
                shp.TextFrame.TextRange.Select();

                ThisAddIn.log.WirteLog(MessageType.Pass, "插入书签：" + bkmk, MethodBase.GetCurrentMethod().Name);
                // The bookmark is added again now that the text range holds the finished cells.
                InsertBkMk(bkmk, wddoc);

                shp.Select();
                // Cut and paste move the floating box to the saved insertion range as inline
                // content.
                wdapp.Selection.Cut();

                StaticPara.DelayForClipboard();
                rng.Select();

                // In "back" mode the cursor steps past an equation at the insertion point before
                // pasting, as it did when the position was measured.
                if (StaticPara.sPosition == "back" && wdapp.Selection.OMaths.Count > 0)
                {
                    wdapp.Selection.MoveRight();
                }

                try
                {
                    wdapp.Selection.Paste();
                }

                catch (Exception e)
                {
                    ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodBase.GetCurrentMethod().Name);
                    // If the paste fails, the character after the cursor is typed again and the
                    // paste is retried. The cursor then returns to the saved range and one
                    // character is removed with backspace.
                    wdapp.Selection.MoveLeft();
                    wdapp.Selection.MoveRight(Extend: 1);
                    string cap = wdapp.Selection.Text;
                    wdapp.Selection.MoveLeft();
                    wdapp.Selection.TypeText(cap);
                    wdapp.Selection.Paste();

                    rng.Select();
                    wdapp.Selection.TypeBackspace();
                }


                #endregion

                #region 简答题给分点多选

                try
                {
                    // For type 3000–4000 the option count is worked out by ScanDoc first, then
                    // Insert4Sel marks the options. Any exception in this step is ignored.
                    if (s_Between(tempTit.type, 3000, 4000))
                    {//此处为题目在上方的情形
                        ScanDoc sd = new ScanDoc();
                        sd.GetSingleSelCount(tempTit);
                        Insert4Sel(bkmk, new float[0]);
                    }
                }
                catch (Exception)
                {

                }
                #endregion

                try
                {//插入判分格内容控件
                    // The locked group is placed on the bookmarked box when its text matches the
                    // shape's text, and otherwise on the shape's text range directly.
                    if (wddoc.Bookmarks.Exists(bkmk))
                    {
                        SelectBM(bkmk);
                        wdapp.Selection.WholeStory();

                        if (wdapp.Selection.Text != shp.TextFrame.TextRange.Text)
                        {
                            shp.TextFrame.TextRange.Select();
                        }
                    }
                    else
                    {
                        shp.TextFrame.TextRange.Select();
                    }

                    // A locked group content control keeps the cells in place when the document is
                    // edited later. If this fails it is only logged.
                    wdapp.Selection.Range.ContentControls.Add(wd.WdContentControlType.wdContentControlGroup, ref missing).LockContentControl = true;
                }
                catch (Exception e)
                {
                    ThisAddIn.log.WirteLog(MessageType.Error, "填空题判分格未锁定成功：\r\n" + e.ToString(), MethodBase.GetCurrentMethod().Name);
                }
                try
                {
                    System.Windows.Forms.Application.DoEvents();
                    Clipboard.Clear();
                }
                catch (Exception e)
                {
                    ThisAddIn.log.WirteLog(MessageType.Error, "粘贴板无法清除：\r\n" + e.ToString(), MethodBase.GetCurrentMethod().Name);
                }

            }
            #endregion


            // Type 1101 gets an AI box in mode 0 in place of score cells. Type 4101 gets a new
            // paragraph after oriBkmk, bookmarked AI_TIT3, and an AI box in mode 2 there.
            if (tempTit.type == 1101)
            {
                InsertAIbox(mark[1] + "." + mark[2], 0, tempTit, wddoc);
            }
            else if (tempTit.type == 4101)
            {
                SelectBM(oriBkmk);
                wdapp.Selection.EndKey();
                wdapp.Selection.TypeParagraph();
                wddoc.Bookmarks.Add("AI_TIT3", wdapp.Selection.Range);
                InsertAIbox(mark[1] + "." + mark[2], 2, tempTit, wddoc);
            }
        }

        /// <summary>
        /// Returns false if a replacement fails or an exception is thrown. Every error path reports
        /// through RestoreEnv.
        /// </summary>
        public bool Insert4Sel(string bkmk)
        {
            // For example, j_3_2.1 becomes j_3_2d1, then tt[2] goes back to 2.1 and the lookup key
            // is 3.2.
            bkmk = bkmk.Replace(".", "d").Replace(",", "n");    //扫描引擎暂不支持第.小题的角标
            string[] tt = bkmk.Split('_');
            bool succ;
            // The marker form depends on font size: "[ A ]" at size setting 0 and "[A]" otherwise.
            // A 'A' placeholder is swapped for each option letter.
            string sAns = StaticPara.SelFontSize == 0 ? "[ A ]" : "[A]";
            try
            {
                tt[2] = tt[2].Replace('d', '.');
                SubTitInfo temptit = StaticPara.SubTitInfoDict[tt[1] + "." + tt[2]];

                if (temptit.selcount > 0)
                {
                    // The working range starts as the question's scope in TitScopeRng. After each
                    // option it is moved forward, so each search starts after the previous marker.
                    Range rng = wddoc.Range();

                    rng.Start = StaticPara.TitScopeRng[tt[1] + "." + tt[2]].Start;
                    rng.End = StaticPara.TitScopeRng[tt[1] + "." + tt[2]].End;

                    if (StaticPara.SelectionMode == "auto")
                    {
                        InsertBkMk(bkmk, wddoc);
                    }
                    // Options are handled in the order of BaseModule.SelAns, up to selcount of
                    // them. A question with selcount 0 gets no markers and no tab changes.
                    for (int i = 0; i < temptit.selcount; i++)
                    {
                        rng.Select();
                        wdapp.Selection.Find.ClearFormatting();
                        wdapp.Selection.Find.Font.Underline = wd.WdUnderline.wdUnderlineNone;
                        string selStr = temptit.selStyle.Replace('A', BaseModule.SelAns[i]);

                        wd.Find find = wdapp.Selection.Find;
                        object findText = temptit.selStyle.Replace('A', BaseModule.SelAns[i]);
                        object wildcards = true;
                        // First it searches for the option in the question's own selStyle with
                        // wildcards on. If that fails, it searches for the bare letter followed by
                        // a space, and that text becomes the one replaced.
                        if (!find.Execute(ref findText, ref missing, ref missing, ref wildcards, ref missing,
                            ref missing, ref missing, ref missing, ref missing, ref missing,
                            ref missing, ref missing, ref missing, ref missing, ref missing))
                        {
                            object findText1 = BaseModule.SelAns[i].ToString() + " ";
                            wdapp.Selection.Find.Execute(ref findText1, ref missing, ref missing, ref missing, ref missing,
                                ref missing, ref missing, ref missing, ref missing, ref missing,
                                ref missing, ref missing, ref missing, ref missing, ref missing);
                            selStr = BaseModule.SelAns[i].ToString() + " ";
                        }

                        string tempInfo = wdapp.Selection.Text;
                        int tempi = wdapp.Selection.Start;
                        rng.Select();
                        try
                        {
                            wdapp.Selection.Find.ClearFormatting();
                            wdapp.Selection.Find.Font.Underline = wd.WdUnderline.wdUnderlineNone;
                            wdapp.Selection.Find.Replacement.ClearFormatting();
                            wdapp.Selection.Find.Replacement.ParagraphFormat.Alignment = wd.WdParagraphAlignment.wdAlignParagraphLeft;
                            // Removes the run of spaces before the found option text, one match
                            // only. If nothing matches, the selection start goes back to where the
                            // option was found.
                            wdapp.Selection.Find.Text = " {1,}" + tempInfo;
                            wdapp.Selection.Find.Replacement.Text = tempInfo;

                            wd.Find find3 = wdapp.Selection.Find;
                            wildcards = true;
                            if (!find3.Execute(ref missing, ref missing, ref missing, ref wildcards, ref missing,
                                 ref missing, ref missing, ref missing, ref missing, ref missing,
                                 ref replace, ref missing, ref missing, ref missing, ref missing))
                            {
                                wdapp.Selection.Start = tempi;
                            }
                        }
                        catch (Exception) { }

                        // The option text is replaced with a tab, the formatted marker and a
                        // space. The first failure stops the loop and returns false.
                        succ = actRep(selStr, sAns.Replace('A', BaseModule.SelAns[i]), "", tt[1] + "." + tt[2]);
                        if (!succ)
                        {
                            return false;
                        }
                        rng.Start = wdapp.Selection.End;
                        // The range now runs from the end of the replacement to one character past
                        // the scope end. The loop stops when that range is empty.
                        rng.End = StaticPara.TitScopeRng[tt[1] + "." + tt[2]].End + 1;

                        if (rng.Start >= rng.End)
                        {
                            break;
                        }

                    }

                    // The whole scope is selected so the tab stops below apply to all of its
                    // paragraphs.
                    StaticPara.TitScopeRng[tt[1] + "." + tt[2]].Select();
                    string[] linStr = wdapp.Selection.Text.Split('\n');
                    bool need2Correct = true;

                    if (linStr[0].Trim().StartsWith(sAns))
                    {
                        need2Correct = false;
                    }

                    foreach (string st in linStr)
                    {
                        if (st.Contains(sAns))
                        {
                            if (st.Trim().StartsWith(sAns))
                            {
                                need2Correct = false;
                            }
                        }
                    }
                    TabStops tabs = null;
                    tabs = wdapp.Selection.ParagraphFormat.TabStops;
                    tabs.ClearAll();
                    wdapp.Selection.ParagraphFormat.TabStops.ClearAll();
                    // Four tab columns split the paper width less 2 cm, which is passed in as
                    // centimetres. For example, PaperWidth 18 gives step 4 and stops at 0.8, 4.8,
                    // 8.8 and 12.8 cm.
                    float step = (StaticPara.PaperWidth - 2) / 4;
                    wdapp.Selection.ParagraphFormat.TabStops.Add(wdapp.CentimetersToPoints(0.8f), wd.WdTabAlignment.wdAlignTabLeft, wd.WdTabLeader.wdTabLeaderSpaces);
                    wdapp.Selection.ParagraphFormat.TabStops.Add(wdapp.CentimetersToPoints(0.8f + step), wd.WdTabAlignment.wdAlignTabLeft, wd.WdTabLeader.wdTabLeaderSpaces);
                    wdapp.Selection.ParagraphFormat.TabStops.Add(wdapp.CentimetersToPoints(0.8f + 2 * step), wd.WdTabAlignment.wdAlignTabLeft, wd.WdTabLeader.wdTabLeaderSpaces);
                    wdapp.Selection.ParagraphFormat.TabStops.Add(wdapp.CentimetersToPoints(0.8f + 3 * step), wd.WdTabAlignment.wdAlignTabLeft, wd.WdTabLeader.wdTabLeaderSpaces);
                }

                return true;

            }
            catch (Exception ex)
            {
                // The error is reported twice. First with the exception text, then with a short
                // message, which is added after the current warning text when the message panel
                // isn't in the Pass state.
                RestoreEnv(tt[1] + "." + tt[2] + "选项格式处理出错：" + ex.ToString(), 1);
                string textt = tt[1] + "." + tt[2] + "选项格式处理出错";
                if (!(RibbonX.uc_Main.uc_MsgTit.msg == MessageType.Pass))
                {
                    textt = RibbonX.uc_Main.uc_MsgTit.warni.Text + "\r\n" + textt;
                }
                RestoreEnv(textt, 1);
                return false;
            }
        }

        /// <summary>
        /// Works on the current selection, which Insert4Sel has set to the question's range. Only
        /// the first match of oldstr is replaced.
        /// </summary>
        private bool actRep(string oldstr, string newstr, string rtans, string tit1tit2)
        {
            try
            {
                wdapp.Selection.Find.ClearFormatting();
                wdapp.Selection.Find.Font.Underline = wd.WdUnderline.wdUnderlineNone;
                wdapp.Selection.Find.Replacement.ClearFormatting();
                // The marker uses the same size switch as the marker form chosen in Insert4Sel: 6
                // points for setting 0 and 10 points otherwise.
                wdapp.Selection.Find.Replacement.Font.Size = StaticPara.SelFontSize == 0 ? 6 : 10;
                wdapp.Selection.Find.Replacement.Font.Italic = 0;
                wdapp.Selection.Find.Replacement.Font.NameFarEast = "宋体";
                wdapp.Selection.Find.Replacement.Font.Name = "宋体";
                wdapp.Selection.Find.Replacement.Font.Color = insertColor;
                wdapp.Selection.Find.Replacement.ParagraphFormat.Alignment = wd.WdParagraphAlignment.wdAlignParagraphLeft;
                // Two-character search text, such as the letter-plus-space form, also gets
                // highlighting on the replacement.
                if (oldstr.Length == 2)
                {
                    wdapp.Selection.Find.Replacement.Highlight = -1;
                }

                wdapp.Selection.Find.Text = oldstr;
                wdapp.Selection.Find.Replacement.Text = "\t" + newstr + " ";

                wd.Find find = wdapp.Selection.Find;
                object findText = oldstr;
                object missing = System.Reflection.Missing.Value;
                // This value is the fourth Execute argument, which is MatchWildcards, so oldstr is
                // matched as a wildcard pattern.
                object forward = true;
                if (find.Execute(ref findText, ref missing, ref missing, ref forward, ref missing,
                     ref missing, ref missing, ref missing, ref missing, ref missing,
                     ref replace, ref missing, ref missing, ref missing, ref missing))
                {
                    ////处理题目中的OMath
                    if (wdapp.Selection.InlineShapes.Count == 0 && wdapp.Selection.GetType().ToString() != "System.__ComObject")
                    {
                        wdapp.Selection.ParagraphFormat.LineSpacingRule = wd.WdLineSpacing.wdLineSpaceExactly;
                        wdapp.Selection.ParagraphFormat.LineSpacing = 12f;
                    }

                    wdapp.Selection.Font.Position = 0;  //TAB为上载字，取消
                    wdapp.Selection.Font.Superscript = 0;  //TAB为上载字，取消
                }
                else
                {
                    // The message gives the major and minor numbers taken from tit1tit2 and the
                    // option that could not be replaced. Any current warning text is placed before
                    // it.
                    string textt = "第" + tit1tit2.Split('.')[0] + "大题" + tit1tit2.Split('.')[1] + "小题处理选项" + oldstr + "未成功";
                    if (!(RibbonX.uc_Main.uc_MsgTit.msg == MessageType.Pass))
                    {
                        textt = RibbonX.uc_Main.uc_MsgTit.warni.Text + "\r\n" + textt;
                    }
                    RestoreEnv(textt, 1);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                RestoreEnv("第" + tit1tit2.Split('.')[0] + "大题" + tit1tit2.Split('.')[1] + "小题处理选项" + oldstr + "出错：" + ex.ToString(), 1);
                string textt = "第" + tit1tit2.Split('.')[0] + "大题" + tit1tit2.Split('.')[1] + "小题处理选项" + oldstr + "出错";
                if (!(RibbonX.uc_Main.uc_MsgTit.msg == MessageType.Pass))
                {
                    textt = RibbonX.uc_Main.uc_MsgTit.warni.Text + "\r\n" + textt;
                }
                RestoreEnv(textt, 1);

                return false;
            }
        }//选择题

        /// <summary>
        /// Does the same replacement as actRep, but with no left alignment and no superscript
        /// reset. A failure reports only its own message, without the current warning text.
        /// </summary>
        private bool actRep2(string oldstr, string newstr, string rtans, string tit1tit2)
        {
            try
            {
                wdapp.Selection.Find.ClearFormatting();
                wdapp.Selection.Find.Font.Underline = wd.WdUnderline.wdUnderlineNone;
                wdapp.Selection.Find.Replacement.ClearFormatting();
                wdapp.Selection.Find.Replacement.Font.Size = StaticPara.SelFontSize == 0 ? 6 : 10;
                wdapp.Selection.Find.Replacement.Font.Italic = 0;
                wdapp.Selection.Find.Replacement.Font.NameFarEast = "宋体";
                wdapp.Selection.Find.Replacement.Font.Name = "宋体";
                wdapp.Selection.Find.Replacement.Font.Color = insertColor;

                if (oldstr.Length == 2)
                {
                    wdapp.Selection.Find.Replacement.Highlight = -1;
                }

                wdapp.Selection.Find.Text = oldstr;
                wdapp.Selection.Find.Replacement.Text = "\t" + newstr + " ";


                wd.Find find = wdapp.Selection.Find;
                object findText = oldstr;
                object missing = System.Reflection.Missing.Value;
                object forward = true;
                if (find.Execute(ref findText, ref missing, ref missing, ref forward, ref missing,
                     ref missing, ref missing, ref missing, ref missing, ref missing,
                     ref replace, ref missing, ref missing, ref missing, ref missing))
                {
                    ////处理题目中的OMath
                    if (wdapp.Selection.InlineShapes.Count == 0 && wdapp.Selection.GetType().ToString() != "System.__ComObject")
                    {
                        wdapp.Selection.ParagraphFormat.LineSpacingRule = wd.WdLineSpacing.wdLineSpaceExactly;
                        wdapp.Selection.ParagraphFormat.LineSpacing = 12f;
                    }

                    wdapp.Selection.Font.Position = 0;  //TAB为上载字，取消
                }
                else
                {
                    RestoreEnv("第" + tit1tit2.Split('.')[0] + "大题" + tit1tit2.Split('.')[1] + "小题处理选项" + oldstr + "未成功", 1);

                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                RestoreEnv("第" + tit1tit2.Split('.')[0] + "大题" + tit1tit2.Split('.')[1] + "小题处理选项" + oldstr + "出错：" + ex.ToString(), 1);

                return false;
            }
        }

        /// <summary>
        /// Online marking style returns at once and leaves the pending list as it is. Any other
        /// early exit returns false with the list uncleared.
        /// </summary>
        public bool ReFormat(bool in_all)
        {

            if (StaticPara.MarkingStyle == "Online")
            {
                return true;
            }

            wdapp.ScreenUpdating = false;

            try
            {
                ScanDoc sd = new ScanDoc();

                for (int i = 0; i < StaticPara.ToBeRevised.Count; i++)
                {
                    string tit = StaticPara.ToBeRevised[i];

                    ThisAddIn.log.WirteLog(MessageType.Pass, "修改小题" + tit, MethodBase.GetCurrentMethod().Name);

                    RemoveFormatted(tit, true);
                    // A serial starting with "0." is rebuilt directly, with no type checks.
                    if (!tit.StartsWith("0."))
                    {//0.xx格式说明为替换大题中的图片选项
                        SubTitInfo temptit = StaticPara.SubTitInfoDict[tit];

                        if (s_Between(temptit.type, 2000, 4000))
                        {
                            // Choice and short-answer types with no score tag in man selection
                            // mode only have their option tabs rebuilt by ScanDoc. If that fails,
                            // the whole run stops with false.
                            if (!StaticPara.IsExistScoTag && StaticPara.SelectionMode == "man")
                            {

                                if (!sd.GetSelTab(tit, StaticPara.TitScopeRng[tit]))
                                {
                                    return false;
                                }

                                continue;
                            }
                        }

                        if (s_Between(temptit.type, 1000, 2000))
                        {
                            // For type 1000–2000 with no score tag on the question or on its major
                            // question, the blanks are only counted and no cells are inserted.
                            if (StaticPara.TitInfoDict[temptit.tit1seri].tit2scotag == 0 || temptit.subscotag == 0)
                            {
                                int num = sd.JudgeBlankNum(tit, StaticPara.TitScopeRng[tit], "tit2", false, false);

                                ThisAddIn.log.WirteLog(MessageType.Pass, "空格数" + num, MethodBase.GetCurrentMethod().Name);

                                // With no underlined blank, the question's type goes back to
                                // oritype and the run stops, so later pending items are not
                                // processed.
                                if (num == 0)
                                {
                                    temptit.type = temptit.oritype;
                                    MessageBox.Show(tit + "小题无带下划线空格，不可修改为填空题");
                                    return false;
                                }

                                continue;
                            }
                        }

                        InsertCellsAction(tit);
                    }
                    else
                    {
                        InsertCellsAction(tit);
                    }

                }

                StaticPara.ToBeRevised.Clear();
                RibbonX.uc_Main.btn_nxt.Text = "导出试卷";
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 锁定判分格
        /// </summary>
        /// <param name="titnum"></param>
        /// <returns></returns>
        public bool ReformatLockSco(string titnum)
        {
            try
            {
                // An unknown serial throws inside the try, so the method logs the error and
                // returns false.
                SubTitInfo temptit = StaticPara.SubTitInfoDict[titnum];

                // Questions whose type was changed from oritype, and Online marking style, are
                // left alone and count as success.
                if (temptit.type != temptit.oritype || StaticPara.MarkingStyle == "Online")
                {
                    return true;
                }

                // Rebuilds the bookmark name used for the cells, for example j_3_2d1 for major 3
                // and minor 2.1.
                string markstr = "j_" + temptit.tit1seri + "_" + temptit.tit2seri.Replace(".", "d");

                // Locking applies to three groups: types 1000–3000, type 3000–4000 in man mode,
                // and type 4000–6000 at CalcLevel 2 with a serial of more than two parts. It only
                // happens when the major question has a score tag or is type 8001.
                if (s_Between(temptit.type, 1000, 3000) || (s_Between(temptit.type, 3000, 4000) && StaticPara.SelectionMode == "man") ||
                    (s_Between(temptit.type, 4000, 6000) && StaticPara.CalcLevel == 2 && temptit.tit1tit2seri.Split('.').Count() > 2))
                {
                    if (StaticPara.TitInfoDict[temptit.tit1seri].tit2scotag != 0 || StaticPara.TitInfoDict[temptit.tit1seri].tit1type == 8001)   //qs
                    {
                        SelectBM(markstr);
                        // When the bookmark holds inline shapes, the selection is widened to its
                        // whole story before the locked group is added. Otherwise the selected
                        // shape's text frame is locked, and a failure there is ignored.
                        if (wdapp.Selection.InlineShapes.Count > 0)
                        {
                            wdapp.Selection.WholeStory();
                            wdapp.Selection.Range.ContentControls.Add(wd.WdContentControlType.wdContentControlGroup, ref missing).LockContentControl = true;

                        }
                        else
                        {
                            try
                            {
                                wdapp.Selection.ShapeRange.TextFrame.TextRange.Select();
                                wdapp.Selection.Range.ContentControls.Add(wd.WdContentControlType.wdContentControlGroup, ref missing).LockContentControl = true;
                            }
                            catch { }
                        }
                    }
                }
                else if (s_Between(temptit.type, 3000, 4000) && StaticPara.SelectionMode == "auto")
                {
                    //简答题自动识别给分点
                }
                else if (s_Between(temptit.type, 4000, 6000))
                {
                    // Type 4000–6000 questions outside the locking case above are passed to
                    // RefreshTitInfo.LookCardSco.
                    reftit.LookCardSco(temptit);
                }

                ThisAddIn.log.WirteLog(MessageType.Pass, temptit.tit1tit2seri + "//" + markstr + "锁定\r\n", MethodBase.GetCurrentMethod().Name);

                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }
    }
}
