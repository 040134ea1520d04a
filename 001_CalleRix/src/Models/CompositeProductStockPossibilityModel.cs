/*
 * Describes a product together with a StockPossibility count, and has localized name, description
 * and category getters. It has no [PrimaryKey], unlike the other table models here. Price,
 * discount, actual price and total stock are kept as strings, so any arithmetic on them must parse
 * the text first.
 */
using System;
using SQLite;
using CalleRix.Helpers;
namespace CalleRix.Models
{
    public class CompositeProductStockPossibilityModel
    {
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
        public string Description { get; set; }
        [Ignore]
        public string LocaleDescription
        {
            get
            {
                return Description.ToPreferredLanguage();
            }
        }
        public string SKU { get; set; }
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
        [Ignore]
        public string LocaleCategoryName
        {
            get
            {
                return CategoryName.ToPreferredLanguage();
            }
        }
        /// <summary>
        /// These four values are strings, not numbers. Sorting or comparing them directly works on
        /// the text: "9" sorts after "10".
        /// </summary>
        public string Price { get; set; }
        public string DiscountInPerc { get; set; }
        public string ActualPrice { get; set; }
        public string TotalStock { get; set; }
        public bool IsComposite { get; set; }
        public int UnitId { get; set; }
        public int TotalSell { get; set; }
        public int Quantity { get; set; }
        public string FileUrl { get; set; }
        [Ignore]
        public string ImageUrl
        {
            get
            {
                // The image address is the base prefix followed by FileUrl. A null FileUrl leaves
                // only the prefix.
                return $"{Configuration.BaseImageUrl}{FileUrl}";
            }
        }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        public bool IsActive { get; set; }
        public string VideoUrl { get; set; }
        public int StockPossibility { get; set; }
        public int TotalRows { get; set; }
    }
}
