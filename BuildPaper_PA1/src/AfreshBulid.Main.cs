using System.Collections.Generic;

namespace BuildPaper_PA1
{
    public partial class AfreshBulid
    {
        /// <summary>
        /// 修改试卷信息之后：is_Save 为真时按 StaticMedian 中修改后的设置重新生成试卷（AfreshBulidMedian），
        /// 然后把 StaticMedian 中的试卷名称交给 changeName（写入各份试卷卷头）。
        /// is_Auto：自动出卷（试卷头自动测试），只重新生成，不改名称。
        /// </summary>
        public void AfreshBulidMain(bool is_Save, bool is_Auto = false)
        {
            // AfreshBulidMedian 结束时 StaticMedian 换回原设置，故先取新名称
            string newName = StaticMedian.docName;
            if (is_Save)
            {
                // InterimSave 不复制大题行（"0."），重建的小题表需要它们（试卷管理对话框同样补入）
                foreach (KeyValuePair<string, SubTitInfo> sti in StaticPara.SubTitInfoDict)
                {
                    if (sti.Key.StartsWith("0.") && !StaticMedian.SubTitInfoDict.ContainsKey(sti.Key))
                    {
                        SubTitInfo s_sti = new SubTitInfo();
                        InitSubTitInfo(s_sti, sti.Value);
                        StaticMedian.SubTitInfoDict.Add(sti.Key, s_sti);
                    }
                }
                AfreshBulidMedian();
            }
            if (!is_Auto && changeName != null)
            {
                changeName(newName);
            }
        }
    }
}
