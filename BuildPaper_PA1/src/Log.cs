/*
 * Writes timestamped log lines to two files in StaticPara.tempFolderLog: a daily file named by
 * date and a per-document file named from StaticPara.docNum. The constructor creates the folder,
 * or, if it exists, deletes files there older than seven days. WirteLog adds each line to
 * cacheLog, then appends the whole cache to both files and clears it. Any exception goes only to
 * the debugger output, and lines still in the cache are written again on the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;

namespace BuildPaper_PA1
{
    public class Log
    {
        private string LogFfolderPath = "";
        /// <summary>
        /// Full path of the current daily file; WirteLog checks whether it contains today's
        /// yyyyMMdd stamp to detect a change of day.
        /// </summary>
        private string nowLogFile = "";
        /// <summary>
        /// Rebuilt on every write from the current docNum, so changing docNum sends later lines to
        /// a different file.
        /// </summary>
        public string moldLogFile = "";
        /// <summary>
        /// Lines waiting to be written; emptied only after both files have been written.
        /// </summary>
        private List<string> cacheLog = new List<string>();

        /// <summary>
        /// log存檔建構子
        /// </summary>
        public Log()
        {
            LogFfolderPath = StaticPara.tempFolderLog;
            // Path has the form folder\yyyyMMdd.txt, built from the local date at construction.
            nowLogFile = StaticPara.tempFolderLog + @"\" + DateTime.Now.ToString("yyyyMMdd")+".txt";

            if (!Directory.Exists(StaticPara.tempFolderLog))
            {
                Directory.CreateDirectory(StaticPara.tempFolderLog);
            }
            else
            {
                //重新檢查需要刪除的log檔，會刪除指定時間檔案
                List<string> lst = new List<string>(Directory.GetFiles(StaticPara.tempFolderLog));
                foreach (string file in lst)
                {
                    try
                    {
                        // The file name without folder and ".txt" must parse as yyyyMMdd; any
                        // other file in the folder, including per-document logs, fails here and is
                        // deleted by the catch once its last write is older than the cutoff.
                        DateTime dt = DateTime.ParseExact(file.Split('\\').Last().Replace(".txt", ""), "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
                        // The cutoff is now minus seven days, including the current time of day,
                        // so a file named seven days back (midnight of that day) falls before the
                        // cutoff and is deleted.
                        if (dt < DateTime.Now.AddDays(-7))
                        {
                            File.Delete(file);
                        }
                    }
                    catch
                    {
                        // Files whose names are not a date, such as per-document logs, are aged by
                        // last write time instead.
                        if (File.GetLastWriteTime(file) < DateTime.Now.AddDays(-7))
                            File.Delete(file);
                    }
                }
            }
            System.Diagnostics.Debugger.Log(0, null, nowLogFile);
        }

        /// <summary>
        /// 印出log
        /// </summary>
        public void WirteLog(MessageType type, string strLog,string className)
        {
            try
            {
                System.Diagnostics.Debugger.Log(0, null, strLog);

                // Line format is className[yyyyMMdd HH:mm:ss:ms]Type:text, where ms is not
                // zero-padded (5, not 005), and any type other than Error or Info is labelled
                // Pass.
                cacheLog.Add(className + "[" + DateTime.Now.ToString("yyyyMMdd HH:mm:ss:") + DateTime.Now.Millisecond + "]" + (type == MessageType.Error ? "Error" : (type == MessageType.Info ? "Info" :"Pass")) + ":" + strLog);

                //進入不同日期判斷
                if (!nowLogFile.Contains(DateTime.Now.ToString("yyyyMMdd")))
                {
                    // On a new day the path moves to the new date and an empty file is created, so
                    // the Append branch below is taken.
                    nowLogFile = StaticPara.tempFolderLog + @"\" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                    if (!File.Exists(nowLogFile))
                        File.Create(nowLogFile).Dispose();
                    System.Diagnostics.Debugger.Log(0, null, nowLogFile);
                }

                if (File.Exists(nowLogFile))
                {
                    // FileShare.ReadWrite lets other handles read or write the file while it is
                    // open here.
                    FileStream fs = new FileStream(nowLogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    // Encoding.UTF8 writes a byte-order mark only when the stream starts empty;
                    // the per-document writers below use StreamWriter's default UTF-8, which has
                    // none.
                    StreamWriter streamWriter = new StreamWriter(fs, Encoding.UTF8);

                    foreach (string log in cacheLog)
                    {
                        streamWriter.WriteLine(log);
                    }

                    streamWriter.Close();
                    fs.Close();
                }
                else
                {
                    FileStream fs = new FileStream(nowLogFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                    StreamWriter streamWriter = new StreamWriter(fs, Encoding.UTF8);

                    foreach (string log in cacheLog)
                    {
                        streamWriter.WriteLine(log);
                    }

                    streamWriter.Close();
                    fs.Close();
                }
                moldLogFile = StaticPara.tempFolderLog + @"\" + StaticPara.docNum + ".txt";
                if (File.Exists(moldLogFile))
                {
                    FileStream sw_fs = new FileStream(moldLogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    StreamWriter sw_streamWriter = new StreamWriter(sw_fs);
                    foreach (string log in cacheLog)
                    {
                        sw_streamWriter.WriteLine(log);
                    }
                    sw_streamWriter.Close();
                    sw_fs.Close();
                }
                else
                {
                    FileStream newLog_fs = new FileStream(moldLogFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                    StreamWriter newLogsw_streamWriter = new StreamWriter(newLog_fs);
                    foreach (string log in cacheLog)
                    {
                        newLogsw_streamWriter.WriteLine(log);
                    }
                    newLogsw_streamWriter.Close();
                    newLog_fs.Close();
                }
                // Reached only when both files were written; an earlier exception leaves the cache
                // intact.
                cacheLog.Clear();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debugger.Log(0, null, ex.ToString());
            }
        }
    }
}
