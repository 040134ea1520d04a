using System;
using System.Linq;
using System.Net.Http;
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
        public async Task Imports_ConfirmTheDispatchedStockAndRequestMore()
        {
            await LogInDealer();
            var imports = new ImportListViewModel();
            await imports.LoadAPIAsync(APIGetType.FirstTime);
            imports.CategoryFilterItems = new ImportFilterViewModel().Items.Where(x => x.Status == "Dispatch").ToList();
            imports.FilterData();
            var dispatched = Assert.Single(imports.FilterItems);
            Assert.Equal((1, 25), (dispatched.ProductId, dispatched.StockAdded));
            var stock = new AvailableStockViewModel();
            await stock.LoadAPIAsync(APIGetType.FirstTime);
            var received = stock.Items.Single(x => x.ProductId == 1).TotalStock;

            var dealer = new DealerViewModel();
            var done = false;
            await dealer.StockRequest(dispatched.DealerStockImportId, dispatched.StockAdded, dispatched.ProductId, "Stock Received", dispatched.Comment, ok => done = ok);
            Assert.True(done);
            done = false;
            await dealer.StockRequest(dispatched.DealerStockImportId, dispatched.StockAdded, dispatched.ProductId, "Stock Received", dispatched.Comment, ok => done = ok);
            Assert.Equal("This stock has not been dispatched, or was already received.", Ui.LastAlert);
            await dealer.StockRequest(0, 12, 4, "Request Initiated", "For the camp", ok => done = ok);
            Assert.True(done);

            await imports.LoadAPIAsync(APIGetType.PullToRefresh);
            Assert.Equal("Stock Received", imports.Items.Single(x => x.DealerStockImportId == dispatched.DealerStockImportId).Status);
            Assert.Contains(imports.Items, x => x.Status == "Request Initiated" && x.ProductId == 4 && x.StockAdded == 12);
            await stock.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal(received + 25, stock.Items.Single(x => x.ProductId == 1).TotalStock);
            var dashboard = new DashboardViewModel();
            await dashboard.LoadDashboardCountAPIAsync(DateTime.Today.AddDays(-30), DateTime.Today);
            Assert.Equal((125, stock.Items.Sum(x => x.DealerAvailableStock)), (dashboard.DashboardcountItem.TotalImport, dashboard.DashboardcountItem.TotalAvailableStock));
        }

        [Fact]
        public async Task ExportsVillages_AndTheDealerListFarmersSee()
        {
            await LogInDealer();
            var villages = new DealerDetailsViewModel();
            await villages.LoadAPIAsync();
            Assert.Equal(new[] { "Bopal", "Shela", "Moraiya" }, villages.DealerVillageItems.Select(x => x.LocaleVillageName));
            var exports = new ExportDetailViewModel { RefId = 1 };
            await exports.LoadApiAsync();
            Assert.Contains(exports.Item, x => x.OrderNo == "ORD00001" && x.ProductQuantity == 2 && x.CustomerName == "Ramesh Patel");
            Assert.Contains(exports.Item, x => x.OrderNo == "ORD00002" && x.ProductQuantity == 2 && x.LocaleVillageName == "Shela");
            Assert.DoesNotContain(exports.Item, x => x.OrderNo == "ORD00003");

            await LogInFarmer();
            var dealers = new DealerViewModel();
            await dealers.LoadAPIAsync(APIGetType.FirstTime);
            var dealer = Assert.Single(dealers.Items);
            Assert.Equal(("201", "Suresh Shah", "9876500001"), (dealer.Id, dealer.FullName, dealer.PhoneNumber));
            Assert.Equal("Shela", new DealerDetailsViewModel { RefId = 201 }.Item.LocaleVillageName);
        }

        [Fact]
        public async Task Orders_AreDispatchedAndDeliveredWithTheCustomersCode()
        {
            var mobile = await RegisterUser(villageId: 2);
            var kept = await PlaceCodOrder(10, 1);
            var dropped = await PlaceCodOrder(2, 1);
            await LogInDealer();
            var vm = new OrderStatusViewModel();
            await vm.LoadAPIAsync(APIGetType.FirstTime);
            var order = vm.Items.Single(x => x.OrderNo == kept.OrderNo);
            Assert.Equal(("Confirmed", "Test User", "COD", "Shela"), (order.CurrentStatus, order.CustomerName, order.PaymentMode, order.LocaleShippingVillage));
            Assert.Equal((10, 1), (order.DealerOrderProduct.Single().ProductId, order.DealerOrderProduct.Single().Quantity));
            var dashboard = new DashboardViewModel();
            await dashboard.LoadCurrentOngoingOrderAPIAsync(APIGetType.Refresh);
            Assert.Contains(dashboard.CurrentOngoingOrderItems, x => x.OrderNo == kept.OrderNo);

            var ok = false;
            await vm.ReadyToDispatch(order.OrderInfoId, r => ok = r);
            Assert.True(ok);
            Assert.Equal("Dispatched", vm.Items.Single(x => x.OrderNo == kept.OrderNo).CurrentStatus);
            ok = false;
            await vm.DealerStatusUpdate(order.OrderInfoId, kept.Verificationcode % 9000 + 1001, order.MainOrderInfoId, "", r => ok = r);
            Assert.Equal("The verification code is not correct.", Ui.LastAlert);
            Assert.False(ok);
            await vm.ResendOrderVerificationCode(order.OrderInfoId, r => ok = r);
            Assert.True(ok);
            var code = int.Parse(Api.FromLog($@"SMS to {mobile}: Give the code (\d+)"));
            await vm.DealerStatusUpdate(order.OrderInfoId, code, order.MainOrderInfoId, "Paid in cash", r => ok = r);
            await vm.LoadAPIAsync(APIGetType.PullToRefresh);
            Assert.Equal("Delivered", vm.Items.Single(x => x.OrderNo == kept.OrderNo).CurrentStatus);
            var cod = new CodOrderViewModel();
            await cod.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal(("Paid in cash", 2400d), (cod.Items.Single(x => x.OrderNo == kept.OrderNo).CodComment, cod.Items.Single(x => x.OrderNo == kept.OrderNo).OrderAmount));

            // The customer cancels the other order: the dealer's next refresh (since) brings the new status.
            Assert.Equal("Confirmed", vm.Items.Single(x => x.OrderNo == dropped.OrderNo).CurrentStatus);
            await LogIn(mobile, "Secret@1");
            await new OrderListViewModel().OrderCancel(dropped.OrderInfoId, "Bought elsewhere", false, r => { });
            await LogInDealer();
            await vm.LoadAPIAsync(APIGetType.PullToRefresh);
            Assert.Equal("Cancelled", vm.Items.Single(x => x.OrderNo == dropped.OrderNo).CurrentStatus);
            await vm.ReadyToDispatch(dropped.OrderInfoId, r => ok = r);
            Assert.Equal("Only confirmed orders can be dispatched.", Ui.LastAlert);
        }

        [Fact]
        public async Task Cod_RemittanceFormAndLedger()
        {
            await LogInDealer();
            string from = DateTime.Today.AddDays(-30).ToString("MM-dd-yyyy"), to = DateTime.Today.ToString("MM-dd-yyyy");
            var ledger = new LedgerReportViewModel();
            await ledger.LoadAPIAsync(APIGetType.FirstTime, 0, from, to);
            var before = Assert.Single(ledger.Items);
            Assert.Equal(before.DealerCollectedAmount - before.PayToWELTAZO, before.CurrentDue);
            Assert.Contains(before.DealerCodOrderItem, x => x.OrderNumber == "ORD00002" && x.Amount == 2400 && x.BuyerName == "Meena Desai");
            var cod = new CodOrderViewModel();
            await cod.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal((true, false), (cod.Items.Single(x => x.OrderNo == "ORD00001").IsPaymentDoneToWELTAZO, cod.Items.Single(x => x.OrderNo == "ORD00002").IsPaymentDoneToWELTAZO));

            var form = new CodTransactionViewModel();
            var paid = false;
            Assert.False(await form.SubmitCodTransactionForm("2", 100, DateTime.Today, LocalizationResources.PaymentMode_Cash, "", "", DateTime.Today, "", "", r => paid = r));
            Assert.Equal("The amount for these orders is 2400.", Ui.LastAlert);
            Assert.False(await form.SubmitCodTransactionForm("2", 2400, DateTime.Today, LocalizationResources.PaymentMode_Bank, "", "", DateTime.Today, "", "", r => paid = r));
            Assert.Equal("Please give the cheque number and the bank.", Ui.LastAlert);
            Assert.True(await form.SubmitCodTransactionForm("2", 2400, DateTime.Today, LocalizationResources.PaymentMode_Bank, "", "000123", DateTime.Today, "State Bank", "Deposited", r => paid = r));
            Assert.True(paid);

            await form.LoadAPIAsync(APIGetType.FirstTime);
            var transfer = form.Items.Single(x => x.BankName == "State Bank");
            Assert.Equal((2400d, "000123", "ORD00002"), (transfer.Amount, transfer.ChequeNumber, transfer.CODItem.Single().OrderNo));
            Assert.Equal("Bank", new CodTransactionDetailViewModel { RefId = transfer.CODTransactionId }.Items.PaymentType);
            await cod.LoadAPIAsync(APIGetType.PullToRefresh);
            Assert.True(cod.Items.Single(x => x.OrderNo == "ORD00002").IsPaymentDoneToWELTAZO);
            await ledger.LoadAPIAsync(APIGetType.FirstTime, 0, from, to);
            var after = ledger.Items.Single();
            Assert.Equal((before.PayToWELTAZO + 2400, before.CurrentDue - 2400), (after.PayToWELTAZO, after.CurrentDue));
        }

        [Fact]
        public async Task Challans_TakeTheSignedCopy()
        {
            await LogInDealer();
            var vm = new ChallanViewModel();
            await vm.LoadAPIAsync(APIGetType.FirstTime);
            var open = vm.Items.Single(x => x.Status == ChallanStatus.Stage1);
            Assert.Equal(("CH-0001", 25), (open.ChallanNumber, open.ChallanInfo.Single().Stock));
            Assert.Null(await new ChallanService().UploadChallan(open.GenerateChallanId, "Uploads/GenereatedChallan/missing.jpg"));

            var scan = new byte[] { 0xFF, 0xD8, 0xFF, 7, 7, 7 };
            var upload = await vm.UploadProfileImage(new MediaRequestModel { DirToSave = "GenereatedChallan", FileEx = TempFile(scan, ".jpg") });
            var result = await new ChallanService().UploadChallan(open.GenerateChallanId, upload.FileUrl);
            Assert.Equal(ChallanStatus.Confirmed, Assert.Single(result.Result).Status);
            await vm.LoadAPIAsync(APIGetType.PullToRefresh);
            var details = new ChallanDetailsViewModel { RefId = open.GenerateChallanId };
            Assert.Equal((ChallanStatus.Confirmed, upload.FileUrl), (details.Item.Status, details.Item.ContentFiles.Single().FileUrl));
            using (var http = new HttpClient())
            {
                Assert.Equal(scan, await http.GetByteArrayAsync(details.Item.ContentFiles.Single().ImageUrl));
            }
            Assert.Null(await new ChallanService().UploadChallan(open.GenerateChallanId, upload.FileUrl));
        }
    }
}
