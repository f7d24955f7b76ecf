namespace BuildPaper_PA1
{
    /// <summary>
    /// 控件关闭事件（DisposedUCEventHandler）的 ctl 值
    /// </summary>
    public static class UPMMODE
    {
        /// <summary>新建的模板交回上级</summary>
        public const int DEFINE = 8;
        /// <summary>关闭并刷新</summary>
        public const int REFRESH = 5;
    }
}
