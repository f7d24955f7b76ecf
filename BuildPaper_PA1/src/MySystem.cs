using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 本机信息（写入日志与试卷记录），取运行环境能读到的部分，读不到的为空串
    /// </summary>
    public static class MySystem
    {
        /// <summary>
        /// /proc/meminfo 中的一项，单位 kB；没有则 -1
        /// </summary>
        private static long MemInfo(string key)
        {
            if (!File.Exists("/proc/meminfo")) return -1;
            string line = File.ReadAllLines("/proc/meminfo").FirstOrDefault(l => l.StartsWith(key + ":"));
            return line == null ? -1 : long.Parse(line.Substring(key.Length + 1).Trim().Split(' ')[0]);
        }

        private static NetworkInterface FirstInterface()
        {
            return NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up
                && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        }

        /// <summary>内存利用率（%）</summary>
        public static string get_utilization_rate()
        {
            long total = MemInfo("MemTotal"), avail = MemInfo("MemAvailable");
            return total <= 0 || avail < 0 ? "" : ((total - avail) * 100 / total).ToString();
        }

        public static string get_system_path()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.System);
        }

        public static string get_window_path()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        }

        public static string get_CPUID()
        {
            string id = Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
            if (string.IsNullOrEmpty(id) && File.Exists("/proc/cpuinfo"))
            {
                string line = File.ReadAllLines("/proc/cpuinfo").FirstOrDefault(l => l.StartsWith("model name"));
                if (line != null) id = line.Substring(line.IndexOf(':') + 1).Trim();
            }
            return id ?? "";
        }

        public static string get_mac_address()
        {
            NetworkInterface ni = FirstInterface();
            return ni == null ? "" : string.Join(":", ni.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// 邻节点 ip 的 MAC 地址，取本机 ARP 缓存（不发请求）
        /// </summary>
        public static string get_remote_mac(string ip)
        {
            if (!File.Exists("/proc/net/arp")) return "";
            foreach (string line in File.ReadAllLines("/proc/net/arp").Skip(1))
            {
                string[] f = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length > 3 && f[0] == ip) return f[3].ToUpper();
            }
            return "";
        }

        public static string get_ip()
        {
            NetworkInterface ni = FirstInterface();
            if (ni == null) return "";
            var addr = ni.GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
            return addr == null ? "" : addr.Address.ToString();
        }

        public static string get_disk_id()
        {
            if (Directory.Exists("/dev/disk/by-id"))
            {
                string first = Directory.GetFileSystemEntries("/dev/disk/by-id").OrderBy(s => s).FirstOrDefault();
                if (first != null) return Path.GetFileName(first);
            }
            return "";
        }

        public static string get_user()
        {
            return Environment.UserName;
        }

        public static string get_SystemType()
        {
            return Environment.Is64BitOperatingSystem ? "x64-based PC" : "X86-based PC";
        }

        /// <summary>物理总内存（字节）</summary>
        public static string get_TotalPhysicalMemory()
        {
            long total = MemInfo("MemTotal");
            return total < 0 ? "" : (total * 1024).ToString();
        }

        public static string get_ComputerName()
        {
            return Environment.MachineName;
        }

        public static string get_OSVersion()
        {
            return Environment.OSVersion.ToString();
        }
    }
}
