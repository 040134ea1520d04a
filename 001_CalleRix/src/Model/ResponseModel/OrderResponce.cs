/*
 * Pairs an order with its product lines, which ToDBOrder copies into OrderProductItem.
 */
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class OrderResponce
    {
        public OrderModel Item { get; set; }
        public List<OrderProduct> OrderProduct { get; set; }
    }
}
