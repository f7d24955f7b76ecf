/*
 * Shared delegates and enums for the add-in: callbacks for error display, closing user controls
 * and enabling the operation zone, plus message kinds, main control modes and paper workflow
 * steps.
 */
using System;
using System.ComponentModel;

namespace BuildPaper_PA1
{
    public delegate bool DisplayErrorHandler(int ctl);
    public delegate void DisposedUCEventHandler(object sender, Boolean is_Save, string tit1tit2seri, int ctl, int titSty = 0, int titOld = 0);
    public delegate bool EnabledOpZone(bool is_Enable, bool is_Add, bool is_dataVis);
    public enum MessageType { Error, Info, Pass, Remind }
    public enum MainControl{ BlankSco, AddSubTit, InitPaper, ManagePaper,MangeTitInfo}

    /// <summary>
    /// Every member except Success carries a Description caption. Success is fixed at 0 and Next at
    /// 1, so the later members count on from 2.
    /// </summary>
    public enum PaperStyle
    {
        Success = 0,

        [Description("下一步")]
        Next = 1,

        [Description("生成试卷")]
        CreatePaper,

        [Description("创建答题卡")]
        CreateCard,

        [Description("导出试卷")]
        ExportPaper,

        [Description("导出答题卡")]
        ExpotrCard,        

        [Description("确认导出")]
        Export,

        [Description("重新导出")]
        ReExport,

        [Description("确认修改")]
        Change,

        [Description("创建")]
        CreateNext
    }
}
