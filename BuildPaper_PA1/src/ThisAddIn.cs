using System;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 加载项的启动类：Word（VSTO）加载本加载项时创建它，取得 Word 应用程序、任务窗格集合，并交出功能区 RibbonX。
    /// </summary>
    public class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        public static Log log = new Log();

        internal Microsoft.Office.Interop.Word.Application Application;

        internal Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;

        public ThisAddIn(Microsoft.Office.Tools.Word.ApplicationFactory factory, IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
            Globals.Factory = factory;
        }

        protected override void Initialize()
        {
            this.Application = this.GetHostItem<Microsoft.Office.Interop.Word.Application>();
            Globals.ThisAddIn = this;
            this.CustomTaskPanes = Globals.Factory.CreateCustomTaskPaneCollection();
        }

        protected override Microsoft.Office.Tools.Ribbon.RibbonBase[] CreateRibbonObjects()
        {
            return new Microsoft.Office.Tools.Ribbon.RibbonBase[] { Globals.Ribbons.Ribbon1 };
        }

        protected override void OnShutdown()
        {
            this.CustomTaskPanes.Dispose();
        }
    }
}
