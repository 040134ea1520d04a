/*
 * Holds one bookmarked news item, stored in SQLite under NewsId and exchanged in JSON. Its
 * attachment list lives in two places. strBlogFile is the stored JSON text, and BlogFiles is the
 * JSON-visible view. BlogFiles rebuilds the list from that text whenever it is non-blank and falls
 * back to _blogfiles only when it is blank. Locale properties are views ignored by SQLite that run
 * the raw text through ToPreferredLanguage on each read. ImageUrl joins the base image URL with
 * FileUrl.
 */
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;

namespace CalleRix.Models
{
    public class NewsBookmarkModel
    {
        #region Parse attachments from json
        [JsonIgnore]
        private List<AttachmentFiles> _blogfiles;

        [JsonIgnore]
        public string strBlogFile { get; set; }

        [JsonProperty]
        [Ignore]
        public List<AttachmentFiles> BlogFiles
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(strBlogFile))
                    return strBlogFile.Deserialize<List<AttachmentFiles>>();
                else
                    return _blogfiles;
            }
            set
            {
                // Assigning BlogFiles is the only way this property changes strBlogFile. Edits to
                // a list obtained from the getter must be assigned back before they can be stored.
                strBlogFile = JsonConvert.SerializeObject(value);
                _blogfiles = value;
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
        public DateTime Date { get; set; }
        public DateTime EndDate { get; set; }
        public int TalukaId { get; set; }
        public string Zipcode { get; set; }
        public string Address { get; set; }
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
        /// <summary>
        /// The counts and the IsLike and IsBookmark flags are plain stored values; nothing here
        /// keeps a count and its flag in step.
        /// </summary>
        public int NewsLike { get; set; }
        public int NewsComment { get; set; }
        public int NewsBookmark { get; set; }
        public bool IsLike { get; set; }
        public bool IsBookmark { get; set; }
        public bool SpamUser { get; set; }
        public string VideoUrl { get; set; }
        public int TotalRows { get; set; }
        #endregion
    }
}
