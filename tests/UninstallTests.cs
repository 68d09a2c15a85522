/*
 * Drives AutoReg.Uninstall end to end, including the real password dialog. A WinForms timer polls
 * the open forms while Uninstall blocks in its modal loop, then hands the dialog to a callback
 * that types a password and clicks a button. Setup registers the BHO so there is something to
 * remove; the tests cover no stored password, the right one, and a wrong one followed by cancel.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace FilterADSite.Tests
{
    /// <summary>
    /// 卸载：宿主调用 AutoReg.Uninstall，测试通过计时器操作真实的密码窗口
    /// </summary>
    public class UninstallTests
    {
        public UninstallTests()
        {
            SystemDir.Reset();
            AutoReg.RegisterBHO();
        }

        /// <summary>
        /// 卸载；密码窗口打开时交给 onDialog 操作
        /// </summary>
        private static Exception Uninstall(Action<Form> onDialog)
        {
            // A Forms timer ticks on the UI thread, so it fires only while a message loop is
            // running, here the modal dialog's loop inside Uninstall.
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form is FrmSetPwd)
                        {
                            // Stop first so that a dialog which is still open is not handled again
                            // on the next tick.
                            timer.Stop();
                            onDialog(form);
                            return;
                        }
                    }
                };
                timer.Start();
                // Record.Exception returns the thrown exception or null, so the tests can assert
                // on a refused uninstall.
                return Record.Exception(() => new AutoReg().Uninstall(new Hashtable()));
            }
        }

        private static void Type(Form form, string password, string button)
        {
            form.Controls["txtPwd"].Text = password;
            ((Button)form.Controls[button]).PerformClick();
        }

        private static void SetPassword(string password)
        {
            File.WriteAllText(SystemDir.PathOf("filterAD_setpwd.txt"), password, Encoding.Default);
        }

        [Fact]
        public void NoPassword_RemovesBothKeysWithoutDialog()
        {
            bool opened = false;
            Exception error = Uninstall(form => { opened = true; Type(form, "", "btnCancel"); });

            Assert.Null(error);
            // Reset deleted the password file, so the callback never running shows that no dialog
            // appeared.
            Assert.False(opened);
            Assert.False(SystemDir.HasKey(SystemDir.BhoKey));
            Assert.False(SystemDir.HasKey(SystemDir.BtnKey));
            Assert.Contains("IE工具栏按钮卸载成功", SystemDir.Read(SystemDir.PathOf("filterAD_setuplog.txt")));
        }

        [Fact]
        public void RightPassword_RemovesBothKeys()
        {
            SetPassword("密码123");
            Exception error = Uninstall(form => Type(form, "密码123", "btnOK"));

            Assert.Null(error);
            Assert.False(SystemDir.HasKey(SystemDir.BhoKey));
            Assert.False(SystemDir.HasKey(SystemDir.BtnKey));
        }

        [Fact]
        public void WrongPasswordThenCancel_KeepsBhoKey()
        {
            SetPassword("密码123");
            DialogResult afterWrong = DialogResult.OK;
            string message = "";
            Exception error = Uninstall(form =>
            {
                Type(form, "错误", "btnOK");
                // A wrong password leaves DialogResult at None, so the dialog stays open for the
                // cancel click that follows.
                afterWrong = form.DialogResult;
                message = form.Controls["lblMsg"].Text;
                Type(form, "", "btnCancel");
            });

            Assert.Equal(DialogResult.None, afterWrong);
            Assert.NotEqual("", message);
            ApplicationException refused = Assert.IsType<ApplicationException>(error);
            Assert.Equal("卸载失败：退出卸载程序！", refused.Message);
            Assert.True(SystemDir.HasKey(SystemDir.BhoKey));
        }
    }
}
