/*
 * Reads and marks up a Word exam paper for answer-sheet building: it classifies each top-level
 * question header by type code and per-item score, and finds numbered sub-questions and fill-in
 * blanks in the Open XML body. It records them as bookmarks named "tit2_…" and "blk_…".
 * GetSubExeInfo stores each sub-question's paragraph range in the shared SubExeScope and
 * TopExeChilds tables, and GetBlanks bookmarks blanks within a given paragraph range. Validation
 * helpers log Open XML schema errors. FormatBlanks then goes back to the live Word document
 * through Interop and formats every "blk_" bookmark, lifting read-only protection for the
 * duration.
 */
using BuildPaper_PA1.Properties;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    partial class ScanDoc : BaseModule
    {
        /// <summary>
        /// 判别大题题型及分值
        /// </summary>
        public int JudTypScore(string paraContent, int titSeriIdx, out string tit1Name, out float score)
        {
            // The first type-dictionary key found anywhere in the header decides the code. With no
            // match the code stays 0 until the fallback below sets it to 4501.
            int _judge = 0;
            tit1Name = "解答题";
            score = 1F;
            foreach(string svys in StaticPara.TypeDict.Keys)
            {
                if (paraContent.IndexOf(svys) > -1)
                {
                    _judge = StaticPara.TypeDict[svys];
                    try
                    {
                        // titNum is indexed by the question's position; an index outside it is
                        // logged, and tit1Name keeps the default name.
                        tit1Name = titNum[titSeriIdx] + "、" + svys;
                    }
                    catch (Exception we)
                    {
                        ThisAddIn.log.WirteLog(MessageType.Error, we.ToString(), MethodBase.GetCurrentMethod().Name);
                    }
                    // typContain is a shared field; this method only ever sets it to true, so the
                    // fallback below runs only while no header has set it.
                    typContain = true;
                    break;
                }
            }
            //导数压轴题，1-2选填，3-4解答题
            if (!("1,3".Contains(StaticPara.sCourse.ToString())))
            {
                // For courses other than those matching "1,3", a code that s_Between places in the
                // 5500–6000 band becomes 4003. That value falls in the 4000–5500 band below, so it
                // also sets ifOutline.
                if (s_Between(_judge, 5500, 6000))
                {
                    _judge = 4003;
                }
            }
            //如果只有解答题样式的大题
            if (!typContain)
            {
                infoText = infoText + "第" + titNum[titSeriIdx] + "大题题型未知，将按默认格式设置判分格。";
                try
                {
                    // Uses "> 0", so a marker at the very start of the text does not count and the
                    // whole cleaned paragraph becomes the name.
                    if (paraContent.IndexOf("(共") > 0 || paraContent.IndexOf("（共") > 0)
                    {
                        // Only one of the two markers is normally present, so the missing one
                        // contributes -1 to the sum. For "选择题(共10分)" this gives 3 + (-1) + 1 = 3,
                        // keeping "选择题" before the bracket.
                        tit1Name = paraContent.Substring(0, paraContent.IndexOf("(共") + paraContent.IndexOf("（共") + 1);
                    }
                    else
                    {
                        tit1Name = paraContent.Replace("\r", "").Replace("\n", "");
                    }
                }
                catch (Exception ex)
                {
                    ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                }
                // The fallback code overrides any earlier remap, including 4003.
                _judge = 4501;
            }
            if (s_Between(_judge, 1000, 2000))
            {
                // With no score tag in the document, every blank-type question is scored per
                // blank.
                if ((paraContent.IndexOf("每空") > -1) || !StaticPara.IsExistScoTag)
                {
                    eachBlk = true;
                }
                // With BlankAI on, every blank-type question is forced to code 1101 regardless of
                // which key matched.
                if (StaticPara.BlankAI)
                {
                    eachBlk = true;
                    _judge = 1101;
                    ifAI = true;
                }

            }
            else if (s_Between(_judge, 4000, 5500))
            {
                if (StaticPara.CalcAI)
                {
                    ifAI = true;
                    _judge = 4101;
                }
                // Every code in this band sets the outline flag, whether or not CalcAI replaced
                // the code with 4101.
                ifOutline = true;
            }

            // A per-item score is parsed only when the header has a per-blank, per-question or
            // per-sub-question phrase together with "分". A failed parse falls back to 1 point, the
            // same as the initial value.
            if ((paraContent.IndexOf("每空") > -1 || paraContent.IndexOf("每题") > -1 || paraContent.IndexOf("每小题") > -1) && paraContent.IndexOf("分") > -1)
            {
                try
                {
                    score = SearchScore(paraContent);
                }
                catch
                {
                    score = 1F;
                }

            }

            return _judge;
        }

        /// <summary>
        /// Uses the same per-item score rule as JudTypScore without classifying the type. It
        /// returns 1 when the phrases are absent or SearchScore throws, so the result is never the
        /// initial 0.
        /// </summary>
        public float JudScore(string paraContent)
        {
            float score = 0F;
            if ((paraContent.IndexOf("每空") > -1 || paraContent.IndexOf("每题") > -1 || paraContent.IndexOf("每小题") > -1) && paraContent.IndexOf("分") > -1)
            {
                try
                {
                    score = SearchScore(paraContent);
                }
                catch
                {
                    score = 1F;
                }

            }
            else
            {
                score = 1F;
            }
            return score;
        }

        public string ReplaceXml(string orixml, string pattern)
        {
            string Xmltxt = orixml;
            MatchCollection txtmatch = Regex.Matches(orixml, pattern);
            if (txtmatch.Count > 0)
            {
                foreach (Match m in txtmatch)
                {
                    // Replaces by matched text, so every occurrence of that text is removed, even
                    // copies the pattern would not have matched in their own position.
                    Xmltxt = Xmltxt.Replace(m.Value, "");
                }
            }
            return Xmltxt;
        }

        /// <summary>
        /// 判断整数在所在区间
        /// </summary>
        /// <param name="vaLst"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private int ParaIdx(List<int> vaLst, int value)
        {
            // Returns the 1-based position of the first entry that value reaches, or -1 when it
            // reaches none. For [30, 20, 10] and 25, entry 20 at index 1 matches and the result is
            // 2.
            for (int i = 0; i < vaLst.Count; i++)
            {
                if (value >= vaLst[i])
                {
                    return (i + 1);
                }
            }
            return -1;
        }

        /// <summary>
        /// 排查空格
        /// </summary>
        /// <param name="wpBody"></param>
        /// <param name="topenum"></param>
        /// <param name="subenum"></param>
        /// <param name="parastart"></param>
        /// <param name="paraend"></param>
        /// <returns></returns>
        public int GetBlanks(Body wpBody, int topenum, int subenum, int parastart, int paraend)
        {
            // Body child indices are fixed for the whole call. Runs are replaced in place one for
            // one, and inserted bookmark ends go inside or beside runs within a paragraph, so i
            // stays valid.
            var childeles = wpBody.ChildElements;
            Paragraph wpPara;
            bool inBkmk = false;
            List<int[]> blksplist = new List<int[]>();
            //要拆分的标记数组，0：标记开始的词组index，1：标记开始的表达式index，2：标记结束的词组index，3：标记结束的表达式index
            List<int[]> blksplits = new List<int[]>();
            // One GUID per call plus the blank counter gives every start/end pair a shared id that
            // does not clash with other calls.
            string strGuid = System.Guid.NewGuid().ToString("N");
            // The first pattern finds underscores in runs without underline. Underlined runs use
            // the second pattern, where spaces, digits, brackets and symbols from U+2000–U+2BFF
            // also count as blank.
            string txtpattern1 = @"[_＿]+";
            string txtpattern2 = @"[\s_＿\u2000-\u2BFF)(0-9）（】【]+";
            int blkNum = -1;
            string blkId = "";
            var xmatch = default(MatchCollection);
            for (int i = parastart; i <= paraend; i++)
            {
                if (childeles[i].LocalName != "p") { continue; }
                wpPara = (Paragraph)childeles[i];
                bool hastext = false;
                for (int j = 0; j < wpPara.ChildElements.Count; j++)
                {

                    var ele = wpPara.ChildElements[j];
                    if (ele.LocalName != "r")
                    {
                        if (j == wpPara.ChildElements.Count - 1)
                        {
                            // hastext means a run has already been seen in this paragraph. A
                            // paragraph whose last child is not a run and that held no run closes
                            // an open blank at the end of the previous body element, or failing
                            // that, the nearest earlier one with children, searching down to index
                            // 0.
                            if (!hastext && inBkmk)
                            {
                                BookmarkEnd bkmkEnd = new BookmarkEnd();
                                bkmkEnd.Id = strGuid + blkNum + "";
                                if (childeles[i - 1].HasChildren)
                                {
                                    childeles[i - 1].AppendChild<BookmarkEnd>(bkmkEnd);
                                }
                                else
                                {
                                    int suidx = i - 1;
                                    while (suidx > 0)
                                    {
                                        suidx--;
                                        if (childeles[suidx].HasChildren)
                                        {
                                            childeles[suidx].AppendChild<BookmarkEnd>(bkmkEnd);
                                            break;
                                        }
                                    }
                                }
                                inBkmk = false;
                            }
                        }
                        continue;
                    }
                    hastext = true;
                    var dd = (Run)ele;

                    string ss = dd.InnerText;
                    xmatch = default(MatchCollection);
                    List<string> texSeries = new List<string>();
                    List<int> txtsp = new List<int>();
                    txtsp.Add(0);

                    Underline xxxl = dd.RunProperties?.Underline;

                    // The rPr of the original run decides which pattern applies. The rebuilt run
                    // copies that rPr, so the pattern chosen again below matches this one.
                    if (dd.RunProperties == null || xxxl == null)
                    {
                        if (Regex.IsMatch(ss, txtpattern1))
                        {
                            xmatch = Regex.Matches(ss, txtpattern1);
                        }
                    }
                    else
                    {
                        if (Regex.IsMatch(ss, txtpattern2))
                        {
                            xmatch = Regex.Matches(ss, txtpattern2);
                        }
                    }

                    if (xmatch != null)
                    {
                        // When the whole text is one match, no inner split points are added and
                        // the run stays a single segment.
                        if (!(xmatch.Count == 1 && xmatch[0].Value == ss))
                        {
                            foreach (Match blk in xmatch)
                            {
                                txtsp.Add(blk.Index);
                                txtsp.Add(blk.Index + blk.Value.Length);
                            }
                        }

                        // Split points are run-relative offsets. For "ab__cd" the matches give [0,
                        // 2, 4], then 6 is appended, yielding the segments "ab", "__" and "cd". A
                        // match at the end already ends on the length, so nothing is added.
                        if (txtsp.Last() != ss.Length)
                        {
                            txtsp.Add(ss.Length);
                        }

                        for (int s = 0; s < txtsp.Count - 1; s++)
                        {
                            texSeries.Add(ss.Substring(txtsp[s], txtsp[s + 1] - txtsp[s]));
                        }

                        Run run = new Run();
                        if (dd.ChildElements[0].LocalName == "rPr")
                        {
                            RunProperties runproperties = new RunProperties();
                            runproperties.InnerXml = dd.ChildElements[0].InnerXml;
                            run.AppendChild<RunProperties>(runproperties);
                        }

                        string xxx = "";
                        if (run.RunProperties != null && run.RunProperties.Underline != null)
                        {
                            xxx = txtpattern2;
                        }
                        else
                        {
                            xxx = txtpattern1;
                        }

                        for (int t = 0; t < texSeries.Count; t++)
                        {
                            // A segment made only of blank characters opens a bookmark if none is
                            // open, and any other segment closes it. Consecutive blank segments,
                            // even across runs or paragraphs, therefore share one bookmark.
                            if (Regex.Replace(texSeries[t], xxx, "").Length < 1)
                            {
                                if (!inBkmk)
                                {
                                    blkNum++;
                                    // Bookmark names are 1-based: the first blank of top question
                                    // 0, sub-question 2 becomes "blk_1_3_1".
                                    blkId = "blk_" + (topenum + 1) + "_" + (subenum + 1) + "_" + (blkNum + 1);
                                    BookmarkStart bkmkStart = new BookmarkStart();
                                    bkmkStart.Id = strGuid + blkNum + "";
                                    bkmkStart.Name = blkId;
                                    run.AppendChild<BookmarkStart>(bkmkStart);
                                    inBkmk = true;
                                }
                            }
                            else
                            {
                                if (inBkmk)
                                {
                                    BookmarkEnd bkmkEnd = new BookmarkEnd();
                                    bkmkEnd.Id = strGuid + blkNum + "";
                                    run.AppendChild<BookmarkEnd>(bkmkEnd);
                                    inBkmk = false;
                                }
                            }
                            Text text = new Text(texSeries[t]);
                            text.Space = SpaceProcessingModeValues.Preserve;

                            run.AppendChild<Text>(text);
                        }
                        // The new run takes the old run's index, so j still points at it for the
                        // next iteration.
                        dd.Parent.ReplaceChild<Run>(run, dd);
                    }
                    else
                    {
                        // A run with no blank match whose second child is a field character is
                        // handled as a field. Only a Begin starts the scan, but either way the run
                        // is skipped without closing an open blank.
                        if (xxxl != null && dd.HasChildren && dd.ChildElements.Count > 1)
                        {
                            OpenXmlElement fldEle = dd.ChildElements[1];
                            if (fldEle.LocalName == "fldChar")
                            {
                                FieldChar fldChar = (FieldChar)fldEle;
                                if (fldChar.FieldCharType == FieldCharValues.Begin)
                                {
                                    string innerstr = "";
                                    int zx = 0;
                                    for (int x = j; x < wpPara.ChildElements.Count; x++)
                                    {
                                        zx = x;
                                        if (wpPara.ChildElements[x].LocalName == "r")
                                        {
                                            fldEle = wpPara.ChildElements[x].ChildElements.Count > 1 ? wpPara.ChildElements[x].ChildElements[1] : wpPara.ChildElements[x].FirstChild;
                                            if (fldEle != null && fldEle.LocalName == "fldChar" && ((FieldChar)fldEle).FieldCharType == FieldCharValues.End)
                                            {
                                                // A field whose collected instruction text is only
                                                // an "eq \o" overlay of "○" with a number is treated
                                                // as a blank, and its bookmark starts in the field's
                                                // first run.
                                                if (Regex.Replace(innerstr.Trim(), @"eq \\o.{0,3}\(○,\d+\)", "").Length < 1)
                                                {
                                                    if (!inBkmk)
                                                    {
                                                        blkNum++;
                                                        blkId = "blk_" + (topenum + 1) + "_" + (subenum + 1) + "_" + (blkNum + 1);
                                                        BookmarkStart bkmkStart = new BookmarkStart();
                                                        bkmkStart.Id = strGuid + blkNum + "";
                                                        bkmkStart.Name = blkId;
                                                        wpPara.ChildElements[j].AppendChild<BookmarkStart>(bkmkStart);
                                                        inBkmk = true;
                                                    }
                                                }
                                                break;
                                            }
                                            innerstr = innerstr + wpPara.ChildElements[x].InnerText;
                                        }

                                    }
                                    // Resumes after the field's End run, or after the last child
                                    // if no End was found, so the field's inner runs are not
                                    // scanned again.
                                    j = zx;

                                }
                                continue;
                            }
                        }
                        // A run with no blank text ends the current blank just before it.
                        if (inBkmk)
                        {
                            BookmarkEnd bkmkEnd = new BookmarkEnd();
                            bkmkEnd.Id = strGuid + blkNum + "";
                            if (j > 0)
                            {
                                var xml1 = wpPara.InnerXml;
                                var xml2 = wpPara.ChildElements[j - 1].InnerXml;
                                if (wpPara.ChildElements[j - 1].HasChildren)
                                {
                                    wpPara.ChildElements[j - 1].AppendChild<BookmarkEnd>(bkmkEnd);
                                }
                                else
                                {
                                    // Inserting a sibling shifts the current run one place right,
                                    // so j is advanced to keep pointing at it.
                                    wpPara.ChildElements[j - 1].InsertAfterSelf<BookmarkEnd>(bkmkEnd);
                                    j++;
                                }

                            }
                            else
                            {
                                // At the first child of a paragraph, the end goes to the previous
                                // body element, or to the nearest earlier one with children.
                                // Without such an element no end is added.
                                if (childeles[i - 1].HasChildren)
                                {
                                    childeles[i - 1].AppendChild<BookmarkEnd>(bkmkEnd);
                                }
                                else
                                {
                                    int suidx = i - 1;
                                    while (suidx > 0)
                                    {
                                        suidx--;
                                        if (childeles[suidx].HasChildren)
                                        {
                                            childeles[suidx].AppendChild<BookmarkEnd>(bkmkEnd);
                                            break;
                                        }
                                    }
                                }
                            }
                            inBkmk = false;
                        }
                    }

                }
            }
            //找不到签名结束
            if (inBkmk)
            {
                BookmarkEnd bkmkEnd = new BookmarkEnd();
                bkmkEnd.Id = strGuid + blkNum + "";
                if (childeles[paraend].HasChildren)
                {
                    childeles[paraend].AppendChild<BookmarkEnd>(bkmkEnd);
                }
                else
                {
                    int suidx = paraend;
                    while (suidx > 0)
                    {
                        suidx--;
                        if (childeles[suidx].HasChildren)
                        {
                            childeles[suidx].AppendChild<BookmarkEnd>(bkmkEnd);
                            break;
                        }
                    }
                }
                inBkmk = false;
            }
            // blkNum starts at -1, so this is the count of bookmarked blanks: 0 when none were
            // found.
            return blkNum + 1;
        }

        /// <summary>
        /// 判断无序号小题 之后用于生成XML
        /// </summary>
        public bool GetSubExeInfo(Body wpBody, int topenum, int toptype, int parastart, int paraend)
        {
            // Each paragraph whose JudSubESeri number is positive starts a sub-question, stored
            // 0-based as childsub. Paragraphs without a number belong to the sub-question before
            // them.
            var childeles = wpBody.ChildElements;
            Paragraph wpPara;
            int childsub = 0;
            List<int> blkbookmark = new List<int>();
            for (int i = parastart; i <= paraend; i++)
            {
                if (childeles[i].LocalName != "p") { continue; }
                wpPara = (Paragraph)childeles[i];
                childsub = JudSubESeri(wpPara, 0) - 1;
                if (childsub < 0) { continue; }

                // Numbers must rise by exactly one. Sequences such as 1, 2, 2 or 1, 3 stop the
                // scan with a message and return false, and RestoreEnv receives the text. The
                // first number found is not checked.
                if (blkbookmark.Count > 0 && blkbookmark.Last() != (childsub - 1))
                {
                    RestoreEnv("第" + titNum[topenum] + "大题，第" + (blkbookmark.Last() + 1) + "小题之后小题序号不连续。序号示例 ։“"
                       + (blkbookmark.Last() + 2) + ".”\r\n\r\n"
                       + "若有不需要的序号干扰，可在该序号前加任意字符。例如“" + (childsub + 1) + ".”改为“*" + (childsub + 1) + ".”"
                       + "\r\n\r\n修改后点击“下一步”重新扫描", 1);
                    return false;
                }
                // Each SubExeScope entry becomes [first paragraph, last paragraph]. For numbers at
                // paragraphs 10 and 14 with paraend 20, the entries are "t.0" = [10, 13] and "t.1"
                // = [14, 20].
                SubExeScope.Add(topenum + "." + childsub, new List<int> { i });
                if (blkbookmark.Count > 0)
                {
                    SubExeScope[topenum + "." + blkbookmark[blkbookmark.Count - 1]].Add(i - 1);
                }
                blkbookmark.Add(childsub);
                BookmarkStart bmksta = new BookmarkStart();
                bmksta.Name = "tit2_" + (topenum + 1) + "_" + (childsub + 1);
                // bkmkIdx is a shared counter, so ids stay unique across all top-level questions
                // scanned.
                bmksta.Id = bkmkIdx + "";
                BookmarkEnd bmkend = new BookmarkEnd();
                bmkend.Id = bmksta.Id;
                bkmkIdx++;

                // The empty start/end pair marks a position inside the paragraph's first child
                // rather than enclosing any text.
                childeles[i].ChildElements[0].AppendChild(bmksta);
                bmksta.InsertAfterSelf(bmkend);
            }
            // TopExeChilds receives the 0-based sub-question numbers in order, and the last range
            // is closed at paraend.
            if (blkbookmark.Count > 0)
            {
                SubExeScope[topenum + "." + blkbookmark.Last()].Add(paraend);
                TopExeChilds.Add(topenum, blkbookmark);
                return true;
            }
            else
            {
                RestoreEnv("第" + titNum[topenum] + "大题内未找到小题。\r\n小题样式示例“1.明月几时有，________。”", 1);
                return false;
            }
        }
        /// <summary>
        /// 验证word文件是否符合规范
        /// </summary>
        public bool ValidateWordDocument(DocumentFormat.OpenXml.Packaging.WordprocessingDocument wpDocument)
        {
            // Each validation error is logged as six entries under a running number. Any error, or
            // an exception during validation, makes the result false.
            bool isValidate = true;
            try
            {
                var sdv = new OpenXmlValidator();
                int count = 0;
                foreach (ValidationErrorInfo error in sdv.Validate(wpDocument))
                {
                    isValidate = false;
                    count++;
                    ThisAddIn.log.WirteLog(MessageType.Error, "Error " + count, MethodBase.GetCurrentMethod().Name);
                    ThisAddIn.log.WirteLog(MessageType.Error, "Description: " + error.Description, MethodBase.GetCurrentMethod().Name);
                    ThisAddIn.log.WirteLog(MessageType.Error, "ErrorType: " + error.ErrorType, MethodBase.GetCurrentMethod().Name);
                    ThisAddIn.log.WirteLog(MessageType.Error, "Node: " + error.Node, MethodBase.GetCurrentMethod().Name);
                    ThisAddIn.log.WirteLog(MessageType.Error, "Path: " + error.Path.XPath, MethodBase.GetCurrentMethod().Name);
                    ThisAddIn.log.WirteLog(MessageType.Error, "Part: " + error.Part.Uri, MethodBase.GetCurrentMethod().Name);
                }
                Console.WriteLine("count={0}", count);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                isValidate = false;
            }
            return isValidate;
        }
        /// <summary>
        /// Opens the file for editing and closes it after validation. An exception from Open itself
        /// is outside the try and reaches the caller.
        /// </summary>
        public bool ValidateWordDocument(string filepath)
        {
            bool isValidate = true;
            // Open the document.
            using (WordprocessingDocument doc = WordprocessingDocument.Open(filepath, true))
            {
                try
                {
                    var sdv = new OpenXmlValidator();
                    int count = 0;
                    foreach (ValidationErrorInfo error in sdv.Validate(doc))
                    {
                        isValidate = false;
                        count++;
                        ThisAddIn.log.WirteLog(MessageType.Error, "Error " + count, MethodBase.GetCurrentMethod().Name);
                        ThisAddIn.log.WirteLog(MessageType.Error, "Description: " + error.Description, MethodBase.GetCurrentMethod().Name);
                        ThisAddIn.log.WirteLog(MessageType.Error, "ErrorType: " + error.ErrorType, MethodBase.GetCurrentMethod().Name);
                        ThisAddIn.log.WirteLog(MessageType.Error, "Node: " + error.Node, MethodBase.GetCurrentMethod().Name);
                        ThisAddIn.log.WirteLog(MessageType.Error, "Path: " + error.Path.XPath, MethodBase.GetCurrentMethod().Name);
                        ThisAddIn.log.WirteLog(MessageType.Error, "Part: " + error.Part.Uri, MethodBase.GetCurrentMethod().Name);
                    }
                    Console.WriteLine("count={0}", count);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    isValidate = false;
                }

                doc.Close();
            }
            return isValidate;
        }

        public void FormatBlanks()
        {
            // Runs only when the document has no score tag, the same condition under which
            // JudTypScore scores blank questions per blank.
            if (!StaticPara.IsExistScoTag)
            {
                BaseModule.RefreshWord();
                bool ifUnProtect = false;
                // Read-only protection is lifted with the shared password so the bookmarks can be
                // formatted, and it is restored afterwards only if it was lifted here.
                if (wddoc.ProtectionType == Word.WdProtectionType.wdAllowOnlyReading)
                {
                    //关闭编辑限制
                    wddoc.Unprotect(BaseModule.DocPassword);
                    ifUnProtect = true;
                }
                foreach (Word.Bookmark xy in wddoc.Bookmarks)
                {
                    string tstr;
                    try
                    {
                        // Bookmarks whose Name cannot be read are skipped.
                        tstr = xy.Name;
                    }
                    catch
                    {
                        continue;
                    }
                    // Only the blank bookmarks created by GetBlanks are selected and passed to
                    // NoHanging with argument 1.
                    if (xy.Name.StartsWith("blk_"))
                    {
                        xy.Select();
                        NoHanging(1);
                    }
                }
                if (ifUnProtect)
                {
                    wddoc.Protect(Word.WdProtectionType.wdAllowOnlyReading, Missing.Value, BaseModule.DocPassword, Missing.Value, Missing.Value);
                    // After protection is restored, editable-range shading is turned off in the
                    // active window.
                    wdapp.ActiveWindow.View.ShadeEditableRanges = 0;
                }
            }
        }
    }
}
