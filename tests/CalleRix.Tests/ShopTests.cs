using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Models.RequestModel;
using CalleRix.Services;
using CalleRix.ViewModels;
using Xunit;

namespace CalleRix.Tests
{
    public class ShopTests : ApiTest
    {
        public ShopTests(ApiFixture api) : base(api)
        {
        }

        [Fact]
        public async Task Products_ListKitsWithContentsAndOpenAnyProduct()
        {
            await LogInFarmer();
            var list = new ProductViewModel();
            await list.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal(new[] { 10, 11, 12 }, list.Items.Select(x => x.Id).OrderBy(x => x));
            var kit = list.Items.Single(x => x.Id == 10);
            Assert.Equal(("Dairy starter kit", "2400", 2), (kit.LocaleName, kit.Price, kit.ProductFiles.Count));
            Assert.Equal(new[] { (1, 2), (2, 1) }, kit.ProductContentFiles.Select(x => (x.ContentProductsId, x.Quantity)));
            Settings.SelectedLanguage = "gujarati";
            Assert.Equal("ડેરી સ્ટાર્ટર કીટ", kit.LocaleName);
            Settings.SelectedLanguage = "english";

            // A product that is not in the cache yet, as a kit's content opens it.
            var detail = new ProductDetailViewModel { RefId = 3 };
            await detail.LoadAPIAsync();
            Assert.Equal(("Calcium tonic 1 L", "220"), (detail.Item.LocaleName, detail.Item.Price));
            var part = new ProductDetailViewModel { RefId = 1 };
            await part.LoadComboAPIAsync(1, false);
            Assert.Equal(("Cattle feed 50 kg", "1300", "8"), (part.Item.LocaleName, part.Item.ActualPrice, part.Item.DiscountInPerc));
        }

        [Fact]
        public async Task Cart_AddsChangesAndRemovesWithTotals()
        {
            await RegisterUser();
            var detail = new ProductDetailViewModel { RefId = 10 };
            await detail.LoadAPIAsync();
            Assert.True(await detail.AddToCart(3));
            var cart = new CartViewModel();
            await cart.LoadAPIAsync();
            var line = Assert.Single(cart.Items);
            Assert.Equal((10, 3, 2400d, 7200d), (line.ProductId, line.Quantity, line.ProductAmmount, line.TotalAmmount));
            Assert.Equal(1, Settings.CartCount);

            Assert.True(await cart.AddOrRemoveToCart(2, 150, 2, false));
            Assert.Equal(new[] { 7500d, 7500d }, cart.Items.Select(x => x.TotalAmmount));
            var changed = new TaskCompletionSource<bool>();
            cart.UpdateCart = () => changed.TrySetResult(true);
            line.Quantity = 1;
            cart.QuantityChange(line);
            await changed.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal((1, 2700d), (cart.Items.Single(x => x.ProductId == 10).Quantity, cart.Items[0].TotalAmmount));

            changed = new TaskCompletionSource<bool>();
            cart.QuantityChange(cart.Items.Single(x => x.ProductId == 2), true);
            await changed.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(new[] { 10 }, cart.Items.Select(x => x.ProductId));
            Assert.Equal(1, Settings.CartCount);
            Assert.False(await cart.AddOrRemoveToCart(10, 2400, 0, false));
            Assert.Equal("Please choose a quantity of at least 1.", Ui.LastAlert);
        }

        [Fact]
        public async Task CodOrder_GoesToTheVillageDealerAndEmptiesTheCart()
        {
            await RegisterUser(villageId: 1);
            var detail = new ProductDetailViewModel { RefId = 10 };
            await detail.LoadAPIAsync();
            await detail.AddToCart(2);
            var cart = new CartViewModel();
            await cart.LoadAPIAsync();
            bool? available = null;
            await cart.CheckDealerAvailable(5, ok => available = ok);
            Assert.False(available);
            await cart.CheckDealerAvailable(cart.Address.VillageID, ok => available = ok);
            Assert.True(available);

            string status = null;
            var request = OrderRequest(cart);
            request.ShippingVillageId = 5;
            await cart.CreateOrder(request, true, s => status = s);
            Assert.Equal("No dealer in this region", Ui.LastAlert);
            request = OrderRequest(cart);
            await cart.CreateOrder(request, true, s => status = s);
            Assert.Equal("Success", status);
            Assert.StartsWith("ORD", Settings.OrderNumberString);
            await cart.LoadAPIAsync();
            Assert.Empty(cart.Items);
            Assert.Equal(0, Settings.CartCount);
            await cart.CreateOrder(request, true, s => status = s);
            Assert.Equal("This cart has already been ordered.", Ui.LastAlert);

            var orders = new OrderListViewModel();
            await orders.LoadAPIAsync(APIGetType.FirstTime);
            var line = Assert.Single(orders.Items);
            Assert.Equal((Settings.OrderNumberString, 10, 2, 4800d, "Confirmed"), (line.OrderNo, line.ProductId, line.Quantity, line.TotalAmount, line.CurrentStatus));
        }

        [Fact]
        public async Task OnlineOrder_IsPaidOnTheServersPaymentPage()
        {
            await RegisterUser();
            var detail = new ProductDetailViewModel { RefId = 11 };
            await detail.LoadAPIAsync();
            await detail.AddToCart(1);
            var cart = new CartViewModel();
            await cart.LoadAPIAsync();
            string url = null;
            await cart.CreateOrder(OrderRequest(cart), false, s => url = s);
            Assert.StartsWith(Configuration.BaseUrl + "Payment/", url);
            var orderService = new OrderService();
            await orderService.GetData(APIGetType.FirstTime);
            Assert.Equal("PaymentPending", DataManager<OrderModel>.Instance.GetAll().Single().CurrentStatus);

            using (var http = new HttpClient())
            {
                // A failed payment voids the order and keeps the cart; a refresh with since drops it (DeletedIds).
                var failed = await http.GetAsync(url + "&fail=1");
                Assert.Contains("Payment/PaymentResponseFailed", failed.RequestMessage.RequestUri.ToString());
                await new OrderService().GetData(APIGetType.PullToRefresh);
                Assert.Empty(DataManager<OrderModel>.Instance.GetAll());
                await cart.LoadAPIAsync();
                Assert.Single(cart.Items);

                await cart.CreateOrder(OrderRequest(cart), false, s => url = s);
                var orderId = url.Substring(url.LastIndexOf('=') + 1);
                var page = await http.GetStringAsync(url);
                var pay = Regex.Match(page, "id=\"pay\" href=\"([^\"]+)\"").Groups[1].Value;
                var done = (await http.GetAsync(new Uri(new Uri(url), pay))).RequestMessage.RequestUri.ToString();
                Assert.Contains("Payment/PaymentResponseMobile", done);
                Assert.Equal(orderId, done.Substring(done.LastIndexOf('=') + 1));
            }
            var order = new OrderDetailViewModel { RefId = int.Parse(url.Substring(url.LastIndexOf('=') + 1)) };
            await order.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal(("Online", "Paid", "Confirmed", 2500d), (order.Items.PaymentMode, order.Items.PaymentStatus, order.Items.CurrentStatus, order.Items.OrderAmount));
            await cart.LoadAPIAsync();
            Assert.Empty(cart.Items);
        }

        [Fact]
        public async Task MyOrders_CancelAndConfirmReceiptAfterDelivery()
        {
            var mobile = await RegisterUser();
            var kept = await PlaceCodOrder(10, 1);
            var dropped = await PlaceCodOrder(2, 2);
            var list = new OrderListViewModel();
            await list.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal(new[] { dropped.OrderNo, kept.OrderNo }, list.Items.Select(x => x.OrderNo));

            string cancelled = null;
            await list.OrderCancel(dropped.OrderInfoId, "Ordered by mistake", false, r => cancelled = r);
            Assert.Equal($"Your order {dropped.OrderNo} has been cancelled.", cancelled);
            Assert.Equal("Cancelled", list.Items.Single(x => x.OrderInfoId == dropped.OrderInfoId).CurrentStatus);
            await list.OrderCancel(dropped.OrderInfoId, "Again", false, r => cancelled = r);
            Assert.Equal("This order is already cancelled.", Ui.LastAlert);
            var confirmed = false;
            await list.OrderReceivedConfirmation(kept.OrderInfoId, ok => confirmed = ok);
            Assert.Equal("This order has not been delivered yet.", Ui.LastAlert);

            await LogInDealer();
            await new OrderStatusViewModel().DealerStatusUpdate(kept.OrderInfoId, kept.Verificationcode, kept.OrderInfoId, "", ok => { });
            await LogIn(mobile, "Secret@1");
            await list.OrderReceivedConfirmation(kept.OrderInfoId, ok => confirmed = ok);
            Assert.True(confirmed);
            Assert.Equal("CustomerConfirm", list.Items.Single(x => x.OrderInfoId == kept.OrderInfoId).CurrentStatus);
            var dashboard = new DashboardViewModel();
            await dashboard.LoadUserOrderListAPIAsync();
            Assert.Equal(new[] { dropped.OrderNo }, dashboard.UserOrderItems.Select(x => x.OrderNo));
        }

        [Fact]
        public async Task MyOrders_DetailsInvoiceAndReturnWithPhoto()
        {
            await LogInFarmer();
            var detail = new OrderDetailViewModel { RefId = 1 };
            await detail.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal(("ORD00001", "CustomerConfirm", "Suresh Shah"), (detail.Items.OrderNo, detail.Items.CurrentStatus, detail.Items.DealerName));
            await detail.LoadProductContentAPIAsync(1);
            var kit = Assert.Single(detail.OrderProductContentItem);
            Assert.Equal((10, 1, 2), (kit.ProductId, kit.Quantity, kit.OrderInfoContentFiles.Count));
            var invoice = await detail.Print(1);
            using (var http = new HttpClient())
            {
                var page = await http.GetStringAsync(invoice);
                Assert.Contains("Invoice ORD00001", page);
                Assert.Contains("Dairy starter kit", page);
            }

            var types = new ProductDetailViewModel();
            await types.GetOrderReturnType();
            Assert.Equal(new[] { "Damaged product", "Wrong product delivered", "Expired product" }, types.OrderReturnTypeItem.Select(x => x.LocaleReturnType));
            var photo = await types.UploadProfileImage(new MediaRequestModel { DirToSave = "Return", FileEx = ".png", Base64 = Convert.ToBase64String(new byte[] { 137, 80, 78, 71, 9 }) });
            Assert.StartsWith("Uploads/Return/", photo.FileUrl);
            var line = detail.Items.OrderProductItem.Single();
            var request = new List<ReturnOrderModel> { new ReturnOrderModel { OrderInfoId = 1, OrderLineId = line.OrderLineId, ProductId = 10, ReturnType = 1, ReasonToReturn = "Bag torn", Quantity = 1, Attachment = photo.FileUrl } };
            Assert.Equal(StatusType.Success, (await new OrderService().ReturnOrder(request)).Status);
            Assert.Equal("A return has already been requested for this product.", (await new OrderService().ReturnOrder(request)).ErrorMessage);
            var returns = new ReturnItemViewModel { RefId = 1 };
            await returns.LoadAPIAsync(1, line.OrderLineId);
            var item = Assert.Single(returns.Items);
            Assert.Equal(("Requested", "Bag torn", 1, 1), (item.Status, item.ReasonToReturn, item.Quantity, item.AttachmentCount));
        }

        [Fact]
        public async Task Dashboard_LoadsBannersTopAndLatestItems()
        {
            await LogInFarmer();
            var vm = new DashboardViewModel();
            await vm.LoadAdverticementAPIAsync();
            await vm.LoadProductAPIAsync();
            await vm.LoadLatestProductAPIAsync();
            await vm.LoadLatestNewsAPIAsync();
            await vm.LoadLatestEventAPIAsync();

            Assert.Equal(new[] { 1, 2 }, vm.FilterAdverticementItems.Select(x => x.AdvertisementId).OrderBy(x => x));
            Assert.True(vm.ProductItems.Single(x => x.ProductId == 2).TotalQTY >= 3);
            Assert.Equal(new[] { 10, 11 }, vm.LatestProductItems.Select(x => x.Id).OrderBy(x => x));
            Assert.Equal(new[] { 3, 1, 2 }, vm.LatestNewsItems.Select(x => x.NewsId));
            Assert.Equal(new[] { 3, 1 }, vm.LatestEventItems.Select(x => x.EventId));
            Assert.Equal("1", await vm.ProductCount());
            Assert.Equal("1", Settings.GeneralProductString);
        }
    }
}
