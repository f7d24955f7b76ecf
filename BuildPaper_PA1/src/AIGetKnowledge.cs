/*
 * Looks up knowledge points for sub-questions from their images on a background thread.
 * GetKnowledge starts a thread that runs UploadJpg. UploadJpg skips entries in
 * StaticPara.subTitLst whose tit1tit2seri starts with "0." or whose knowledge is already set, and
 * batches the rest into groups of up to ten. Each item then goes through SingleUpload one at a
 * time, which posts the item's PNG to the picture server and merges the returned ids and names
 * into sub.topicID and sub.knowledge. StaticPara.AIgetKnTimeout stops the remaining items, and
 * StaticPara.AIgetKnDone is set once all groups have been attempted.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;

namespace BuildPaper_PA1
{
	public class AIGetKnowledge : HttpBasicAccess
    {

		//多线程处理
		ThreadStart childref;//线程类

		/// <summary>
		/// Set by GetKnowledge; UploadJpg calls Abort on it through this field both after the last
		/// group and on failure.
		/// </summary>
		public Thread childThread;   //线程
		//主过程调用该过程，进行知识点线程创建
		public void GetKnowledge()
		{
			//childThread = new Thread(childref)，开辟线程
			childref = new ThreadStart(LinkKnowledgeThread);
			childThread = new Thread(childref);
			ThisAddIn.log.WirteLog(MessageType.Pass, "开始多线程", MethodBase.GetCurrentMethod().Name);
			//childThread.Start()，本线程开启，调用LinkKnowledgeThread()
			childThread.Start();
			ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n hello world - 0 -" + DateTime.Now.Millisecond, MethodBase.GetCurrentMethod().Name);
		}

		public void LinkKnowledgeThread()
		{   //调用UploadJpg()
			UploadJpg();
		}



		/// <summary>
		/// 批量上传Jpg并获取知识点
		/// </summary>
		/// <returns></returns>
		public void UploadJpg()
		{

			//0. 分为不多于10个一组
			try
			{
				// Each inner list holds at most ten items, and a new list starts as soon as the
				// current one reaches ten.
				List<List<SubTitInfo>> tFullGroup = new List<List<SubTitInfo>>();//知识点数据分组
				List<SubTitInfo> tSingleGroup = new List<SubTitInfo>();
				foreach (SubTitInfo singleSub in StaticPara.subTitLst)
				{
					//套题必然不会被拉取
					if (singleSub.tit1tit2seri.StartsWith("0.") || (singleSub.knowledge ?? "") != "")
					{ continue; }
					// Only items whose serial does not start with "0." and whose knowledge is null
					// or empty get here.
					tSingleGroup.Add(singleSub);
					if (tSingleGroup.Count >= 10)
					{
						tFullGroup.Add(tSingleGroup);
						tSingleGroup = new List<SubTitInfo>();
					}
				}
				// List Contains compares references, and the current list is never in tFullGroup,
				// so it is always added. Example: 23 items give groups of 10, 10 and 3, while 20
				// items give 10, 10 and an empty group that does nothing.
				if (!tFullGroup.Contains(tSingleGroup))
				{ tFullGroup.Add(tSingleGroup); }

				ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n 小组数量：" + tFullGroup.Count, MethodBase.GetCurrentMethod().Name);
				// An error from one group is swallowed so the later groups still run.
				for (int eachGrooup = 0; eachGrooup < tFullGroup.Count; eachGrooup++)
				{
					try
					{
						UploadEachGroup(tFullGroup[eachGrooup]);
					}
					catch { }
				}
				StaticPara.AIgetKnDone = true;
				childThread.Abort();
				ThisAddIn.log.WirteLog(MessageType.Pass, "线程销毁", MethodBase.GetCurrentMethod().Name);

			}
			catch (Exception e)
			{
				childThread.Abort();
				ThisAddIn.log.WirteLog(MessageType.Error, "线程创建失败：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
			}
		}



		/// <summary>
		/// 上传每一组知识点
		/// </summary>
		/// <param name="tSingleGroup"></param>
		public void UploadEachGroup(List<SubTitInfo> tSingleGroup)
        {
			foreach (SubTitInfo singleSub in tSingleGroup)
            {
				// This is checked before each item, so a timeout set elsewhere ends this group,
				// and every later group also returns at once.
				if (StaticPara.AIgetKnTimeout)
				{ return; }
				try
				{
					SingleUpload(singleSub);
				}
				catch (Exception e)
				{
					// A failing item is logged and skipped. This includes a serial with fewer than
					// two dot-separated parts, which throws while the image path is built.
					ThisAddIn.log.WirteLog(MessageType.Pass, "UploadEachGroup上传出错：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
					continue;
				}
			}
        }

		//单次上传
		public void SingleUpload(SubTitInfo sub)
		{


			KnowledgeClass sK = new KnowledgeClass();
			List<string> tmpTopicIDlst = new List<string>();
			string tkn = "";
			//如果已经有knowledge,首先把知识点进行保存
			if (sub.topicID != null && sub.topicID.Count != 0)
			{
				// This assigns the same list object, so ids added in the loop below are appended
				// to sub.topicID itself.
				tmpTopicIDlst = sub.topicID;
				tkn = sub.knowledge;
			}

			//1. 初始化Request


			//非影响全局
			if (StaticPara.saveFolder.Contains("Alpha版") || StaticPara.saveFolder.Contains("OneDriveTemp"))
			{
				// Save folders whose path has these markers use the test server. The choice is
				// written to the instance url field.
				url = Properties.Settings.Default.PictureServerTest;
			}
			else
			{
				url = Properties.Settings.Default.PictureServer;
			}

			// A subobject of 0 falls back to StaticPara.sCourse. Example: subobject 0, sCourse 3
			// and schoolType 2 give subject_id=3&grade_id=2.
			int subj = sub.subobject == 0 ? StaticPara.sCourse : sub.subobject;
			int gra = StaticPara.schoolType;

			string CallTo = url+ "kpoints/picture?subject_id="+subj+"&grade_id="+gra;
			HttpWebRequest request = ReqObj(CallTo, 10000, "POST");



			//2. Send data
			string picPath = StaticPara.saveFolder + @"Sub_Pic\" + sub.tit1tit2seri.Split('.')[0] + "." + sub.tit1tit2seri.Split('.')[1] + ".png";

			// The image name uses the first two parts of the serial. Example: "2.5.3" looks for
			// "2.5.png" and, if that file is missing, "2.5.1.png".
			if (!System.IO.File.Exists(picPath))
			{
			    picPath = StaticPara.saveFolder + @"Sub_Pic\" + sub.tit1tit2seri.Split('.')[0] + "." + sub.tit1tit2seri.Split('.')[1] + ".1.png";
			}
			string jsonRet = Write2PutStream(request, picPath, "", 1);


			// When the response carries this failure marker, topicID and knowledge are left as
			// they were.
			if (jsonRet.IndexOf("Failed to get response @ peltavan") > -1)
			{
				ThisAddIn.log.WirteLog(MessageType.Pass, "Failed ：" + jsonRet, MethodBase.GetCurrentMethod().Name);
				request.Abort();
				ThisAddIn.log.WirteLog(MessageType.Pass, "上传完成：" + sub.tit1tit2seri, MethodBase.GetCurrentMethod().Name);
				return;
			}
			try
			{

				// An exactly empty list, or a body that fails to parse, sets knowledge to the
				// unrecognized text unless earlier knowledge exists. topicID is kept in both
				// cases.
				if(jsonRet== "{\"knowledges\":[]}")
                {
					ThisAddIn.log.WirteLog(MessageType.Pass, "未返回有效知识点：" + jsonRet, MethodBase.GetCurrentMethod().Name);
					request.Abort();
					sub.knowledge = (tkn == "" ? "未识别" : tkn);
					return;
				}
				sK = Newtonsoft.Json.JsonConvert.DeserializeObject<KnowledgeClass>(jsonRet);
			}
			catch
			{
				ThisAddIn.log.WirteLog(MessageType.Pass, "返回的知识点解析出错，JSON = " + jsonRet, MethodBase.GetCurrentMethod().Name);
				request.Abort();
				sub.knowledge = (tkn == "" ? "未识别" : tkn);
				return;
			}
			// Entries with a null or empty id or name are skipped. A new id is appended together
			// with its name, and a known id adds only its missing "name;". Example: [a] and "X;"
			// plus a/X and b/Y give [a,b] and "X;Y;".
			for (int i = 0; i < sK.knowledges.Count; i++)
			{
				//先检查是否有空
				if (sK.knowledges[i].id == null || sK.knowledges[i].name == null || sK.knowledges[i].id == "" || sK.knowledges[i].name == "")
				{ continue; }
				
				//如果tmpTopicIDlst即topicID不包含当前的知识点id
				if (tmpTopicIDlst.IndexOf(sK.knowledges[i].id) == -1)
				{
					tmpTopicIDlst.Add(sK.knowledges[i].id);
					tkn = tkn + sK.knowledges[i].name + ";";
				}
				else
				{
					//如果topicID有，但是存储的sub.knowledge没有、
					if (!tkn.Contains(sK.knowledges[i].name + ";"))
					{ tkn = tkn + sK.knowledges[i].name + ";"; }
				}
			}
			sub.topicID = tmpTopicIDlst;
			sub.knowledge = (tkn == "" ? "未识别" : tkn);
			// The subject is taken from the first returned entry, even if that entry was skipped
			// as empty.
			if (sub.knowledge != "未识别")
			{ sub.subobject = sK.knowledges[0].subject; }
			ThisAddIn.log.WirteLog(MessageType.Pass, "sub.tit1tit2seri\t" + sub.tit1tit2seri + "  sub.topicID\t" + sub.topicID[0] + "\tsub.knowledge \t" + sub.knowledge + "@", MethodBase.GetCurrentMethod().Name);
			request.Abort();
			ThisAddIn.log.WirteLog(MessageType.Pass, "上传完成：" + sub.tit1tit2seri, MethodBase.GetCurrentMethod().Name);
		}
		//--------------------------------获取AI图片知识点添加结束---------------------

		public class KnowledgeClass
		{
			/// <summary>
			/// This maps a body of the form {"knowledges":[...]}, where each element has a subject,
			/// an id and a name.
			/// </summary>
			public List<SingleKnowledge> knowledges { get; set; }
		}

		public class SingleKnowledge
		{
			public int subject { get; set; }
			public string id { get; set; }
			public string name { get; set; }
		}


		/// <summary>
		/// This is the initial server base; SingleUpload reassigns it before each request.
		/// </summary>
		private string url = Properties.Settings.Default.PictureServer;
	}
}
