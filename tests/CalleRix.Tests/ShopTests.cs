/*
 * Tests the shop's view models and services against the test API: product names by language,
 * cash-on-delivery orders, online payment and the user's order list. Each test signs in through
 * the ApiTest base, loads data with a view model and acts through its methods. Results are read
 * from callbacks, Ui.LastAlert or the DataManager cache. Settings.SelectedLanguage and the
 * signed-in session are static and shared across tests. That is why the language is set back to
 * english, and why the user signs in again after the dealer has acted.
 */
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
        public async Task Products_NamesInTheChosenLanguageAndAProductNotInTheCache()
        {
            await LogInFarmer();
            var list = new ProductViewModel();
            await list.LoadAPIAsync(APIGetType.FirstTime);
            var kit = list.Items.Single(x => x.Id == 10);
            // The kit was loaded before the switch and still gives the Gujarati name, so
            // LocaleName follows the language selected when it is read, not when it was loaded.
            Settings.SelectedLanguage = "gujarati";
            Assert.Equal("ડેરી સ્ટાર્ટર કીટ", kit.LocaleName);
            // Settings is static; setting english back keeps the Gujarati choice out of names read
            // later in the run.
            Settings.SelectedLanguage = "english";

            // A product that is not in the cache yet, as a kit's content opens it.
            var detail = new ProductDetailViewModel { RefId = 3 };
            await detail.LoadAPIAsync();
            // Price is compared as the string "220", so Item.Price holds text, not a number.
            Assert.Equal(("Calcium tonic 1 L", "220"), (detail.Item.LocaleName, detail.Item.Price));
        }

        [Fact]
        public async Task CodOrder_NeedsADealerInTheVillageAndOrdersACartOnce()
        {
            // The user registers in village 1, where the later successful order ships.
            await RegisterUser(villageId: 1);
            var detail = new ProductDetailViewModel { RefId = 10 };
            await detail.LoadAPIAsync();
            await detail.AddToCart(2);
            var cart = new CartViewModel();
            await cart.LoadAPIAsync();
            bool? available = null;
            // Village 5 has no dealer, so the callback receives false.
            await cart.CheckDealerAvailable(5, ok => available = ok);
            Assert.False(available);

            string status = null;
            var request = OrderRequest(cart);
            // Overriding the shipping village to 5 makes CreateOrder stop with the no-dealer
            // alert.
            request.ShippingVillageId = 5;
            await cart.CreateOrder(request, true, s => status = s);
            Assert.Equal("No dealer in this region", Ui.LastAlert);
            // A new request built from the cart drops the village 5 override, so this order goes
            // through.
            request = OrderRequest(cart);
            await cart.CreateOrder(request, true, s => status = s);
            Assert.Equal("Success", status);
            // The same request sent again hits the once-per-cart rule and is refused with an
            // alert.
            await cart.CreateOrder(request, true, s => status = s);
            Assert.Equal("This cart has already been ordered.", Ui.LastAlert);
        }

        [Fact]
        public async Task OnlineOrder_AFailedPaymentDropsTheOrderOnTheNextRefresh()
        {
            await RegisterUser();
            var detail = new ProductDetailViewModel { RefId = 11 };
            await detail.LoadAPIAsync();
            await detail.AddToCart(1);
            var cart = new CartViewModel();
            await cart.LoadAPIAsync();
            string url = null;
            // false selects online payment: the callback receives the payment page URL instead of
            // a status.
            await cart.CreateOrder(OrderRequest(cart), false, s => url = s);
            Assert.StartsWith(Configuration.BaseUrl + "Payment/", url);
            // FirstTime loads the full order list into DataManager's cache, where the unpaid order
            // shows as PaymentPending.
            await new OrderService().GetData(APIGetType.FirstTime);
            Assert.Equal("PaymentPending", DataManager<OrderModel>.Instance.GetAll().Single().CurrentStatus);

            // A failed payment voids the order and keeps the cart; a refresh with since drops it (DeletedIds).
            using (var http = new HttpClient())
            {
                // Appending fail=1 to the payment URL makes the payment page record a failed
                // payment.
                await http.GetAsync(url + "&fail=1");
            }
            await new OrderService().GetData(APIGetType.PullToRefresh);
            Assert.Empty(DataManager<OrderModel>.Instance.GetAll());
            await cart.LoadAPIAsync();
            // The cart still holds its one line after the failed payment.
            Assert.Single(cart.Items);
        }

        [Fact]
        public async Task MyOrders_CancelOnceConfirmAfterDeliveryAndTheDashboardsOngoingOrders()
        {
            var mobile = await RegisterUser();
            // Both are cash-on-delivery orders: product 10, quantity 1, to be delivered and
            // confirmed; product 2, quantity 2, to be cancelled.
            var kept = await PlaceCodOrder(10, 1);
            var dropped = await PlaceCodOrder(2, 2);
            var list = new OrderListViewModel();
            await list.LoadAPIAsync(APIGetType.FirstTime);

            string cancelled = null;
            await list.OrderCancel(dropped.OrderInfoId, "Ordered by mistake", false, r => cancelled = r);
            // A second cancel of the same order is refused with an alert.
            await list.OrderCancel(dropped.OrderInfoId, "Again", false, r => cancelled = r);
            Assert.Equal("This order is already cancelled.", Ui.LastAlert);
            var confirmed = false;
            // Confirming receipt before the dealer delivers is refused with an alert.
            await list.OrderReceivedConfirmation(kept.OrderInfoId, ok => confirmed = ok);
            Assert.Equal("This order has not been delivered yet.", Ui.LastAlert);

            await LogInDealer();
            // Signed in as the dealer, the order's verification code marks it delivered.
            await new OrderStatusViewModel().DealerStatusUpdate(kept.OrderInfoId, kept.Verificationcode, kept.OrderInfoId, "", ok => { });
            // The dealer login replaced the user's session, so the user signs in again before
            // confirming.
            await LogIn(mobile, "Secret@1");
            await list.OrderReceivedConfirmation(kept.OrderInfoId, ok => confirmed = ok);
            Assert.True(confirmed);
            var dashboard = new DashboardViewModel();
            await dashboard.LoadUserOrderListAPIAsync();
            // The dashboard list holds only the cancelled order's number; the order confirmed by
            // the customer is left out.
            Assert.Equal(new[] { dropped.OrderNo }, dashboard.UserOrderItems.Select(x => x.OrderNo));
        }
    }
}
