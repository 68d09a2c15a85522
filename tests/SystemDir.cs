/*
 * Shared test helpers for the system-directory files and HKLM keys that install and uninstall
 * touch. Parallel test runs are turned off for the whole assembly because every test deletes and
 * checks the same machine-wide files and keys.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FilterADSite.Tests
{
    /// <summary>
    /// 测试共用：系统目录下的文件和注册表项
    /// </summary>
    internal static class SystemDir
    {
        public static readonly string BhoKey = AutoReg.BHO_KEY_NAME + @"\{321342BE-1521-4bea-8608-F9B3F1B6E04B}";

        public static readonly string BtnKey = @"SOFTWARE\Microsoft\Internet Explorer\Extensions\{8079751E-676A-4c19-A83C-41137FA913F7}";

        /// <summary>
        /// 回到"/"，删除系统目录下的文件和两个注册表项
        /// </summary>
        public static void Reset()
        {
            // Every test starts with the root as its working directory.
            Environment.CurrentDirectory = "/";
            foreach (string name in new string[] { "sys_limit_date.txt", "filterADListhosts", "filterAD_license.txt", "filterAD_Exception.txt", "filterAD_setuplog.txt", "filterAD_setpwd.txt" })
            {
                // File.Delete does nothing for an absent file, and the false flag below likewise
                // skips a missing key, so Reset also works on a clean machine.
                File.Delete(PathOf(name));
            }
            Registry.LocalMachine.DeleteSubKeyTree(BhoKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(BtnKey, false);
        }

        public static string PathOf(string name)
        {
            return Environment.SystemDirectory + @"\" + name;
        }

        public static string Read(string path)
        {
            using (StreamReader reader = new StreamReader(path, Encoding.Default))
            {
                return reader.ReadToEnd();
            }
        }

        public static bool HasKey(string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(name))
            {
                return key != null;
            }
        }
    }
}
