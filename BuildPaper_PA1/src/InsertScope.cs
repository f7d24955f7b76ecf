namespace BuildPaper_PA1
{
    /// <summary>
    /// 小题范围的标记（界面中只创建，不调用成员）
    /// </summary>
    public class InsertScope
    {
    }
}
