/*
 * Shows the generated preview images for each paper page so the user can check them before
 * exporting, with paging, zooming and overlay toggles. Each image is a PNG named from qrID, a
 * paper index, an image index and two 0/1 flags for the option boxes and the question area.
 * LoadJpeg shows one image and records its stem, which is the name minus the trailing flags and
 * extension. The paging and checkbox handlers rebuild or trim JpgName and call LoadJpeg again.
 * Next-page walks file names on disk, while previous-page walks back through the stems recorded so
 * far.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    public partial class AxisConfirm : Form
    {
        /// <summary>
        /// Holds the current image path, or, after previous-page, a stem with no flags or
        /// extension; several handlers check EndsWith(".png") to tell the two apart.
        /// </summary>
        private string JpgName = "";
        /// <summary>
        /// Paper and image indices used to build names; next-page reparses both from JpgName, so
        /// they follow whatever name was last set.
        /// </summary>
        private int paperSeri = 0;
        private int jpgSeri = 0;
        /// <summary>
        /// Holds 1 or 0, mirroring checkBox_option and checkBox_scope, which both start checked;
        /// these are the last two digits of every name.
        /// </summary>
        private int withOption = 1;
        private int withScope = 1;
        /// <summary>
        /// Stems of loaded images in first-load order, without duplicates; previous-page finds the
        /// current stem here and steps back one entry.
        /// </summary>
        List<String> jpgNameLst = new List<string>();

        /// <summary>
        /// Stays false unless the confirm button closed the form, so callers can tell a
        /// confirmation from a plain close.
        /// </summary>
        public bool confirmed = false;
        public AxisConfirm()
        {
            InitializeComponent();
            // For 6, or 4 without split, the preview area widens to 1122 and the form to fit it
            // plus both side panels: 1122 + 30 + 99 = 1251.
            if (StaticPara.PgCircle == 6 || (StaticPara.PgCircle == 4 && !StaticPara.split))
            {
                this.pictureBox_show.Width = 1122;
                this.Width = 1122 + this.panel1.Width + this.panel2.Width;
            }
            // The first view is paper 0, image 0 with both overlays, e.g.
            // "<temp>AXIS_PIC\<qr>_0_0_1_1.png".
            JpgName = StaticPara.tempFolder + @"AXIS_PIC\" +
                StaticPara.qrID + "_" +
                paperSeri + "_" +
                jpgSeri + "_" +
                withOption + "_" +
                withScope + ".png";
            LoadJpeg(JpgName);
            // Zoom hooks onto pImg's wheel event; the handler casts its sender to Panel.
            this.pImg.MouseWheel += new MouseEventHandler(PImg_MouseWheel);

            RibbonX.uc_Main.proBar.Value = 0;
            RibbonX.uc_Main.proBar.Refresh();
        }

        private void btn_cfm_Click(object sender, EventArgs e)
        {
            // Sets both the form's own flag and the shared StaticPara.AxisConfirmed before
            // closing.
            this.confirmed = true;
            //开始生成或者继续生成
            StaticPara.AxisConfirmed = true;
            this.Close();
        }

        private void btn_back_Click(object sender, EventArgs e)
        {
            // Closes with confirmed left false and StaticPara.AxisConfirmed untouched.
            this.Close();
        }

        private void btn_lastpg_Click(object sender, EventArgs e)
        {
            ThisAddIn.log.WirteLog(MessageType.Pass, "当前JPG name = " + JpgName,
                System.Reflection.MethodBase.GetCurrentMethod().Name);
            // A full name is cut by its last 7 characters ("1_1.png") to get its stem; a name
            // without ".png" is already a stem from an earlier step back.
            int lastId;
            if (JpgName.EndsWith(".png"))
            {
                lastId = jpgNameLst.IndexOf(JpgName.Remove(JpgName.Length - 7));
            }
            else
            {
                lastId = this.jpgNameLst.IndexOf(JpgName);
            }
            ThisAddIn.log.WirteLog(MessageType.Pass, "当前JPG IDX = " + lastId,
                System.Reflection.MethodBase.GetCurrentMethod().Name);
            ThisAddIn.log.WirteLog(MessageType.Pass, "当前JPG list = " + String.Join(";\r\n", this.jpgNameLst),
                System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Nothing happens at the first recorded stem, or when the stem is missing from the
            // list (-1). Afterwards JpgName is left as the bare stem.
            if (lastId > 0)
            {
                JpgName = jpgNameLst[lastId - 1];
                ThisAddIn.log.WirteLog(MessageType.Pass, "更新JPG name  = " + JpgName,
                System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Picture-type names always carry 0 for the option flag, so only the scope flag
                // comes from the checkbox.
                if (JpgName.Contains("_PIC_"))
                {
                    LoadJpeg(JpgName + 0 + "_" + withScope + ".png");
                }
                else
                {
                    LoadJpeg(JpgName + withOption + "_" + withScope + ".png");
                }
            }
        }

        private void btn_nextpg_Click(object sender, EventArgs e)
        {
            ThisAddIn.log.WirteLog(MessageType.Pass, "NXT 当前JPG name = " + JpgName,
    System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Splitting on '_' also splits the folder name AXIS_PIC, so index 2 is the paper index
            // and 3 the image index; for "_PIC_" names index 3 is "PIC" and the image index sits
            // at 4. Example: "...\AXIS_PIC\Q_1_3_1_1.png" gives paper 1, image 3. This relies on
            // tempFolder and qrID containing no '_'.
            var jpgArray = JpgName.Split('_');
            ThisAddIn.log.WirteLog(MessageType.Pass, "jpgArray[2] = " + jpgArray[2],
    System.Reflection.MethodBase.GetCurrentMethod().Name);
            paperSeri = int.Parse(jpgArray[2]);
            // Picture-type names use paper 0 and option 0, whatever the checkboxes say.
            if (JpgName.Contains("_PIC_"))
            {
                jpgSeri = int.Parse(jpgArray[4]);
                jpgSeri++;
                JpgName = StaticPara.tempFolder + @"AXIS_PIC\" +
                StaticPara.qrID + "_" +
                0 + "_PIC_" +
                jpgSeri + "_" +
                0 + "_" +
                withScope + ".png";
            }
            else
            {
                jpgSeri = int.Parse(jpgArray[3]);
                jpgSeri++;
                JpgName = StaticPara.tempFolder + @"AXIS_PIC\" +
                StaticPara.qrID + "_" +
                paperSeri + "_" +
                jpgSeri + "_" +
                withOption + "_" +
                withScope + ".png";
            }

            // Only an existing next file is shown; otherwise the counter and name are rolled back.
            if (File.Exists(JpgName))
            {
                LoadJpeg(JpgName);
            }
            else
            {
                jpgSeri--;
                if (JpgName.Contains("_PIC_"))
                {
                    JpgName = StaticPara.tempFolder + @"AXIS_PIC\" +
                    StaticPara.qrID + "_" +
                    0 + "_PIC_" +
                    jpgSeri + "_" +
                    0 + "_" +
                    withScope + ".png";
                }
                else
                {
                    JpgName = StaticPara.tempFolder + @"AXIS_PIC\" +
                    StaticPara.qrID + "_" +
                    paperSeri + "_" +
                    jpgSeri + "_" +
                    withOption + "_" +
                    withScope + ".png";
                    // Past a paper's last image, moves to image 0 of the next paper while the
                    // index is below PaperNum - 1. On the last paper, or for any picture-type
                    // name, the current image stays. E.g. with PaperNum 3, paper 1 goes to paper
                    // 2, image 0, while paper 2 stays put.
                    if (paperSeri < StaticPara.PaperNum - 1)
                    {
                        paperSeri++;
                        jpgSeri = 0;
                        JpgName = StaticPara.tempFolder + @"AXIS_PIC\" +
                        StaticPara.qrID + "_" +
                        paperSeri + "_" +
                        jpgSeri + "_" +
                        withOption + "_" +
                        withScope + ".png";
                        LoadJpeg(JpgName);
                    }
                }
            }
        }

        private void LoadJpeg(string JpgName)
        {
            // Any load error is only logged and never rethrown.
            try
            {
                // A missing file falls back to the saved paper image in saveFolder; only the local
                // parameter changes, so the JpgName field keeps the requested name.
                if (!File.Exists(JpgName))
                {
                    ThisAddIn.log.WirteLog(MessageType.Pass, "图片不存在：" + JpgName,
                        System.Reflection.MethodBase.GetCurrentMethod().Name);
                    JpgName = StaticPara.saveFolder + StaticPara.qrID + "_0_0.png";
                }
                var img = BaseModule.getBitmap(JpgName);
                pImg.BackgroundImage = img;
                // The scale is the larger of the height and width ratios, so the whole image fits
                // the viewer. E.g. a 2244×1587 image in 1122×770 gives ratios 2.0 and about 2.06,
                // so pImg becomes about 1088×770.
                float scaling = img.Height / (float)this.pictureBox_show.Height > img.Width / (float)pictureBox_show.Width ?
                    img.Height / (float)this.pictureBox_show.Height :
                    img.Width / (float)pictureBox_show.Width;
                pImg.Height = (int)(img.Height / scaling);
                pImg.Width = (int)(img.Width / scaling);
                ThisAddIn.log.WirteLog(MessageType.Pass, "加载图片：" + JpgName,
                        System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Dropping the two flags and ".png" lets every overlay variant of one image share
                // one list entry.
                var jpgIdx = JpgName.Remove(JpgName.Length - 7);
                if (!jpgNameLst.Contains(jpgIdx))
                {
                    this.jpgNameLst.Add(jpgIdx);
                }
                ThisAddIn.log.WirteLog(MessageType.Pass, "Dispose图片：" + JpgName,
                        System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            catch(Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "加载图片出错：" + e.ToString(),
                        System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void PImg_MouseWheel(object sender, MouseEventArgs e)
        {
            Panel pImg = sender as Panel;
            // Scrolling up enlarges by 1.2 and scrolling down shrinks by 0.8. A resize is kept
            // only if the new width lies strictly between half and three times the form width,
            // e.g. 626 to 3752 for a 1251-wide form.
            var ratio = e.Delta > 0 ? 1.2f : 0.8f;
            if ((int)(pImg.Size.Width * ratio) > this.Size.Width * 0.5 && (int)(pImg.Size.Width * ratio) < this.Size.Width * 3)
            {
                pImg.Size = new Size((int)(pImg.Size.Width * ratio), (int)(pImg.Size.Height * ratio));
            }
        }

        private void checkBox_option_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_option.Checked)
            {
                this.withOption = 1;
            }
            else
            {
                this.withOption = 0;
            }
            // Picture-type images have no option-box variant, so they are not reloaded here; the
            // flag still applies to later non-picture names.
            if (JpgName.Contains("_PIC_"))
            {

            }
            else
            {
                // Replaces the last two digits of a full name, or appends them to a stem left by
                // previous-page.
                if (JpgName.EndsWith(".png"))
                {
                    this.JpgName = JpgName.Remove(JpgName.Length - 7) + withOption + "_" + withScope + ".png";
                }
                else
                {
                    this.JpgName += withOption + "_" + withScope + ".png";
                }
                this.LoadJpeg(this.JpgName);
            }

        }

        private void checkBox_scope_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_scope.Checked)
            {
                this.withScope = 1;
            }
            else
            {
                this.withScope = 0;
            }
            // Picture-type names keep 0 in the option place, whatever checkBox_option says.
            int option = withOption;
            if (JpgName.Contains("_PIC_"))
            {
                option = 0;
            }
            if (JpgName.EndsWith(".png"))
            {
                this.JpgName = JpgName.Remove(JpgName.Length - 7) + option + "_" + withScope + ".png";
            }
            else
            {
                this.JpgName += option + "_" + withScope + ".png";
            }
            this.LoadJpeg(this.JpgName);
        }

        private void btn_RefeshPaper_Click(object sender, EventArgs e)
        {
            try
            {
                // Calls the main control's back, next and axis-confirm click handlers in that
                // order, then reloads the same paper and image with the current flags. Exceptions
                // are swallowed with no message.
                RibbonX.uc_Main.btn_back_Click(null, null);
                RibbonX.uc_Main.btn_nxt_Click(null, null);
                RibbonX.uc_Main.btn_axisconfirm_Click(null, null);
                if (StaticPara.PgCircle == 6)
                {
                    this.pictureBox_show.Width = 1122;
                    this.Width = 1122 + this.panel1.Width + this.panel2.Width;
                }
                JpgName = StaticPara.tempFolder + @"AXIS_PIC\" +
                    StaticPara.qrID + "_" +
                    paperSeri + "_" +
                    jpgSeri + "_" +
                    withOption + "_" +
                    withScope + ".png";
                LoadJpeg(JpgName);
            }
            catch (Exception)
            {

            }
        }

        private void AxisConfirm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs on every close, whether from either button or the window frame, and clears
            // uc_Main.axisChk.
            RibbonX.uc_Main.axisChk = null;
        }
    }
}
