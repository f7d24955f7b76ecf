/*
 * Lets the user set the accepted answer for one question, either as a list of discrete numbers or
 * as an interval whose ends are open or closed. InitParameters must run first: it finds the
 * question in StaticPara.subTitLst, fills listSty and loads the stored AIanswer into listAns, the
 * shared state every handler edits. A single editor panel, panelSet, is moved between the array
 * layout and the lower/upper tabs. ansSetChange copies the current listAns value into the editors,
 * and ansListChange renders listAns into txtAns. The OK button validates, writes listAns and the
 * rendered text back to the question, and then closes through the cancel path, which raises
 * onDisposedSATAns and disposes the control.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    public partial class ucSAT_ans : UserControl
    {
        public ucSAT_ans()
        {
            InitializeComponent();
        }
        #region parameters
        /// <summary>
        /// Question being edited, set by InitParameters; button2_Click writes AIanswer and rightans
        /// back into this object.
        /// </summary>
        SubTitInfo thisSub;
        public event DisposedUCEventHandler onDisposedSATAns;
        /// <summary>
        /// Characters accepted by txtSty3_2_KeyPress, which allows only these digits and backspace
        /// in the fraction boxes.
        /// </summary>
        string ans = "01234567890";
        /// <summary>
        /// Which interval bound is being edited: 0 for the lower tab, 1 for the upper tab. It is
        /// also the offset into listAns, where the bound sits at btnClick + 1.
        /// </summary>
        int btnClick = 0;
        /// <summary>
        /// Index 0 is true when the lower end is open, index 1 when the upper end is open;
        /// rbtnClose_Click encodes the pair into listAns[0].
        /// </summary>
        bool[] IntervalOpen = new bool[2];
        //AI新增区间
        List<string> listAns = new List<string>();
        bool isArray = false;
        #endregion

        #region UserControl Events

        #endregion

        #region Funcitons

        /// <summary>
        /// Must be called once, before any handler runs, because listSty.Add throws on a key that
        /// is already present. ToDictionary throws if two questions share tit1tit2seri, and the
        /// indexer throws if in_Titseri is not found.
        /// </summary>
        public void InitParameters(string in_Titseri)
        {
            //查找题目信息
            thisSub = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri)[in_Titseri];
            lbl_name.Text = "第" + thisSub.tit1tit2seri + "题答案区间设置";
            txtAns.Text = thisSub.rightans;
            // listSty has to be filled before the rbtnInterval_Click call below, because that path
            // reaches numsty1_Click, which indexes listSty.
            listSty.Add(numsty1, new List<TextBox>() { txtSty1 });
            listSty.Add(numsty3, new List<TextBox> { txtSty3_1, txtSty3_2 });
            //初始化区间变量
            List<string> t_ans = new List<string>();
            if (thisSub.AIanswer != null)
            {
                t_ans = new List<string>(thisSub.AIanswer[0]);
                // A stored first element of "0" marks array mode; any other value is taken as an
                // interval type code.
                if (t_ans[0] != "0")
                {
                    isArray = false;
                }
                else
                {
                    isArray = true;
                }
            }
            else
            {
                t_ans.Add("0");
                isArray = true;
            }
            // Lays out the mode first, which clears listAns and fills it with defaults. The stored
            // values then replace the defaults, and the editors and display are refreshed from
            // them.
            rbtnInterval_Click(isArray ? rbtnArray : rbtnInterval, null);
            listAns = t_ans;
            ansSetChange();
            ansListChange();
        }

        /// <summary>
        /// In array mode the editor shows the last added answer, or "0" if there is none. In
        /// interval mode it shows the bound selected by btnClick, and the open/close radios show
        /// that end's IntervalOpen flag.
        /// </summary>
        private void ansSetChange()
        {
            // tempNum is captured before the style switch. numsty1_Click resets the boxes to "1",
            // and in interval mode their TextChanged writes that into listAns; setting the text
            // afterwards writes the real value back.
            string tempNum = "0";
            if (isArray)
            {
                if (listAns.Count > 1)
                {
                    tempNum = listAns.Last();
                }
                else if (listAns.Count == 0)
                {
                    listAns.Add("0");
                }
            }
            else
            {
                if (listAns.Count == 3)
                {
                    tempNum = btnClick == 0 ? listAns[1] : listAns[2];
                    // Example: code "3" gives {false, true}, a closed lower end and an open upper
                    // end, i.e. [a,b).
                    IntervalOpen = new bool[2] { new List<string> { "1", "2" }.Contains(listAns[0]), new List<string> { "3", "2" }.Contains(listAns[0]) };
                }
                else
                {
                    // Default for a fresh interval: code "2", the open interval (0,0).
                    listAns.Add("2");
                    listAns.Add("0");
                    listAns.Add("0");
                    IntervalOpen = new bool[2] { true, true };
                }
                rbtnClose.Checked = !IntervalOpen[btnClick];
                rbtnOpen.Checked = IntervalOpen[btnClick];
            }
            // A value containing "/" is shown in the fraction boxes, e.g. "2/3" as 2 and 3; any
            // other value goes into the plain number box.
            if (tempNum.Contains("/"))
            {
                numsty1_Click(numsty3, null);
                txtSty3_1.Text = tempNum.Split('/')[0];
                txtSty3_2.Text = tempNum.Split('/')[1];
            }
            else
            {
                numsty1_Click(numsty1, null);
                txtSty1.Text = tempNum;
            }
        }

        /// <summary>
        /// Array example: ["0","1","2/3"] renders "1,2/3", and a list holding only the marker
        /// renders an empty string. Interval example: ["3","1","5"] renders "[1,5)".
        /// </summary>
        private void ansListChange()
        {
            string tempAns = "";
            if (isArray)
            {
                if (listAns.Count > 1)
                {
                    for (int i = 1; i < listAns.Count() - 1; i++)
                    {
                        tempAns += listAns[i] + ",";
                    }
                    tempAns += listAns.Last();
                }
            }
            else
            {
                if (listAns.Count == 3)
                {
                    tempAns = (new List<string> { "3", "4" }.Contains(listAns[0]) ? "[" : "(") +
                    listAns[1] + "," + listAns[2] + (new List<string> { "1", "4" }.Contains(listAns[0]) ? "]" : ")");
                }
            }
            txtAns.Text = tempAns;
        }
        #endregion

        #region Controller Events
        private void button1_Click(object sender, EventArgs e)
        {
            // Cancel path, which OK also reaches after saving. It raises the event before the
            // control disposes itself.
            onDisposedSATAns(this, false, "", 5, 0, 0);
            Dispose();
        }

        /// <summary>
        /// Each value is checked by evaluating it with DataTable.Compute, so a fraction such as
        /// "2/3" evaluates to about 0.667 and passes.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            //检查输入区间数值是否为数值
            float temp, temp1;
            if (isArray)
            {
                // Only the marker is present, so no answer has been added yet.
                if (listAns.Count == 1)
                {
                    MessageBox.Show("请添加答案！");
                    return;
                }
                for (int i = 1; i < listAns.Count(); i++)
                {
                    try
                    {
                        if (!float.TryParse(new DataTable().Compute(listAns[i], "").ToString(), out temp))
                        {
                            MessageBox.Show("第" + i.ToString() + "个数字" + listAns[i] + "不为整数分数或小数，请重新设置！");
                            return;
                        }
                    }
                    catch
                    {
                        MessageBox.Show("第" + i.ToString() + "个数字" + listAns[i] + "不为整数分数或小数，请重新设置！");
                        return;
                    }
                }
            }
            else
            {
                try
                {
                    bool t1 = float.TryParse(new DataTable().Compute(listAns[1], "").ToString(), out temp);
                    bool t2 = float.TryParse(new DataTable().Compute(listAns[2], "").ToString(), out temp1);
                    if (!t1 && !t2)
                    {
                        MessageBox.Show("答案不为整数、分数或小数");
                        return;
                    }
                }
                catch
                {
                    MessageBox.Show("答案不为整数、分数或小数");
                    return;
                }
                // Equal bounds pass. Example: lower "1/2" and upper "0.4" evaluate to 0.5 > 0.4
                // and are rejected.
                if (temp > temp1)
                {
                    MessageBox.Show("答案下限必须小于上限");
                    return;
                }
            }
            // Stores a single-element list whose array is the full listAns, marker or type code
            // included, which is the same shape InitParameters reads back.
            thisSub.AIanswer = new List<string[]>() { listAns.ToArray() };
            thisSub.rightans = txtAns.Text;
            button1_Click(null, null);
        }

        /// <summary>
        /// Also called directly with a null e from numsty1_Click. Setting t_txt.Text inside this
        /// handler raises it again, so every correction reruns these checks on the new text.
        /// </summary>
        private void txtSty1_TextChanged(object sender, EventArgs e)
        {
            TextBox t_txt = sender as TextBox;
            string ret_Num = "";
            if (t_txt == txtSty3_1 || t_txt == txtSty3_2)
            {
                // Fraction limits: at most two digits per box and three in total, e.g. "12" over
                // "3"; an extra character is removed.
                if (txtSty3_1.Text.Length + txtSty3_2.Text.Length > 3 || t_txt.Text.Length > 2)
                {
                    t_txt.Text = t_txt.Text.Substring(0, t_txt.Text.Length - 1);
                    t_txt.SelectionStart = t_txt.Text.Length;
                    return;
                }
                else if (t_txt.Text == "0")
                {
                    // Replaces a lone zero with 1, so neither the numerator nor the denominator
                    // can be 0.
                    t_txt.Text = "1";
                }
                else if (t_txt.Text == "")
                {
                    // An empty box leaves listAns unchanged until a digit is typed.
                    return;
                }
                ret_Num = txtSty3_1.Text + "/" + txtSty3_2.Text;
            }
            else
            {
                if (t_txt.Text == "")
                {
                    t_txt.Text = "0";
                }
                // Number limits: four characters, or five when the text starts with "0.", e.g.
                // "12345" becomes "1234" and "0.1234" becomes "0.123".
                if (t_txt.Text.Length > 4 && !t_txt.Text.StartsWith("0."))
                {
                    t_txt.Text = t_txt.Text.Substring(0, 4);
                    t_txt.SelectionStart = 4;
                    return;
                }
                else if (t_txt.Text.Length > 5 && t_txt.Text.StartsWith("0."))
                {
                    t_txt.Text = t_txt.Text.Substring(0, 5);
                    t_txt.SelectionStart = 5;
                    return;
                }
                else if (t_txt.Text.First() == '0' && t_txt.Text.Length > 1 && !(t_txt.Text.ToCharArray()[1] == '.'))
                {
                    t_txt.Text = t_txt.Text.Substring(1, t_txt.Text.Length - 1);
                }
                float returnNum = 0;

                if (float.TryParse(t_txt.Text, out returnNum))
                {
                    if (!(t_txt.Text.ToString().Last() == '.'))
                    { }
                }
                else
                {
                    // Text that does not parse loses its last character, e.g. "1a" becomes "1".
                    t_txt.Text = t_txt.Text.Substring(0, t_txt.Text.Length - 1);
                    return;
                }
                // Stores the parsed form, so typing "1." records "1".
                ret_Num = returnNum.ToString();
            }
            t_txt.SelectionStart = t_txt.Text.Length;
            // Only interval bounds follow typing live; array answers are read from the boxes when
            // Add or Remove is pressed.
            if (!isArray)
            {
                listAns[btnClick + 1] = ret_Num;
                ansListChange();
            }
        }

        private void txtSty1_Leave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Maps each number-style radio to the text boxes it enables: numsty1 to the single box,
        /// numsty3 to numerator and denominator.
        /// </summary>
        Dictionary<RadioButton, List<TextBox>> listSty = new Dictionary<RadioButton, List<TextBox>>();
        /// <summary>
        /// Switches the number style: resets every box, checks the chosen radio, enables its boxes
        /// and reruns TextChanged. In interval mode this sets the current bound to "1" or "1/1".
        /// </summary>
        private void numsty1_Click(object sender, EventArgs e)
        {
            EnableAll();
            RadioButton t_value = sender as RadioButton;
            t_value.Checked = true;
            for (int j = 0; j < listSty[t_value].Count(); j++)
            {
                listSty[t_value][j].Enabled = true;
                txtSty1_TextChanged(listSty[t_value][j], null);
            }
        }

        /// <summary>
        /// Unchecks every style radio and sets each of its boxes to "1" and disabled; numsty1_Click
        /// then re-enables the chosen style.
        /// </summary>
        private void EnableAll()
        {
            for (int i = 0; i < listSty.Keys.Count(); i++)
            {
                var t_item = listSty.ElementAt(i);
                t_item.Key.Checked = false;
                for (int j = 0; j < t_item.Value.Count(); j++)
                {
                    t_item.Value[j].Text = "1";
                    t_item.Value[j].Enabled = false;
                }
            }
        }
        private void txtSty3_2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!ans.Contains(e.KeyChar) && e.KeyChar != 8)
                e.Handled = true;
        }
        #endregion

        /// <summary>
        /// Either branch clears listAns first, so switching mode discards earlier values and
        /// rebuilds the defaults through ansSetChange.
        /// </summary>
        private void rbtnInterval_Click(object sender, EventArgs e)
        {
            RadioButton t_btn = sender as RadioButton;
            listAns.Clear();
            if (t_btn == rbtnArray)
            {
                rbtnArray.Checked = true;
                rbtnInterval.Checked = false;
                btnAddans.Visible = true;
                btnRemove.Visible = true;
                tabInterval.Visible = false;
                // Array mode has no tabs, so panelSet is hosted directly in panelAnsSet and the
                // open/close choice is hidden.
                Controls.Remove(panelSet);
                panelAnsSet.Controls.Add(panelSet);
                panelSet.Dock = DockStyle.Fill;
                panelOpenClose.Visible = false;
                isArray = true;
                ansSetChange();
                ansListChange();
            }
            else
            {
                rbtnArray.Checked = false;
                rbtnInterval.Checked = true;
                tabInterval.Visible = true;
                isArray = false;
                tabInterval.SelectedTab = tablow;
                // Invoked explicitly because setting SelectedTab to a tab that is already selected
                // raises no Selected event, and the setup below must still run.
                tabInterval_Selected(null, new TabControlEventArgs(tablow, 0, TabControlAction.Selected));
            }
        }

        /// <summary>
        /// Moves the shared editor panel onto the chosen tab, points btnClick at that bound, and
        /// reloads the editors from listAns.
        /// </summary>
        private void tabInterval_Selected(object sender, TabControlEventArgs e)
        {
            Controls.Remove(panelSet);
            e.TabPage.Controls.Add(panelSet);
            panelSet.Dock = DockStyle.Fill;
            btnAddans.Visible = false;
            btnRemove.Visible = false;
            panelOpenClose.Visible = true;
            btnClick = e.TabPage == tabhigh ? 1 : 0;
            ansSetChange();
            ansListChange();
        }

        private void rbtnClose_Click(object sender, EventArgs e)
        {
            RadioButton t_btn = sender as RadioButton;
            if (t_btn == rbtnOpen)
            {
                rbtnOpen.Checked = true;
                rbtnClose.Checked = false;
            }
            else
            {
                rbtnOpen.Checked = false;
                rbtnClose.Checked = true;
            }
            IntervalOpen[btnClick] = rbtnOpen.Checked;
            // Example: lower open and upper closed gives code "1", rendered as (a,b].
            listAns[0] = IntervalOpen[0] ? (IntervalOpen[1] ? "2" : "1") : (IntervalOpen[1] ? "3" : "4");
            ansListChange();
        }

        /// <summary>
        /// Adds the current editor value unless the same string is already an answer. LastIndexOf
        /// &gt; 0 ignores the marker at index 0, so "0" can still be added once. The comparison is
        /// on strings, so "1/2" and "0.5" both count.
        /// </summary>
        private void btnAddans_Click(object sender, EventArgs e)
        {
            string retNum = thisNum();
            if (retNum == "")
                return;
            if (listAns.LastIndexOf(retNum) > 0)
            {
                return;
            }
            else
            {
                listAns.Add(retNum);
                ansListChange();
            }
        }

        /// <summary>
        /// Removes the last match of the current value. at &gt; 0 keeps the marker from ever being
        /// removed.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            string retNum = thisNum();
            if (retNum == "")
                return;
            int at = listAns.LastIndexOf(retNum);
            if (at > 0)
            {
                listAns.RemoveAt(at);
                ansListChange();
            }
        }

        /// <summary>
        /// Returns the editor's value as a string, "a/b" for fractions or the normalized float
        /// text, or shows a message and returns "" when the value fails to parse or evaluate.
        /// </summary>
        private string thisNum()
        {
            string retNum = "";
            float temp = 0;
            try
            {
                if (numsty3.Checked)
                {
                    retNum = txtSty3_1.Text + "/" + txtSty3_2.Text;
                }
                else
                {
                    retNum = float.Parse(txtSty1.Text).ToString();
                }
                if (!float.TryParse(new DataTable().Compute(retNum, "").ToString(), out temp))
                {
                    MessageBox.Show(retNum + "不为分数或数，请重新设置！");
                    return "";
                }
            }
            catch (Exception)
            {
                MessageBox.Show(retNum + "不为分数或数，请重新设置！");
                return "";
            }
            return retNum;
        }
    }
}
