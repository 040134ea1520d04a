/*
 * Holds an id, a title and a selection flag.
 */
using CalleRix.Helpers;
using SQLite;

namespace CalleRix.Models
{
    public class BaseTitleModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Not stored; translates Title through ToPreferredLanguage on each read.
        /// </summary>
        [Ignore]
        public string LocaleTitle { get { return this.Title.ToPreferredLanguage(); } }
        public bool IsSelected { get; set; }
    }
}
