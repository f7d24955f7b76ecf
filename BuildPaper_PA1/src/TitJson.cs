using System;
using System.Collections.Generic;

namespace BuildPaper_PA1
{
    /// <summary>
    /// JSON.txt：整卷信息（SaveAllModel.GenTitJson 填表头），每张试卷一个 SecJson
    /// </summary>
    public class TitJson
    {
        public int wow { get; set; }
        public String uuid { get; set; }
        public String name { get; set; }
        public int subject_id { get; set; }
        public int type { get; set; }
        public float full_marks { get; set; }
        public int[] fullmk_print_start { get; set; }
        public int support_mis_collection { get; set; }
        public int sourcepages { get; set; }
        public int marking_mode { get; set; }
        public String pre_uuid { get; set; }
        public int picture_dpi { get; set; }
        public String picture_format { get; set; }
        public String with_scanzip { get; set; }
        public List<SecJson> sections { get; set; }
    }

    /// <summary>
    /// 一张试卷：学号框、缺考标记、条码框、屏蔽框的坐标与各小题
    /// </summary>
    public class SecJson
    {
        public int[] student_number_axis { get; set; }
        public int[] absence_axis { get; set; }
        public int[] bar_code_range { get; set; }
        public int[] mask_range { get; set; }
        public List<QuesJson> questions { get; set; }
    }
}
