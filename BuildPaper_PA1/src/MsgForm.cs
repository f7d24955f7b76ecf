/*
 * Acts as a Windows message endpoint between this Word add-in and a separate main program.
 * WM_COPYDATA carries JSON whose kind is chosen by dwData: kind 1 gives paper settings, kind 2 a
 * token, kind 3 an upload error. These are copied into the static fields or shown in the
 * RibbonX.uc_Main task pane. WM_APP-based messages carry a module in WParam and a result in
 * LParam, and they drive PDF export, temporary-save feedback, closing Word, and disabling or
 * re-enabling Word's main window. Anything after DefWndProc that reads the paper settings depends
 * on msggot, which turns true only once a kind-1 message has been fully copied in.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using Newtonsoft.Json;
using System.IO;
using System.Linq;



namespace BuildPaper_PA1
{
    public partial class MsgForm : Form
    {
        /// <summary>
        /// Maps four-digit error codes to display text. InitMsg fills it, and the kind-3 handler
        /// scans it against the error text it receives.
        /// </summary>
        private Dictionary<string, string> msgDic = new Dictionary<string, string>();//错误码-错误信息


        /// <summary>
        /// These fields are static, so values from the latest message outlive this form instance.
        /// The rest of the add-in can read them without holding the form.
        /// </summary>
        public static int re_edit = 0;       //是否二次编辑
        public static string preSaveFolder = "";//二次编辑时的上级目录
        public static string docNum = "";
        public static string docName = "";
        public static string testObj = "";
        public static int stuNums = 0;
        /// <summary>
        /// Defaults to five -1 entries. A kind-1 message replaces the whole array with whatever
        /// array it carries, so its length is not fixed at five.
        /// </summary>
        public static int[] option_stuNums = { -1, -1, -1, -1, -1 };
        public static string saveFolder = "";
        public static string qrID = "";
        /// <summary>
        /// Set back to false in the constructor. It becomes true only at the end of a kind-1
        /// message, after every field has been assigned without an exception.
        /// </summary>
        public static bool msggot = false;
        public static int special_test = 0;
        public static int mode = 0;         //出题方式
        public static int subject_id = 0;   //学科ID
        public static int school_type = 1; //学校类别：1-中小学 2-高校;
        public static int type = 0;     //模式0-正常测试 1-练习 4-阅卷模板
        public static string token = "";//本地令牌
        public static string paper_size = "";//纸张尺寸
        /// <summary>
        /// The designer gives this window the same Text string.
        /// </summary>
        public static string addrMsg = "5ABFD50D_31BC_4654_9542_7D7A5C22146E";//本窗体标题：主程序按此查找并回复
        public static string addrFrmTpl = "FrmTpl";//主程序接收出卷请求的窗体标题

        public static bool extra_tag = false;
        /// <summary>
        /// The standard Win32 message number for WM_COPYDATA. Its lParam points to a
        /// COPYDATASTRUCT.
        /// </summary>
        private const int WM_COPYDATA = 0x004A;
        public static bool isReCreat = false;
        /// <summary>
        /// Holds the handle found by the most recent lock or unlock message. It is overwritten on
        /// each of those messages.
        /// </summary>
        public static IntPtr ParenthWnd = IntPtr.Zero;
        /// <summary>
        /// WM_APP is 0x8000 (32768). The private messages below are offsets from it: +600 = 33368,
        /// +601 = 33369, +1001 = 33769, +1101 = 33869.
        /// </summary>
        private const uint WM_APP = 0x8000;

        /// <summary>
        /// Returns the first top-level window matching the class and title. Passing null for the
        /// title matches any title.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "FindWindow")]

        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Disables (false) or re-enables (true) mouse and keyboard input to the given window.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto)]

        public static extern int EnableWindow(IntPtr hwnd, bool bEnable);

        /// <summary>
        /// Mirrors the Win32 COPYDATASTRUCT layout so GetLParam can read it. Here dwData carries
        /// the message kind and lpData is marshalled as a UTF-16 string.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;                         //自己用//扩大一下内存
            /// <summary>
            /// A byte count, not a character count. For UTF-16, 10 characters are 20 bytes.
            /// </summary>
            public int cbData;                   //自己传输的数据的长度
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpData;                      //自己发送的数据（跨进程）
        }


        public MsgForm()
        {
            InitializeComponent();
            InitMsg();
            // Resets the shared flag each time a form is built, so settings from an earlier
            // session are not reported as freshly received.
            msggot = false;
            BasicInfo b = new BasicInfo();
        }
        /// <summary>
        /// Clear comes first because Dictionary.Add throws on a duplicate key, which would
        /// otherwise happen if this ran twice.
        /// </summary>
        private void InitMsg()
        {  //Json解析相关
            msgDic.Clear();
            msgDic.Add("1000", "Json.txt文件不存在");
            msgDic.Add("1001", "Json.txt解析错误");
            msgDic.Add("1002", "提交Json数据到服务端出错");
            msgDic.Add("1003", "上传时网络出现波动，请重新连接网络或连接其他网络");
            //压缩题干图片相关错误信息
            msgDic.Add("1004", "获取压缩文件上传url出错");
            msgDic.Add("1005", "获取压缩文件上传url出错状态错误）");
            msgDic.Add("1006", "压缩失败");
            msgDic.Add("1007", "上传压缩文件失败（云端）");
            msgDic.Add("1008", "上传压缩文件失败（状态错误）");
            //题干图片相关
            msgDic.Add("1009", "上传图片失败");
            msgDic.Add("1010", "上传图片失败（状态错误）");
            msgDic.Add("1011", "获取图片上传url出错\t");
            msgDic.Add("1012", "获取图片上传url出错（状态错误）");



            //答案图片相关
            msgDic.Add("1013", "Json_PIC 文件不存在");
            msgDic.Add("1014", "Json_PIC 解析错误");
            msgDic.Add("1015", "切图API出错");
            msgDic.Add("1016", "切图API出错（状态错误）");

            //PDF相关错误信息
            msgDic.Add("1017", "上传PDF失败");
            msgDic.Add("1018", "上传PDF失败（状态错误）");
            msgDic.Add("1019", "更新完成状态出错");
            msgDic.Add("1020", "更新完成状态出错（状态错误）");
            msgDic.Add("1106", "删除压缩文件失败");
        }

        /// <summary>
        /// Overrides DefWndProc rather than WndProc, so these cases run at the default-processing
        /// stage of each message. Most handled branches still pass the message on to
        /// base.DefWndProc.
        /// </summary>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case WM_COPYDATA:
                    COPYDATASTRUCT cds = new COPYDATASTRUCT();
                    Type mytype = cds.GetType();
                    // Copies the unmanaged COPYDATASTRUCT that lParam points to into a managed
                    // struct. This already turns lpData into a .NET string.
                    cds = (COPYDATASTRUCT)m.GetLParam(mytype);
                    ThisAddIn.log.WirteLog(MessageType.Pass, "接收到消息0：" + cds.lpData, MethodBase.GetCurrentMethod().Name);
                    // Pins the received string so its character buffer can be copied byte by byte
                    // below.
                    GCHandle hobject = GCHandle.Alloc(cds.lpData, GCHandleType.Pinned);
                    IntPtr pObject = hobject.AddrOfPinnedObject();
                    ThisAddIn.log.WirteLog(MessageType.Pass, "消息内存地址：" + pObject.ToString(), MethodBase.GetCurrentMethod().Name);
                    // Clamps the copy to both the sender's byte count and the string's real size.
                    // For a 7-character string, maxBytes is 14. A cbData of 20 copies 14 bytes, a
                    // cbData of 10 copies 10 bytes (5 characters), and a negative cbData copies
                    // nothing.
                    int maxBytes = cds.lpData == null ? 0 : cds.lpData.Length * sizeof(char);
                    int copyBytes = Math.Min(Math.Max(cds.cbData, 0), maxBytes);
                    byte[] bytes = new byte[copyBytes];
                    Marshal.Copy(pObject, bytes, 0, bytes.Length);
                    hobject.Free();
                    // Decodes the copied bytes as UTF-16 little-endian, matching the in-memory
                    // layout of .NET strings.
                    var jsonString = System.Text.Encoding.Unicode.GetString( bytes);
                    ThisAddIn.log.WirteLog(MessageType.Pass, "接收到消息1：" + jsonString, MethodBase.GetCurrentMethod().Name);
                    ThisAddIn.log.WirteLog(MessageType.Pass, "cds.dwData = " + cds.dwData.ToString(), MethodBase.GetCurrentMethod().Name);

                    // dwData is compared as a decimal string, so a dwData of 1 selects this
                    // branch.
                    if (cds.dwData.ToString() == "1")  //选卷消息
                    {
                        BasicInfo msg = new BasicInfo();
                        try
                        {
                            // Newtonsoft matches JSON keys to the snake_case property names of
                            // BasicInfo. Keys with no matching property are ignored.
                            msg = JsonConvert.DeserializeObject<BasicInfo>(jsonString);
                        }
                        catch (Exception ex)
                        {
                            ThisAddIn.log.WirteLog(MessageType.Pass, "第1次解析失败：" + jsonString + "\r\n" + ex.ToString(), MethodBase.GetCurrentMethod().Name);

                            //接受的数据有附加，仅解析第一个{}中的内容
                            try
                            {
                                // The fallback restarts from the full marshalled string, not the
                                // byte-trimmed one. It keeps text up to and including the first
                                // '}'. For example, {"token":"x"}junk becomes {"token":"x"}. This
                                // only works for a flat object. With no '}', IndexOf returns -1
                                // and the result is an empty string.
                                jsonString = cds.lpData;    //解析，重新获取接受的数据
                                jsonString = jsonString.Substring(0, jsonString.IndexOf('}') + 1);
                                ThisAddIn.log.WirteLog(MessageType.Pass, "接收到消息2：" + jsonString, MethodBase.GetCurrentMethod().Name);
                                msg = JsonConvert.DeserializeObject<BasicInfo>(jsonString);                     //重新解析   
                            }
                            catch (Exception exa)
                            {
                                ThisAddIn.log.WirteLog(MessageType.Pass, "第2次解析失败：" + jsonString + "\r\n" + exa.ToString(), MethodBase.GetCurrentMethod().Name);
                                break;
                            }
                        }

                        try
                        {
                            // If msg is null, reading it throws here, and the catch resets these
                            // two fields. The next read of msg then throws into the outer catch,
                            // which leaves msggot false.
                            try
                            {
                                re_edit = msg.re_edit;
                                StaticPara.re_edit = msg.re_edit;
                                preSaveFolder = msg.pre_save_folder;
                            }
                            catch
                            {
                                re_edit = 0;
                                preSaveFolder = "";
                            }


                            subject_id = msg.subject_id;
                            special_test = msg.special_test;
                            type = msg.type;
                            token = msg.token;
                            paper_size = msg.paper_size;
                            docName = msg.paper_name;
                            ThisAddIn.log.WirteLog(MessageType.Pass, "试卷名称："+ msg.paper_name, MethodBase.GetCurrentMethod().Name);
                            testObj = msg.test_object;
                            stuNums = msg.student_numbers;
                            docNum = msg.uuid;
                            // Adds a trailing backslash, so D:\papers becomes D:\papers\. Other
                            // code can then append a file name directly.
                            saveFolder = msg.save_folder + "\\";
                            // docNum and qrID both receive the same uuid value.
                            qrID = msg.uuid;
                            mode = msg.mode;
                            // Takes the message's array as is. If the key is absent, the field is
                            // set to null rather than kept at its defaults.
                            option_stuNums = msg.optional_student_numbers;
                            school_type = msg.school_type;
                            // Set last, so it stays false if any earlier assignment throws.
                            msggot = true;
                            ThisAddIn.log.WirteLog(MessageType.Pass, "接收到路径：" + saveFolder, MethodBase.GetCurrentMethod().Name);
                        }
                        catch (Exception ex)
                        {
                            ThisAddIn.log.WirteLog(MessageType.Error, "异常：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);

                        }
                    }
                    else if (cds.dwData.ToString() == "2")  //令牌消息
                    {

                        // Uses the same two-step parse as kind 1. A second failure leaves the
                        // switch with break.
                        TokenInfo msg = new TokenInfo();
                        try
                        {
                            msg = JsonConvert.DeserializeObject<TokenInfo>(jsonString);
                        }
                        catch (Exception ex)
                        {
                            ThisAddIn.log.WirteLog(MessageType.Pass, "第1次解析失败：" + jsonString + "\r\n" + ex.ToString(), MethodBase.GetCurrentMethod().Name);

                            //接受的数据有附加，仅解析第一个{}中的内容
                            try
                            {
                                jsonString = cds.lpData;    //解析，重新获取接受的数据
                                jsonString = jsonString.Substring(0, jsonString.IndexOf('}') + 1);
                                ThisAddIn.log.WirteLog(MessageType.Pass, "接收到消息2：" + jsonString, MethodBase.GetCurrentMethod().Name);
                                msg = JsonConvert.DeserializeObject<TokenInfo>(jsonString);                     //重新解析   
                            }
                            catch (Exception exa)
                            {
                                ThisAddIn.log.WirteLog(MessageType.Pass, "第2次解析失败：" + jsonString + "\r\n" + exa.ToString(), MethodBase.GetCurrentMethod().Name);
                                break;
                            }
                        }

                        try
                        {
                            // The token is kept both here and in StaticPara.token.
                            token = msg.token;
                            StaticPara.token = token;
                            ThisAddIn.log.WirteLog(MessageType.Pass, "接收到令牌。", MethodBase.GetCurrentMethod().Name);

                        }
                        catch (Exception ex)
                        {
                            ThisAddIn.log.WirteLog(MessageType.Pass, "异常：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);

                        }
                    }
                    else if (cds.dwData.ToString() == "3")  //上传失败信息
                    {
                        // Kind 3 reports an upload failure. Its msg text is searched for a known
                        // error code.
                        ErrInfo msg = new ErrInfo();
                        try
                        {
                            msg = JsonConvert.DeserializeObject<ErrInfo>(jsonString);       //解析
                        }
                        catch (Exception ex)
                        {
                            ThisAddIn.log.WirteLog(MessageType.Pass, "第1次解析失败：" + jsonString + "\r\n" + ex.ToString(), MethodBase.GetCurrentMethod().Name);

                            //接受的数据有附加，仅解析第一个{}中的内容
                            try
                            {
                                jsonString = cds.lpData;    //解析，重新获取接受的数据
                                jsonString = jsonString.Substring(0, jsonString.IndexOf('}') + 1);
                                ThisAddIn.log.WirteLog(MessageType.Pass, "接收到消息2：" + jsonString, MethodBase.GetCurrentMethod().Name);
                                msg = JsonConvert.DeserializeObject<ErrInfo>(jsonString);                     //重新解析   
                            }
                            catch (Exception exa)
                            {
                                ThisAddIn.log.WirteLog(MessageType.Pass, "第2次解析失败：" + jsonString + "\r\n" + exa.ToString(), MethodBase.GetCurrentMethod().Name);
                                break;
                            }
                        }

                        try
                        {
                            string msgString = msg.msg;                                      //解析中文
                            // Every entry is tested. After a match, msgString holds display text
                            // that contains none of the codes, so later keys no longer match. For
                            // example, "upload 1009 failed" becomes 上传图片失败. If no code matches,
                            // the raw text is shown.
                            foreach (KeyValuePair<string, string> kvp in msgDic)
                            {
                                if (msgString.Contains(kvp.Key))
                                {
                                    msgString = kvp.Value;
                                }
                            }


                            ThisAddIn.log.WirteLog(MessageType.Pass, "收到上传失败消息: " + msg.msg, MethodBase.GetCurrentMethod().Name);
                            // Puts the task pane into a retry state. The progress bar goes to
                            // zero, the next button is relabelled and re-enabled, and the flow
                            // panel is unlocked.
                            RibbonX.uc_Main.proBar.Value = 0;
                            RibbonX.uc_Main.btn_nxt.Text = "重新导出";
                            RibbonX.uc_Main.panel_flow.Enabled = true;
                            RibbonX.uc_Main.btn_nxt.Enabled = true;

                            RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, msgString + "\r\n点击“重新导出”尝试再次导出试卷。", System.Drawing.Color.Black);
                            break;
                        }
                        catch (Exception ex)
                        {
                            ThisAddIn.log.WirteLog(MessageType.Pass, "重置界面异常：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                        }
                        //比较Json中的错误码，匹配到对应的错误信息，写入界面                    
                    }
                    base.DefWndProc(ref m);
                    break;
                #region
                // WParam chooses the module and LParam the result. WParam 1 with LParam 0 means
                // the upload succeeded.
                case (int)WM_APP + 600:
                    int result = m.LParam.ToInt32();
                    switch (m.WParam.ToInt32())
                    {
                        // Module 1 result 0 exports PDFs and then closes Word. Result 1 resets the
                        // pane for retry. Result 2 closes Word.
                        case 1:                                                             //模块1-上传Json PDF Log
                            switch (result)
                            {
                                case 0:   //收到上传成功
                                    ThisAddIn.log.WirteLog(MessageType.Pass, "收到上传成功消息。", MethodBase.GetCurrentMethod().Name);
                                    SaveFileDialog pdfSave = new SaveFileDialog();
                                    try
                                    {
                                        pdfSave.RestoreDirectory = true;
                                        pdfSave.Filter = "PDF(*.pdf)|*.pdf";
                                        // The default file name is the paper name with newlines
                                        // removed, since newlines cannot appear in a file name.
                                        pdfSave.FileName = StaticPara.docName.Replace("\n", "");
                                        bool ok = false;
                                        // The empty catch keeps a pane failure from stopping the
                                        // export. One example is the progress value going past its
                                        // maximum, which ProgressBar rejects.
                                        try
                                        {
                                            if (!RibbonX.uc_Main.Visible)
                                            {
                                                RibbonX.uc_Main.Visible = true;
                                            }
                                            if(StaticPara.reSave != 1)
                                            {
                                                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Pass, "上传成功，请导出试卷PDF。", System.Drawing.Color.Black);
                                            }
                                            
                                            RibbonX.uc_Main.proBar.Value++;
                                        }
                                        catch { }
                                        // The save dialog appears only when StaticPara.reSave is
                                        // 0. For any other reSave, ok stays false and the flow
                                        // goes straight to the else branch.
                                        if (StaticPara.reSave == 0)
                                        {
                                            if (pdfSave.ShowDialog(RibbonX.uc_Main) == System.Windows.Forms.DialogResult.OK)
                                            {
                                                ok = true;
                                            }
                                        }

                                        

                                        // Both branches end by disposing the task panes and
                                        // closing Word. Only the chosen path differs in whether
                                        // PDFs are copied first.
                                        if (ok && StaticPara.reSave == 0)
                                        {
                                            // Strips the four characters of ".pdf".
                                            // C:\out\PaperA.pdf becomes C:\out\PaperA, which is
                                            // then used as a folder name.
                                            string path = pdfSave.FileName.Remove(pdfSave.FileName.Length - 4, 4);
                                            bool copyOk = true;
                                            ThisAddIn.log.WirteLog(MessageType.Pass, "保存地址" + path, MethodBase.GetCurrentMethod().Name);
                                            string pathA = path;
                                            // If that folder already exists, the current time is
                                            // appended as twelve digits (year, month, day, hour
                                            // and minute) to form a new folder name.
                                            if(Directory.Exists(path))
                                            {
                                                Directory.CreateDirectory(path);
                                                System.Windows.Forms.MessageBox.Show("文件夹已存，将保存为：" + path.Split('\\').Last()+DateTime.Now.ToString("yyyyMMddHHmm"));
                                                pathA=path+ DateTime.Now.ToString("yyyyMMddHHmm");
                                            }

                                            Directory.CreateDirectory(pathA);
                                            // The PDFs go inside the new folder and reuse the
                                            // chosen base name. C:\out\PaperA ends up as
                                            // C:\out\PaperA\PaperA.
                                            path = pathA + "\\" + Path.GetFileName(path);
                                            string tempPath = "";
                                            string exportPath = "";
                                            ThisAddIn.log.WirteLog(MessageType.Pass, "所选类型:" + RibbonX.ppmode  + "试卷份数："+ StaticPara.PaperNum, MethodBase.GetCurrentMethod().Name);
                                            // A single copy is exported without an index suffix.
                                            // Its source file is always the one ending in _0.pdf.
                                            if (StaticPara.PaperNum == 1)
                                            {
                                                tempPath = StaticPara.saveFolder + StaticPara.qrID + "_" + 0 + ".pdf";
                                                exportPath = path + ".pdf";
                                                File.Copy(tempPath, exportPath, copyOk);
                                                ThisAddIn.log.WirteLog(MessageType.Pass, "导出PDF:" + tempPath, MethodBase.GetCurrentMethod().Name);
                                            }
                                            else
                                            {
                                                // With PaperNum 3, the files qrID_0.pdf to
                                                // qrID_2.pdf under StaticPara.saveFolder become
                                                // PaperA_0.pdf to PaperA_2.pdf.
                                                for (int i = 0; i < StaticPara.PaperNum; i++)
                                                {
                                                    tempPath = StaticPara.saveFolder + StaticPara.qrID + "_" + i + ".pdf";
                                                    exportPath = path + "_" + i + ".pdf";
                                                    // copyOk is passed as File.Copy's overwrite
                                                    // argument, so an existing target file is replaced.
                                                    File.Copy(tempPath, exportPath, copyOk);
                                                    ThisAddIn.log.WirteLog(MessageType.Pass, "导出PDF:" + tempPath, MethodBase.GetCurrentMethod().Name);
                                                }
                                            }

                                            System.Windows.Forms.MessageBox.Show("试卷PDF导出完成。");
                                            ThisAddIn.log.WirteLog(MessageType.Pass, "PDF导出成功。", MethodBase.GetCurrentMethod().Name);

                                            RibbonX.SndMsg("6E4C0B34-27A4-47AD-B7A3-ED96FE45EF72", 600, 1, 2); //关闭二维码客户端

                                            ((IDisposable)Globals.ThisAddIn.CustomTaskPanes).Dispose();
                                            ThisAddIn.log.WirteLog(MessageType.Pass, "1111", MethodBase.GetCurrentMethod().Name);
                                            // Reached only after every copy succeeded. A copy
                                            // exception jumps to the outer catch, which logs it,
                                            // and Word is not closed.
                                            RibbonX.closeWord();
                                        }
                                        else
                                        {
                                            // With reSave equal to 1, the user is never shown the
                                            // save dialog, so the "not saved" notice is skipped.
                                            if (StaticPara.reSave != 1)
                                            {
                                                System.Windows.Forms.MessageBox.Show("PDF未保存。");
                                            }

                                            ThisAddIn.log.WirteLog(MessageType.Pass, "2222", MethodBase.GetCurrentMethod().Name);
                                            RibbonX.SndMsg("6E4C0B34-27A4-47AD-B7A3-ED96FE45EF72", 600, 1, 2);   //关闭二维码客户端
                                            ((IDisposable)Globals.ThisAddIn.CustomTaskPanes).Dispose();
                                            RibbonX.closeWord();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        ThisAddIn.log.WirteLog(MessageType.Error, "生成PDF错误" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                                    }
                                    break;
                                // Unlike the kind-3 error path, this one also re-enables
                                // panel_nxt_back.
                                case 1:    //收到上传失败
                                    ThisAddIn.log.WirteLog(MessageType.Pass, "收到上传失败消息。", MethodBase.GetCurrentMethod().Name);
                                    RibbonX.uc_Main.proBar.Value = 0;
                                    RibbonX.uc_Main.btn_nxt.Text = "重新导出";
                                    RibbonX.uc_Main.panel_flow.Enabled = true;
                                    RibbonX.uc_Main.panel_nxt_back.Enabled = true;
                                    RibbonX.uc_Main.btn_nxt.Enabled = true;
                                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "网络连接失败，点击“重新导出”尝试再次导出试卷。", System.Drawing.Color.Black);
                                    break;
                                // Closes Word without any save prompt from this code.
                                case 2: //消息模块发出退出消息，word退出
                                    ThisAddIn.log.WirteLog(MessageType.Pass, "收到主程序通信模块退出消息。", MethodBase.GetCurrentMethod().Name);
                                    ThisAddIn.log.WirteLog(MessageType.Pass, "3333文档信息：" + Globals.ThisAddIn.Application.Documents.Count, MethodBase.GetCurrentMethod().Name);

                                    ((IDisposable)Globals.ThisAddIn.CustomTaskPanes).Dispose();//关闭右侧栏
                                    RibbonX.closeWord();
                                    break;
                                default: break;
                            }
                            break;
                        // Module 2 reports the outcome of a temporary save.
                        case 2:                                                             //模块2-暂存
                            switch (result)
                            {
                                case 0:     //收到暂存成功
                                    ThisAddIn.log.WirteLog(MessageType.Pass, "收到暂存成功消息。", MethodBase.GetCurrentMethod().Name);
                                    try
                                    {
                                        // On success, the local log file is zipped and uploaded.
                                        // Any failure in this step is only logged, and the success
                                        // message is still shown.
                                        UploadLog l = new UploadLog();
                                        // The upload address is requested first, using the zip
                                        // path, qrID and token. The zip is then built and sent to
                                        // that address.
                                        string butUrl = l.getLoadPath(StaticPara.tempFolderLog + "\\" + StaticPara.qrID + "_Log.zip", StaticPara.qrID, StaticPara.token);

                                        BaseModule.Zip(StaticPara.tempFolderLog + "\\" + StaticPara.qrID + ".txt", StaticPara.tempFolderLog + "\\" + StaticPara.qrID + "_Log.zip");
                                        // 10 * 1000 is passed to UpLoadingLog as the value 10000.
                                        l.UpLoadingLog(butUrl, StaticPara.tempFolderLog + "\\" + StaticPara.qrID + "_Log.zip", 10 * 1000);

                                    }
                                    catch (Exception ex)
                                    {
                                        ThisAddIn.log.WirteLog(MessageType.Error, "Log上传失败  " + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                                    }
                                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Pass, "暂存成功\n  您可继续出卷或关闭Word中止出卷", System.Drawing.Color.Black);
                                    RibbonX.uc_Main.proBar.Value = 0;
                                    RibbonX.uc_Main.proBar.Refresh();
                                    break;
                                // A failure only writes a retry hint. Progress and button state
                                // are left as they are.
                                case 1:     //收到暂存失败
                                    ThisAddIn.log.WirteLog(MessageType.Pass, "收到暂存失败消息。", MethodBase.GetCurrentMethod().Name);
                                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "网络连接失败，点击“暂存”尝试再次暂存试卷。", System.Drawing.Color.Black);
                                    break;
                                default: break;
                            }

                            break;
                    }
                    base.DefWndProc(ref m);
                    break;
                // Closing happens only for WParam 1 with LParam 0, and only when Word has at least
                // one open document.
                case (int)WM_APP + 601:
                    int closeSignal = m.WParam.ToInt32();
                    int closeResult = m.LParam.ToInt32();
                    if (closeSignal == 1 && closeResult == 0)
                    {
                        ThisAddIn.log.WirteLog(MessageType.Pass, "收到关闭word消息。", MethodBase.GetCurrentMethod().Name);
                        Microsoft.Office.Interop.Word.Application app = Globals.ThisAddIn.Application;
                        if (app.Documents.Count > 0)
                        {
                            ((IDisposable)Globals.ThisAddIn.CustomTaskPanes).Dispose();//关闭右侧栏
                            RibbonX.closeWord();
                        }
                    }
                    base.DefWndProc(ref m);
                    break;
                #endregion
                // WM_APP + 1001 disables input to the window of class OpusApp, which the log
                // messages treat as Word's window. WM_APP + 1101, below, re-enables it.
                case (int)WM_APP + 601 + 400:   //锁定word
                    // Looked up again on each message instead of reusing the stored handle.
                    ParenthWnd = FindWindow("OpusApp", null);
                    if (ParenthWnd == System.IntPtr.Zero)
                    {
                        ThisAddIn.log.WirteLog(MessageType.Pass, "无法找到word窗口" + ParenthWnd.ToString(), MethodBase.GetCurrentMethod().Name);
                    }
                    else
                    {
                        ThisAddIn.log.WirteLog(MessageType.Pass, "锁定word窗口" + ParenthWnd.ToString(), MethodBase.GetCurrentMethod().Name);
                    }
                    EnableWindow(ParenthWnd, false);
                    base.DefWndProc(ref m);
                    break;
                // The mirror of the lock case: EnableWindow(true) restores input to the same
                // window class.
                case (int)WM_APP + 601 + 500:   //解锁word
                    ParenthWnd = FindWindow("OpusApp", null);
                    if (ParenthWnd == System.IntPtr.Zero)
                    {
                        ThisAddIn.log.WirteLog(MessageType.Pass, "无法找到word窗口" + ParenthWnd.ToString(), MethodBase.GetCurrentMethod().Name);
                    }
                    else
                    {
                        ThisAddIn.log.WirteLog(MessageType.Pass, "解锁word窗口" + ParenthWnd.ToString(), MethodBase.GetCurrentMethod().Name);
                    }
                    EnableWindow(ParenthWnd, true);
                    base.DefWndProc(ref m);
                    break;
                // Any other message gets the base class's default processing.
                default: base.DefWndProc(ref m); break;
            }
        }

        /// <summary>
        /// Attached to Load by the designer. It does nothing.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The shape of a kind-1 message. Each property name matches a JSON key, and the handler
        /// copies every property except office_version into the static fields.
        /// </summary>
        class BasicInfo
        {
            public int re_edit { get; set; }
            public string pre_save_folder { get; set; }
            public string uuid { get; set; }
            public string paper_name { get; set; }
            public string test_object { get; set; }
            public Int32 student_numbers { get; set; }
            public int[] optional_student_numbers { get; set; }
            public string save_folder { get; set; }
            public int subject_id { get; set; }
            public int special_test { get; set; }
            public int type { get; set; }

            public int mode { get; set; }
            public string token { get; set; }
            public string paper_size { get; set; }
            public int school_type { get; set; }
            public string office_version { get; set; }
        }

        /// <summary>
        /// The shape of a kind-2 message: a single token key.
        /// </summary>
        private class TokenInfo
        {
            public string token { get; set; }
        }

        /// <summary>
        /// The shape of a kind-3 message. The handler reads only msg.
        /// </summary>
        class ErrInfo
        {
            public string err { get; set; }
            public string msg { get; set; }
        }

    }
}
