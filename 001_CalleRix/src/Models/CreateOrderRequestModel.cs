namespace CalleRix.Models
{
    /// <summary>
    ///     Create order request model class.
    /// </summary>
    public class CreateOrderRequestModel
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the order info identifier.
        /// </summary>
        /// <value>
        /// The order info identifier.
        /// </value>
        public int OrderInfoId { get; set; }

        /// <summary>
        /// Gets or sets the amount of the order.
        /// </summary>
        /// <value>
        /// The amount of the order.
        /// </value>
        public double OrderAmount { get; set; }

        /// <summary>
        /// Gets or sets the billing village identifier.
        /// </summary>
        /// <value>
        /// The billing village identifier.
        /// </value>
        public int  BillingVillageId { get; set; }

        /// <summary>
        /// Gets or sets the billing zip code.
        /// </summary>
        /// <value>
        /// The billing zip code.
        /// </value>
        public string BillingZipCode { get; set; }

        /// <summary>
        /// Gets or sets the billing address.
        /// </summary>
        /// <value>
        /// The billing address.
        /// </value>
        public string BillingAddress { get; set; }

        /// <summary>
        /// Gets or sets the shipping village identifier.
        /// </summary>
        /// <value>
        /// The shipping village identifier.
        /// </value>
        public int ShippingVillageId { get; set; }

        /// <summary>
        /// Gets or sets the shipping zip code.
        /// </summary>
        /// <value>
        /// The shipping zip code.
        /// </value>
        public string ShippingZipCode { get; set; }

        /// <summary>
        /// Gets or sets the shipping address.
        /// </summary>
        /// <value>
        /// The shipping address.
        /// </value>
        public string ShippingAddress { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is billing address.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is billing address; otherwise, <c>false</c>.
        /// </value>
        public bool IsBillingAddress { get; set; }

        /// <summary>
        /// Gets or sets the cart information identifier.
        /// </summary>
        /// <value>
        /// The cart information identifier.
        /// </value>
        public int CartInfoId { get; set; }

        /// <summary>
        /// This model holds one ProductId and one Quantity, so a single request describes at most
        /// one product.
        /// </summary>
        public int ProductId { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// ProductAmount and OrderAmount are double, so sums can carry binary rounding; for
        /// example, 0.1 + 0.2 gives 0.30000000000000004.
        /// </summary>
        public double ProductAmount { get; set; }
        #endregion
    }
}
