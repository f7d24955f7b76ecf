/*
 * Holds the add-in's shared state as static fields: paper layout and marking options, dictionaries
 * and lists filled while a paper is built, and Word ranges and inline shapes from the open
 * document. Any code can read or change these fields. A value set by one step of building a paper
 * is therefore seen by every later step, until ResetParameters clears the collections and flags it
 * covers. The helper methods drive the main panel's progress bar and wait, either for time or for
 * the clipboard, while still processing Windows messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using static BuildPaper_PA1.RibbonX;
using Word = Microsoft.Office.Interop.Word;
namespace BuildPaper_PA1
{
    public class StaticPara
    {
        private static System.Drawing.Color BorderColor = Color.FromArgb(0, 1, 2);
        /// <summary>
        /// ColorTranslator.ToOle packs a color as red + green*256 + blue*65536, so (0, 1, 2)
        /// becomes 256 + 131072 = 131328, which is then cast directly to a Word color value.
        /// </summary>
        public static Word.WdColor CalcBorderColor = (Word.WdColor)(System.Drawing.ColorTranslator.ToOle(BorderColor));
        public static Dictionary<string, int> TypeDict = new Dictionary<string, int>();
        public static Dictionary<string, int> SelNameDict = new Dictionary<string, int>();
        public static string token = "YOUR_ACCESS_TOKEN";
        public static string officeVers = "2010";
        /// <summary>
        /// Ends with a backslash so file names can be appended directly; tempFolderLog has no
        /// trailing separator.
        /// </summary>
        public static string tempFolder = Environment.GetEnvironmentVariable("TEMP")+"\\synomex\\";
        public static string tempFolderLog = Environment.GetEnvironmentVariable("TEMP")+"\\"+ "synomexLog";
        public static int reSave = 0;
        public static int re_edit = 0;
        public static string MarkingStyle = "Onpaper";
        public static int SpecialTest = 0;
        public static int sCourse = 1;
        public static int PaperType = 1;
        public static string docNum;
        public static bool IsExistStem = true;
        public static string StuNumMode = "mix";
        public static string PaperSize = "A3";
        public static int PgCircle = 0;
        public static int totalpgs = 1;
        public static int LineSeal = 0;
        public static int SelFontSize = 0;
        public static int SaveCalMsg = 0;
        public static string SelectionMode = "auto";
        public static string CalcMode = "auto";
        public static string ScoresStyle = "stp";
        public static string BlankMode = "auto";
        public static string PgBoundry = "small";
        public static string docName;
        public static int stuNums;
        public static string saveFolder;
        public static string qrID;
        public static int schoolType;
        public static float PaperWidth = 15.4f;
        public static string sPosition = "front";
        public static bool IsTitGradeVisible = true;
        public static bool IsExistScoTag = true;
        public static bool IsExistCalcScoTag = true;
        public static bool IsExtraTag = false;
        public static int CalcLevel = 1;
        public static bool ifSel = false;
        public static bool ifJud = false;
        public static bool ifAI = false;
        public static bool ifOutline = false;
        public static bool BlankAI = false;
        public static bool CalcAI = false;
        public static int SelDirection = 0;
        public static int BlankDirection = 0;
        public static bool BlankSubStyle = true;
        public static int BlankLevel = 1;
        public static bool BlankScanTable = false;
        public static bool is_absence = true;
        public static Dictionary<string, int> AI_chars = new Dictionary<string, int>();
        public static int PaperNum = 1;
        public static bool AIgetKnDone = false;
        public static bool AIgetKnTimeout = false;
        public static bool AxisConfirmed = false;
        public static float fullMark = 100;
        public static string testObj = "小闲网络学校";
        public static string old_qrID = "";
        public static bool isSelLength = false;
        public static List<string> ToBeRevised = new List<string>();
        public static int AutoTest = 0;
        public static BindingList<SubTitInfo> subTitLst = new BindingList<SubTitInfo>();
        public static Dictionary<string, SubTitInfo> SubTitInfoDict = new Dictionary<string, SubTitInfo>();
        public static Dictionary<int, TitInfo> TitInfoDict = new Dictionary<int, TitInfo>();
        public static Dictionary<string, SlicingInfo> SlicingInfoDict = new Dictionary<string, SlicingInfo>();
        public static Dictionary<string, SlicingInfo> PaperSlicingDict = new Dictionary<string, SlicingInfo>();
        public static Dictionary<string, List<float>> PDFbookmarks = new Dictionary<string, List<float>>();
        public static bool split;
        public static Dictionary<string, List<float>> paperPDFbookmarks = new Dictionary<string, List<float>>();
        public static Dictionary<string, Point> scoPage = new Dictionary<string, Point>();
        public static Dictionary<string, int> scoYDic = new Dictionary<string, int>();
        public static Dictionary<string, string> TitScopeStr = new Dictionary<string, string>();
        public static Dictionary<string, Word.Range> TitScopeRng = new Dictionary<string, Word.Range>();
        public static Dictionary<int, string> TitStemSco = new Dictionary<int, string>();
        public static Dictionary<string, Word.InlineShape> TitTagShapes = new Dictionary<string, Word.InlineShape>();
        public static string infotxt = "";

        public static Dictionary<string, int> SelCountDict= new Dictionary<string, int>();
        public static int upload = 0;
        private static NumericUpDown numeric = new NumericUpDown();
        public static List<string> stuName = new List<string>();
        /// <summary>
        /// Maps a true or false judgment to option letter A or B respectively.
        /// </summary>
        public static Dictionary<bool, string> JudAns = new Dictionary<bool, string> { { true, "A" }, { false, "B" } };
        /// <summary>
        /// On an empty bar it first sets Maximum to 5 and Value to 1. Every call then raises
        /// Maximum by 3 and Value by 1. The first call ends at 2 of 8, the next at 3 of 11, so the
        /// bar never fills.
        /// </summary>
        public static void IncreaseProBar()
        {
            if(uc_Main.proBar.Value==0)
            {
                uc_Main.proBar.Maximum = 5;
                uc_Main.proBar.Value = 1;
            }
            uc_Main.proBar.Maximum = uc_Main.proBar.Maximum + 3;
            uc_Main.proBar.Value = uc_Main.proBar.Value + 1;
        }
        /// <summary>
        /// Resets progress to zero and sets the upper bound for the next run of updates.
        /// </summary>
        public static void setProbMaximum(int value)
        {
            uc_Main.proBar.Value = 0;
            uc_Main.proBar.Maximum = value;
        }

        public static void UpdateProBar()
        {
            try
            {
                if (uc_Main.proBar.Value == uc_Main.proBar.Maximum + 1)
                {
                    uc_Main.proBar.Maximum = uc_Main.proBar.Maximum + 3;
                }
                // When Value already equals Maximum, the progress bar rejects the increment and
                // the catch returns quietly, so the bar stays full.
                uc_Main.proBar.Value++;
                uc_Main.proBar.Refresh();
                // Refreshing before and after a 1 ms message-pumping pause lets the new value
                // paint even while the caller keeps the UI thread busy.
                Delay(1);
                uc_Main.proBar.Refresh();
            }
            catch
            {
                return;
            }
        }
        public static void setProbMax(int value)
        {
            // Fills the bar by moving Value up to the current Maximum.
            uc_Main.proBar.Value = uc_Main.proBar.Maximum;
        }

        /// <summary>
        ///初始化静态变量
        /// </summary>
        public static void ResetParameters()
        {
            // Clears the collections and flags that describe one generated paper so the next run
            // starts empty; layout options and the other fields keep their values. A failure is
            // written to the add-in log instead of being thrown.
            try
            {
                StaticPara.AIgetKnTimeout = false;
                StaticPara.AIgetKnDone = false;
                StaticPara.subTitLst.Clear();
                StaticPara.SubTitInfoDict.Clear();
                StaticPara.TitInfoDict.Clear();
                StaticPara.TitScopeStr.Clear();
                StaticPara.TitScopeRng.Clear();
                upload = 0;
                StaticPara.stuName.Clear();
                CalcAI = false;
                BlankAI = false;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "\r\n静态变量初始化出错" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 延迟执行，单位ms
        /// </summary>
        /// <param name="milliSecond"></param>
        public static void Delay(int milliSecond)
        {
            try
            {
                // Busy-waits on Environment.TickCount and calls DoEvents on each pass. The thread
                // is held for the whole period, but window input and painting are still processed,
                // and any exception simply ends the wait early.
                int start = Environment.TickCount;
            while (Math.Abs(Environment.TickCount  - start) < milliSecond)
            {
                Application.DoEvents();
            }
            }
            catch { }
        }
        /// <summary>
        /// 延迟执行至剪切板准备好
        /// </summary>
        public static void DelayForClipboard()
        {
            try
            {
                int start = Environment.TickCount;
                // Polls for up to 1000 ms and returns as soon as the clipboard holds an enhanced
                // metafile. On timeout it returns the same way, so the caller cannot tell from
                // this method whether the data arrived.
                while (Math.Abs(Environment.TickCount - start) < 1000)
                {
                    Application.DoEvents();
                    if (Clipboard.ContainsData(DataFormats.EnhancedMetafile))
                        return;
                }
            }
            catch { }
        }
    }
}
