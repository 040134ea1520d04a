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
        public async Task Stock_AndKitPossibility_FollowTheOrders()
        {
            await LogInDealer();
            var before = new AvailableStockViewModel();
            await before.LoadAPIAsync(APIGetType.FirstTime);
            var had = before.Items.ToDictionary(x => x.ProductId);
            Assert.Equal(new[] { 1, 2, 3, 4 }, had.Keys.OrderBy(x => x));
            Assert.All(before.Items, x => Assert.Equal(x.TotalStock - x.OnGoingOrderStock - x.ExportedStock, x.DealerAvailableStock));

            await RegisterUser(villageId: 3);
            await PlaceCodOrder(10, 2);
            await LogInDealer();
            var after = new AvailableStockViewModel();
            await after.LoadAPIAsync(APIGetType.FirstTime);
            await after.LoadCompositeAPIAsync(APIGetType.FirstTime);
            var has = after.Items.ToDictionary(x => x.ProductId);
            Assert.Equal((had[1].OnGoingOrderStock + 4, had[1].DealerAvailableStock - 4), (has[1].OnGoingOrderStock, has[1].DealerAvailableStock));
            Assert.Equal(had[2].DealerAvailableStock - 2, has[2].DealerAvailableStock);
            Assert.Equal(Math.Min(has[1].DealerAvailableStock / 2, has[2].DealerAvailableStock), after.ComposityItems.Single(x => x.ProductId == 10).StockPossibility);
            var export = new ExportStockViewModel();
            await export.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal(has[3].DealerAvailableStock, export.Items.Single(x => x.ProductId == 3).DealerAvailableStock);
        }

        [Fact]
        public async Task Imports_RequestMoreStock_AndOnlyDispatchedStockIsReceived()
        {
            await LogInDealer();
            var dealer = new DealerViewModel();
            var done = false;
            await dealer.StockRequest(0, 12, 4, "Request Initiated", "For the camp", ok => done = ok);
            Assert.True(done);
            var imports = new ImportListViewModel();
            await imports.LoadAPIAsync(APIGetType.FirstTime);
            var requested = imports.Items.Single(x => x.Status == "Request Initiated" && x.ProductId == 4 && x.StockAdded == 12);
            await dealer.StockRequest(requested.DealerStockImportId, requested.StockAdded, requested.ProductId, "Stock Received", requested.Comment, ok => done = ok);
            Assert.Equal("This stock has not been dispatched, or was already received.", Ui.LastAlert);

            var stock = new AvailableStockViewModel();
            await stock.LoadAPIAsync(APIGetType.FirstTime);
            var dashboard = new DashboardViewModel();
            await dashboard.LoadDashboardCountAPIAsync(DateTime.Today.AddDays(-30), DateTime.Today);
            Assert.Equal(stock.Items.Sum(x => x.DealerAvailableStock), dashboard.DashboardcountItem.TotalAvailableStock);
        }

        [Fact]
        public async Task DealerVillages_AndTheDealerListFarmersSee()
        {
            await LogInDealer();
            var villages = new DealerDetailsViewModel();
            await villages.LoadAPIAsync();
            Assert.Equal(new[] { "Bopal", "Shela", "Moraiya" }, villages.DealerVillageItems.Select(x => x.LocaleVillageName));

            await LogInFarmer();
            var dealers = new DealerViewModel();
            await dealers.LoadAPIAsync(APIGetType.FirstTime);
            var dealer = Assert.Single(dealers.Items);
            Assert.Equal(("201", "Suresh Shah", "9876500001"), (dealer.Id, dealer.FullName, dealer.PhoneNumber));
            Assert.Equal("Shela", new DealerDetailsViewModel { RefId = 201 }.Item.LocaleVillageName);
        }

        [Fact]
        public async Task Orders_CancelledByTheCustomerReachTheDealerAndAreNotDispatched()
        {
            var mobile = await RegisterUser(villageId: 2);
            var dropped = await PlaceCodOrder(2, 1);
            await LogInDealer();
            var vm = new OrderStatusViewModel();
            await vm.LoadAPIAsync(APIGetType.FirstTime);
            var order = vm.Items.Single(x => x.OrderNo == dropped.OrderNo);
            Assert.Equal(("Confirmed", "Test User", "COD", "Shela"), (order.CurrentStatus, order.CustomerName, order.PaymentMode, order.LocaleShippingVillage));
            Assert.Equal((2, 1), (order.DealerOrderProduct.Single().ProductId, order.DealerOrderProduct.Single().Quantity));
            var dashboard = new DashboardViewModel();
            await dashboard.LoadCurrentOngoingOrderAPIAsync(APIGetType.Refresh);
            Assert.Contains(dashboard.CurrentOngoingOrderItems, x => x.OrderNo == dropped.OrderNo);

            // The customer cancels the order: the dealer's next refresh (since) brings the new status.
            await LogIn(mobile, "Secret@1");
            await new OrderListViewModel().OrderCancel(dropped.OrderInfoId, "Bought elsewhere", false, r => { });
            await LogInDealer();
            await vm.LoadAPIAsync(APIGetType.PullToRefresh);
            Assert.Equal("Cancelled", vm.Items.Single(x => x.OrderNo == dropped.OrderNo).CurrentStatus);
            await vm.ReadyToDispatch(dropped.OrderInfoId, r => { });
            Assert.Equal("Only confirmed orders can be dispatched.", Ui.LastAlert);
        }

        [Fact]
        public async Task Cod_RemittanceFormRefusesAWrongAmountOrAMissingCheque()
        {
            await LogInDealer();
            var form = new CodTransactionViewModel();
            var paid = false;
            Assert.False(await form.SubmitCodTransactionForm("2", 100, DateTime.Today, LocalizationResources.PaymentMode_Cash, "", "", DateTime.Today, "", "", r => paid = r));
            Assert.Equal("The amount for these orders is 2400.", Ui.LastAlert);
            Assert.False(await form.SubmitCodTransactionForm("2", 2400, DateTime.Today, LocalizationResources.PaymentMode_Bank, "", "", DateTime.Today, "", "", r => paid = r));
            Assert.Equal("Please give the cheque number and the bank.", Ui.LastAlert);
            Assert.False(paid);
        }

        [Fact]
        public async Task Challans_RefuseAFileThatWasNotUploaded()
        {
            await LogInDealer();
            var vm = new ChallanViewModel();
            await vm.LoadAPIAsync(APIGetType.FirstTime);
            var challan = vm.Items.Single(x => x.ChallanNumber == "CH-0001");
            Assert.Equal(25, challan.ChallanInfo.Single().Stock);
            Assert.Null(await new ChallanService().UploadChallan(challan.GenerateChallanId, "Uploads/GenereatedChallan/missing.jpg"));
        }
    }
}
