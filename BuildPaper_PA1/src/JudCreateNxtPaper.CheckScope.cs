using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1 {
    public partial class JudCreateNxtPaper {
        /// <summary>
        /// 答题卡（ppmode 1、2）小题范围检查。ctl 0：每道小题都在一份试卷之内，返回空串，否则返回提示；
        /// ctl 1：返回前 PaperNum-1 份（已保护的）试卷中最后一道小题的题号，供表格锁定。
        /// </summary>
        public string CheckScope(int ctl) {
            string lastTit = "";
            try {
                foreach (SubTitInfo subtit in StaticPara.subTitLst) {
                    if (subtit.tit1tit2seri.StartsWith("0.")) continue;
                    Range rng = RibbonX.ppmode == 0 ? StaticPara.TitScopeRng[subtit.tit1seri + "." + subtit.tit2seri.Split('.')[0]]
                        : rfreshTitList.selTit2Range(subtit.tit1tit2seri, subtit.type);
                    int startPaper = PaperOfPos(rng.Start);
                    // 范围的终点不属于范围，取其前一个字符所在的试卷
                    int endPaper = PaperOfPos(Math.Max(rng.Start, rng.End - 1));
                    if (ctl == 1) {
                        if (endPaper < StaticPara.PaperNum - 1) lastTit = subtit.tit1tit2seri;
                    } else if (startPaper != endPaper) {
                        return "第" + subtit.tit1seri + "大题" + subtit.tit2seri + "小题跨越第" + (startPaper + 1) + "、" + (endPaper + 1) + "份试卷，请调整格式。";
                    }
                }
            } catch (Exception e) {
                ThisAddIn.log.WirteLog(MessageType.Error, "检查出错：" + e.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (ctl != 1) return "检查小题范围出错，请重试。";
            }
            return ctl == 1 ? lastTit : "";
        }

        /// <summary>
        /// 模式一小题范围检查：小题不能跨越两份试卷。ctl 0 检查已有各份试卷之间的分界（超出最后一份的页数另有提示）；
        /// ctl 1 只检查即将创建的第 PaperNum 份试卷的起始分界。返回空串表示正确，否则为提示。
        /// </summary>
        public string CheckScopeM1(int ctl = 0) {
            try {
                RefreshWord();
                foreach (KeyValuePair<string, Range> scope in StaticPara.TitScopeRng) {
                    if (scope.Key.StartsWith("0.")) continue;
                    int startPaper = PaperOfPos(scope.Value.Start);
                    // 范围的终点不属于范围，取其前一个字符所在的试卷
                    int endPaper = PaperOfPos(Math.Max(scope.Value.Start, scope.Value.End - 1));
                    if (startPaper == endPaper) continue;
                    if (startPaper < StaticPara.PaperNum - 1 && (ctl == 0 || endPaper >= StaticPara.PaperNum - 1)) {
                        return "第" + scope.Key + "小题跨越第" + (startPaper + 1) + "、" + (endPaper + 1) + "份试卷，请调整格式后重试。";
                    }
                }
            } catch (Exception e) {
                ThisAddIn.log.WirteLog(MessageType.Error, "检查出错：" + e.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                return "检查小题范围出错，请重试。";
            }
            return "";
        }

        /// <summary>
        /// 检查文档中每个手写判分格（判分标记为 0 的大题中的解答题，RefreshTitInfo.ArtificialMarkCalc 所画的分数框）是否存在且未被修改。返回空串表示正确，否则为提示。
        /// </summary>
        public string CheckCells(Document doc) {
            wddoc = doc;
            foreach (SubTitInfo subtit in StaticPara.subTitLst) {
                if (subtit.tit1tit2seri.StartsWith("0.") || !s_Between(subtit.type, 4000, 6000)) continue;
                if (StaticPara.MarkingStyle == "Online" || StaticPara.TitInfoDict[subtit.tit1seri].tit2scotag != 0) continue;
                string rets = CheckCellsMan(subtit);
                if (rets != "") return rets;
            }
            return "";
        }

        /// <summary>
        /// 文档位置所在的试卷序号（从 0 起），每份试卷 PgCircle 页
        /// </summary>
        private int PaperOfPos(int pos) {
            Range rng = wddoc.Range();
            rng.Start = pos;
            rng.End = pos;
            int page = (int)rng.Information[WdInformation.wdActiveEndPageNumber];
            return (page - 1) / StaticPara.PgCircle;
        }
    }
}
