/*
 * Tests drive the plug-in against a fake site built in a temporary directory and reached through a
 * file URI, so WebClient reads local files. Plugin lays out listing pages and user JSON from a
 * short pattern, writes settings.json beside the test binaries and builds the plug-in. Run then
 * starts it and polls the single session until its run finishes. Each test checks results,
 * counters, logs and the last page, or the forms the plug-in exposes.
 */
using Newtonsoft.Json;
using Obsalin;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class PluginTests : IDisposable
{
    private readonly string _site = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
    private readonly Form _menu = new Form { IsMdiContainer = true };

    // "1,2;2": page 1 lists sellers 1 and 2, page 2 seller 2.
    private AppPlugin Plugin(string pages, int targetLimit = 10)
    {
        Directory.CreateDirectory(Path.Combine(_site, "cars"));
        Directory.CreateDirectory(Path.Combine(_site, "users"));
        var ids = pages.Split(';');
        for (int i = 0; i < ids.Length; i++)
            File.WriteAllText(Path.Combine(_site, "cars", i + 1 + ".html"), Regex.Replace(ids[i], @"\w+", "<a href=\"/users/$0.json\">$0</a>"));
        foreach (Match id in Regex.Matches(pages, @"\w+"))
            File.WriteAllText(Path.Combine(_site, "users", id + ".json"), $"{{\"data\": {{\"id\": {id}, \"name\": \"Seller {id}\", \"phone\": \"08{id}\"}}}}");
        File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.json"),
            JsonConvert.SerializeObject(new { Address = new Uri(_site).AbsoluteUri, Categories = new[] { "cars" }, TargetLimit = targetLimit }));
        return new AppPlugin(new Account { Code = "ACC", Id = "42" }, _menu);
    }

    // Waits without await: the forms install a WinForms synchronization context.
    private static AppSession Run(AppPlugin plugin)
    {
        plugin.Start().Wait();
        // Single holds because the settings list only one category.
        var session = plugin.FrmPlugin.Sessions.Single();
        while (session.IsProcessing)
            Thread.Sleep(20);
        return session;
    }

    [Fact]
    public void Start_CollectsSellersAndIgnoresOneListedTwice()
    {
        // The pattern "1,2;2" yields targets 1, 2 and 2: the second 2 is ignored, and fetching
        // page 3 fails.
        var session = Run(Plugin("1,2;2"));

        Assert.Equal(new[] { "Seller 1 081", "Seller 2 082" }, session.Results.Select(l => l.Name + " " + l.Phone));
        Assert.Equal(2, session.JmlInsert);
        Assert.Equal(1, session.JmlIgnored);
        // No page 3: the walk ends there with a log line naming it.
        Assert.Contains("cars/3.html", Assert.Single(session.Logs).Message);
    }

    [Fact]
    public void Start_LogsASellerThatCantBeReadAndGoesOn()
    {
        var plugin = Plugin("1,2");
        // Deleting the file makes seller 1's download throw.
        File.Delete(Path.Combine(_site, "users", "1.json"));

        var session = Run(plugin);

        Assert.Equal("Seller 2", Assert.Single(session.Results).Name);
        Assert.Contains(session.Logs, l => l.Message.Contains("users/1.json"));
    }

    [Theory]
    [InlineData("1,2;3,4;5", 3, 2, 3)]
    [InlineData("1;;2", 10, 2, 1)]
    public void Walk_EndsAtTargetLimitOrEmptyPage(string pages, int targetLimit, int lastPage, int targets)
    {
        var session = Run(Plugin(pages, targetLimit));

        Assert.Equal(lastPage, session.Page);
        Assert.Equal(targets, session.Targets.Count);
        Assert.Equal(targets, session.Results.Count);
        Assert.Empty(session.Logs);
    }

    [Fact]
    public void ResetCount_SetsCountersToZeroAndShowsThem()
    {
        var plugin = Plugin("1,1");
        var session = Run(plugin);
        var count = plugin.FrmPlugin.Controls.OfType<Label>().Single();
        // Pumps messages up to 100 times, 50 ms apart, so the UI timer can tick and redraw the
        // label.
        for (int i = 0; i < 100 && count.Text.StartsWith("Insert: 0"); i++)
        {
            Application.DoEvents();
            Thread.Sleep(50);
        }
        // The pattern "1,1" lists seller 1 twice, giving one insert and one ignored.
        Assert.Equal("Insert: 1  Update: 0  Ignored: 1", count.Text);

        plugin.ResetCount();

        Assert.Equal(new[] { 0, 0, 0 }, new[] { session.JmlInsert, session.JmlUpdate, session.JmlIgnored });
        // No pumping is needed here because ResetCount redraws the label synchronously.
        Assert.Equal("Insert: 0  Update: 0  Ignored: 0", count.Text);
    }

    [Fact]
    public void Stop_ClosesTheWorkFormWhichEndsItsRuns()
    {
        var plugin = Plugin("1");

        plugin.Stop();

        Assert.True(plugin.FrmPlugin.IsDisposed);
        // The walk loop's IsDisposed check fails at once, so no page is read and no target is
        // collected.
        Assert.Empty(Run(plugin).Targets);
    }

    [Fact]
    public void PluginForm_IsTheHostFrameHoldingTheWorkForm()
    {
        var plugin = Plugin("1");

        Assert.Same(_menu, plugin.PluginForm().MdiParent);
        Assert.Contains(plugin.FrmPlugin, plugin.PluginForm().Controls.Cast<Control>());
    }

    [Fact]
    public void Name_JoinsTheAccountsCodeAndId()
    {
        var name = Plugin("1").Name();

        Assert.StartsWith("ACC", name);
        Assert.EndsWith("42", name);
    }

    public void Dispose()
    {
        _menu.Dispose();
        // Removes the whole fake site recursively.
        Directory.Delete(_site, true);
    }
}
