using System;
using System.IO;
using System.Linq;

namespace BuildPaper_PA1
{
    public partial class ReCreatPaper
    {
        /// <summary>
        /// 重新编辑：读取保存目录中的 JSON_History.txt，恢复试卷设置、大题和小题。
        /// is_Resume 为真（暂存后继续制作、M T 重建）时还恢复保存时的流程状态和待修改的小题。
        /// 出错时在消息框写入错误。
        /// </summary>
        public void ReReadPaperMsg(string preSaveFolder, bool is_Resume = false)
        {
            try
            {
                PaperMsgJson paperJson = JsonHelper.FromJsonTo<PaperMsgJson>(File.ReadAllText(preSaveFolder.TrimEnd('\\') + "\\JSON_History.txt"));
                StaticPara.subTitLst.Clear();
                StaticPara.TitInfoDict.Clear();
                StaticPara.TitScopeRng.Clear();
                setPaperMsgJson(paperJson, is_Resume);
                foreach (TitSaveJson titSave in paperJson.titlist)
                {
                    TitInfo ti = new TitInfo();
                    setTitSaveJson(titSave, ti);
                    StaticPara.TitInfoDict.Add(ti.tit1seri, ti);
                }
                StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);
                // 重新编辑时临时目录已清空，不再切图：导出用的源试卷（按本次试卷编号命名）和小题图片取自原试卷的保存目录
                string ori = preSaveFolder.TrimEnd('\\') + "\\Word\\" + paperJson.qrID + "_ori.docx";
                if (File.Exists(ori))
                {
                    File.Copy(ori, StaticPara.tempFolder + StaticPara.qrID + "_ori.docx", true);
                }
                string prePics = preSaveFolder.TrimEnd('\\') + "\\Sub_Pic";
                if (Directory.Exists(prePics))
                {
                    Directory.CreateDirectory(StaticPara.saveFolder + "Sub_Pic");
                    foreach (string pic in Directory.GetFiles(prePics))
                    {
                        string to = StaticPara.saveFolder + "Sub_Pic\\" + Path.GetFileName(pic);
                        if (!File.Exists(to)) File.Copy(pic, to);
                    }
                }
                if (paperJson.stuName != null)
                {
                    StaticPara.stuName = paperJson.stuName;
                }
                if (is_Resume)
                {
                    if (paperJson.ToBeRevised != null)
                    {
                        StaticPara.ToBeRevised = paperJson.ToBeRevised;
                    }
                    // 0（Success）为已导出的试卷，回到导出前的编辑状态
                    RibbonX.uc_Main.btn_nxt.Text = paperJson.PaperStatus > 0 ? GetDescription((PaperStyle)paperJson.PaperStatus)
                        : (RibbonX.ppmode == 0 ? "导出试卷" : "导出答题卡");
                }
                ThisAddIn.log.WirteLog(MessageType.Pass, "读取试卷信息完成：" + preSaveFolder, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "读取试卷信息失败，请退出后重试。", System.Drawing.Color.Black);
            }
        }
    }
}
