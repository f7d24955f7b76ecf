using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 各功能模块的基类：当前 Word 程序与文档、题号与题型工具、小题信息的初始化与刷新、
    /// 书签/保护/图片等公共操作。
    /// </summary>
    public partial class BaseModule
    {
        public static Word.Application wdapp;
        public static Word.Document wddoc;
        public static object Nothing = Missing.Value;
        public static object Revert = false;
        public const int wdToggle = 9999998;
        /// <summary>选项字母，按序号取第 k 个选项</summary>
        public static string SelAns = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>选项数为 n 时可填的答案，如 4 → "A/B/C/D"</summary>
        public static string[] SelAnsArray = Enumerable.Range(0, SelAns.Length + 1).Select(n => string.Join("/", SelAns.Take(n))).ToArray();
        /// <summary>每份试卷卷面上的文字与坐标（同一文字可有多处，如多个"空"）</summary>
        public static Dictionary<int, List<KeyValuePair<string, int[]>>> SelAxis = new Dictionary<int, List<KeyValuePair<string, int[]>>>();
        public static Base_PageSetup basePage;
        /// <summary>文档保护密码（各处的写法都指向这里）</summary>
        public static string DocPassword = "<DOCUMENT_PROTECTION_PASSWORD>";

        public string tempFolder = StaticPara.tempFolder;
        /// <summary>磅 → 像素：页面图按 200 dpi 输出</summary>
        public float zoom = 200f / 72f;
        public static string[] titNum = { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十",
            "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十",
            "二十一", "二十二", "二十三", "二十四", "二十五", "二十六", "二十七", "二十八", "二十九", "三十" };
        /// <summary>小题号后可跟的分隔符</summary>
        public static string SepratorChar = ".．、";

        // ExportAsFixedFormat 导出 PDF 的参数
        public bool paramOpenAfterExport = false;
        public Word.WdExportOptimizeFor paramExportOptimizeFor = Word.WdExportOptimizeFor.wdExportOptimizeForPrint;
        public Word.WdExportRange paramExportRange = Word.WdExportRange.wdExportAllDocument;
        public int paramStartPage = 1;
        public int paramEndPage = 1;
        public Word.WdExportItem paramExportItem = Word.WdExportItem.wdExportDocumentContent;
        public bool paramIncludeDocProps = false;
        public bool paramKeepIRM = true;
        public Word.WdExportCreateBookmarks paramCreateBookmarks = Word.WdExportCreateBookmarks.wdExportCreateNoBookmarks;
        public bool paramDocStructureTags = true;
        public bool paramBitmapMissingFonts = true;
        public bool paramUseISO19005_1 = false;

        /// <summary>
        /// lo &lt; v &lt; hi（题型区间，如 2000-4000 为选择与判断）
        /// </summary>
        public static bool s_Between(int v, int lo, int hi)
        {
            return v > lo && v < hi;
        }

        /// <summary>
        /// 重新取得当前 Word 程序与活动文档
        /// </summary>
        public static void RefreshWord()
        {
            wdapp = Globals.ThisAddIn.Application;
            wddoc = wdapp.ActiveDocument;
        }

        public static void Delay(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// 选中书签所在的范围
        /// </summary>
        public static void SelectBM(string bkmk)
        {
            object name = bkmk;
            wddoc.Bookmarks.get_Item(ref name).Range.Select();
        }

        /// <summary>
        /// 在当前选区处加书签（同名书签被替换）
        /// </summary>
        public static void InsertBkMk(string name, Word.Document doc = null)
        {
            if (doc == null) doc = wddoc;
            object rng = wdapp.Selection.Range;
            doc.Bookmarks.Add(name, ref rng);
        }

        /// <summary>
        /// 中文大题序号，n 从 1 起
        /// </summary>
        public static string titChineseSeq(int n)
        {
            return titNum[n - 1];
        }

        /// <summary>
        /// 文字是否以 titNum[start] 及其后的大题序号加"、"等分隔符开头；返回该序号在 titNum 中的下标，否则 -1
        /// </summary>
        public static int GetTitOneNum(string text, int start)
        {
            for (int i = Math.Max(start, 0); i < titNum.Length; i++)
            {
                if (text.Length > titNum[i].Length && text.StartsWith(titNum[i]) && SepratorChar.IndexOf(text[titNum[i].Length]) > -1)
                    return i;
            }
            return -1;
        }

        public static bool isNumeric(string s, out int num)
        {
            return int.TryParse(s, out num);
        }

        /// <summary>
        /// 枚举值的 Description 特性文字
        /// </summary>
        public static string GetDescription(Enum value)
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());
            DescriptionAttribute attr = fi == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));
            return attr == null ? value.ToString() : attr.Description;
        }

        /// <summary>
        /// "t1.t2[.t3]" 拆成大题号与小题号
        /// </summary>
        public static void SplitTitseri(string tit1tit2seri, out int tit1seri, out string tit2seri)
        {
            int p = tit1tit2seri.IndexOf('.');
            tit1seri = int.Parse(tit1tit2seri.Substring(0, p));
            tit2seri = tit1tit2seri.Substring(p + 1);
        }

        /// <summary>
        /// 复制大题信息
        /// </summary>
        public static void InitTitInfo(TitInfo dst, TitInfo src)
        {
            dst.tit1seri = src.tit1seri;
            dst.tit1type = src.tit1type;
            dst.tit2nums = src.tit2nums;
            dst.totscores = src.totscores;
            dst.seldirection = src.seldirection;
            dst.withsquare = src.withsquare;
            dst.charnums = src.charnums;
            dst.tit2score = src.tit2score;
            dst.tit2scotag = src.tit2scotag;
        }

        /// <summary>
        /// 复制小题信息；deep 为真时数组与列表也复制一份，否则共用
        /// </summary>
        public static void InitSubTitInfo(SubTitInfo dst, SubTitInfo src, bool deep = true)
        {
            dst.tit1name = src.tit1name;
            dst.tit1tit2seri = src.tit1tit2seri;
            dst.tit2seri = src.tit2seri;
            dst.score = src.score;
            dst.step = src.step;
            dst.rightans = src.rightans;
            dst.knowledge = src.knowledge;
            dst.tit1seri = src.tit1seri;
            dst.oritype = src.oritype;
            dst.oriscore = src.oriscore;
            dst.oristep = src.oristep;
            dst.selcount = src.selcount;
            dst.selStyle = src.selStyle;
            dst.type = src.type;
            dst.AIblanks = src.AIblanks;
            dst.AImatch = src.AImatch;
            dst.subscotag = src.subscotag;
            dst.AIchars = src.AIchars;
            dst.subobject = src.subobject;
            if (deep)
            {
                dst.scoreLst = src.scoreLst == null ? null : (float[])src.scoreLst.Clone();
                dst.mutilscoreLst = src.mutilscoreLst == null ? null : src.mutilscoreLst.Select(a => (float[])a.Clone()).ToList();
                dst.mutilscostp = src.mutilscostp == null ? null : src.mutilscostp.Select(a => (float[])a.Clone()).ToList();
                dst.blankstyle = src.blankstyle == null ? null : (int[])src.blankstyle.Clone();
                dst.AIanswer = src.AIanswer == null ? null : src.AIanswer.Select(a => (string[])a.Clone()).ToList();
                dst.topicID = src.topicID == null ? null : new List<string>(src.topicID);
            }
            else
            {
                dst.scoreLst = src.scoreLst;
                dst.mutilscoreLst = src.mutilscoreLst;
                dst.mutilscostp = src.mutilscostp;
                dst.blankstyle = src.blankstyle;
                dst.AIanswer = src.AIanswer;
                dst.topicID = src.topicID;
            }
        }

        /// <summary>
        /// 给小题新的题号
        /// </summary>
        public static void InitSubTitInfo(SubTitInfo sub, int tit1seri, string tit2seri)
        {
            sub.tit1seri = tit1seri;
            sub.tit2seri = tit2seri;
            // 大题行的键是 "0." + 大题号
            sub.tit1tit2seri = sub.tit1tit2seri != null && sub.tit1tit2seri.StartsWith("0.") ? "0." + tit1seri : tit1seri + "." + tit2seri;
        }

        /// <summary>
        /// 大题的表头行（"0.N"）
        /// </summary>
        public static void InitSubTitInfo(SubTitInfo sub, TitInfo tit)
        {
            sub.tit1seri = tit.tit1seri;
            sub.tit2seri = "";
            sub.tit1tit2seri = "0." + tit.tit1seri;
            sub.type = tit.tit1type;
            sub.oritype = tit.tit1type;
            sub.score = tit.totscores.ToString();
            sub.oriscore = sub.score;
            sub.selcount = tit.charnums;
        }
    }
}
