using System;
using System.IO;

namespace updates
{
    class Program
    {
        static void Main(string[] args)
        {
            // Relative to the launch working directory, not this executable's folder.
            string appPath = Environment.CurrentDirectory;
            try
            {
                // File.Move refuses an existing target, so the old updater goes first; an absent
                // one throws nothing.
                File.Delete(appPath + "\\resources\\update.exe");
                File.Move(appPath + "\\resources\\update_new.exe", appPath + "\\resources\\update.exe");
                File.Delete(appPath + "\\resources\\update_new.exe");
            }
            catch (Exception ex)
            {
                File.WriteAllText(@"c:\programdata\up_replace.txt", ex.Message);
            }
            
            
        }
    }
}
