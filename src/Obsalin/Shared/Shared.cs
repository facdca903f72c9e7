/*
 * The data that a collection run reads from the marketplace site and hands to the screen.
 */
using System;

namespace Obsalin.Shared
{
    /// <summary>
    /// A collected seller.
    /// </summary>
    public class Lead
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Category { get; set; }
    }

    /// <summary>
    /// An ad link to visit.
    /// </summary>
    public class LeadTarget
    {
        public string Id { get; set; }
        public string Url { get; set; }
    }

    public class Log
    {
        public DateTime Time { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// A marketplace user as the site's JSON names its fields.
    /// </summary>
    public class OlxUserData
    {
        public string id { get; set; }
        public string name { get; set; }
        public string phone { get; set; }
    }
}
