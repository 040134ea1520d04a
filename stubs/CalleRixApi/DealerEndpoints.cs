// Stand-in for the CalleRix server: dealers (stock, kit possibilities, imports, exports, orders to deliver, COD, ledger, challans).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalleRix.Helpers;
using CalleRix.Models;
using Newtonsoft.Json;

namespace CalleRixApi
{
    public static class DealerEndpoints
    {
        const string DealersOnly = "This is for dealers only.";

        public static void Map(Api api)
        {
            MapStock(api);
            MapOrders(api);
            MapCod(api);
            MapChallans(api);
        }

        static void MapStock(Api api)
        {
            var s = api.S;

            api.Get("/Dealer", c =>
            {
                var user = s.UserById(c.Q("profileId")) ?? c.User;
                var dealers = s.Users.Where(u => u.IsDealer && u.Served.Contains(user.User.VillageId)).ToList();
                return Api.Page(c, dealers.Count > 0 ? dealers : s.Users.Where(u => u.IsDealer).ToList(), null, null, u =>
                {
                    var village = s.Village(u.User.VillageId);
                    return new DealerModel
                    {
                        Id = u.User.UserId, FirstName = u.User.FirstName, LastName = u.User.LastName, FullName = u.Name, Email = u.User.Email, PhoneNumber = u.User.Mobile,
                        UserName = u.User.Mobile, RoleName = "Dealer", RoleId = "2", VillageId = u.User.VillageId, Address = u.User.Address, ProfileImage = u.User.ProfileImage,
                        Latitude = double.Parse(village.Lat, CultureInfo.InvariantCulture), Longitude = double.Parse(village.Long, CultureInfo.InvariantCulture),
                        VillageName = village.Name, DepositAmount = u.User.DepositAmount, ZipCode = u.User.Zipcode, DealerTotalStockAmmount = StockValue(s, u.User.UserId)
                    };
                });
            });

            api.Get("/Dealer/Product", c =>
            {
                if (!c.User.IsDealer)
                {
                    return Api.Fail(DealersOnly);
                }
                var stock = s.Stock(c.UserId);
                var total = StockValue(s, c.UserId);
                return Api.Page(c, stock.Where(x => x.Value.Received > 0).OrderBy(x => x.Key), null, null, x =>
                {
                    var product = s.Product(x.Key);
                    var price = double.Parse(product.Item.ActualPrice, CultureInfo.InvariantCulture);
                    return new DealerProductModel
                    {
                        DealerInfoId = int.Parse(c.UserId, CultureInfo.InvariantCulture), UserId = c.UserId, ProductId = x.Key, ProductName = product.Item.Name, CategoryName = product.Item.CategoryName,
                        ProductTotalStock = x.Value.Received, DealerAvailableStock = x.Value.Available, LastStockUpdated = x.Value.LastUpdated, FileUrl = product.Item.FileUrl,
                        VideoUrl = product.Item.VideoUrl, TotalStock = x.Value.Received, ExportedStock = x.Value.Exported, OnGoingOrderStock = x.Value.OnGoing,
                        DealerProductFiles = product.Files, ActualPrice = price, DealerStockAmmount = price * x.Value.Available, DealerTotalStockAmmount = total
                    };
                });
            });

            api.Get("/Dealer/CompositeProductStockPosibility", c =>
            {
                if (!c.User.IsDealer)
                {
                    return Api.Fail(DealersOnly);
                }
                var stock = s.Stock(c.UserId);
                return Api.Page(c, s.Products.Where(p => p.Item.IsComposite), null, null, p =>
                {
                    var item = p.Item;
                    return new CompositeProductStockPossibilityModel
                    {
                        ProductId = item.Id, Name = item.Name, Description = item.Description, SKU = item.SKU, CategoryId = item.CategoryId, CategoryName = item.CategoryName,
                        Price = item.Price, DiscountInPerc = item.DiscountInPerc, ActualPrice = item.ActualPrice, TotalStock = item.TotalStock, IsComposite = true, UnitId = item.UnitId,
                        TotalSell = int.Parse(item.TotalSell, CultureInfo.InvariantCulture), Quantity = p.Content.Sum(x => x.Quantity), FileUrl = item.FileUrl, CreatedDate = item.CreatedDate,
                        UpdatedDate = item.UpdatedDate, IsActive = true, VideoUrl = item.VideoUrl,
                        StockPossibility = p.Content.Select(x => Math.Max(0, stock[x.ContentProductsId].Available) / x.Quantity).DefaultIfEmpty(0).Min()
                    };
                });
            });

            api.Post("/Dealer/StockRequest", c =>
            {
                if (!c.User.IsDealer)
                {
                    return Api.Fail(DealersOnly);
                }
                var id = c.Int("DealerStockImportId");
                var status = c.Q("Status");
                if (id == 0)
                {
                    if (s.Product(c.Int("ProductId")) == null || s.Product(c.Int("ProductId")).Item.IsComposite || c.Int("StockAdded") < 1)
                    {
                        return Api.Fail("Please choose a product and a quantity.");
                    }
                    var import = new ImportListModel { DealerStockImportId = s.NextId("Import"), UserId = c.UserId, ProductId = c.Int("ProductId"), StockAdded = c.Int("StockAdded"), Status = "Request Initiated", Comment = c.Q("Comment"), Date = s.Now, CreatedDate = s.Now };
                    s.FillImport(import);
                    s.Imports.Add(new ImportRecord { Item = import, Modified = DateTime.UtcNow });
                    return Api.Ok("Your stock request has been sent.");
                }
                var record = s.Imports.FirstOrDefault(x => x.Item.DealerStockImportId == id && x.Item.UserId == c.UserId);
                if (record == null)
                {
                    return Api.Fail("Stock entry not found.");
                }
                if (status != "Stock Received")
                {
                    return Api.Fail("Only the receipt of a dispatched stock can be confirmed.");
                }
                if (record.Item.Status != "Dispatch")
                {
                    return Api.Fail("This stock has not been dispatched, or was already received.");
                }
                record.Item.Status = status;
                record.Item.Date = s.Now;
                record.Modified = DateTime.UtcNow;
                return Api.Ok($"{record.Item.StockAdded} added to your stock.");
            });

            api.Get("/Dealer/DashboardCount", c =>
            {
                if (!c.User.IsDealer)
                {
                    return Api.Fail(DealersOnly);
                }
                var from = c.Date("fromdate") ?? s.Now.Date;
                var to = (c.Date("todate") ?? s.Now.Date).Date.AddDays(1);
                var orders = s.Orders.Where(o => o.DealerId == c.UserId && o.ForDealer && o.Status != "Cancelled").ToList();
                return Api.Ok(new DashboardCount
                {
                    TotalOrder = orders.Count(o => o.OrderDate >= from && o.OrderDate < to),
                    TotalOrderDelivered = orders.Count(o => o.DeliveredDate >= from && o.DeliveredDate < to),
                    TotalImport = s.Imports.Where(x => x.Item.UserId == c.UserId && x.Item.Status == "Stock Received" && x.Item.Date >= from && x.Item.Date < to).Sum(x => x.Item.StockAdded),
                    TotalAvailableStock = s.Stock(c.UserId).Values.Sum(x => x.Available)
                });
            });

            api.Get("/Dealer/ImportList", c =>
            {
                if (!c.User.IsDealer)
                {
                    return Api.Fail(DealersOnly);
                }
                return Api.Page(c, s.Imports.Where(x => x.Item.UserId == c.UserId).OrderByDescending(x => x.Item.CreatedDate), x => x.Modified, x => x.Item.CreatedDate, x => x.Item);
            });

            api.Get("/Dealer/ExportDetail", c =>
            {
                if (!c.User.IsDealer)
                {
                    return Api.Fail(DealersOnly);
                }
                var productId = c.Int("ProductId");
                var product = s.Product(productId);
                if (product == null)
                {
                    return Api.Fail("This product is no longer available.");
                }
                var delivered = s.Orders.Where(o => o.DealerId == c.UserId && (o.Status == "Delivered" || o.Status == "CustomerConfirm")).OrderByDescending(o => o.DeliveredDate)
                    .Select(o => (Order: o, Quantity: o.Lines.SelectMany(l => s.Parts(l.ProductId, l.Quantity)).Where(x => x.ProductId == productId).Sum(x => x.Quantity))).Where(x => x.Quantity > 0);
                return Api.Page(c, delivered, x => x.Order.Modified, x => x.Order.OrderDate, x => new ExportModel
                {
                    OrderInfoId = x.Order.OrderInfoId, OrderAmount = x.Order.Amount, OrderNo = x.Order.OrderNo, ShippingAddress = x.Order.ShippingAddress, ProductName = product.Item.Name,
                    ProductUnitQuantity = x.Quantity, CustomerName = s.NameOf(x.Order.UserId), CategoryName = product.Item.CategoryName, UnitName = product.Item.UnitName,
                    ProductQuantity = x.Quantity, VillageName = s.Village(x.Order.ShippingVillageId)?.Name, OrderDate = x.Order.OrderDate
                });
            });

            api.Get("/Dealer/DealerVillageList", c =>
            {
                if (!c.User.IsDealer)
                {
                    return Api.Fail(DealersOnly);
                }
                return Api.Page(c, c.User.Served.Select(s.Village), null, null, v => new DealerVillageModel
                {
                    DealerVillageId = v.VillageId, UserId = c.UserId, VillageId = v.VillageId, VillageName = v.Name, TalukaId = v.TalukaId, TalukaName = v.TalukaName, FullName = c.User.Name
                });
            });
        }

        static void MapOrders(Api api)
        {
            var s = api.S;

            api.Get("/Order/DealerOrderList", c =>
            {
                if (!c.User.IsDealer)
                {
                    return Api.Fail(DealersOnly);
                }
                var entries = s.Orders.Where(o => o.DealerId == c.UserId && o.ForDealer)
                    .Select(o => (Modified: o.Modified, Date: o.OrderDate, Shape: (Func<object>)(() => OrderEntryShape(OrderEntry(s, o)))))
                    .Concat(s.Returns.Where(r => r.Item.DealerId == c.UserId).Select(r => (Modified: r.Modified, Date: r.Item.RequestDate, Shape: (Func<object>)(() => ReturnEntry(s, r)))))
                    .OrderByDescending(x => x.Date);
                return Api.Page(c, entries, x => x.Modified, x => x.Date, x => x.Shape());
            });

            api.Post("/Order/ReadyToDispatch", c =>
            {
                var order = s.Orders.FirstOrDefault(o => o.OrderInfoId == c.Int("OrderInfoId") && o.DealerId == c.UserId && o.ForDealer);
                if (order == null)
                {
                    return Api.Fail("Order not found.");
                }
                if (order.Status != "Confirmed")
                {
                    return Api.Fail("Only confirmed orders can be dispatched.");
                }
                order.Status = "Dispatched";
                order.Modified = DateTime.UtcNow;
                s.Notify(order.UserId, "Order dispatched", $"Your order {order.OrderNo} is on its way.", "OrderStatus");
                return Api.Ok(true);
            });

            api.Put("/Order/DealerStatusUpdate", c =>
            {
                var id = c.Int("OrderInfoId");
                var main = c.Int("MainOrderInfoId");
                var ret = s.Returns.FirstOrDefault(r => r.Item.DealerId == c.UserId && (r.MainOrderInfoId == main || r.MainOrderInfoId == id));
                if (ret != null)
                {
                    if (ret.Status != "Requested")
                    {
                        return Api.Fail("This return has already been picked up.");
                    }
                    ret.Status = "Returned";
                    ret.Modified = DateTime.UtcNow;
                    s.Notify(ret.Item.UserId, "Return picked up", $"The return of {ret.Item.OrderNo} was picked up.", "OrderStatus");
                    return Api.Ok(true);
                }
                var order = s.Orders.FirstOrDefault(o => o.DealerId == c.UserId && o.ForDealer && (o.OrderInfoId == id || (main != 0 && o.OrderInfoId == main)));
                if (order == null)
                {
                    return Api.Fail("Order not found.");
                }
                if (order.Status != "Confirmed" && order.Status != "Dispatched")
                {
                    return Api.Fail($"This order is {order.Status.ToLowerInvariant()} and cannot be delivered.");
                }
                if (order.OrderType == "Order" && c.Int("VerificationCode") != order.VerificationCode)
                {
                    return Api.Fail("The verification code is not correct.");
                }
                order.Status = "Delivered";
                order.DeliveredDate = s.Now;
                order.CodComment = c.Q("CODComment");
                order.PaymentStatus = order.IsCod ? "Paid" : order.PaymentStatus;
                order.Modified = DateTime.UtcNow;
                ShopEndpoints.MarkPurchased(s, order.UserId);
                s.Notify(order.UserId, "Order delivered", $"Your order {order.OrderNo} has been delivered.", "OrderStatus");
                return Api.Ok(true);
            });

            api.Get("/Order/ResendOrderVerificationCode", c =>
            {
                var order = s.Orders.FirstOrDefault(o => o.OrderInfoId == c.Int("OrderId") && (o.DealerId == c.UserId || o.UserId == c.UserId));
                if (order == null)
                {
                    return Api.Fail("Order not found.");
                }
                if (order.Status != "Confirmed" && order.Status != "Dispatched")
                {
                    return Api.Fail("This order is not waiting for delivery.");
                }
                s.Sms(s.UserById(order.UserId)?.User.Mobile, $"Give the code {order.VerificationCode} to the dealer to receive {order.OrderNo}.");
                return new ServiceResult<int> { Result = 1 };
            });

            api.Get("/Order/DealerCodOrderList", c =>
            {
                if (!c.User.IsDealer)
                {
                    return Api.Fail(DealersOnly);
                }
                var delivered = s.Orders.Where(o => o.DealerId == c.UserId && o.IsCod && o.DeliveredDate != null && o.Status != "Cancelled").OrderByDescending(o => o.DeliveredDate);
                return Api.Page(c, delivered, o => o.Modified, o => o.DeliveredDate.Value, o =>
                {
                    var entry = OrderEntry(s, o);
                    var cod = JsonConvert.DeserializeObject<DealerCodOrderList>(JsonConvert.SerializeObject(entry.Item, Api.Settings));
                    cod.CodComment = o.CodComment;
                    cod.IsPaymentDoneToWELTAZO = o.PaidToCompany;
                    cod.DeliveredDate = o.DeliveredDate.Value;
                    cod.UpdatedDate = o.DeliveredDate.Value;
                    cod.InvoiceNumber = "INV-" + o.OrderNo;
                    return new { Item = cod, DealerOrderProduct = entry.OrderProduct };
                });
            });
        }

        static void MapCod(Api api)
        {
            var s = api.S;

            api.Post("/CODTransaction/SubmitCODTransactionForm", c =>
            {
                if (!c.User.IsDealer)
                {
                    return Api.Fail(DealersOnly);
                }
                var ids = (c.Q("OrderInfoId") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(x => int.TryParse(x, out var id) ? id : 0).ToList();
                if (ids.Count == 0)
                {
                    return Api.Fail("Please choose the orders you pay for.");
                }
                var orders = new List<OrderRecord>();
                foreach (var id in ids)
                {
                    var order = s.Orders.FirstOrDefault(o => o.OrderInfoId == id && o.DealerId == c.UserId && o.IsCod && o.DeliveredDate != null && !o.PaidToCompany);
                    if (order == null)
                    {
                        return Api.Fail($"Order {id} is not a delivered cash order waiting for payment.");
                    }
                    orders.Add(order);
                }
                var sum = orders.Sum(o => o.Amount);
                if (Math.Abs(c.Double("Amount") - sum) > 0.01)
                {
                    return Api.Fail($"The amount for these orders is {sum.ToString(CultureInfo.InvariantCulture)}.");
                }
                var transferDate = c.Date("TransferDate");
                var type = c.Q("PaymentType");
                if (transferDate == null)
                {
                    return Api.Fail("Please give the transfer date.");
                }
                if (type == "Bank" && (string.IsNullOrWhiteSpace(c.Q("ChequeNumber")) || string.IsNullOrWhiteSpace(c.Q("BankName"))))
                {
                    return Api.Fail("Please give the cheque number and the bank.");
                }
                if (type == "Others" && string.IsNullOrWhiteSpace(c.Q("UtrNumber")))
                {
                    return Api.Fail("Please give the UTR number.");
                }
                if (type != "Cash" && type != "Bank" && type != "Others")
                {
                    return Api.Fail("Please choose how you paid.");
                }
                s.CodTransactions.Add(new CodRecord
                {
                    DealerId = c.UserId,
                    OrderIds = ids,
                    Modified = DateTime.UtcNow,
                    Item = new CODTransactionModel
                    {
                        CODTransactionId = s.NextId("Cod"), UtrNumber = c.Q("UtrNumber"), TransferDate = transferDate.Value, ChequeDate = c.Date("ChequeDate") ?? default(DateTime),
                        ChequeNumber = c.Q("ChequeNumber"), BankName = c.Q("BankName"), Comment = c.Q("Comment"), Amount = sum, PaymentType = type, DealerName = c.User.Name,
                        UpdatedDate = s.Now, CODItem = orders.Select(o => new CODItem { OrderNo = o.OrderNo, OrderDate = o.OrderDate, CustomerName = s.NameOf(o.UserId), OrderAmount = o.Amount }).ToList()
                    }
                });
                foreach (var order in orders)
                {
                    order.PaidToCompany = true;
                    order.Modified = DateTime.UtcNow;
                }
                return Api.Ok(true);
            });

            api.Get("/CODTransaction/CODTransactionList", c =>
            {
                if (!c.User.IsDealer)
                {
                    return Api.Fail(DealersOnly);
                }
                return Api.Page(c, s.CodTransactions.Where(x => x.DealerId == c.UserId).OrderByDescending(x => x.Item.UpdatedDate), x => x.Modified, x => x.Item.UpdatedDate,
                    x => new { Item = x.Item, CODItem = x.Item.CODItem });
            });

            api.Get("/CODTransaction/LedgerReport", c =>
            {
                if (!c.User.IsDealer)
                {
                    return Api.Fail(DealersOnly);
                }
                var from = (c.Date("FromDate") ?? new DateTime(s.Now.Year, s.Now.Month, 1)).Date;
                var to = (c.Date("ToDate") ?? s.Now).Date.AddDays(1);
                var cod = s.Orders.Where(o => o.DealerId == c.UserId && o.IsCod && o.DeliveredDate != null && o.Status != "Cancelled").ToList();
                var paid = s.CodTransactions.Where(x => x.DealerId == c.UserId).ToList();
                var collected = cod.Where(o => o.DeliveredDate >= from && o.DeliveredDate < to).OrderBy(o => o.DeliveredDate).ToList();
                var transfers = paid.Where(x => x.Item.TransferDate >= from && x.Item.TransferDate < to).OrderBy(x => x.Item.TransferDate).ToList();
                var previous = cod.Where(o => o.DeliveredDate < from).Sum(o => o.Amount) - paid.Where(x => x.Item.TransferDate < from).Sum(x => x.Item.Amount);
                var current = collected.Sum(o => o.Amount) - transfers.Sum(x => x.Item.Amount);
                var report = new LedgerReportModel { DealerCollectedAmount = collected.Sum(o => o.Amount), PayToWELTAZO = transfers.Sum(x => x.Item.Amount), PreviousDue = previous, CurrentDue = current, TotalDue = previous + current };
                return Api.Ok(new List<object>
                {
                    new
                    {
                        Item = report,
                        DealerCodOrderItem = collected.Select(o => new DealerCodOrderItem { Id = o.OrderInfoId, Amount = o.Amount, DeliveredDate = o.DeliveredDate.Value, DueDate = o.DeliveredDate.Value.AddDays(7), OrderNumber = o.OrderNo, BuyerName = s.NameOf(o.UserId) }).ToList(),
                        CODTransactionItem = transfers.Select(x => new CODTransactionItem { TransferDate = x.Item.TransferDate, Amount = x.Item.Amount }).ToList()
                    }
                });
            });
        }

        static void MapChallans(Api api)
        {
            var s = api.S;

            api.Get("/GenerateChallan", c =>
            {
                if (!c.User.IsDealer)
                {
                    return Api.Fail(DealersOnly);
                }
                return Api.Page(c, s.Challans.Where(x => x.Item.DealerId == c.UserId).OrderByDescending(x => x.Item.ChallanDate), x => x.Modified, x => x.Item.ChallanDate, x => new { Item = x.Item, Files = x.Files });
            });

            api.Post("/GenerateChallan/UpdateChallan", c =>
            {
                var challan = s.Challans.FirstOrDefault(x => x.Item.GenerateChallanId == c.Int("GenerateChallanId") && x.Item.DealerId == c.UserId);
                var fileUrl = c.Q("FileUrl")?.TrimStart('/');
                if (challan == null)
                {
                    return Api.Fail("Challan not found.");
                }
                if (challan.Item.Status != ChallanStatus.Stage1)
                {
                    return Api.Fail("The signed copy of this challan is already in.");
                }
                if (fileUrl == null || !s.Files.ContainsKey(fileUrl))
                {
                    return Api.Fail("Please upload the signed challan first.");
                }
                challan.Files.Add(new AttachmentFiles { RefId = challan.Item.GenerateChallanId, Name = fileUrl.Substring(fileUrl.LastIndexOf('/') + 1), FileUrl = fileUrl, size = s.Files[fileUrl].Length, IsSupporting = true });
                challan.Item.Status = ChallanStatus.Confirmed;
                challan.Modified = DateTime.UtcNow;
                return Api.Ok(new List<object> { new { Item = challan.Item, Files = challan.Files } });
            });
        }

        static double StockValue(Store s, string dealerId)
        {
            return s.Stock(dealerId).Sum(x => double.Parse(s.Product(x.Key).Item.ActualPrice, CultureInfo.InvariantCulture) * x.Value.Available);
        }

        static (DealerOrderModel Item, List<DealerOrderProduct> OrderProduct) OrderEntry(Store s, OrderRecord o)
        {
            var customer = s.UserById(o.UserId);
            var item = new DealerOrderModel
            {
                MainOrderInfoId = o.OrderInfoId, OrderInfoId = o.OrderInfoId, UserId = o.UserId, OrderNo = o.OrderNo, OrderDate = o.OrderDate, CreatedDate = o.OrderDate, OrderAmount = o.Amount,
                CurrentStatus = o.Status, PaymentBy = o.IsCod ? "Cash" : o.OrderType == "Gift Redeem" ? "Gift" : "Online", PaymentMode = o.IsCod ? "COD" : o.OrderType == "Gift Redeem" ? "Free" : "Online",
                BillingVillageId = o.BillingVillageId, BillingZipCode = o.BillingZipCode, BillingAddress = o.BillingAddress, ShippingVillageId = o.ShippingVillageId, ShippingZipCode = o.ShippingZipCode,
                ShippingAddress = o.ShippingAddress, IsBillingAddress = o.IsBillingAddress, CustomerName = customer?.Name, DealerId = o.DealerId, DealerName = s.NameOf(o.DealerId),
                ProductItem = o.Lines.Count, ReturnQuantity = "0", ShippingVillage = s.Village(o.ShippingVillageId)?.Name, BillingVillage = s.Village(o.BillingVillageId)?.Name, ProfileImage = customer?.User.ProfileImage,
                CanConfirm = o.Status == "Confirmed" || o.Status == "Dispatched", OrderType = o.OrderType
            };
            var lines = o.Lines.Select(l =>
            {
                var product = s.Product(l.ProductId).Item;
                return new DealerOrderProduct
                {
                    ProductId = l.ProductId, OrderLineId = l.OrderLineId, OrderInfoId = o.OrderInfoId, OrderNo = o.OrderNo, SKU = product.SKU, ProductName = product.Name, CategoryName = product.CategoryName,
                    Quantity = l.Quantity, UnitName = product.UnitName, ProductAmount = l.Price, TotalAmount = l.Price * l.Quantity, CurrentStatus = o.Status, ProductImage = product.FileUrl,
                    UserId = o.UserId, OrderType = o.OrderType, UpdatedDate = o.Modified.ToLocalTime(), IsPremium = product.IsPremium, IsFree = o.OrderType == "Gift Redeem", IsReturnRequest = l.ReturnRequested
                };
            }).ToList();
            return (item, lines);
        }

        static object OrderEntryShape((DealerOrderModel Item, List<DealerOrderProduct> OrderProduct) entry) => new { Item = entry.Item, OrderProduct = entry.OrderProduct };

        static object ReturnEntry(Store s, ReturnRecord r)
        {
            var order = s.Orders.First(o => o.OrderInfoId == r.Item.OrderInfoId);
            var entry = OrderEntry(s, order);
            var line = order.Lines.First(l => l.OrderLineId == r.Item.OrderLineId);
            entry.Item.MainOrderInfoId = r.MainOrderInfoId;
            entry.Item.OrderType = "Return Order";
            entry.Item.PaymentMode = "Return";
            entry.Item.ReturnProductName = r.Item.ProductName;
            entry.Item.ReturnQuantity = r.Item.Quantity.ToString(CultureInfo.InvariantCulture);
            entry.Item.OrderAmount = line.Price * r.Item.Quantity;
            entry.Item.CurrentStatus = r.Status == "Requested" ? "Confirmed" : "Delivered";
            entry.Item.OrderDate = entry.Item.CreatedDate = r.Item.RequestDate;
            entry.Item.CanConfirm = false;
            return new { Item = entry.Item, OrderProduct = entry.OrderProduct.Where(x => x.OrderLineId == line.OrderLineId).ToList() };
        }
    }
}
