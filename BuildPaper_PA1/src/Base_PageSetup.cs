/*
 * Works out the page geometry for a paper: the constructor reads the shared StaticPara settings,
 * writes a paper width back into StaticPara.PaperWidth, and fills in page height, width, margins
 * and column width in points, using Word's centimetre-to-point conversion and iTextSharp page
 * sizes. In one layout it also sets the JpgCut positions. isPage later compares the open Word
 * document against the stored Height and Width and checks that it has one text column, so it
 * relies on the constructor having run first.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using Word = Microsoft.Office.Interop.Word;


namespace BuildPaper_PA1
{
    /// <summary>
    /// Dimensions are in points. LeftMargin, RightMargin, TopMargin, BottomMargin, Height, Width
    /// and Mid are only set in the constructor.
    /// </summary>
    public class Base_PageSetup : BaseModule
    {
        #region 版式设计
        //(页边穴位)(右边选配：穴位偏移位置)(用来解决打孔的问题)
        public float LeftMargin { get; set; }
        public float RightMargin { get; set; }

        public float TopMargin { get; set; }
        public float BottomMargin { get; set; }
        /// <summary>
        /// 双边加之间偏差
        /// </summary>
        public float BeliveMargin { get; set; }

        //高（去除命题人答题区域左右加光明盖点的高）
        public float Height { get; set; }

        //宽（去除命题人答题区域左右加光明盖点的宽）
        public float Width { get; set; }


        /// <summary>
        /// Content width of one column in points: the full width between the margins for A4 and
        /// split pages, half of it for the unsplit four-circle sheet, and a third for the
        /// three-column A3 sheet. It stays 0 in the non-export layouts, which never assign it.
        /// </summary>
        public float Mid { get; set; }

        #endregion

        public Base_PageSetup(bool split, bool isexport = true)
        {
            #region 纸张大小及宽度
            // A3 or 8K paper takes this branch even when PgBoundry is not "large". 15.4 is the
            // default, replaced when PgCircle is 4 or 6.
            if (StaticPara.PgBoundry == "large" || (StaticPara.PaperSize == "A3" || StaticPara.PaperSize == "8K"))
            {
                StaticPara.PaperWidth = 15.4f;
                if (StaticPara.PgCircle == 4)
                {
                    if (StaticPara.LineSeal == 1)
                    {
                        StaticPara.PaperWidth = 16f;
                    }
                    else
                    {
                        StaticPara.PaperWidth = 17f;
                    }
                }
                else if (StaticPara.PgCircle == 6)
                {
                    StaticPara.PaperWidth = 12f;
                }
            }
            else if (StaticPara.PgBoundry == "small")
            {
                // LineSeal 1 gives a width one unit smaller than without it, the same gap as in
                // the four-circle case above.
                if (StaticPara.LineSeal == 1)
                {
                    StaticPara.PaperWidth = 16.4f;
                }
                else
                {
                    StaticPara.PaperWidth = 17.4f;
                }
            }

            // For A4, Height is a fixed 841pt and Width comes from iTextSharp, about 595pt.
            if (StaticPara.PaperSize == "A4")
            {
                Height = 841f;
                TopMargin = wdapp.CentimetersToPoints(3.0f);
                BottomMargin = wdapp.CentimetersToPoints(2.94f);
                Width = PageSize.A4.Width;
                
                if (StaticPara.PgBoundry == "small")
                {
                    if (StaticPara.LineSeal == 0)
                    {
                        LeftMargin = wdapp.CentimetersToPoints(2.0f);
                    }
                    else
                    {
                        LeftMargin = wdapp.CentimetersToPoints(3.0f);
                    }
                    RightMargin = wdapp.CentimetersToPoints(2.0f);
                }
                else  //大版
                {
                    LeftMargin = wdapp.CentimetersToPoints(3.0f);
                    RightMargin = wdapp.CentimetersToPoints(3.0f);
                }
                // A4 has a single column. For example, small boundary without LineSeal: 595 - 56.7
                // - 56.7 ≈ 481.6pt.
                Mid = Width - LeftMargin - RightMargin; 
            }
            else
            {

                // Every size other than A4, including A3 and 8K, is laid out by PgCircle: 4 means
                // a two-page sheet, any other value a three-column landscape A3.
                if (StaticPara.PgCircle == 4)
                {
                    TopMargin = wdapp.CentimetersToPoints(2.0f);
                    BottomMargin = wdapp.CentimetersToPoints(2.0f);
                    // Top and bottom margins are set before this check, so both the export and
                    // non-export four-circle layouts share them.
                    if (isexport) //是否出卷
                    {
                        if (split)
                        {
                            // Split export builds a single 19.5cm (about 552.8pt) page. With
                            // LineSeal: 552.8 - 85.0 - 28.3 ≈ 439.4pt for Mid.
                            Height = wdapp.CentimetersToPoints(27f);
                            Width = wdapp.CentimetersToPoints(19.5f);
                            if (StaticPara.LineSeal == 1)
                            {
                                LeftMargin = wdapp.CentimetersToPoints(3.0f);
                                RightMargin =  wdapp.CentimetersToPoints(1f);
                            }
                            else
                            {
                                LeftMargin =  wdapp.CentimetersToPoints(1f);
                                RightMargin = wdapp.CentimetersToPoints(1.0f);
                            }
                            Mid = Width - LeftMargin - RightMargin;   //计算各个点
                        }
                        else
                        {
                            Height = wdapp.CentimetersToPoints(27f);
                            Width = wdapp.CentimetersToPoints(39f);
                            // The LineSeal layouts also fix the JpgCut cut positions, and the
                            // values differ between the two cases. No other branch assigns them.
                            if (StaticPara.LineSeal == 1)
                            {
                                LeftMargin = wdapp.CentimetersToPoints(4.0f);
                                RightMargin = wdapp.CentimetersToPoints(1.5f);
                                
                                //线切刀位置
                                JpgCut.page1 = 137;
                                JpgCut.page2 = 855;
                                JpgCut.page3 = 39;
                                JpgCut.page4 = 757;
                            }
                            else
                            {
                                LeftMargin = wdapp.CentimetersToPoints(1.5f);
                                RightMargin = wdapp.CentimetersToPoints(1.5f);
                                //线切刀位置
                                JpgCut.page1 = 39;
                                JpgCut.page2 = 807;
                                JpgCut.page3 = 39;
                                JpgCut.page4 = 807;
                            }
                            // Two columns per sheet. With LineSeal: (1105.5 - 113.4 - 42.5) / 2 ≈
                            // 474.8pt.
                            Mid = (Width - LeftMargin - RightMargin) / 2;   //计算各个点
                        }
                    }
                    else
                    {
                        // Non-export pages use narrow 0.5cm side margins, and the width changes by
                        // 1cm depending on LineSeal.
                        LeftMargin = wdapp.CentimetersToPoints(0.5f);
                        RightMargin = wdapp.CentimetersToPoints(0.5f);
                        if (StaticPara.LineSeal == 1)
                        {
                            Height = wdapp.CentimetersToPoints(27f);
                            Width = wdapp.CentimetersToPoints(16.8f);
                        }
                        else
                        {
                            Height = wdapp.CentimetersToPoints(27f);
                            Width = wdapp.CentimetersToPoints(17.8f);
                        }
                    }

                }
                else
                {
                    if (isexport)
                    {
                        TopMargin = wdapp.CentimetersToPoints(1.5f);
                        BottomMargin = wdapp.CentimetersToPoints(1.5f);
                        // The A3 width and height are swapped to give a landscape sheet, about
                        // 842pt high and 1190pt wide.
                        Height = PageSize.A3.Width;
                        Width = PageSize.A3.Height;
                        LeftMargin = wdapp.CentimetersToPoints(4.5f); 
                        RightMargin = wdapp.CentimetersToPoints(1.5f);
                        // Three columns: (1190 - 127.6 - 42.5) / 3 ≈ 340pt each.
                        Mid = (Width - LeftMargin - RightMargin) / 3;   //计算各个点
                    }
                    else
                    {
                        // The non-export page is a 12.5cm by 29.7cm strip with margins on all four
                        // sides.
                        LeftMargin = wdapp.CentimetersToPoints(0.5f);
                        RightMargin = wdapp.CentimetersToPoints(0.5f);
                        TopMargin = wdapp.CentimetersToPoints(1.5f);
                        BottomMargin = wdapp.CentimetersToPoints(1.5f);
                        Height = wdapp.CentimetersToPoints(29.7f);
                        Width = wdapp.CentimetersToPoints(12.5f);
                    }  
                }
            }
            #endregion
        }

        /// <summary>
        /// 获取页面配置是否发生变化
        /// </summary>
        /// <returns></returns>
        public string isPage()
        {
            //检验页面大小是否正确
            if (((int)Math.Abs(wdapp.Selection.PageSetup.PageHeight - Height) > 2) || ((int)Math.Abs(wdapp.Selection.PageSetup.PageWidth - Width) > 2))
            {
                // The differences are cut to int after Math.Abs, so anything below 3pt passes: a
                // 2.9pt gap becomes 2 and is accepted. Size is read from the selection's
                // PageSetup, and columns from the document's.
                return "页面大小不正确，请勿手动调整页面样式！\n请重新制卷或者手动调整为初始状态。";
            }
            //检验页面是否几栏
            else if (wddoc.PageSetup.TextColumns.Count != 1)
            {
                // More than one text column is rejected even when the page size matches.
                return "页面不可手动调整为多栏！";
            }
            // An empty string means both checks passed. Any other result is the message to show.
            return "";
        }
    }
}
