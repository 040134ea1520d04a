/*
 * End-to-end dealer journeys on the device runner `AppRunner`, cross-checked against the API
 * through the view models. Each test opens a fresh install with `SignInDealer`, sends text
 * commands such as `tap`, `item`, `type`, `page` and `pick`, and asserts on `app.LastScreen`.
 * `app.LastScreen` is a text dump of the current screen in which each widget appears as `#id
 * "text"`, each list row as a line starting `[n] `, and dialogs, toasts and outside intents as
 * marked lines. The helpers `Text`, `Texts`, `Line` and `Row` pull single values, all values, a
 * row's line or a row's index out of that dump. Where a test needs server state, it signs in as
 * the dealer in the API client as well and reloads a view model after the UI steps.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.ViewModels;
using Xunit;

namespace CalleRix.Tests
{
    /// <summary>
    /// The dealer's jobs on the device runner, signed in as the seeded dealer from a fresh install.
    /// </summary>
    public class DealerUiTests : ApiTest
    {
        /// <summary>
        /// Hands the shared API fixture to `ApiTest`, which provides the sign-in and order helpers
        /// used below.
        /// </summary>
        public DealerUiTests(ApiFixture api) : base(api)
        {
        }

        [Fact]
        public async Task Stock_ListsTheDealersStock()
        {
            using var app = SignInDealer();
            // Opens the Available Stock entry under the expanded Dealer menu item, row 1 of the
            // side menu.
            app.Send("item recyclerSideMenu 1 materialViewAvailableStock");

            await LogInDealer();
            var stock = new AvailableStockViewModel();
            await stock.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal("Available Stock", Text(app.LastScreen, "txtTitleToolbar"));
            Assert.NotEmpty(stock.Items);
            // The screen must show one product name per stock item. The loop below then checks
            // that each name is followed on the same dump by its count.
            Assert.Equal(stock.Items.Count, Texts(app.LastScreen, "txtAvailableProductName").Length);
            foreach (var item in stock.Items)
            {
                // The product name is regex-escaped because locale names may contain characters
                // such as parentheses, which would otherwise change the pattern.
                Assert.Matches($@"#txtAvailableProductName ""{Regex.Escape(item.LocaleProductName)}"" .*#txtAvailableStockCount ""{item.DealerAvailableStock}""", app.LastScreen);
            }
        }

        [Fact]
        public async Task Imports_FilterTheRequestsAndConfirmTheDispatchedStock()
        {
            using var app = SignInDealer();
            app.Send("item recyclerSideMenu 1 materialViewImportStock");
            Assert.Contains("TextView \"Requested stock\"", app.LastScreen);
            Assert.Contains("TextView \"Approved stock\"", app.LastScreen);

            app.Send("tap imgFilter");
            Assert.Equal("FilterRequestStatusActivity", app.Screen);
            // Row 1 of the filter list picks a single status, so every visible status label must
            // read Pending.
            app.Send("item requestStockRecyclerView 1 lnrPickUpItem");
            app.Send("tap btnApply");
            Assert.Equal(new[] { "Pending" }, Texts(app.LastScreen, "txtStatus").Distinct());

            app.Send("tap imgFilter");
            // This taps row 1 again to clear that choice and selects row 0 instead. The filtered
            // request list should then hold only the seeded 50 kg cattle feed request.
            app.Send("item requestStockRecyclerView 1 lnrPickUpItem");
            app.Send("item requestStockRecyclerView 0 lnrPickUpItem");
            app.Send("tap btnApply");
            Assert.Equal(new[] { "Cattle feed 50 kg" }, Texts(app.LastScreen, "txtImportStockName"));
            app.Send("item importStockRecyclerView 0 materialRippleLayout");
            // Confirming the dispatched stock removes it from the requests page, which then shows
            // its empty view.
            Assert.Contains("#lnrEmptyView", app.LastScreen);

            app.Send("page viewPagerImportStock 1");
            // Page 1 lists the approved stock. Row 0 must be the confirmed request with 25 units,
            // dated today in the `dd MMM yyyy` form the list uses.
            Assert.Matches($@"\[0\] .*#txtImportStockName ""Cattle feed 50 kg"" .*#txtImportRequestedStockValue ""25"" .*#txtImportStockDateValue ""{DateTime.Today:dd MMM yyyy}""", app.LastScreen);
            await LogInDealer();
            var imports = new ImportListViewModel();
            await imports.LoadAPIAsync(APIGetType.FirstTime);
            // The API must report the same request, product 1 with 25 units, as received.
            Assert.Equal("Stock Received", imports.Items.Single(x => x.ProductId == 1 && x.StockAdded == 25).Status);
        }

        [Fact]
        public void Exports_ListAndShowTheOrdersOfAProduct()
        {
            using var app = SignInDealer();
            app.Send("item recyclerSideMenu 1 materialViewExportStock");
            // The first export row is the seeded 50 kg cattle feed product.
            Assert.Equal("Cattle feed 50 kg", Texts(app.LastScreen, "txtExportProductName").First());

            app.Send("item manageSalesRecyclerView 0 materialReport");
            Assert.Equal("ExportDetailActivity", app.Screen);
            Assert.Contains("ORD00001", Texts(app.LastScreen, "txtExportOrderNumberValue"));
            // The regex checks that one order's number, name, region and item count appear in that
            // order on the dump.
            Assert.Matches(@"#txtExportOrderNumberValue ""ORD00002"" .*#txtExportOrderNameValue ""Meena Desai"" .*#txtExportOrderRegionValue ""Shela"" .*#txtExportProductItemValue ""2""", app.LastScreen);
            app.Send("back");
            app.Send("item manageSalesRecyclerView 1 materialReport");
            // The second product's detail must not list that order, so the details are filtered
            // per product.
            Assert.DoesNotContain("ORD00002", Texts(app.LastScreen, "txtExportOrderNumberValue"));
        }

        [Fact]
        public async Task Orders_AreDispatchedAndDeliveredWithTheCustomersCode()
        {
            var mobile = await RegisterUser(villageId: 2);
            var order = await PlaceCodOrder(2, 1);
            using var app = SignInDealer();
            app.Send("item recyclerSideMenu 1 materialViewOrderStatus");
            // Opens the details of the seeded order ORD00003 and asserts they have no COD title.
            // The row index comes from `Row`, not from a fixed position.
            app.Send($"item orderStatusPendingRecyclerView {Row(app.LastScreen, "ORD00003")} rltNext");
            Assert.DoesNotContain("#txtOrderDetailCODTitle", app.LastScreen);
            app.Send("back");
            // The new order's row is found after returning, because the list may have reloaded and
            // reordered.
            var row = Row(app.LastScreen, order.OrderNo);
            Assert.Matches($@"#txtOrderNumberValue ""{order.OrderNo}"" .*#materialRippleReadyforDispatch .*#txtOrderNameValue ""Test User"" .*#txtOrderRegionValue ""Shela""", Line(app.LastScreen, row));

            app.Send($"item orderStatusPendingRecyclerView {row} rltNext");
            Assert.Equal("OrderStatusDetailsActivity", app.Screen);
            Assert.Contains($"\"{order.OrderNo}\"", app.LastScreen);
            app.Send("back");
            app.Send($"item orderStatusPendingRecyclerView {row} materialRippleReadyforDispatch");
            // After Ready for dispatch, the order number is followed directly by the row's ripple
            // layout on that line, so the dispatch button has left the row.
            Assert.Matches($@"#txtOrderNumberValue ""{order.OrderNo}"" \| MaterialRippleLayout #materialRippleLayout ", Line(app.LastScreen, row));

            app.Send($"item orderStatusPendingRecyclerView {row} lnrConfirmDelivery");
            // For any integer code `v`, `v % 9000 + 1001` differs from `v` by `1001 - 9000k`,
            // which is never zero, so this is always a wrong code. For example, 1234 gives 2235
            // and 9500 gives 1501.
            app.Send($"type edtCode {order.Verificationcode % 9000 + 1001}");
            app.Send("tap lnrConfirmDeliveryAndPaymentStatus");
            app.Send("type edtRemarks Paid in cash");
            app.Send("tap txtOk");
            // The wrong code is only rejected when OK is tapped, after the payment status and
            // remarks are entered.
            Assert.Contains("== dialog AlertDialog: The verification code is not correct.", app.LastScreen);
            app.Send("tap android:button1");
            app.Send("tap txtResendCode");
            Assert.Contains("toast: Resend order verification code", app.LastScreen);
            // After the resend, the real code is read from the server's SMS log line for this
            // mobile and order, through the regex capture group.
            app.Send("type edtCode " + Api.FromLog($@"SMS to {mobile}: Give the code (\d+) to the dealer to receive {order.OrderNo}"));
            app.Send("tap txtOk");
            Assert.DoesNotContain("== dialog", app.LastScreen);
            // A delivered order leaves the pending page (page 0) and must appear on page 1.
            Assert.DoesNotContain(order.OrderNo, app.LastScreen);
            app.Send("page viewPagerOrderStatus 1");
            Assert.Contains(order.OrderNo, Texts(app.LastScreen, "txtOrderNumberValue"));

            await LogInDealer();
            var orders = new OrderStatusViewModel();
            await orders.LoadAPIAsync(APIGetType.PullToRefresh);
            var cod = new CodOrderViewModel();
            await cod.LoadAPIAsync(APIGetType.FirstTime);
            // The API must report the order as delivered and keep the remark as its COD comment.
            Assert.Equal(("Delivered", "Paid in cash"), (orders.Items.Single(x => x.OrderNo == order.OrderNo).CurrentStatus, cod.Items.Single(x => x.OrderNo == order.OrderNo).CodComment));
        }

        [Fact]
        public async Task Cod_PaysTheSelectedOrdersByChequeAndShowsTheTransactionAndLedger()
        {
            await RegisterUser(villageId: 2);
            var order = await PlaceCodOrder(2, 1);
            await LogInDealer();
            var orders = new OrderStatusViewModel();
            await orders.LoadAPIAsync(APIGetType.FirstTime);
            var done = false;
            // This readies and delivers the order through the API, so the COD list already holds
            // it when the UI opens. Passing `Ui.LastAlert` as the message shows the server's
            // refusal if `done` is false.
            await orders.ReadyToDispatch(order.OrderInfoId, r => done = r);
            await orders.DealerStatusUpdate(order.OrderInfoId, order.Verificationcode, order.OrderInfoId, "Paid in cash", r => done = r);
            Assert.True(done, Ui.LastAlert);

            using var app = SignInDealer();
            app.Send("item recyclerSideMenu 1 materialViewOrderCOD");
            // The loader is still in the dump at this point, so the list is read from the screen
            // the next command returns.
            Assert.Contains("#lnr_loader", app.LastScreen);
            app.Send($"item cODOrderPendingRecyclerView {Row(app.LastScreen, order.OrderNo)} rltCODPendingList");
            app.Send("tap btnSubmit");
            Assert.Equal("CODPaymentActivity", app.Screen);
            // No payment mode is chosen yet, so neither the cheque block nor the others block is
            // shown.
            Assert.DoesNotMatch("#lnr_cheque|#lnr_others", app.LastScreen);
            // One order is selected, so the amount paid equals that order's amount as written by
            // `ToString`.
            Assert.Equal(("Total selected orders: 1", order.OrderAmount.ToString()), (Text(app.LastScreen, "txt_total_selected_orders"), Text(app.LastScreen, "txt_amount_paid_value")));
            app.Send("tap txt_transfer_date_value");
            // `android:button1` is the positive button of the date picker, which accepts the
            // default date.
            app.Send("tap android:button1");
            app.Send("tap lnr_payment_mode");
            Assert.Equal(new[] { "Cash", "Bank", "Others" }, Texts(app.LastScreen, "txt_payment_mode_name"));
            // `Send` returns the new screen. Item 1 is Bank, which shows the cheque fields but not
            // the others block.
            Assert.DoesNotContain("#lnr_others", app.Send("item lstPaymentMode 1 txt_payment_mode_name"));
            app.Send("tap txt_cheque_date_value");
            app.Send("tap android:button1");
            app.Send("type txt_cheque_number_value 000777");
            app.Send("type txt_bank_name_value State Bank");
            app.Send("tap btn_submit_cod_payment");
            Assert.Contains("== dialog AlertDialog: Form submitted successfully", app.LastScreen);
            app.Send("tap android:button1");
            Assert.Equal(("MainActivity", "COD Order"), (app.Screen, Text(app.LastScreen, "txtTitleToolbar")));
            Assert.Contains(order.OrderNo, Texts(app.LastScreen, "txt_cod_order_no_value"));

            app.Send("up");
            app.Send("item recyclerSideMenu 1 materialViewCODStatus");
            // `Row` picks the COD status row whose line holds Bank, so the row index does not
            // depend on the list order.
            app.Send($"item cODStatusRecyclerView {Row(app.LastScreen, "Bank")} card_view_frame_3_ripple");
            Assert.Equal("CODStatusDetailsActivity", app.Screen);
            Assert.Equal(("Bank", order.OrderNo), (Text(app.LastScreen, "txtCodStatusDetailsPaymentTypeValue"), Text(app.LastScreen, "txtCodOrderDetailOrderNoValue")));
            app.Send("back");
            app.Send("up");
            app.Send("item recyclerSideMenu 1 materialViewLedgerReport");
            app.Send("tap lnrTo");
            // `AddDays(1 - Day)` moves to the first of the current month, so on the 17th it adds
            // -16. With From still at its default, the check must not raise an error dialog.
            app.Send($"date {DateTime.Today.AddDays(1 - DateTime.Today.Day):yyyy-MM-dd}");
            Assert.DoesNotContain("== dialog", app.Send("tap imgCheck"));
            app.Send("tap lnrFrom");
            app.Send($"date {DateTime.Today.AddMonths(-1):yyyy-MM-dd}");
            app.Send("tap lnrTo");
            app.Send($"date {DateTime.Today:yyyy-MM-dd}");
            // The chosen range shows as day and month only, from one month back to today.
            Assert.Equal((DateTime.Today.AddMonths(-1).ToString("dd MMM"), DateTime.Today.ToString("dd MMM")), (Text(app.LastScreen, "txtFromDate"), Text(app.LastScreen, "txtToDate")));
            app.Send("tap imgCheck");
            Assert.Equal("Ledger Report", Text(app.LastScreen, "txtTitleToolbar"));
            // The ledger lists the transfer dated today, in the full `dd MMM yyyy` form.
            Assert.Contains(DateTime.Today.ToString("dd MMM yyyy"), Texts(app.LastScreen, "txtCodTransactionLedgerTransferDateValue"));

            var transfers = new CodTransactionViewModel();
            await transfers.LoadAPIAsync(APIGetType.FirstTime);
            var transfer = transfers.Items.Single(x => x.ChequeNumber == "000777");
            // The API must hold the cheque transfer with its bank, the order's amount and exactly
            // that one order.
            Assert.Equal(("State Bank", order.OrderAmount, order.OrderNo), (transfer.BankName, transfer.Amount, transfer.CODItem.Single().OrderNo));
        }

        [Fact]
        public async Task Challans_UploadThePickedSignedCopy()
        {
            using var app = SignInDealer();
            app.Send("item recyclerSideMenu 1 materialViewChallan");
            // Row 0 is the seeded challan CH-0001 and still offers an upload button.
            Assert.Matches(@"\[0\] .*#txtChallanNo ""Challan number CH-0001"" .*#btnUpload ""Upload challan""", app.LastScreen);
            app.Send("item challanRecyclerView 0 btnUpload");
            app.Send("tap txtGallery");
            // Choosing the gallery sends an outside intent to pick an image, which the runner
            // records in the dump.
            Assert.Contains("act=android.intent.action.GET_CONTENT typ=image/*", app.LastScreen);
            // `TempFile` writes these bytes to a file with a `.jpg` extension, and `pick` hands
            // that file back as the gallery's result.
            app.Send("pick " + TempFile(new byte[] { 0xFF, 0xD8, 0xFF, 7, 7, 7 }, ".jpg"));
            Assert.Contains("== dialog AlertDialog: Challan submission confirmation", app.LastScreen);
            app.Send("tap android:button1");
            // Once confirmed, row 0 no longer offers the upload button.
            Assert.DoesNotContain("#btnUpload", Line(app.LastScreen, 0));

            app.Send("item challanRecyclerView 0 materialRippleLayout");
            Assert.Equal(("ChallanDetailsActivity", "CH-0001"), (app.Screen, Text(app.LastScreen, "txtChallanNoValue")));
            Assert.Matches(@"#txChallanDetailsProductName ""Cattle feed 50 kg"" \| TextView #txtChallanDetailsQuantity ""25""", app.LastScreen);
            Assert.DoesNotContain("#txtChallanDetailUploadChallan", app.LastScreen);
            // The details must be fully loaded, with neither the empty view nor the loader
            // showing.
            Assert.DoesNotMatch("#lnrEmptyView|#lnrLoader", app.LastScreen);

            // A kit's challan, uploaded from its details.
            app.Send("back");
            app.Send("item challanRecyclerView 1 materialRippleLayout");
            Assert.Equal(("CH-0002", "Dairy starter kit"), (Text(app.LastScreen, "txtChallanNoValue"), Text(app.LastScreen, "txChallanDetailsProductName")));
            // A kit's challan shows what one kit holds, and its upload starts from the details
            // list rather than from the challan row.
            Assert.Contains("#txtOneKitContain", app.LastScreen);
            app.Send("item recyclerViewChallanDetails 0 materialRippleLayout");
            app.Send("tap image_dialog_from_gallery");
            app.Send("pick " + TempFile(new byte[] { 0xFF, 0xD8, 0xFF, 8 }, ".jpg"));
            app.Send("tap android:button1");
            Assert.DoesNotContain("#txtChallanDetailUploadChallan", app.LastScreen);
            await LogInDealer();
            var challans = new ChallanViewModel();
            await challans.LoadAPIAsync(APIGetType.FirstTime);
            // Both challans must now be Confirmed on the server.
            Assert.Equal(ChallanStatus.Confirmed, challans.Items.Single(x => x.ChallanNumber == "CH-0002").Status);
            var challan = challans.Items.Single(x => x.ChallanNumber == "CH-0001");
            Assert.Equal(ChallanStatus.Confirmed, challan.Status);
            // Uploading the stored file again for the confirmed challan must return null from
            // `UploadChallan`.
            Assert.Null(await new ChallanService().UploadChallan(challan.GenerateChallanId, new ChallanDetailsViewModel { RefId = challan.GenerateChallanId }.Item.ContentFiles.Single().FileUrl));
        }

        [Fact]
        public void Help_OpensTheMailApp()
        {
            using var app = SignInDealer();
            app.Send("item recyclerSideMenu 1 materialViewHelp");
            app.Send("tap btnSubmit");
            // Submitting with no subject is stopped by an alert before any intent is sent.
            Assert.Contains("== dialog AlertDialog: Please enter subject", app.LastScreen);
            app.Send("tap android:button1");
            app.Send("type edtSubject Stock query");
            app.Send("type edtMessage Please call me");
            app.Send("tap btnSubmit");
            // With both fields filled, the app hands a mail chooser to the system, carrying the
            // support address, the subject and the message as extras.
            Assert.Contains("outside: Intent { act=android.intent.action.CHOOSER extras={android.intent.extra.INTENT=Intent { act=android.intent.action.SENDTO dat=mailto: extras={android.intent.extra.EMAIL=[support@company.example], android.intent.extra.SUBJECT=Stock query, android.intent.extra.TEXT=Please call me} }, android.intent.extra.TITLE=Send Email} }", app.LastScreen);
        }

        /// <summary>
        /// A fresh install: English, sign in as the seeded dealer, open the side menu and its Dealer entry.
        /// </summary>
        static AppRunner SignInDealer()
        {
            // Each command runs in order, and every `Send` waits for the screen it produces. The
            // waits give the splash screen and the sign-in time to finish.
            var app = new AppRunner();
            foreach (var command in new[] { "wait 2500", "tap imgEnglish", "tap txtLoginRegister", $"type edtPhoneSignIn {ApiFixture.DealerMobile}", $"type edtPasswordSignIn {ApiFixture.DealerPassword}", "tap btnLogin", "wait 2000", "up", "item recyclerSideMenu 1 materialViewSideMenuMain" })
            {
                app.Send(command);
            }
            // Row 1 of the side menu is the Dealer entry, and its expanded sub-entries are what
            // the tests tap next.
            Assert.Contains("#txtMenuName \"Dealer\"", app.LastScreen);
            return app;
        }

        /// <summary>
        /// Takes the first text shown for the id. `First` throws if the dump has no such widget.
        /// </summary>
        static string Text(string screen, string id) => Texts(screen, id).First();

        /// <summary>
        /// Returns the dump line of list row `row`, matched by its `[n] ` prefix after leading
        /// spaces. `First` throws if no such row is shown.
        /// </summary>
        static string Line(string screen, int row) => screen.Split('\n').First(x => x.TrimStart().StartsWith($"[{row}] "));
    }
}
