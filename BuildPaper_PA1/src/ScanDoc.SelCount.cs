/*
 * Counts the answer options of one single-choice question by searching Word's selection, inside
 * the question's stored range, for the letters of SelAns in order. Each letter is tried in three
 * wildcard formats and then as a bare letter, and bare-letter matches are highlighted in yellow. A
 * count of one or less writes an error message and returns false. Otherwise the method checks the
 * stored answers against the letters found and sets subTit.selcount, and questions with irregular
 * options are appended to selInfo. Tabs in the question range are then replaced with spaces.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Linq;
using word = Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    partial class ScanDoc:BaseModule
    {
        public bool GetSingleSelCount(SubTitInfo subTit)
        {
            string strtmp = "";
            bool seltype = true;    //选项是否均已规范
            int scount = 0; 
            // The messages below read tiseri[0] and tiseri[1], so a serial such as "1.3" must
            // contain a dot; without one the indexing throws inside the try.
            string[] tiseri = subTit.tit1tit2seri.Split('.');  //拆分题序 例如1.3
            string titseri = subTit.tit1tit2seri;

            //先判断选项数量
            wdapp.ScreenUpdating = false;  //关闭屏幕刷新,以优化性能
            // selStyle is kept on subTit, and every scan of the question starts again from the
            // dot format.
            subTit.selStyle = "A[.．]";

            try
            {
                #region
                Document doc1 = wddoc;
                Microsoft.Office.Interop.Word.Range docrng = doc1.Range();//在激活文档的范围对象
                
                // The whole-document range is narrowed to the question's stored scope, looked up
                // by its serial in StaticPara.TitScopeRng.
                docrng.Start = StaticPara.TitScopeRng[titseri].Start;
                docrng.End = StaticPara.TitScopeRng[titseri].End; //当前题干的范围开始添加
                // Each pass searches from the end of the previous match, so scount is the number
                // of letters found in SelAns order from the first one; the first letter not found
                // ends the count.
                for (int i = 0; i< SelAns.Length; i++)
                {
                    // Find runs on the application Selection, so the remaining range is selected
                    // again on every pass.
                    docrng.Select();
                    if (!(docrng.Start < docrng.End))
                    {
                        break;
                    }
                    wdapp.Selection.Find.ClearFormatting();
                    wdapp.Selection.Find.Font.Underline = WdUnderline.wdUnderlineNone;  //查找时不考虑下划线
                    // selStyle changes only while searching for 'A', so whichever format matched A
                    // is reused for later letters; for example, once "(A)" matches, B is searched
                    // as "[(（]B[)）]".
                    if (!wdapp.Selection.Find.Execute(subTit.selStyle.Replace('A', SelAns[i]), MatchWildcards: true, Wrap: WdFindWrap.wdFindStop))
                    {
                        if (SelAns[i] == 'A')
                        {
                            subTit.selStyle = "[(（]A[)）]";
                        }
                        if (!wdapp.Selection.Find.Execute(subTit.selStyle.Replace('A', SelAns[i]), MatchWildcards: true, Wrap: WdFindWrap.wdFindStop))
                        {
                            if (SelAns[i] == 'A')
                            {
                                subTit.selStyle = "A[ \u3000]";   //特殊情况：A+一个全角空格
                            }
                            if (!wdapp.Selection.Find.Execute(subTit.selStyle.Replace('A', SelAns[i]), MatchWildcards: true, Wrap: WdFindWrap.wdFindStop))
                            {
                                docrng.Select();
                                wdapp.Selection.Find.ClearFormatting();
                                wdapp.Selection.Find.Font.Underline = WdUnderline.wdUnderlineNone;  //查找时不考虑下划线
                                // This last fallback searches for the bare letter anywhere in the
                                // remaining range.
                                if (!wdapp.Selection.Find.Execute(SelAns[i].ToString(), MatchWildcards: true, Wrap: WdFindWrap.wdFindStop))
                                {
                                    //未规范化的单选题选项识别
                                    break;
                                }
                                else 
                                {
                                    // The one character after the bare match is read; if it is a
                                    // Latin letter the match is not counted and counting stops;
                                    // otherwise the letter is highlighted, counted, and seltype is
                                    // set to false.
                                    Microsoft.Office.Interop.Word.Range rng1 = wdapp.Selection.Range;
                                    rng1.Start = rng1.End;
                                    rng1.End = rng1.End + 1;
                                    string arg0 = rng1.Text.Trim();
                                    if (!String.IsNullOrEmpty(arg0))
                                    {
                                        string targetSelAns = arg0[0].ToString();
                                        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z]");
                                        if (regex.IsMatch(targetSelAns))
                                        {
                                            break;
                                        }
                                    }
                                    wdapp.Selection.Range.HighlightColorIndex = WdColorIndex.wdYellow;
                                    seltype = false;
                                }
                            }
                        }
                    }
                    // The next search runs from the end of this match to one character past the
                    // question's stored end.
                    docrng.Start = wdapp.Selection.End; //从当前查找到的范围开始下一个搜索范围
                    docrng.End = StaticPara.TitScopeRng[titseri].End + 1; //分段从当前题干的范围开始添加
                    wdapp.Selection.Find.ClearFormatting();
                    scount++;
                }
                #endregion

                // One option or none is an error in both modes; when ppmode is 0, the advice
                // depends on the caption of the next-step button.
                if (scount <= 1 && RibbonX.ppmode == 0)
                {
                    #region
                    string text = "第" + tiseri[0] + "大题，第" + tiseri[1] + "小题" + (scount == 0 ? "无可选项。" : "只识别出一个选项。") + "\r\n";
                                   text += "选项格式可为: “ A.”、“(A)”、“A ”。\r\n";
                    if (RibbonX.uc_Main.btn_nxt.Text == "导出试卷")
                    {
                        text += "请修改选项格式，手动输入选项或者将别处正确选项复制粘贴。\r\n";
                    }
                    else
                    {
                        text += "修改完选项格式后，点击“下一步”重新扫描。\r\n";
                    }
                        
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, text, System.Drawing.Color.Black);
                    return false;
                    #endregion
                }
                else if (scount <= 1)
                {
                    #region
                    string text = "第" + tiseri[0] + "大题，第" + tiseri[1] + "小题" + (scount == 0 ? "无可选项。" : "只识别出一个选项。") + "\r\n";
                           text += "选项格式可为: “ A.”、“(A)”、“A ”。\r\n";
                           text += "请修改选项格式，手动输入选项或者将别处正确选项复制粘贴。\r\n";
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, text, System.Drawing.Color.Black);
                    return false;  
                    #endregion              
                }
                else
                {
                    if (!seltype)
                    {
                        strtmp += tiseri[0] + "." + tiseri[1] + " ";
                    }
                    // When fewer options are found than were stored, every stored answer letter
                    // must lie within the first scount letters of SelAns; for example, scount 3
                    // gives "ABC", so a stored answer "D" clears AIanswer and resets rightans to
                    // "A".
                    if (scount < subTit.selcount)
                    {
                        string selans = SelAns.Substring(0, scount);
                        // AI answers take precedence; rightans is checked only when no AI answer
                        // list exists.
                        if (subTit.AIanswer != null && subTit.AIanswer.Count > 0)
                        {
                            foreach (var aiHitSampleAns in subTit.AIanswer[0])
                            {
                                foreach (var c in aiHitSampleAns.ToArray())
                                {
                                    if (!selans.Contains(c))
                                    {
                                        subTit.AIanswer = new List<string[]>();
                                        subTit.rightans = "A";
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            foreach (var c in subTit.rightans.ToArray())
                            {
                                if (!selans.Contains(c))
                                {
                                    subTit.AIanswer = new List<string[]>();
                                    subTit.rightans = "A";
                                    break;
                                }
                            }
                        }
                    }
                    subTit.selcount = scount == 0 ? 4 : scount;
                    if (scount == 0 && RibbonX.ppmode == 1)
                    {
                        selnull += tiseri[0] + "." + tiseri[1] + " ";
                    }
                }

                // Tabs throughout the question's stored range are replaced with spaces in the
                // document itself.
                docrng = StaticPara.TitScopeRng[titseri];
                docrng.Find.ClearFormatting();// 清除格式
                docrng.Find.Replacement.ClearFormatting();
                docrng.Find.Execute("\t", ReplaceWith: " ", Replace: WdReplace.wdReplaceAll);//去掉制表符
            }
            catch (Exception ex)
            {
                // Errors are passed to RestoreEnv together with the question serial, and execution
                // then falls through to the end of the method, which returns true.
                BaseModule.RestoreEnv(subTit.tit1tit2seri + "扫描选项出错\n请修改试卷或重新导入试卷：" + ex.ToString(), 1);
            }

            // Serials of questions with highlighted bare-letter options, such as "1.3 ", are
            // appended to selInfo.
            if (strtmp != "")
            {
                selInfo += strtmp;
            }
            return true;
        }
    }
}
