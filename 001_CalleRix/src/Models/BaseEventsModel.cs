/*
 * SQLite row for an event card, keyed by Id, storing every descriptive field as a string,
 * including the date and people count, plus a selection flag.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SQLite;
using CalleRix.Helpers;

namespace CalleRix.Models
{
    public class BaseEventsModel
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string ImageUrl { get; set; }
        public string Name { get; set; }
        public string EventsName { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public string Venue { get; set; }
        public string Date { get; set; }
        public string PeopleCount { get; set; }
        public bool IsSelected { get; set; }
    }
}
