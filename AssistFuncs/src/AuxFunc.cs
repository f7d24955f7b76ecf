using System;
using System.IO;
using Microsoft.Win32;

namespace AssistFuncs
{
    public class AuxFunc
    {
        public static String OfficeVersionChk()
        {
            // Returned unchanged when neither registry view has an InstallRoot path containing
            // winword.exe.
            String OVer = "1978";
            RegistryKey rk = null;

            rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\Office\14.0\Common\InstallRoot", false);
            // Registry value names ignore case, so "Path" and "path" read the same value.
            if ((rk != null) && (rk.GetValue("Path") != null))
            {
                if (File.Exists(rk.GetValue("path").ToString() + "winword.exe"))
                {
                    OVer = "2010_x86";
                }
            }

            // This runs even after a 32-bit match, so a 64-bit hit overwrites "2010_x86" and the
            // 64-bit result wins when both views qualify.
            rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Microsoft\Office\14.0\Common\InstallRoot", false);
            if ((rk != null) && (rk.GetValue("Path") != null))
            {
                if (File.Exists(rk.GetValue("path").ToString() + "winword.exe"))
                {
                    OVer = "2010_x64";
                }
            }

            return OVer;
        }
    }
}
