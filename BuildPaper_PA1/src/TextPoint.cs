using System.Collections.Generic;

namespace BuildPaper_PA1
{
    /// <summary>
    /// PDF 页面上的一段文字与其位置：pointT = [页, x 起, y 止, x 止, y 起]（像素）
    /// </summary>
    public class TextPoint
    {
        public string strT;
        public int[] pointT;
    }

    /// <summary>
    /// PDF 页面上的一行文字：整行文字 Lstr、逐段文字 textLst，以及按选项字母归类的 SelDic（另有 "other"）
    /// </summary>
    public class PDFLineMsg
    {
        public string Lstr = "";
        public List<TextPoint> textLst = new List<TextPoint>();
        public Dictionary<string, List<TextPoint>> SelDic = new Dictionary<string, List<TextPoint>>() { { "other", new List<TextPoint>() } };
    }
}
