/*
 * Looks for winword.exe under the Office 14.0 install root in the registry and reports which
 * registry view found it.
 */
using System.IO;
using Microsoft.Win32;

namespace BuildPaper_PA1
{
    class RuntimeVersionChk
    {
        public static string OfficeVersionChk()
        {
            // This value is returned unchanged when neither view yields an existing winword.exe.
            string tmpVal = "1978";
            RegistryKey localMachine = null;
            RegistryKey software = null;
            localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            software = localMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\14.0\Common\InstallRoot", false);
            if (software != null)
            {
                if (software.GetValue("Path") != null)
                {
                    // The Path value is joined directly to the file name, so the lookup only
                    // succeeds when the folder ends in a separator.
                    string officePath = software.GetValue("path").ToString() + "winword.exe";
                    bool office2010Exists = File.Exists(officePath);
                    if (office2010Exists)
                    { tmpVal = "2010_x86"; }
                }
            }
            // The 64-bit view is checked second, so when both views find the file the result is
            // "2010_x64".
            localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            software = localMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\14.0\Common\InstallRoot", false);
            if (software != null)
            {
                if (software.GetValue("Path") != null)
                {
                    string officePath = software.GetValue("path").ToString() + "winword.exe";
                    bool office2010Exists = File.Exists(officePath);
                    if (office2010Exists)
                    { tmpVal = "2010_x64"; }
                }
            }
            return tmpVal;
        }
    }
}
