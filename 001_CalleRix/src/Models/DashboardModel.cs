/*
 * Holds the data for a dashboard view. DashboardCount is a plain set of four totals.
 * DashboardModel is a ProductModel with an added ParentId. DashboardProductModel is a SQLite row
 * keyed by ProductId that carries a quantity total, a premium flag, and a localized name and image
 * address that are derived and not stored.
 */
using System;
using SQLite;
using CalleRix.Helpers;

namespace CalleRix.Models
{
    public class DashboardCount
	{
		public int TotalOrder { get; set; }
		public int TotalOrderDelivered { get; set; }
		public int TotalImport { get; set; }
		public int TotalAvailableStock { get; set; }
	}
    /// <summary>
    /// Inherits every member of ProductModel, including any SQLite attributes on it, and adds only
    /// ParentId.
    /// </summary>
    public class DashboardModel : ProductModel
    {
        public int ParentId { get; set; }
    }
    public class DashboardProductModel
    {
        [PrimaryKey]
        public int ProductId { get; set; }
        public string Name { get; set; }
        [Ignore]
        public string LocaleName
        {
            get
            {
                return Name.ToPreferredLanguage();
            }
        }
        public int TotalQTY { get; set; }
        public string FileUrl { get; set; }
        [Ignore]
        public string ImageUrl
        {
            get
            {
                // A null FileUrl gives the base prefix alone.
                return $"{Configuration.BaseImageUrl}{FileUrl}";
            }
        }
        public bool IsComposite { get; set; }
        public DateTime CreatedDate { get; set; }
        public bool IsPremium { get; set; }
    }
}
