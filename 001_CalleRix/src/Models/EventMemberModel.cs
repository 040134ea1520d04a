/*
 * Holds one member of an event, with contact details and order totals, in a SQLite table keyed by
 * EventMemberId. ImageUrl and LocaleTalukaName are [Ignore]d and derived on each read.
 */
using System;
using CalleRix.Helpers;
using SQLite;

namespace CalleRix.Models
{
    public class EventMemberModel
    {
        [PrimaryKey]
        public int EventMemberId { get; set; }
        public string UserID { get; set; }
        public int EventId { get; set; }
        public string EventName { get; set; }
        public DateTime JoinDate { get; set; }

        public string Name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }

        public double TotalOrderAmmount { get; set; }
        public double TotalOrder { get; set; }
        public string ProfileImage { get; set; }

        /// <summary>
        /// Base URL followed directly by ProfileImage; a null image gives the base URL alone.
        /// </summary>
        [Ignore]
        public string ImageUrl => $"{Configuration.BaseImageUrl}{ProfileImage}";
        public string TalukaName { get; set; }
        [Ignore]
        public string LocaleTalukaName => TalukaName.ToPreferredLanguage();
        public int TotalRows { get; set; }
    }
}
