/*
 * Holds the state of one collection run, built from a code, a name and a settings object, so that
 * each background run reads and writes only its own lists and counters. The constructor gives
 * every list a new empty instance and sets both progress markers to -1, so two sessions share a
 * list only if a caller assigns the same one to both. SetData replaces the result and log lists as
 * a whole and records the time. Nothing in this class locks, so callers that use one session from
 * several threads must order those calls themselves. A small wrapper type carries marketplace user
 * data.
 */
using Obsalin.Shared;
using System;
using System.Collections.Generic;

namespace Obsalin
{
    /// <summary>
    /// Per katagori harus dibuat object session, agar running di background tidak saling mengaju ke session yang lain dan mencegah bug
    /// </summary>
    public class AppSession
    {
        private string _code;
        private string _name;
        private string _lastProcess;
        private string _searchKeyword;
        private string _category;

        private int _targetLimit;

        private bool _isDebug;

        private bool _isLoadImage;
        /// <summary>
        /// The field initializer and the constructor both set -1, so a new session reports -1 until
        /// a run writes a real value.
        /// </summary>
        private int _page = -1;

        private int _scrollKe = -1;

        private bool _isProcessing;

        private bool _isStopScroll;

        /// <summary>
        /// The constructor stores whatever settings object it receives, and the session never
        /// changes it.
        /// </summary>
        private AppSettings _cfg;

        private List<LeadTarget> _targets;

        private List<Lead> _results;

        private List<Log> _logs;

        /// <summary>
        /// Both ID lists start empty, and nothing here checks them for duplicates, so any test
        /// against IDs already seen happens where the lists are filled.
        /// </summary>
        private List<string> _listIds;
        private List<string> _listIdsStr;

        // Statistik
        private int _jmlInsert;

        /// <summary>
        /// These counters start at 0 and change only through their setters, never inside SetData.
        /// </summary>
        private int _jmlUpdate;
        private int _jmlIgnored;
        /// <summary>
        /// Only the constructor and SetData refresh this time, always in UTC, so setting a counter
        /// or a list directly leaves it unchanged.
        /// </summary>
        private DateTime _lastUpdate;

        public string Code
        {
            get => _code;
            set => _code = value;
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public string LastProcess
        {
            get => _lastProcess;
            set => _lastProcess = value;
        }

        public string SearchKeyword
        {
            get => _searchKeyword;
            set => _searchKeyword = value;
        }

        public string Category
        {
            get => _category;
            set => _category = value;
        }

        public int TargetLimit
        {
            get => _targetLimit;
            set => _targetLimit = value;
        }

        public bool IsDebug
        {
            get => _isDebug;
            set => _isDebug = value;
        }

        public bool IsLoadImage
        {
            get => _isLoadImage;
            set => _isLoadImage = value;
        }

        public int Page
        {
            get => _page;
            set => _page = value;
        }

        public int ScrollKe
        {
            get => _scrollKe;
            set => _scrollKe = value;
        }

        public bool IsProcessing
        {
            get => _isProcessing;
            set => _isProcessing = value;
        }

        public bool IsStopScroll
        {
            get => _isStopScroll;
            set => _isStopScroll = value;
        }

        public AppSettings Cfg
        {
            get => _cfg;
            set => _cfg = value;
        }

        public List<LeadTarget> Targets
        {
            get => _targets;
            // The setter accepts any list, including null, and drops the empty list the
            // constructor made.
            set => _targets = value;
        }

        public List<Lead> Results
        {
            get => _results;
            set => _results = value;
        }
        public List<Log> Logs
        {
            get => _logs;
            set => _logs = value;
        }

        public List<string> ListIds
        {
            get => _listIds;
            set => _listIds = value;
        }

        public List<string> ListIdsStr
        {
            get => _listIdsStr;
            set => _listIdsStr = value;
        }

        public int JmlInsert
        {
            get => _jmlInsert;
            set => _jmlInsert = value;
        }

        public int JmlUpdate
        {
            get => _jmlUpdate;
            set => _jmlUpdate = value;
        }

        public int JmlIgnored
        {
            get => _jmlIgnored;
            set => _jmlIgnored = value;
        }

        public DateTime LastUpdate
        {
            get => _lastUpdate;
            set => _lastUpdate = value;
        }

        // Method

        public AppSession(string code, string name, AppSettings cfg)
        {
            Code = code;
            Name = name;
            LastProcess = "";
            SearchKeyword = "";
            Category = "";

            // Until the caller sets it, a new session uses a target limit of 10.
            TargetLimit = 10;

            IsDebug = false;

            IsLoadImage = false;
            Page = -1;
            ScrollKe = -1;

            IsProcessing = false;

            IsStopScroll = false;

            Cfg = cfg;

            Targets = new List<LeadTarget>();

            Results = new List<Lead>();

            Logs = new List<Log>();

            ListIds = new List<string>();

            ListIdsStr = new List<string>();

            JmlInsert = 0;

            JmlUpdate = 0;

            JmlIgnored = 0;

            LastUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// untuk menyimpan data dan log ke App Session ini
        /// </summary>
        /// <param name="results">Data yang ingin dipanggil setelah dilakukan proses tertentu.</param>
        /// <param name="logs">Log pesan yang ingin di tampilkan</param>
        public void SetData(List<Lead> results, List<Log> logs)
        {
            // SetData stores the caller's lists themselves, so later changes the caller makes to
            // them show up in this session, and null values pass straight through.
            Results = results;
            Logs = logs;
            LastUpdate = DateTime.UtcNow;
        }
    }

    #region OLX

    /// <summary>
    /// Class untuk menampung data dari OLX
    /// </summary>
    public class OlxUser
    {
        /// <summary>
        /// The property keeps the lowercase name data, which is the name a name-matching serializer
        /// will look for.
        /// </summary>
        public OlxUserData data { get; set; }
    }
    #endregion
}
