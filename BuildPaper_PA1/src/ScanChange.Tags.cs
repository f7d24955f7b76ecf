using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Core;

namespace BuildPaper_PA1
{
    partial class ScanChange
    {
        #region 书签与标签
        /// <summary>
        /// 小题号在书签名中的几种写法："1_2_1"（blk_/tit2_/Sel_）、"1_2d1"（j_/tit3_）、"1d2d1"（Topic_/tblAI_）、"1.2.1"（AI_/Img）
        /// </summary>
        private static string[] SeriForms(string titnum)
        {
            string[] t = titnum.Split('.');
            string tail = string.Join("d", t.Skip(1));
            return new string[] { titnum.Replace('.', '_'), t[0] + "_" + tail, titnum.Replace('.', 'd'), titnum };
        }

        /// <summary>
        /// 书签名拆为前缀与题号部分：Start_Img/End_Img 之后，其余在第一个 "_" 之后
        /// </summary>
        private static void SplitBkName(string name, out string prefix, out string rest)
        {
            int p;
            if (name.StartsWith("Start_Img") || name.StartsWith("End_Img"))
            {
                p = name.StartsWith("Start_Img") ? 9 : 7;
                if (p < name.Length && name[p] == '_') p++;
            }
            else
            {
                p = name.IndexOf('_') + 1;
            }
            prefix = name.Substring(0, p);
            rest = name.Substring(p);
        }

        /// <summary>
        /// 题号部分是否属于 titnum（本身或其下的空/子题），是则给出换成 newnum 后的写法
        /// </summary>
        private static bool MatchSeri(string rest, string titnum, string newnum, out string newRest)
        {
            string[] olds = SeriForms(titnum);
            string[] news = newnum == "" ? null : SeriForms(newnum);
            char[] seps = { '_', 'd', 'd', '.' };
            for (int f = 0; f < olds.Length; f++)
            {
                if (rest == olds[f] || rest.StartsWith(olds[f] + seps[f]))
                {
                    newRest = news == null ? "" : news[f] + rest.Substring(olds[f].Length);
                    return true;
                }
            }
            newRest = "";
            return false;
        }

        /// <summary>
        /// 小题书签改名：属于 oldseri 的书签（题号、范围、判分格、空格、标签等）改为 newseri 的写法；newseri 为空时删除。
        /// </summary>
        public void ChangeSubtitBookmark(string oldseri, string newseri)
        {
            List<Bookmark> bks = new List<Bookmark>();
            foreach (Bookmark bk in wddoc.Bookmarks)
            {
                bks.Add(bk);
            }
            foreach (Bookmark bk in bks)
            {
                string prefix, rest, newRest;
                SplitBkName(bk.Name, out prefix, out rest);
                if (prefix == "" || prefix == "tit1_" || !MatchSeri(rest, oldseri, newseri, out newRest))
                {
                    continue;
                }
                if (newseri != "")
                {
                    object rng = bk.Range;
                    wddoc.Bookmarks.Add(prefix + newRest, ref rng);
                }
                bk.Delete();
            }
        }

        /// <summary>
        /// 小题题号刷新：文档中题号 old 的数字改写为 new，题目范围字典的键随之改名。
        /// </summary>
        public void RefreshSubTitseri(string oldseri, string newseri)
        {
            string oldNum = oldseri.Split('.')[1];
            string newNum = newseri.Split('.')[1];
            string bk = "tit2_" + newseri.Replace('.', '_');
            if (oldNum != newNum && wddoc.Bookmarks.Exists(bk))
            {
                object name = bk;
                Range para = wddoc.Bookmarks.get_Item(ref name).Range.Paragraphs[1].Range;
                int bkEnd = wddoc.Bookmarks.get_Item(ref name).Range.End;
                // OpenXml 扫描的书签在段首，题号紧随其后
                if (bkEnd == para.Start) bkEnd = para.Start + oldNum.Length + 1;
                string text = para.Text;
                int idx = text.IndexOf(oldNum);
                // 题号在书签之前，后随分隔符
                while (idx > -1 && para.Start + idx < bkEnd && !(idx + oldNum.Length < text.Length && SepratorChar.IndexOf(text[idx + oldNum.Length]) > -1))
                {
                    idx = text.IndexOf(oldNum, idx + 1);
                }
                if (idx > -1 && para.Start + idx < bkEnd)
                {
                    wddoc.Range(para.Start + idx, para.Start + idx + oldNum.Length).Text = newNum;
                }
            }
            foreach (string key in StaticPara.TitScopeRng.Keys.ToList())
            {
                if (key == oldseri || key.StartsWith(oldseri + "."))
                {
                    Range r = StaticPara.TitScopeRng[key];
                    StaticPara.TitScopeRng.Remove(key);
                    StaticPara.TitScopeRng[newseri + key.Substring(oldseri.Length)] = r;
                }
            }
            foreach (string key in StaticPara.TitScopeStr.Keys.ToList())
            {
                if (key == oldseri || key.StartsWith(oldseri + "."))
                {
                    string s = StaticPara.TitScopeStr[key];
                    StaticPara.TitScopeStr.Remove(key);
                    StaticPara.TitScopeStr[newseri + key.Substring(oldseri.Length)] = s;
                }
            }
        }

        /// <summary>
        /// 文档中小题的起止标签图片（Title 为 sImg_题号 / eImg_题号）
        /// </summary>
        private List<object> FindTagShapes(string titnum, int ctl)
        {
            List<object> found = new List<object>();
            List<string> titles = new List<string>();
            if ((ctl & 1) != 0) titles.Add("sImg_" + titnum);
            if ((ctl & 2) != 0) titles.Add("eImg_" + titnum);
            foreach (Microsoft.Office.Interop.Word.Shape shape in wddoc.Shapes)
            {
                if (titles.Contains(shape.Title)) found.Add(shape);
            }
            foreach (InlineShape shape in wddoc.InlineShapes)
            {
                if (titles.Contains(shape.Title)) found.Add(shape);
            }
            return found;
        }

        /// <summary>
        /// 刷新小题标签图片。ctl=2：删除 oldseri 的标签；ctl=0：标签换成 newseri 的图片（位置不变）。
        /// </summary>
        public void RefredSubTag(string oldseri, string newseri, int ctl)
        {
            if (ctl == 2 || newseri == "")
            {
                DelSubTagn(oldseri, 3);
                return;
            }
            DrawSubTag(newseri);
            string titSub = newseri.Split('.').Count() >= 3 ? string.Join(".", newseri.Split('.').Take(3)) : newseri;
            foreach (object o in FindTagShapes(oldseri, 3))
            {
                Range at;
                string title;
                if (o is InlineShape)
                {
                    InlineShape ils = (InlineShape)o;
                    title = ils.Title;
                    at = ils.Range;
                    ils.Delete();
                }
                else
                {
                    Microsoft.Office.Interop.Word.Shape shp = (Microsoft.Office.Interop.Word.Shape)o;
                    title = shp.Title;
                    at = shp.Anchor;
                    shp.Delete();
                }
                bool isStart = title.StartsWith("sImg");
                string png = StaticPara.saveFolder + "\\TagImg\\" + (isStart ? "start" : "end") + titSub + ".png";
                object link = false, save = true, r = at;
                InlineShape nshp = wddoc.InlineShapes.AddPicture(png, ref link, ref save, ref r);
                nshp.Title = (isStart ? "sImg_" : "eImg_") + newseri;
            }
        }

        /// <summary>
        /// 删除小题的标签图片及其 Start_Img/End_Img 书签。ctl：1 起始标签，2 结束标签，3 两者。
        /// </summary>
        public void DelSubTagn(string titnum, int ctl)
        {
            foreach (object o in FindTagShapes(titnum, ctl))
            {
                if (o is InlineShape)
                {
                    ((InlineShape)o).Delete();
                }
                else
                {
                    ((Microsoft.Office.Interop.Word.Shape)o).Delete();
                }
            }
            List<string> names = new List<string>();
            if ((ctl & 1) != 0) { names.Add("Start_Img_" + titnum); names.Add("Start_Img_" + titnum.Replace('.', '_')); }
            if ((ctl & 2) != 0) { names.Add("End_Img_" + titnum); names.Add("End_Img_" + titnum.Replace('.', '_')); }
            foreach (string n in names)
            {
                if (wddoc.Bookmarks.Exists(n))
                {
                    object name = n;
                    wddoc.Bookmarks.get_Item(ref name).Delete();
                }
            }
        }
        #endregion

        #region 小题范围
        /// <summary>
        /// 书签的位置：第一个存在的书签名，取其起点（atEnd 为真取终点）；都不存在时 -1
        /// </summary>
        private int BkPos(bool atEnd, params string[] names)
        {
            foreach (string n in names)
            {
                if (wddoc.Bookmarks.Exists(n))
                {
                    object name = n;
                    Range r = wddoc.Bookmarks.get_Item(ref name).Range;
                    return atEnd ? r.End : r.Start;
                }
            }
            return -1;
        }

        /// <summary>
        /// 按起止标签重定小题范围：起点为起始标签（无则题号书签），终点为结束标签（无则下一小题的起点，最后一题到 end 书签或文末）。
        /// 范围记入 StaticPara.TitScopeRng 和范围书签 Topic_。返回错误信息，成功为 ""。
        /// </summary>
        public string SubScanChange(string titnum, string nextnum)
        {
            string[] t = titnum.Split('.');
            string tit2d = string.Join("d", t.Skip(1));
            int start = BkPos(false, "Start_Img_" + titnum, "Start_Img_" + titnum.Replace('.', '_'),
                t.Length > 2 ? "tit3_" + t[0] + "_" + tit2d : "tit2_" + t[0] + "_" + t[1], "Topic_" + titnum.Replace('.', 'd'));
            if (start < 0)
            {
                return "第" + t[0] + "大题第" + string.Join(".", t.Skip(1)) + "小题起始标签不存在\r\n";
            }
            int end = BkPos(false, "End_Img_" + titnum, "End_Img_" + titnum.Replace('.', '_'));
            if (end < 0 && nextnum != "")
            {
                string[] n = nextnum.Split('.');
                // 下一小题在另一大题时止于该大题的标题之前
                end = BkPos(false, n[0] != t[0] ? "tit1_" + n[0] : "Start_Img_" + nextnum, "Start_Img_" + nextnum, "Start_Img_" + nextnum.Replace('.', '_'),
                    n.Length > 2 ? "tit3_" + n[0] + "_" + string.Join("d", n.Skip(1)) : "tit2_" + n[0] + "_" + n[1],
                    n[0] != t[0] ? "tit1_" + n[0] : "tit2_" + n[0] + "_" + n[1]);
                if (end > -1)
                {
                    // 止于下一小题所在段落之前
                    end = wddoc.Range(end, end).Paragraphs[1].Range.Start - 1;
                }
            }
            if (end < 0)
            {
                end = BkPos(false, "end");
            }
            if (end < 0)
            {
                end = wddoc.Content.End - 1;
            }
            if (end <= start)
            {
                return "第" + t[0] + "大题第" + string.Join(".", t.Skip(1)) + "小题结束标签位于起始标签之前\r\n";
            }
            Range rng = wddoc.Range(start, end);
            StaticPara.TitScopeRng[titnum] = rng;
            object orng = rng;
            wddoc.Bookmarks.Add("Topic_" + titnum.Replace('.', 'd'), ref orng);
            return "";
        }
        #endregion

        #region 右键菜单
        /// <summary>
        /// 右键菜单的按钮标记，每次右击先删去上次加的按钮
        /// </summary>
        private const string MenuTag = "BuildPaper_SubMenu";

        /// <summary>
        /// 在 Word 右键菜单（"Text"）前部加一个按钮：name 为空格书签 blk_… 时为“删除该空”，为小题号时为“重新识别小题空格”。
        /// click 为空时用默认的处理（DoRightMenu）。ctl 为按钮插入的位置（0 为最前）。
        /// </summary>
        public void AddRightMenu(string name, int ctl, _CommandBarButtonEvents_ClickEventHandler click)
        {
            CommandBar bar = wdapp.CommandBars["Text"];
            foreach (CommandBarControl c in bar.Controls.Cast<CommandBarControl>().ToList())
            {
                if (c.Tag == MenuTag)
                {
                    c.Delete();
                }
            }
            CommandBarButton btn = (CommandBarButton)bar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, ctl + 1, true);
            btn.Tag = MenuTag;
            btn.Parameter = name;
            btn.Caption = name.StartsWith("blk_") ? "删除该空（" + BlkSeri(name) + "小题）" : "重新识别" + name + "小题空格";
            btn.Click += click ?? DoRightMenu;
        }

        /// <summary>
        /// blk_1_2_3 → 小题 "1.2"
        /// </summary>
        private static string BlkSeri(string blk)
        {
            string[] p = blk.Split('_');
            return p[1] + "." + p[2];
        }

        /// <summary>
        /// 右键菜单的默认处理：删去所选空格的书签，或重新数小题的空格；随后按空格数重排小题并刷新表格。
        /// </summary>
        private void DoRightMenu(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                BaseModule.RefreshWord();
                string name = Ctrl.Parameter;
                ScanDoc sd = new ScanDoc();
                string titseri;
                int blanks;
                if (name.StartsWith("blk_"))
                {
                    titseri = BlkSeri(name);
                    object bk = name;
                    if (wddoc.Bookmarks.Exists(name))
                    {
                        wddoc.Bookmarks.get_Item(ref bk).Range.HighlightColorIndex = WdColorIndex.wdAuto;
                        wddoc.Bookmarks.get_Item(ref bk).Delete();
                    }
                    blanks = wddoc.Bookmarks.Cast<Bookmark>().Count(b => b.Name.StartsWith("blk_" + titseri.Replace('.', '_') + "_"));
                }
                else
                {
                    titseri = name;
                    blanks = sd.JudgeBlankNum(titseri, StaticPara.TitScopeRng[titseri], "tit2");
                }
                sd.RefreshBlanks(titseri, blanks);
                RibbonX.uc_Main.ucDataGrid.dGridView.DataSource = null;
                RibbonX.uc_Main.ucDataGrid.BindData();
                RibbonX.uc_Main.ucDataGrid.UpdateFormat();
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Pass, titseri + "小题空格数：" + blanks, System.Drawing.Color.Black);
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "右键菜单操作出错：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
