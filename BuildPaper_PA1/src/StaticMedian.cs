/*
 * Holds the settings and results that the program's pages share, as public static fields with
 * their default values. Because every member is static, one page writes a value and any later page
 * reads the same value for the rest of the process, until something overwrites it. The
 * dictionaries are created once, when the type is first used. JudAns is keyed by bool, so it can
 * hold at most two entries.
 */
using System.Collections.Generic;
namespace BuildPaper_PA1

{
    /// <summary>
    /// The class is not marked static, but it declares only static fields, so an instance would
    /// carry no state of its own.
    /// </summary>
    public class StaticMedian
    {
        /*所有页面公共静态变量*/
        //文档编号
        public static string docNum;

        //文档名
        public static string docName;

        //试卷名称
        public static string testObj;

        //学生数
        public static int stuNums;

        //jpg存储文件夹
        public static string saveFolder;

        //数据库试卷ID
        public static string qrID;

        //学段(0=小学，1=初中)
        public static int schoolType = 0;

        //AI_JudAns字典(判断题存储ai识别结果)
        public static System.Collections.Generic.Dictionary<bool, string> JudAns = new System.Collections.Generic.Dictionary<bool, string>();

        //AI_题目分析窗口是否正在使用
        public static bool is_Useing = false;

        //题文件对应块信息键值对（替代titinfo）
        public static System.Collections.Generic.Dictionary<string, SubTitInfo> SubTitInfoDict = new System.Collections.Generic.Dictionary<string, SubTitInfo>();

        // 存储角标并且跟踪题目信息的字典
        public static System.Collections.Generic.Dictionary<int, TitInfo> TitInfoDict = new System.Collections.Generic.Dictionary<int, TitInfo>();

        /*卷首信息*/
        //编辑图片后是否重贴（0=no,1=yes）
        public static int reSave = 0;

        //阅卷方式(调用试卷类型判断变量)
        public static string MarkingStyle = "Onpaper";

        //特殊试卷编辑（0 = 无，1 = 试卷编辑，2 = 考情分析，3 = 制作答题卡）
        public static int SpecialTest = 0;

        //选择学科(0=no,1=语文，2=数学，3=英语，4=科学，5=政治，6=历史，7=地理，8=物理，9=化学）
        public static int sCourse = 1;

        //试卷分类（0=校内纸质，1=线上文档，3=校外纸质）
        public static int PaperType = 0;

        //学号模式（28760=老版28字节+10位学号+6位考场号，mix=新版+单班级班号100%，senior=新版+多班班号11，others=自定义(双击左侧编辑,优先级最高)）
        public static string StuNumMode = "mix";

        //试卷纸张大小
        public static string PaperSize = "A3";

        //页面编号是否用圆圈框起(0=no,1=yes)
        public static int PgCircle = 0;

        //试卷总页数
        public static int totalpgs = 1;

        //线上文档是否需要破折号(0=no,1=yes)
        public static int LineSeal = 0;

        //矢量图选择题的字体(0=小四，1=四号，2=小五，3=五号)
        public static int SelFontSize = 0;

        //是否为最后提交的试卷(1=是，0=再算一遍)
        //液晶全卷精重选择保存于SaveCalMsg=4
        public static int SaveCalMsg = 0;

        //选择题分块挡位(stp = 小四,mtp = 中四,sfp = 小五,gsp = 20格,sfc = 10格,mfc = 5格,auto=自动识别分块挡位,)
        public static string SelectionMode = "auto";

        //选择分块模式(max = 最大边框规则，min = 最小边框规则，auto根据挡位判断)
        public static string CalcMode = "auto";

        /// <summary>
        /// Its default "stp" is one of the codes listed for SelectionMode above, and no check here
        /// limits which strings it may hold.
        /// </summary>
        public static string ScoresStyle = "stp";

        //选填分块模式(auto单块,重中轻,hun_13)
        public static string BlankMode = "auto";

        //试卷滤镜模式(no滤镜，large签到(大框)，small月考(小框))
        public static string PgBoundry = "large";

        //第一页是否额外识别(识别班级数、考场数、考号缺考码）
        public static bool IsExtraTag = false;

        //缺考识别
        public static bool is_absence = true;
        //选填总宽
        public static float PaperWidth = 15.4f;

        //选填位置(front=前置,back=后置,no=无)
        public static string sPosition = "front";

        //得分标签
        public static bool IsExistScoTag = true;

        //计算得分标签
        public static bool IsExistCalcScoTag = true;

        //计算题分块挡位
        public static int CalcLevel = 1;
        /* 人工智能公众变量 */
        public static bool ifSel = false;//选择
        /// <summary>
        /// Like ifSel, this starts false, so this AI step stays off until a page sets it to true.
        /// </summary>
        public static bool ifJud = false;//判断
        /// <summary>
        /// This is the flag for the large-question step, and it is separate from BlankAI and CalcAI
        /// below.
        /// </summary>
        public static bool ifAI = false;//大题
        /// <summary>
        /// This outline flag also starts false.
        /// </summary>
        public static bool ifOutline = false;//轮廓

        /// <summary>
        /// This flag and CalcAI are separate from ifAI, so the fill-in and calculation steps can be
        /// switched on without the large-question step.
        /// </summary>
        public static bool BlankAI = false; //选填人工智能
        /// <summary>
        /// This also defaults to false.
        /// </summary>
        public static bool CalcAI = false; //计算人工智能
                                           //选择分块成功后记录横纵分割线
        public static int SelDirection = 0; //1横向，2纵向
                                            //选填分块成功后扣纵向 数  
        public static int BlankDirection = 0; //1横向，2纵向
        /// <summary>
        /// SelDirection and BlankDirection start at 0, which is neither 1 nor 2, so 0 means no
        /// direction has been recorded yet. BlankLevel starts at 1, the automatic split.
        /// </summary>
        public static int BlankLevel = 1; //1自动分十一块，2按重中轻分块,3选13个格子中弹切

        //选填是否开启滞后扫描
        public static bool BlankScanTable = false;

        //AI模型记录字典（创建于0，图片分块=1，图片存储=2，删除临时文件夹=3，数据存储=4，生成机阅=5）
        public static Dictionary<string, int> AI_chars = new Dictionary<string, int>();
    }
}
