/*
 * Stand-in for the host program: a menu window that hands itself to the plug-in as frmMenu, shows
 * the plug-in's frame inside it and sends Start, Stop and ResetCount from a tool strip.
 */
using Obsalin;
using System;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        var frmMenu = new Form { IsMdiContainer = true, Width = 900, Height = 600 };
        IPlugin2 plugin = new AppPlugin(new Account { Code = "DEMO", Id = "1" }, frmMenu);
        frmMenu.Text = plugin.Name();
        var tools = new ToolStrip();
        tools.Items.Add("Start", null, (s, e) => plugin.Start());
        tools.Items.Add("Stop", null, (s, e) => plugin.Stop());
        tools.Items.Add("Reset count", null, (s, e) => plugin.ResetCount());
        frmMenu.Controls.Add(tools);
        plugin.PluginForm().WindowState = FormWindowState.Maximized;
        plugin.PluginForm().Show();
        Application.Run(frmMenu);
    }
}
