/*
 * Holds one question-and-answer entry, keyed by FAQId, with an optional ParentId and audio and
 * attachment markers. Attachments are stored as JSON text in strFAQFile and surfaced through
 * FAQFiles, which decodes that text when it is non-blank and otherwise returns the last assigned
 * list.
 */
using System.Collections.Generic;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{
    public class FAQModel
    {
        [JsonIgnore] private List<AttachmentFiles> _faqfiles;
        [PrimaryKey]
        public int FAQId { get; set; }
        public string UserId { get; set; }
        public string AnswerById { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
        public string ByWhom { get; set; }
        public string MobileNumber { get; set; }
        public string EmailOfQuestioner { get; set; }
        public string IsAttachment { get; set; }
        public bool IsViewAll { get; set; }
        /// <summary>
        /// Nullable, so an entry may carry no parent value at all.
        /// </summary>
        public int? ParentId { get; set; }
        public string CreatedBy { get; set; }
        public string UpdatedBy { get; set; }
        public int TotalRows { get; set; }
        public bool IsAudio { get; set; }
        public string VillageName { get; set; }
        [Ignore]
        public string LocaleVillageName => VillageName.ToPreferredLanguage();
        /// <summary>
        /// Left out of JSON but not marked [Ignore], so it is still stored as a SQLite column.
        /// </summary>
        [JsonIgnore]
        public bool IsPlaying { get; set; }
        [JsonIgnore]
        public string strFAQFile { get; set; }
        /// <summary>
        /// Every get decodes strFAQFile again, and only assignment rewrites it; assigning null
        /// stores the text "null", which is then decoded on reads.
        /// </summary>
        [JsonProperty, Ignore]
        public List<AttachmentFiles> FAQFiles
        {
            get => !string.IsNullOrWhiteSpace(strFAQFile) ? strFAQFile.Deserialize<List<AttachmentFiles>>() : _faqfiles;
            set
            {
                strFAQFile = JsonConvert.SerializeObject(value);
                _faqfiles = value;
            }
        }
    }
}
