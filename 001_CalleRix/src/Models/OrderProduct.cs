namespace CalleRix.Models
{
    using System;
    using CalleRix.Helpers;
    using CalleRix.Utilities.Extensions;
    using SQLite;

    /// <summary>
    /// Order product class.
    /// </summary>
    public class OrderProduct
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the order line identifier.
        /// </summary>
        /// <value>
        /// The order line identifier.
        /// </value>
        public int OrderLineId { get; set; }

        /// <summary>
        /// Gets or sets the ordeer info identifier.
        /// </summary>
        /// <value>
        /// The order info identifier.
        /// </value>
        public int OrderInfoId { get; set; }

        /// <summary>
        /// Gets or sets the product identifier.
        /// </summary>
        /// <value>
        /// The product identifier.
        /// </value>
        public int ProductId { get; set; }

        /// <summary>
        /// Gets or sets the order no.
        /// </summary>
        /// <value>
        /// The order no.
        /// </value>
        public string OrderNo { get; set; }

        /// <summary>
        /// Gets or sets the name of the item.
        /// </summary>
        /// <value>
        /// The name of the item.
        /// </value>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets the locale product name.
        /// </summary>
        /// <value>
        /// The locale product name.
        /// </value>
        [Ignore]
        public string LocaleProductName
        {
            // Only the Locale* properties and ProductUrl are marked Ignore. Every other property,
            // including the amounts and the IsPremium and IsFree flags, becomes a column when this
            // type is stored with SQLite.
            get
            {
                // Computed from ProductName on every read and never stored.
                return ProductName.ToPreferredLanguage();
            }
        }


        /// <summary>
        /// Gets or sets the name of the category.
        /// </summary>
        /// <value>
        /// The name of the category.
        /// </value>
        public string CategoryName { get; set; }

        /// <summary>
        /// Gets the locale category name.
        /// </summary>
        /// <value>
        /// The locale category name.
        /// </value>
        [Ignore]
        public string LocaleCategoryName
        {
            get
            {
                // Computed from CategoryName on every read. Sort or group on CategoryName, since
                // this text may vary.
                return CategoryName.ToPreferredLanguage();
            }
        }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>
        /// The quantity.
        /// </value>
        public int Quantity { get; set; }

        /// <summary>
        /// Gets or sets the product amount.
        /// </summary>
        /// <value>
        /// The product amount.
        /// </value>
        public double ProductAmount { get; set; }

        /// <summary>
        /// Gets or sets the total amount.
        /// </summary>
        /// <value>
        /// The total amount.
        /// </value>
        public double TotalAmount { get; set; }

        /// <summary>
        /// Gets or sets the current status.
        /// </summary>
        /// <value>
        /// The current status.
        /// </value>
        public string CurrentStatus { get; set; }

        /// <summary>
        /// Gets the locale current status.
        /// </summary>
        /// <value>
        /// The locale current status.
        /// </value>
        [Ignore]
        public string LocaleCurrentStatus
        {
            get
            {
                // Status text is translated like a name. Logic that tests the status should use
                // CurrentStatus, not this displayed value.
                return CurrentStatus.ToPreferredLanguage();
            }
        }

        /// <summary>
        /// Gets or sets the product image.
        /// </summary>
        /// <value>
        /// The product image.
        /// </value>
        public string ProductImage { get; set; }

        /// <summary>
        /// Gets the product image URL.
        /// </summary>
        /// <value>
        /// The product image URL.
        /// </value>
        [Ignore]
        public string ProductUrl
        {
            get
            {
                // ProductImage is appended to BaseImageUrl with no separator added. A null
                // ProductImage yields BaseImageUrl alone.
                return string.Format("{0}{1}", Configuration.BaseImageUrl, ProductImage);
            }
        }

        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        public String UserId { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is premium.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is premium; otherwise, <c>false</c>.
        /// </value>
        public bool IsPremium { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is free.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is free; otherwise, <c>false</c>.
        /// </value>
        public bool IsFree { get; set; }
        #endregion
    }
}
