/*
 * Holds one comment on a blog, keyed by BlogCommentId and linked to its post through BlogId. It
 * carries a localized title and a profile image address built from the base image prefix.
 */
using System;
using SQLite;
using CalleRix.Helpers;
namespace CalleRix.Models
{
    public class BlogCommentModel
    {
        [PrimaryKey]
        public int BlogCommentId { get; set; }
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
        public string Comment { get; set; }
        public DateTime CommentedDate { get; set; }
        public string CommentBy { get; set; }
        public string CommentedById { get; set; }
        public string ProfileImage { get; set; }
        [Ignore]
        public string ImageUrl
        {
            get
            {
                // A null or empty ProfileImage leaves just Configuration.BaseImageUrl, since
                // interpolation writes null as nothing.
                return $"{Configuration.BaseImageUrl}{ProfileImage}";
            }
        }
        public int TotalRows { get; set; }
    }
}
