/*
 * The host frame: a child window of the host's menu window, titled by the account, that holds the
 * work form.
 */
using System.Windows.Forms;

namespace Obsalin
{
    public class FrmTemplate : Form
    {
        public FrmTemplate(Account account, dynamic frmMenu, Form frmPlugin)
        {
            Text = account.Code + " " + account.Id;
            MdiParent = frmMenu;
            frmPlugin.TopLevel = false;
            frmPlugin.FormBorderStyle = FormBorderStyle.None;
            frmPlugin.Dock = DockStyle.Fill;
            Controls.Add(frmPlugin);
            frmPlugin.Show();
        }
    }
}
