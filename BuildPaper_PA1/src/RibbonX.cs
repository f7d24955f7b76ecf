/*
 * Builds the add-in's Word ribbon tab and handles its buttons. The constructor wires the mode
 * buttons, and InitWordManage ties group visibility to the text of the main pane's next button.
 * The handlers then act on the shared BaseModule.wdapp/wddoc objects and on StaticPara state. The
 * static ppmode (0, 1 or 2) selects which checks and ranges the handlers use, and the static
 * uc_Main pane must exist before any handler that touches it runs. Other handlers compare expected
 * bookmark names with the document, talk to a separate window through FindWindow and SendMessage,
 * build a fill-in grid, or drive the pane's steps for test runs.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Core;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Tools.Ribbon;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    public partial class RibbonX : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        #region 三人行对接的代码
        #region 基本信息
        /// <summary>
        /// Payload for one question in the grid built by button1_Click: char2Insert holds one
        /// symbol per grid cell and charAxis holds five ints per cell, both in the same row-by-row
        /// order.
        /// </summary>
        public class PicQuesJ
        {
            /// <summary>
            /// 被替换的符号char列表
            /// </summary>
            public string[] char2Insert
            {
                get;
                set;
            }

            /// <summary>
            /// 与char2Insert对应的坐标列表
            /// </summary>
            public List<int> charAxis
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Groups questions under a section number; button1_Click makes one with section 0.
        /// </summary>
        private class PicSecJ
        {
            /// <summary>
            /// 节号
            /// </summary>
            public int section
            {
                get;
                set;
            }

            /// <summary>
            /// 题目
            /// </summary>
            public List<PicQuesJ> questions
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Top of the payload tree: PicJ holds sections and each PicSecJ holds PicQuesJ questions.
        /// button1_Click fills sections but leaves uuid unset.
        /// </summary>
        private class PicJ
        {
            public string uuid { get; set; }

            public List<PicSecJ> sections { get; set; }
        }

        /// <summary>
        /// Settings record; in this class it is only created with default values in btn_json_Click,
        /// so there its ints read 0 and its strings are null.
        /// </summary>
        private class BasicInfo
        {
            public string uuid { get; set; }

            /// <summary>
            /// 试卷名称
            /// </summary>
            public string paper_name { get; set; }

            /// <summary>
            /// 测试对象名称
            /// </summary>
            public string test_object { get; set; }

            /// <summary>
            /// 测试对象编号个数。
            /// </summary>
            public int student_numbers { get; set; }

            /// <summary>
            /// 答题卡保存地址。
            /// </summary>
            public string save_folder { get; set; }

            /// <summary>
            /// 考试科目Id
            /// </summary>
            public int subject_id { get; set; }

            public int special_test { get; set; }

            /// <summary>
            /// 试卷密封线类型
            /// </summary>
            public int type { get; set; }

            /// <summary>
            /// 试卷模式
            /// </summary>
            public int mode { get; set; }

            /// <summary>
            /// 网传token
            /// </summary>
            public string token { get; set; }

            /// <summary>
            /// 卷面大小 A4 或 A3
            /// </summary>
            public string paper_size { get; set; }
        }

        /// <summary>
        /// 需要发送的数据-结构体
        /// </summary>
        public struct COPYDATASTRUCT
        {
            /// <summary>
            /// Follows the Win32 COPYDATASTRUCT field order (pointer-sized tag, byte count, data
            /// pointer) so SendMessage0 can pass it by reference with WM_COPYDATA; lpData is
            /// marshalled as a zero-terminated ANSI string.
            /// </summary>
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }
        #endregion

        #region 静态变量
        /// <summary>
        /// Set to true once btn_m1auto_Click has opened the automatic test form.
        /// </summary>
        public static bool isAuto = false;
        /// <summary>
        /// Read only by the constructor: true routes button2, button3 and btn_config all to
        /// MBtn_Click, while false gives each its own handler.
        /// </summary>
        public static bool is_New = true;

        /// <summary>
        /// Filled by the constructor with the application domain's base directory.
        /// </summary>
        public static string startPath = ""; //路径

        public static int btn_yPos100Min = 880;
        public static int btn_yPos100Max = 770;

        public static int btn_yPos125Min = 680;
        public static int btn_yPos125Max = 560;

        public static int btn_yPos150Min = 545;
        public static int btn_yPos150Max = 420;

        /// <summary>
        /// Working mode shared by every handler. As startt_Click and btn_ReCreate_Click map it, 0
        /// pairs with button3 (label M1), 1 with button2 (M2) and 2 with btn_config (M3). Mode 0
        /// takes question ranges from StaticPara.TitScopeRng, and other modes ask reftit.
        /// </summary>
        public static int ppmode = 1;
        #endregion
        /// <summary>
        /// Created only in InitWordManage. btn_subsco_Click (outside mode 0), btn_AddAric_Click and
        /// btn_CheckBm_Click use it, so InitWordManage must run before them.
        /// </summary>
        private RefreshTitInfo reftit;
        /// <summary>
        /// Main task pane control, shared statically. Most handlers use it without a null check;
        /// AutoTest and startt_Click are the ones that test it first.
        /// </summary>
        public static MainInterface uc_Main;
        public static Microsoft.Office.Tools.CustomTaskPane ctp1;
        public static int windowHdn = 0;
        /// <summary>
        /// Standard Windows message numbers: WM_COPYDATA carries a block of bytes to another
        /// window, and WM_APP is the start of the range left free for application-defined messages,
        /// which SndMsg offsets.
        /// </summary>
        private const int WM_COPYDATA = 0x004A;
        private const uint WM_APP = 0x8000;

        #endregion

        /// <summary>
        /// Records the base directory and builds the designer controls. It then shows the hidden
        /// option group only when the Windows user name equals one fixed account name. The three
        /// mode buttons get no Click handler in InitializeComponent, so the is_New branch here is
        /// the only place they are wired.
        /// </summary>
        public RibbonX()
            : base(Globals.Factory.GetRibbonFactory())
        {
            startPath = System.AppDomain.CurrentDomain.BaseDirectory; //路径
            InitializeComponent();
            if (System.Environment.UserName == "devtester")
            {
                option.Visible = true;
            }
            if (!is_New)
            {
                button2.Click += new RibbonControlEventHandler(this.button2_Click);
                button3.Click += new RibbonControlEventHandler(this.button3_Click);
                btn_config.Click += new RibbonControlEventHandler(this.btn_config_Click);
            }
            else
            {
                button3.Click += new RibbonControlEventHandler(this.MBtn_Click);
                button2.Click += new RibbonControlEventHandler(this.MBtn_Click);
                btn_config.Click += new RibbonControlEventHandler(this.MBtn_Click);
            }
        }

        /// <summary>
        /// WM_COPYDATA form of SendMessage: the struct is passed by reference, so the marshaller
        /// builds a native copy whose lpData points to an ANSI string.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage0(
              int hWnd, // handle to destination window
              int Msg, // message
              int wParam, // first message parameter
              ref COPYDATASTRUCT lParam // second message parameter 
              );

        /// <summary>
        /// Plain SendMessage form whose wParam and lParam are two ints; SndMsg uses it for
        /// WM_APP-based messages.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(
              int hWnd,      // handle to destination window
              uint Msg,       // message  
              int err, // second message parameter 
              int errnum // second message parameter 
              );
        /// <summary>
        /// Looks up a top-level window. With a null class name only the title is matched, and a
        /// result of 0 means no window was found, which SndMsg0, SndMsg and both message handshakes
        /// test for.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Must run after uc_Main is set. It creates the helper that later handlers use and
        /// subscribes to text changes of the pane's next button. It then calls the handler once so
        /// the ribbon matches the button's current text at once.
        /// </summary>
        public void InitWordManage()
        {
            reftit = new RefreshTitInfo();
            uc_Main.btn_nxt.TextChanged += new EventHandler(Btn_nxt_TextChanged);
            Btn_nxt_TextChanged(null, null);
        }

        /// <summary>
        /// Resets group2 to visible and every review control to hidden, then reopens controls by
        /// mode and button text. In mode 0 with the text "导出试卷", the first block shows group3 and
        /// four layout/review controls, and the StartsWith("导出") test also shows btn_CheckBm. With
        /// "下一步" in mode 0 or 1, only btn_titnam appears in group3.
        /// </summary>
        private void Btn_nxt_TextChanged(object sender, EventArgs e)
        {
            group2.Visible = true;
            group3.Visible = false;
            btn_subsco.Visible = false;
            btn_SelBrck.Visible = false;
            btn_blank.Visible = false;
            btn_titnam.Visible = false;
            btn_CheckBm.Visible = false;
            separator1.Visible = false;
            if (ppmode == 0)
            {
                if (uc_Main.btn_nxt.Text == "导出试卷")
                {
                    group3.Visible = true;
                    btn_subsco.Visible = true;
                    btn_SelBrck.Visible = true;
                    btn_blank.Visible = true;
                    separator1.Visible = true;
                }
            }
            if (uc_Main.btn_nxt.Text == "下一步" && ppmode < 2)
            {
                group3.Visible = true;
                btn_titnam.Visible = true;
            }
            // Applies in every mode, so any text beginning with "导出", including "确认导出", offers the
            // bookmark check.
            if (uc_Main.btn_nxt.Text.StartsWith("导出"))
            {
                group3.Visible = true;
                btn_CheckBm.Visible = true;
            }
        }

        /// <summary>
        /// 删除页眉
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_DelTopLine_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Header editing through SeekView needs print layout, so the view is switched
                // before seeking the primary header.
                BaseModule.wddoc.ActiveWindow.ActivePane.View.Type = Microsoft.Office.Interop.Word.WdViewType.wdPrintView;
                BaseModule.wddoc.ActiveWindow.ActivePane.View.SeekView = Microsoft.Office.Interop.Word.WdSeekView.wdSeekPrimaryHeader;
                // Turning off separate first-page and odd/even headers leaves one primary header
                // that all pages share, so a single delete clears it.
                BaseModule.wddoc.PageSetup.DifferentFirstPageHeaderFooter = 0;
                BaseModule.wddoc.PageSetup.OddAndEvenPagesHeaderFooter = 0;
                var ccc = BaseModule.wdapp.Selection.HeaderFooter.Range;
                object oMissing2 = System.Type.Missing;
                object oMissing3 = System.Type.Missing;
                ccc.Delete(ref oMissing2, ref oMissing3);
                // Deleting the text leaves the paragraph's bottom border, the rule under the
                // header, so its line style is set to none as a separate step.
                BaseModule.wdapp.Selection.HeaderFooter.Range.ParagraphFormat.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderBottom].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleNone;
                // Returns the cursor to the body. If any step above throws, the empty catch leaves
                // the view wherever it stopped.
                BaseModule.wddoc.ActiveWindow.View.SeekView = Microsoft.Office.Interop.Word.WdSeekView.wdSeekMainDocument;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 删除末尾空行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_DelEndLine_Click(object sender, RibbonControlEventArgs e)
        {
            CleanEndBlank();
        }

        /// <summary>
        /// 添加禁做区
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_stop_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Refuses to insert when the selection contains a table or bookmark, and asks for
                // a blank area instead.
                if (BaseModule.wdapp.Selection.Tables.Count > 0 || BaseModule.wdapp.Selection.Bookmarks.Count > 0)
                {
                    System.Windows.MessageBox.Show("请在空白区添加！");
                    return;
                }
                // Builds a one-cell table at the selection, with large centred text and a thin
                // black outer border, as the no-answer zone.
                Word.Table stopTable = BaseModule.wddoc.Tables.Add(BaseModule.wdapp.Selection.Range, 1, 1);
                stopTable.Cell(1, 1).Range.Text = "请勿在此作答";
                stopTable.Cell(1, 1).Range.Font.Size = 38;
                stopTable.Cell(1, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                stopTable.Cell(1, 1).VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;
                stopTable.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
                stopTable.Borders.OutsideLineWidth = WdLineWidth.wdLineWidth075pt;
                stopTable.Borders.OutsideColor = WdColor.wdColorBlack;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }


        }

        /// <summary>
        /// 显示小题分组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_subsco_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Clears earlier markers through DelAllLook and deletes all comments before adding
                // fresh ones, so repeated clicks don't stack comments.
                BaseModule.DelAllLook();
                // Comment colours are set by author. Because UserName is set to each
                // sub-question's serial before Comments.Add, every sub-question gets its own
                // author and so its own colour.
                BaseModule.wdapp.Options.CommentsColor = Microsoft.Office.Interop.Word.WdColorIndex.wdByAuthor;
                if (BaseModule.wddoc.Comments.Count > 0)
                { BaseModule.wddoc.DeleteAllComments(); }
                foreach (SubTitInfo stinfo in StaticPara.SubTitInfoDict.Values)
                {
                    // Serials starting with "0." are skipped; as in btn_CheckBm_Click, they stand
                    // for a whole big question rather than a sub-question.
                    if (stinfo.tit1tit2seri.StartsWith("0."))
                    { continue; }
                    Word.Range ccc;
                    // Mode 0 reads the stored range for the serial; other modes ask reftit to
                    // locate the range from the serial and type.
                    if (ppmode == 0)
                    {
                        ccc = StaticPara.TitScopeRng[stinfo.tit1tit2seri];
                    }
                    else
                    {
                        ccc = reftit.selTit2Range(stinfo.tit1tit2seri, stinfo.type);
                    }
                    BaseModule.wdapp.Application.UserName = stinfo.tit1tit2seri;
                    BaseModule.wddoc.Comments.Add(ccc, stinfo.tit1tit2seri);
                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// 添加作文格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_AddAric_Click(object sender, RibbonControlEventArgs e)
        {
            // Same guard as btn_stop_Click.
            if (BaseModule.wdapp.Selection.Tables.Count > 0 || BaseModule.wdapp.Selection.Bookmarks.Count > 0)
            {
                System.Windows.MessageBox.Show("请在空白区添加！");
                return;
            }
            // Requires reftit, so InitWordManage must have run. Screen updating is switched back
            // on afterwards so the inserted grid is drawn.
            reftit.InsertArticle("OrtherArt_1", 0, 1000);
            BaseModule.wdapp.ScreenUpdating = true;
        }

        /// <summary>
        /// 检查标记错误
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_CheckBm_Click(object sender, RibbonControlEventArgs e)
        {
            // lstWarn and lstNames always grow together, so index i of one matches index i of the
            // other. lstPlaces receives most names but not all, and only warnings whose name is in
            // lstPlaces are later coloured red.
            List<string> lstWarn = new List<string>();
            List<string> lstNames = new List<string>();
            List<string> lstPlaces = new List<string>();
            try
            {
                string openDocName = "qr";
                // Per-paper checks, with j counting from 0: some mark names use j directly and
                // others j + 1. For j = 0 the names are headTable_0, qr1, p1, stuName[0],
                // misssign0, Sticker_p1 and mask1.
                for (int j = 0; j < StaticPara.PaperNum; j++)
                {
                    if (!BaseModule.wddoc.Bookmarks.Exists("headTable_" + j))
                    {
                        lstWarn.Add("第" + (j + 1) + "份试卷二维码标记不存在");
                        lstNames.Add("headTable_" + j);
                        lstPlaces.Add("headTable_" + j);
                    }
                    if (!BaseModule.wddoc.Bookmarks.Exists("qr" + (j + 1)))
                    {
                        lstWarn.Add("第" + (j + 1) + "份试卷二维码标记不存在");
                        lstNames.Add("qr" + (j + 1));
                        lstPlaces.Add("qr" + (j + 1));
                    }
                    if (!BaseModule.wddoc.Bookmarks.Exists("p" + (j + 1)))
                    {
                        lstWarn.Add("第" + (j + 1) + "份试卷名称标记不存在");
                        lstNames.Add("p" + (j + 1));
                        lstPlaces.Add("p" + (j + 1));
                    }
                    // The student-number mark is needed unless numbers come from the QR code; the
                    // absence mark is needed only when is_absence is set.
                    if (StaticPara.StuNumMode!="qr" && !BaseModule.wddoc.Bookmarks.Exists(StaticPara.stuName[j]))
                    {
                        lstWarn.Add("第" + (j + 1) + "份试卷学号填涂标记不存在");
                        lstNames.Add(StaticPara.stuName[j]);
                        lstPlaces.Add(StaticPara.stuName[j]);
                    }
                    if (StaticPara.is_absence&& !BaseModule.wddoc.Bookmarks.Exists("misssign" + (j)))
                    {
                        lstWarn.Add("第" + (j + 1) + "份试卷缺考标记不存在");
                        lstNames.Add("misssign" + (j));
                        lstPlaces.Add("misssign" + (j));
                    }
                    // With LineSeal 0, the sticker area is expected only in qr mode, while the
                    // student-info mark is always expected. These two names go to lstNames only,
                    // so their warnings stay uncoloured.
                    if (StaticPara.LineSeal == 0 && StaticPara.StuNumMode == "qr" && !BaseModule.wddoc.Bookmarks.Exists("Sticker_p" + (j + 1)))
                    {
                        lstWarn.Add("第" + (j + 1) + "份试卷二维码粘贴区不存在");
                        lstNames.Add("Sticker_p"+(j+1));
                    }
                    if (StaticPara.LineSeal == 0 && !BaseModule.wddoc.Bookmarks.Exists("mask" + (j + 1)))
                    {
                        lstWarn.Add("第" + (j + 1) + "份试卷学生信息标记不存在");
                        lstNames.Add("mask" + (j + 1));
                    }
                }
                foreach (SubTitInfo subinfo in StaticPara.SubTitInfoDict.Values)
                {
                    // "0." entries stand for a whole big question and are checked for its title
                    // mark. The name ends with "_" outside mode 0: tit1_3 in mode 0, but tit1_3_
                    // in modes 1 and 2.
                    if (subinfo.tit1tit2seri.StartsWith("0."))
                    {
                        string tit1 = "tit1_" + subinfo.tit1seri + (ppmode == 0 ? "" : "_");
                        if (!BaseModule.wddoc.Bookmarks.Exists(tit1))
                        {
                            var tit2name = reftit.FindSubTitList(subinfo.tit1seri, false).Keys.ElementAt<string>(0);
                            lstWarn.Add("第" + subinfo.tit1seri + "大题" + "标题标记不存在");
                            lstNames.Add(tit1);
                        }
                        // Outside mode 0, big questions whose type lies in the 1000–4000 band also
                        // need a form_ mark ending in "_".
                        if (ppmode > 0)
                        {
                            if (BaseModule.s_Between(subinfo.type, 1000, 4000))
                            {
                                if (!BaseModule.wddoc.Bookmarks.Exists("form_" + subinfo.tit1seri + "_"))
                                {
                                    lstWarn.Add("第" + subinfo.tit1seri + "大题" + "标记不存在");
                                    lstNames.Add("form_" + subinfo.tit1seri);
                                    lstPlaces.Add("form_" + subinfo.tit1seri);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Sub-question branch. The two suffixes differ only in how dots are
                        // replaced: for tit1seri 3 and tit2seri "2.1", tit2a1 is "3_2d1" and
                        // tit2a2 is "3_2_1". name is the readable label used in messages. A big
                        // question with no TitInfo entry makes this lookup throw, sending control
                        // to the catch block.
                        TitInfo titinfo = StaticPara.TitInfoDict[subinfo.tit1seri];
                        string tit2a1 = subinfo.tit1seri + "_" + subinfo.tit2seri.Replace(".", "d");
                        string tit2a2 = subinfo.tit1seri + "_" + subinfo.tit2seri.Replace(".", "_");
                        string name = "第" + subinfo.tit1seri + "大题" + subinfo.tit2seri + "小题";
                        // Mode 0 path for sub-questions whose type is in 1000–4000, or whose
                        // tit2seri is longer than two characters ("2.1" has three), or when
                        // marking is Online. Everything else goes to the else branch.
                        if (ppmode == 0 && (BaseModule.s_Between(subinfo.type, 1000, 4000) || subinfo.tit2seri.Count() > 2 || StaticPara.MarkingStyle == "Online"))
                        {
                            // The range mark uses only the part of tit2seri before the first dot:
                            // tit1seri 3 and tit2seri "2.1" give Topic_3d2.
                            string item1 = "Topic_" + subinfo.tit1seri + "d" + subinfo.tit2seri.Split('.')[0];
                            if (!BaseModule.wddoc.Bookmarks.Exists(item1))
                            {
                                lstWarn.Add(name + "范围标记不存在");
                                lstNames.Add(item1);lstPlaces.Add(item1);
                            }
                            string item2 = "tit2_" + tit2a1;
                            // For a multi-part serial the number mark uses only the first part,
                            // for example tit2_3_2. The test here warns only for types 4000–6000,
                            // or for fill-in types with deeper parts, a score tag or AIchars 1.
                            // The test below then checks whichever name item2 holds.
                            if (subinfo.tit2seri.Count() > 2)
                            {
                                item2 = "tit2_" + subinfo.tit1seri + "_" + subinfo.tit2seri.Split('.')[0];
                                if (BaseModule.s_Between(subinfo.type, 4000, 6000) || (BaseModule.s_Between(subinfo.type, 1000, 2000) && (subinfo.tit2seri.Split('.').Count() > 2 || subinfo.subscotag != 0 || subinfo.AIchars == 1)))
                                {
                                    if (!BaseModule.wddoc.Bookmarks.Exists(item2))
                                    {
                                        lstWarn.Add(name + "序号标记不存在");
                                        lstNames.Add(item2);lstPlaces.Add(item2);
                                    }
                                }
                            }
                            if (!BaseModule.wddoc.Bookmarks.Exists(item2) )
                            {
                               
                                lstWarn.Add(name + "序号标记不存在");
                                lstNames.Add(item2); lstPlaces.Add(item2);
                                
                            }
                            // Scoring marks are skipped only for types in 3000–4000 when
                            // SelectionMode is auto. Without a score tag the mark is Sel_ for
                            // types 2000–4000 and blk_ otherwise, built from tit2a2. With a score
                            // tag it is j_ built from tit2a1.
                            if (!BaseModule.s_Between(subinfo.type, 3000, 4000) || !(StaticPara.SelectionMode == "auto"))
                            {
                                if (subinfo.subscotag == 0)
                                {
                                    var item3 = (BaseModule.s_Between(subinfo.type, 2000, 4000) ? "Sel_" : "blk_") + tit2a2;
                                    if (!BaseModule.wddoc.Bookmarks.Exists(item3))
                                    {
                                        lstWarn.Add(name + "无打分标记不存在");
                                        lstNames.Add(item3);lstPlaces.Add(item3);
                                    }
                                }
                                else
                                {
                                    var item3 = "j_" + tit2a1;
                                    if (!BaseModule.wddoc.Bookmarks.Exists(item3))
                                    {
                                        lstWarn.Add(name + "判分格标记不存在");
                                        lstNames.Add(item3);lstPlaces.Add(item3);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Reached outside mode 0, or when none of the mode 0 conditions hold.
                            // Judge-cell marks are checked unless marking is Online. Choice-type
                            // items (2000–4000) with auto selection are checked even under Online
                            // marking.
                            if (StaticPara.MarkingStyle != "Online" ||( BaseModule.s_Between(subinfo.type, 2000, 4000) && StaticPara.SelectionMode == "auto") )
                            {
                                var item = "j_" + tit2a1;
                                if (BaseModule.s_Between(subinfo.type, 4000, 6000) && titinfo.tit2scotag == 1 && ppmode > 0)
                                {
                                    // On a card (modes other than 0), whose score table has a mark per row:
                                    // runs over every score cell of a multi-score item, from last
                                    // to first. The names are j_<tit2a1>_<j> with j zero-based,
                                    // while the message counts from 1.
                                    for (var j = subinfo.mutilscoreLst.Count - 1; j >= 0; j--)
                                    {
                                        item = "j_" + tit2a1 + "_" + j;
                                        if (!BaseModule.wddoc.Bookmarks.Exists(item))
                                        {
                                            lstWarn.Add(name + "第" + (j + 1) + "条" + "判分格标记不存在");
                                            lstNames.Add(item);
                                            lstPlaces.Add(item);
                                        }
                                    }
                                }
                                else if (BaseModule.s_Between(subinfo.type, 1000, 2000) && titinfo.tit2scotag == 0 && titinfo.tit1type!=8001)
                                {
                                    if (!BaseModule.wddoc.Bookmarks.Exists("scope_start_" + tit2a1))
                                    {
                                        lstWarn.Add(name + "空格开始标记不存在");
                                        lstNames.Add("scope_start_" + tit2a1);
                                        lstPlaces.Add("scope_start_" + tit2a1);
                                    }
                                    if (!BaseModule.wddoc.Bookmarks.Exists("scope_end_" + tit2a1))
                                    {
                                        lstWarn.Add(name + "空格结束标记不存在");
                                        lstNames.Add("scope_end_" + tit2a1);
                                        lstPlaces.Add("scope_end_" + tit2a1);
                                    }
                                }
                                else if (!BaseModule.wddoc.Bookmarks.Exists(item))
                                {
                                    lstWarn.Add(name + "判分格标记不存在");
                                    lstNames.Add(item);
                                    lstPlaces.Add(item);
                                }
                            }
                            // Checked apart from the Online test above, so fill-in items with a
                            // nonzero score tag need the start/end pair in every marking style.
                            if (BaseModule.s_Between(subinfo.type, 1000, 2000) && titinfo.tit2scotag != 0 && titinfo.tit1type != 8001)
                            {
                                if (!BaseModule.wddoc.Bookmarks.Exists("scope_start_" + tit2a1))
                                {
                                    lstWarn.Add(name + "空格开始标记不存在");
                                    lstNames.Add("scope_start_" + tit2a1);
                                    lstPlaces.Add("scope_start_" + tit2a1);
                                }
                                if (!BaseModule.wddoc.Bookmarks.Exists("scope_end_" + tit2a1))
                                {
                                    lstWarn.Add(name + "空格结束标记不存在");
                                    lstNames.Add("scope_end_" + tit2a1);
                                    lstPlaces.Add("scope_end_" + tit2a1);
                                }
                            }
                            // Types 4000–6000 inside a type 8001 big question need a form_ range
                            // mark for each sub-question.
                            if(BaseModule.s_Between(subinfo.type, 4000, 6000) && titinfo.tit1type == 8001)
                            {
                                if (!BaseModule.wddoc.Bookmarks.Exists("form_" + tit2a1))
                                {
                                    lstWarn.Add(name + "范围标记不存在");
                                    lstNames.Add("form_" + tit2a1);
                                    lstPlaces.Add("form_" + tit2a1);
                                }
                            }
                            // Article grid mark, required only for types 5500–6000 when sCourse is
                            // 1.
                            if (BaseModule.s_Between(subinfo.type, 5500, 6000) && StaticPara.sCourse == 1)
                            {
                                if (!BaseModule.wddoc.Bookmarks.Exists("Article_" + tit2a1))
                                {
                                    lstWarn.Add(name + "作文格标记不存在");
                                    lstNames.Add("Article_" + tit2a1);
                                    lstPlaces.Add("Article_" + tit2a1);
                                }
                            }
                        }
                        // The two exact types 1101 and 4101 need an AI_ mark in any mode.
                        if (subinfo.type == 1101 || subinfo.type == 4101)
                        {
                            if (!BaseModule.wddoc.Bookmarks.Exists("AI_" + tit2a1))
                            {
                                lstWarn.Add(name + "人工智能识别标记不存在");
                                lstNames.Add("AI_" + tit2a1);
                                lstPlaces.Add("AI_" + tit2a1);
                            }
                        }
                        // Outside mode 0, types 4000–6000 need a tit1_ mark for each sub-question.
                        // Like the sticker and mask marks, it is not added to lstPlaces.
                        if (ppmode > 0)
                        {
                            if (BaseModule.s_Between(subinfo.type, 4000, 6000))
                            {
                                if (!BaseModule.wddoc.Bookmarks.Exists("tit1_" + tit2a1))
                                {
                                    lstWarn.Add(name + "小题标记不存在");
                                    lstNames.Add("tit1_" + tit2a1);
                                }
                            }
                        }
                    }

                }
                // The message panel is docked and shown only if it is hidden, and then every
                // warning becomes one line of the text box. Lines are coloured by index, which
                // relies on each warning being a single line.
                if (lstWarn.Count > 0)
                {
                    if (!uc_Main.panel_msg.Visible)
                    {
                        uc_Main.panel_msg.Visible = true;
                        uc_Main.panel_msg.Dock = DockStyle.Top;
                        uc_Main.panel_msg.SendToBack();
                        uc_Main.panel_Main.Refresh();
                    }
                    uc_Main.uc_MsgTit.warni.Lines = lstWarn.ToArray();
                    for (var i = 0; i < lstWarn.Count(); i++)
                    {
                        if (lstPlaces.Contains(lstNames[i]))
                        {
                            // GetFirstCharIndexFromLine(i) plus the line's length selects exactly
                            // line i before its colour is set.
                            uc_Main.uc_MsgTit.warni.Select(uc_Main.uc_MsgTit.warni.GetFirstCharIndexFromLine(i), uc_Main.uc_MsgTit.warni.Lines[i].Length);
                            uc_Main.uc_MsgTit.warni.SelectionColor = Color.Red;
                        }
                    }
                }
                else
                {
                    // An empty list means every expected mark exists.
                    System.Windows.MessageBox.Show("标记正确！");
                }
            }
            catch (Exception)
            {
                // On an exception the pane gets an error entry. Any warnings collected before the
                // failure are then shown the same way as above, so a partial list may appear.
                uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "", Color.Black);
                if (lstWarn.Count > 0)
                {
                    if (!uc_Main.panel_msg.Visible)
                    {
                        uc_Main.panel_msg.Visible = true;
                        uc_Main.panel_msg.Dock = DockStyle.Top;
                        uc_Main.panel_msg.SendToBack();
                        uc_Main.panel_Main.Refresh();
                    }
                    uc_Main.uc_MsgTit.warni.Lines = lstWarn.ToArray();
                    for (var i = 0; i < lstWarn.Count(); i++)
                    {
                        if (lstPlaces.Contains(lstNames[i]))
                        {
                            uc_Main.uc_MsgTit.warni.Select(uc_Main.uc_MsgTit.warni.GetFirstCharIndexFromLine(i), uc_Main.uc_MsgTit.warni.Lines[i].Length);
                            uc_Main.uc_MsgTit.warni.SelectionColor = Color.Red;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 检查空格错误
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_blank_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Only mode 0 has a blank scan; in other modes the handler does nothing.
                if (ppmode == 0)
                {
                    ScanDoc sdoc = new ScanDoc();
                    // Walks a copied key list and rechecks each key. Entries that leave the
                    // dictionary during the loop are skipped, and the changing dictionary itself
                    // is never enumerated.
                    var TitList = StaticPara.SubTitInfoDict.Keys.ToList<string>();
                    foreach (var item in TitList)
                    {
                        if (!StaticPara.SubTitInfoDict.ContainsKey(item) || item.StartsWith("0."))
                        {
                            continue;
                        }
                        SubTitInfo subinfo = StaticPara.SubTitInfoDict[item];
                        // Covers only fill-in types (1000–2000) that have no score tag.
                        if (BaseModule.s_Between(subinfo.type, 1000, 2000) && subinfo.subscotag == 0)
                        {
                            // Picks the range key; for "3.2" the key is "3.2". A three-part serial
                            // with AIblanks 0 or 1, or a longer serial ending in ".1", uses the
                            // first two parts of tit2seri: tit2seri "2.1" gives "3.2.1". Serials
                            // that fail that test but have three or more parts and don't end in
                            // ".1" are skipped. "3.2.1" with AIblanks 2 falls through to "3.2".
                            string nameNow = subinfo.tit1seri + "." + subinfo.tit1tit2seri.Split('.')[1];
                            if ((subinfo.tit1tit2seri.Split('.').Count() > 3 && subinfo.tit1tit2seri.EndsWith(".1")) || (subinfo.tit1tit2seri.Split('.').Count() == 3 && subinfo.AIblanks<=1))
                            {
                                nameNow = subinfo.tit1seri + "." + subinfo.tit2seri.Split('.')[0] + "." + subinfo.tit2seri.Split('.')[1];
                            }
                            else if(subinfo.tit1tit2seri.Split('.').Count() >= 3 && !subinfo.tit1tit2seri.EndsWith(".1"))
                            {
                                continue;
                            }
                            // Counts the blanks in the stored range; the blank marks are rewritten
                            // from that count only when no score tags exist yet.
                            var cnt = sdoc.JudgeBlankNum(nameNow, StaticPara.TitScopeRng[nameNow], "tit2", false, false);
                            if (!StaticPara.IsExistScoTag)
                            {
                                sdoc.RefreshBlanks(nameNow, cnt, true);
                            }
                        }
                    }
                    // Screen updating is switched on after the scan so the changes are drawn.
                    BaseModule.wdapp.ScreenUpdating = true;
                }
            }
            catch (Exception ec)
            {

            }
        }

        /// <summary>
        /// 检查序号空格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_titnam_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                string missInfo = "";
                int scanint = 0;
                for (int i = 0; i < StaticPara.subTitLst.Count(); i++)
                {
                    var scaninfo = StaticPara.subTitLst[i];
                    if (scaninfo.tit1tit2seri.StartsWith("0."))
                    {
                        if (scaninfo.tit1seri != (scanint + 1))
                        {
                            missInfo = missInfo ?? "";
                        }
                    }
                }
                // Re-reads the active document so the scan works on the document now in front,
                // then rescans its question information through GetTitInfo(true).
                BaseModule.wddoc = BaseModule.wdapp.ActiveDocument;
                ScanDoc sdoc = new ScanDoc();
                sdoc.GetTitInfo(true);
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 清除Word末尾空白页
        /// </summary>
        private void CleanEndBlank()
        {
            // Works on the live selection. It jumps to the end of the document, then repeatedly
            // selects the last line and deletes it while that line is blank and outside any table.
            Microsoft.Office.Interop.Word.Application dialog_Word = Globals.ThisAddIn.Application;
            Microsoft.Office.Interop.Word.Selection sel = dialog_Word.Selection;

            // wdStory moves the cursor to the very end of the document.
            object move1 = Microsoft.Office.Interop.Word.WdUnits.wdStory;
            object count1 = System.Type.Missing;
            sel.EndKey(ref move1, ref count1);

            int j = 0;
            // At most 100 lines are removed per click, so a longer blank tail needs another click.
            while (j < 100)
            {
                j++;

                Microsoft.Office.Interop.Word.Selection sel1 = dialog_Word.Selection;
                // HomeKey takes the unit first and the extend flag second: 5 is wdLine and 1 is
                // wdExtend, so this selects from the cursor back to the start of its line.
                count1 = 5;
                move1 = 1;
                sel1.HomeKey(ref count1, ref move1);
                // A line counts as blank when its text trims to empty. A line inside a table stops
                // the loop even when it is empty.
                if (dialog_Word.Selection.Text.Trim() == "" && dialog_Word.Selection.Tables.Count == 0)
                {
                    Microsoft.Office.Interop.Word.Selection Selection = dialog_Word.Selection;

                    move1 = System.Type.Missing;
                    count1 = System.Type.Missing;
                    Selection.Delete(ref move1, ref count1);
                }
                else
                {
                    break;//不是空白或者表格，就退出
                }
            }


            // Word keeps a final paragraph mark that Delete cannot remove. If that last line is
            // blank, its spacing is set to exactly 0.7 pt so it takes almost no height.
            Microsoft.Office.Interop.Word.Selection sel2 = dialog_Word.Selection;
            count1 = 5;
            move1 = 1;
            sel2.HomeKey(ref count1, ref move1);
            if (dialog_Word.Selection.Text.Trim() == "")
            {
                dialog_Word.Selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                dialog_Word.Selection.ParagraphFormat.LineSpacing = 0.7f;
            }
        }

        /// <summary>
        /// 分割试卷区
        /// </summary>
        /// <param name="titnum"></param>
        /// <param name="nexttitnum"></param>
        private void SplitCal(string titnum, string nexttitnum)
        {
        }

        /// <summary>
        /// 添加作文格
        /// </summary>
        /// <param name="Wordnum">哪道题后面添加</param>
        /// <param name="linenum">几行的作文格</param>
        private void AddArticle(string Wordnum, string linenum)
        {

        }

        /// <summary>
        /// 添加一行
        /// </summary>
        private void AddLine()
        {

        }

        /// <summary>
        /// 删除一行
        /// </summary>
        private void DeleteLine()
        {

        }

        /// <summary>
        /// M1自动测试
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_m1auto_Click(object sender, RibbonControlEventArgs e)
        {
            // Flags an automatic run with 10 students, then opens the form that drives it. isAuto
            // is set after Show returns, which for a modeless form happens at once.
            StaticPara.AutoTest = 1;
            StaticPara.stuNums = 10;
            fmAutoPaper newfm = new fmAutoPaper();

            newfm.Show();
            isAuto = true;
        }

        private void AutoTest()
        {
            // ppmode is set to 0 and then to 1 before any file is opened, so every file in the
            // loop is built in mode 1.
            ppmode = 0;

            string path = @"C:\Users\devtester\Documents\测试用例\1018"; //路径
            try
            {
                // Lists every file in a fixed test folder. Lock files whose names contain "~$" and
                // names without a Word extension are skipped below.
                string[] fpath = Directory.GetFiles(path); //获取路径下全部文档
                ThisAddIn.log.WirteLog(MessageType.Pass, string.Join(";", fpath), System.Reflection.MethodBase.GetCurrentMethod().Name);
                try
                {
                    ppmode = 1;
                    BaseModule.wdapp = Globals.ThisAddIn.Application;

                    foreach (var name in fpath)
                    {
                        if (name.Contains("~$")) continue;
                        if (!name.EndsWith(".doc") && !name.EndsWith(".docx")) continue;
                        object nameobj = name;
                        object Missing = System.Type.Missing;

                        BaseModule.wddoc = BaseModule.wdapp.Documents.Open(ref nameobj, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing);
                        // When the main pane is already open, the freshly opened file is closed
                        // unsaved and the pane is reinitialised with a new message title.
                        // Otherwise the mode button for ppmode is invoked, which here is always
                        // button2.
                        if (uc_Main != null)
                        {
                            BaseModule.wddoc.Close(false, Missing, Missing);
                            uc_Main.MainInit();
                            uc_Main.uc_MsgTit = new ucMessageTitle();
                        }
                        else
                        {
                            MBtn_Click((ppmode == 0 ? button3 : button2), null);
                        }

                        Random rd = new Random();
                        // The document number is a fixed digit prefix plus a random two-digit
                        // value from 10 to 98, since Random.Next excludes its upper bound. The
                        // same value becomes the QR id and names the output subfolder.
                        StaticPara.docNum = "2150172958753457" + rd.Next(10, 99);
                        StaticPara.qrID = StaticPara.docNum;
                        StaticPara.saveFolder =path+"\\"+ StaticPara.qrID + "\\";
                        if (!Directory.Exists(StaticPara.saveFolder)) Directory.CreateDirectory(StaticPara.saveFolder);
                        
                        // Steps the pane through to export. On success, the _1_1.png images in the
                        // temp AXIS_PIC folder are copied into the output folder. File.Copy
                        // without overwrite throws if a name already exists, and that ends the
                        // whole loop through the catch.
                        var k = nextbtn(true);
                        if (k)
                        {
                            var fdlist = System.IO.Directory.GetFiles(StaticPara.tempFolder + "AXIS_PIC\\");
                            foreach (var fdir in fdlist)
                            {
                                if (fdir.EndsWith("_1_1.png"))
                                {
                                    File.Copy(fdir, StaticPara.saveFolder + Path.GetFileName(fdir));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
            catch (Exception e)
            {
            }
        }

        private bool nextbtn(bool in_next)
        {
            // Clicks the pane's next button until its text reads "确认导出", then clicks once more and
            // returns in_next. If a click leaves the text unchanged, the step counts as stuck and
            // false comes back up through every recursive call. For example, texts A → B → "确认导出"
            // give two recursive levels and a result of true.
            string temptext = uc_Main.btn_nxt.Text;
            uc_Main.btn_nxt_Click(null, null);
            if (uc_Main.btn_nxt.Text == "确认导出")
            { uc_Main.btn_nxt_Click(null, null); }
            else
            {
                if (temptext == uc_Main.btn_nxt.Text)
                {
                    return false;
                }
                in_next = nextbtn(in_next);
            }
            return in_next;
        }

        /// <summary>
        /// M1.M2，M3练习题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button5_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Test run in mode 2: opens the pane through btn_config's handler, advances one
                // step and previews the title replacement. Controls[1] must be a ucReplaceTitle;
                // otherwise the cast yields null and the call throws into the catch.
                ppmode = 2;
                BaseModule.wdapp = Globals.ThisAddIn.Application;
                MBtn_Click(btn_config, null);
                uc_Main.btn_nxt_Click(null, null);

                (uc_Main.panel_data.Controls[1] as ucReplaceTitle).button_preview_Click(null, null);


                // 36 configurations follow, each written by buildpaper to its own image. An
                // exception in any one of them stops all later ones.
                buildpaper("A3", 4, "mix");
                buildpaper("A3", 4, "pr");

                // Same pair with is_absence set to true; the two pairs below repeat both settings
                // with split set to false.
                buildpaper("A3", 4, "mix", 0, true);
                buildpaper("A3", 4, "pr", 0, true);

                buildpaper("A3", 4, "mix", 0, false, false);
                buildpaper("A3", 4, "pr", 0, false, false);

                buildpaper("A3", 4, "mix", 0, true, false);
                buildpaper("A3", 4, "pr", 0, true, false);

                // A4 rows: pg is 1 or 0 here, which changes only PgBoundry, because buildpaper
                // forces PgCircle to 2 for A4.
                buildpaper("A4", 1, "mix", 0, false);
                buildpaper("A4", 1, "qr", 0, false);

                buildpaper("A4", 1, "mix", 0, true);
                buildpaper("A4", 1, "qr", 0, true);

                buildpaper("A4", 1, "mix", 1, false);
                buildpaper("A4", 1, "qr", 1, false);

                buildpaper("A4", 1, "mix", 1, true);
                buildpaper("A4", 1, "qr", 1, true);


                buildpaper("A4", 0, "mix", 0, false);
                buildpaper("A4", 0, "qr", 0, false);

                buildpaper("A4", 0, "mix", 0, true);
                buildpaper("A4", 0, "qr", 0, true);

                buildpaper("A4", 0, "mix", 1, false);
                buildpaper("A4", 0, "qr", 1, false);

                buildpaper("A4", 0, "mix", 1, true);
                buildpaper("A4", 0, "qr", 1, true);

                // The A3 block again, this time with LineSeal 1.
                buildpaper("A3", 4, "mix", 1, false);
                buildpaper("A3", 4, "pr", 1, false);

                buildpaper("A3", 4, "mix", 1, true);
                buildpaper("A3", 4, "pr", 1, true);


                buildpaper("A3", 4, "mix", 1, false, false);
                buildpaper("A3", 4, "pr", 1, false, false);

                buildpaper("A3", 4, "mix", 1, true, false);
                buildpaper("A3", 4, "pr", 1, true, false);

                // A3 with pg 6 and LineSeal 1, with split left at its default of true.
                buildpaper("A3", 6, "mix", 1, false);
                buildpaper("A3", 6, "pr", 1, false);

                buildpaper("A3", 6, "mix", 1, true);
                buildpaper("A3", 6, "pr", 1, true);


            }
            catch (Exception ex)
            {

            }

        }

        private void buildpaper(string size, int pg, string stumod, int isLine = 0, bool isab = false, bool issp = true)
        {
            // Writes the layout settings into StaticPara, reloads the parameter panel, rebuilds
            // the paper and steps the pane twice. For ("A4", 0, "qr", 1, true): PgCircle is 2,
            // PgBoundry small, LineSeal 1 and is_absence true. With split true, the image is named
            // A4_2_small_qr_缺考_密封线.png.
            StaticPara.PaperSize = size;
            StaticPara.PgCircle = size == "A4" ? 2 : pg;
            StaticPara.PgBoundry = pg == 0 ? "small" : "large";
            StaticPara.StuNumMode = stumod;
            StaticPara.LineSeal = isLine;
            StaticPara.is_absence = isab;
            uc_Main.uc_ParameterConf.ManageInit();
            uc_Main.uc_ParameterConf.GetConfiguration();
            AfreshBulid newBuild = new AfreshBulid();
            newBuild.InterimSave();
            newBuild.AfreshBulidMain(true, true);
            uc_Main.btn_nxt_Click(null, null);

            // split is set between the two next-button steps, so only the second step sees the new
            // value.
            StaticPara.split = issp;
            uc_Main.btn_nxt_Click(null, null);

            //完毕
            string[] allFileName = Directory.GetFiles(StaticPara.tempFolder + "AXIS_PIC\\");
            // Only files ending in 0_1_1.png are copied, overwriting any earlier image of the same
            // name. The pane then steps back before the next configuration.
            foreach (var fileName in allFileName)
            {
                if (fileName.EndsWith("0_1_1.png"))
                {
                    File.Copy(fileName, "C:\\Users\\devtester\\Desktop\\页面\\"+StaticPara.PaperSize+"_"+StaticPara.PgCircle+"_"+StaticPara.PgBoundry+"_"+StaticPara.StuNumMode+ (StaticPara.is_absence ?"_缺考" : "" )+ (StaticPara.LineSeal == 0 ? "" : "_密封线") + (StaticPara.split ? "" : "_A3") + ".png", true);
                }
            }
            uc_Main.btn_back_Click(null, null);

        }

        /// <summary>
        /// Tab首次加载触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ribbon1_Load(object sender, RibbonUIEventArgs e)
        {
        }

        #region 发送信息
        /// <summary>
        /// 发送信息给另一个dll
        /// </summary>
        /// <param name="toSend"></param>
        public static bool SndMsg0(string addr, string toSend)
        {
            // Logs and returns false when no window has the given title. Otherwise it sends the
            // string with WM_COPYDATA and returns true whatever the receiver answers.
            int addr1 = FindWindow(null, addr);
            if (addr1 == 0)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "未找到消息接受者！\t" + addr, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return false;
            }
            string toSend1 = toSend;
            // The byte count uses Encoding.Default, the same ANSI code page that the LPStr
            // marshalling of lpData uses, so cbData matches the bytes actually sent.
            byte[] sarr = System.Text.Encoding.Default.GetBytes(toSend1);
            int len = sarr.Length;

            RibbonX.COPYDATASTRUCT cds;
            cds.dwData = (IntPtr)999;
            // cbData is the byte count in the ANSI code page that lpData is marshalled in, plus one
            // for the terminating zero. For example, "abc" gives 4.
            cds.cbData = len + 1;
            cds.lpData = toSend1;
            //发送消息
            SendMessage0(addr1, WM_COPYDATA, 0, ref cds);
            return true;
        }

        /// <summary>
        /// 发送信息给另一个dll
        /// </summary>        
        public static bool SndMsg(string addr, uint added, int err, int errnum)
        {
            // Logs before the lookup, so a send attempt is recorded even when the target window is
            // missing.
            ThisAddIn.log.WirteLog(MessageType.Pass, "发送消息给" + addr + "\r\n内容：" + added + "\t err: " + err + "\terrnum ： " + errnum, System.Reflection.MethodBase.GetCurrentMethod().Name);
            int addr1 = FindWindow(null, addr);
            if (addr1 == 0)
            {
                return false;
            }
            // The message number is WM_APP plus added: added 600 gives 0x8000 + 600 = 33368. err
            // and errnum travel as wParam and lParam, and SendMessage waits until the target
            // window has processed the message.
            SendMessage(addr1, WM_APP + added, err, errnum);

            return true;
        }
        #endregion

        /// <summary>
        /// 考试选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, RibbonControlEventArgs e)
        {
            // Creates the receiver form and checks by its title that its window exists. If it
            // doesn't, the form is closed and one more instance is created; that second attempt is
            // not checked again.
            MsgForm msgFrm2 = new MsgForm();
            msgFrm2.Select();

            int addrMsgRc = FindWindow(null, MsgForm.addrMsg);
            if (addrMsgRc == 0)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "接收消息的窗体未创建成功\t" + MsgForm.addrMsg, System.Reflection.MethodBase.GetCurrentMethod().Name);
                msgFrm2.Close();
                msgFrm2 = new MsgForm();
                msgFrm2.Select();
            }
            else
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "接收消息的窗体创建成功\t" + addrMsgRc, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            ThisAddIn.log.WirteLog(MessageType.Pass, "即将发送消息给\"" + MsgForm.addrFrmTpl + "\"。msogot=" + MsgForm.msggot, System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Stops quietly when the partner window is absent. Otherwise message 600 with wParam 0
            // is sent, and MsgForm.msggot, read right after the blocking send, decides whether the
            // grid is built.
            int addrMessage = FindWindow(null, MsgForm.addrFrmTpl);
            if (addrMessage == 0)
            {
                return;
            }
            bool istrue = SndMsg(MsgForm.addrFrmTpl, 600, 0, 0);
            ThisAddIn.log.WirteLog(MessageType.Pass, "发送完毕。msogot=" + MsgForm.msggot, System.Reflection.MethodBase.GetCurrentMethod().Name);
            if (MsgForm.msggot)
            {
            }
            else
            {
                return;
            }

            // 276 = 23 answer rows × 12 columns, the number of symbols the grid holds.
            string[] arrPict = new string[276];
            List<int> charAxis = new List<int>();
            UTF8Encoding utf8L = new UTF8Encoding(false);
            BaseModule.wdapp = Globals.ThisAddIn.Application; //获取当前Word
            BaseModule.wddoc = BaseModule.wdapp.ActiveDocument; //获取当前正在编辑的Word

            string[] pictChar = { "A", "B", "C", "D", "E", "F", "√", "×" };
            Random randChar = new Random();
            // Places bookmark qr0 at the selection, moves past it and starts a new paragraph, so
            // the grid table is inserted after the mark.
            BaseModule.wddoc.Bookmarks.Add("qr0");
            BaseModule.SelectBM("qr0");
            BaseModule.wdapp.Selection.MoveRight();
            BaseModule.wdapp.Selection.TypeParagraph();

            // 46 rows form 23 pairs. Odd rows, 0.56 cm high, hold the printed symbol; even rows,
            // 1.27 cm high, stay empty for writing. All columns are 1.27 cm wide.
            Word.Table filltable = BaseModule.wddoc.Tables.Add(BaseModule.wdapp.Selection.Range, 46, 12);
            filltable.Columns.Width = BaseModule.wdapp.CentimetersToPoints(1.27f);
            filltable.Borders.InsideLineStyle = WdLineStyle.wdLineStyleSingle;
            filltable.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
            filltable.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
            filltable.Range.Cells.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;
            filltable.Range.Font.Bold = -1;
            filltable.Range.Font.Size = 10.0f;
            filltable.Range.Font.Name = "宋体";
            for (var row = 1; row <= 23 * 2; row++)
            {
                if (row % 2 == 1)
                {
                    filltable.Rows[row].HeightRule = WdRowHeightRule.wdRowHeightExactly;
                    filltable.Rows[row].Height = BaseModule.wdapp.CentimetersToPoints(0.56f);
                }
                else
                {
                    filltable.Rows[row].HeightRule = WdRowHeightRule.wdRowHeightExactly;
                    filltable.Rows[row].Height = BaseModule.wdapp.CentimetersToPoints(1.27f);
                }
            }

            int arrpictidx = 0;
            string tempchar = "";
            // Fills row i * 2 + 1 of each pair with a random symbol; Next(0, 8) yields 0–7, one of
            // the eight entries. arrPict receives the symbols row by row, so cell (i, k) lands at
            // index i * 12 + k - 1.
            for (int i = 0; i < 23; i++)
            {
                for (int k = 1; k <= 12; k++)
                {
                    tempchar = pictChar[randChar.Next(0, 8)];
                    filltable.Cell(i * 2 + 1, k).Range.Text = tempchar;
                    filltable.Cell(i * 2 + 1, k).Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleDashLargeGap;
                    filltable.Cell(i * 2 + 1, k).Borders[WdBorderType.wdBorderBottom].Color = WdColor.wdColorGray90;
                    arrPict[arrpictidx] = tempchar;
                    arrpictidx++;
                }
            }
            ThisAddIn.log.WirteLog(MessageType.Pass, "待插入的数组：" + string.Join(",", arrPict), System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Two borderless, unfilled text boxes at fixed point positions (left 230 and 350, top
            // 90) each hold an instruction and a two-row sample table.
            float boxLeft = 230;
            float boxTop = 90;

            Microsoft.Office.Interop.Word.Shape pictData0 =
                BaseModule.wddoc.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal,
                    boxLeft, boxTop,
                    BaseModule.wdapp.CentimetersToPoints(3.7f),
                    BaseModule.wdapp.CentimetersToPoints(4.0f));
            pictData0.Line.Visible = MsoTriState.msoFalse;
            pictData0.Fill.Visible = MsoTriState.msoFalse;
            Word.Range txtRange0 = pictData0.TextFrame.TextRange;
            txtRange0.Font.Size = 10.0f;
            txtRange0.Select();
            BaseModule.wdapp.Selection.TypeText("请用蓝色笔在框格内居中填写。示例：");

            // The sample table is added at the selection, which is still inside the text box just
            // typed into.
            Word.Table filltable0 = BaseModule.wddoc.Tables.Add(BaseModule.wdapp.Selection.Range, 2, 1);
            filltable0.Rows[1].HeightRule = WdRowHeightRule.wdRowHeightExactly;
            filltable0.Rows[1].Height = BaseModule.wdapp.CentimetersToPoints(0.5f);
            filltable0.Rows[2].HeightRule = WdRowHeightRule.wdRowHeightExactly;
            filltable0.Rows[2].Height = BaseModule.wdapp.CentimetersToPoints(1.27f);
            filltable0.Columns[1].Width = BaseModule.wdapp.CentimetersToPoints(1.5f);
            filltable0.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
            filltable0.Borders.InsideLineStyle = WdLineStyle.wdLineStyleDashLargeGap;

            filltable0.Cell(1, 1).Range.Text = "A";
            filltable0.Cell(1, 1).Range.Font.Name = "宋体";
            filltable0.Cell(1, 1).Range.Font.Size = 10.0f;
            filltable0.Cell(1, 1).Range.Font.Bold = -1;
            filltable0.Cell(2, 1).Range.Text = "A";
            filltable0.Cell(2, 1).Range.Font.Name = "hakuyoxingshu7000";
            filltable0.Cell(2, 1).Range.Font.Size = 23.0f;
            txtRange0.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
            filltable0.Rows.LeftIndent = BaseModule.wdapp.CentimetersToPoints(0.8f);
            filltable0.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
            filltable0.Range.Cells.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;

            boxLeft = 350;
            Microsoft.Office.Interop.Word.Shape pictData =
               BaseModule.wddoc.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal,
                   boxLeft, boxTop,
                   BaseModule.wdapp.CentimetersToPoints(3.7f),
                   BaseModule.wdapp.CentimetersToPoints(4.0f));
            pictData.Line.Visible = MsoTriState.msoFalse;
            pictData.Fill.Visible = MsoTriState.msoFalse;
            Word.Range txtRange = pictData.TextFrame.TextRange;
            txtRange.Font.Size = 10.0f;
            txtRange.Select();
            BaseModule.wdapp.Selection.TypeText("写错请用红笔在对应框格内打叉。示例：");

            Word.Table filltable1 = BaseModule.wddoc.Tables.Add(BaseModule.wdapp.Selection.Range, 2, 1);
            filltable1.Rows[1].HeightRule = WdRowHeightRule.wdRowHeightExactly;
            filltable1.Rows[1].Height = BaseModule.wdapp.CentimetersToPoints(0.5f);
            filltable1.Rows[2].HeightRule = WdRowHeightRule.wdRowHeightExactly;
            filltable1.Rows[2].Height = BaseModule.wdapp.CentimetersToPoints(1.27f);
            filltable1.Columns[1].Width = BaseModule.wdapp.CentimetersToPoints(1.5f);
            filltable1.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
            filltable1.Borders.InsideLineStyle = WdLineStyle.wdLineStyleDashLargeGap;

            filltable1.Cell(1, 1).Range.Text = "A";
            filltable1.Cell(1, 1).Range.Font.Name = "宋体";
            filltable1.Cell(1, 1).Range.Font.Size = 10.0f;
            filltable1.Cell(1, 1).Range.Font.Bold = -1;
            filltable1.Cell(2, 1).Range.Text = "B";
            filltable1.Cell(2, 1).Range.Font.Name = "hakuyoxingshu7000";
            filltable1.Cell(2, 1).Range.Font.Size = 23.0f;
            // Both diagonals together draw the cross over the second sample symbol.
            filltable1.Cell(2, 1).Borders[WdBorderType.wdBorderDiagonalDown].LineStyle =
               WdLineStyle.wdLineStyleSingle;
            filltable1.Cell(2, 1).Borders[WdBorderType.wdBorderDiagonalUp].LineStyle =
               WdLineStyle.wdLineStyleSingle;
            txtRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
            filltable1.Rows.LeftIndent = BaseModule.wdapp.CentimetersToPoints(0.8f);
            filltable1.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
            filltable1.Range.Cells.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;

            try
            {
                // Coordinate tables: one x per column and one y per row. The first group uses the
                // 11 entries of ystepArrA4 and the second the 12 of ystepArrB4, giving 11 + 12 =
                // 23 rows, the same as the grid.
                int[] xstepArrA4 = { 222, 322, 422, 522, 623, 723, 823, 923, 1023, 1123, 1223, 1323 };
                int[] ystepArrA4 = { 542, 686, 832, 976, 1120, 1264, 1407, 1551, 1695, 1841, 1985 };
                int[] ystepArrB4 = { 284, 427, 571, 715, 859, 1003, 1147, 1291, 1437, 1581, 1724, 1868 };
                int xsteppx = 96;
                int ysteppx = 96;
                int grd = 0;
                int colm = 0;
                arrpictidx = 0;
                for (var i = 1; i <= 132; i++)
                {
                    // Splits the 132 entries into rows of 12: i = 1..12 gives grd = 1, i = 13..24
                    // gives grd = 2, and so on. The last entry, i = 132, gives grd = 11, the last
                    // index of ystepArrA4.
                    grd = (i - 1) / 12 + 1;
                    // colm cycles through 1..12 and carries over between the loops. After 132 = 11
                    // × 12 entries it ends at 12, so the second loop restarts at column 1.
                    colm++;
                    if (colm == 13)
                    {
                        colm = 1;
                    }
                    // Each entry adds five ints: group flag, column x plus 1, row y, and the two
                    // step sizes. For i = 13, grd is 2 and colm is 1, giving 0, 223, 686, 96, 96.
                    // In total, 276 entries make 1380 ints, in the same order as arrPict.
                    charAxis.Add(0);
                    charAxis.Add(xstepArrA4[colm - 1] + 1);
                    charAxis.Add(ystepArrA4[grd - 1]);
                    charAxis.Add(xsteppx);
                    charAxis.Add(ysteppx);
                }

                // The second group holds 144 entries and uses the flag 1 and ystepArrB4. Here i =
                // 144 gives grd = 12, which is exactly the length of ystepArrB4. Raising either
                // loop count past these limits runs off the end of the y table.
                for (var i = 1; i <= 144; i++)
                {
                    grd = (i - 1) / 12 + 1;
                    colm++;
                    if (colm == 13)
                    {
                        colm = 1;
                    }
                    charAxis.Add(1);
                    charAxis.Add(xstepArrA4[colm - 1] + 1);
                    charAxis.Add(ystepArrB4[grd - 1]);
                    charAxis.Add(xsteppx);
                    charAxis.Add(ysteppx);
                }
            }
            catch (Exception ec)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ec.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // Screen updating is switched back on so the new grid and text boxes are drawn.
            BaseModule.wdapp.ScreenUpdating = true;

            // Packs the symbols and coordinates into one question of section 0.
            PicQuesJ newPicQ = new PicQuesJ();
            newPicQ.char2Insert = arrPict;
            newPicQ.charAxis = charAxis;

            PicSecJ newPicS = new PicSecJ();
            newPicS.section = 0;
            newPicS.questions = new List<PicQuesJ> { newPicQ };

            PicJ newPic = new PicJ();
            newPic.sections = new List<PicSecJ> { newPicS };

            ThisAddIn.log.WirteLog(MessageType.Pass, "通知主控程序，生成文件完成，可以开始上传了", System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Same message number as at the start, with wParam 1 instead of 0.
            SndMsg(MsgForm.addrFrmTpl, 600, 1, 0);
        }

        /// <summary>
        /// 启动考试
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void startt_Click(object sender, RibbonControlEventArgs e)
        {
            // If a pane whose title starts with "智慧出卷" already exists, the handler calls
            // EnabledOperationalZone, zips today's log (named yyyyMMdd.txt) under the QR id and
            // uploads it. It then shows the pane and returns, so the handshake below runs only
            // when no such pane exists.
            for (int i = 0; i < Globals.ThisAddIn.CustomTaskPanes.Count; i++)
            {
                if (Globals.ThisAddIn.CustomTaskPanes[i].Title.StartsWith("智慧出卷"))
                {
                    if (uc_Main != null)
                    {
                        uc_Main.EnabledOperationalZone(true, true, uc_Main.ucDataGrid.Visible, true);
                        UploadLog upladlog = new UploadLog();
                        var uploadurl = upladlog.getLoadPath("", StaticPara.qrID, StaticPara.token);
                        BaseModule.Zip(StaticPara.tempFolderLog + @"\" + DateTime.Now.ToString("yyyyMMdd") + ".txt", StaticPara.tempFolderLog+@"\"+StaticPara.qrID+"_Log.zip");
                        upladlog.UpLoadingLog(uploadurl, StaticPara.tempFolderLog + @"\" + StaticPara.qrID + "_Log.zip", 10000);

                    }
                    if (!Globals.ThisAddIn.CustomTaskPanes[i].Visible)
                    {
                        Globals.ThisAddIn.CustomTaskPanes[i].Visible = true;
                    }
                    return;
                }
            }
            // Same receiver-form handshake as in button1_Click.
            MsgForm msgFrm1;
            int addrMsgRc; bool istrue;
            msgFrm1 = new MsgForm();
            msgFrm1.Select();

            addrMsgRc = FindWindow(null, MsgForm.addrMsg);
            if (addrMsgRc == 0)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "接收消息的窗体未创建成功\t" + MsgForm.addrMsg, System.Reflection.MethodBase.GetCurrentMethod().Name);
                msgFrm1.Close();
                msgFrm1 = new MsgForm();
                msgFrm1.Select();
            }
            else
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "接收消息的窗体创建成功\t" + addrMsgRc, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            //2.发送消息
            ThisAddIn.log.WirteLog(MessageType.Pass, "即将发送消息给\"" + MsgForm.addrFrmTpl + "\"。msogot=" + MsgForm.msggot, System.Reflection.MethodBase.GetCurrentMethod().Name);
            int addrMessage1 = FindWindow(null, MsgForm.addrFrmTpl);
            if (addrMessage1 == 0)
            {
                return;
            }
            istrue = SndMsg(MsgForm.addrFrmTpl, 600, 0, 0);
            ThisAddIn.log.WirteLog(MessageType.Pass, "发送完毕。msogot=" + MsgForm.msggot, System.Reflection.MethodBase.GetCurrentMethod().Name);
            //显示收到的消息
            if (MsgForm.msggot)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "mode=" + MsgForm.mode, System.Reflection.MethodBase.GetCurrentMethod().Name);
                string document = "三人行试卷生成";
                try
                {
                    document = MsgForm.docName;
                }
                catch
                {
                    document = "三人行试卷生成";
                }
                // MsgForm.mode is offset by 2. Mode 2 gives ppmode 0 and button3, and mode 3 gives
                // 1 and button2. Any other value picks btn_config, with ppmode still set to mode −
                // 2, so 4 gives 2.
                ppmode = MsgForm.mode - 2;
                MBtn_Click(ppmode == 0 ? button3 : (ppmode == 1 ? button2 : btn_config), null);
            }
            else
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "操作区未能正常显示，请退出程序后重试。", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_exit_Click(object sender, RibbonControlEventArgs e)
        {

            ((IDisposable)Globals.ThisAddIn.CustomTaskPanes).Dispose();

            // Disposes the task pane collection first, then closes Word.
            closeWord();
        }

        /// <summary>
        /// 回调式
        /// </summary>
        public static void CallToChildThread()
        {
            // Logs 100 times with a 500 ms pause each time, blocking its calling thread for about
            // 50 seconds.
            for (int k = 0; k < 100; k++)
            {
                System.Threading.Thread.Sleep(500);
                ThisAddIn.log.WirteLog(MessageType.Pass, "\r\nChild thread starts" + k, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 判断
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_jud_Click(object sender, RibbonControlEventArgs e)
        {
            // Rebinds the shared Word objects. It then adds a rich-text content control at the
            // current selection and a 100 × 100 pt text box with downward text at the page origin.
            BaseModule.wdapp = Globals.ThisAddIn.Application; //获取当前Word
            BaseModule.wddoc = BaseModule.wdapp.ActiveDocument; //获取当前正在编辑的Word
            BaseModule.wddoc.ContentControls.Add(WdContentControlType.wdContentControlRichText);

            Microsoft.Office.Interop.Word.Shape tbBX =
                BaseModule.wddoc.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationDownward,
                (float)0.0, (float)0.0, (float)100.0, (float)100.0); //插入文本框
        }

        /// <summary>
        /// OE校验
        /// </summary>
        /// <param name="ori"></param>
        /// <returns></returns>
        public string OeCheck(string ori)
        {
            // Appends a three-bit check digit by XORing positions 3–5 of each character's binary
            // string. For digits, whose codes 48–57 have six binary places, those are the low
            // three bits. For "12": '1' is 110001 giving 001, and '2' is 110010 giving 010. Their
            // XOR is 011 = 3, so the result is "123". An empty string throws at ori[0].
            int[] tt = new int[3];
            string str = Convert.ToString(ori[0], 2);
            tt[2] = str[5] - '0';
            tt[1] = str[4] - '0';
            tt[0] = str[3] - '0';
            for (int j = 1; j < ori.Length; j++)
            {
                str = Convert.ToString(ori[j], 2);
                tt[2] = tt[2] ^ (str[5] - '0');
                tt[1] = tt[1] ^ (str[4] - '0');
                tt[0] = tt[0] ^ (str[3] - '0');//采用异或算法
            }
            return ori + Convert.ToInt32(string.Join("", tt), 2).ToString();
        }

        #region 模拟配置
        private void btn_config_Click(object sender, RibbonControlEventArgs e)
        {
        }
        #endregion

        private void btn_test_Click(object sender, RibbonControlEventArgs e)
        {
            // Shows the height of the first custom task pane; with no panes the index throws.
            System.Windows.Forms.MessageBox.Show("Test高度" + Globals.ThisAddIn.CustomTaskPanes[0].Height);
        }

        #region 三人行配置
        private void btn_json_Click(object sender, RibbonControlEventArgs e)
        {
            // Shows a fresh BasicInfo, so it prints mode 0 and an empty token.
            BasicInfo basic_info = new BasicInfo();
            MessageBox.Show("Test" + basic_info.mode + "    " + basic_info.token);
        }
        #endregion


        #region 普通按钮
        private void button2_Click(object sender, RibbonControlEventArgs e)
        {

        }
        private void button3_Click(object sender, RibbonControlEventArgs e)
        {
        }
        #endregion
        private void Application_WindowActivate(Microsoft.Office.Interop.Word.Document Doc, Microsoft.Office.Interop.Word.Window Wn)
        {
            // Needs uc_Main to be set; moves focus to axisChk when it exists.
            if (uc_Main.axisChk != null)
                uc_Main.axisChk.Select();
        }

        private void btn_ReCreate_Click(object sender, RibbonControlEventArgs e)
        {
            // Derives the save folder by removing every "\Word" from the active document's path,
            // then reads JSON_History.txt there. Its ppmode picks the mode button the same way
            // startt_Click does. A missing file throws, since this handler has no catch.
            string strSaveFolder = Globals.ThisAddIn.Application.ActiveDocument.Path.Replace(@"\Word", "");
            MsgForm.re_edit = 2;
            MsgForm.preSaveFolder = strSaveFolder;
            MsgForm.stuNums = 8;
            StaticPara.stuNums = 8;
            PaperMsgJson json = JsonHelper.FromJsonTo<PaperMsgJson>(System.IO.File.ReadAllText(strSaveFolder + @"\JSON_History.txt"));
            if (json.ppmode == 0)
            {
                MBtn_Click(button3, null);
            }
            else if (json.ppmode == 1)
            {
                MBtn_Click(button2, null);
            }
            else
            {
                MBtn_Click(btn_config, null);
            }
        }

        private void btn_hisSave_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Saves in a fixed order: the JSON data, the paper JSON and the Word file. It then
                // sets reSave to 2 and uploads. An exception is logged and skips every later step.
                ThisAddIn.log.WirteLog(MessageType.Pass, "开始暂存试卷", System.Reflection.MethodBase.GetCurrentMethod().Name);
                ReSavePaper reSave = new ReSavePaper();
                reSave.ReSaveJson();
                reSave.ReSavePaperJson(true);
                reSave.ReSaveWord(true);
                StaticPara.reSave = 2;
                uc_Main.UploadModel(true);
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        public void EnableHisSave(bool is_enable)
        {
            // Lets other code enable or disable the save button.
            btn_hisSave.Enabled = is_enable;
        }

        private void button4_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                BaseModule basem = new BaseModule();
                object IgnoreMissingFontsInVTA = Type.Missing;
                // Exports the whole active document to a fixed PDF path, from page 1 to the page
                // count given by ComputeStatistics. The remaining export options are read from a
                // BaseModule instance.
                Word.Document dialog_WordDoc = Globals.ThisAddIn.Application.ActiveDocument;
                string outputFileName = @"D:\OneDriveTemp\export.pdf";
                int ExportFormat = (int)WdExportFormat.wdExportFormatPDF;
                bool OpenAfterExport = basem.paramOpenAfterExport;
                WdExportOptimizeFor OptimizeFor = basem.paramExportOptimizeFor;
                WdExportRange Range = basem.paramExportRange;
                int From = 1;
                int To = Globals.ThisAddIn.Application.ActiveDocument.ComputeStatistics(WdStatistic.wdStatisticPages);
                WdExportItem Item = basem.paramExportItem;
                bool IncludeDocProps = basem.paramIncludeDocProps;
                bool KeepIRM = basem.paramKeepIRM;
                WdExportCreateBookmarks CreateBookmarks = basem.paramCreateBookmarks;
                bool DocStructureTags = basem.paramDocStructureTags;



                bool BitmapMissingFonts = basem.paramBitmapMissingFonts;
                bool UseISO19005_1 = basem.paramUseISO19005_1;

                dialog_WordDoc.ExportAsFixedFormat(outputFileName, (WdExportFormat)ExportFormat, OpenAfterExport,
                    OptimizeFor, Range, From, To, Item, IncludeDocProps,
                    KeepIRM, CreateBookmarks, DocStructureTags, BitmapMissingFonts,
                    UseISO19005_1, ref IgnoreMissingFontsInVTA);
                // Selecting the whole document and then pressing End leaves the cursor collapsed
                // at the document end; the Home step before it is overridden.
                Globals.ThisAddIn.Application.ActiveDocument.Range().Select();
                Globals.ThisAddIn.Application.Selection.HomeKey();
                Globals.ThisAddIn.Application.ActiveDocument.Range().Select();
                Globals.ThisAddIn.Application.Selection.EndKey();
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n" + ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container only on explicit disposal, then lets the base
            // ribbon clean up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RibbonX));
            this.tab_xx = this.Factory.CreateRibbonTab();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.button1 = this.Factory.CreateRibbonButton();
            this.三人行试卷 = this.Factory.CreateRibbonGroup();
            this.label3 = this.Factory.CreateRibbonLabel();
            this.startt = this.Factory.CreateRibbonButton();
            this.label5 = this.Factory.CreateRibbonLabel();
            this.btn_hisSave = this.Factory.CreateRibbonButton();
            this.label1 = this.Factory.CreateRibbonLabel();
            this.label2 = this.Factory.CreateRibbonLabel();
            this.btn_exit = this.Factory.CreateRibbonButton();
            this.group2 = this.Factory.CreateRibbonGroup();
            this.menuAdd = this.Factory.CreateRibbonMenu();
            this.btn_AddAric = this.Factory.CreateRibbonButton();
            this.btn_stop = this.Factory.CreateRibbonButton();
            this.menu1 = this.Factory.CreateRibbonMenu();
            this.btn_DelTopLine = this.Factory.CreateRibbonButton();
            this.btn_DelEndLine = this.Factory.CreateRibbonButton();
            this.btn_subsco = this.Factory.CreateRibbonButton();
            this.btn_SelBrck = this.Factory.CreateRibbonButton();
            this.group3 = this.Factory.CreateRibbonGroup();
            this.btn_CheckBm = this.Factory.CreateRibbonButton();
            this.btn_blank = this.Factory.CreateRibbonButton();
            this.btn_titnam = this.Factory.CreateRibbonButton();
            this.option = this.Factory.CreateRibbonGroup();
            this.button3 = this.Factory.CreateRibbonButton();
            this.label6 = this.Factory.CreateRibbonLabel();
            this.button2 = this.Factory.CreateRibbonButton();
            this.label7 = this.Factory.CreateRibbonLabel();
            this.btn_config = this.Factory.CreateRibbonButton();
            this.label8 = this.Factory.CreateRibbonLabel();
            this.btn_ReCreate = this.Factory.CreateRibbonButton();
            this.btn_m1auto = this.Factory.CreateRibbonButton();
            this.button5 = this.Factory.CreateRibbonButton();
            this.separator1 = this.Factory.CreateRibbonSeparator();
            this.tab_xx.SuspendLayout();
            this.group1.SuspendLayout();
            this.三人行试卷.SuspendLayout();
            this.group2.SuspendLayout();
            this.group3.SuspendLayout();
            this.option.SuspendLayout();
            this.SuspendLayout();
            // 
            // tab_xx
            // 
            this.tab_xx.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.tab_xx.Groups.Add(this.group1);
            this.tab_xx.Groups.Add(this.三人行试卷);
            this.tab_xx.Groups.Add(this.group2);
            this.tab_xx.Groups.Add(this.group3);
            this.tab_xx.Groups.Add(this.option);
            this.tab_xx.Label = "智慧教育助手";
            this.tab_xx.Name = "tab_xx";
            // 
            // group1
            // 
            this.group1.Items.Add(this.button1);
            this.group1.Name = "group1";
            this.group1.Visible = false;
            // 
            // button1
            // 
            this.button1.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.Label = "采样模板";
            this.button1.Name = "button1";
            this.button1.ShowImage = true;
            this.button1.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button1_Click);
            // 
            // 三人行试卷
            // 
            this.三人行试卷.Items.Add(this.label3);
            this.三人行试卷.Items.Add(this.startt);
            this.三人行试卷.Items.Add(this.label5);
            this.三人行试卷.Items.Add(this.btn_hisSave);
            this.三人行试卷.Items.Add(this.label1);
            this.三人行试卷.Items.Add(this.label2);
            this.三人行试卷.Items.Add(this.btn_exit);
            this.三人行试卷.Name = "三人行试卷";
            // 
            // label3
            // 
            this.label3.Label = " ";
            this.label3.Name = "label3";
            // 
            // startt
            // 
            this.startt.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.startt.Image = ((System.Drawing.Image)(resources.GetObject("startt.Image")));
            this.startt.Label = "创建";
            this.startt.Name = "startt";
            this.startt.ShowImage = true;
            this.startt.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.startt_Click);
            // 
            // label5
            // 
            this.label5.Label = "    ";
            this.label5.Name = "label5";
            // 
            // btn_hisSave
            // 
            this.btn_hisSave.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_hisSave.Image = ((System.Drawing.Image)(resources.GetObject("btn_hisSave.Image")));
            this.btn_hisSave.Label = "暂存";
            this.btn_hisSave.Name = "btn_hisSave";
            this.btn_hisSave.ShowImage = true;
            this.btn_hisSave.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_hisSave_Click);
            // 
            // label1
            // 
            this.label1.Label = "    ";
            this.label1.Name = "label1";
            this.label1.Visible = false;
            // 
            // label2
            // 
            this.label2.Label = "    ";
            this.label2.Name = "label2";
            // 
            // btn_exit
            // 
            this.btn_exit.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_exit.Image = ((System.Drawing.Image)(resources.GetObject("btn_exit.Image")));
            this.btn_exit.Label = "退出";
            this.btn_exit.Name = "btn_exit";
            this.btn_exit.ShowImage = true;
            this.btn_exit.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_exit_Click);
            // 
            // group2
            // 
            this.group2.Items.Add(this.menuAdd);
            this.group2.Items.Add(this.menu1);
            this.group2.Items.Add(this.separator1);
            this.group2.Items.Add(this.btn_subsco);
            this.group2.Items.Add(this.btn_SelBrck);
            this.group2.Label = "版面";
            this.group2.Name = "group2";
            this.group2.Visible = false;
            // 
            // menuAdd
            // 
            this.menuAdd.Items.Add(this.btn_AddAric);
            this.menuAdd.Items.Add(this.btn_stop);
            this.menuAdd.Label = "添加";
            this.menuAdd.Name = "menuAdd";
            // 
            // btn_AddAric
            // 
            this.btn_AddAric.Label = "添加作文格";
            this.btn_AddAric.Name = "btn_AddAric";
            this.btn_AddAric.ShowImage = true;
            this.btn_AddAric.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_AddAric_Click);
            // 
            // btn_stop
            // 
            this.btn_stop.Label = "添加禁答区";
            this.btn_stop.Name = "btn_stop";
            this.btn_stop.ShowImage = true;
            this.btn_stop.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_stop_Click);
            // 
            // menu1
            // 
            this.menu1.Items.Add(this.btn_DelTopLine);
            this.menu1.Items.Add(this.btn_DelEndLine);
            this.menu1.Label = "删除";
            this.menu1.Name = "menu1";
            // 
            // btn_DelTopLine
            // 
            this.btn_DelTopLine.Label = "删除页眉";
            this.btn_DelTopLine.Name = "btn_DelTopLine";
            this.btn_DelTopLine.ShowImage = true;
            this.btn_DelTopLine.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_DelTopLine_Click);
            // 
            // btn_DelEndLine
            // 
            this.btn_DelEndLine.Label = "删除末尾空行";
            this.btn_DelEndLine.Name = "btn_DelEndLine";
            this.btn_DelEndLine.ShowImage = true;
            this.btn_DelEndLine.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_DelEndLine_Click);
            // 
            // btn_subsco
            // 
            this.btn_subsco.Label = "显示小题范围";
            this.btn_subsco.Name = "btn_subsco";
            this.btn_subsco.Visible = false;
            this.btn_subsco.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_subsco_Click);
            // 
            // btn_SelBrck
            // 
            this.btn_SelBrck.Label = "选择题括号";
            this.btn_SelBrck.Name = "btn_SelBrck";
            this.btn_SelBrck.Visible = false;
            this.btn_SelBrck.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_SelBrck_Click);
            // 
            // group3
            // 
            this.group3.Items.Add(this.btn_CheckBm);
            this.group3.Items.Add(this.btn_blank);
            this.group3.Items.Add(this.btn_titnam);
            this.group3.Label = "审阅";
            this.group3.Name = "group3";
            this.group3.Visible = false;
            // 
            // btn_CheckBm
            // 
            this.btn_CheckBm.Label = "标记检查";
            this.btn_CheckBm.Name = "btn_CheckBm";
            this.btn_CheckBm.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_CheckBm_Click);
            // 
            // btn_blank
            // 
            this.btn_blank.Label = "空格检查";
            this.btn_blank.Name = "btn_blank";
            this.btn_blank.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_blank_Click);
            // 
            // btn_titnam
            // 
            this.btn_titnam.Label = "序号检查";
            this.btn_titnam.Name = "btn_titnam";
            this.btn_titnam.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_titnam_Click);
            // 
            // option
            // 
            this.option.Items.Add(this.button3);
            this.option.Items.Add(this.label6);
            this.option.Items.Add(this.button2);
            this.option.Items.Add(this.label7);
            this.option.Items.Add(this.btn_config);
            this.option.Items.Add(this.label8);
            this.option.Items.Add(this.btn_ReCreate);
            this.option.Items.Add(this.btn_m1auto);
            this.option.Items.Add(this.button5);
            this.option.Label = "内部测试";
            this.option.Name = "option";
            this.option.Visible = false;
            // 
            // button3
            // 
            this.button3.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.button3.Image = ((System.Drawing.Image)(resources.GetObject("button3.Image")));
            this.button3.Label = "M1";
            this.button3.Name = "button3";
            this.button3.ShowImage = true;
            this.button3.Tag = "0";
            // 
            // label6
            // 
            this.label6.Label = "    ";
            this.label6.Name = "label6";
            // 
            // button2
            // 
            this.button2.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.button2.Image = ((System.Drawing.Image)(resources.GetObject("button2.Image")));
            this.button2.Label = "M2";
            this.button2.Name = "button2";
            this.button2.ShowImage = true;
            this.button2.Tag = "1";
            // 
            // label7
            // 
            this.label7.Label = "    ";
            this.label7.Name = "label7";
            // 
            // btn_config
            // 
            this.btn_config.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_config.Image = ((System.Drawing.Image)(resources.GetObject("btn_config.Image")));
            this.btn_config.Label = "M3";
            this.btn_config.Name = "btn_config";
            this.btn_config.ShowImage = true;
            this.btn_config.Tag = "2";
            // 
            // label8
            // 
            this.label8.Label = "    ";
            this.label8.Name = "label8";
            // 
            // btn_ReCreate
            // 
            this.btn_ReCreate.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_ReCreate.Image = ((System.Drawing.Image)(resources.GetObject("btn_ReCreate.Image")));
            this.btn_ReCreate.Label = "M T";
            this.btn_ReCreate.Name = "btn_ReCreate";
            this.btn_ReCreate.ShowImage = true;
            this.btn_ReCreate.Tag = "2";
            this.btn_ReCreate.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_ReCreate_Click);
            // 
            // btn_m1auto
            // 
            this.btn_m1auto.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btn_m1auto.Image = global::BuildPaper_PA1.Properties.Resources.compile;
            this.btn_m1auto.Label = "M1自动";
            this.btn_m1auto.Name = "btn_m1auto";
            this.btn_m1auto.ShowImage = true;
            this.btn_m1auto.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btn_m1auto_Click);
            // 
            // button5
            // 
            this.button5.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.button5.Image = global::BuildPaper_PA1.Properties.Resources.compile;
            this.button5.Label = "试卷头自动";
            this.button5.Name = "button5";
            this.button5.ShowImage = true;
            this.button5.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.button5_Click);
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            // 
            // RibbonX
            // 
            this.Name = "RibbonX";
            this.RibbonType = "Microsoft.Word.Document";
            this.Tabs.Add(this.tab_xx);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.Ribbon1_Load);
            this.tab_xx.ResumeLayout(false);
            this.tab_xx.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            this.三人行试卷.ResumeLayout(false);
            this.三人行试卷.PerformLayout();
            this.group2.ResumeLayout(false);
            this.group2.PerformLayout();
            this.group3.ResumeLayout(false);
            this.group3.PerformLayout();
            this.option.ResumeLayout(false);
            this.option.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// group1 holds only button1 and starts hidden.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button1;
        /// <summary>
        /// Group holding startt, btn_hisSave and btn_exit, visible from the start; spacer labels
        /// separate the large buttons.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup 三人行试卷;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton startt;

        internal Microsoft.Office.Tools.Ribbon.RibbonButton btn_exit;
        /// <summary>
        /// Test group, hidden by the designer; the constructor shows it for one Windows account
        /// only. Its mode buttons carry the Tag values "0", "1" and "2", matching ppmode.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup option;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btn_config;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel label1;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel label2;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel label3;

        /// <summary>
        /// button2, button3 and btn_config get their Click handlers in the constructor, not in
        /// InitializeComponent.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button2;
        public Microsoft.Office.Tools.Ribbon.RibbonTab tab_xx;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button3;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btn_ReCreate;
        public Microsoft.Office.Tools.Ribbon.RibbonButton btn_hisSave;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel label4;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel label5;

        internal Microsoft.Office.Tools.Ribbon.RibbonLabel label6;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel label7;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel label8;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btn_m1auto;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button5;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btn_DelTopLine;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btn_DelEndLine;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btn_stop;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btn_AddAric;
        /// <summary>
        /// group2 and group3 start hidden; Btn_nxt_TextChanged shows group2 and decides on group3
        /// and its buttons.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group2;
        internal Microsoft.Office.Tools.Ribbon.RibbonMenu menuAdd;
        internal Microsoft.Office.Tools.Ribbon.RibbonMenu menu1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btn_subsco;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btn_SelBrck;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group3;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btn_CheckBm;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btn_blank;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btn_titnam;
        /// <summary>
        /// Shown together with the review buttons in mode 0 at the export step, and hidden
        /// otherwise.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator1;
    }

    partial class ThisRibbonCollection
    {
        /// <summary>
        /// Typed accessor for the ribbon instance the runtime created, fetched through GetRibbon on
        /// each access.
        /// </summary>
        internal RibbonX uiRiban
        {
            get { return this.GetRibbon<RibbonX>(); }
        }


    }

}
