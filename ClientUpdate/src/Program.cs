using System;
using System.Diagnostics;

namespace ClientUpdate
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Console.WriteLine("开始...\r\n");
             
            //创建属性类  
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.UseShellExecute = true;
            //设置隐藏窗口  
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            //设置执行工作目录  
            startInfo.WorkingDirectory = System.Environment.CurrentDirectory;

            if (args[0] == "update_new")
            {
               
                startInfo.FileName = System.Environment.CurrentDirectory + "\\resources\\updates.exe";
            }
            else
            {
                //设置执行文件  
                startInfo.FileName = System.Environment.CurrentDirectory + "\\resources\\update.exe";
                //设置参数  
                startInfo.Arguments = args[0] + " " + args[1];
            }

            //设置管理员运行   
            startInfo.Verb = "runas";
            try
            {
                System.Diagnostics.Process.Start(startInfo);
            }
            catch (Exception e)
            {
                System.IO.File.WriteAllText(@"c:\programdata\up_err.txt", e.Message);
            }
        }
    }
}
