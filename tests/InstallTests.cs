/*
 * Checks that AutoReg.Install copies the three default files shipped beside the assembly into the
 * system directory, writes today's date as the trial date, registers the BHO key and logs success.
 * A second install must leave the existing date and files untouched. Each test starts from
 * SystemDir.Reset, so no files or keys carry over between tests.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Xunit;

namespace FilterADSite.Tests
{
    /// <summary>
    /// 安装：installutil 调用 AutoReg.Install
    /// </summary>
    public class InstallTests
    {
        private static readonly string[] Files = { "filterADListhosts", "filterAD_license.txt", "filterAD_Exception.txt" };

        /// <summary>
        /// The tests expect Install to copy its defaults from the folder that holds the AutoReg
        /// assembly, so Ship writes the files there.
        /// </summary>
        private static readonly string ShippedDir = Path.GetDirectoryName(typeof(AutoReg).Assembly.Location);

        public InstallTests()
        {
            SystemDir.Reset();
        }

        /// <summary>
        /// 在程序集旁边写入三个默认文件
        /// </summary>
        private static void Ship(string text)
        {
            foreach (string name in Files)
            {
                File.WriteAllText(Path.Combine(ShippedDir, name), name + " " + text + "\n", Encoding.Default);
            }
        }

        [Fact]
        public void Install_DatesTrialCopiesFilesAndRegistersBho()
        {
            Ship("第一行");
            new AutoReg().Install(new Hashtable());

            // The date is not zero-padded (month 3 and day 5 give "-3-5"), and the file ends with
            // a line break.
            string today = DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day;
            Assert.Equal(today + Environment.NewLine, SystemDir.Read(SystemDir.PathOf("sys_limit_date.txt")));
            foreach (string name in Files)
            {
                Assert.Equal(name + " 第一行\n", SystemDir.Read(SystemDir.PathOf(name)));
            }
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SystemDir.BhoKey))
            {
                Assert.Equal(1, key.GetValue("Alright"));
                Assert.Equal(1, key.GetValue("NoExplorer"));
            }
            Assert.Contains("网站过滤器对象 注册成功", SystemDir.Read(SystemDir.PathOf("filterAD_setuplog.txt")));
        }

        [Fact]
        public void SecondInstall_KeepsTrialDateAndFiles()
        {
            Ship("第一次");
            new AutoReg().Install(new Hashtable());
            // Overwrite the date and ship new contents, so a second install that rewrote anything
            // would show up in the asserts.
            File.WriteAllText(SystemDir.PathOf("sys_limit_date.txt"), "2020-1-1\n", Encoding.Default);
            Ship("第二次");
            new AutoReg().Install(new Hashtable());

            Assert.Equal("2020-1-1\n", SystemDir.Read(SystemDir.PathOf("sys_limit_date.txt")));
            foreach (string name in Files)
            {
                Assert.Equal(name + " 第一次\n", SystemDir.Read(SystemDir.PathOf(name)));
            }
        }
    }
}
