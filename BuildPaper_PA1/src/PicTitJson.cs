using System;
using System.Collections.Generic;

namespace BuildPaper_PA1
{
    /// <summary>
    /// JSON_PIC.txt / JSON_PIC_CARD.txt：各小题在页面图上的范围
    /// </summary>
    public class PicTitJson
    {
        public String uuid { get; set; }
        public List<PicSecJson> sections { get; set; }
    }

    public class PicSecJson
    {
        public int section { get; set; }
        public List<PicQuesJson> questions { get; set; }
    }

    /// <summary>
    /// 一道小题的范围（像素）；三级小题另有 sub_* 的第二段范围
    /// </summary>
    public class PicQuesJson
    {
        public String number { get; set; }
        public String page { get; set; }
        public int x { get; set; }
        public int y { get; set; }
        public int w { get; set; }
        public int h { get; set; }
        public String sub_page { get; set; }
        public int sub_x { get; set; }
        public int sub_y { get; set; }
        public int sub_w { get; set; }
        public int sub_h { get; set; }
    }
}
