/*
 * Pairs an order list item with its product lines for ToDBOrderList.
 */
using CalleRix.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class OrderListResponce
    {
        public OrderListModel Item { get; set; }
        /// <summary>
        /// Newtonsoft.Json reads the JSON key OrderProduct into this property.
        /// </summary>
        [JsonProperty("OrderProduct")]
        public List<OrderListProduct> OrderListProduct { get; set; }
    }
}
