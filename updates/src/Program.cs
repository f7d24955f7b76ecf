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
                // The staged updater is copied over the old one, which stays in place if the copy
                // cannot read the staged file.
                File.Copy(appPath + "\\resources\\update_new.exe", appPath + "\\resources\\update.exe", true);
                File.Delete(appPath + "\\resources\\update_new.exe");
            }
            catch (Exception ex)
            {
                File.WriteAllText(@"c:\programdata\up_replace.txt", ex.Message);
            }
            
            
        }
    }
}
