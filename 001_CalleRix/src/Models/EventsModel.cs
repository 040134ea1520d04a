/*
 * Holds one event for SQLite and JSON: the text, dates, location and category are columns keyed by
 * EventId, each with an [Ignore]d Locale* view. Two lists follow the same pattern. The attachment
 * files and the joined members are each stored as JSON text columns (strEventsFile,
 * strEventsMember) that are hidden from JSON. They are exposed through EventsFiles and
 * EventsMembers, which decode that text when it is present and otherwise return the list last
 * assigned.
 */
using System;
using System.Collections.Generic;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{
    public class EventsModel
    {
        /// <summary>
        /// These two fields are fallbacks, read only while the matching text column is null or
        /// whitespace.
        /// </summary>
        [JsonIgnore] private List<AttachmentFiles> _eventsfiles;
        [JsonIgnore] private List<EventMemberModel> _eventsmembers;

        [PrimaryKey]
        public int EventId { get; set; }
        public string Title { get; set; }
        [Ignore]
        public string LocaleTitle => Title.ToPreferredLanguage();
        public string ShortDescription { get; set; }
        [Ignore]
        public string LocaleShortDescription => ShortDescription.ToPreferredLanguage();
        public string Description { get; set; }
        [Ignore]
        public string LocaleDescription => Description.ToPreferredLanguage();

        public int CategoryId { get; set; }

        public DateTime Date { get; set; }
        public DateTime EndDate { get; set; }
        public int TalukaId { get; set; }
        public string Zipcode { get; set; }
        public string Address { get; set; }
        public string VideoUrl { get; set; }
        [Ignore]
        public string LocaleAddress => Address.ToPreferredLanguage();
        public string TalukaName { get; set; }
        [Ignore]
        public string LocaleTalukaName => TalukaName.ToPreferredLanguage();
        public string CategoryName { get; set; }
        [Ignore]
        public string LocaleCategoryName => CategoryName.ToPreferredLanguage();
        public string FileUrl { get; set; }
        [Ignore]
        public string ImageUrl => $"{Configuration.BaseImageUrl}{FileUrl}";

        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        public int TotalRows { get; set; }
        public EventsCellKey Key { get; set; }
        /// <summary>
        /// Not stored, so it is false after every database load; it still appears in JSON.
        /// </summary>
        [Ignore]
        public bool IsSelected { get; set; }
        public bool IsJoin { get; set; }
        /// <summary>
        /// The stored form of EventsFiles, omitted from JSON.
        /// </summary>
        [JsonIgnore]
        public string strEventsFile { get; set; }
        /// <summary>
        /// Each read decodes strEventsFile again, so changes to a returned list do not persist
        /// unless the property is reassigned. Assigning null stores the text "null".
        /// </summary>
        [JsonProperty, Ignore]
        public List<AttachmentFiles> EventsFiles
        {
            get => !string.IsNullOrWhiteSpace(strEventsFile) ? strEventsFile.Deserialize<List<AttachmentFiles>>() : _eventsfiles;
            set
            {
                strEventsFile = JsonConvert.SerializeObject(value);
                _eventsfiles = value;
            }
        }

        /// <summary>
        /// The stored form of EventsMembers; like strEventsFile, it is a column that is hidden from
        /// JSON.
        /// </summary>
        [JsonIgnore]
        public string strEventsMember { get; set; }
        /// <summary>
        /// Same read and write rules as EventsFiles: the text wins over the field when it is
        /// non-blank, and only assignment updates it.
        /// </summary>
        [JsonProperty, Ignore]
        public List<EventMemberModel> EventsMembers
        {
            get => !string.IsNullOrWhiteSpace(strEventsMember) ? strEventsMember.Deserialize<List<EventMemberModel>>() : _eventsmembers;
            set
            {
                strEventsMember = JsonConvert.SerializeObject(value);
                _eventsmembers = value;
            }
        }
    }
}
