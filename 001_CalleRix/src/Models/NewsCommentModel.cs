/*
 * Holds one comment on a news item, keyed by NewsCommentId and linked to its item by NewsId.
 * LocaleTitle, which SQLite ignores, passes Title through ToPreferredLanguage. ImageUrl prefixes
 * the commenter's ProfileImage path with Configuration.BaseImageUrl and gives only the base when
 * ProfileImage is null.
 */
using System;
using CalleRix.Helpers;
using SQLite;

namespace CalleRix.Models
{
    public class NewsCommentModel
    {
        #region Column
        [PrimaryKey]
        public int NewsCommentId { get; set; }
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
        public string Comment { get; set; }
        public DateTime CommentedDate { get; set; }
        public string CommentBy { get; set; }       
        public string CommentedById { get; set; }
        public string ProfileImage { get; set; }
        [Ignore]
        public string ImageUrl { get { return string.Format("{0}{1}", Configuration.BaseImageUrl, ProfileImage); } }
        public int TotalRows { get; set; }
        #endregion
    }
}
