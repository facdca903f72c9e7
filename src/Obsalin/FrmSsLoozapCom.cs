/*
 * The work form: collects seller leads from the marketplace site, one background run per category
 * in the settings, and shows their leads, log lines and counts.
 */
using Newtonsoft.Json;
using Obsalin.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    /// <summary>
    /// Each Start call rebuilds Sessions with one session per configured category and runs each
    /// session on the thread pool. A one-second UI timer redraws the grid, the log and the totals
    /// from every session.
    /// </summary>
    public class FrmSsLoozapCom : Form
    {
        public readonly List<AppSession> Sessions = new List<AppSession>();
        private readonly Account _account;
        private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true };
        private readonly TextBox _log = new TextBox { Dock = DockStyle.Bottom, Height = 120, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly Label _count = new Label { Dock = DockStyle.Top };
        /// <summary>
        /// A WinForms timer ticks on the UI thread, so ShowData never runs on a worker; workers
        /// hand data over only through SetData.
        /// </summary>
        private readonly Timer _timer = new Timer { Interval = 1000 };

        public FrmSsLoozapCom(Account account, dynamic frmMenu)
        {
            _account = account;
            Controls.AddRange(new Control[] { _grid, _log, _count });
            _timer.Tick += (s, e) => ShowData();
            _timer.Start();
            // Draws once at construction so the totals show before the first tick.
            ShowData();
        }

        public void Start()
        {
            var cfg = AppSettings.Load();
            Sessions.Clear();
            foreach (var category in cfg.Categories)
            {
                var session = new AppSession(_account.Code, category, cfg) { Category = category, TargetLimit = cfg.TargetLimit, IsProcessing = true };
                Sessions.Add(session);
                // The task is not kept, so callers learn that a run has ended only when the
                // session's IsProcessing turns false.
                Task.Run(() => Run(session));
            }
        }

        public void ResetCount()
        {
            foreach (var session in Sessions)
                session.JmlInsert = session.JmlUpdate = session.JmlIgnored = 0;
            // Redraws at once so the label shows zeros without waiting up to a second for the
            // timer.
            ShowData();
        }

        protected override void Dispose(bool disposing)
        {
            _timer.Dispose();
            base.Dispose(disposing);
        }

        private void ShowData()
        {
            // Builds a new list from every session's Results, in Sessions order, on each redraw.
            _grid.DataSource = Sessions.SelectMany(s => s.Results).ToList();
            _log.Lines = Sessions.SelectMany(s => s.Logs).Select(l => $"{l.Time:HH:mm:ss} {l.Message}").ToArray();
            _count.Text = $"Insert: {Sessions.Sum(s => s.JmlInsert)}  Update: {Sessions.Sum(s => s.JmlUpdate)}  Ignored: {Sessions.Sum(s => s.JmlIgnored)}";
        }

        // Runs on a background thread and writes only its own session; closing the form ends it.
        private void Run(AppSession session)
        {
            var web = new WebClient { Encoding = Encoding.UTF8 };
            var results = new List<Lead>();
            var logs = new List<Log>();
            void AddLog(string message) => logs.Add(new Log { Time = DateTime.Now, Message = message });
            try
            {
                // Both breaks come before the increment, so Page ends on the last page fetched.
                // For example, with limit 3 and pages "1,2" and "3,4", the walk stops on page 2
                // with three targets.
                for (session.Page = 1; !IsDisposed; session.Page++)
                {
                    string url = $"{session.Cfg.Address}/{session.Category}/{session.Page}.html", html;
                    // A failed download, such as the page after the last one, logs the URL and
                    // ends only the walk; the targets found so far are still fetched.
                    try { html = web.DownloadString(url); }
                    catch (Exception ex) { AddLog($"{url}: {ex.Message}"); break; }
                    var links = Regex.Matches(html, @"users/([\w-]+)\.json");
                    foreach (Match link in links)
                        if (session.Targets.Count < session.TargetLimit)
                            session.Targets.Add(new LeadTarget { Id = link.Groups[1].Value, Url = $"{session.Cfg.Address}/{link.Value}" });
                    // Stops on a page with no links or once the limit is reached; the rest of that
                    // page's links are dropped.
                    if (links.Count == 0 || session.Targets.Count >= session.TargetLimit)
                        break;
                }
                foreach (var target in session.Targets.TakeWhile(t => !IsDisposed))
                {
                    try
                    {
                        var user = JsonConvert.DeserializeObject<OlxUser>(web.DownloadString(target.Url)).data;
                        if (session.ListIds.Contains(user.id))
                        {
                            session.JmlIgnored++;
                            // The continue skips the SetData below, so the ignored count reaches
                            // the screen at the next handover or in finally.
                            continue;
                        }
                        session.ListIds.Add(user.id);
                        results.Add(new Lead { Id = user.id, Name = user.name, Phone = user.phone, Category = session.Category });
                        session.JmlInsert++;
                    }
                    catch (Exception ex) { AddLog($"{target.Url}: {ex.Message}"); }
                    // Hands over copies, so the lists the UI reads don't change as this thread
                    // keeps adding.
                    session.SetData(new List<Lead>(results), new List<Log>(logs));
                }
            }
            finally
            {
                // Runs even if the walk throws. IsProcessing turns false only after this handover,
                // so a caller polling it, as the tests do, sees the complete results and logs.
                session.SetData(results, logs);
                session.IsProcessing = false;
            }
        }
    }
}
