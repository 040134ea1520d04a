/*
 * Dealer tests against the API fixture that drive the view models directly, with no device runner.
 * Each test signs in as the seeded dealer through `LogInDealer`, performs an action on one view
 * model and then reloads another to check that the server applied or refused the change. Refusals
 * are read from `Ui.LastAlert`, which holds the last alert text a view model raised. The second
 * test switches between the customer and the dealer sessions, so the order of the `LogIn` calls
 * decides whose data each load returns.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.ViewModels;
using Xunit;

namespace CalleRix.Tests
{
    public class DealerTests : ApiTest
    {
        public DealerTests(ApiFixture api) : base(api)
        {
        }

        [Fact]
        public async Task Imports_RequestMoreStock_AndOnlyDispatchedStockIsReceived()
        {
            await LogInDealer();
            var dealer = new DealerViewModel();
            var done = false;
            // An id of 0 asks for a new import request of 12 units of product 4. The callback sets
            // `done` only if the server accepted it.
            await dealer.StockRequest(0, 12, 4, "Request Initiated", "For the camp", ok => done = ok);
            Assert.True(done);
            var imports = new ImportListViewModel();
            await imports.LoadAPIAsync(APIGetType.FirstTime);
            // `Single` fails the test if the list has no such request or more than one, so this
            // also checks that the request was stored exactly once.
            var requested = imports.Items.Single(x => x.Status == "Request Initiated" && x.ProductId == 4 && x.StockAdded == 12);
            // The request is still only initiated, so marking it received must be refused, and the
            // refusal arrives as an alert rather than a thrown error.
            await dealer.StockRequest(requested.DealerStockImportId, requested.StockAdded, requested.ProductId, "Stock Received", requested.Comment, ok => done = ok);
            Assert.Equal("This stock has not been dispatched, or was already received.", Ui.LastAlert);

            var stock = new AvailableStockViewModel();
            await stock.LoadAPIAsync(APIGetType.FirstTime);
            var dashboard = new DashboardViewModel();
            await dashboard.LoadDashboardCountAPIAsync(DateTime.Today.AddDays(-30), DateTime.Today);
            // The dashboard total over the last 30 days must equal the sum of the per-product
            // figures in the stock list.
            Assert.Equal(stock.Items.Sum(x => x.DealerAvailableStock), dashboard.DashboardcountItem.TotalAvailableStock);
        }

        [Fact]
        public async Task Orders_CancelledByTheCustomerReachTheDealerAndAreNotDispatched()
        {
            // Village 2 is the one the seeded dealer serves, so the dealer sees this order.
            var mobile = await RegisterUser(villageId: 2);
            var dropped = await PlaceCodOrder(2, 1);
            await LogInDealer();
            var vm = new OrderStatusViewModel();
            await vm.LoadAPIAsync(APIGetType.FirstTime);
            var order = vm.Items.Single(x => x.OrderNo == dropped.OrderNo);
            Assert.Equal(("Confirmed", "Test User", "COD", "Shela"), (order.CurrentStatus, order.CustomerName, order.PaymentMode, order.LocaleShippingVillage));
            // The order carries one line: product 2, quantity 1.
            Assert.Equal((2, 1), (order.DealerOrderProduct.Single().ProductId, order.DealerOrderProduct.Single().Quantity));
            var dashboard = new DashboardViewModel();
            await dashboard.LoadCurrentOngoingOrderAPIAsync(APIGetType.Refresh);
            Assert.Contains(dashboard.CurrentOngoingOrderItems, x => x.OrderNo == dropped.OrderNo);

            // The customer cancels the order: the dealer's next refresh (since) brings the new status.
            await LogIn(mobile, "Secret@1");
            await new OrderListViewModel().OrderCancel(dropped.OrderInfoId, "Bought elsewhere", false, r => { });
            await LogInDealer();
            // `PullToRefresh` reloads on the same view model instance, so the existing row must
            // show the new status.
            await vm.LoadAPIAsync(APIGetType.PullToRefresh);
            Assert.Equal("Cancelled", vm.Items.Single(x => x.OrderNo == dropped.OrderNo).CurrentStatus);
            // Dispatching a cancelled order must be refused with an alert.
            await vm.ReadyToDispatch(dropped.OrderInfoId, r => { });
            Assert.Equal("Only confirmed orders can be dispatched.", Ui.LastAlert);
        }
    }
}
