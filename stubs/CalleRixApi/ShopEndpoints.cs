// Stand-in for the CalleRix server: products, top products, cart, orders (COD and online), cancel, receipt, returns, invoices.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalleRix.Models;
using CalleRix.Models.RequestModel;

namespace CalleRixApi
{
    public static class ShopEndpoints
    {
        public static void Map(Api api)
        {
            var s = api.S;

            #region Products

            api.Get("/Product", c =>
            {
                IEnumerable<ProductRecord> rows = s.Products;
                var id = c.Int("id");
                var orderInfoId = c.Int("OrderInfoId");
                if (id != 0)
                {
                    if (s.Product(id) == null)
                    {
                        return Api.Fail("This product is no longer available.");
                    }
                    rows = rows.Where(x => x.Item.Id == id);
                }
                else if (orderInfoId != 0)
                {
                    var order = s.Orders.FirstOrDefault(o => o.OrderInfoId == orderInfoId && (o.UserId == c.UserId || o.DealerId == c.UserId));
                    if (order == null)
                    {
                        return Api.Fail("Order not found.");
                    }
                    rows = rows.Where(x => order.Lines.Any(l => l.ProductId == x.Item.Id));
                }
                else if (c.Q("isCombo") != null)
                {
                    rows = rows.Where(x => x.Item.IsComposite == c.Bool("isCombo"));
                }
                return Api.Page(c, rows.OrderByDescending(x => x.Item.CreatedDate), x => x.Modified, x => x.Item.CreatedDate, x => ProductShape(s, x, c.UserId));
            });

            api.Get("/Product/TopProduct", c =>
            {
                var from = c.Date("since") ?? s.Now.Date.AddDays(-15);
                var to = (c.Date("earlierThan") ?? s.Now.Date).Date.AddDays(1);
                var sold = s.Orders.Where(o => o.Status != "Cancelled" && o.OrderType == "Order" && o.OrderDate >= from && o.OrderDate < to)
                    .SelectMany(o => o.Lines).GroupBy(l => l.ProductId).Select(g => new { ProductId = g.Key, Quantity = g.Sum(l => l.Quantity) })
                    .OrderByDescending(x => x.Quantity).Take(c.Int("limit", 10));
                return Api.Ok(sold.Select(x =>
                {
                    var product = s.Product(x.ProductId).Item;
                    return new DashboardProductModel { ProductId = product.Id, Name = product.Name, TotalQTY = x.Quantity, FileUrl = product.FileUrl, IsComposite = product.IsComposite, CreatedDate = product.CreatedDate, IsPremium = product.IsPremium };
                }).ToList());
            });

            #endregion

            #region Cart

            api.Get("/CartProduct", c =>
            {
                var cart = Cart(s, c.UserId);
                var total = cart.Lines.Sum(l => Store.Price(s.Product(l.Key).Item) * l.Value);
                return Api.Ok(cart.Lines.Select(l =>
                {
                    var product = s.Product(l.Key);
                    var item = new CartModel { ProductId = l.Key, CartInfoId = cart.CartInfoId, Quantity = l.Value, ProductAmmount = Store.Price(product.Item), ProductName = product.Item.Name, TotalAmmount = total };
                    return new { Item = item, Files = product.Files.FirstOrDefault() ?? new AttachmentFiles { RefId = l.Key, FileUrl = product.Item.FileUrl } };
                }).ToList());
            });

            api.Post("/CartProduct", c =>
            {
                var product = s.Product(c.Int("ProductId"));
                if (product == null)
                {
                    return Api.Fail("This product is no longer available.");
                }
                var cart = Cart(s, c.UserId);
                if (c.Bool("IsRemove"))
                {
                    cart.Lines.Remove(product.Item.Id);
                    return Api.Ok(true);
                }
                var quantity = c.Int("Quantity");
                if (quantity < 1)
                {
                    return Api.Fail("Please choose a quantity of at least 1.");
                }
                if (int.TryParse(product.Item.TotalStock, out var stock) && quantity > stock)
                {
                    return Api.Fail($"Only {stock} left in stock.");
                }
                cart.Lines[product.Item.Id] = quantity;
                return Api.Ok(true);
            });

            #endregion

            #region Orders

            api.Get("/Order/IsDealerAvailable", c => Api.Ok(s.DealerFor(c.Int("villageId")) != null));

            api.Post("/Order/Order", c => CreateOrder(s, c));

            api.Get("/Order/UserOrderList", c => Api.Page(c, s.Orders.Where(o => o.UserId == c.UserId && o.Status != "PaymentFailed").OrderByDescending(o => o.OrderDate), o => o.Modified, o => o.OrderDate,
                o => new { Item = OrderShape(s, o), OrderProduct = o.Lines.Select(l => LineShape(s, o, l)).ToList() }, "Order"));

            api.Get("/Order/UserProductOrderList", c => Api.Page(c, s.Orders.Where(o => o.UserId == c.UserId && o.Status != "PaymentFailed").OrderByDescending(o => o.OrderDate).SelectMany(o => o.Lines.Select(l => (o, l))),
                x => x.o.Modified, x => x.o.OrderDate, x => new { Item = OrderLineShape(s, x.o, x.l), OrderProduct = s.Product(x.l.ProductId).Files.Select(f => new OrderListProduct { ProductId = x.l.ProductId, ProductFilesId = f.RefId, FileUrl = f.FileUrl, FileSize = f.size }).ToList() }));

            api.Get("/Order/OrderInfo", c =>
            {
                var order = Visible(s, c, c.Int("OrderInfoId"));
                if (order == null)
                {
                    return Api.Fail("Order not found.");
                }
                return Api.Ok(order.Lines.Select(l =>
                {
                    var product = s.Product(l.ProductId);
                    var item = Store.Clone(product.Item);
                    var info = new OrderInfoModel
                    {
                        ProductId = item.Id, Name = item.Name, Description = item.Description, SKU = item.SKU, CategoryId = item.CategoryId, CategoryName = item.CategoryName,
                        Price = l.Price, DiscountInPerc = double.Parse(item.DiscountInPerc, CultureInfo.InvariantCulture), ActualPrice = double.Parse(item.ActualPrice, CultureInfo.InvariantCulture),
                        TotalStock = item.TotalStock, IsComposite = item.IsComposite, UnitId = item.UnitId, UnitName = item.UnitName, Quantity = l.Quantity, FileUrl = item.FileUrl,
                        CreatedDate = item.CreatedDate, UpdatedDate = item.UpdatedDate, VideoUrl = item.VideoUrl, IsPremium = item.IsPremium, IsFree = item.IsFree
                    };
                    return new { Item = info, Files = product.Files, Content = product.Content };
                }).ToList());
            });

            api.Post("/Order/CancelOrder", c =>
            {
                var order = s.Orders.FirstOrDefault(o => o.OrderInfoId == c.Int("OrderInfoId") && o.UserId == c.UserId && o.Status != "PaymentFailed");
                string refusal = null;
                if (order == null)
                {
                    refusal = "Order not found.";
                }
                else if (order.Status == "Cancelled")
                {
                    refusal = "This order is already cancelled.";
                }
                else if (order.Status != "Confirmed" && order.Status != "PaymentPending")
                {
                    refusal = "This order has already been dispatched and cannot be cancelled.";
                }
                else if (string.IsNullOrWhiteSpace(c.Q("ReasonToCancel")))
                {
                    refusal = "Please give a reason to cancel.";
                }
                if (refusal != null)
                {
                    return Api.Fail(refusal, refusal);
                }
                order.Status = "Cancelled";
                order.CancelReason = c.Q("ReasonToCancel");
                order.Modified = DateTime.UtcNow;
                if (order.DealerId != null && order.ForDealer)
                {
                    s.Notify(order.DealerId, "Order cancelled", $"{order.OrderNo} was cancelled: {order.CancelReason}", "OrderStatus");
                }
                return Api.Ok($"Your order {order.OrderNo} has been cancelled." + (c.Bool("CanDeductCharge") ? " A cancellation charge may be deducted from the refund." : ""));
            });

            api.Put("/Order/UserOrderReceivedConfirmation", c =>
            {
                var order = Visible(s, c, c.Int("OrderInfoId"));
                if (order == null)
                {
                    return Api.Fail("Order not found.");
                }
                if (order.Status != "Delivered")
                {
                    return Api.Fail("This order has not been delivered yet.");
                }
                order.Status = "CustomerConfirm";
                order.Modified = DateTime.UtcNow;
                return Api.Ok(true);
            });

            api.Post("/Order/ReturnOrder", c =>
            {
                var requests = c.Json<List<ReturnOrderModel>>() ?? new List<ReturnOrderModel>();
                if (requests.Count == 0)
                {
                    return Api.Fail("Please choose what to return.");
                }
                foreach (var request in requests)
                {
                    var order = s.Orders.FirstOrDefault(o => o.OrderInfoId == request.OrderInfoId && o.UserId == c.UserId);
                    var line = order?.Lines.FirstOrDefault(l => l.OrderLineId == request.OrderLineId || (request.OrderLineId == 0 && l.ProductId == request.ProductId));
                    if (line == null)
                    {
                        return Api.Fail("Order not found.");
                    }
                    if (order.Status != "Delivered" && order.Status != "CustomerConfirm")
                    {
                        return Api.Fail("Only delivered orders can be returned.");
                    }
                    if (line.ReturnRequested)
                    {
                        return Api.Fail("A return has already been requested for this product.");
                    }
                    if (!s.Product(line.ProductId).Item.CanReturnRequest)
                    {
                        return Api.Fail("This product cannot be returned.");
                    }
                    if (request.Quantity < 1 || request.Quantity > line.Quantity)
                    {
                        return Api.Fail($"You can return 1 to {line.Quantity} of this product.");
                    }
                    if (s.ReturnTypes.All(x => x.Id != request.ReturnType))
                    {
                        return Api.Fail("Please choose why you return it.");
                    }
                }
                foreach (var request in requests)
                {
                    var order = s.Orders.First(o => o.OrderInfoId == request.OrderInfoId);
                    var line = order.Lines.First(l => l.OrderLineId == request.OrderLineId || (request.OrderLineId == 0 && l.ProductId == request.ProductId));
                    var id = s.NextId("Return");
                    line.ReturnRequested = true;
                    order.Modified = DateTime.UtcNow;
                    s.Returns.Add(new ReturnRecord
                    {
                        MainOrderInfoId = 100000 + id,
                        Status = "Requested",
                        Modified = DateTime.UtcNow,
                        Item = new OrderReturnInfoModel
                        {
                            ReturnRequestId = id, OrderNo = order.OrderNo, OrderInfoId = order.OrderInfoId, OrderLineId = line.OrderLineId, UserId = order.UserId, DealerId = order.DealerId,
                            ProductId = line.ProductId, OrderDate = order.OrderDate, ReasonToReturn = request.ReasonToReturn, RequestDate = s.Now, Quantity = request.Quantity,
                            ProductName = s.Product(line.ProductId).Item.Name, Status = "Requested", ReturnType = request.ReturnType,
                            InnerProductName = request.ProductId != 0 && request.ProductId != line.ProductId ? s.Product(request.ProductId)?.Item.Name : null,
                            AttachmentCount = string.IsNullOrWhiteSpace(request.Attachment) ? 0 : request.Attachment.Split(',').Length
                        }
                    });
                    s.Notify(order.DealerId, "Return requested", $"{order.OrderNo}: {request.Quantity} to pick up", "OrderStatus");
                }
                return Api.Ok(true);
            });

            api.Get("/Order/OrderReturnInfo", c => Api.Page(c,
                s.Returns.Where(r => r.Item.OrderInfoId == c.Int("OrderInfoId") && (c.Int("OrderLineId") == 0 || r.Item.OrderLineId == c.Int("OrderLineId")) && (r.Item.UserId == c.UserId || r.Item.DealerId == c.UserId)),
                r => r.Modified, r => r.Item.RequestDate, r => ReturnShape(r)));

            api.Get("/Order/GetInvoice", c =>
            {
                var order = Visible(s, c, c.Int("OrderId"));
                if (order == null)
                {
                    return Api.Fail("Order not found.");
                }
                if (!order.ForDealer || order.Status == "Cancelled")
                {
                    return Api.Fail("There is no invoice for this order.");
                }
                return Api.Ok($"{c.BaseUrl}Invoice/{order.OrderNo}.html");
            });

            #endregion
        }

        #region Shapes and shared steps

        public static CartRecord Cart(Store s, string userId)
        {
            if (!s.Carts.TryGetValue(userId, out var cart))
            {
                cart = s.Carts[userId] = new CartRecord { CartInfoId = s.NextId("Cart") };
            }
            return cart;
        }

        static object ProductShape(Store s, ProductRecord p, string userId)
        {
            var item = Store.Clone(p.Item);
            item.CartQuantity = userId != null && s.Carts.TryGetValue(userId, out var cart) && cart.Lines.TryGetValue(item.Id, out var quantity) ? quantity : 0;
            return new { Item = item, Files = p.Files, Content = p.Content };
        }

        /// <summary>
        /// An order the caller may see: one they placed or one given to them to deliver.
        /// </summary>
        public static OrderRecord Visible(Store s, Call c, int orderInfoId)
        {
            return s.Orders.FirstOrDefault(o => o.OrderInfoId == orderInfoId && (o.UserId == c.UserId || o.DealerId == c.UserId));
        }

        static object CreateOrder(Store s, Call c)
        {
            var isCod = c.Bool("IsCOD");
            var request = c.Json<CreateOrderRequestModel>() ?? new CreateOrderRequestModel();
            var cart = Cart(s, c.UserId);
            var lines = new List<OrderLine>();
            var fromCart = false;
            if (request.CartInfoId != 0 || (request.ProductId == 0 && request.OrderInfoId == 0))
            {
                if (request.CartInfoId != 0 && request.CartInfoId != cart.CartInfoId)
                {
                    return Api.Fail("This cart has already been ordered.");
                }
                lines.AddRange(cart.Lines.Select(l => new OrderLine { ProductId = l.Key, Quantity = l.Value }));
                fromCart = true;
            }
            else if (request.ProductId != 0)
            {
                lines.Add(new OrderLine { ProductId = request.ProductId, Quantity = Math.Max(1, request.Quantity) });
            }
            else
            {
                var previous = s.Orders.FirstOrDefault(o => o.OrderInfoId == request.OrderInfoId && o.UserId == c.UserId);
                lines.AddRange(previous?.Lines.Select(l => new OrderLine { ProductId = l.ProductId, Quantity = l.Quantity }) ?? Enumerable.Empty<OrderLine>());
            }
            if (lines.Count == 0 || lines.Any(l => s.Product(l.ProductId) == null))
            {
                return Api.Fail("Your cart is empty.");
            }
            if (s.Village(request.ShippingVillageId) == null)
            {
                return Api.Fail("Please select the village to deliver to.");
            }
            var dealer = s.DealerFor(request.ShippingVillageId);
            if (dealer == null)
            {
                return Api.Fail("No dealer in this region");
            }
            foreach (var line in lines)
            {
                line.OrderLineId = s.NextId("OrderLine");
                line.Price = Store.Price(s.Product(line.ProductId).Item);
            }
            var amount = lines.Sum(l => l.Price * l.Quantity);
            if (request.OrderAmount > 0 && Math.Abs(request.OrderAmount - amount) > 0.01)
            {
                return Api.Fail($"The order amount is now {amount.ToString(CultureInfo.InvariantCulture)}. Please check your cart.");
            }
            var id = s.NextId("Order");
            var order = new OrderRecord
            {
                OrderInfoId = id, OrderNo = Store.OrderNumber(id), UserId = c.UserId, DealerId = dealer.User.UserId, IsCod = isCod,
                Status = isCod ? "Confirmed" : "PaymentPending", PaymentStatus = "Pending", OrderDate = s.Now, Modified = DateTime.UtcNow,
                VerificationCode = Random.Shared.Next(1000, 10000), ShippingVillageId = request.ShippingVillageId, ShippingZipCode = request.ShippingZipCode,
                ShippingAddress = request.ShippingAddress, IsBillingAddress = request.IsBillingAddress, CartInfoId = fromCart ? cart.CartInfoId : 0, Lines = lines
            };
            order.BillingVillageId = request.IsBillingAddress || request.BillingVillageId == 0 ? order.ShippingVillageId : request.BillingVillageId;
            order.BillingZipCode = request.IsBillingAddress || request.BillingVillageId == 0 ? order.ShippingZipCode : request.BillingZipCode;
            order.BillingAddress = request.IsBillingAddress || request.BillingVillageId == 0 ? order.ShippingAddress : request.BillingAddress;
            s.Orders.Add(order);
            if (isCod)
            {
                Placed(s, order);
                return Api.Ok(new OrderNumberModel { status = "Success", OrderNumber = order.OrderNo });
            }
            s.Log($"Payment page for {order.OrderNo}: {c.BaseUrl}Payment/Pay?OrderId={order.OrderInfoId}");
            return Api.Ok(new OrderNumberModel { status = $"{c.BaseUrl}Payment/Pay?OrderId={order.OrderInfoId}", OrderNumber = order.OrderNo });
        }

        /// <summary>
        /// An order is placed (COD at once, online once paid): the cart it came from is emptied and both sides are told.
        /// </summary>
        public static void Placed(Store s, OrderRecord order)
        {
            if (order.CartInfoId != 0 && s.Carts.TryGetValue(order.UserId, out var cart) && cart.CartInfoId == order.CartInfoId)
            {
                s.Carts[order.UserId] = new CartRecord { CartInfoId = s.NextId("Cart") };
            }
            var customer = s.UserById(order.UserId);
            s.Notify(order.UserId, "Order placed", $"Your order {order.OrderNo} of Rs {order.Amount.ToString(CultureInfo.InvariantCulture)} is confirmed.", "OrderStatus");
            s.Notify(order.DealerId, "New order", $"{order.OrderNo} from {customer?.Name} to deliver.", "DealerExport");
            s.Sms(customer?.User.Mobile, $"Your order {order.OrderNo} is confirmed. Give the code {order.VerificationCode} to the dealer on delivery.");
        }

        /// <summary>
        /// A member of an invitation chain has bought: the chain counts the member as done.
        /// </summary>
        public static void MarkPurchased(Store s, string userId)
        {
            var mobile = s.UserById(userId)?.User.Mobile;
            foreach (var chain in s.Chains)
            {
                foreach (var member in chain.Members.Where(m => m.Mobile == mobile && m.ProductStatus != "Done"))
                {
                    member.ProductStatus = "Done";
                    chain.Modified = DateTime.UtcNow;
                }
            }
        }

        public static OrderModel OrderShape(Store s, OrderRecord o)
        {
            var customer = s.UserById(o.UserId);
            var dealer = s.UserById(o.DealerId);
            var first = s.Product(o.Lines[0].ProductId).Item;
            return new OrderModel
            {
                OrderInfoId = o.OrderInfoId, UserId = o.UserId, OrderNo = o.OrderNo, OrderDate = o.OrderDate, OrderAmount = o.Amount, CurrentStatus = o.Status,
                PaymentBy = o.IsCod ? "Cash" : "Online", PaymentMode = o.IsCod ? "COD" : "Online", BillingVillageId = o.BillingVillageId, BillingZipCode = o.BillingZipCode,
                BillingAddress = o.BillingAddress, ShippingVillageId = o.ShippingVillageId, ShippingZipCode = o.ShippingZipCode, ShippingAddress = o.ShippingAddress,
                IsBillingAddress = o.IsBillingAddress, CustomerName = customer?.Name, DealerId = o.DealerId, DealerName = dealer?.Name, VillageId = o.ShippingVillageId,
                DealerVillageName = dealer == null ? null : s.Village(dealer.User.VillageId)?.Name, PaymentStatus = o.PaymentStatus, ProductId = first.Id, ProductName = first.Name,
                ProductNo = first.SKU, TotalOrderItem = o.Lines.Sum(l => l.Quantity), Verificationcode = o.VerificationCode, Email = customer?.User.Email,
                PhoneNumber = customer?.User.Mobile, IsPremium = first.IsPremium, IsFree = o.OrderType == "Gift Redeem"
            };
        }

        static OrderProduct LineShape(Store s, OrderRecord o, OrderLine l)
        {
            var product = s.Product(l.ProductId).Item;
            return new OrderProduct
            {
                OrderLineId = l.OrderLineId, OrderInfoId = o.OrderInfoId, ProductId = l.ProductId, OrderNo = o.OrderNo, ProductName = product.Name, CategoryName = product.CategoryName,
                Quantity = l.Quantity, ProductAmount = l.Price, TotalAmount = l.Price * l.Quantity, CurrentStatus = o.Status, ProductImage = product.FileUrl, UserId = o.UserId,
                IsPremium = product.IsPremium, IsFree = o.OrderType == "Gift Redeem"
            };
        }

        static OrderListModel OrderLineShape(Store s, OrderRecord o, OrderLine l)
        {
            var product = s.Product(l.ProductId).Item;
            return new OrderListModel
            {
                OrderLineId = l.OrderLineId, OrderInfoId = o.OrderInfoId, ProductId = l.ProductId, OrderNo = o.OrderNo, ProductName = product.Name, CategoryName = product.CategoryName,
                Quantity = l.Quantity, ProductAmount = l.Price, TotalAmount = l.Price * l.Quantity, CurrentStatus = o.Status, OrderType = o.OrderType, UserId = o.UserId,
                ProductImage = product.FileUrl, UpdatedDate = o.Modified.ToLocalTime(), IsReturnRequest = l.ReturnRequested, IsPremium = product.IsPremium, IsFree = o.OrderType == "Gift Redeem"
            };
        }

        public static OrderReturnInfoModel ReturnShape(ReturnRecord r)
        {
            var item = Store.Clone(r.Item);
            item.Status = r.Status;
            return item;
        }

        #endregion
    }
}
