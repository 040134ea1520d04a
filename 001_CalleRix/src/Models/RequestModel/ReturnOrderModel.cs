namespace CalleRix.Models.RequestModel
{
    using CalleRix.Models;

    /// <summary>
    /// Request side of a return. Its ids, reason, quantity and type mirror fields of
    /// OrderReturnInfoModel.
    /// </summary>
    public class ReturnOrderModel
    {
        public int OrderInfoId { get; set; }

        public int OrderLineId { get; set; }

        public int ProductId { get; set; }

        /// <summary>
        /// Gets or sets the type of the return.
        /// </summary>
        /// <value>
        /// The type of the return.
        /// </value>
        public int ReturnType { get; set; }

        public string ReasonToReturn { get; set; }

        public int Quantity { get; set; }

        /// <summary>
        /// Sent as a single string.
        /// </summary>
        public string Attachment { get; set; }
    }
}
