/*
 * Holds one blog post as a SQLite row keyed by BlogId, with the same shape used for JSON transfer.
 * [Ignore] members are derived on each read and never stored: the Locale* texts come from
 * ToPreferredLanguage, and ImageUrl is the base image prefix joined to FileUrl. The attachment
 * list is persisted only as JSON text in strBlogFile. Its BlogFiles wrapper is what JSON reads and
 * writes, and the wrapper keeps that text current.
 */
using System;
using System.Collections.Generic;
using SQLite;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
namespace CalleRix.Models
{
    public class BlogModel
    {
        /// <summary>
        /// Because this is the primary key, SQLite holds one row per post, and a second post with
        /// the same BlogId shares that key.
        /// </summary>
        [PrimaryKey]
        public int BlogId { get; set; }
        public string Title { get; set; }
        [Ignore]
        public string LocaleTitle
        {
            get
            {
                return Title.ToPreferredLanguage();
            }
        }
        public string ShortDescription { get; set; }
        [Ignore]
        public string LocaleShortDescription
        {
            get
            {
                return ShortDescription.ToPreferredLanguage();
            }
        }
        public string Description { get; set; }
        [Ignore]
        public string LocaleDescription
        {
            get
            {
                return Description.ToPreferredLanguage();
            }
        }
        public int CategoryId { get; set; }
        public DateTime Date { get; set; }
        public int TalukaId { get; set; }
        public DateTime CreatedDate { get; set; }
        public string Zipcode { get; set; }
        public string Address { get; set; }
        public string VideoUrl { get; set; }
        [Ignore]
        public string LocaleAddress
        {
            get
            {
                return Address.ToPreferredLanguage();
            }
        }
        public string TalukaName { get; set; }
        [Ignore]
        public string LocaleTalukaName
        {
            get
            {
                return TalukaName.ToPreferredLanguage();
            }
        }
        public string CategoryName { get; set; }
        [Ignore]
        public string LocaleCategoryName
        {
            get
            {
                return CategoryName.ToPreferredLanguage();
            }
        }
        public string FileUrl { get; set; }
        [Ignore]
        public string ImageUrl
        {
            get
            {
                return $"{Configuration.BaseImageUrl}{FileUrl}";
            }
        }
        public int BlogLike { get; set; }
        public bool IsLike { get; set; }
        public int BlogComment { get; set; }
        public int BlogBookmark { get; set; }
        public bool IsBookmark { get; set; }
        public bool SpamUser { get; set; }
        public int TotalRows { get; set; }
        /// <summary>
        /// Persisted copy of the attachment list. It is hidden from JSON so only BlogFiles appears
        /// in the payload.
        /// </summary>
        [JsonIgnore]
        public string strBlogFile { get; set; }

        [JsonIgnore]
        private List<AttachmentFiles> _blogfiles;

        [JsonProperty]
        [Ignore]
        public List<AttachmentFiles> BlogFiles
        {
            get
            {
                // After a SQLite load, only this string is filled and _blogfiles is still null.
                // Reading from the string here is what makes the list visible after a load.
                if (!string.IsNullOrWhiteSpace(strBlogFile))
                    return strBlogFile.Deserialize<List<AttachmentFiles>>();
                else
                    return this._blogfiles;
            }
            set
            {
                // Each assignment rewrites the column text, so a list that arrives from JSON is
                // ready to save without extra steps. Changing items inside a list returned by the
                // getter does not touch strBlogFile until the list is assigned back.
                this.strBlogFile = JsonConvert.SerializeObject(value);
                this._blogfiles = value;
            }
        }
    }
}
