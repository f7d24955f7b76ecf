using System.Collections.Generic;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 小题信息（大题的表头行以 "0.N" 作 tit1tit2seri）。
    /// ucDataGridView.BindData 按属性的声明顺序生成列：0 大题、1 题号键、2 小题、3 分数、4 步进、5 答案、
    /// 6 知识点、13 题型、17 字数；数组和列表属性不成列，放在最后。
    /// </summary>
    public class SubTitInfo
    {
        public string tit1name { get; set; }
        public string tit1tit2seri { get; set; }
        public string tit2seri { get; set; }
        public string score { get; set; }
        public string step { get; set; }
        public string rightans { get; set; }
        public string knowledge { get; set; }
        public int tit1seri { get; set; }
        public int oritype { get; set; }
        public string oriscore { get; set; }
        public string oristep { get; set; }
        public int selcount { get; set; }
        public string selStyle { get; set; }
        public int type { get; set; }
        public int AIblanks { get; set; }
        public int AImatch { get; set; }
        public int subscotag { get; set; }
        public int AIchars { get; set; }
        public int subobject { get; set; }
        public float[] scoreLst { get; set; }
        public List<float[]> mutilscoreLst { get; set; }
        public List<float[]> mutilscostp { get; set; }
        public int[] blankstyle { get; set; }
        public List<string[]> AIanswer { get; set; }
        public List<string> topicID { get; set; }
    }
}
