namespace BuildPaper_PA1
{
    /// <summary>
    /// 大题信息，存于 StaticPara/StaticMedian.TitInfoDict，字段与 TitSaveJson 一一对应。
    /// </summary>
    public class TitInfo
    {
        public int tit1seri { get; set; }
        public int tit1type { get; set; }
        public int tit2nums { get; set; }
        public float totscores { get; set; }
        public int seldirection { get; set; }
        public bool withsquare { get; set; }
        public int charnums { get; set; }
        public float tit2score { get; set; }
        public int tit2scotag { get; set; }
    }
}
