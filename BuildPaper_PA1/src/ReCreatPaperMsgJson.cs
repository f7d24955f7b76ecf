/*
 * Moves a paper's saved JSON records into the add-in's runtime state. JsonHelper converts any
 * object to a UTF-8 JSON string and back with DataContractJsonSerializer, and PaperMsgJson and
 * TitSaveJson are the record shapes. setPaperMsgJson copies a loaded PaperMsgJson into the shared
 * StaticPara and RibbonX settings, derives the judgment answer pair and a default paper width, and
 * rebuilds title ranges over the Word document. setTitSaveJson restores one title into a TitInfo
 * and appends its subtitles to StaticPara.subTitLst. ReSavePaper's getters produce these same
 * records from the same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Runtime.Serialization.Json;
using System.IO;

namespace BuildPaper_PA1
{
    public static class JsonHelper
    {
        /// <summary>
        /// The serializer is built for the runtime type of item, so a derived object is written
        /// with its own members. The stream bytes are decoded as UTF-8, the encoding the serializer
        /// writes.
        /// </summary>
        public static string ToJsJson(this Object item)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(item.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                ser.WriteObject(stream, item);

                StringBuilder builder = new StringBuilder();
                builder.Append(Encoding.UTF8.GetString(stream.ToArray()));

                return builder.ToString();
            }
        }

        /// <summary>
        /// The string is encoded to UTF-8 before parsing into T. A null string throws before any
        /// parsing happens.
        /// </summary>
        public static T  FromJsonTo<T>(this string jsonString)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            MemoryStream mStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            T result = (T)serializer.ReadObject(mStream);
            mStream.Close();
            return result;
        }
    }

    public partial class ReCreatPaper:BaseModule
    {
        public void setPaperMsgJson(PaperMsgJson paperJson,bool is_save)
        {
            // ppmode is restored on RibbonX, not StaticPara. The saved qrID goes to old_qrID,
            // which leaves StaticPara.qrID unchanged.
            RibbonX.ppmode = paperJson.ppmode;

            StaticPara.old_qrID = paperJson.qrID;
            StaticPara.MarkingStyle = paperJson.MarkingStyle;//评阅方式
            StaticPara.SpecialTest = paperJson.SpecialTest;
            StaticPara.sCourse = paperJson.sCourse;
            StaticPara.schoolType = paperJson.schoolType;
            StaticPara.PaperType = paperJson.PaperType;
            StaticPara.StuNumMode = paperJson.StuNumMode;//学号模式
            StaticPara.SelFontSize = paperJson.SelFontSize;
            StaticPara.SaveCalMsg = paperJson.SaveCalMsg;
            StaticPara.PaperSize = paperJson.PaperSize;//卷子纸张大小
            StaticPara.PgCircle = paperJson.PgCircle;//定位点个数
            StaticPara.totalpgs = paperJson.totalpgs;//输出页数
            StaticPara.LineSeal = paperJson.LineSeal;//骑缝章
            StaticPara.SelectionMode = paperJson.SelectionMode;//选择题求分方式
            StaticPara.CalcMode = paperJson.CalcMode;//计算题求分方式
            StaticPara.ScoresStyle = paperJson.ScoresStyle;//分数样式
            StaticPara.BlankMode = paperJson.BlankMode;//其他题目检测方式
            StaticPara.PgBoundry = paperJson.PgBoundry;//定位点间距
            StaticPara.sPosition = paperJson.sPosition;//打分位置
            StaticPara.IsExistScoTag = paperJson.IsExistScoTag;//是否有小题分值
            StaticPara.IsTitGradeVisible = paperJson.IsTitGradeVisible;//是否显示题目评级
            StaticPara.IsExistCalcScoTag = paperJson.IsExistCalcScoTag;
            StaticPara.IsExtraTag = paperJson.IsExtraTag;
            StaticPara.CalcLevel = paperJson.CalcLevel;
            StaticPara.is_absence = paperJson.is_absence;
            StaticPara.ifSel = paperJson.ifSel;//选择题AI识别
            StaticPara.ifJud = paperJson.ifJud;//判断题AI识别
            StaticPara.ifAI = paperJson.ifAI;
            StaticPara.ifOutline = paperJson.ifOutline;
            StaticPara.BlankAI = paperJson.BlankAI;
            StaticPara.CalcAI = paperJson.CalcAI;
            StaticPara.SelDirection = paperJson.SelDirection;
            StaticPara.BlankDirection = paperJson.BlankDirection;
            
            StaticPara.AI_chars = paperJson.AI_chars;//AI识别字库
            StaticPara.PaperNum = paperJson.PaperNum;//卷子份数
            StaticPara.fullMark = paperJson.fullMark;//总分数
            StaticPara.docName = paperJson.docName;//文档名
            // testObj comes from MsgForm rather than the saved record, so the stored testObj is
            // ignored on reload.
            StaticPara.testObj = MsgForm.testObj;
            StaticPara.stuNums = paperJson.stuNums;//考试人数

            StaticPara.PaperWidth = paperJson.PaperWidth;//卷面宽度
            // JudAns holds the true/false answer letters keyed by bool. It is cleared first so
            // each load adds exactly one pair. A saved "A" or "T", the letter getPaperMsgJson
            // stores for true, selects the pair directly.
            StaticPara.JudAns.Clear();
             if (paperJson.JudAns == "A")
            {
                StaticPara.JudAns.Add(true, "A");
                StaticPara.JudAns.Add(false, "B");
            }
            else if(paperJson.JudAns == "T")
            {
                StaticPara.JudAns.Add(true, "T");
                StaticPara.JudAns.Add(false, "F");
            }
            else
            {
                // Any other saved value, such as the empty default, falls back to scanning the
                // titles. The first subtitle for which s_Between(type, 2000, 3000) holds decides
                // the pair: A/B if its right answer is A or B, otherwise T/F. Both loops stop
                // there.
                foreach (TitSaveJson t in paperJson.titlist)
                {
                    TitInfo ti = new TitInfo();
                    foreach (SubTitInfo i in t.subList)
                    {
                        if (s_Between(i.type,2000,3000))
                        {
                            if( i.rightans =="A" || i.rightans=="B")
                            {
                                StaticPara.JudAns.Add(true, "A");
                                StaticPara.JudAns.Add(false, "B");
                            }
                            else
                            {
                                StaticPara.JudAns.Add(true, "T");
                                StaticPara.JudAns.Add(false, "F");
                            }
                            break;
                        }
                    }
                    if (StaticPara.JudAns.Count > 0)
                        break;
                }
            }
            // When no such subtitle exists the pair defaults to A/B, so getPaperMsgJson can always
            // read JudAns[true].
            if (StaticPara.JudAns.Count == 0)
            {
                StaticPara.JudAns.Add(true, "A");
                StaticPara.JudAns.Add(false, "B");
            }

            // A width of 0 means none was saved, so one is derived from the layout. A large
            // boundary, A3 or 8K gives 15.4, changed to 16 with PgCircle 4 or 12 with PgCircle 6.
            // A small boundary gives 16.4 with LineSeal 1 and 17.4 otherwise. Any other
            // combination stays 0.
            if (StaticPara.PaperWidth==0)
            {
                if (StaticPara.PgBoundry == "large" || StaticPara.PaperSize == "A3" || StaticPara.PaperSize == "8K")
                {
                    StaticPara.PaperWidth = 15.4f;
                    if (StaticPara.PgCircle == 4) StaticPara.PaperWidth = 16f;
                    else if (StaticPara.PgCircle == 6) StaticPara.PaperWidth = 12f;
                }
                else if (StaticPara.PgBoundry == "small")
                {
                    if (StaticPara.LineSeal == 1) StaticPara.PaperWidth = 16.4f;
                    else StaticPara.PaperWidth = 17.4f;

                }
            }
            // Word handles are refreshed before ranges are built on wddoc. Each saved [start, end]
            // pair becomes a live Range added to TitScopeRng under its title key, without clearing
            // existing entries. Any failure, including a null titRng, is swallowed and leaves
            // whatever was already added.
            try
            {
                BaseModule.RefreshWord();
                
                foreach (KeyValuePair<string, int[]> item in paperJson.titRng)
                {
                    var titRng = wddoc.Range();
                    titRng.Start = item.Value[0];
                    titRng.End = item.Value[1];
                    StaticPara.TitScopeRng.Add(item.Key, titRng);
                }
            }
            catch
            {
            }
        }

        public void setTitSaveJson(TitSaveJson titSave, TitInfo in_tit)
        {
            in_tit.tit1seri = titSave.tit1seri;
            in_tit.tit1type = titSave.tit1type;
            in_tit.tit2nums = titSave.tit2nums;
            in_tit.totscores = titSave.totscores;
            in_tit.seldirection = titSave.seldirection;
            in_tit.withsquare = titSave.withsquare;
            in_tit.charnums = titSave.charnums;
            in_tit.tit2score = titSave.tit2score;
            // tit2scotag arrives as object so it can hold a number or a boolean. The ToString plus
            // int.TryParse path handles the numeric form, so a saved 2 stays 2.
            int res = 0;
            if (int.TryParse(titSave.tit2scotag.ToString(), out res))
            {
                in_tit.tit2scotag = res;
            }
            else
            {
                // Otherwise the value must parse as a boolean, and bool.Parse throws on any other
                // text. True becomes 2 for types where s_Between(tit1type, 1000, 2000) holds and 1
                // for every other type. False is always 0.
                bool b = bool.Parse(titSave.tit2scotag.ToString());
                if (s_Between(in_tit.tit1type, 4000, 6000) || ( in_tit.tit1type == 8001))//主客观标准子题一样，主观题
                {
                    in_tit.tit2scotag = b ? 1 : 0;
                }
                else if (s_Between(in_tit.tit1type, 1000, 2000))
                {
                    in_tit.tit2scotag = b ? 2 : 0;
                }
                else//客观题
                {
                    in_tit.tit2scotag = b ? 1 : 0;
                }
            }

            // Subtitles are appended, not merged, so calling this twice for one title lists its
            // subtitles twice.
            foreach (SubTitInfo i in titSave.subList)
            {
                StaticPara.subTitLst.Add(i);
            }
        }
    }

    /// <summary>
    /// Per-title record in the saved JSON. getTitSaveJson fills it from a TitInfo and
    /// setTitSaveJson copies it back.
    /// </summary>
    public class TitSaveJson
    {
        public int tit1seri { get; set; }
        public int tit1type { get; set; }
        public int tit2nums { get; set; }
        public float totscores { get; set; }
        public int seldirection { get; set; }
        public bool withsquare { get; set; }
        public int charnums { get; set; }
        public float tit2score { get; set; }
        /// <summary>
        /// Typed object so it can carry either the int that getTitSaveJson stores or a boolean, and
        /// setTitSaveJson handles both.
        /// </summary>
        public object tit2scotag { get; set; }
        public List<SubTitInfo> subList { get; set; }
    }

    /// <summary>
    /// Snapshot of one paper's settings kept in JSON_History.txt. getPaperMsgJson fills it and
    /// setPaperMsgJson reads it back. As a plain class, it has both its public fields and its
    /// properties written by DataContractJsonSerializer. Members such as docNum, saveFolder,
    /// stuName, WordV and UserIP are written but never read back by setPaperMsgJson.
    /// </summary>
    public class PaperMsgJson
    {
        public string docNum;
        public string docName;
        public string testObj;
        public int stuNums;
        public string saveFolder;
        public string qrID;
        public List<string> stuName;
        public int ppmode { get; set; }
        public string WordV { get; set; }
        public string ProjectV { get; set; }
        public string UserIP { get; set; }
        public string UserName { get; set; }
        public int PaperStatus { get; set; }
        public int refresh { get; set; }
        public string MarkingStyle { get; set; }
        public int SpecialTest { get; set; }
        public int sCourse { get; set; }
        public int schoolType { get; set; }
        public int PaperType { get; set; }
        public string StuNumMode { get; set; }
        public int SaveCalMsg { get; set; }
        public int SelFontSize { get; set; }
        public string PaperSize { get; set; }
        public int PgCircle { get; set; }
        public int totalpgs { get; set; }
        public int LineSeal { get; set; }
        public string SelectionMode { get; set; }
        public string CalcMode { get; set; }
        public string ScoresStyle { get; set; }
        public string BlankMode { get; set; }
        public int BlankLevel { get; set; }
        public bool BlankScanTable { get; set; }
        public string PgBoundry { get; set; }
        public string sPosition { get; set; }
        public bool IsTitGradeVisible { get; set; }
        public bool IsExistScoTag { get; set; }
        public float PaperWidth { get; set; }
        public bool IsExistCalcScoTag { get; set; }
        public bool IsExtraTag { get; set; }
        public int CalcLevel { get; set; }
        public bool is_absence { get; set; }
        public bool ifSel { get; set; }
        public bool ifJud { get; set; }
        public bool ifAI { get; set; }
        public bool ifOutline { get; set; }
        public bool BlankAI { get; set; }
        public bool CalcAI { get; set; }
        public int SelDirection { get; set; }
        public bool is_NewCal { get; set; }
        public int BlankDirection { get; set; }
        public Dictionary<string, int> AI_chars { get; set; }
        public int PaperNum { get; set; }
        public float fullMark { get; set; }
        public List<TitSaveJson> titlist { get; set; }
        /// <summary>
        /// Maps each title key to the [start, end] character positions of its Word range.
        /// getPaperMsgJson fills it only when ppmode is 0.
        /// </summary>
        public Dictionary<string, int[]> titRng { get; set; }
        public List<string> ToBeRevised { get; set; }
        /// <summary>
        /// The letter paired with true in StaticPara.JudAns. "A" or "T" lets setPaperMsgJson pick
        /// the pair directly, and any other value makes it scan the titles.
        /// </summary>
        public string JudAns = "";
    }
}
