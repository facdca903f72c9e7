/*
 * Binds one account to a work form and a host frame that wraps it, and sends start, stop and
 * counter reset to the work form.
 */
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    public class AppPlugin : IPlugin2
    {
        public readonly Account Account;
        public readonly FrmSsLoozapCom FrmPlugin;
        public readonly FrmTemplate FrmTemplate;
        public AppPlugin(Account account, dynamic frmMenu)
        {
            Account = account;
            // Built first, because the host frame takes this form as an argument.
            FrmPlugin = new FrmSsLoozapCom(account, frmMenu);
            FrmTemplate = new FrmTemplate(account, frmMenu,FrmPlugin);
        }

        public string Name() => Account.Code + Module1.Decode("冪", 1912623491) + Account.Id;

        public async Task Start()
        {
            FrmPlugin.Start();
        }

        public FrmTemplate PluginForm() => FrmTemplate;

        public void Stop() => FrmPlugin.Close();

        public void ResetCount() => FrmPlugin.ResetCount();
    }
}
