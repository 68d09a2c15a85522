/*
 * Installs and uninstalls an Internet Explorer add-on through the .NET installer framework, which
 * calls Install and Uninstall. Install registers a browser helper object and a toolbar button
 * under HKEY_LOCAL_MACHINE, then records an install date and seeds three filter data files in the
 * system directory from copies shipped next to the assembly. On a reinstall, a non-blank date file
 * makes Install return before any of that data is rewritten. Uninstall asks for a stored password
 * when one is set, and only then removes the two registry entries. Both registry methods append
 * progress and errors to a shared log file in the system directory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Configuration.Install;
using Microsoft.Win32;
using System.IO;
using System.Windows.Forms;

namespace FilterADSite
{
    /// <summary>
    /// 安装和卸载
    /// </summary>
    [RunInstaller(true)]
    public class AutoReg : Installer
    {
        /// <summary>
        /// BHO_KEY_NAME:Registry key name of BHO 
        /// </summary>
        public static readonly string BHO_KEY_NAME = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects";

        /// <summary>
        /// Parent key under which the toolbar button entry is created, beside the helper object
        /// entry under BHO_KEY_NAME.
        /// </summary>
        private static readonly string BTN_KEY_NAME = @"SOFTWARE\Microsoft\Internet Explorer\Extensions";

        /// <summary>
        /// Its first line holds the first install date; a non-blank first line marks an earlier
        /// install.
        /// </summary>
        private string tryLimitDatefile = Environment.SystemDirectory + @"\sys_limit_date.txt";

        /// <summary>
        /// Filter host list, seeded from the shipped filterADListhosts file only when its first
        /// line is blank.
        /// </summary>
        private string hostfile = Environment.SystemDirectory + @"\filterADListhosts";

        private string licensefile = Environment.SystemDirectory + @"\filterAD_license.txt";

        private string exceptionfile = Environment.SystemDirectory + @"\filterAD_Exception.txt";

        /// <summary>
        /// Static because Uninstall reads it; an empty file means no uninstall password is set.
        /// </summary>
        private static readonly string pwdFile = Environment.SystemDirectory + @"\filterAD_setpwd.txt";

        /// <summary>
        /// 安装
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Install(IDictionary stateSaver)
        {
            // Registration runs before any file work, and RegisterBHO logs its errors instead of
            // throwing, so a failed registration does not stop the install.
            base.Install(stateSaver);
            RegisterBHO();
            //分离模块升级到0.03 为解决已经安装的用户也能正常使用 增加得判断代码
            //通过增加一个判断 防止二次安装修改 本文件 导致等级会被重置
            //已有的参数文件优先级最高
            StreamWriter writer = new StreamWriter(tryLimitDatefile, true, System.Text.Encoding.Default);
            // Opening in append mode and closing at once creates the file empty when missing and
            // leaves existing contents alone, so the reader below never hits a missing file.
            writer.Close();
            using (StreamReader reader = new StreamReader(tryLimitDatefile, System.Text.Encoding.Default))
            {
                string line2 = reader.ReadLine();
                reader.Close();
                // A non-blank first line means an earlier install wrote the date, so the method
                // returns and skips rewriting the date and seeding the data files, which keeps
                // existing settings.
                if (line2 != null && !"".Equals(line2.Trim()))
                {
                    return;
                }
            }
            writer = new StreamWriter(tryLimitDatefile, true, System.Text.Encoding.Default);          
                // Month and day are not zero-padded: March 5 gives month part 3 and day part 5 in
                // the year-month-day line.
                writer.WriteLine(DateTime.Now.Year + "-"+DateTime.Now.Month+"-"+DateTime.Now.Day);               
            writer.Close();
            //过滤器默认配置文件
                writer = new StreamWriter(hostfile, true, System.Text.Encoding.Default);
                // Same create-if-missing step for each data file, so each of the three readers
                // below always finds its file.
                writer.Close();
                writer = new StreamWriter(licensefile, true, System.Text.Encoding.Default);
                writer.Close();
                writer = new StreamWriter(exceptionfile, true, System.Text.Encoding.Default);
                writer.Close();
                string fileName = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
                if (fileName.ToLower().IndexOf("file:///") >= 0)
                {
                    fileName = fileName.Substring(8, fileName.Length - 8);
                }
                string filepath = System.IO.Path.GetDirectoryName(fileName);
                string line = "";
                using (StreamReader hostReader = new StreamReader(hostfile, System.Text.Encoding.Default))
                {
                    line = hostReader.ReadLine();
                    hostReader.Close();
                }
                // Only a blank first line triggers seeding, so a file that already has content is
                // never appended to a second time.
                if (line == null || "".Equals(line.Trim()))
                {
                    using (writer = new StreamWriter(hostfile, true, System.Text.Encoding.Default))
                    using (StreamReader defaultReader = new StreamReader(filepath + "\\filterADListhosts", System.Text.Encoding.Default))
                    {
                        // The whole shipped copy is appended to the still-empty target file. The
                        // shipped copy is then deleted, and a failed delete is ignored.
                        line = defaultReader.ReadToEnd();
                        defaultReader.Close();
                        writer.Write(line);
                        writer.Close();
                        //尝试删除 因为系统保护总是不能删除
                        try { System.IO.File.Delete(filepath + "\\filterADListhosts"); }
                        catch (Exception e) { }
                    }
                }

                // The variable line is reused here; it is overwritten before the test, so the host
                // file result does not carry over.
                using (StreamReader licenseReader = new StreamReader(licensefile, System.Text.Encoding.Default))
                {
                    line = licenseReader.ReadLine();
                    licenseReader.Close();
                }
                // Same seeding rule as the host list, using the shipped license file.
                if (line == null || "".Equals(line.Trim()))
                {
                    using (writer = new StreamWriter(licensefile, true, System.Text.Encoding.Default))
                    using (StreamReader defaultReader = new StreamReader(filepath + "\\filterAD_license.txt", System.Text.Encoding.Default))
                    {
                        line = defaultReader.ReadToEnd();
                        defaultReader.Close();
                        writer.Write(line);
                        writer.Close();
                        //尝试删除 因为系统保护总是不能删除
                        try { System.IO.File.Delete(filepath + "\\filterAD_license.txt"); }
                        catch (Exception e) { }
                    }
                }
                using (StreamReader exceptionStreamReader = new StreamReader(exceptionfile, System.Text.Encoding.Default))
                {
                    line = exceptionStreamReader.ReadLine();
                    exceptionStreamReader.Close();
                }
                // Same seeding rule again, using the shipped exception list file.
                if (line == null || "".Equals(line.Trim()))
                {
                    using (writer = new StreamWriter(exceptionfile, true, System.Text.Encoding.Default))
                    using (StreamReader defaultReader = new StreamReader(filepath + "\\filterAD_Exception.txt", System.Text.Encoding.Default))
                    {
                        line = defaultReader.ReadToEnd();
                        defaultReader.Close();
                        writer.Write(line);
                        writer.Close();
                        //尝试删除 因为系统保护总是不能删除
                        try { System.IO.File.Delete(filepath + "\\filterAD_Exception.txt"); }
                        catch (Exception e) { }
                    }
                }          
            
            //分离模块升级------------------------------------------------------------------------------end
            
        }
        /// <summary>
        /// 卸载
        /// </summary>
        /// <param name="savedState"></param>
        public override void Uninstall(IDictionary savedState)
        {
            // Append-mode open creates an empty password file if none exists, so the read below
            // only fails when the file can't be opened or read.
            using (StreamWriter pwdWriter = new StreamWriter(pwdFile, true, System.Text.Encoding.Default))
            {
                pwdWriter.Close();
            }
            string pwdText = "";//保存的原始密码
            // A read failure becomes an ApplicationException, which makes the installer abort the
            // uninstall and leave the registry entries in place.
            try
            {
                using (StreamReader pwdReader = new StreamReader(pwdFile, System.Text.Encoding.Default))
                {
                    pwdText = pwdReader.ReadToEnd();
                    pwdReader.Close();
                }
            }
            catch (Exception e)
            {
                throw new ApplicationException("卸载失败：你设置了密码，但密码文件不存在或者被损坏，将自动退出卸载程序！");
            }
            // Any non-empty content counts as a password, including a lone line break.
            if (pwdText != null && !pwdText.Equals(""))
            {
                FrmSetPwd inputpwd = new FrmSetPwd();
                inputpwd.PassWord = pwdText;
                // Any dialog result other than OK aborts the uninstall, so cancelling or closing
                // the form keeps the add-on installed.
                if (inputpwd.ShowDialog() != DialogResult.OK)
                {
                    throw new ApplicationException("卸载失败：退出卸载程序！");
                }
            }

            // The base uninstall and the registry removal run only after the password check has
            // passed.
            base.Uninstall(savedState);
            UnregisterBHO();
        }

        /// <summary>
        /// UnregisterBHO
        /// </summary>
        public static void UnregisterBHO()
        {
            // The log is opened in append mode, so each install and uninstall adds to the same
            // file.
            StreamWriter processWriter = new StreamWriter(Environment.SystemDirectory + @"\filterAD_setuplog.txt", true, System.Text.Encoding.Default);
            RegistryKey bho_keys = null;
            try
            {
                processWriter.WriteLine("开始卸载网站过滤器");
                bho_keys = Registry.LocalMachine.OpenSubKey(BHO_KEY_NAME, true);
                // The "B" format puts the GUID in braces, matching the key name RegisterBHO
                // creates.
                string clsid_key_name = new Guid("321342BE-1521-4bea-8608-F9B3F1B6E04B").ToString("B");
                //卸载BHO对象
                if (bho_keys != null)
                {
                    // Passing false makes a missing key a no-op instead of an exception, so
                    // uninstalling twice is harmless.
                    bho_keys.DeleteSubKey(clsid_key_name, false);
                    bho_keys.Close();
                }
                processWriter.WriteLine(" 网站过滤器 卸载成功 开始卸载IE工具栏按钮对象");
                clsid_key_name = new Guid("8079751E-676A-4c19-A83C-41137FA913F7").ToString("B");
                bho_keys = Registry.LocalMachine.OpenSubKey(BTN_KEY_NAME, true);
                if (bho_keys != null)
                {
                    bho_keys.DeleteSubKey(clsid_key_name, false);
                    bho_keys.Close();
                }
                processWriter.WriteLine("  IE工具栏按钮卸载成功");
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so a registry failure does not stop the
                // uninstall.
                processWriter.WriteLine("  卸载对象出错：" + e.StackTrace);
            }
            finally
            {
                // Closes the last key opened if an exception skipped the Close inside the try.
                if (bho_keys != null)
                {
                    bho_keys.Close();
                }
                processWriter.Flush();
                processWriter.Close();
            }
        }

        /// <summary>
        ///RegisterBHO
        /// </summary>
        public static void RegisterBHO()
        {
            StreamWriter processWriter = new StreamWriter(Environment.SystemDirectory + @"\filterAD_setuplog.txt", true, System.Text.Encoding.Default);
            processWriter.WriteLine("开始注册网站过滤器对象");
            RegistryKey bho_keys = null;
            RegistryKey key = null;
            try
            {
                // Opens the parent key for writing, or creates it when it is absent.
                bho_keys = Registry.LocalMachine.OpenSubKey(BHO_KEY_NAME, true);
                if (bho_keys == null)
                {
                    bho_keys = Registry.LocalMachine.CreateSubKey(BHO_KEY_NAME);
                }
                string clsid_key_name = new Guid("321342BE-1521-4bea-8608-F9B3F1B6E04B").ToString("B");
                //注册BHO对象
                key = bho_keys.OpenSubKey(clsid_key_name, true);
                if (key == null)
                {
                    key = bho_keys.CreateSubKey(clsid_key_name);
                }
                // Both values are stored as the integer 1 on the helper object's own key.
                key.SetValue("Alright", 1);
                key.SetValue("NoExplorer", 1);
                key.Close();

                bho_keys.Close();
                processWriter.WriteLine(" 网站过滤器对象 注册成功 开始注册IE工具栏按钮对象");
                // The same open-or-create steps are repeated for the toolbar button entry under
                // BTN_KEY_NAME.
                bho_keys = Registry.LocalMachine.OpenSubKey(BTN_KEY_NAME, true);

                if (bho_keys == null)
                {
                    bho_keys = Registry.LocalMachine.CreateSubKey(BTN_KEY_NAME);
                }
                clsid_key_name = new Guid("8079751E-676A-4c19-A83C-41137FA913F7").ToString("B");
                key = bho_keys.OpenSubKey(clsid_key_name, true);
                if (key == null)
                {
                    key = bho_keys.CreateSubKey(clsid_key_name);
                }
                string realpath = Environment.SystemDirectory;
                // Drops the last path segment, so "C:\Windows\system32" becomes "C:\Windows"; the
                // executable and icon paths below point there.
                realpath = realpath.Substring(0, realpath.LastIndexOf(@"\"));
                key.SetValue("ButtonText", "阻止垃圾网站", RegistryValueKind.String);
                key.SetValue("MenuText", "阻止垃圾网站", RegistryValueKind.String);

                // The CLSID is written verbatim as a string value on the button entry.
                key.SetValue("CLSID", @"{1FBA04EE-3024-11D2-8F1F-0000F87ABD16}", RegistryValueKind.String);
                key.SetValue("Default Visible", "yes", RegistryValueKind.String);
                // Exec, HotIcon and Icon all use paths built from realpath, the folder computed
                // above.
                key.SetValue("Exec", realpath + "\\FilterADSite.exe", RegistryValueKind.String);
                key.SetValue("HotIcon", realpath + "\\FilterADSiteShow.ico", RegistryValueKind.String);
                key.SetValue("Icon", realpath + "\\FilterADSiteShow.ico", RegistryValueKind.String);
                key.Close();

                bho_keys.Close();
                processWriter.WriteLine("  IE工具栏按钮注册成功");
            }
            catch (Exception e)
            {
                // Only the stack trace is logged, and the exception is swallowed, so Install
                // carries on to its file steps.
                processWriter.WriteLine("  出错：" + e.StackTrace);
            }
            finally
            {
                // The finally block closes whichever keys are still open when an exception cut the
                // try block short.
                if (key != null)
                {
                    key.Close();
                }
                if (bho_keys != null)
                {
                    bho_keys.Close();
                }
                // Flushing before Close makes sure buffered log lines reach the file.
                processWriter.Flush();
                processWriter.Close();
            }
        }
    }
}
