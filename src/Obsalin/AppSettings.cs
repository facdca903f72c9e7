/*
 * The settings of a collection run.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace Obsalin
{
    /// <summary>
    /// What a run reads, loaded from settings.json in the running program's base folder.
    /// </summary>
    public class AppSettings
    {
        public string Address { get; set; }
        public List<string> Categories { get; set; }
        public int TargetLimit { get; set; }

        public static AppSettings Load() => JsonConvert.DeserializeObject<AppSettings>(
            File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.json")));
    }
}
