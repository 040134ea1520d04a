/*
 * Holds one exported order line for SQLite, keyed by OrderInfoId, with order, product, customer
 * and village columns. Each text column has an [Ignore]d Locale* view that is recomputed through
 * ToPreferredLanguage on every read.
 */
using System;
using CalleRix.Helpers;
using SQLite;

namespace CalleRix.Models
{
    public class ExportModel
    {
        /// <summary>
        /// Because OrderInfoId is the key, a table of these keeps at most one row per order,
        /// whatever ProductName it carries.
        /// </summary>
        [PrimaryKey]
        public int OrderInfoId { get; set; }
        public double OrderAmount { get; set; }
        public string OrderNo { get; set; }
        public string ShippingAddress { get; set; }
        [Ignore]
        public string LocaleShippingAddress => ShippingAddress.ToPreferredLanguage();
        public string ProductName { get; set; }
        [Ignore]
        public string LocaleProductName => ProductName.ToPreferredLanguage();
        public int ProductUnitQuantity { get; set; }
        public string CustomerName { get; set; }
        [Ignore]
        public string LocaleCustomerName => CustomerName.ToPreferredLanguage();
        public string CategoryName { get; set; }
        [Ignore]
        public string LocaleCategoryName => CategoryName.ToPreferredLanguage();
        public string UnitName { get; set; }
        [Ignore]
        public string LocaleUnitName => UnitName.ToPreferredLanguage();
        public int ProductQuantity { get; set; }
        public string VillageName { get; set; }
        [Ignore]
        public string LocaleVillageName => VillageName.ToPreferredLanguage();
        public DateTime OrderDate { get; set; }
        public int TotalRows { get; set; }
    }
}
