/*
 * Modal dialog that compares the typed text with PassWord: only an exact match closes it with OK;
 * otherwise it shows a red error, clears the box and stays open.
 */
using System;
using System.Windows.Forms;

namespace FilterADSite
{
    /// <summary>
    /// 输入密码：卸载前核对已设置的密码
    /// </summary>
    public partial class FrmSetPwd : Form
    {
        /// <summary>
        /// 保存的原始密码
        /// </summary>
        public string PassWord { get; set; }

        public FrmSetPwd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 确定：输入的密码与原始密码相同才返回OK
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // string.Equals is ordinal and case-sensitive, and a null PassWord never matches.
            if (txtPwd.Text.Equals(PassWord))
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
                return;
            }
            lblMsg.Text = "密码错误，请重新输入！";
            txtPwd.Text = "";
            txtPwd.Focus();
        }
    }
}
