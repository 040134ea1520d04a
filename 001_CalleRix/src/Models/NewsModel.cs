/*
 * Represents one news item, both as a JSON payload and as a SQLite row keyed by NewsId. Attached
 * files are held as JSON text in strNewsFile, which is the stored column, while NewsFiles is the
 * list exposed to JSON. Reading NewsFiles deserializes strNewsFile when it has content and
 * otherwise returns the last list assigned. Display strings come from Locale properties, ignored
 * by SQLite, that apply ToPreferredLanguage to the stored text. ImageUrl prepends
 * Configuration.BaseImageUrl to FileUrl.
 */
using System;
using System.Collections.Generic;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{ 
  
    public class NewsModel
    {
        #region Parse attachments from json
        [JsonIgnore]
        private List<AttachmentFiles> _newsfiles;

        [JsonIgnore]
        public string strNewsFile { get; set; }

        [JsonProperty]
        [Ignore]
        public List<AttachmentFiles> NewsFiles
        {
            get
            {
                // Whitespace-only text counts as empty here. A stored "  " falls through to
                // _newsfiles, which holds nothing after a row is loaded from SQLite and before
                // anything is assigned.
                if (!string.IsNullOrWhiteSpace(strNewsFile))
                    return strNewsFile.Deserialize<List<AttachmentFiles>>();
                else
                    return _newsfiles;
            }
            set
            {
                // Keeps the stored text in step with the list. The list is serialized at
                // assignment time, so later in-place edits reach strNewsFile only when the list is
                // assigned again.
                strNewsFile = JsonConvert.SerializeObject(value);
                _newsfiles = value;
            }
        }
        #endregion

        #region Column    
        [PrimaryKey]
        public int NewsId { get; set; }
        public string Title { get; set; }
        [Ignore]
        public string LocaleTitle
        {
            get
            {
                return this.Title.ToPreferredLanguage();
            }
        }
        public string ShortDescription { get; set; }
        [Ignore]
        public string LocaleShortDescription
        {
            get
            {
                return this.ShortDescription.ToPreferredLanguage();
            }
        }
        public string Description { get; set; }
        [Ignore]
        public string LocaleDescription
        {
            get
            {
                return this.Description.ToPreferredLanguage();
            }
        }
        public int CategoryId { get; set; }
        /// <summary>
        /// Date, EndDate, CreatedDate and UpdatedDate are plain DateTime columns, and nothing here
        /// checks their order.
        /// </summary>
        public DateTime Date { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime CreatedDate { get; set; }
        public int TalukaId { get; set; }
        public string Zipcode { get; set; }
        public string Address { get; set; }
        public string VideoUrl { get; set; }
        [Ignore]
        public string LocaleAddress
        {
            get
            {
                return this.Address.ToPreferredLanguage();
            }
        }
        public string TalukaName { get; set; }
        [Ignore]
        public string LocaleTalukaName
        {
            get
            {
                return this.TalukaName.ToPreferredLanguage();
            }
        }
        public string CategoryName { get; set; }
        [Ignore]
        public string LocaleCategoryName
        {
            get
            {
                return this.CategoryName.ToPreferredLanguage();
            }
        }
        public string FileUrl { get; set; }
        [Ignore]
        public string ImageUrl { get { return string.Format("{0}{1}", Configuration.BaseImageUrl, FileUrl); } }
        public DateTime UpdatedDate { get; set; }
        public int NewsLike { get; set; }
        public bool IsLike { get; set; }
        public int NewsComment { get; set; }
        public int NewsBookmark { get; set; }
        public bool IsBookmark { get; set; }
        public bool SpamUser { get; set; }
        public int TotalRows { get; set; }
        public NewsCellKey Key { get; set; }
        #endregion   
    }
}
