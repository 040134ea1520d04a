/*
 * Describes one product line of a dealer order, stored in a SQLite table keyed by ProductId and
 * carrying quantity, price, status and flag columns. Category, unit, status, name and order type
 * each have an [Ignore]d Locale* property that is recomputed on every read, and ProductUrl is
 * derived from ProductImage.
 */
using System;
using CalleRix.Helpers;
using SQLite;

namespace CalleRix.Models
{
    public class DealerOrderProduct
    {
        /// <summary>
        /// Keyed on ProductId rather than OrderLineId, so a table of these holds at most one row
        /// per product.
        /// </summary>
        [PrimaryKey]
        public int ProductId { get; set; }
        public int OrderLineId { get; set; }
        public int OrderInfoId { get; set; }
        public string OrderNo { get; set; }
        public string SKU { get; set; }
        public string ProductName { get; set; }
        [Ignore]
        public string LocaleProductName => ProductName.ToPreferredLanguage();
        public string CategoryName { get; set; }
        [Ignore]
        public string LocaleCategoryName => CategoryName.ToPreferredLanguage();
        public int Quantity { get; set; }
        public string UnitName { get; set; }
        [Ignore]
        public string LocaleUnitName => UnitName.ToPreferredLanguage();
        public double ProductAmount { get; set; }
        public double TotalAmount { get; set; }
        public string CurrentStatus { get; set; }
        [Ignore]
        public string LocaleCurrentStatus => CurrentStatus.ToPreferredLanguage();
        public string ProductImage { get; set; }
        /// <summary>
        /// Concatenation only: a base "B/" and a ProductImage of "x.jpg" give "B/x.jpg"; a null
        /// ProductImage gives just the base.
        /// </summary>
        [Ignore]
        public string ProductUrl => $"{Configuration.BaseImageUrl}{ProductImage}";
        public string UserId { get; set; }
        public string OrderType { get; set; }
        [Ignore]
        public string LocaleOrderType => OrderType.ToPreferredLanguage();
        public DateTime UpdatedDate { get; set; }
        public bool IsPremium { get; set; }
        public bool IsFree { get; set; }
        public bool IsReturnRequest { get; set; }
    }
}
