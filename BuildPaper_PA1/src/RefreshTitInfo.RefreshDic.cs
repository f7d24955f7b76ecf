/*
 * Keeps the in-memory question tables and the Word document in step when a top-level question is
 * added, edited or deleted. RefreshDic changes either the StaticMedian dictionaries or the
 * StaticPara list and dictionary; on the StaticPara path it also renumbers, sorts with
 * ReFormSubTitDicSort, rebuilds SubTitInfoDict and rebinds the grid. ReFormatWord then reads those
 * StaticPara tables to remove and regenerate the affected questions in the document, re-marking
 * the insertion point with an "end" bookmark and lifting read-only protection while it works. For
 * a deletion RefreshDic has to run first, because ReFormatWord looks questions up by their new
 * numbers and by the new count. SelTit1BookMark places the tit1_N_ bookmark on a question,
 * ReScoresStyle restyles a question's sub-entries, and DeltitGrade calls LockTit1Name for each
 * question.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using System.Reflection;
namespace BuildPaper_PA1
{
    public partial class RefreshTitInfo:BaseModule
    {
        /*刷新信息字典
        * is_use 用于刷新今天保存的UseInfoDict
        * ctl 判断是修改1  添加0还是删除2
        */
        public void RefreshDic(TitInfo in_titInfo, List<SubTitInfo> in_listSub, int ctl, bool is_use = false)
        {
            // Any exception from either branch, including one from ReFormSubTitDicSort or
            // ToDictionary, is logged by the catch below and not rethrown to the caller.
            try { 
            // is_use selects the StaticMedian tables; otherwise the StaticPara list and dictionary
            // are changed, and only that path re-sorts and refreshes the grid.
            if (is_use == true)
            {
                // ctl 2 deletes question in_titInfo.tit1seri and shifts every later question down
                // by one; any other ctl value takes the replace-or-add path below.
                if (ctl == 2)
                {
                    // 删除当前界面的一个大题
                    int nn = in_titInfo.tit1seri;
                    // Each later question is decremented and stored under its new key, overwriting
                    // the previous holder. With keys 1..4 and nn = 2, entry 3 moves to key 2 and
                    // entry 4 to key 3, while key 4 still points at the object now numbered 3.
                    // Setting an existing key keeps its enumeration position, so re-running
                    // ElementAt on each pass visits every entry once.
                    for (int i = 0; i < StaticMedian.TitInfoDict.Count; i++ )
                    {
                        KeyValuePair<int, TitInfo> kv = StaticMedian.TitInfoDict.ElementAt(i);
                        if (kv.Value.tit1seri > nn)
                        {
                            kv.Value.tit1seri = kv.Value.tit1seri - 1;
                            StaticMedian.TitInfoDict[kv.Value.tit1seri] = kv.Value;
                        }
                    }
                    // Removing the last enumerated key drops that leftover top entry; this is the
                    // highest number only when the keys were added in ascending order.
                    StaticMedian.TitInfoDict.Remove(StaticMedian.TitInfoDict.Last().Key);

                    // Values.ToList() is rebuilt for every test and read, so after a removal the
                    // next entry moves into index i, and the i-- makes the loop check that index
                    // again.
                    for (int i = 0; i < StaticMedian.SubTitInfoDict.Values.ToList().Count; i++)
                    {
                        SubTitInfo sti = StaticMedian.SubTitInfoDict.Values.ToList()[i];
                        if (sti.tit1seri == nn)
                        {
                            StaticMedian.SubTitInfoDict.Remove(sti.tit1tit2seri);
                            i--;
                        }
                        else if (sti.tit1seri > nn)
                        {
                            // For entries whose tit1tit2seri starts with "0.", a tit1name that
                            // begins with titChineseSeq of the old number gets that prefix swapped
                            // for titChineseSeq of the new number. For example, tit1seri 3 turns
                            // the prefix for 3 into the prefix for 2, and the rest of the name is
                            // kept. Names without the prefix are left unchanged.
                            if (sti.tit1tit2seri.StartsWith("0."))
                            {
                                string oldTitName = titChineseSeq(sti.tit1seri);
                                if (sti.tit1name.StartsWith(oldTitName))
                                {
                                    sti.tit1name = titChineseSeq(sti.tit1seri - 1) + sti.tit1name.Substring(oldTitName.Length);
                                }
                            }
                            // Renumbers the entry with the decremented first-level number and its
                            // unchanged tit2seri.
                            InitSubTitInfo(sti, sti.tit1seri - 1, sti.tit2seri);
                        }                    
                    }
                }
                else
                {
                    // Editing an existing number replaces its TitInfo and first removes all of its
                    // sub-entries, so in_listSub becomes the complete new set. A number not yet
                    // present is simply added.
                    if (StaticMedian.TitInfoDict.ContainsKey(in_titInfo.tit1seri))
                    {
                        StaticMedian.TitInfoDict[in_titInfo.tit1seri] = in_titInfo;
                        //清空StaticPara.subTitLst 对应的in_titInfo的listSub，换成当前的listSub
                        for (int i = 0; i < StaticMedian.SubTitInfoDict.Values.ToList().Count; i++)
                        {
                            SubTitInfo eachSub = StaticMedian.SubTitInfoDict.Values.ToList()[i];
                            if (eachSub.tit1seri == in_titInfo.tit1seri)
                            {
                                StaticMedian.SubTitInfoDict.Remove(eachSub.tit1tit2seri);
                                i--;
                            }
                        }
                    }
                    else
                    {
                        StaticMedian.TitInfoDict.Add(in_titInfo.tit1seri, in_titInfo);
                    }
                    // Upsert by tit1tit2seri: if in_listSub repeats a key, the later item wins.
                    foreach (SubTitInfo sti in in_listSub)
                    {
                        if (StaticMedian.SubTitInfoDict.ContainsKey(sti.tit1tit2seri)) StaticMedian.SubTitInfoDict[sti.tit1tit2seri] = sti;
                        else StaticMedian.SubTitInfoDict.Add(sti.tit1tit2seri,sti);
                    }
                }
                
            }
            else {
                // Same renumbering as in the StaticMedian branch, but sub-entries live in the
                // subTitLst list, and SaveOldCalc is involved.
                if (ctl == 2)
                {
                    // 删除当前界面的一个大题
                    int nn = in_titInfo.tit1seri;
                    for (int i = 0; i < StaticPara.TitInfoDict.Count; i++)
                    {
                        KeyValuePair<int, TitInfo> kv = StaticPara.TitInfoDict.ElementAt(i);
                        if (kv.Value.tit1seri > nn)
                        {
                            kv.Value.tit1seri = kv.Value.tit1seri - 1;
                            StaticPara.TitInfoDict[kv.Value.tit1seri] = kv.Value;
                        }
                    }
                    StaticPara.TitInfoDict.Remove(StaticPara.TitInfoDict.Last().Key);                    

                    // subTitLst.Remove shifts later items left, so i-- makes the next pass revisit
                    // the same index.
                    for (int i = 0; i < StaticPara.subTitLst.Count; i++)
                    {
                        SubTitInfo sti = StaticPara.subTitLst[i];
                        if (sti.tit1seri == nn)
                        {
                            StaticPara.subTitLst.Remove(sti);
                            i--;
                        }
                        else if (sti.tit1seri > nn)
                        {
                            if (sti.tit1tit2seri.StartsWith("0."))
                            {
                                string oldTitName = titChineseSeq(sti.tit1seri);
                                if (sti.tit1name.StartsWith(oldTitName))
                                {
                                    sti.tit1name = titChineseSeq(sti.tit1seri - 1) + sti.tit1name.Substring(oldTitName.Length);
                                }
                            }
                            InitSubTitInfo(sti, sti.tit1seri - 1, sti.tit2seri);
                        }
                        // Because of the i-- revisit, every entry is reached exactly once, so
                        // SaveOldCalc(sti, 1) runs for each entry in the 4000–6000 type range.
                        // This includes an entry just removed (sti still refers to it), renumbered
                        // ones, and entries with lower numbers.
                        if (s_Between(sti.type, 4000, 6000))
                        {
                            SaveOldCalc(sti, 1);
                        }
                    }
                }
                else
                {
                    if (StaticPara.TitInfoDict.ContainsKey(in_titInfo.tit1seri))
                    {
                        StaticPara.TitInfoDict[in_titInfo.tit1seri] = in_titInfo;
                        //清空StaticPara.subTitLst 对应的in_titInfo的listSub，换成当前的listSub
                        for (int i = 0; i < StaticPara.subTitLst.Count; i++)
                        {
                            // Old sub-entries of the edited question are removed before in_listSub
                            // is appended, and removed ones in the 4000–6000 type range are also
                            // passed to SaveOldCalc with 0.
                            if (StaticPara.subTitLst[i].tit1seri == in_titInfo.tit1seri)
                            {
                                var sti = StaticPara.subTitLst[i];
                                StaticPara.subTitLst.Remove(sti);
                                if (s_Between(sti.type, 4000, 6000))
                                {
                                    SaveOldCalc(sti, 0);
                                }
                                i--;
                            }
                        }
                    }
                    else 
                    {
                        StaticPara.TitInfoDict.Add(in_titInfo.tit1seri, in_titInfo);
                    }
                    // Items are appended without a duplicate check. Their position is fixed by the
                    // sort below, and a repeated tit1tit2seri makes ToDictionary throw, which the
                    // outer catch logs.
                    foreach (SubTitInfo sti in in_listSub)
                    {
                        StaticPara.subTitLst.Add(sti);//重新将解冻的加入subinfo中
                    }	
                }
                // The sort runs before the dictionary rebuild and the grid binding, so both see
                // the list in question order.
                ReFormSubTitDicSort();
                // SubTitInfoDict is rebuilt wholesale from the sorted list, keyed by tit1tit2seri,
                // instead of being edited entry by entry.
                StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);
                RibbonX.uc_Main.ucDataGrid.dGridView.ClearSelection();
                // Setting DataSource to null drops the old binding before BindData rebinds the
                // grid and UpdateFormat reapplies its formatting.
                RibbonX.uc_Main.ucDataGrid.dGridView.DataSource = null;
                RibbonX.uc_Main.ucDataGrid.BindData();
                RibbonX.uc_Main.ucDataGrid.UpdateFormat();
                StaticPara.UpdateProBar();
            }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "数据更新出错："+ex.ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            
        }

        
        /* 根据SubInfo队列，为其排序*/
        public  void ReFormSubTitDicSort()
        {
            ///<summary>
            /// 根据subtitLst字典排序
            /// </summary>
            for (int i = StaticPara.subTitLst.Count() - 1; i >= 0; i--)
                for (int j = 0; j < i; j++)
                {
                    SubTitInfo tmp = new SubTitInfo();
                    // In-place bubble sort of subTitLst, where each outer pass carries the largest
                    // remaining entry up to index i. A pair stays put when the first entry has the
                    // lower tit1seri, goes to the second-level checks when the tit1seri values are
                    // equal, and falls through to the swap when the first is higher.
                    int ssa = StaticPara.subTitLst[j].tit1seri, ssb = StaticPara.subTitLst[j + 1].tit1seri;
                    if (ssa < ssb)
                        continue;
                    // Second-level numbers become integer arrays by splitting tit2seri on '.', so
                    // "2.10" gives [2, 10]. Entries whose tit1tit2seri starts with "0." become
                    // [0], which places them ahead of positive numbers within their question. A
                    // non-numeric segment makes int.Parse throw out of this method.
                    int[] dd = StaticPara.subTitLst[j].tit1tit2seri.StartsWith("0.") ? new int[1] { 0 } : StaticPara.subTitLst[j].tit2seri.Split(new char[] { '.' }).Select(x => int.Parse(x)).ToArray();
                    int[] gg = StaticPara.subTitLst[j + 1].tit1tit2seri.StartsWith("0.") ? new int[1] { 0 } : StaticPara.subTitLst[j + 1].tit2seri.Split(new char[] { '.' }).Select(x => int.Parse(x)).ToArray();

                    //语文作文判断
                    if (StaticPara.subTitLst[j].type == 7001 && ssa == ssb)
                    {
                        // Type 7001, judged by the first entry of the pair, compares tit2seri as a
                        // single float instead: "1.5" before "2" keeps the pair, while an equal or
                        // greater value falls through to the swap, because the integer check below
                        // is skipped for this type.
                        float aa = StaticPara.subTitLst[j].tit1tit2seri.StartsWith("0.") ? 0f : float.Parse(StaticPara.subTitLst[j].tit2seri);
                        float bb = StaticPara.subTitLst[j + 1].tit1tit2seri.StartsWith("0.") ? 0f : float.Parse(StaticPara.subTitLst[j + 1].tit2seri);
                        if (aa < bb) continue;
                    }

                    if (StaticPara.subTitLst[j].type != 7001 && ssa == ssb)
                    {
                        // Segments are compared in order, stopping at the first one where the
                        // first array is smaller or the second array runs out; any earlier segment
                        // where the first is larger clears kk. For example, [1,2] vs [1,10] stops
                        // at 2 < 10 and keeps the pair, [2,1] vs [1,5] clears kk at 2 > 1 and
                        // swaps, and identical arrays or [1,2] vs [1] are kept.
                        bool kk = true;
                        for (int k = 0; k < dd.Count(); k++)
                        {
                            if (gg.Count() < k + 1 || dd[k] < gg[k]) break;
                            if (dd[k] > gg[k])
                            {
                                kk = false;
                            }
                        }
                        if (kk) continue; //继续二级排序
                    }
                    // Reached when tit1seri is higher, or with equal tit1seri when the
                    // second-level check did not keep the pair.
                    tmp = StaticPara.subTitLst[j];
                    StaticPara.subTitLst[j] = StaticPara.subTitLst[j + 1];
                    StaticPara.subTitLst[j + 1] = tmp; 
                }
        }

        /// <summary>
        /// 重设分数突出显示项目
        /// </summary>
        /// <param name="tit1num"></param>
        public void ReScoresStyle(int tit1num, int[] in_sty)
        {
           // Each value of the dictionary returned by FindSubTitList(tit1num, false) is passed to
           // InitSubTitInfo with the same in_sty array; the keys are not used.
           Dictionary<string, SubTitInfo> kvd = FindSubTitList(tit1num, false);
            for (int i = 0; i < kvd.Count(); i++)
            {
                InitSubTitInfo(kvd.ElementAt(i).Value, in_sty);
            }
        }

        /*根据Info重新格式化Word
         * tit1num tit1 seri号
         *  ctl == 0 - 从前面插入
         *  ctl == 3 - 从后面插入
         * ctl == 1 - 修改
         * ctl == 2 - 
         * titsty  题型
         */
        public void ReFormatWord(int tit1num, int ctl, int titsty)
        {
            // Screen updating is switched off first, and RefreshWord runs before the document is
            // checked or edited.
            wdapp.ScreenUpdating = false;
            RefreshWord();
            try
            {
                // need2Protect records whether read-only protection was lifted here, so that the
                // same protection can be restored at the end. A failure while checking or
                // unprotecting is ignored, and the rebuild carries on.
                bool need2Protect = false;

                try
                {
                    if (wddoc.ProtectionType == Microsoft.Office.Interop.Word.WdProtectionType.wdAllowOnlyReading)
                    {
                        object dummyObject = BaseModule.DocPassword;
                        wddoc.Unprotect(ref dummyObject);
                        need2Protect = true;
                    }
                }
                catch {  }

                #region 移动游标至end书签处
                {
                    // EndKey with unit 6 (wdStory) moves the cursor to the end of the document,
                    // where the "end" bookmark is placed.
                    object dummyA = 6, dummyB = Type.Missing;
                    wdapp.Selection.EndKey(ref dummyA, ref dummyB);
                    InsertBkMk("end", wddoc);
                    // By default only question tit1num is rebuilt; for ctl 2 this range is widened
                    // below.
                    int lastTit1num = tit1num;
                    Delay(10);
                    wdapp.Selection.EndKey(ref dummyA, ref dummyB);// 此步骤防止错位
                    // For any ctl other than 0, DeleteOri is called first on the question's
                    // current content. ctl 3 then types an empty paragraph and moves up a line, so
                    // the new content goes above that paragraph.
                    if (ctl != 0)
                    {
                        DeleteOri(tit1num, titsty);
                        if (ctl == 3)
                        {
                            wdapp.Selection.TypeParagraph();
                            object dummy = Type.Missing;
                            wdapp.Selection.MoveUp(ref dummy, ref dummy, ref dummy);
                        }
                    }
                    else
                    {
                        // ControlType == 0  第一次插入格式的时候才调用，且调用都是插入在第一题之前,插入页眉二维码
                        wddoc.Select();
                        // Insert4StuNum, using qr0.png from saveFolder, runs only while no "qr1"
                        // bookmark exists. After it, a paragraph with 5-point line spacing is
                        // added at the end.
                        if (!wddoc.Bookmarks.Exists("qr1"))
                        {
                            InsertScoreCell insertmodule = new InsertScoreCell();
                            insertmodule.Insert4StuNum(StaticPara.docName, StaticPara.saveFolder + "qr0.png", StaticPara.stuNums, 0, wddoc);
                            dummyA = 6;
                            dummyB = Type.Missing;
                            wdapp.Selection.EndKey(ref dummyA, ref dummyB);
                            wdapp.Selection.TypeParagraph();
                            wdapp.Selection.ParagraphFormat.LineSpacing = 5;
                        }
                        {
                            dummyA = 6;
                            dummyB = Type.Missing;
                            wdapp.Selection.EndKey(ref dummyA, ref dummyB);
                        }
                    }
                    #endregion

                    StaticPara.UpdateProBar();


                    Delay(10);
                    // For a deletion, RefreshDic has already renumbered TitInfoDict, so every
                    // question from tit1num up to the new count is rebuilt. Deleting question 2 of
                    // 4 leaves a count of 3, so the loop runs for 2 and 3, and each pass calls
                    // DeleteOri on i + 1, the number that content still carries in the document.
                    if (ctl == 2)
                    {
                        lastTit1num = StaticPara.TitInfoDict.Count;
                    }

                    Dictionary<string, SubTitInfo> kvDic = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);

                    

                    #region 根据Info重新格式化Word
                    for (int i = tit1num; i <= lastTit1num; i++)
                    {
                        // This lookup sits outside the per-question try, so a missing key throws
                        // KeyNotFoundException, ends the loop and is logged by the outer catch.
                        int sty = StaticPara.TitInfoDict[i].tit1type;
                        if (ctl == 2)
                        {
                            DeleteOri(i + 1, sty);
                        }

                        
                        ThisAddIn.log.WirteLog(MessageType.Pass, "插入" + i + "大题，题型为：" + sty,System.Reflection.MethodBase.GetCurrentMethod().Name);
                        try
                        {
                            // When the selection contains a content control, the cursor is moved
                            // left once before anything is inserted.
                            if (wdapp.Selection.ContentControls != null && wdapp.Selection.ContentControls.Count > 0)
                            {
                                object dummy = Type.Missing;
                                wdapp.Selection.MoveLeft(ref dummy, ref dummy, ref dummy);
                            }
                            // Choice types go to InsertBlank instead of InsertSel when
                            // RibbonX.ppmode is 1 and SelectionMode is "man". Types outside every
                            // branch are only logged, but they still get the end bookmark below.
                            if (s_Between(sty, 2000, 4000))//选择题
                            {
                                if (RibbonX.ppmode == 1 && StaticPara.SelectionMode == "man")
                                    InsertBlank(sty, i, ctl);
                                else
                                    InsertSel(sty, i, ctl);
                            }
                            else if (s_Between(sty, 1000, 2000))//填空题
                            {
                                InsertBlank(sty, i, ctl);
                            }
                            else if (s_Between(sty, 4000, 6000) || sty == 8001)//文字 作文
                            {
                                InsertAll(sty, i, ctl);
                            }
                            else if (sty == 7001)//作文
                            {
                                InsertSATMath(sty, i, ctl);
                            }
                            else
                            {
                                ThisAddIn.log.WirteLog(MessageType.Pass, "输入的题型参数不对，预览不成功: " + sty,System.Reflection.MethodBase.GetCurrentMethod().Name);
                            }
                            {
                                // After each question the cursor returns to the document end and
                                // "end" is re-added there, so the next question is appended after
                                // this one.
                                dummyA = 6;
                                dummyB = Type.Missing;
                                wdapp.Selection.EndKey(ref dummyA, ref dummyB);
                                InsertBkMk("end", wddoc);
                            }
                            StaticPara.UpdateProBar();
                        }
                        catch (Exception ex)
                        {
                            // A failing question is logged, and the loop continues with the next
                            // number.
                            ThisAddIn.log.WirteLog(MessageType.Error, "插入出错 ： " + ex.ToString(),
                                        System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }

                    }


                    // After a deletion UpdateNumSco is not called.
                    if (ctl != 2)
                    {
                        RibbonX.uc_Main.ucDataGrid.UpdateNumSco();//此处列表不进行题号重编
                    }
                    // Read-only protection is put back with the same password only if it was
                    // lifted above, and shading of editable ranges is turned off.
                    if (need2Protect)
                    {
                        wddoc.Protect(WdProtectionType.wdAllowOnlyReading, Type.Missing, BaseModule.DocPassword, Type.Missing, Type.Missing);
                        wdapp.ActiveWindow.View.ShadeEditableRanges = 0;
                    }
                    #endregion                    
                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error,"格式化出错："+ex.ToString(), 
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
            }
        }

        /// <summary>
        /// If bookmark "tit1_N_" exists, it is selected and true is returned. Otherwise the method
        /// looks for a rich-text content control titled "Tit"+N, bookmarks it and returns true, or
        /// returns false when there is none. In both cases a target whose text is empty, blank or
        /// contains 单击 is first overwritten with a single space.
        /// </summary>
        public bool SelTit1BookMark(int tit1num)
        {
            object missing1;//占位符，替换missing参数
            object missing2;
            #region 寻找定位标签
            if (wddoc.Bookmarks.Exists("tit1_" + tit1num + "_"))
            {
                SelectBM("tit1_" + tit1num + "_");
                //停在大题1上
                {
                    // HomeKey with unit 5 and extend 1 (wdLine, wdExtend) stretches the selection
                    // to the start of its line before its text is checked.
                    object dummyA = 5, dummyB = 1;
                    wdapp.Selection.HomeKey(ref dummyA, ref dummyB);
                }
                // For such a selection, a rich-text control titled "Tit"+tit1num inside it gets a
                // single space, or, failing that, the selection text itself does. The bookmark is
                // then re-added at the cursor after EndKey.
                if (string.IsNullOrEmpty(wdapp.Selection.Text)
                || wdapp.Selection.Text.Trim() == "" || wdapp.Selection.Text.Contains("单击")                
                )
                {
                    foreach (Microsoft.Office.Interop.Word.ContentControl cc in wdapp.Selection.ContentControls)
                    {
                        if (cc.Type == Microsoft.Office.Interop.Word.WdContentControlType.wdContentControlRichText
                            && cc.Title == "Tit" + tit1num)
                        {
                            cc.Range.Text = " ";
                            {
                                missing1 = Type.Missing;
                                missing2 = Type.Missing;
                                wdapp.Selection.EndKey(ref missing1, ref missing2);
                            }
                            {
                                //加入书签在新的结尾处
                                wddoc.Bookmarks.Add("tit1_" + tit1num + "_", wdapp.Selection.Range);
                            }
                            return true;
                        }
                    }
                    {
                        wdapp.Selection.Text = " ";
                        missing1 = Type.Missing;
                        missing2 = Type.Missing;
                        wdapp.Selection.EndKey(ref missing1, ref missing2);
                    }
                    {
                        //加入书签在新的结尾处
                        wddoc.Bookmarks.Add("tit1_" + tit1num + "_", wdapp.Selection.Range);
                    }
                }
                // The bookmark is selected again, since it may just have been re-added, so the
                // caller ends with it selected.
                SelectBM("tit1_" + tit1num + "_");
                return true;
            }
            else
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "find Tit" + tit1num,
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Without the bookmark, every content control in the document is scanned; only
                // rich-text ones titled exactly "Tit"+tit1num match, and the first match wins.
                foreach (Microsoft.Office.Interop.Word.ContentControl cc in wddoc.ContentControls)
                {
                    if (cc.Type == Microsoft.Office.Interop.Word.WdContentControlType.wdContentControlRichText)
                    {
                        if (cc.Title == "Tit" + tit1num)
                        {
                            cc.Range.Select();
                            missing1 = Type.Missing;
                            missing2 = Type.Missing;
                            // EndKey with missing arguments moves to the end of the line. The
                            // bookmark is added at that cursor point, after a blank or
                            // 单击-containing control has been replaced by a space.
                            wdapp.Selection.EndKey(ref missing1, ref missing2);
                            if (string.IsNullOrEmpty(cc.Range.Text) || cc.Range.Text.Trim() == "" || cc.Range.Text.Contains("单击"))
                            {
                                cc.Range.Select();
                                wdapp.Selection.Text = " ";
                                {
                                    missing1 = Type.Missing;
                                    missing2 = Type.Missing;
                                    wdapp.Selection.EndKey(ref missing1, ref missing2);
                                }
                            }
                            {
                                wddoc.Bookmarks.Add("tit1_" + tit1num + "_", wdapp.Selection.Range);
                            }

                            return true;
                        }
                    }
                }
                // No matching control was found, so nothing is bookmarked.
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Calls LockTit1Name for every question number in TitInfoDict with screen updating off.
        /// Protection is lifted and later restored only when PaperNum is above 1 and the document
        /// is read-only; otherwise its protection state is left as it is.
        /// </summary>
        public void DeltitGrade()
        {
            #region 删除题级信息-做成一个函数
            try
            {
                bool need2Protect = true;
                // protectFlag is set only when this method removed protection, and it alone
                // decides whether protection is reapplied.
                bool protectFlag = false;
                object missing1 = Type.Missing;//占位符，替换missing参数
                if (StaticPara.PaperNum > 1)//只有当套数大于1的时候才检查
                {
                    if (wddoc.ProtectionType == Microsoft.Office.Interop.Word.WdProtectionType.wdAllowOnlyReading)
                    {
                        object dummyObject = BaseModule.DocPassword;
                        wddoc.Unprotect(ref dummyObject);
                        protectFlag = true;
                    }
                }
                #region 锁住

                wdapp.ScreenUpdating = false;
                foreach (var i in StaticPara.TitInfoDict.Keys)
                {
                    LockTit1Name(i);
                }
                if (protectFlag)
                {
                    // Reapplies read-only protection with the same password, turns off
                    // editable-range shading and moves the cursor with EndKey.
                    wddoc.Protect(Microsoft.Office.Interop.Word.WdProtectionType.wdAllowOnlyReading, missing1, BaseModule.DocPassword, missing1, missing1);
                    wdapp.ActiveWindow.View.ShadeEditableRanges = 0;
                    {
                        object missa = Type.Missing, missb = Type.Missing;
                        wdapp.Selection.EndKey(ref missa, ref missb);
                    }
                }

                #endregion

            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "删除分数统计错误："+ex.ToString(),
                System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            // Screen updating is restored after the try block, so this runs even when an error was
            // logged.
            wdapp.ScreenUpdating = true;
            #endregion
        }
    }
}
