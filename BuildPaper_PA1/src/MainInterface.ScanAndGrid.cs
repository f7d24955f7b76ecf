using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    /// <summary>
    /// MainInterface 流程部分：扫描、生成、版面、返回以及表格的编辑入口
    /// </summary>
    public partial class MainInterface
    {
        #region 模式一流程
        /// <summary>
        /// 下一步：初始化版面后智能扫描试卷，扫描结果填入小题表格。
        /// OpenXml 扫描遇到它不处理的情况（返回 "exception:" 开头）时改用 Word 扫描。
        /// </summary>
        public bool ScanDocChange()
        {
            try
            {
                StaticPara.setProbMaximum(4);
                if (!InitializeDocCfg())
                {
                    uc_MsgTit.writeMsg(MessageType.Error, "试卷调整出错!请检查试卷格式或全部清除格式", Color.Black);
                    return false;
                }
                StaticPara.UpdateProBar();

                ScanDoc sd = new ScanDoc();
                string errMsg = sd.OxmlScanFlow();
                if (errMsg.StartsWith("exception:"))
                {
                    ThisAddIn.log.WirteLog(MessageType.Pass, "改用Word扫描：" + errMsg, MethodBase.GetCurrentMethod().Name);
                    if (!File.Exists(StaticPara.tempFolder + StaticPara.qrID + "_ori.docx"))
                    {
                        sd.SaveOriDoc();
                    }
                    if (!sd.ScanSplitFlow())
                    {
                        return false;
                    }
                }
                else if (errMsg != "")
                {
                    uc_MsgTit.writeMsg(MessageType.Error, errMsg + "\r\n修改试卷后点击“下一步”重新扫描。", Color.Black);
                    return false;
                }
                StaticPara.UpdateProBar();

                StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);
                dGrid = ucDataGrid.dGridView;
                panel_data.Visible = true;
                ucDataGrid.Visible = true;
                StaticPara.UpdateProBar();

                btn_nxt.Text = RibbonX.ppmode == 0 ? "生成试卷" : "创建答题卡";
                uc_MsgTit.writeMsg(MessageType.Pass, "扫描完成。请检查文档中的小题标签和表格中的小题，\r\n右键表格中的小题可删除、添加或重新识别；\r\n确认无误后点击“" + btn_nxt.Text + "”。", Color.Black);
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                uc_MsgTit.writeMsg(MessageType.Error, "扫描失败\n请返回上一步重试", Color.Black);
                return false;
            }
        }

        /// <summary>
        /// 生成试卷：保存扫描后的修改，设置版面，插入卷头和判分格
        /// </summary>
        public bool ScanDocInsertCellnew()
        {
            try
            {
                StaticPara.setProbMaximum(4 + StaticPara.subTitLst.Count);
                ScanDoc sd = new ScanDoc();
                if (!sd.ScanSplitFinish())
                {
                    return false;
                }
                StaticPara.UpdateProBar();
                BaseModule.wddoc = BaseModule.wdapp.ActiveDocument;

                string fm = StaticPara.PgCircle == 6 ? "A3_3" : (StaticPara.PgCircle == 4 ? "A3_2" : "A4");
                if (!PageSetupFunc(fm, BaseModule.wddoc))
                {
                    uc_MsgTit.writeMsg(MessageType.Error, "试卷格式调整出错！请检查试卷格式或重新制作试卷", Color.Black);
                    return false;
                }
                StaticPara.UpdateProBar();

                StaticPara.PaperNum = 1;
                if (!InsertPaperHead())
                {
                    return false;
                }
                StaticPara.UpdateProBar();

                //判分格
                InsertScoreCell insCells = new InsertScoreCell();
                insCells.InsertCellsFlow();
                BaseModule.wdapp.Selection.HomeKey(Word.WdUnits.wdStory);

                dGrid.CellDoubleClick += new DataGridViewCellEventHandler(dGrid_CellDoubleClick);
                dGrid.CellMouseEnter += new DataGridViewCellEventHandler(dGrid_CellMouseEnter);
                dGrid.CellMouseLeave += new DataGridViewCellEventHandler(dGrid_CellMouseLeave);
                ucDataGrid.UpdateFormat();
                ucDataGrid.UpdateNumSco();
                ChkAIKnProgress();

                btn_nxt.Text = "导出试卷";
                if (StaticPara.infotxt == "")
                {
                    uc_MsgTit.writeMsg(MessageType.Pass, "试卷生成完成。\r\n您可以调整试卷格式，如增减空行，调整插图，判分格位置等；\r\n或输入每题分数、步进、答案、知识点等信息。", Color.Black);
                }
                else
                {
                    uc_MsgTit.writeMsg(MessageType.Info, StaticPara.infotxt, Color.Black);
                    StaticPara.infotxt = "";
                }
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                uc_MsgTit.writeMsg(MessageType.Error, "生成试卷出错！请检查试卷格式或重新制作试卷", Color.Black);
                return false;
            }
        }

        /// <summary>
        /// 模式一试卷的卷头（二维码、试卷名称、学号）：文档中还没有第一份试卷的卷头（书签 qr1）时插入到文首
        /// </summary>
        public bool InsertPaperHead()
        {
            if (BaseModule.wddoc.Bookmarks.Exists("qr1"))
            {
                return true;
            }
            BaseModule.wdapp.Selection.HomeKey(Word.WdUnits.wdStory);
            BaseModule.wdapp.Selection.TypeParagraph();
            BaseModule.wdapp.Selection.HomeKey(Word.WdUnits.wdStory);
            if (!new InsertScoreCell().Insert4StuNum(StaticPara.docName, StaticPara.saveFolder + "qr0.png", StaticPara.stuNums, 0, BaseModule.wddoc))
            {
                uc_MsgTit.writeMsg(MessageType.Error, "插入二维码出错，请重新制作试卷", Color.Black);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 页面设置。fm：A4、A3_2（A3对折两栏中的一栏）、A3_3（A3三栏中的一栏）按编辑版面设置纸张和页边距；
        /// M2 保留原纸张，只把版心宽度调为 PaperWidth（试卷扫描时使用）。
        /// </summary>
        public bool PageSetupFunc(string fm, Word.Document doc)
        {
            try
            {
                //PaperWidth 随当前设置刷新
                Base_PageSetup bp = new Base_PageSetup(false, false);
                Word.PageSetup ps = doc.PageSetup;
                switch (fm)
                {
                    case "A4":
                        ps.PageWidth = 595f;
                        ps.PageHeight = 841f;
                        ps.TopMargin = BaseModule.wdapp.CentimetersToPoints(3.0f);
                        ps.BottomMargin = BaseModule.wdapp.CentimetersToPoints(2.94f);
                        if (StaticPara.PgBoundry == "small")
                        {
                            ps.LeftMargin = BaseModule.wdapp.CentimetersToPoints(StaticPara.LineSeal == 0 ? 2.0f : 3.0f);
                            ps.RightMargin = BaseModule.wdapp.CentimetersToPoints(2.0f);
                        }
                        else
                        {
                            ps.LeftMargin = BaseModule.wdapp.CentimetersToPoints(3.0f);
                            ps.RightMargin = BaseModule.wdapp.CentimetersToPoints(3.0f);
                        }
                        break;
                    case "A3_2":
                        ps.PageWidth = BaseModule.wdapp.CentimetersToPoints(StaticPara.LineSeal == 1 ? 16.8f : 17.8f);
                        ps.PageHeight = BaseModule.wdapp.CentimetersToPoints(27f);
                        ps.TopMargin = BaseModule.wdapp.CentimetersToPoints(2.0f);
                        ps.BottomMargin = BaseModule.wdapp.CentimetersToPoints(2.0f);
                        ps.LeftMargin = BaseModule.wdapp.CentimetersToPoints(0.5f);
                        ps.RightMargin = BaseModule.wdapp.CentimetersToPoints(0.5f);
                        break;
                    case "A3_3":
                        ps.PageWidth = BaseModule.wdapp.CentimetersToPoints(12.5f);
                        ps.PageHeight = BaseModule.wdapp.CentimetersToPoints(29.7f);
                        ps.TopMargin = BaseModule.wdapp.CentimetersToPoints(1.5f);
                        ps.BottomMargin = BaseModule.wdapp.CentimetersToPoints(1.5f);
                        ps.LeftMargin = BaseModule.wdapp.CentimetersToPoints(0.5f);
                        ps.RightMargin = BaseModule.wdapp.CentimetersToPoints(0.5f);
                        break;
                    case "M2":
                        float side = (ps.PageWidth - BaseModule.wdapp.CentimetersToPoints(StaticPara.PaperWidth)) / 2;
                        if (side > 0)
                        {
                            ps.LeftMargin = side;
                            ps.RightMargin = side;
                        }
                        break;
                    default:
                        ThisAddIn.log.WirteLog(MessageType.Error, "未知版面：" + fm, MethodBase.GetCurrentMethod().Name);
                        return false;
                }
                ps.TextColumns.SetCount(1);
                BaseModule.wdapp.ActiveWindow.View.Type = Word.WdViewType.wdPrintView;
                ThisAddIn.log.WirteLog(MessageType.Pass, "版面：" + fm + " 宽度：" + StaticPara.PaperWidth, MethodBase.GetCurrentMethod().Name);
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "页面设置出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// 锁定已创建（已保护）的前几份试卷中小题的分数和步进
        /// </summary>
        public void LockDataGridCell()
        {
            if (expPaper == null) { expPaper = new JudCreateNxtPaper(); }
            ucDataGrid.LockPrePaper(expPaper.CheckScope(1));
        }

        /// <summary>
        /// 试卷名称是否在文档中被改过：卷头 p1 书签处的名称与 docName 不同时以文档为准
        /// </summary>
        public bool is_changeName()
        {
            try
            {
                if (BaseModule.wddoc == null || !BaseModule.wddoc.Bookmarks.Exists("p1"))
                {
                    return false;
                }
                object bmName = "p1";
                string docTxt = BaseModule.wddoc.Bookmarks.get_Item(ref bmName).Range.Text;
                docTxt = (docTxt ?? "").Replace("\r", "").Replace("\a", "").Trim();
                if (docTxt == "" || docTxt == StaticPara.docName)
                {
                    return false;
                }
                ThisAddIn.log.WirteLog(MessageType.Pass, "试卷名称由“" + StaticPara.docName + "”改为“" + docTxt + "”", MethodBase.GetCurrentMethod().Name);
                StaticPara.docName = docTxt;
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// 重新识别一道小题的空格数（填空题）或选项数（选择题）
        /// </summary>
        private void ScanCount(string titname)
        {
            try
            {
                SubTitInfo si = StaticPara.SubTitInfoDict[titname];
                ScanDoc sd = new ScanDoc();
                string[] seri = titname.Split('.');
                string key = seri[0] + "." + seri[1];
                if (BaseModule.s_Between(si.type, 1000, 2000))
                {
                    if (seri.Count() > 2 && StaticPara.TitScopeRng.ContainsKey(titname))
                    {
                        key = titname;
                    }
                    int blanks = sd.JudgeBlankNum(key, StaticPara.TitScopeRng[key], "tit2", false, false);
                    if (blanks == 0)
                    {
                        uc_MsgTit.writeMsg(MessageType.Error, "第" + key + "小题无带下划线空格。\r\n请添加shift+[-]下划符号后重新识别。", Color.Black);
                        return;
                    }
                    sd.RefreshBlanks(key, blanks, true);
                    StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);
                    uc_MsgTit.writeMsg(MessageType.Pass, "第" + key + "小题重新识别完成，共" + blanks + "空。", Color.Black);
                }
                else if (BaseModule.s_Between(si.type, 3000, 4000))
                {
                    if (!sd.GetSingleSelCount(si))
                    {
                        uc_MsgTit.writeMsg(MessageType.Error, "第" + titname + "小题选项识别失败。", Color.Black);
                        return;
                    }
                    uc_MsgTit.writeMsg(MessageType.Pass, "第" + titname + "小题重新识别完成，共" + si.selcount + "个选项。", Color.Black);
                }
                else
                {
                    uc_MsgTit.writeMsg(MessageType.Info, "第" + titname + "小题无需重新识别。", Color.Black);
                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                uc_MsgTit.writeMsg(MessageType.Error, "第" + titname + "小题重新识别出错。", Color.Black);
            }
        }

        /// <summary>
        /// 识别小题中的二级小题（(1)(2)…），识别到的二级小题取代原小题
        /// </summary>
        private void Tit2Subtit(string titname)
        {
            try
            {
                string[] seri = titname.Split('.');
                string key = seri[0] + "." + seri[1];
                SubTitInfo si = StaticPara.SubTitInfoDict[key];
                int idx = StaticPara.subTitLst.IndexOf(si);
                BindingList<SubTitInfo> found = new BindingList<SubTitInfo>();
                float tit2sco = 0, totSco = 0;
                ScanDoc sd = new ScanDoc();
                if (!sd.SearchTit3(ref found, StaticPara.TitScopeRng[key], si.tit1seri, int.Parse(seri[1]), si.type, float.Parse(si.score), ref tit2sco, ref totSco))
                {
                    uc_MsgTit.writeMsg(MessageType.Info, "第" + key + "小题中未识别到二级小题。", Color.Black);
                    return;
                }
                StaticPara.subTitLst.Remove(si);
                for (int i = 0; i < found.Count; i++)
                {
                    StaticPara.subTitLst.Insert(idx + i, found[i]);
                }
                base_RefershTitInfo.ReFormSubTitDicSort();
                StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);
                ucDataGrid.dGridView.ClearSelection();
                ucDataGrid.dGridView.DataSource = null;
                ucDataGrid.BindUpdate();
                uc_MsgTit.writeMsg(MessageType.Pass, "第" + key + "小题识别出" + found.Count + "个二级小题。", Color.Black);
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                uc_MsgTit.writeMsg(MessageType.Error, "识别第" + titname + "小题的二级小题出错。", Color.Black);
            }
        }

        /// <summary>
        /// 修改大题名称（ucChangeName 关闭时回调，newName 为 null 表示取消）
        /// </summary>
        private void changeTitName(string newName, int tit1)
        {
            try
            {
                if (string.IsNullOrEmpty(newName))
                {
                    uc_MsgTit.writeMsg(MessageType.Info, "取消名称修改。", Color.Black);
                    return;
                }
                StaticPara.SubTitInfoDict["0." + tit1].tit1name = newName;
                if (base_RefershTitInfo.SelTit1BookMark(tit1))
                {
                    BaseModule.wdapp.Selection.HomeKey(Word.WdUnits.wdLine, Word.WdMovementType.wdExtend);
                    BaseModule.wdapp.Selection.Text = newName;
                    BaseModule.wdapp.Selection.EndKey();
                    BaseModule.wddoc.Bookmarks.Add("tit1_" + tit1 + "_", BaseModule.wdapp.Selection.Range);
                }
                ucDataGrid.Refresh();
                ucDataGrid.UpdateNumSco();
                uc_MsgTit.writeMsg(MessageType.Pass, "第" + tit1 + "大题名称修改为：" + newName, Color.Black);
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                uc_MsgTit.writeMsg(MessageType.Error, "第" + tit1 + "大题名称修改出错。", Color.Black);
            }
            finally
            {
                EnabledOperationalZone(true, true, true, true);
            }
        }

        /// <summary>
        /// 模式一修改小题题型：去掉原判分格，按新题型整理后重新插入。
        /// is_Msg：完成后提示；is_Tit1：整道大题一起改（大题题型随之改变）
        /// </summary>
        public void M1ChangeType(string tit1tit2seri, int titSty, bool is_Msg = true, bool is_Tit1 = false)
        {
            try
            {
                InsertScoreCell insCells = new InsertScoreCell();
                insCells.RemoveFormatted(tit1tit2seri, true);
                if (is_Tit1)
                {
                    StaticPara.TitInfoDict[StaticPara.SubTitInfoDict[tit1tit2seri].tit1seri].tit1type = titSty;
                }
                M1Outline(tit1tit2seri, titSty, true);
                insCells.InsertCellsAction(tit1tit2seri);
                if (is_Msg)
                {
                    uc_MsgTit.writeMsg(MessageType.Pass, "第" + tit1tit2seri + "小题题型修改完成。", Color.Black);
                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                uc_MsgTit.writeMsg(MessageType.Error, "第" + tit1tit2seri + "小题题型修改出错。", Color.Black);
            }
        }

        /// <summary>
        /// 按题型整理小题在文档中的信息（插入判分格之前）：填空题重数空格，选择题重数选项。
        /// is_Change 为真时先把小题题型改为 titSty。
        /// </summary>
        public void M1Outline(string tit1tit2seri, int titSty, bool is_Change)
        {
            SubTitInfo si = StaticPara.SubTitInfoDict[tit1tit2seri];
            if (is_Change && si.type != titSty)
            {
                // 新题型带上扫描所得的同型小题所带的信息（答案、步进、判分样式、打分条），不留原题型的
                int oldSty = si.type;
                si.rightans = null; si.step = null; si.blankstyle = null; si.mutilscostp = null; si.mutilscoreLst = null;
                BaseModule.InitSubTitInfo(si, si.tit1seri, si.tit2seri, si.score, null, titSty, 0, StaticPara.TitInfoDict[si.tit1seri]);
                si.oritype = oldSty;
            }
            string[] seri = tit1tit2seri.Split('.');
            string key = seri[0] + "." + seri[1];
            if (!StaticPara.TitScopeRng.ContainsKey(key))
            {
                return;
            }
            ScanDoc sd = new ScanDoc();
            if (BaseModule.s_Between(si.type, 3000, 4000) && StaticPara.SelectionMode == "auto")
            {
                sd.GetSingleSelCount(si);
            }
            else if (BaseModule.s_Between(si.type, 1000, 2000) && StaticPara.TitInfoDict[si.tit1seri].tit2scotag == 0)
            {
                int blanks = sd.JudgeBlankNum(key, StaticPara.TitScopeRng[key], "tit2", false, false);
                si.AIblanks = blanks == 0 ? 1 : blanks;
            }
        }
        #endregion

        #region 返回
        /// <summary>
        /// 返回上一份试卷：删除最后创建的一份试卷的卷头，试卷份数减一
        /// </summary>
        public void BackFristPaper()
        {
            if (MessageBox.Show("是否删除第" + StaticPara.PaperNum + "份试卷的卷头，返回第" + (StaticPara.PaperNum - 1) + "份试卷？", "信息提示", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            try
            {
                int pSeri = StaticPara.PaperNum - 1;
                if (BaseModule.wddoc.ProtectionType != Word.WdProtectionType.wdNoProtection)
                {
                    BaseModule.wddoc.Unprotect(BaseModule.DocPassword);
                    BaseModule.wddoc.DeleteAllEditableRanges(Word.WdEditorType.wdEditorEveryone);
                }
                if (BaseModule.wddoc.Bookmarks.Exists("headTable_" + pSeri))
                {
                    BaseModule.SelectBM("headTable_" + pSeri);
                    BaseModule.wdapp.Selection.Tables[1].Delete();
                }
                if (BaseModule.wddoc.Bookmarks.Exists("nxtpp_" + pSeri))
                {
                    object bmName = "nxtpp_" + pSeri;
                    BaseModule.wddoc.Bookmarks.get_Item(ref bmName).Delete();
                }
                if (StaticPara.stuName.Count > pSeri)
                {
                    StaticPara.stuName.RemoveAt(pSeri);
                }
                StaticPara.PaperNum--;
                if (StaticPara.PaperNum > 1)
                {
                    new BaseModule().ProtectPartialDoc(StaticPara.PaperNum - 1, BaseModule.wddoc);
                    BaseModule.wdapp.ActiveWindow.View.ShadeEditableRanges = 0;
                    LockDataGridCell();
                }
                else
                {
                    ucDataGrid.dGridView.ReadOnly = false;
                    ucDataGrid.UpdateFormat();
                }
                btn_back.Text = StaticPara.PaperNum > 1 ? "上一步" : "返回设置";
                uc_MsgTit.writeMsg(MessageType.Pass, "已返回第" + StaticPara.PaperNum + "份试卷。", Color.Black);
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                uc_MsgTit.writeMsg(MessageType.Error, "返回上一份试卷出错。", Color.Black);
            }
        }

        /// <summary>
        /// 从导出确认回到编辑：解除只读保护，答案确认面板换回小题表格
        /// </summary>
        public void BackDgrid()
        {
            try
            {
                if (BaseModule.wddoc.ProtectionType != Word.WdProtectionType.wdNoProtection)
                {
                    BaseModule.wddoc.Unprotect(BaseModule.DocPassword);
                    BaseModule.wddoc.DeleteAllEditableRanges(Word.WdEditorType.wdEditorEveryone);
                }
                if (RibbonX.ppmode != 0 && StaticPara.PgCircle != 2)
                {
                    ScanCardDoc fixApage = new ScanCardDoc();
                    fixApage.ExchangeLayout(StaticPara.PgCircle == 4 ? "A3_2" : "A3_3", "A4", false);
                }
                if (uc_AnsData != null)
                {
                    panel_data.Controls.Remove(uc_AnsData);
                    uc_AnsData = null;
                }
                if (!panel_data.Controls.Contains(ucDataGrid))
                {
                    panel_data.Controls.Add(ucDataGrid);
                    ucDataGrid.Dock = DockStyle.Fill;
                }
                ucDataGrid.dGridView.Enabled = true;
                ucDataGrid.Visible = true;
                ucDataGrid.UpdateFormat();
                ucDataGrid.UpdateNumSco();
                if (StaticPara.PaperNum > 1)
                {
                    LockDataGridCell();
                }
                BaseModule.wdapp.ActiveWindow.ActivePane.View.Zoom.Percentage = 100;
                btn_nxt.Text = RibbonX.ppmode == 0 ? "导出试卷" : "导出答题卡";
                EnabledOperationalZone(true, true, true, true);
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region 表格事件
        /// <summary>
        /// 鼠标进入单元格：在单元格上放置该行的编辑按钮（由 Btn_Click 处理）
        /// </summary>
        public void dGrid_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || ScanChange.is_Add || !dGrid.Enabled)
            {
                return;
            }
            if (btn_nxt.Text == "确认导出" || btn_nxt.Text == "重新导出" || btn_nxt.Text == "确认修改")
            {
                return;
            }
            try
            {
                RemoveGridControls();
                string tit = dGrid.Rows[e.RowIndex].Cells[1].Value.ToString();
                Button newBtn = null;
                if (tit.StartsWith("0."))
                {
                    if (e.ColumnIndex == 0 && RibbonX.ppmode == 2)
                    {
                        newBtn = AddCellButton("edit_tit1sty", e.ColumnIndex, e.RowIndex, null);
                        newBtn.Text = "修改";
                    }
                    else if (e.ColumnIndex == 0 && RibbonX.ppmode == 1)
                    {
                        newBtn = AddCellButton("edit_changename", e.ColumnIndex, e.RowIndex, null);
                        newBtn.Text = "改名";
                    }
                    else if (e.ColumnIndex == 2 && RibbonX.ppmode > 0)
                    {
                        newBtn = AddCellButton("edit_num", e.ColumnIndex, e.RowIndex, null);
                        newBtn.Text = "小题";
                    }
                    else if (e.ColumnIndex == 2 && StaticPara.SpecialTest != 1)
                    {
                        // 模式一：整个大题改题型（ucChangeTit2Sty → IfM1Refresh / M1Refresh），如小题行的题型按钮
                        newBtn = AddCellButton("edit_changeSty", e.ColumnIndex, e.RowIndex, null);
                        newBtn.Text = "题型";
                    }
                }
                else
                {
                    int type = int.Parse(dGrid.Rows[e.RowIndex].Cells[13].Value.ToString());
                    if (e.ColumnIndex == 2 && StaticPara.SpecialTest != 1)
                    {
                        newBtn = AddCellButton("edit_changeSty", e.ColumnIndex, e.RowIndex, null);
                        newBtn.Text = "题型";
                    }
                    else if (e.ColumnIndex == 4 && BaseModule.s_Between(type, 1000, 2000) && RibbonX.ppmode > 0)
                    {
                        newBtn = AddCellButton("edit_Conf", e.ColumnIndex, e.RowIndex, null);
                        newBtn.Text = "空长";
                    }
                    else if (e.ColumnIndex == 3 && (BaseModule.s_Between(type, 1000, 2000) && StaticPara.SubTitInfoDict[tit].AIblanks > 1 || BaseModule.s_Between(type, 4000, 6000)))
                    {
                        Button sco = AddCellButton("edit_sco", e.ColumnIndex, e.RowIndex, null);
                        sco.Text = "分数";
                        sco.Tag = tit;
                        sco.Click += new EventHandler(btn_Sco_Click);
                    }
                    else if (e.ColumnIndex == 5 && type == 7001)
                    {
                        Button sat = AddCellButton("edit_Rules", e.ColumnIndex, e.RowIndex, null);
                        sat.Text = "答案";
                        sat.Tag = tit;
                        sat.Click += new EventHandler(btn_SATans_Click);
                    }
                    else if (e.ColumnIndex == 6 && StaticPara.SpecialTest == 0)
                    {
                        Button know = AddCellButton("edit_know", e.ColumnIndex, e.RowIndex, null);
                        know.Text = "知识点";
                        know.Tag = tit.Replace('.', '_');
                        currentRowIdx = e.RowIndex;
                        know.Click += new EventHandler(btn_Know_Click);
                    }
                    else
                    {
                        addRulesBasiceButton(dGrid[e.ColumnIndex, e.RowIndex]);
                    }
                }
                if (newBtn != null)
                {
                    newBtn.Tag = tit;
                    newBtn.Click += new EventHandler(Btn_Click);
                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 双击行：在 Word 中定位到该大题标题或小题
        /// </summary>
        public void dGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || ScanChange.is_Add)
            {
                return;
            }
            try
            {
                string tit = dGrid.Rows[e.RowIndex].Cells[1].Value.ToString();
                if (tit.StartsWith("0."))
                {
                    int seri = int.Parse(tit.Split('.')[1]);
                    if (RibbonX.ppmode == 0)
                    {
                        if (BaseModule.wddoc.Bookmarks.Exists("tit1_" + seri))
                        {
                            BaseModule.SelectBM("tit1_" + seri);
                        }
                    }
                    else
                    {
                        base_RefershTitInfo.SelTit1BookMark(seri);
                    }
                }
                else
                {
                    HighlightSub(tit);
                }
                BaseModule.wdapp.ScreenUpdating = true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 右键小题行：弹出小题菜单（删除、上方/下方添加、重新识别、识别二级小题）
        /// </summary>
        public void dGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || e.RowIndex < 0 || ScanChange.is_Add)
            {
                return;
            }
            if (btn_nxt.Text == "确认导出" || btn_nxt.Text == "重新导出")
            {
                return;
            }
            string tit = dGrid.Rows[e.RowIndex].Cells[1].Value.ToString();
            if (tit.StartsWith("0."))
            {
                return;
            }
            RemoveGridControls();
            dGrid.ClearSelection();
            dGrid.Rows[e.RowIndex].Selected = true;
            contextMS_List.Tag = tit;
            contextMS_object.Tag = tit;
            contextMS_List.Show(Control.MousePosition.X, Control.MousePosition.Y);
        }
        #endregion

        /// <summary>
        /// 开启关闭流程按钮与表格（特殊试卷流程用）
        /// </summary>
        public void EnabledOperationalZone(bool is_Enable)
        {
            EnabledOperationalZone(is_Enable, is_Enable, true, is_Enable);
        }
    }
}
