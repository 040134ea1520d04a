// Stand-in for the CalleRix server: the online payment page an order opens in the app's web view, invoices and invitation links.
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Http;

namespace CalleRixApi
{
    public static class PaymentEndpoints
    {
        public static void Map(Api api)
        {
            var s = api.S;

            // The page the create-order call returns for an online order: pay, or give up (also ?fail=1).
            api.Get("/Payment/Pay", c =>
            {
                var order = s.Orders.FirstOrDefault(o => o.OrderInfoId == c.Int("OrderId") && !o.IsCod);
                if (order == null)
                {
                    return Page("Payment", "<p>There is no such order.</p>", 404);
                }
                if (order.PaymentStatus == "Paid")
                {
                    return Results.Redirect($"/Payment/PaymentResponseMobile?OrderId={order.OrderInfoId}");
                }
                if (c.Q("fail") == "1")
                {
                    return Results.Redirect($"/Payment/Complete?OrderId={order.OrderInfoId}&fail=1");
                }
                if (order.Status != "PaymentPending")
                {
                    return Page("Payment", $"<p>Order {order.OrderNo} is not waiting for payment ({order.Status}). Please order again from your cart.</p>");
                }
                return Page($"Pay for {order.OrderNo}",
                    $"<p>Order {order.OrderNo}: Rs {Amount(order.Amount)}</p>" +
                    $"<p><a id=\"pay\" href=\"/Payment/Complete?OrderId={order.OrderInfoId}\">Pay Rs {Amount(order.Amount)}</a></p>" +
                    $"<p><a id=\"fail\" href=\"/Payment/Complete?OrderId={order.OrderInfoId}&amp;fail=1\">Cancel the payment</a></p>");
            });

            api.Get("/Payment/Complete", c =>
            {
                var order = s.Orders.FirstOrDefault(o => o.OrderInfoId == c.Int("OrderId") && !o.IsCod);
                if (order == null)
                {
                    return Page("Payment", "<p>There is no such order.</p>", 404);
                }
                if (order.Status == "PaymentPending")
                {
                    // A failed payment voids the order (the cart is kept): it leaves the user's order list.
                    var paid = c.Q("fail") != "1";
                    order.PaymentStatus = paid ? "Paid" : "Failed";
                    order.Status = paid ? "Confirmed" : "PaymentFailed";
                    order.Modified = DateTime.UtcNow;
                    s.Log($"Payment for {order.OrderNo}: {order.PaymentStatus}");
                    if (paid)
                    {
                        ShopEndpoints.Placed(s, order);
                    }
                    else
                    {
                        s.Forget("Order", order.UserId, order.OrderInfoId);
                    }
                }
                return Results.Redirect(order.PaymentStatus == "Paid"
                    ? $"/Payment/PaymentResponseMobile?OrderId={order.OrderInfoId}"
                    : $"/Payment/PaymentResponseFailed?OrderId={order.OrderInfoId}");
            });

            api.Get("/Payment/PaymentResponseMobile", c =>
            {
                var order = s.Orders.FirstOrDefault(o => o.OrderInfoId == c.Int("OrderId"));
                return order?.PaymentStatus == "Paid"
                    ? Page("Payment received", $"<p>Thank you. Rs {Amount(order.Amount)} received for {order.OrderNo}.</p>")
                    : Page("Payment", "<p>This order is not paid.</p>", 404);
            });

            api.Get("/Payment/PaymentResponseFailed", c =>
            {
                var order = s.Orders.FirstOrDefault(o => o.OrderInfoId == c.Int("OrderId"));
                return Page("Payment failed", $"<p>The payment for {order?.OrderNo} did not go through. Your cart is kept; you can order again.</p>");
            });

            api.Get("/Invoice/{name}", c =>
            {
                var number = (c.Http.Request.RouteValues["name"] as string ?? "").Replace(".html", "");
                var order = s.Orders.FirstOrDefault(o => o.OrderNo == number && o.ForDealer && o.Status != "Cancelled");
                if (order == null)
                {
                    return Page("Invoice", "<p>There is no such invoice.</p>", 404);
                }
                var rows = new StringBuilder();
                foreach (var line in order.Lines)
                {
                    rows.Append($"<tr><td>{Html(Store.En(s.Product(line.ProductId).Item.Name))}</td><td>{line.Quantity}</td><td>{Amount(line.Price)}</td><td>{Amount(line.Price * line.Quantity)}</td></tr>");
                }
                return Page($"Invoice {order.OrderNo}",
                    $"<p>{Html(s.NameOf(order.UserId))}, {Html(order.ShippingAddress)}, {Html(Store.En(s.Village(order.ShippingVillageId)?.Name))}</p>" +
                    $"<p>Date: {order.OrderDate:dd MMM yyyy}. Dealer: {Html(s.NameOf(order.DealerId))}. Payment: {(order.IsCod ? "cash on delivery" : order.PaymentStatus)}</p>" +
                    $"<table><tr><th>Product</th><th>Quantity</th><th>Price</th><th>Total</th></tr>{rows}</table><p>Total: Rs {Amount(order.Amount)}</p>");
            });

            api.Get("/Base/Index1", c =>
            {
                var chain = s.Chains.FirstOrDefault(x => x.ChainCode == c.Q("ChainCode"));
                return chain == null
                    ? Page("Invitation", "<p>This invitation is not valid.</p>", 404)
                    : Page("Join CalleRix", $"<p>{Html(s.NameOf(chain.UserId))} invites you to CalleRix. Register in the app with the invitation code {Html(chain.ChainCode)}.</p>");
            });
        }

        static string Amount(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        static string Html(string text) => WebUtility.HtmlEncode(text ?? "");

        static IResult Page(string title, string body, int status = 200)
        {
            return Results.Content($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{Html(title)}</title></head><body><h1>{Html(title)}</h1>{body}</body></html>", "text/html", Encoding.UTF8, status);
        }
    }
}
