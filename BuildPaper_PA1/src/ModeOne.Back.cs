using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    public partial class ModeOne
    {
        /// <summary>
        /// 上一步按钮：确认导出阶段回到编辑；多份试卷时返回上一份；默写试卷重新扫描默写区域；
        /// 其余阶段回到参数设置（关闭当前文档，重新打开扫描前保存的原试卷）。
        /// </summary>
        public override void btn_back_Click(object sender, EventArgs e)
        {
            RemoveGridControls();
            try
            {
                switch (btn_nxt.Text)
                {
                    case "确认导出":
                    case "重新导出":
                        DeleteAllJpg();
                        BackDgrid();
                        btn_axisconfirm.Visible = false;
                        btn_changeName.Visible = true;
                        jsonGenerated = false;
                        uc_MsgTit.writeMsg(MessageType.Pass, "已返回编辑界面。\r\n您可以调整试卷格式，如增减空行，调整插图，判分格位置等；\r\n或输入每题分数、步进、答案、知识点等信息。", Color.Black);
                        break;
                    case "生成试卷" when (StaticPara.SpecialTest == 2 || StaticPara.SpecialTest == 4) && btn_back.Text == "重新扫描":
                        AncientPoseWriteBack();
                        break;
                    case "导出试卷" when btn_back.Text == "上一步" && StaticPara.PaperNum > 1:
                        BackFristPaper();
                        break;
                    default:
                        if (MessageBox.Show("确定返回参数设置界面？\r\n\r\n之前的设置和编辑内容将会被清除。", "信息提示", MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            return;
                        }
                        if (BaseModule.wddoc.ProtectionType != Word.WdProtectionType.wdNoProtection)
                        {
                            BaseModule.wddoc.Unprotect(BaseModule.DocPassword);
                        }
                        BaseModule.wddoc.Close(false);
                        if (File.Exists(StaticPara.tempFolder + StaticPara.qrID + "_ori.docx"))
                        {
                            BaseModule.wddoc = BaseModule.wdapp.Documents.Open(StaticPara.tempFolder + StaticPara.qrID + "_ori.docx");
                        }
                        BaseModule.RefreshWord();
                        StaticPara.subTitLst.Clear();
                        StaticPara.TitInfoDict.Clear();
                        StaticPara.SubTitInfoDict.Clear();
                        btn_axisconfirm.Visible = false;
                        jsonGenerated = false;
                        MainInit();
                        uc_MsgTit.writeMsg(MessageType.Pass, "点击[下一步]开始扫描试卷。", Color.Black);
                        break;
                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
