/*
 * Writes the current paper to disk as a title JSON, a settings-history JSON and copies of the Word
 * document. ReSaveJson writes JSON.txt and, depending on RibbonX.ppmode, the card axis and scope
 * JSON. ReSavePaperJson builds a PaperMsgJson through getPaperMsgJson and getTitSaveJson and
 * writes it to JSON_History.txt, the record setPaperMsgJson loads later. ReSaveWord saves the open
 * document into the temp folder and rebuilds the save folder's Word subfolder from it. All of them
 * read the shared StaticPara and RibbonX state and BaseModule's Word handles, and they report
 * failures only by logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Interop.Word;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Reflection;
using Newtonsoft.Json;

namespace BuildPaper_PA1
{
    public class ReSavePaper:BaseModule
    {
        public bool ReSaveJson()
        {
            try 
	        {
                // Writes UTF-8 without a byte order mark, overwriting any existing file.
                UTF8Encoding UTF8NoBOM = new UTF8Encoding(false);
                SaveAllModel PaperModel = new SaveAllModel();
                using (StreamWriter sw = new StreamWriter(StaticPara.saveFolder + @"JSON.txt", false, UTF8NoBOM))
                {
                   
                        // GenTitJson fills titJson first, and its sections are then replaced with
                        // an empty list, so JSON.txt carries no section entries.
                        TitJson titJson = new TitJson();
                        PaperModel.GenTitJson(titJson,false);
                        List<SecJson> sections = new List<SecJson>();
                        titJson.sections = sections;
                    string paperJson = JsonHelper.ToJsJson(titJson);
                        sw.WriteLine(paperJson);
 
                }
                // ppmode picks the extra outputs: above 0 adds the card axis JSON and below 2 adds
                // the scope JSON, so mode 1 writes both. If either call fails, JSON.txt is already
                // written but the method returns false.
                if(RibbonX.ppmode>0)
                    PaperModel.GenCardPicAxisJson();
                if (RibbonX.ppmode < 2)
                    PaperModel.GenScopeJson();
	        }
	        catch (Exception e)
	        {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodInfo.GetCurrentMethod().Name);
		        return false;
	        }
            return true;
        }
        //卷面历史信息
        public void ReSavePaperJson(bool is_Save=false)
        {
            // Errors here are only logged, so callers get no signal when JSON_History.txt was not
            // written.
            UTF8Encoding UTF8NoBOM = new UTF8Encoding(false);
            try
            {
                using (StreamWriter sw = new StreamWriter(StaticPara.saveFolder + @"JSON_History.txt", false, UTF8NoBOM))
                {

                    PaperMsgJson paperJson = new PaperMsgJson();
                    getPaperMsgJson(paperJson, is_Save);
                    string json = paperJson.ToJsJson();
                    sw.WriteLine(json);
                    ThisAddIn.log.WirteLog(MessageType.Pass, "试卷历史信息存储完成", MethodInfo.GetCurrentMethod().Name);
                }
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodInfo.GetCurrentMethod().Name);
            } 
        }

        public bool ReSaveWord(bool is_Save = false)
        {
            try
            {
                // When saving while the next button shows either export caption (confirm export or
                // re-export), nothing is written and the call counts as success.
                if (is_Save && (RibbonX.uc_Main.btn_nxt.Text == "确认导出" || RibbonX.uc_Main.btn_nxt.Text== "重新导出"))
                    return true;
                BaseModule.RefreshWord();
                // In mode 1, while the card button shows its view-card caption, the document is
                // saved as qrID_source in Word's default format. Otherwise it is saved as qrID in
                // the XML document format with Word 2010 compatibility.
                if (RibbonX.ppmode == 1 && RibbonX.uc_Main.btn_card.Text == "查看答题卡")
                {
                    wddoc.SaveAs(StaticPara.tempFolder + StaticPara.qrID+"_source", WdSaveFormat.wdFormatDocumentDefault);
                }
                else
                {
                    wddoc.SaveAs2(StaticPara.tempFolder + StaticPara.qrID, WdSaveFormat.wdFormatXMLDocument,
                    false, "", false, "", false, false, false, false, false,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, WdCompatibilityMode.wdWord2010);
                }

                // The Word subfolder is recreated empty on each call, so afterwards it holds only
                // the copies made below.
                if (!System.IO.Directory.Exists(StaticPara.saveFolder + @"\Word"))
                {
                    System.IO.Directory.CreateDirectory(StaticPara.saveFolder + @"\Word");
                }
                else
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(StaticPara.saveFolder + @"\Word");
                    dirInfo.Delete(true);
                    System.IO.Directory.CreateDirectory(StaticPara.saveFolder + @"\Word");
                }
                List<string> fileLst = System.IO.Directory.GetFiles(StaticPara.tempFolder).ToList();

                foreach (string file in fileLst)
                {
                    // Copies only temp files ending in qrID.docx, source.docx or ori.docx, keeping
                    // their file names and overwriting.
                    if (file.EndsWith(StaticPara.qrID + ".docx") || file.EndsWith("source.docx") || file.EndsWith("ori.docx"))
                        File.Copy(file, StaticPara.saveFolder + @"\Word\" + file.Split(new char[] { '\\' }).Last(), true);
                }
                return true;
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodInfo.GetCurrentMethod().Name);
                return false;
            }

        }

        public void getPaperMsgJson(PaperMsgJson paperJson, bool is_save)
        {
            // Records the Word build, this assembly's version, and the machine's IP and user name
            // alongside the settings.
            paperJson.WordV = wdapp.Build;
            paperJson.ProjectV = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            paperJson.UserIP = MySystem.get_ip();
            paperJson.UserName = MySystem.get_user();
            paperJson.refresh = StaticPara.re_edit;
            paperJson.ppmode = RibbonX.ppmode;
            // A ppmode of -1 is replaced by the integer in uc_Main.Tag when Tag is set. Tag text
            // that is not an integer throws here.
            if (RibbonX.ppmode == -1)
            {
                if (RibbonX.uc_Main.Tag != null)
                    paperJson.ppmode = int.Parse(RibbonX.uc_Main.Tag.ToString());
            }

            if (is_save)
            {
                // PaperStatus maps the next button's caption to a PaperStyle member through each
                // member's description. A caption with no matching description throws
                // KeyNotFoundException, which ReSavePaperJson logs.
                Dictionary<string, int> PaperStyleDict = Enum.GetValues(typeof(PaperStyle)).Cast<PaperStyle>().ToDictionary(t => GetDescription(t), t => (int)t);
                paperJson.PaperStatus = PaperStyleDict[RibbonX.uc_Main.btn_nxt.Text];
                paperJson.ToBeRevised = StaticPara.ToBeRevised;
            }
            else
            {
                // Without is_save the status is 0 and the revision list is empty.
                paperJson.PaperStatus = 0;
                paperJson.ToBeRevised = new List<string>();
            }
            

            paperJson.MarkingStyle = StaticPara.MarkingStyle;//评阅方式
            paperJson.SpecialTest = StaticPara.SpecialTest;
            paperJson.sCourse = StaticPara.sCourse;
            paperJson.schoolType = StaticPara.schoolType;
            paperJson.PaperType = StaticPara.PaperType;
            paperJson.StuNumMode = StaticPara.StuNumMode;//学号模式
            paperJson.SelFontSize = StaticPara.SelFontSize;
            paperJson.SaveCalMsg = StaticPara.SaveCalMsg;
            paperJson.PaperSize = StaticPara.PaperSize;//卷子纸张大小
            paperJson.PgCircle = StaticPara.PgCircle;//定位点个数
            paperJson.totalpgs = StaticPara.totalpgs;//输出页数
            paperJson.LineSeal = StaticPara.LineSeal;//骑缝章
            paperJson.SelectionMode = StaticPara.SelectionMode;//选择题求分方式
            paperJson.CalcMode = StaticPara.CalcMode;//计算题求分方式
            paperJson.ScoresStyle = StaticPara.ScoresStyle;//分数样式
            paperJson.BlankMode = StaticPara.BlankMode;//其他题目检测方式
            paperJson.PgBoundry = StaticPara.PgBoundry;//定位点间距
            paperJson.sPosition = StaticPara.sPosition;//打分位置
            paperJson.IsExistScoTag = StaticPara.IsExistScoTag;//是否有小题分值
            paperJson.IsTitGradeVisible = StaticPara.IsTitGradeVisible;//是否显示题目评级
            paperJson.IsExistCalcScoTag = StaticPara.IsExistCalcScoTag;
            paperJson.IsExtraTag = StaticPara.IsExtraTag;
            paperJson.CalcLevel = StaticPara.CalcLevel;
            paperJson.is_absence = StaticPara.is_absence;
            paperJson.ifSel = StaticPara.ifSel;//选择题AI识别
            paperJson.ifJud = StaticPara.ifJud;//判断题AI识别
            paperJson.ifAI = StaticPara.ifAI;
            paperJson.ifOutline = StaticPara.ifOutline;
            paperJson.BlankAI = StaticPara.BlankAI;
            paperJson.CalcAI = StaticPara.CalcAI;
            paperJson.SelDirection = StaticPara.SelDirection;
            paperJson.BlankDirection = StaticPara.BlankDirection;
            paperJson.PaperWidth = StaticPara.PaperWidth;//卷面宽度
            // is_NewCal, BlankLevel and BlankScanTable are written as fixed values, not taken from
            // state.
            paperJson.is_NewCal = true;
            // An empty AI_chars table is replaced by one placeholder entry, so the written
            // dictionary is never empty.
            if (StaticPara.AI_chars.Count > 0)
            {
                paperJson.AI_chars = StaticPara.AI_chars;//AI识别字库
            }
            else
            {
                paperJson.AI_chars = new Dictionary<string, int>();
                paperJson.AI_chars.Add("",0);
            }
            paperJson.BlankLevel = 1;
            paperJson.BlankScanTable = false;
            paperJson.PaperNum = StaticPara.PaperNum;//卷子份数
            paperJson.fullMark = StaticPara.fullMark;//总分数
            paperJson.docNum = StaticPara.docNum;
            paperJson.docName = StaticPara.docName;//文档名
            paperJson.testObj = StaticPara.testObj;
            paperJson.stuNums = StaticPara.stuNums;//考试人数
            paperJson.saveFolder = StaticPara.saveFolder;
            paperJson.qrID = StaticPara.qrID;
            paperJson.stuName = StaticPara.stuName;
            // Stores only the letter for true, and setPaperMsgJson rebuilds the pair from it: A
            // gives A/B and T gives T/F.
            paperJson.JudAns = StaticPara.JudAns[true];
            paperJson.titlist = new List<TitSaveJson>();
            // Adds one TitSaveJson per TitInfo, in the dictionary's enumeration order.
            foreach (TitInfo t in StaticPara.TitInfoDict.Values)
            {
                TitSaveJson titSave = new TitSaveJson();
                getTitSaveJson(titSave, t);
                paperJson.titlist.Add(titSave);
            }
            // Ranges are saved only in mode 0; other modes write an empty dictionary. If reading a
            // range throws, titRng stays null, and setPaperMsgJson's guarded loop then restores no
            // ranges.
            try
            {
                Dictionary<string, int[]> titRng = new Dictionary<string, int[]>();
                if (RibbonX.ppmode == 0)
                {
                    foreach (KeyValuePair<string,Range> item in StaticPara.TitScopeRng)
                    {
                        titRng.Add(item.Key,new int[2]{item.Value.Start,item.Value.End});
                    }
                }
                paperJson.titRng = titRng;
            }
            catch (Exception)
            {
            }
        }

        public void getTitSaveJson(TitSaveJson titSave, TitInfo in_tit)
        {
            titSave.tit1seri = in_tit.tit1seri;
            titSave.tit1type = in_tit.tit1type;
            titSave.tit2nums = in_tit.tit2nums;
            titSave.totscores = in_tit.totscores;
            titSave.seldirection = in_tit.seldirection;
            titSave.withsquare = in_tit.withsquare;
            titSave.charnums = in_tit.charnums;
            titSave.tit2score = in_tit.tit2score;
            // tit2scotag is stored as its int value, which setTitSaveJson reads back through
            // int.TryParse.
            titSave.tit2scotag = in_tit.tit2scotag;
            RefreshTitInfo refreshTit = new RefreshTitInfo();
            // The subtitles are the values of the dictionary FindSubTitList returns for this title
            // number, collected into a list.
            titSave.subList = refreshTit.FindSubTitList(in_tit.tit1seri, true).Values.ToList<SubTitInfo>();
        }
        
    }
}
