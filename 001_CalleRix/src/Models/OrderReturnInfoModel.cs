namespace CalleRix.Models
{
    using System;
    using CalleRix.Utilities.Extensions;
    using CalleRix.Helpers;
    using CalleRix.Models.RequestModel;
    using Newtonsoft.Json;
    using SQLite;
    /// <summary>
    /// Return request cached in SQLite by ReturnRequestId. The Locale* getters are computed on each
    /// read and not stored.
    /// </summary>
    public class OrderReturnInfoModel
    {
        #region public properties
        /// <summary>
        /// Gets or sets the return request identifier.
        /// </summary>
        /// <value>The return request identifier.</value>      
        [PrimaryKey]
        public int ReturnRequestId { get; set; }
        /// <summary>
        /// Gets or sets the order number.
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// Gets or sets the order information identifier.
        /// </summary>
        /// <value>The order information identifier.</value>
        public int OrderInfoId { get; set; }

        /// <summary>
        /// Gets or sets the order line identifier.
        /// </summary>
        /// <value>The order line identifier.</value>
        public int OrderLineId { get; set; }


        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>The user identifier.</value>
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the dealer identifier.
        /// </summary>
        /// <value>The dealer identifier.</value>
        public string DealerId { get; set; }

        /// <summary>
        /// Gets or sets the product identifier.
        /// </summary>
        /// <value>The product identifier.</value>
        public int ProductId { get; set; }


        /// <summary>
        /// Gets or sets the order date.
        /// </summary>
        /// <value>The order date.</value>
        public DateTime OrderDate { get; set; }

        /// <summary>
        /// Gets or sets the reason to reject.
        /// </summary>
        /// <value>The reason to reject.</value>
        public string ReasonToReject { get; set; }

        /// <summary>
        /// Gets the locale reason to reject.
        /// </summary>
        /// <value>The locale reason to reject.</value>
        [Ignore]
        public string LocaleReasonToReject
        {
            // Recomputed on every read; nothing is cached on the instance.
            get { return ReasonToReject.ToPreferredLanguage(); }
        }

        /// <summary>
        /// Gets or sets the reason to return.
        /// </summary>
        /// <value>The reason to return.</value>
        public string ReasonToReturn { get; set; }

        /// <summary>
        /// Gets the locale reason to return.
        /// </summary>
        /// <value>The locale reason to return.</value>
        [Ignore]
        public string LocaleReasonToReturn
        {
            get
            {
                return ReasonToReturn.ToPreferredLanguage();
            }
        }

        /// <summary>
        /// Gets or sets the request date.
        /// </summary>
        /// <value>The request date.</value>
        public DateTime RequestDate { get; set; }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>The quantity.</value>
        public int Quantity { get; set; }

        /// <summary>
        /// Gets or sets the name of the product.
        /// </summary>
        /// <value>The name of the product.</value>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets the locale product name.
        /// </summary>
        /// <value>The locale product name.</value>
        [Ignore]
        public string LocaleProductName
        {
            get
            {
                return ProductName.ToPreferredLanguage();
            }
        }

        /// <summary>
        /// Gets or sets the name of the inner product.
        /// </summary>
        /// <value>The name of the inner product.</value>
        public string InnerProductName { get; set; }

        /// <summary>
        /// Gets the locale inner product name.
        /// </summary>
        /// <value>The locale inner product name.</value>
        [Ignore]
        public string LocaleInnerProductName
        {
            get
            {
                return InnerProductName.ToPreferredLanguage();
            }
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public string Status { get; set; }

        /// <summary>
        /// Gets the locale status.
        /// </summary>
        /// <value>The locale status.</value>
        [Ignore]
        public string LocaleStatus
        {
            get
            {
                return Status.ToPreferredLanguage();
            }
        }

        /// <summary>
        /// Gets or sets the type of the return.
        /// </summary>
        /// <value>The type of the return.</value>
        public int ReturnType { get; set; }

        /// <summary>
        /// Gets or sets the attachment count.
        /// </summary>
        /// <value>The attachment count.</value>
        public int AttachmentCount { get; set; }

        /// <summary>
        /// Gets or sets the total rows.
        /// </summary>
        /// <value>The total rows.</value>
        public int TotalRows { get; set; }
        #endregion

    }
}
