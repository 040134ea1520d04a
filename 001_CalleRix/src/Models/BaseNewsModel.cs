/*
 * SQLite row for a news card, keyed by Id, which is a separate column from NewsId; the date, venue
 * and text are stored as strings.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SQLite;
using CalleRix.Helpers;

namespace CalleRix.Models
{
    public class BaseNewsModel
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int NewsId { get; set; }
        public string ImageUrl { get; set; }
        public string Name { get; set; }
        public string NewsName { get; set; }
        public string Date { get; set; }
        public string Venue { get; set; }
        public string Description { get; set; }
    }
}
