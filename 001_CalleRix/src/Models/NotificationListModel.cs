/*
 * Holds one notification, keyed by NotificationId in SQLite, with its title, description, type,
 * owner and expiry. Title, Description and NotificationType each have a Locale twin, ignored by
 * SQLite, that passes the stored text through ToPreferredLanguage when read. ExpiryDate is only
 * stored; nothing here compares it with the current time.
 */
using System;
using CalleRix.Helpers;
using SQLite;

namespace CalleRix.Models
{
    public class NotificationListModel
    {
        #region Column
        [PrimaryKey]
        public int NotificationId { get; set; }
        public string Title { get; set; }
        [Ignore]
        public string LocaleTitle
        {
            get
            {
                return this.Title.ToPreferredLanguage();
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
        public string NotificationType { get; set; }
        [Ignore]
        public string LocaleNotificationType
        {
            get
            {
                return this.NotificationType.ToPreferredLanguage();
            }
        }
        public string UserId { get; set; }
        public DateTime ExpiryDate { get; set; }
        public int TotalRows { get; set; }
        #endregion
    }
}
