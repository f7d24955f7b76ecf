using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    public partial class BaseModule
    {
        #region 小题信息

        /// <summary>
        /// 按分数与步进重算评分格分值表 scoreLst（升序：0, 步进, …, 满分），计算题同时更新第一个打分条。
        /// step 为空或 "0" 时沿用小题原步进（也没有时取 1，满分不足 1 时取满分）。
        /// 返回：0 无变化；1 分数变化；2 步进变化；3 分数与步进都变化；4 步进大于分数被改为分数；5 分数变化且步进被改为分数
        /// </summary>
        public static int RefreshScoStp(SubTitInfo sub, string score, string step = null)
        {
            int ret = 0;
            float sco = float.Parse(score);
            if (s_Between(sub.type, 2000, 4000))
            {
                // 选择/判断题的 step 与 scoreLst 是多选规则，不随分数变化
                ret = sub.oriscore != score ? 1 : 0;
                sub.score = score;
                sub.oriscore = score;
                return ret;
            }
            float stp;
            if (!float.TryParse(step, out stp) || stp <= 0)
            {
                if (!float.TryParse(sub.step, out stp) || stp <= 0)
                {
                    stp = sco < 1 ? sco : 1;
                }
            }
            if (sub.oriscore != score) ret += 1;
            if (stp > sco)
            {
                stp = sco;
                ret += 4;
            }
            else if (sub.oristep != stp.ToString()) ret += 2;

            sub.score = score;
            sub.oriscore = score;
            bool yn = sub.blankstyle != null && sub.blankstyle[0] == 2 && s_Between(sub.type, 4000, 6000);
            if (string.IsNullOrEmpty(step) && sub.step == null && !s_Between(sub.type, 4000, 6000) || yn)
            {
                // 只判对错：满分与 0（计算题的"全对/半对/全错"另有半分）
                sub.scoreLst = yn ? new float[] { 0, sco / 2, sco } : new float[] { 0, sco };
            }
            else
            {
                sub.step = stp.ToString();
                sub.oristep = sub.step;
                bool split = sub.blankstyle != null && sub.blankstyle[0] == 1 && s_Between(sub.type, 4000, 6000);
                sub.scoreLst = split ? DigitScoreList(sco, sub.blankstyle[1] == 1) : StepScoreList(sco, stp);
            }
            if (s_Between(sub.type, 4000, 6000))
            {
                if (sub.mutilscostp == null || sub.mutilscostp.Count == 0)
                {
                    sub.mutilscostp = new List<float[]>() { new float[] { sco, stp } };
                    sub.mutilscoreLst = new List<float[]>() { sub.scoreLst };
                }
                else
                {
                    sub.mutilscostp[0] = new float[] { sco, stp };
                    if (sub.mutilscoreLst == null || sub.mutilscoreLst.Count == 0) sub.mutilscoreLst = new List<float[]>() { sub.scoreLst };
                    else sub.mutilscoreLst[0] = sub.scoreLst;
                }
            }
            return ret;
        }

        /// <summary>
        /// 0, stp, 2stp, …（小于满分），最后是满分
        /// </summary>
        private static float[] StepScoreList(float sco, float stp)
        {
            List<float> lst = new List<float>();
            for (float s = 0; s < sco; s += stp)
            {
                lst.Add(s);
            }
            lst.Add(sco);
            return lst.ToArray();
        }

        /// <summary>
        /// 十位个位分开的打分条：[0, 0.5]（半分时）、个位 0-9、十位 0-50（半分且满分不超过 39.5 时到 30），与 ucMultiScoManage 相同
        /// </summary>
        private static float[] DigitScoreList(float sco, bool half)
        {
            List<float> lst = new List<float>();
            float upper = 100f;
            if (half)
            {
                lst.Add(0);
                lst.Add(0.5f);
                if (sco <= 39.5f && StaticPara.PgCircle != 6) upper = 39.5f;
            }
            else if (sco <= 50 && StaticPara.PgCircle != 6)
            {
                upper = 50;
            }
            for (int j = 1; j <= 10 && j <= sco; j += 9)
            {
                for (int k = 0; k < 10 && j * k <= upper; k++)
                {
                    lst.Add(j * k);
                }
            }
            return lst.ToArray();
        }

        /// <summary>
        /// 设定判分样式 blankstyle（计算题：[0] 0 普通 / 1 十位个位分开 / 2 只判对错，[1] 1 含半分），并重算分值表
        /// </summary>
        public static void InitSubTitInfo(SubTitInfo sub, params int[] blankstyle)
        {
            sub.blankstyle = (int[])blankstyle.Clone();
            if (blankstyle.Length > 0 && blankstyle[0] == 2) sub.step = null;
            if (!string.IsNullOrEmpty(sub.score))
            {
                RefreshScoStp(sub, sub.score, sub.step);
            }
        }

        /// <summary>
        /// 新建小题：题号、分数、步进、题型，按题型设答案、选项数/字数与判分样式，并算出分值表
        /// </summary>
        public static void InitSubTitInfo(SubTitInfo sub, int tit1seri, string tit2seri, string score, string step, int type, int charnums = 0, TitInfo tit = null)
        {
            InitSubTitInfo(sub, tit1seri, tit2seri);
            sub.type = type;
            sub.oritype = type;
            sub.score = score;
            sub.step = step;
            if (s_Between(type, 2000, 3000))
            {
                sub.selcount = 2;
                if (string.IsNullOrEmpty(sub.rightans)) sub.rightans = StaticPara.JudAns[true];
            }
            else if (s_Between(type, 3000, 4000))
            {
                if (string.IsNullOrEmpty(sub.rightans)) sub.rightans = "A";
            }
            else if (type == 7001)
            {
                if (string.IsNullOrEmpty(sub.rightans)) sub.rightans = "*";
            }
            if (charnums > 0) RefreshCharnums(sub, charnums);
            if (s_Between(type, 1000, 2000))
            {
                if (sub.blankstyle == null) sub.blankstyle = new int[] { 2, 1 };
                if (sub.step == null && !(tit != null && tit.tit2scotag == 2)) sub.step = "1";
            }
            else if (s_Between(type, 4000, 6000))
            {
                if (tit != null && tit.tit2scotag == 2)
                {
                    sub.blankstyle = new int[] { 2, 0 };
                    sub.step = null;
                }
                else if (sub.blankstyle == null || sub.blankstyle.Length < 2)
                {
                    sub.blankstyle = new int[2];
                }
                if (sub.mutilscostp == null) sub.mutilscostp = new List<float[]>();
            }
            if (!string.IsNullOrEmpty(score) && !s_Between(type, 2000, 4000))
            {
                RefreshScoStp(sub, score, sub.step);
            }
        }

        /// <summary>
        /// 题型限定的个数：选择题为选项数，作文为字数，人工智能批改题为识别字数，
        /// 其余填空题为每空所占的格数（blankstyle[0]，[1] 为行数）
        /// </summary>
        public static void RefreshCharnums(SubTitInfo sub, int charnums)
        {
            if (s_Between(sub.type, 3000, 4000) || s_Between(sub.type, 5500, 6000))
            {
                sub.selcount = charnums;
            }
            else if (sub.type == 1101 || sub.type == 1111 || sub.type == 4101 || sub.type == 4111)
            {
                sub.AIchars = charnums;
            }
            else if (s_Between(sub.type, 1000, 2000))
            {
                if (sub.blankstyle == null || sub.blankstyle.Length < 2) sub.blankstyle = new int[] { charnums, 1 };
                else sub.blankstyle[0] = charnums;
            }
        }

        /// <summary>
        /// 表格中改了选择/判断题答案：改后的答案为准，多选题原有的按答案给分表作废
        /// </summary>
        public static void RefreshAns(SubTitInfo sub, string ans)
        {
            sub.rightans = ans;
            if (s_Between(sub.type, 3500, 4000))
            {
                sub.AIanswer = new List<string[]>();
            }
        }

        /// <summary>
        /// 大题（"0.N" 行）的多选规则（step 为规则文字，scoreLst 为 [规则序号, 分数]）用于该大题的所有选择题
        /// </summary>
        public static void RefreshMultisel(int tit1seri)
        {
            SubTitInfo head = StaticPara.subTitLst.FirstOrDefault(s => s.tit1tit2seri == "0." + tit1seri);
            if (head == null) return;
            foreach (SubTitInfo sub in StaticPara.subTitLst)
            {
                if (sub.tit1seri == tit1seri && sub != head && s_Between(sub.type, 3000, 4000))
                {
                    sub.step = head.step;
                    sub.scoreLst = head.scoreLst == null ? null : (float[])head.scoreLst.Clone();
                }
            }
        }

        /// <summary>
        /// 是否有小题带答案（需要确认答案）
        /// </summary>
        public static bool SubListIsAns()
        {
            return StaticPara.subTitLst.Any(s => !s.tit1tit2seri.StartsWith("0.") && !string.IsNullOrEmpty(s.rightans));
        }

        /// <summary>
        /// 题型名称与题型代码（大题标题中含名称即为该题型）；名称在前者先匹配
        /// </summary>
        public static void InitialType()
        {
            StaticPara.TypeDict.Clear();
            StaticPara.TypeDict.Add("不定项选择题", 3701);
            StaticPara.TypeDict.Add("多项选择题", 3501);
            StaticPara.TypeDict.Add("多选题", 3501);
            StaticPara.TypeDict.Add("单项选择题", 3001);
            StaticPara.TypeDict.Add("单选题", 3001);
            StaticPara.TypeDict.Add("选择题", 3001);
            StaticPara.TypeDict.Add("判断题", 2001);
            StaticPara.TypeDict.Add("填空题", 1001);
            StaticPara.TypeDict.Add("计算题", 4001);
            StaticPara.TypeDict.Add("解答题", 4001);
            StaticPara.TypeDict.Add("证明题", 4001);
            StaticPara.TypeDict.Add("应用题", 4001);
            StaticPara.TypeDict.Add("简答题", 4001);
            StaticPara.TypeDict.Add("作文", 5501);
            StaticPara.TypeDict.Add("书面表达", 5502);
            StaticPara.TypeDict.Add("SAT", 7001);
        }

        #endregion

        #region Word 文档

        /// <summary>
        /// 出错时：恢复屏幕刷新，把信息写入消息栏（ctl 1 为错误）并记日志
        /// </summary>
        public static void RestoreEnv(string msg, int ctl)
        {
            ThisAddIn.log.WirteLog(ctl == 1 ? MessageType.Error : MessageType.Info, msg, MethodBase.GetCurrentMethod().Name);
            if (wdapp != null) wdapp.ScreenUpdating = true;
            if (RibbonX.uc_Main != null && RibbonX.uc_Main.uc_MsgTit != null)
            {
                RibbonX.uc_Main.uc_MsgTit.writeMsg(ctl == 1 ? MessageType.Error : MessageType.Info, msg, Color.Black);
            }
        }

        /// <summary>
        /// 去掉文档中的突出显示
        /// </summary>
        public static void removeHightLight()
        {
            wddoc.Range().HighlightColorIndex = Word.WdColorIndex.wdAuto;
        }

        /// <summary>
        /// 去掉所有查看用的标记：小题范围的起止标签图片（sImg_/eImg_）与突出显示
        /// </summary>
        public static void DelAllLook()
        {
            foreach (Word.Shape shp in wddoc.Shapes.Cast<Word.Shape>().ToList())
            {
                if (shp.Title != null && (shp.Title.StartsWith("sImg") || shp.Title.StartsWith("eImg"))) shp.Delete();
            }
            foreach (Word.InlineShape ish in wddoc.InlineShapes.Cast<Word.InlineShape>().ToList())
            {
                if (ish.Title != null && (ish.Title.StartsWith("sImg") || ish.Title.StartsWith("eImg"))) ish.Delete();
            }
            removeHightLight();
        }

        /// <summary>
        /// 组合图形转为嵌入的图片（剪切后以增强型图元文件粘贴）
        /// </summary>
        public static void ConvertCombination2Pic(Word.Document doc)
        {
            foreach (Word.Shape shp in doc.Shapes.Cast<Word.Shape>().ToList())
            {
                if (shp.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                {
                    shp.Select();
                    wdapp.Selection.Cut();
                    wdapp.Selection.PasteSpecial(DataType: Word.WdPasteDataType.wdPasteEnhancedMetafile, Link: false, Placement: Word.WdWrapType.wdWrapInline);
                }
            }
        }

        /// <summary>
        /// 当前段落的行高（磅）
        /// </summary>
        public float getLineHight()
        {
            return wdapp.Selection.ParagraphFormat.LineSpacing;
        }

        /// <summary>
        /// 只读保护文档，第 paperIdx 份试卷（书签 nxtpp_N 起，第 0 份从文首起）到文末可编辑
        /// </summary>
        public void ProtectPartialDoc(int paperIdx, Word.Document doc)
        {
            object name = "nxtpp_" + paperIdx;
            Word.Range rng = doc.Range();
            if (paperIdx > 0 && doc.Bookmarks.Exists((string)name)) rng.Start = doc.Bookmarks.get_Item(ref name).Range.Start;
            rng.Select();
            wdapp.Selection.Editors.Add(Word.WdEditorType.wdEditorEveryone);
            doc.Protect(Word.WdProtectionType.wdAllowOnlyReading, Type.Missing, DocPassword, Type.Missing, Type.Missing);
        }

        /// <summary>
        /// 在当前位置插入第 paperIdx 份试卷的卷头表：二维码（书签 qrN）、试卷名称（pN）、学生信息区（maskN）、
        /// 二维码粘贴区（Sticker_pN）或学号填涂（StaticPara.stuName）、缺考标记（misssign）；表格书签 headTable_；然后锁定。
        /// N = paperIdx + 1
        /// </summary>
        public bool Insert4StuNum(string docName, string qrPng, int stuNums, int paperIdx, Word.Document doc)
        {
            try
            {
                int n = paperIdx + 1;
                object missing = Missing.Value;
                Word.Table tb = doc.Tables.Add(wdapp.Selection.Range, 2, 2, ref missing, ref missing);
                tb.Borders.OutsideLineStyle = Word.WdLineStyle.wdLineStyleSingle;
                tb.Borders.InsideLineStyle = Word.WdLineStyle.wdLineStyleSingle;
                tb.Columns[1].Width = wdapp.CentimetersToPoints(2.6f);
                tb.Columns[2].Width = wdapp.CentimetersToPoints(StaticPara.PaperWidth - 2.6f);
                // 二维码
                tb.Cell(1, 1).Range.InlineShapes.AddPicture(qrPng);
                doc.Bookmarks.Add("qr" + n, tb.Cell(1, 1).Range);
                // 试卷名称
                Word.Range rp = tb.Cell(1, 2).Range;
                rp.Text = docName;
                rp.Font.Size = 14;
                rp.Font.Bold = 1;
                rp.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                rp = tb.Cell(1, 2).Range;
                rp.End = rp.Start + docName.Length;
                doc.Bookmarks.Add("p" + n, rp);
                // 学生信息
                string info = "姓名：__________  班级：__________";
                if (StaticPara.StuNumMode == "qr")
                {
                    if (StaticPara.LineSeal == 0) info += "    二维码粘贴处";
                }
                else
                {
                    info += "  学号：" + string.Concat(Enumerable.Repeat("[  ]", stuNums));
                }
                if (StaticPara.is_absence) info += "    缺考 [  ]";
                Word.Range ri = tb.Cell(2, 2).Range;
                ri.Text = info;
                ri.Font.Size = 10.5f;
                ri = tb.Cell(2, 2).Range;
                if (StaticPara.LineSeal == 0) doc.Bookmarks.Add("mask" + n, ri);
                int cs = ri.Start;
                string text = ri.Text;
                if (StaticPara.StuNumMode == "qr")
                {
                    if (StaticPara.LineSeal == 0)
                    {
                        int k = text.IndexOf("二维码粘贴处");
                        doc.Bookmarks.Add("Sticker_p" + n, SubRange(doc, cs + k, cs + k + 6));
                    }
                }
                else
                {
                    int k = text.IndexOf("学号：") + 3;
                    string name = "stuNum" + paperIdx;
                    doc.Bookmarks.Add(name, SubRange(doc, cs + k, cs + k + 4 * stuNums));
                    while (StaticPara.stuName.Count <= paperIdx) StaticPara.stuName.Add("");
                    StaticPara.stuName[paperIdx] = name;
                }
                if (StaticPara.is_absence)
                {
                    int k = text.IndexOf("缺考 [") + 3;
                    doc.Bookmarks.Add("misssign" + paperIdx, SubRange(doc, cs + k, cs + k + 4));
                }
                doc.Bookmarks.Add("headTable_" + paperIdx, tb.Range);
                LockPaperMsg(tb, stuNums);
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "插入卷头出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        private static Word.Range SubRange(Word.Document doc, int start, int end)
        {
            Word.Range r = doc.Range();
            r.Start = start;
            r.End = end;
            return r;
        }

        /// <summary>
        /// 锁定卷头表：图片放入图片内容控件，整表放入锁定的组合内容控件（学号 stuNums 位的填涂区随表一起锁定）
        /// </summary>
        public void LockPaperMsg(Word.Table table, int stuNums)
        {
            foreach (Word.InlineShape ish in table.Range.InlineShapes)
            {
                ish.Range.ContentControls.Add(Word.WdContentControlType.wdContentControlPicture).LockContentControl = true;
            }
            table.Range.ContentControls.Add(Word.WdContentControlType.wdContentControlGroup).LockContentControl = true;
        }

        /// <summary>
        /// 在当前位置插入人工智能识别框（一行 AIchars 个方格，书签 tblAI_ + 题号）。
        /// mode：0 填空题空格处，1 计算题题干之后，2 AI_TIT3 段落，4 答题卡计算题答题区；
        /// 100 题型修改后重插：sub 取自小题字典，位置在 Topic_ 书签之后，只有人工智能批改题才插入
        /// </summary>
        public void InsertAIbox(string tit1tit2seri, int mode, SubTitInfo sub, Word.Document doc)
        {
            if (mode == 100)
            {
                sub = StaticPara.SubTitInfoDict[tit1tit2seri];
                if (!(sub.type == 1101 || sub.type == 4101 || sub.type == 1111 || sub.type == 4111)) return;
                SelectBM("Topic_" + tit1tit2seri.Replace('.', 'd'));
                wdapp.Selection.EndKey();
            }
            int chars = sub.AIchars > 0 ? sub.AIchars : 1;
            object missing = Missing.Value;
            if (mode != 0) wdapp.Selection.TypeParagraph();
            Word.Table tb = doc.Tables.Add(wdapp.Selection.Range, 1, chars, ref missing, ref missing);
            tb.Borders.OutsideLineStyle = Word.WdLineStyle.wdLineStyleSingle;
            tb.Borders.InsideLineStyle = Word.WdLineStyle.wdLineStyleSingle;
            tb.Rows.Height = wdapp.CentimetersToPoints(0.6f);
            tb.Rows.HeightRule = Word.WdRowHeightRule.wdRowHeightExactly;
            for (int i = 1; i <= chars; i++)
            {
                tb.Columns[i].Width = wdapp.CentimetersToPoints(0.5f);
            }
            doc.Bookmarks.Add("tblAI_" + tit1tit2seri.Replace('.', 'd'), tb.Cell(1, 1).Range);
        }

        /// <summary>
        /// 删除小题原有的人工智能识别框（题型改为 titSty 之前）
        /// </summary>
        public void RemoveOriBox(string tit1tit2seri, int titSty)
        {
            string bm = "tblAI_" + tit1tit2seri.Replace('.', 'd');
            if (wddoc.Bookmarks.Exists(bm))
            {
                SelectBM(bm);
                wdapp.Selection.Tables[1].Delete();
            }
        }

        #endregion

        #region 文件与图片

        /// <summary>
        /// 把文件 src 压缩为 zip（覆盖已有的 zip）
        /// </summary>
        public static void Zip(string src, string zip)
        {
            using (ZipOutputStream zs = new ZipOutputStream(File.Create(zip)))
            {
                zs.PutNextEntry(new ZipEntry(Path.GetFileName(src)) { DateTime = File.GetLastWriteTime(src) });
                using (FileStream fs = File.OpenRead(src))
                {
                    fs.CopyTo(zs);
                }
                zs.CloseEntry();
            }
        }

        /// <summary>
        /// 读入图片（复制到内存，不占用文件）
        /// </summary>
        public static Bitmap getBitmap(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            using (Image img = Image.FromStream(fs))
            {
                return new Bitmap(img);
            }
        }

        /// <summary>
        /// 灰度图（0.299R + 0.587G + 0.114B）
        /// </summary>
        public static Bitmap RgbToGrayScale(Bitmap bmp)
        {
            return MapGray(bmp, g => g);
        }

        /// <summary>
        /// 灰度量化为 level 级（2 即黑白两色）后以 png 写入 fs
        /// </summary>
        public static void to2bit(Bitmap bmp, FileStream fs, int level)
        {
            float unit = 255f / (level - 1);
            using (Bitmap q = MapGray(bmp, g => (int)(Math.Round(g / unit) * unit)))
            {
                if (bmp.HorizontalResolution > 0 && bmp.VerticalResolution > 0) q.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);
                q.Save(fs, ImageFormat.Png);
            }
        }

        private static Bitmap MapGray(Bitmap bmp, Func<int, int> map)
        {
            Bitmap src = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(src))
            {
                g.Clear(Color.White);
                g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
            }
            BitmapData bd = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte[] px = new byte[bd.Stride * bd.Height];
            System.Runtime.InteropServices.Marshal.Copy(bd.Scan0, px, 0, px.Length);
            for (int y = 0; y < bd.Height; y++)
            {
                for (int x = 0; x < bd.Width; x++)
                {
                    int o = y * bd.Stride + x * 3;
                    int v = map((int)(px[o + 2] * 0.299 + px[o + 1] * 0.587 + px[o] * 0.114));
                    px[o] = px[o + 1] = px[o + 2] = (byte)Math.Max(0, Math.Min(255, v));
                }
            }
            System.Runtime.InteropServices.Marshal.Copy(px, 0, bd.Scan0, px.Length);
            src.UnlockBits(bd);
            return src;
        }

        #endregion
    }
}
