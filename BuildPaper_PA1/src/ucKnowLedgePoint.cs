/*
 * Lets the user link knowledge points from a server-supplied three-level tree to the question in
 * one row of the main grid. SetTtNum records the grid, row and question number, then shows either
 * the number or the question picture. GetTopic fetches the tree as JSON and builds Layer1, Layer2,
 * Layer3 and the shared KPID name map. Selecting in the first list rebinds the second, and
 * selecting in the second rebinds the third. Ticking or unticking points reaches UpdateAlready,
 * which writes names and IDs into StaticPara.SubTitInfoDict, copies them to the other rows of the
 * same section and refreshes the main grid. SetTtNum must run before the click and navigation
 * handlers, because they read FmDataGrid and currentRowIdx.
 */
using BuildPaper_PA1.Properties;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Interop.Word;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// The window has no border or control box, so the panel's mouse handlers move it and the ×
    /// button hides it.
    /// </summary>
    public class ucKnowLedgePoint : Form
    {

        #region 定义

        /// <summary>
        /// This is the same object as the SubTitInfoDict entry for the full question number, so
        /// setting subobject on it changes the stored record.
        /// </summary>
        private SubTitInfo m_titsub;

        /// <summary>
        /// Sent as the first argument of every GetKnP request.
        /// </summary>
        private string versionCtrl = "1.2.0";

        /// <summary>
        /// Subject code sent to the server. For courses 101 and 102 it comes from the subject combo
        /// (4 to 9); otherwise it equals StaticPara.sCourse.
        /// </summary>
        private int subject = 1;
        /// <summary>
        /// Passed as the category of every GetKnP call. cBox_edition_SelectedIndexChanged acts only
        /// when it is 1.
        /// </summary>
        private int school_type = 1;
        /// 
        /// 样式列位置
        /// 
        int tStyColumnNum = 0;
        /// 
        /// 题型列位置
        /// 
        int ttColumnNum = 0;
        /// 
        /// 2级编号列位置
        /// 
        int t2ColumnNum = 0;

        /// 
        /// 标记列位置
        /// 
        int TopicColumnNum = 0;


        /// 
        /// 当前题目编号
        /// 
        string tit1tit2seri = "";

        Microsoft.Office.Interop.Word.Document wddocTmp;
        Microsoft.Office.Interop.Word.Document wddocNew;

        Dictionary<string, int> catDict = new Dictionary<string, int>();

        List<VersionList> versLst = new List<VersionList>();
        /// <summary>
        /// First-level items in server order, bound directly to listBox_1st.
        /// </summary>
        List<ListItem> Layer1;
        /// <summary>
        /// Second-level items, keyed by the first-level ID as a string.
        /// </summary>
        Dictionary<string, List<ListItem>> Layer2;
        /// <summary>
        /// Third-level items. Each second-level item with a null sub list gets a key holding only
        /// itself.
        /// </summary>
        Dictionary<string, List<ListItem>> Layer3;
        /// <summary>
        /// The grid handed to SetTtNum. UpdateAlready and both navigation buttons read and write
        /// its rows.
        /// </summary>
        DataGridView FmDataGrid;
        /// <summary>
        /// Row of FmDataGrid being edited. The navigation handlers move it and put it back when a
        /// step is refused.
        /// </summary>
        int currentRowIdx = 0;
        Point offset;
        /// <summary>
        /// A single client instance is kept for every GetKnP call.
        /// </summary>
        HttpGetTopic httpGetTopic = new HttpGetTopic();
        /// <summary>
        /// Maps every loaded ID at all three levels to its display name. It is rebuilt on each
        /// GetTopic.
        /// </summary>
        public Dictionary<string, string> KPID = new Dictionary<string, string>();
        #endregion

        #region 窗体结构
        /// <summary>
        /// Reads the course and school type, builds the controls, then calls
        /// cBox_school_SelectedIndexChanged so that a first GetTopic runs while m_titsub is still
        /// null.
        /// </summary>
        public ucKnowLedgePoint()
        {


            // The shared token is copied only when MsgForm holds a non-empty one; otherwise toKen
            // keeps its current value.
            if (MsgForm.token != "" && MsgForm.token != null)
            {
                toKen = MsgForm.token;
            }
            // Fixed grid column positions: number 1, second-level number 2, knowledge mark 6,
            // style 13.
            t2ColumnNum = 2;
            tStyColumnNum = 13;
            ttColumnNum = 1;
            TopicColumnNum = 6;

            // school_type is assigned only here, so every GetTopic from this form uses the school
            // type read at construction.
            subject = StaticPara.sCourse;
            school_type = StaticPara.schoolType;
            ThisAddIn.log.WirteLog(MessageType.Pass, "学校类别：" + school_type, System.Reflection.MethodBase.GetCurrentMethod().Name);
            // The controls must exist before the handler call and the width and subject-combo
            // settings below.
            InitializeComponent();
            cBox_school_SelectedIndexChanged(null, null);
            this.Width = this.panel1.Width + 2;

            // Courses 101 and 102 get a visible subject combo placed over the hidden edition label
            // and combo. For every other course, cBox_subjectlist.DataSource stays null.
            if (StaticPara.sCourse == 101 || StaticPara.sCourse == 102)
            {
                this.lbl_subject.Visible = true;
                this.lbl_subject.Location = this.label5.Location;
                this.cBox_subjectlist.Visible = true;
                this.cBox_subjectlist.Location = this.cBox_edition.Location;
                List<ListItem> sub = new List<ListItem>();
                if (StaticPara.sCourse == 101)
                {
                    // Each Value is a subject code that GetTopic and
                    // cBox_school_SelectedIndexChanged parse with int.Parse.
                    sub.Add(new ListItem("政治", "7"));
                    sub.Add(new ListItem("历史", "8"));
                    sub.Add(new ListItem("地理", "9"));

                }
                else
                {
                    sub.Add(new ListItem("物理", "4"));
                    sub.Add(new ListItem("化学", "5"));
                    sub.Add(new ListItem("生物", "6"));
                }
                // Any SelectedIndexChanged raised here runs cBox_school_SelectedIndexChanged. With
                // m_titsub still null, that only empties the lists.
                cBox_subjectlist.DataSource = sub;
                cBox_subjectlist.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Has the signature of Word's DocumentBeforeClose event. It hides the form and leaves
        /// Cancel untouched, so the document still closes.
        /// </summary>
        private void wdapp_DocumentBeforeClose(Microsoft.Office.Interop.Word.Document Doc, ref bool Cancel)
        {
            this.Visible = false;
        }

        #endregion

        #region 区域

        /// <summary>
        /// Shows the question at grid row rowIdx, reloads the knowledge tree and lists its linked
        /// points. ttnum must be a key of SubTitInfoDict, and the style column must hold an
        /// integer.
        /// </summary>
        public void SetTtNum(string ttnum, DataGridView dataGrid, int rowIdx)
        {
            int ttStyle = 0;
            // Stored so that UpdateAlready and the navigation and click handlers work on this grid
            // and row.
            FmDataGrid = dataGrid;
            currentRowIdx = rowIdx;
            // A DataGridView cannot make a hidden cell current, so column 2 is used when column 1
            // is hidden.
            dataGrid.CurrentCell = dataGrid[1, rowIdx].Visible == false ? dataGrid[2, rowIdx] : dataGrid[1, rowIdx];

            // tit1tit2seri keeps the full number even when ttnum is cut to two levels below.
            // UpdateAlready and btn_AI_Click write to this key.
            tit1tit2seri = ttnum;

            // Throws KeyNotFoundException when the number is missing, before the question display
            // or the lists are touched.
            m_titsub = StaticPara.SubTitInfoDict[this.tit1tit2seri];

            // The split happens before truncation, so ttvec holds every part of the full number.
            string[] ttvec = ttnum.Split('.');

            //判断数据类型，区段题只取前两级编号
            DataGridViewRow row = this.FmDataGrid.Rows[currentRowIdx];
            DataGridViewCell cell = row.Cells[tStyColumnNum];
            //这是样式列
            ttStyle = int.Parse(FmDataGrid.Rows[currentRowIdx].Cells[tStyColumnNum].Value.ToString());

            // Styles strictly between 1000 and 2000 are section questions and use only the first
            // two number levels: "3.2.1" becomes "3.2". ttnum must then have at least two parts.
            if (ttStyle > 1000 && ttStyle < 2000)
            {
                ttnum = ttvec[0] + "." + ttvec[1];
            }
            try
            {

                // Mode 2 shows the number as a label; every other mode shows the question's
                // picture file.
                if (RibbonX.ppmode == 2)
                {
                    // Tag keeps the number because the handlers below read it as the dictionary
                    // key in this mode.
                    rTB_problem.Tag = ttnum;
                    rTB_problem.Controls.Clear();
                    Label lbl = new Label();
                    lbl.Text = ttnum;
                    rTB_problem.Controls.Add(lbl);

                }
                else
                {
                    this.lbl_ttnum.Text = ttnum;
                    StaticPara.Delay(30);

                    // For example, ttnum "3.2" looks for "<saveFolder>\Sub_Pic\3.2.png".
                    string path = StaticPara.saveFolder + "\\Sub_Pic\\" + ttnum + ".png";
                    // Falls back to the first sub-picture, "<ttnum>.1.png". If neither file
                    // exists, the exception is logged and the panel keeps its previous content.
                    if (!File.Exists(path))
                    {
                        path = StaticPara.saveFolder + "\\Sub_Pic\\" + ttnum + ".1.png";
                    }
                    Bitmap bmp = getBitmap(path);
                    // This changes only the DPI metadata; the panel still takes the bitmap's pixel
                    // size.
                    bmp.SetResolution(100, 100);
                    // A new panel sized to the bitmap carries the picture. rTB_problem has
                    // AutoScroll, so a larger picture can be scrolled.
                    Panel pic = new Panel();
                    pic.Size = bmp.Size;
                    pic.BackgroundImage = bmp;
                    StaticPara.DelayForClipboard();
                    rTB_problem.Controls.Clear();
                    rTB_problem.Controls.Add(pic);
                }
            }
            catch (Exception er)
            {

                ThisAddIn.log.WirteLog(MessageType.Error, er.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // Order matters: GetTopic rebuilds KPID, and UpdateAlready can only name IDs that KPID
            // contains.
            ClearChked();
            // Every call in this form passes bookid 0.
            GetTopic(school_type, 0);
            // The linked list is filled from m_titsub, the record of the full number, even when
            // the display shows the two-level section number.
            if (m_titsub.topicID != null && m_titsub.topicID.Count > 0)
            {
                UpdateAlready(m_titsub.topicID, 1);

            }
            else
            {
                // An empty array clears the linked list. The third-level ticks were already
                // cleared above.
                checkedListBox_already.DataSource = new ListItem[] { };
            }
        }


        //考虑到使用PictureBox.Image.FromFile打开的图片，文件会被锁定，于是这里写了一个方法
        private Bitmap getBitmap(string path)
        {
            // The copy is made before Dispose. Disposing the source releases the file, and the
            // returned Bitmap stays usable.
            Image img = Image.FromFile(path);
            Bitmap bitmap = new Bitmap(img);
            img.Dispose();
            return bitmap;
        }

        #endregion

        #region 知识点逻格

        /// <summary>
        /// KPID and the three lists are emptied first, so on any early return the form shows
        /// nothing. The three layers are rebuilt from the server on every call.
        /// </summary>
        public bool GetTopic(int categ, int bookid)
        {
            KPID.Clear();
            if (MsgForm.token != "" && MsgForm.token != null)
            {
                // The token is refreshed on every call, so a token obtained after construction is
                // used.
                toKen = MsgForm.token;
            }
            listBox_1st.DataSource = new List<ListItem>();
            listBox_2nd.DataSource = new List<ListItem>();
            checkedListBox_3rd.DataSource = new List<ListItem>();

            List<KnowLedgePointTop> topLst;
            try
            {
                // During construction m_titsub is still null, so this call only empties the three
                // lists.
                if (m_titsub == null)
                {
                    return false;
                }
                if (StaticPara.sCourse == 101 || StaticPara.sCourse == 102)
                {
                    // The selected combo item must be a ListItem whose Value parses as an integer.
                    subject = int.Parse((this.cBox_subjectlist.SelectedItem as ListItem).Value.ToString());
                    // A record whose subobject still equals the combined course code takes the
                    // subject chosen in the combo. Any other record keeps its own subject, and the
                    // combo is moved to match it.
                    if (m_titsub != null && m_titsub.subobject == StaticPara.sCourse)
                    {
                        m_titsub.subobject = subject;
                    }
                    else if (m_titsub != null)
                    {
                        subject = m_titsub.subobject;
                        // Maps subject codes 4..9 to combo indexes 0..2: 7→0, 8→1, 9→2, and 4→0,
                        // 5→1, 6→2. When this changes the index, SelectedIndexChanged runs
                        // cBox_school_SelectedIndexChanged, which calls GetTopic again before this
                        // call continues.
                        cBox_subjectlist.SelectedIndex = (subject - 4) % 3;
                    }

                }
                else
                {
                    subject = StaticPara.sCourse;
                }
                // The response is read as a JSON array of first-level items, each carrying an id,
                // a name and a sub list of second-level items.
                string lstStr = httpGetTopic.GetKnP(versionCtrl, toKen, categ, subject, bookid);
                // An empty response is treated as a connection failure. The form hides itself and
                // clears thisclose, which Load sets back to true.
                if (lstStr == "")
                {
                    MessageBox.Show("服务器连接出错，请稍后重试。");
                    thisclose = false;
                    this.Visible = false;
                    return false;
                }
                // A parse failure goes to the catch below, which logs it and returns false with
                // the three lists left empty.
                topLst = JsonConvert.DeserializeObject<List<KnowLedgePointTop>>(lstStr);
            }
            catch (Exception er)
            {

                ThisAddIn.log.WirteLog(MessageType.Error,er.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                return false;
            }

            #region
            // New collections are made on every call, so the previous tree is dropped even if
            // building stops partway.
            Layer1 = new List<ListItem>();
            Layer2 = new Dictionary<string, List<ListItem>>();  //字典：注意Dictionary的使用方式
            Layer3 = new Dictionary<string, List<ListItem>>();

            try
            {
                foreach (KnowLedgePointTop top in topLst)
                {
                    // IDs are stored as strings: a numeric id 12 becomes "12".
                    Layer1.Add(new ListItem(top.name, "" + top.id));
                    // A first-level item whose sub is null throws here. The catch below keeps
                    // whatever was already built.
                    foreach (KnowLedgePointMid mid in top.sub)
                    {


                        if (!Layer2.ContainsKey("" + top.id))
                        { Layer2.Add("" + top.id, new List<ListItem>()); }
                        Layer2["" + top.id].Add(new ListItem(mid.name, "" + mid.id));





                        // Only a null sub list takes the self-entry branch. An empty list adds
                        // nothing, so that second-level item gets no Layer3 key.
                        if (mid.sub != null)
                        {
                            foreach (KnowLedgePointBot bot in mid.sub)
                            {
                                // Layer3 keys join the first- and second-level IDs, for example
                                // "12_345"; GetIds builds the same form.
                                string ids = top.id + "_" + mid.id;
                                if (!Layer3.ContainsKey(ids))
                                {
                                    Layer3.Add(ids, new List<ListItem>());
                                }
                                Layer3[ids].Add(new ListItem(bot.name, "" + bot.id));
                                // IDs from all three levels share one KPID map. A repeated ID
                                // keeps the last name read.
                                if (KPID.ContainsKey("" + bot.id))
                                {
                                    KPID["" + bot.id] = bot.name;
                                }
                                else
                                {
                                    KPID.Add("" + bot.id, bot.name);
                                }

                            }
                        }
                        else
                        {
                            // A second-level item with no children is listed as its own
                            // third-level entry, so it can still be ticked.
                            string ids0 = top.id + "_" + mid.id;
                            if (!Layer3.ContainsKey(ids0))
                            {
                                Layer3.Add(ids0, new List<ListItem>());
                            }
                            Layer3[ids0].Add(new ListItem(mid.name, "" + mid.id));

                        }
                        // Second-level names are written after their children, so when a
                        // third-level and a second-level item share an ID, the second-level name
                        // wins.
                        if (KPID.ContainsKey("" + mid.id))
                        {
                            KPID["" + mid.id] = mid.name;
                        }
                        else
                        {
                            KPID.Add("" + mid.id, mid.name);
                        }
                    }

                    // The first-level name is written after its whole subtree, so it wins over any
                    // lower level with the same ID.
                    if (KPID.ContainsKey("" + top.id))
                    {
                        KPID["" + top.id] = top.name;
                    }
                    else
                    {
                        KPID.Add("" + top.id, top.name);
                    }
                }
            }
            catch (Exception er)
            {
                // The error is logged at Pass level, and the lists are still bound from whatever
                // was built.
                ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n获取三级知识点异常：" + er.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            #endregion
            try
            {
                listBox_1st.DataSource = Layer1;
                // A first-level item with no second-level children has no Layer2 key. The lookup
                // throws, and the error is only logged.
                listBox_2nd.DataSource = Layer2[(listBox_1st.SelectedItem as ListItem).Value ?? ""];
                // GetIds reads the selections that binding left in the first and second lists.
                checkedListBox_3rd.DataSource = Layer3[GetIds()];
            }
            catch (Exception er)
            {

                ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n关联三级知识点异常：" + er.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // Returns true even when building or binding failed and was only logged.
            return true;
        }

        /// <summary>
        /// Only the second list is rebound here. The third list follows when the second list's
        /// selection changes.
        /// </summary>
        private void listBox_1st_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                listBox_2nd.DataSource = Layer2[(listBox_1st.SelectedItem as ListItem).Value ?? ""];
            }
            catch (Exception er)
            {
                // Any failed lookup, including a first-level item with no second-level key, shows
                // this message and logs the exception.
                MessageBox.Show("未获取到知识点！");
                ThisAddIn.log.WirteLog(MessageType.Error, er.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void listBox_2nd_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing is selected, for example after an empty data source is bound.
            if (listBox_2nd.SelectedItem == null)
            {
                return;
            }
            ThisAddIn.log.WirteLog(MessageType.Pass, "选中二级知识点" + listBox_2nd.SelectedItem.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Old ticks are cleared before rebinding. UpdateAlready below ticks again the IDs that
            // the question already has.
            ClearChked();
            try
            {
                checkedListBox_3rd.DataSource = Layer3[GetIds()];
            }
            catch
            {
                // An empty array keeps the list usable when GetIds yields no Layer3 key.
                checkedListBox_3rd.DataSource =new string[0];
            }
            ThisAddIn.log.WirteLog(MessageType.Pass, "选中二级知识点List" + rTB_problem.Tag, System.Reflection.MethodBase.GetCurrentMethod().Name);           
            
            // In mode 2 the key is the Tag set by SetTtNum; otherwise it is the label text. For
            // section questions both hold the two-level number, so that key must exist in
            // SubTitInfoDict.
            string key = RibbonX.ppmode == 2 ? "" + this.rTB_problem.Tag : this.lbl_ttnum.Text;
            if (StaticPara.SubTitInfoDict[key].topicID != null && StaticPara.SubTitInfoDict[key].topicID.Count > 0)
            {
                UpdateAlready(StaticPara.SubTitInfoDict[key].topicID, 1);
            }
            else
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "清除选中知识点3", System.Reflection.MethodBase.GetCurrentMethod().Name);
                checkedListBox_already.DataSource = new ListItem[] { };
            }
        }

        private void checkedListBox_3rd_MouseUp(object sender, MouseEventArgs e)
        {

            //处理已选与未选，更新记录
            //记录为已选的情况            
            int count = checkedListBox_3rd.CheckedItems.Count;
            // CheckOnClick is on, so the check state has already toggled by MouseUp. The loop
            // below tells a tick from an untick by looking for the clicked item's text among the
            // checked items.
            ListItem kp = checkedListBox_3rd.SelectedItem as ListItem;
            ThisAddIn.log.WirteLog(MessageType.Pass, "选中三级知识点" + kp, System.Reflection.MethodBase.GetCurrentMethod().Name);

            // tag is set at the first matching key and never reset. The check result depends only
            // on the list, so it is the same for every key.
            bool tag = false;
            string tname;
            if (RibbonX.ppmode == 2)
            {
                tname = rTB_problem.Tag.ToString();
            }
            else
            {
                tname = this.lbl_ttnum.Text;
            }

            // Every matching key gets the same add or remove, so a section and all its
            // sub-questions change together.
            for (int i = 0; i < StaticPara.SubTitInfoDict.Count; i++)
            {
                // The key match covers the question and its sub-questions. With tname "3.2" it
                // matches "3.2" and "3.2.1" but not "3.21".
                if (StaticPara.SubTitInfoDict.ElementAt(i).Key.StartsWith(tname + ".") || StaticPara.SubTitInfoDict.ElementAt(i).Key == tname)
                {
                    //找到当前题更新知识点，若有关联小题，一并更新
                    string tit1tit2seri1 = StaticPara.SubTitInfoDict.ElementAt(i).Key;

                    if (StaticPara.SubTitInfoDict[tit1tit2seri1].topicID == null)
                    {
                        // The list is created on first use so that Add and Remove below have a
                        // target.
                        StaticPara.SubTitInfoDict[tit1tit2seri1].topicID = new List<string>();
                    }

                    for (int j = 0; j < count; j++)
                    {
                        // Items are compared by their ToString text, not by ID.
                        if (kp.ToString() == checkedListBox_3rd.CheckedItems[j].ToString())
                        {
                            // Add does not check for duplicates; UpdateAlready drops repeats when
                            // it rebuilds the list.
                            StaticPara.SubTitInfoDict[tit1tit2seri1].topicID.Add(kp.Value);
                            tag = true;
                            break;
                        }
                    }
                    if (!tag)
                    {
                        // Remove drops only the first occurrence of the ID.
                        StaticPara.SubTitInfoDict[tit1tit2seri1].topicID.Remove(kp.Value);
                    }
                    // ctl 0 leaves the third-level check boxes as the user just set them.
                    UpdateAlready(StaticPara.SubTitInfoDict[tit1tit2seri1].topicID, 0);
                }
            }
        }

        /// <summary>
        /// Builds the Layer3 key from the Values of the current first- and second-level selections,
        /// joined by '_'.
        /// </summary>
        private string GetIds()
        {
            string ids = "";
            try
            {
                // If either list has no selection, the exception is swallowed and "" is returned.
                // No Layer3 key matches "", so the callers' lookups fall into their catch.
                ids = (listBox_1st.SelectedItem as ListItem).Value + "_" + (listBox_2nd.SelectedItem as ListItem).Value ?? "";
            }
            catch
            {

            }
            return ids;
        }

        #endregion

        #region 方法

        /// <summary>
        /// Wired to cBox_subjectlist.SelectedIndexChanged. It stores the chosen subject on the
        /// current record and reloads the tree.
        /// </summary>
        private void cBox_school_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This also runs from the constructor with null arguments, before the subject list has
            // a data source.
            cBox_edition.DataSource = new string[0];
            // The edition combo is emptied and disabled on every subject change.
            cBox_edition.Enabled = false;
            if (cBox_subjectlist.DataSource != null)
            {
                subject = int.Parse((this.cBox_subjectlist.SelectedItem as ListItem).Value.ToString());
                if (m_titsub != null)
                {
                    // With subobject set to the combo's subject, GetTopic's next check keeps this
                    // subject, and the combo index it computes equals the current one.
                    m_titsub.subobject = subject;
                }
            }
            GetTopic(school_type, 0);

        }

        /// <summary>
        /// Acts only for school type 1: it clears the second and third lists and shows the second
        /// list with its header if they are hidden.
        /// </summary>
        private void cBox_edition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (school_type == 1)//初中查询二级知识点
            {
                try
                {
                    checkedListBox_3rd.DataSource = new string[0];

                    listBox_2nd.DataSource = new string[0];
                    if (!listBox_2nd.Visible)
                    {
                        listBox_2nd.Visible = true;
                        label4.Visible = true;
                    }
                }
                catch (Exception er)
                {
                    ThisAddIn.log.WirteLog(MessageType.Error, er.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// Closing only hides the form, so its fields and loaded tree stay for the next SetTtNum.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            this.Visible = false;
        }
        /// <summary>
        /// Draws a one-pixel DodgerBlue line on all four sides of panel1's client area on every
        /// paint.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics, this.panel1.ClientRectangle,
                   Color.DodgerBlue, 1, ButtonBorderStyle.Solid,
                  Color.DodgerBlue, 1, ButtonBorderStyle.Solid,
                  Color.DodgerBlue, 1, ButtonBorderStyle.Solid,
                  Color.DodgerBlue, 1, ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// 补全编辑所在题目的兄弟节点的标记
        /// </summary>
        /// <param name="already"></param>
        /// <param name="tname"></param>
        private void UpdateAllSub(List<string> already, string tname, int ctl)
        {
            //同大题下所有知识点更新
            for (int i = 0; i < StaticPara.SubTitInfoDict.Count; i++)
            {
                // Uses the same key match as the third-level click handler. Each match calls
                // UpdateAlready with the same arguments; the matched key itself is only logged.
                if (StaticPara.SubTitInfoDict.ElementAt(i).Key.StartsWith(tname + ".") || StaticPara.SubTitInfoDict.ElementAt(i).Key == tname)
                {
                    string tit1tit2seri1 = StaticPara.SubTitInfoDict.ElementAt(i).Key;
                    ThisAddIn.log.WirteLog(MessageType.Pass, "/n小题" + tname + "小题：" + tit1tit2seri1, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    UpdateAlready(already, ctl);
                }
            }
        }

        /// <summary>
        /// 编辑已关联知识点
        /// </summary>
        /// <param name="already">已有知识点</param>
        private void UpdateAlready(List<string> already, int ctl)
        {
            int ttStyle = 0;
            int i = 0, len = 0;
            // The linked list is emptied first, so an empty input leaves it blank.
            checkedListBox_already.DataSource = new ListItem[] { };

            string str1 = "";
            // With an empty list this returns before anything is written back, so the dictionary
            // keeps its previous knowledge and topicID values.
            if (already.Count() == 0)
            {
                return;
            }
            // added keeps the accepted IDs in first-seen order; al pairs each one with its name
            // for display.
            List<string> added = new List<string>();
            List<ListItem> al = new List<ListItem>();
            foreach (string item in already)
            {
                // IDs that are not in the currently loaded tree are skipped. Because topicID is
                // replaced by the filtered list further down, those IDs are also dropped from the
                // stored record, for example after the subject changes.
                if (!KPID.ContainsKey(item))
                {
                    continue;
                }
                // Repeated IDs are kept only once, so duplicates added by the third-level click
                // handler disappear here.
                if (added.Contains(item))
                {
                    continue;
                }
                al.Add(new ListItem(KPID[item], item));
                added.Add(item);
            }

            if (al.Count > 0)
            {
                checkedListBox_already.DataSource = al;
                // Left-aligns the knowledge cell of the current row once there is something to
                // show.
                FmDataGrid.Rows[currentRowIdx].Cells[TopicColumnNum].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                // Selects the last entry, which brings it into view in the multi-column list.
                checkedListBox_already.SetSelected(checkedListBox_already.Items.Count - 1, true);
            }

            // Every listed entry is ticked, since the list shows only linked points. Names and IDs
            // "A"/"1" and "B"/"2" give str1 "A;B;".
            for (i = 0; i < checkedListBox_already.Items.Count; i++)
            {
                checkedListBox_already.SetItemChecked(i, true);

                str1 += checkedListBox_already.Items[i] + ";";
                if (checkedListBox_already.Items[i].ToString().Length > len)
                {
                    len = checkedListBox_already.Items[i].ToString().Length;
                }
            }
            // About 14 pixels per character of the longest entry; a 6-character name gives 84.
            checkedListBox_already.ColumnWidth = len * 14;
            // ctl 1 resyncs the third-level ticks to the given IDs; ctl 0 comes from a click in
            // that list and leaves it alone.
            if (ctl == 1)
            {
                for (i = 0; i < checkedListBox_3rd.Items.Count; i++)
                {
                    // A box is ticked when its ID appears in the given list, and every other box
                    // is unticked.
                    if (already.IndexOf((checkedListBox_3rd.Items[i] as ListItem).Value) > -1)
                    {
                        checkedListBox_3rd.SetItemChecked(i, true);
                    }
                    else
                    {
                        checkedListBox_3rd.SetItemChecked(i, false);
                    }
                }
            }

            // SubTitInfoDict[tit1tit2seri] must exist, or this line throws before anything is
            // stored.
            ThisAddIn.log.WirteLog(MessageType.Pass, "/n小题" + tit1tit2seri + "：" + str1 + "学科" + StaticPara.SubTitInfoDict[tit1tit2seri].subobject + "////" + subject, System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Names are joined with a trailing separator, for example "A;B;".
            StaticPara.SubTitInfoDict[tit1tit2seri].knowledge = str1;
            // All rows of one section get this same List instance (see the loops below), so a
            // later change to one row's topicID list also shows in its siblings.
            StaticPara.SubTitInfoDict[tit1tit2seri].topicID = added;

            // The same style test as in SetTtNum, read again from the current row.
            ttStyle = int.Parse(FmDataGrid.Rows[currentRowIdx].Cells[tStyColumnNum].Value.ToString());
            // Section rows share their knowledge points. The t2 column holds "section.part", for
            // example "3.2". Neighbouring rows whose t2 value starts with "3." get the same
            // values, scanning down and then up, and each scan stops at the first row that does
            // not match. A t2 value without '.' skips this.
            if (ttStyle > 1000 && ttStyle < 2000) //判断为区段题型 如1001 否则为DL题
            {
                int itemIndex = currentRowIdx;
                string splitT = FmDataGrid.Rows[currentRowIdx].Cells[t2ColumnNum].Value.ToString();
                int duanShu = 1;
                if (splitT.IndexOf('.') > -1)
                {
                    int num1 = int.Parse(splitT.Split('.')[0]);
                    duanShu = int.Parse(splitT.Split('.')[1]);
                    // The bound keeps currentRowIdx + i below Rows.Count.
                    for (i = 1; i < FmDataGrid.Rows.Count - currentRowIdx; i++)
                    {
                        if (FmDataGrid.Rows[currentRowIdx + i].Cells[t2ColumnNum].Value.ToString().StartsWith(splitT.Split('.')[0] + "."))
                        {
                            // Column 1 of each neighbouring row gives its SubTitInfoDict key, and
                            // that key must exist.
                            string tit1tit2seri1 = FmDataGrid.Rows[currentRowIdx + i].Cells[1].Value.ToString();
                            StaticPara.SubTitInfoDict[tit1tit2seri1].knowledge = str1;
                            StaticPara.SubTitInfoDict[tit1tit2seri1].topicID = added;
                        }
                        else
                        {
                            break;
                        }
                    }
                    // The upward scan may reach row 0.
                    for (i = 1; itemIndex - i >= 0; i++)
                    {
                        if (FmDataGrid.Rows[itemIndex - i].Cells[t2ColumnNum].Value.ToString().StartsWith(splitT.Split('.')[0] + "."))
                        {
                            string tit1tit2seri1 = FmDataGrid.Rows[itemIndex - i].Cells[1].Value.ToString();
                            StaticPara.SubTitInfoDict[tit1tit2seri1].knowledge = str1;
                            StaticPara.SubTitInfoDict[tit1tit2seri1].topicID = added;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            // Refreshes the main grid so the new knowledge text shows there.
            RibbonX.uc_Main.ucDataGrid.Refresh();

        }

        /// <summary>
        /// Unticks every third-level box. That raises no MouseUp, so no record changes.
        /// </summary>
        private void ClearChked()
        {
            for (int i = 0; i < checkedListBox_3rd.Items.Count; i++)
            {
                checkedListBox_3rd.SetItemChecked(i, false);
            }
        }
        /// <summary>
        /// The linked list is rebuilt from the boxes still ticked, so unticking removes a point.
        /// Unticking every box leaves the stored record unchanged.
        /// </summary>
        private void checkedListBox_already_MouseUp(object sender, MouseEventArgs e)
        {
            int count = checkedListBox_already.CheckedItems.Count;
            List<string> added = new List<string>();
            string tname;
            if (RibbonX.ppmode == 2)
            {
                tname = rTB_problem.Tag.ToString();
            }
            else
            {
                tname = this.lbl_ttnum.Text;
            }
            // CheckOnClick is on, so CheckedItems already reflects the click that raised this
            // event.
            for (int i = 0; i < count; i++)
            {
                added.Add((checkedListBox_already.CheckedItems[i] as ListItem).Value);
            }
            // ctl 1 also re-ticks the third list to match the points that remain.
            UpdateAlready(added, 1);

        }
        /// <summary>
        /// Steps back one question. For section styles around split questions, it steps to the
        /// first row of the previous section instead.
        /// </summary>
        private void btn_fwd_Click(object sender, EventArgs e)
        {
            // Underscores become dots, so "3_2_1" and "3.2.1" count as the same number.
            string ttstr1 = FmDataGrid.Rows[currentRowIdx].Cells[ttColumnNum].Value.ToString().Replace('_', '.');
            // startIdx lets a refused step restore the row.
            int startIdx = currentRowIdx;
            currentRowIdx--;
            // Index 1 counts as the first question, so stepping back never shows row 0. A row
            // whose number starts with "0." is skipped once.
            if (currentRowIdx < 1)
            {
                currentRowIdx++;
                MessageBox.Show("已到达第1题");
            }
            else
            {
                if (FmDataGrid.Rows[currentRowIdx].Cells[ttColumnNum].Value.ToString().StartsWith("0."))
                {
                    currentRowIdx--;
                    if (currentRowIdx < 1)
                    {
                        MessageBox.Show("已到达第1题");
                        currentRowIdx++;
                        return;
                    }
                }
                // The style is read from the target row, not from the row being left.
                int ttStyle = int.Parse(FmDataGrid.Rows[currentRowIdx].Cells[tStyColumnNum].Value.ToString());
                if (ttStyle > 1000 && ttStyle < 2000)
                {
                    // Section-wise stepping starts when either the target row or the current row
                    // has a three-part number.
                    if (FmDataGrid.Rows[currentRowIdx].Cells[ttColumnNum].Value.ToString().Replace('_', '.').Split('.').Count() == 3 || ttstr1.Split('.').Count() == 3)//若前一行是分题
                    {
                        // Reduces the current number to its section, for example "3.2.1" to "3.2".
                        ttstr1 = ttstr1.Split('.')[0] + "." + int.Parse(ttstr1.Split('.')[1]);
                        Dictionary<string, int> duans = new Dictionary<string, int>();
                        // Maps each section "a.b" to the first row that carries it, in row order.
                        for (int i = 0; i < FmDataGrid.Rows.Count; i++)
                        {
                            // Rows with no number or with a "0." number are left out of the
                            // section map. Every other number needs at least two parts.
                            if (FmDataGrid.Rows[i].Cells[ttColumnNum].Value == null || FmDataGrid.Rows[i].Cells[ttColumnNum].Value.ToString().StartsWith("0."))
                                continue;
                            string str = FmDataGrid.Rows[i].Cells[ttColumnNum].Value.ToString().Replace('_', '.');
                            if (duans.ContainsKey(str.Split('.')[0] + "." + str.Split('.')[1]))
                                continue;
                            duans.Add(str.Split('.')[0] + "." + str.Split('.')[1], i);

                        }
                        // Jumps to the first row of the preceding section instead of the previous
                        // row.
                        int duanIdx = new List<string>(duans.Keys).IndexOf(ttstr1);
                        // Index 0 means there is no earlier section, so the original row is
                        // restored.
                        if (duanIdx == 0)
                        {
                            currentRowIdx = startIdx;
                            MessageBox.Show("已到达第1题");
                            return;
                        }
                        currentRowIdx = duans.ElementAt(duanIdx - 1).Value;

                    }
                }
                // SetTtNum also makes this row the grid's current cell and reloads the tree and
                // linked list.
                SetTtNum(FmDataGrid.Rows[currentRowIdx].Cells[ttColumnNum].Value.ToString().Replace('_', '.'), FmDataGrid, currentRowIdx);
            }

        }

        /// <summary>
        /// Steps forward one question, or to the first row of the next section when the current
        /// number has three parts and the target row has a section style.
        /// </summary>
        private void btn_nxt_Click(object sender, EventArgs e)
        {
            string ttstr1 = FmDataGrid.Rows[currentRowIdx].Cells[ttColumnNum].Value.ToString().Replace('_', '.');
            int startIdx = currentRowIdx;
            currentRowIdx++;
            // When the step passes the last row, the else branch undoes the increment.
            if (FmDataGrid.Rows.Count > currentRowIdx)
            {
                // One "0." row is skipped. If that runs past the end, the step is undone.
                if (FmDataGrid.Rows[currentRowIdx].Cells[ttColumnNum].Value.ToString().StartsWith("0."))
                {
                    currentRowIdx++;
                    if (FmDataGrid.Rows.Count - 1 < currentRowIdx)
                    {
                        currentRowIdx--;
                        MessageBox.Show("已到达最后一题");
                        return;
                    }
                }
                // As in the backward step, the style comes from the target row.
                int ttStyle = int.Parse(FmDataGrid.Rows[currentRowIdx].Cells[tStyColumnNum].Value.ToString());//样式及是否给第二、三级知识点复值
                if (ttStyle > 1000 && ttStyle < 2000) //样式判断数值范围 1000为区段题型 为区段资料题
                {
                    // Unlike the backward step, only a three-part current number switches to
                    // section-wise stepping.
                    if (ttstr1.Split('.').Count() == 3)//若前一行是分题
                    {
                        ttstr1 = ttstr1.Split('.')[0] + "." + int.Parse(ttstr1.Split('.')[1]);
                        Dictionary<string, int> duans = new Dictionary<string, int>();
                        for (int i = 0; i < FmDataGrid.Rows.Count; i++)
                        {
                            if (FmDataGrid.Rows[i].Cells[ttColumnNum].Value == null || FmDataGrid.Rows[i].Cells[ttColumnNum].Value.ToString().StartsWith("0."))
                                continue;
                            string str = FmDataGrid.Rows[i].Cells[ttColumnNum].Value.ToString().Replace('_', '.');
                            if (duans.ContainsKey(str.Split('.')[0] + "." + str.Split('.')[1]))
                                continue;
                            duans.Add(str.Split('.')[0] + "." + str.Split('.')[1], i);

                        }
                        // Jumps to the first row of the following section.
                        int duanIdx = new List<string>(duans.Keys).IndexOf(ttstr1);
                        // The last section has no successor, so the original row is restored.
                        if (duanIdx == duans.Count - 1)
                        {
                            currentRowIdx = startIdx;
                            MessageBox.Show("已到达最后一题");
                            return;
                        }
                        currentRowIdx = duans.ElementAt(duanIdx + 1).Value;

                    }
                }
                // Loads the target row through SetTtNum, using the dotted form of its number.
                SetTtNum(FmDataGrid.Rows[currentRowIdx].Cells[ttColumnNum].Value.ToString().Replace('_', '.'), FmDataGrid, currentRowIdx);
            }
            else
            {
                currentRowIdx--;
                MessageBox.Show("已到达最后一题");
                return;
            }


        }


        private void KnowLedgePoint_VisibleChanged(object sender, EventArgs e)
        {

            try
            {
                if (!this.Visible) return;
            }
            catch (Exception er)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, er.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


        private void ChangeKnoLedge()
        {
        }

        public delegate void KnowLedgePointVistable();



        private void This_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a drag.
            if (e.Button != MouseButtons.Left)
                return;
            var p1 = this.PointToScreen(e.Location);
            // Stores the cursor's offset from the form's top-left corner in screen coordinates.
            // MouseMove keeps that offset, so dragging the panel moves the borderless window.
            this.offset = new Point(p1.X - this.Left, p1.Y - this.Top);
        }

        private void This_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            // Control.MousePosition is in screen coordinates, which matches the offset taken in
            // MouseDown.
            var p1 = Control.MousePosition;
            this.Location = new Point(p1.X - this.offset.X, p1.Y - this.offset.Y);
        }



        /// <summary>
        /// Static, so it is shared by every instance. It is replaced with MsgForm.token whenever
        /// that is non-empty, in the constructor and at the start of each GetTopic.
        /// </summary>
        public static string toKen = "YOUR_TOKEN_HERE";

        /// <summary>
        /// Static and shared. GetTopic sets it to false when the server returns nothing, and Load
        /// sets it back to true.
        /// </summary>
        public static bool thisclose = true;



        #endregion

        private void KnowLedgePoint_Load(object sender, EventArgs e)
        {
            // Only a mask is logged, never the token value.
            ThisAddIn.log.WirteLog(MessageType.Pass, "ToKen为：" + (string.IsNullOrEmpty(toKen) ? "" : "******"), System.Reflection.MethodBase.GetCurrentMethod().Name);
            thisclose = true;
        }

        /// <summary>
        /// Passes the current question's record to AIGetKnowledge.SingleUpload, then reloads the
        /// form for that question. Any exception is logged.
        /// </summary>
        private void btn_AI_Click(object sender, EventArgs e)
        {
            // Read outside the try, so a missing key throws from the handler itself.
            SubTitInfo sub = StaticPara.SubTitInfoDict[tit1tit2seri];
            AIGetKnowledge ai = new AIGetKnowledge();
            try
            {
                ai.SingleUpload(sub);
                // The full number is passed, not the section-truncated one, so the tree and linked
                // list reload from this record.
                SetTtNum(sub.tit1tit2seri, FmDataGrid, currentRowIdx);
            }
            catch (Exception err)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "UploadEachGroup上传出错：" + err.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Holds the components that need disposal here, namely the tooltip.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the components container when called with disposing true; the base class then
        /// disposes the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout inside panel1, which fills the form and handles the border paint and
        /// dragging: the question group on top, the three tree lists below it, and the navigation
        /// buttons at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lab_1 = new System.Windows.Forms.Label();
            this.rTB_problem = new System.Windows.Forms.Panel();
            this.lab_2 = new System.Windows.Forms.Label();
            this.checkedListBox_3rd = new System.Windows.Forms.CheckedListBox();
            this.listBox_1st = new System.Windows.Forms.ListBox();
            this.listBox_2nd = new System.Windows.Forms.ListBox();
            this.btn_nxt = new BasiceButton();
            this.btn_fwd = new BasiceButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbl_ttnum = new System.Windows.Forms.Label();
            this.checkedListBox_already = new System.Windows.Forms.CheckedListBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lbl_subject = new System.Windows.Forms.Label();
            this.cBox_subjectlist = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cBox_edition = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button3 = new BasiceButton();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.btn_AI = new BasiceButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lab_1
            // 
            this.lab_1.AutoSize = true;
            this.lab_1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lab_1.Location = new System.Drawing.Point(16, 22);
            this.lab_1.Name = "lab_1";
            this.lab_1.Size = new System.Drawing.Size(77, 14);
            this.lab_1.TabIndex = 0;
            this.lab_1.Text = "题目序号：";
            // 
            // rTB_problem
            // 
            this.rTB_problem.AutoScroll = true;
            this.rTB_problem.BackColor = System.Drawing.Color.White;
            this.rTB_problem.Location = new System.Drawing.Point(19, 46);
            this.rTB_problem.Name = "rTB_problem";
            this.rTB_problem.Size = new System.Drawing.Size(552, 82);
            this.rTB_problem.TabIndex = 4;
            // 
            // lab_2
            // 
            this.lab_2.AutoSize = true;
            this.lab_2.Location = new System.Drawing.Point(17, 136);
            this.lab_2.Name = "lab_2";
            this.lab_2.Size = new System.Drawing.Size(105, 14);
            this.lab_2.TabIndex = 5;
            this.lab_2.Text = "已关联知识点：";
            // 
            // checkedListBox_3rd
            // 
            this.checkedListBox_3rd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.checkedListBox_3rd.CheckOnClick = true;
            this.checkedListBox_3rd.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.checkedListBox_3rd.FormattingEnabled = true;
            this.checkedListBox_3rd.HorizontalScrollbar = true;
            this.checkedListBox_3rd.Location = new System.Drawing.Point(391, 65);
            this.checkedListBox_3rd.Name = "checkedListBox_3rd";
            this.checkedListBox_3rd.Size = new System.Drawing.Size(180, 204);
            this.checkedListBox_3rd.TabIndex = 10;
            this.checkedListBox_3rd.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkedListBox_3rd_MouseUp);
            // 
            // listBox_1st
            // 
            this.listBox_1st.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBox_1st.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.listBox_1st.ForeColor = System.Drawing.Color.Black;
            this.listBox_1st.FormattingEnabled = true;
            this.listBox_1st.HorizontalScrollbar = true;
            this.listBox_1st.IntegralHeight = false;
            this.listBox_1st.Location = new System.Drawing.Point(19, 65);
            this.listBox_1st.Name = "listBox_1st";
            this.listBox_1st.Size = new System.Drawing.Size(180, 204);
            this.listBox_1st.TabIndex = 11;
            this.listBox_1st.SelectedIndexChanged += new System.EventHandler(this.listBox_1st_SelectedIndexChanged);
            // 
            // listBox_2nd
            // 
            this.listBox_2nd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBox_2nd.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.listBox_2nd.FormattingEnabled = true;
            this.listBox_2nd.HorizontalScrollbar = true;
            this.listBox_2nd.IntegralHeight = false;
            this.listBox_2nd.Location = new System.Drawing.Point(205, 65);
            this.listBox_2nd.Name = "listBox_2nd";
            this.listBox_2nd.Size = new System.Drawing.Size(180, 204);
            this.listBox_2nd.TabIndex = 12;
            this.listBox_2nd.SelectedIndexChanged += new System.EventHandler(this.listBox_2nd_SelectedIndexChanged);
            // 
            // btn_nxt
            // 
            this.btn_nxt.Location = new System.Drawing.Point(401, 540);
            this.btn_nxt.Name = "btn_nxt";
            this.btn_nxt.Size = new System.Drawing.Size(75, 30);
            this.btn_nxt.TabIndex = 14;
            this.btn_nxt.Text = "下一题 >";
            this.btn_nxt.UseVisualStyleBackColor = true;
            this.btn_nxt.Click += new System.EventHandler(this.btn_nxt_Click);
            // 
            // btn_fwd
            // 
            this.btn_fwd.Location = new System.Drawing.Point(134, 540);
            this.btn_fwd.Name = "btn_fwd";
            this.btn_fwd.Size = new System.Drawing.Size(75, 30);
            this.btn_fwd.TabIndex = 15;
            this.btn_fwd.Text = "< 上一题";
            this.btn_fwd.UseVisualStyleBackColor = true;
            this.btn_fwd.Click += new System.EventHandler(this.btn_fwd_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btn_AI);
            this.groupBox1.Controls.Add(this.lbl_ttnum);
            this.groupBox1.Controls.Add(this.checkedListBox_already);
            this.groupBox1.Controls.Add(this.lab_1);
            this.groupBox1.Controls.Add(this.lab_2);
            this.groupBox1.Controls.Add(this.rTB_problem);
            this.groupBox1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox1.Location = new System.Drawing.Point(10, 37);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(593, 208);
            this.groupBox1.TabIndex = 23;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "题 目：";
            // 
            // lbl_ttnum
            // 
            this.lbl_ttnum.AutoSize = true;
            this.lbl_ttnum.Location = new System.Drawing.Point(88, 22);
            this.lbl_ttnum.Name = "lbl_ttnum";
            this.lbl_ttnum.Size = new System.Drawing.Size(0, 14);
            this.lbl_ttnum.TabIndex = 7;
            // 
            // checkedListBox_already
            // 
            this.checkedListBox_already.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.checkedListBox_already.CheckOnClick = true;
            this.checkedListBox_already.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.checkedListBox_already.FormattingEnabled = true;
            this.checkedListBox_already.HorizontalExtent = 10;
            this.checkedListBox_already.HorizontalScrollbar = true;
            this.checkedListBox_already.Location = new System.Drawing.Point(19, 162);
            this.checkedListBox_already.MultiColumn = true;
            this.checkedListBox_already.Name = "checkedListBox_already";
            this.checkedListBox_already.Size = new System.Drawing.Size(552, 34);
            this.checkedListBox_already.TabIndex = 6;
            this.checkedListBox_already.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkedListBox_already_MouseUp);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lbl_subject);
            this.groupBox2.Controls.Add(this.cBox_subjectlist);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.cBox_edition);
            this.groupBox2.Controls.Add(this.checkedListBox_3rd);
            this.groupBox2.Controls.Add(this.listBox_1st);
            this.groupBox2.Controls.Add(this.listBox_2nd);
            this.groupBox2.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox2.Location = new System.Drawing.Point(10, 251);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(593, 283);
            this.groupBox2.TabIndex = 24;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "知识点";
            // 
            // lbl_subject
            // 
            this.lbl_subject.AutoSize = true;
            this.lbl_subject.Location = new System.Drawing.Point(176, 17);
            this.lbl_subject.Name = "lbl_subject";
            this.lbl_subject.Size = new System.Drawing.Size(49, 14);
            this.lbl_subject.TabIndex = 29;
            this.lbl_subject.Text = "科目：";
            this.lbl_subject.Visible = false;
            // 
            // cBox_subjectlist
            // 
            this.cBox_subjectlist.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cBox_subjectlist.FormattingEnabled = true;
            this.cBox_subjectlist.Location = new System.Drawing.Point(231, 14);
            this.cBox_subjectlist.Name = "cBox_subjectlist";
            this.cBox_subjectlist.Size = new System.Drawing.Size(119, 21);
            this.cBox_subjectlist.TabIndex = 28;
            this.cBox_subjectlist.Visible = false;
            this.cBox_subjectlist.SelectedIndexChanged += new System.EventHandler(this.cBox_school_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(374, 17);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 14);
            this.label5.TabIndex = 27;
            this.label5.Text = "课程版本：";
            this.label5.Visible = false;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.label4.Location = new System.Drawing.Point(205, 44);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(180, 20);
            this.label4.TabIndex = 26;
            this.label4.Text = "二级知识点";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.label3.Location = new System.Drawing.Point(391, 44);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(180, 20);
            this.label3.TabIndex = 25;
            this.label3.Text = "三级知识点";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.label2.Location = new System.Drawing.Point(19, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(180, 20);
            this.label2.TabIndex = 24;
            this.label2.Text = "一级知识点";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cBox_edition
            // 
            this.cBox_edition.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cBox_edition.FormattingEnabled = true;
            this.cBox_edition.Location = new System.Drawing.Point(452, 14);
            this.cBox_edition.Name = "cBox_edition";
            this.cBox_edition.Size = new System.Drawing.Size(119, 21);
            this.cBox_edition.TabIndex = 23;
            this.cBox_edition.Visible = false;
            this.cBox_edition.SelectedIndexChanged += new System.EventHandler(this.cBox_edition_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.button3);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btn_nxt);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.btn_fwd);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(618, 578);
            this.panel1.TabIndex = 25;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.This_MouseDown);
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.This_MouseMove);
            // 
            // button3
            // 
            this.button3.FlatAppearance.BorderSize = 0;
            this.button3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button3.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button3.ForeColor = System.Drawing.Color.Black;
            this.button3.Location = new System.Drawing.Point(580, 4);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(32, 23);
            this.button3.TabIndex = 27;
            this.button3.Text = "×";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(258, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 15);
            this.label1.TabIndex = 25;
            this.label1.Text = "添加知识点";
            // 
            // btn_AI
            // 
            this.btn_AI.Location = new System.Drawing.Point(496, 133);
            this.btn_AI.Name = "btn_AI";
            this.btn_AI.Size = new System.Drawing.Size(75, 23);
            this.btn_AI.TabIndex = 30;
            this.btn_AI.Text = "自动识别";
            this.btn_AI.UseVisualStyleBackColor = true;
            this.btn_AI.Click += new System.EventHandler(this.btn_AI_Click);
            // 
            // ucKnowLedgePoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(618, 578);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ucKnowLedgePoint";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "添加知识点";
            this.Load += new System.EventHandler(this.KnowLedgePoint_Load);
            this.VisibleChanged += new System.EventHandler(this.KnowLedgePoint_VisibleChanged);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label lab_1;
        /// <summary>
        /// A Panel, not a text box. SetTtNum fills it with a number label or a picture panel and
        /// stores the number in its Tag in mode 2.
        /// </summary>
        private System.Windows.Forms.Panel rTB_problem;
        private System.Windows.Forms.Label lab_2;
        /// <summary>
        /// CheckOnClick is on; its MouseUp writes each tick or untick to the question records.
        /// </summary>
        private System.Windows.Forms.CheckedListBox checkedListBox_3rd;
        private System.Windows.Forms.ListBox listBox_1st;
        private System.Windows.Forms.ListBox listBox_2nd;
        private BasiceButton btn_nxt;
        private BasiceButton btn_fwd;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Hidden. The constructor borrows its location for the subject combo.
        /// </summary>
        private System.Windows.Forms.ComboBox cBox_edition;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private BasiceButton button3;
        /// <summary>
        /// A multi-column list with CheckOnClick. UpdateAlready fills it and sets its column width.
        /// </summary>
        private System.Windows.Forms.CheckedListBox checkedListBox_already;
        private System.Windows.Forms.Label lbl_ttnum;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lbl_subject;
        /// <summary>
        /// Its SelectedIndexChanged is wired to cBox_school_SelectedIndexChanged.
        /// </summary>
        private System.Windows.Forms.ComboBox cBox_subjectlist;
        private BasiceButton btn_AI;
    }

}
