/*
 * Regenerates the Word paper after its settings and question data were edited, using two static
 * stores: StaticMedian holds the edited values and StaticPara the saved ones. InterimSave copies
 * StaticPara into StaticMedian. AfreshBulidMedian later compares the two stores and lists the keys
 * that need rework in StaticPara.ToBeRevised. It then calls InvariantSave to move the edited
 * settings into StaticPara, rebuilds StaticPara's question dictionaries from StaticMedian,
 * recomputes score tags and rebuilds the document with CreatePaper (ppmode 0) or CreatePaperCard
 * (other modes). Errors are logged and shown on the message panel rather than thrown to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using System.Drawing;


namespace BuildPaper_PA1
{
    public partial class AfreshBulid : BaseModule
    {
        public event CloseChangeName changeName;
        /// <summary>
        /// Signature for changeName handlers; tit1 defaults to 0 when a caller leaves it out.
        /// </summary>
        public delegate void CloseChangeName(string newName, int tit1 = 0);

        /// <summary>
        /// 重新生成试卷
        /// </summary>
        public void AfreshBulidMedian() {
            // Any exception in the stages below is logged and reported, and the grid refresh at
            // the end is then skipped. This includes a StaticMedian key missing from StaticPara.
            try {
                // ToBeRevised is rebuilt from empty on each run, so it reflects only the
                // differences found in this call.
                StaticPara.ToBeRevised.Clear();
                ///##1修改被修改题目于ToBeRevised
                bool IsExistCalcTit = false, IsExistBlankTit = false, IsExistJudTit = false, IsExistSelTit = false;
                // Presence flags come from the saved StaticPara data, by type-code range:
                // 1000–2000 blank, 2000–3000 selection, 3000–4000 judgment and 4000–6000
                // calculation, as the flag names put them.
                foreach (TitInfo ti in StaticPara.TitInfoDict.Values)
                {
                    if (s_Between(ti.tit1type, 1000, 2000)) IsExistBlankTit = true;
                    if (s_Between(ti.tit1type, 2000, 3000)) IsExistSelTit = true;
                    if (s_Between(ti.tit1type, 3000, 4000)) IsExistJudTit = true;
                    if (s_Between(ti.tit1type, 4000, 6000)) IsExistCalcTit = true;
                }
                // A second-level item can set a flag even when no first-level question of that
                // range exists.
                foreach (SubTitInfo sti in StaticPara.SubTitInfoDict.Values)
                {
                    if (s_Between(sti.type,1000,2000))  IsExistBlankTit = true;
                    if (s_Between(sti.type,2000,3000))  IsExistSelTit = true;
                    if (s_Between(sti.type,3000,4000))   IsExistJudTit = true;
                    if (s_Between(sti.type, 4000, 6000))
                    {
                        IsExistCalcTit = true;
                    }
                }
                // Each refresh flag stays false unless a condition below sets it. Which conditions
                // are tested depends on IsModeChanged and ppmode.
                bool IsNeedReAfreshStuNum = false, IsNeedRefreshSel = false, IsNeedRefreshJud = false, IsNeedRefreshBlank = false, IsNeedRefreshCal = false;
                bool IsModeChanged = false;
                // The layout counts as changed on any difference in PaperSize, PgBoundry, PgCircle
                // or MarkingStyle. LineSeal is compared only when PgBoundry is "small"; for any
                // other value a LineSeal change alone does not count.
                if (!(StaticMedian.PaperSize == StaticPara.PaperSize && 
                    StaticMedian.PgBoundry == StaticPara.PgBoundry && StaticMedian.PgCircle == StaticPara.PgCircle
                    && (StaticMedian.PgBoundry!="small" || StaticMedian.LineSeal == StaticPara.LineSeal)) //不靠边时页面设置
                     || StaticMedian.MarkingStyle != StaticPara.MarkingStyle)   ///左右对页边距 或 页边距变化
                {
                    IsModeChanged = true;
                }

                // The per-area flags are evaluated only when the layout is unchanged or ppmode is
                // 0. Otherwise they all stay false, and later steps rely on IsModeChanged alone.
                if (!IsModeChanged || RibbonX.ppmode == 0)  //靠边切换没有太大影响(卡片填涂模式除外)
                {
                    if (StaticMedian.StuNumMode != StaticPara.StuNumMode  || StaticMedian.is_absence != StaticPara.is_absence)  //考号由管理员考生自定义位置 或 是否增加缺考标记变更？
                    {
                        IsNeedReAfreshStuNum = true;                   ///改变区域：选择填空题计算题姓名处重新设置考号，缺考标记
                    }
                    // Only the JudAns[true] entry is compared, and a difference marks only
                    // selection items, not judgment items.
                    if (IsExistSelTit && StaticMedian.JudAns[true] != StaticPara.JudAns[true] )        //正误题 单双括号 设置改变
                    {
                        IsNeedRefreshSel = true;                        ///改变区域：正误题
                    }
                    // Only the kinds actually present are marked. For example, with selection
                    // items but no judgment items, IsNeedRefreshSel becomes true and
                    // IsNeedRefreshJud false.
                    if (((IsExistJudTit || IsExistSelTit) && (StaticMedian.SelFontSize != StaticPara.SelFontSize || StaticMedian.SelectionMode != StaticPara.SelectionMode)) )       //选择、推断题字体调整
                    {
                        IsNeedRefreshJud = IsExistJudTit;                         ///改变区域：推断题
                        IsNeedRefreshSel = IsExistSelTit;
                    }
                    if (RibbonX.ppmode != 2)        //M3模式不用修改页面
                    {

                        // The score-tag comparison only matters when the edited SelectionMode is
                        // "man".
                        if ((IsExistJudTit || IsExistSelTit) && StaticMedian.SelectionMode == "man" && StaticMedian.IsExistScoTag != StaticPara.IsExistScoTag)//是否修改了默认备注
                        {
                            IsNeedRefreshJud = IsExistJudTit;                         ///改变区域：推断题
                            IsNeedRefreshSel = IsExistSelTit;
                        }
                        // Calculation areas refresh when the score-tag setting, ScoresStyle or
                        // SaveCalMsg differs.
                        if (IsExistCalcTit && (!(StaticMedian.IsExistCalcScoTag == StaticPara.IsExistCalcScoTag && StaticMedian.ScoresStyle == StaticPara.ScoresStyle)
                            || StaticMedian.SaveCalMsg != StaticPara.SaveCalMsg))//激活计算题步骤分
                        {
                            IsNeedRefreshCal = true;                        ///改变区域：计算题
                        }
                        // Blank areas are checked only in ppmode 0, and only when blank items
                        // exist.
                        if (RibbonX.ppmode == 0 && IsExistBlankTit && (StaticMedian.BlankMode != StaticPara.BlankMode || StaticMedian.sPosition != StaticPara.sPosition || StaticMedian.IsExistScoTag != StaticPara.IsExistScoTag))      //填空题记分
                        {
                            IsNeedRefreshBlank = true;
                        }
                    }
                }
                ///##2比较各道题是否被修改
                //修改被修改选做题目数据库（主要是1.题目类型修改2.记分方式修改）
                //修改被修改非选做题目数据库（主要是1.局部被修改导致需重新强制限定选空题规格 2.分值修改引起的填空斜线数）
                if (RibbonX.ppmode == 0)//卡纸考试生成试卷
                {
                    // Every key in StaticMedian.TitInfoDict must also be in
                    // StaticPara.TitInfoDict, or the indexer throws and the outer catch ends the
                    // whole regeneration.
                    foreach (KeyValuePair<int, TitInfo> ti in StaticMedian.TitInfoDict)
                    {
                        TitInfo save_ti = StaticPara.TitInfoDict[ti.Key];
                        TitInfo cur_ti = ti.Value;
                        //防止一级题修改后造成数据影响 ##题目类型修改或题型为n.0类型
                        if (cur_ti.tit1type != save_ti.tit1type || cur_ti.tit2scotag != save_ti.tit2scotag)
                        {
                            // First-level entries are listed with a "0." prefix, so key 3 becomes
                            // "0.3"; second-level entries are listed under their own key.
                            StaticPara.ToBeRevised.Add("0." + ti.Key.ToString());
                            // The break stops the check of all remaining first-level questions
                            // after the first type or score-tag change.
                            break;
                        }

                        //修改公式区
                        if (s_Between(cur_ti.tit1type, 4000, 6000))
                        {
                            //关闭计算框后重置
                            if (IsModeChanged)
                            {
                                // A calculation question is listed whenever the layout changed,
                                // even when its own data is the same.
                                StaticPara.ToBeRevised.Add("0." + ti.Key.ToString());
                            }
                        }
                    }
                    // A second-level entry whose type changed is always listed. Otherwise the
                    // kind-specific flags set above decide, together with the entry's own
                    // blankstyle.
                    foreach (KeyValuePair<string, SubTitInfo> sti in StaticMedian.SubTitInfoDict)
                    {
                        SubTitInfo save_sti = StaticPara.SubTitInfoDict[sti.Key];
                        SubTitInfo cur_sti = sti.Value;

                        //防止二级题修改后造成数据影响 同类型二级题目
                        if ((cur_sti.type) == (save_sti.type))
                        {

                            //若为选填题区域
                            //1填空题(区域)
                            if (s_Between(cur_sti.type, 1000, 2000))
                            {
                                //定制强制限定区
                                if (IsNeedRefreshBlank || cur_sti.blankstyle != save_sti.blankstyle)
                                {
                                    // Blank items are listed on a global blank refresh or when
                                    // their own blankstyle changed.
                                    StaticPara.ToBeRevised.Add(sti.Key);
                                }
                            }//2选择题区域
                            else if (s_Between(cur_sti.type, 2000, 3000) && IsNeedRefreshSel)
                            {
                                // Selection items are listed only through the global
                                // IsNeedRefreshSel flag.
                                StaticPara.ToBeRevised.Add(sti.Key);
                            }//3推断题区域
                            else if (s_Between(cur_sti.type, 3000, 4000) && IsNeedRefreshJud)
                            {
                                // Judgment items are listed only through the global
                                // IsNeedRefreshJud flag.
                                StaticPara.ToBeRevised.Add(sti.Key);
                            }//4计算题区域
                            else if (s_Between(cur_sti.type, 4000, 6000))
                            {
                                // Calculation items are listed on a calculation refresh, a
                                // blankstyle change or any layout change.
                                if (IsNeedRefreshCal || cur_sti.blankstyle != save_sti.blankstyle||IsModeChanged)
                                {
                                    StaticPara.ToBeRevised.Add(sti.Key);
                                }
                            }
                        }//与保存内容不同
                        else { StaticPara.ToBeRevised.Add(sti.Key); }
                    }
                }

                ///##3数据初始化修正
                InvariantSave();
                //清空题目数据库 用于更新题目内容
                StaticPara.TitInfoDict.Clear();
                // Both StaticPara dictionaries are emptied before the refill, so entries missing
                // from StaticMedian are dropped.
                StaticPara.SubTitInfoDict.Clear();

                // Each first-level entry is copied into a new TitInfo through InitTitInfo and
                // keeps its StaticMedian key.
                foreach (KeyValuePair<int, TitInfo> ti in StaticMedian.TitInfoDict)
                {
                    TitInfo g_ti = new TitInfo();
                    InitTitInfo(g_ti, ti.Value);
                    StaticPara.TitInfoDict.Add(ti.Key, g_ti);
                }

                foreach (KeyValuePair<string, SubTitInfo> sti in StaticMedian.SubTitInfoDict)
                {

                    SubTitInfo g_sti = new SubTitInfo();
                    InitSubTitInfo(g_sti, sti.Value);
                    // The new key is the copied tit1tit2seri, not the StaticMedian key. Two
                    // entries with the same tit1tit2seri would make Add throw.
                    StaticPara.SubTitInfoDict.Add(g_sti.tit1tit2seri, g_sti);
                }
                // subTitLst is replaced by a BindingList that holds the same SubTitInfo objects as
                // SubTitInfoDict. CreatePaper relies on this when it removes an item from both.
                StaticPara.subTitLst = new System.ComponentModel.BindingList<SubTitInfo>(StaticPara.SubTitInfoDict.Values.ToList());

                ///##4设置新内容  创建试卷 调用与刷新信息
                RefreshTitInfo refreshTndic = new RefreshTitInfo();
                // Called on the rebuilt data before RefreshInit and CreatePaperCard, which walk
                // the dictionaries by position.
                refreshTndic.ReFormSubTitDicSort();
                
                //预处理计算题 判断步骤分是否需要变化
                if (RibbonX.ppmode < 2)
                {
                    // ppmode 0 and 1 recompute score tags with RefreshInit. ppmode 0 then rebuilds
                    // with CreatePaper, ppmode 1 with CreatePaperCard.
                    RefreshInit();

                    //更新数据后创建试卷 过滤器未运行过(收集计算题起始行以便插入步骤分)
                    if (RibbonX.ppmode != 0)
                    { 
                        CreatePaperCard(); 
                    }
                    else
                    { 
                        CreatePaper(); 
                    }
                    
                }
                else
                { 
                    // Higher ppmode values only recompute step scores before the card rebuild.
                    RefreshInitM3();   
                    CreatePaperCard();
             
                }
                // CreatePaper and CreatePaperCard catch their own errors, so the grid is still
                // rebound and refreshed when the rebuild fails.
                RibbonX.uc_Main.ucDataGrid.BindData();
                RibbonX.uc_Main.ucDataGrid.UpdateNumSco();
                RibbonX.uc_Main.ucDataGrid.UpdateFormat();
            } catch (Exception err) {
                ThisAddIn.log.WirteLog(MessageType.Error, err.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "重新生成试卷出错。", Color.Black);
            }
        }
        /// <summary>
        /// Snapshots StaticPara's settings and question data into StaticMedian. The questions go
        /// into newly created TitInfo and SubTitInfo objects filled by InitTitInfo and
        /// InitSubTitInfo.
        /// </summary>
        public void InterimSave()
        {
            StaticMedian.MarkingStyle = StaticPara.MarkingStyle;  //new新增单双括号选项
            StaticMedian.SpecialTest = StaticPara.SpecialTest;  //是否专项训练部分
            StaticMedian.sCourse = StaticPara.sCourse;
            StaticMedian.schoolType = StaticPara.schoolType;
            StaticMedian.SelFontSize = StaticPara.SelFontSize;
            StaticMedian.SaveCalMsg = StaticPara.SaveCalMsg;
            StaticMedian.PaperType = StaticPara.PaperType;
            StaticMedian.StuNumMode = StaticPara.StuNumMode; //new新增考号模式
            StaticMedian.PaperSize = StaticPara.PaperSize; //new新增考号模式
            StaticMedian.PgCircle = StaticPara.PgCircle;   //new新增左右对页
            StaticMedian.totalpgs = StaticPara.totalpgs;
            StaticMedian.LineSeal = StaticPara.LineSeal;
            StaticMedian.SelectionMode = StaticPara.SelectionMode;
            StaticMedian.CalcMode = StaticPara.CalcMode;
            StaticMedian.ScoresStyle = StaticPara.ScoresStyle;
            StaticMedian.BlankMode = StaticPara.BlankMode;
            StaticMedian.PgBoundry = StaticPara.PgBoundry;  //new靠边页模式
            StaticMedian.sPosition = StaticPara.sPosition;  //new靠边位置
            StaticMedian.IsExistScoTag = StaticPara.IsExistScoTag;
            StaticMedian.IsExistCalcScoTag = StaticPara.IsExistCalcScoTag;  //new计算题记录分
            StaticMedian.CalcLevel = StaticPara.CalcLevel;  //new 计算题公式难度分类
            StaticMedian.ifSel = StaticPara.ifSel;        //是否有客观题 相当于替代IsExistSelTit bool
            StaticMedian.ifJud = StaticPara.ifJud;        //是否有判断题 替代IsExistJudTit bool
            StaticMedian.ifAI = StaticPara.ifAI;          //是否有非选做题 替代IsExistScoTagAI bool
            StaticMedian.ifOutline = StaticPara.ifOutline;  //是否有大题(选填、非选做、判断)
            StaticMedian.BlankAI = StaticPara.BlankAI;  //填空题记分方式
            StaticMedian.CalcAI = StaticPara.CalcAI;  //计算题记分方式
            StaticMedian.SelDirection = StaticPara.SelDirection;    //选做题记分方式
            StaticMedian.BlankDirection = StaticPara.BlankDirection;  //填空题记分方式
            // An empty AI_chars is replaced by a new one-entry dictionary with key "" and value 0,
            // so StaticMedian.AI_chars never has zero entries after this.
            if (StaticPara.AI_chars.Count > 0)
            {
                StaticMedian.AI_chars = StaticPara.AI_chars;  //答题卡模式 1试题2答题卡
            }
            else
            {
                StaticMedian.AI_chars = new Dictionary<string, int>();
                StaticMedian.AI_chars.Add("", 0);
            }
            StaticMedian.docNum = StaticPara.docNum;  //new
            StaticMedian.docName = StaticPara.docName;  //new文档名 原以File方式 为何不兼容
            StaticMedian.testObj = StaticPara.testObj;  //new录入试卷管理员
            StaticMedian.stuNums = StaticPara.stuNums;
            StaticMedian.saveFolder = StaticPara.saveFolder;  //new
            StaticMedian.qrID = StaticPara.qrID;              //new“二维码中区分试卷的数字ID”
            StaticMedian.PaperWidth = StaticPara.PaperWidth;
            StaticMedian.SaveCalMsg = StaticPara.SaveCalMsg;
            StaticMedian.SelFontSize = StaticPara.SelFontSize;
            StaticMedian.IsExtraTag = StaticPara.IsExtraTag;//：卡考试是否使用附加标记 
            // JudAns is cleared and refilled with exactly the true and false keys.
            // StaticPara.JudAns must hold both, or the indexer throws.
            StaticMedian.JudAns.Clear();
            StaticMedian.JudAns.Add(true, StaticPara.JudAns[true]);
            StaticMedian.JudAns.Add(false, StaticPara.JudAns[false]);
            StaticMedian.is_absence = StaticPara.is_absence;
            // The question dictionaries are cleared first, so the snapshot holds only StaticPara's
            // current entries.
            StaticMedian.TitInfoDict.Clear(); //清空
            StaticMedian.SubTitInfoDict.Clear();

            foreach (KeyValuePair<int, TitInfo> ti in StaticPara.TitInfoDict) {
                TitInfo s_ti = new TitInfo();
                InitTitInfo(s_ti, ti.Value);
                StaticMedian.TitInfoDict.Add(ti.Key, s_ti);
            }
            foreach (KeyValuePair<string, SubTitInfo> sti in StaticPara.SubTitInfoDict) {
                // Entries whose key starts with "0." are left out of the snapshot. The copied
                // entries are keyed by their own tit1tit2seri.
                if (sti.Key.StartsWith("0."))//不保存站位的0.开头类别
                {                    continue;                }
                SubTitInfo s_sti = new SubTitInfo();
                InitSubTitInfo(s_sti, sti.Value);
                StaticMedian.SubTitInfoDict.Add(s_sti.tit1tit2seri, s_sti);
            }
        }
        /// <summary>
        /// Commits the edited settings from StaticMedian into StaticPara, then reloads
        /// StaticMedian's settings from the PaperMsgJson that getPaperMsgJson fills. Question
        /// dictionaries are not touched here.
        /// </summary>
        public void InvariantSave()
        {
            PaperMsgJson ppmj = new PaperMsgJson();
            ReSavePaper rsp = new ReSavePaper();
            // ppmj is filled before any StaticPara value below is overwritten.
            rsp.getPaperMsgJson(ppmj, false); //true保存

            StaticPara.MarkingStyle = StaticMedian.MarkingStyle;  //new新增
            StaticPara.SpecialTest = StaticMedian.SpecialTest;  //是否专项训练部分
            StaticPara.sCourse = StaticMedian.sCourse;
            StaticPara.schoolType = StaticMedian.schoolType;

            StaticPara.PaperType = StaticMedian.PaperType;
            StaticPara.StuNumMode = StaticMedian.StuNumMode; //new
            StaticPara.PaperSize = StaticMedian.PaperSize; //new新增考号模式
            StaticPara.PgCircle = StaticMedian.PgCircle;   //new新增左右对页
            StaticPara.totalpgs = StaticMedian.totalpgs;
            StaticPara.LineSeal = StaticMedian.LineSeal;
            StaticPara.SelectionMode = StaticMedian.SelectionMode;
            StaticPara.CalcMode = StaticMedian.CalcMode;    //new
            StaticPara.ScoresStyle = StaticMedian.ScoresStyle;
            StaticPara.BlankMode = StaticMedian.BlankMode;  //new
            StaticPara.PgBoundry = StaticMedian.PgBoundry;   //new靠边页模式
            StaticPara.sPosition = StaticMedian.sPosition;    //new靠边位置
            StaticPara.IsExistScoTag = StaticMedian.IsExistScoTag;
            StaticPara.IsExistCalcScoTag = StaticMedian.IsExistCalcScoTag;  //new计算题记录分
            StaticPara.CalcLevel = StaticMedian.CalcLevel;  //new 计算题公式难度分类
            StaticPara.ifSel = StaticMedian.ifSel;  //new是否有客观题 相当于替代IsExistSelTitbool
            StaticPara.ifJud = StaticMedian.ifJud;  //new是否有判断题 替代 IsExistJudTit bool
            StaticPara.ifAI = StaticMedian.ifAI;    //new 是否有非选做题 替代 IsExistScoTagAIbool
            StaticPara.ifOutline = StaticMedian.ifOutline;  //是否有大题(选填、非选做、判断)
            StaticPara.BlankAI = StaticMedian.BlankAI;   //new填空题记分方式
            StaticPara.CalcAI = StaticMedian.CalcAI;    //new计算题记分方式
            StaticPara.SelDirection = StaticMedian.SelDirection; //new选做题记分方式
            StaticPara.BlankDirection = StaticMedian.BlankDirection;  //new填空题排版方式


            // docNum, saveFolder and qrID are not copied into StaticPara here; only StaticMedian
            // receives them from ppmj further down.
            StaticPara.AI_chars = StaticMedian.AI_chars;  //答题卡模式 1试题2答题卡
            StaticPara.docName = StaticMedian.docName;  //new文档名 原以File方式 为何不兼容
            StaticPara.testObj = StaticMedian.testObj;  //new录入试卷管理员
            StaticPara.stuNums = StaticMedian.stuNums;
            StaticPara.PaperWidth = StaticMedian.PaperWidth;
            StaticPara.SelFontSize = StaticMedian.SelFontSize;
            StaticPara.SaveCalMsg = StaticMedian.SaveCalMsg;
            // The JudAns entries are set by key, which adds them if StaticPara.JudAns lacks them.
            StaticPara.JudAns[true] = StaticMedian.JudAns[true];
            StaticPara.JudAns[false] = StaticMedian.JudAns[false];
            StaticPara.is_absence = StaticMedian.is_absence;
            StaticPara.IsExtraTag = StaticMedian.IsExtraTag;//：卡考试是否使用附加标记 

            // From here on, StaticMedian's settings come from ppmj rather than from the edited
            // values just moved into StaticPara.
            StaticMedian.MarkingStyle = ppmj.MarkingStyle;  //new新增
            StaticMedian.SpecialTest = ppmj.SpecialTest;  //是否专项训练部分
            StaticMedian.sCourse = ppmj.sCourse;
            StaticMedian.schoolType = ppmj.schoolType;
            StaticMedian.SelFontSize = ppmj.SelFontSize;
            StaticMedian.SaveCalMsg = ppmj.SaveCalMsg;
            StaticMedian.PaperType = ppmj.PaperType;
            StaticMedian.StuNumMode = ppmj.StuNumMode; //new新增考号模式
            StaticMedian.PaperSize = ppmj.PaperSize; //new新增考号模式
            StaticMedian.PgCircle = ppmj.PgCircle;   //new新增左右对页
            StaticMedian.totalpgs = ppmj.totalpgs;
            StaticMedian.LineSeal = ppmj.LineSeal;
            StaticMedian.SelectionMode = ppmj.SelectionMode;
            StaticMedian.CalcMode = ppmj.CalcMode;
            StaticMedian.ScoresStyle = ppmj.ScoresStyle;
            StaticMedian.BlankMode = ppmj.BlankMode;
            StaticMedian.PgBoundry = ppmj.PgBoundry;  //new靠边页模式
            StaticMedian.sPosition = ppmj.sPosition;  //new靠边位置
            StaticMedian.IsExistScoTag = ppmj.IsExistScoTag;
            StaticMedian.IsExistCalcScoTag = ppmj.IsExistCalcScoTag;  //new计算题记录分
            StaticMedian.CalcLevel = ppmj.CalcLevel;  //new 计算题公式难度分类
            StaticMedian.ifSel = ppmj.ifSel;  //new是否有客观题 相当于替代IsExistSelTitbool
            StaticMedian.ifJud = ppmj.ifJud;  //new是否有判断题 替代 IsExistJudTit bool
            StaticMedian.ifAI = ppmj.ifAI;    //new 是否有非选做题 替代 IsExistScoTagAIbool
            StaticMedian.ifOutline = ppmj.ifOutline;
            StaticMedian.BlankAI = ppmj.BlankAI;   //new填空题记分方式
            StaticMedian.CalcAI = ppmj.CalcAI;    //new计算题记分方式
            StaticMedian.SelDirection = ppmj.SelDirection; //new选做题记分方式
            StaticMedian.BlankDirection = ppmj.BlankDirection;  //new填空题排版方式

            // Same rule as in InterimSave: an empty AI_chars becomes a one-entry dictionary.
            if (ppmj.AI_chars.Count > 0)
            {
                StaticMedian.AI_chars = ppmj.AI_chars;  //答题卡模式 1试题2答题卡
            }
            else
            {
                StaticMedian.AI_chars = new Dictionary<string, int>();
                StaticMedian.AI_chars.Add("", 0);
            }
            StaticMedian.docNum = ppmj.docNum;  //new
            StaticMedian.docName = ppmj.docName;  //new文档名 原以File方式 为何不兼容
            StaticMedian.testObj = ppmj.testObj;  //new录入试卷管理员
            StaticMedian.stuNums = ppmj.stuNums;
            StaticMedian.saveFolder = ppmj.saveFolder;  //new
            StaticMedian.qrID = ppmj.qrID;              //new“二维码中区分试卷的数字ID”
            StaticMedian.PaperWidth = ppmj.PaperWidth;
            StaticMedian.SaveCalMsg = ppmj.SaveCalMsg;
            StaticMedian.SelFontSize = ppmj.SelFontSize;
            StaticMedian.IsExtraTag = ppmj.IsExtraTag;//：卡考试是否使用附加标记 
            StaticMedian.is_absence = ppmj.is_absence;
        }

        //M3模式修改公式区
        private void RefreshInitM3()
        {
            // Recomputes step scores with RefreshScoStp for each second-level item except those
            // keyed with "0.". Unlike RefreshInit, it does not recompute score tags.
            foreach (SubTitInfo sti in StaticPara.SubTitInfoDict.Values)
            {
                if (sti.tit1tit2seri.StartsWith("0.")) { continue; }
                RefreshScoStp(sti, sti.score);
            }
        }

        /// <summary>
        /// Sets each first-level tit2scotag from the new settings first, then adjusts second-level
        /// items. The order matters because the second loop reads the parent tags written by the
        /// first.
        /// </summary>
        private void RefreshInit()
        {
            //卡模式改变(记分方式) 题目分值修改 以及修改的题目信息修正
            for (int i = 0; i < StaticPara.TitInfoDict.Count; i++)
            {
                // Entries are reached by position through a fresh list on each pass; this loop
                // adds and removes nothing.
                TitInfo tit1Info = StaticPara.TitInfoDict.Values.ToList()[i];
                if (s_Between(tit1Info.tit1type, 1000, 2000))
                {
                    // Blank questions get 0 without score tags, 2 when BlankMode is "2step", and 1
                    // otherwise.
                    tit1Info.tit2scotag = StaticPara.IsExistScoTag ? (StaticPara.BlankMode == "2step" ? 2 : 1) : 0;
                }
                else if (s_Between(tit1Info.tit1type, 2000, 4000))
                {
                    // Selection and judgment questions get 0 only when score tags are off and
                    // marking is "man". For example, tags off with "auto" still gives 1.
                    tit1Info.tit2scotag = (!StaticPara.IsExistScoTag && StaticPara.SelectionMode == "man") ? 0 : 1;
                }
                else if (s_Between(tit1Info.tit1type, 4000, 6000) || tit1Info.tit1type == 8001)
                {
                    // Calculation questions and type 8001 get 0 without calculation score tags.
                    // With them, codes in 4000–5500 and 8001 get 2 under ScoresStyle "yn", and all
                    // others get 1; for example, type 5700 with tags on and "yn" gets 1.
                    tit1Info.tit2scotag = StaticPara.IsExistCalcScoTag ? (((s_Between(tit1Info.tit1type, 4000, 5500) || tit1Info.tit1type == 8001) && StaticPara.ScoresStyle == "yn") ? 2 : 1) : 0;
                }
            }
            for (int i = 0; i < StaticPara.SubTitInfoDict.Count; i++)
            {
                SubTitInfo sti = StaticPara.SubTitInfoDict.Values.ToList()[i];

                if (sti.tit1tit2seri.StartsWith("0.")) { continue; }
                // Items whose parent tag is 2 keep their calculation setup. The lookup throws if
                // tit1seri has no first-level entry.
                if (StaticPara.TitInfoDict[sti.tit1seri].tit2scotag != 2)
                {
                    if (s_Between(sti.type, 4000, 6000))
                    {
                        // The mode passed to InitSubTitInfo is 1 when the parent tag is 0, 2 when
                        // ScoresStyle is "yn", and 0 otherwise. For example, parent tag 1 with
                        // "yn" gives 2, and parent tag 1 with another style gives 0.
                        InitSubTitInfo(sti, StaticPara.TitInfoDict[sti.tit1seri].tit2scotag == 0 ? 1 : StaticPara.ScoresStyle == "yn" ? 2 : 0, 0);
                    }
                }
                //页面模式为选做题-逐一批改->自动批改 并且二级题之前的选做方式为逐一批改，则可能需要将sti.rightans 赋值于默认答案中
                if (s_Between(sti.type, 2000, 4000) && StaticPara.SelectionMode == "auto" && StaticMedian.SelectionMode == "man"
                    && string.IsNullOrEmpty(sti.rightans))
                {
                    // Applies only when switching from "man" to "auto" with no stored answer.
                    // Codes in 2000–3000 take JudAns[true], and the rest of 2000–4000 take "A".
                    sti.rightans = s_Between(sti.type, 2000, 3000) ? StaticPara.JudAns[true] : "A";
                }
                //填写题，当记分方式变化为自动记分时
                if (s_Between(sti.type, 1000, 2000) && StaticPara.BlankMode == "auto")
                {
                    // Blank items recompute step scores only when BlankMode is "auto".
                    RefreshScoStp(sti, sti.score);
                }
            }
        }

        /// <summary>
        /// 创建试卷(数据更新后使用) 
        /// </summary>
        private void CreatePaper()
        {
            // Unprotects the document, clears annotations and sets the page size. Unless the
            // button still reads "生成试卷", it also strips old score formatting and head tables,
            // rescans, and reinserts the head and score cells.
            try
            {
                //注释:InsertScoreCell的构造既需要StaticPara.PaperNum和pgsIdx,又改变他们的值.
                //依据原算法(for语句块没有大括号)，吧 InsertScoreCell ISC 放置在了for前。
                //若无特别要求，不再修改此功能

                //关闭文档保护
                if (wddoc.ProtectionType == WdProtectionType.wdAllowOnlyReading)
                {
                    // Read-only protection is lifted with BaseModule.DocPassword because the edits
                    // below need an editable document.
                    object pwd = BaseModule.DocPassword;
                    wddoc.Unprotect(ref pwd);
                }
                //清空原注释避免后台钩子报错
                RefreshWord();
                DelAllLook();
                
                InsertScoreCell ISC = new InsertScoreCell();
                ScanDoc SD = new ScanDoc();
                
                //修改判断按钮提示测试
                if (RibbonX.uc_Main.btn_nxt.Text != "生成试卷")
                {
                    // The loop walks by position over a fresh list each pass, since entries can be
                    // re-keyed or removed inside it.
                    for (int i = 0; i < StaticPara.SubTitInfoDict.Count; i++)
                    {
                        SubTitInfo sti = StaticPara.SubTitInfoDict.Values.ToList()[i];
                        if (sti.tit1tit2seri.StartsWith("0.")) { continue; }
                        //删除填空分；去除部分一级题号，在选空
                        ISC.RemoveFormatted(sti.tit1tit2seri, false);
                        //去除二级题号
                        if (StaticPara.TitInfoDict[sti.tit1seri].tit2scotag != 0 && s_Between(sti.type,1000,2000) && sti.type!=1101 &&
                            sti.tit1tit2seri.Split('.').Count() == 3)
                        {
                            // Only blank items other than type 1101 are reshaped here, and only
                            // when their parent has a score tag and their key has three
                            // dot-separated parts.
                            if (sti.tit1tit2seri.EndsWith(".1"))
                            {//原1.5改为1.1
                                StaticPara.SubTitInfoDict.Remove(sti.tit1tit2seri);
                                // For example, key "3.2.1" with tit2seri "2.1" becomes key "3.2"
                                // with tit2seri "2". The entry is removed and re-added so its
                                // dictionary key matches.
                                sti.tit1tit2seri = sti.tit1seri + "."+sti.tit2seri.Split('.')[0];
                                sti.tit2seri = sti.tit2seri.Split('.')[0];
                                StaticPara.SubTitInfoDict.Add(sti.tit1tit2seri, sti);
                            }
                            else
                            {
                                // Other three-part blank items, such as "3.2.2", are dropped from
                                // both SubTitInfoDict and subTitLst.
                                StaticPara.SubTitInfoDict.Remove(sti.tit1tit2seri);
                                StaticPara.subTitLst.Remove(sti);
                                // Stepping i back makes the entry that moved into this position
                                // get processed rather than skipped.
                                i--;
                            }                            
                        }
                    }
                    //删除单元格内学号
                    for (int p = 0; p < StaticPara.PaperNum; p++)
                    {
                        try
                        {
                            // Each page's head table is found through the bookmark "headTable_"
                            // plus the page index. A failure is logged, and the remaining pages
                            // are still processed.
                            SelectBM("headTable_" + p);
                            wdapp.Selection.Tables[1].Delete();                            
                        }
                        catch (Exception ex)
                        {
                            ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                        }
                    }
                    // Names are cleared once, after all head tables are gone.
                    StaticPara.stuName.Clear();
                }

                //设置页面大小
                if (StaticPara.PgCircle == 6) //3合1
                {
                    // PgCircle 6 selects "A3_3", 4 selects "A3_2", and any other value selects
                    // "A4".
                    RibbonX.uc_Main.PageSetupFunc("A3_3", wddoc);
                }
                else if (StaticPara.PgCircle == 4)  //对折横版A3
                {
                    RibbonX.uc_Main.PageSetupFunc("A3_2", wddoc);
                }
                else
                {//16K格式
                    RibbonX.uc_Main.PageSetupFunc("A4", wddoc);
                }


                if (RibbonX.uc_Main.btn_nxt.Text != "生成试卷")
                {
                    SD.ReObjectiveScan();       //以修改后题目信息为据生成目录、扫描、保存计算题分值
                    StaticPara.PaperNum = 1;  //将试卷数量置为1，避免序号重用现象影响接下来的操作
                    RibbonX.uc_Main.InsertPaperHead();  //卷头已随学号删除，重新插入
                    // Runs after PaperNum is reset to 1 and the head is reinserted.
                    ISC.InsertCellsFlow();      //插入分值框
                    RibbonX.uc_Main.ucDataGrid.UpdateFormat();
                    // Later runs compare this text with "生成试卷", so after this they take the
                    // cleanup path again.
                    RibbonX.uc_Main.btn_nxt.Text = "导出试卷";
                }
            }
            catch (Exception err)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, err.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "重新生成试卷出错，试卷更新错误。\n请重新修改试卷信息，并重新生成试卷。", Color.Black);
            }
        }
        /// <summary>
        /// 创建试卷(数据更新后使用) 答题卡
        /// 思路： 
        ///      进入仿CreatePaper 构造SubTitInfo最后的TitInfoDict ；
        ///      对原有计算题进行清空操作；
        ///      创建页面
        ///      进入仿CreatePaper创建页面；原有的计算题版面会自动创建（有些溢出到下页）
        ///      修改公式区；
        ///      修改学号区；
        ///      重新上锁
        /// </summary>
        private void CreatePaperCard()
        {
            // Rebuilds the whole document: saves calculation content, deletes everything, sets the
            // page size and lays out each first-level question with ReFormatWord. It then restores
            // the student-number block (ppmode 2 with no questions) or relocks the first table
            // (ppmode 1).
            try
            {
                // The protection check below reads wddoc, so a missing document reference is
                // refreshed first.
                if (wddoc == null) { RefreshWord(); }
                //关闭文档保护
                if (wddoc.ProtectionType == WdProtectionType.wdAllowOnlyReading)
                {
                    object pwd = BaseModule.DocPassword;
                    wddoc.Unprotect(ref pwd);
                }
                //注释:InsertScoreCell的构造既需要StaticPara.PaperNum和pgsIdx,又改变他们的值.
                //依据原算法，吧 RefreshTitInfo RTI 放置在了for前。
                //若无特别要求，不再修改此功能
                RefreshTitInfo RTI = new RefreshTitInfo();
                //在清空页面前将计算题内容存入StaticPara.SubTitInfoDict
                for (int i = 0; i < StaticPara.SubTitInfoDict.Count; i++)
                {
                    SubTitInfo sti = StaticPara.SubTitInfoDict.Values.ToList()[i];
                    if (sti.tit1tit2seri.StartsWith("0.")) { continue; }
                    // Calculation items in 4000–5500 are stored with SaveOldCalc here because the
                    // whole document text is deleted further down.
                    if (s_Between(sti.type, 4000, 5500))
                    {
                        RTI.SaveOldCalc(sti, 0);
                    }
                }
                //清空原注释避免后台钩子报错
                RefreshWord();
                DelAllLook();
                // Deletes the entire document content; everything after this rebuilds from
                // StaticPara.
                wddoc.Range(Start: System.Type.Missing, End: System.Type.Missing).Delete(Unit: System.Type.Missing, Count: System.Type.Missing);

                StaticPara.stuName.Clear();

                //设置页面大小
                if (StaticPara.PgCircle == 6) //3合1
                {
                    RibbonX.uc_Main.PageSetupFunc("A3_3", wddoc);
                }
                else if (StaticPara.PgCircle == 4)  //对折横版A3
                {
                    RibbonX.uc_Main.PageSetupFunc("A3_2", wddoc);
                }
                else
                {//16K格式
                    RibbonX.uc_Main.PageSetupFunc("A4", wddoc);
                }
                // First-level keys must run from 1 to Count. A gap makes the indexer throw, and
                // the catch ends the rebuild.
                for (int i = 1; i <= StaticPara.TitInfoDict.Count; i++)//取得的大题数
                {
                    RTI.ReFormatWord(i, 0, StaticPara.TitInfoDict[i].tit1type);
                }
                //若无可编辑区（原卡片模式已删除内容）
                if (StaticPara.TitInfoDict.Count == 0 && RibbonX.ppmode == 2)
                {
                    wddoc.Select();
                    // The student-number block, using saveFolder + "qr0.png", is inserted only
                    // when no "qr1" bookmark exists. It is followed by a new paragraph with
                    // 5-point line spacing.
                    if (!wddoc.Bookmarks.Exists("qr1"))//若不存在创建part1
                    {
                        InsertScoreCell ISC1 = new InsertScoreCell();
                        ISC1.Insert4StuNum(StaticPara.docName, StaticPara.saveFolder + "qr0.png", StaticPara.stuNums, 0, wddoc);
                        wdapp.Selection.EndKey(WdUnits.wdStory);//光标移到part1末位
                        wdapp.Selection.TypeParagraph();
                        wdapp.Selection.ParagraphFormat.LineSpacing = (float)(5);
                    }
                    wdapp.Selection.EndKey(WdUnits.wdStory);//光标移文末
                }//无大题
                else if (RibbonX.ppmode == 1)//有大题
                {
                    SelectBM("p" + 1);
                    Microsoft.Office.Interop.Word.Table tb0 = wdapp.Selection.Tables[1];

                    // The controls are copied to a list first because deleting or ungrouping them
                    // changes the live collection. Each is unlocked before the change; picture
                    // controls are deleted and all others ungrouped.
                    foreach (Microsoft.Office.Interop.Word.ContentControl cc in tb0.Range.ContentControls.Cast<Microsoft.Office.Interop.Word.ContentControl>().ToList())
                    {
                        cc.LockContentControl = false;
                        if (cc.Type == WdContentControlType.wdContentControlPicture)
                        {
                            cc.Delete(false);
                        }
                        else
                        {
                            cc.Ungroup();
                        }
                    }

                    //清空表格内容 
                    SelectBM("p" + 1);
                    // The table is fetched again through the bookmark "p1" after its controls
                    // changed, then LockPaperMsg is applied with stuNums.
                    Microsoft.Office.Interop.Word.Table tb = wdapp.Selection.Tables[1];
                    RTI.LockPaperMsg(tb, StaticPara.stuNums);

                }
                // PaperNum is reset to 1 whichever branch ran above, including ppmode 2 with
                // questions, where neither branch runs.
                StaticPara.PaperNum = 1;

                // Marks the document as a card; later runs read this button text.
                RibbonX.uc_Main.btn_nxt.Text = "导出答题卡";
            }
            catch (Exception err)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, err.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "重新生成试卷出错，试卷更新错误。\n请重新修改试卷信息，并重新生成试卷。", Color.Black);
            }
        }
    }
}
