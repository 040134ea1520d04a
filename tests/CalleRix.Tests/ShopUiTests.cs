using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.ViewModels;
using Xunit;

namespace CalleRix.Tests
{
    /// <summary>
    /// The farmer's purchase path on the device runner, each job from a fresh install against the server stand-in.
    /// </summary>
    public class ShopUiTests : ApiTest
    {
        public ShopUiTests(ApiFixture api) : base(api)
        {
        }

        [Fact]
        public void Products_ListFilterDetailsImagesAndContents()
        {
            // The using declaration disposes the runner when the test ends, so the next test
            // starts again from a fresh install.
            using var app = SignIn(ApiFixture.FarmerMobile, ApiFixture.FarmerPassword);
            // A product that is not a kit opened from the dashboard first: the list still loads in full. The pager holds the
            // pages beside the current one, so page 2 is its row 1.
            app.Send("page viewPagerTopProduct 2");
            app.Send("item viewPagerTopProduct 1");
            Assert.Equal("ProductDetailsActivity", app.Screen);
            // Back returns to the dashboard, and up opens the side menu, whose row 1 leads to the
            // Products list.
            app.Send("back");
            app.Send("up");
            var list = app.Send("item recyclerSideMenu 1");
            Assert.Contains("#txtTitleToolbar \"Products\"", list);
            // One dump line shows a product's name, category, old price and new price together.
            Assert.Contains("#txtProductName \"Dairy starter kit\" | TextView #txtCategoryName \"Kits\" | TextView #txtOldPrice \"₹ 2550\" | TextView #txtNewPrice \"₹ 2400\"", list);
            Assert.Contains("#txtProductName \"Premium milk kit\"", list);
            Assert.Contains("#txtProductName \"Calf care kit\"", list);

            // the categories of the products kept on the phone
            app.Send("tap imgFilter");
            Assert.Equal("ProductFilterActivity", app.Screen);
            // Chooses the Kits category in the filter, then narrows the price range with the
            // slider.
            app.Send($"item productRecyclerView {Row(app.LastScreen, "Kits")} lnrCategory");
            app.Send("drag rangeSlider 2450 3000");
            app.Send("tap btnApply");
            Assert.Equal("MainActivity", app.Screen);
            // The filter works on the new price: the starter kit at 2400 falls below 2450, while
            // the premium kit at 2500 falls inside the range.
            Assert.Equal(new[] { "Premium milk kit" }, Texts(app.LastScreen, "txtProductName"));
            app.Send("tap imgFilter");
            app.Send("drag rangeSlider 0 600");
            app.Send("tap btnApply");
            Assert.Equal(new[] { "Calf care kit" }, Texts(app.LastScreen, "txtProductName"));
            app.Send("tap imgFilter");
            app.Send("drag rangeSlider 500 2400");
            app.Send("tap btnApply");
            // Both bounds are inclusive: the starter kit at exactly 2400 is kept.
            Assert.Equal(new[] { "Dairy starter kit", "Calf care kit" }, Texts(app.LastScreen, "txtProductName"));

            var details = app.Send("item productRecyclerView 0");
            Assert.Equal("ProductDetailsActivity", app.Screen);
            Assert.Contains("#txtProductNameDetails \"Dairy starter kit\"", details);
            Assert.Contains("#txtDescriptionValue \"Two bags of cattle feed and a mineral mixture.\"", details);
            // The bottom loader view is gone, so the details have finished loading.
            Assert.DoesNotContain("#lnrLoaderBottomBg", details);
            // Row 0 of the contents list pairs each item in the kit with its count: two feed bags
            // and one mineral mixture.
            Assert.Contains("[0] RelativeLayout #rltCurdeProtein | ImageView #imgProduct | TextView #txtCrudeProtein \"Cattle feed 50 kg\" | TextView #txtCrudeProteinValue \"2\"", details);
            Assert.Contains("TextView #txtCrudeProtein \"Mineral mixture 1 kg\" | TextView #txtCrudeProteinValue \"1\"", details);

            // Tapping the banner opens the image pager at the first of two images.
            Assert.Contains("#txtHeader \"1 Of 2\"", app.Send("tap imgBannerProduct"));
            Assert.Equal("ImageScalePagerActivity", app.Screen);
            app.Send("back");
            // Tapping a content row opens that item's own details, with its category.
            var part = app.Send("item productcontentRecyclerView 0 rltCurdeProtein");
            Assert.Equal("SubProductDetailsActivity", app.Screen);
            Assert.Contains("#txtProductNameDetails \"Cattle feed 50 kg\"", part);
            Assert.Contains("#txtCategorNameDetails \"Cattle feed\"", part);
        }

        [Fact]
        public async Task Cart_AddChangeRemoveAndAddress()
        {
            // Uses a newly registered user so that the cart starts empty.
            var mobile = await RegisterUser();
            using var app = SignIn(mobile, "Secret@1");
            app.Send("up");
            app.Send("item recyclerSideMenu 1");
            app.Send("item productRecyclerView 0");
            // One tap on plus raises the quantity from 1 to 2 before adding to the cart.
            Assert.Contains("#txtQty \"2\"", app.Send("tap materialPlusNew"));
            Assert.Contains("toast: Add to cart successfully", app.Send("tap materialAddToCart"));
            // CartCount counts cart lines, not units: two units of one kit give 1, and a second
            // product makes it 2.
            Assert.Equal(1, app.Setting<int>("CartCount"));
            app.Send("back");
            app.Send("item productRecyclerView 1");
            app.Send("tap materialAddToCart");
            Assert.Equal(2, app.Setting<int>("CartCount"));

            var cart = app.Send("menu action_order_detail");
            Assert.Equal("CartActivity", app.Screen);
            Assert.Contains("#txtProductNameCart \"Dairy starter kit\" | LinearLayout #lnrQuantityCart | TextView #txtQtyCart \"2\"", cart);
            Assert.Contains("#txtProductNameCart \"Premium milk kit\" | LinearLayout #lnrQuantityCart | TextView #txtQtyCart \"1\"", cart);
            // 2 × 2400 for the starter kit plus 1 × 2500 for the premium kit gives 7300.
            Assert.Contains("#txtCartFooterAmount \"₹ 7300\"", cart);
            Assert.DoesNotContain("No my cart available", cart);

            // Row 0 holds the address, so row 1 is the starter kit. Plus makes it 3 × 2400 = 7200,
            // and adding 2500 gives 9700.
            Assert.Contains("#txtCartFooterAmount \"₹ 9700\"", app.Send("item cartRecyclerView 1 rltPlusNew"));
            // Removing row 2, the premium kit, leaves 7200.
            cart = app.Send("item cartRecyclerView 2 lnrRemove");
            Assert.DoesNotContain("Premium milk kit", cart);
            Assert.Contains("#txtCartFooterAmount \"₹ 7200\"", cart);

            app.Send("item cartRecyclerView 0 rltAddressCart");
            Assert.Equal("AddAddressActivity", app.Screen);
            app.Send("type edtStreet1 4 Temple street");
            app.Send("type edtZipCode 380058");
            // Saving the address returns to the cart, where the address line now starts with the
            // street that was typed.
            Assert.Contains("#txtAddressValueCart \"4 Temple street, Bopal", app.Send("menu menuSave"));
            Assert.Equal("CartActivity", app.Screen);

            // Reads the cart from the server in the test process: one line for product 10 with
            // quantity 3 and 7200.
            var server = new CartViewModel();
            await server.LoadAPIAsync();
            var line = Assert.Single(server.Items);
            Assert.Equal((10, 3, 7200d), (line.ProductId, line.Quantity, line.TotalAmmount));
            // Fetching the profile refreshes Settings.User, which shows that the address was
            // stored on the server.
            await new ProfileViewModel().GetProfile(false);
            Assert.Equal("4 Temple street", Settings.User.Address);
        }

        [Fact]
        public async Task CashOnDelivery_PlacesTheOrderAndEmptiesTheCart()
        {
            var mobile = await RegisterUser();
            using var app = SignIn(mobile, "Secret@1");
            // The user is new, so the summary holds only the one starter kit at 2400.
            FillCart(app);

            app.Send("tap lnrCodSelect");
            var thanks = app.Send("tap btnContinue");
            Assert.Equal("ThankYouActivity", app.Screen);
            // Regex.Match gives an empty group value when there is no match, so NotEmpty catches a
            // missing order number.
            var orderNo = Regex.Match(thanks, "#txtOrderNo \"(ORD\\d+)\"").Groups[1].Value;
            Assert.NotEmpty(orderNo);
            Assert.Contains($"Your order {orderNo} is confirmed", Api.Log.ToString());

            app.Send("back");
            Assert.Equal("MainActivity", app.Screen);
            app.Send("up");
            // Side menu row 7 opens My Orders, and row 8 opens the cart, which is now empty.
            var orders = app.Send("item recyclerSideMenu 7");
            Assert.Contains("[0] ImageView #imgMyOrder | TextView #txtOrderProductName \"Dairy starter kit\" | TextView #txtOrderProductPrice \"₹ 2400\"", orders);
            Assert.Contains("#txtOrderDeliveryBy \"Confirmed\"", orders);
            app.Send("up");
            Assert.Contains("No my cart available", app.Send("item recyclerSideMenu 8"));

            var list = new OrderListViewModel();
            await list.LoadAPIAsync(APIGetType.FirstTime);
            // Exactly one order exists on the server, and it carries the number shown on the
            // thank-you screen.
            Assert.Equal((orderNo, "Confirmed"), (Assert.Single(list.Items).OrderNo, list.Items[0].CurrentStatus));
            var cart = new CartViewModel();
            await cart.LoadAPIAsync();
            Assert.Empty(cart.Items);
        }

        [Fact]
        public async Task Online_FailedThenPaidOnThePaymentPage()
        {
            var mobile = await RegisterUser();
            using var app = SignIn(mobile, "Secret@1");
            FillCart(app);

            // Continuing without choosing cash on delivery opens the payment page for the summary
            // amount.
            Assert.Contains("Pay Rs 2400", app.Send("tap btnContinue"));
            Assert.Equal("PaymentWebViewActivity", app.Screen);
            // Following the page's Cancel link shows a failure. Back returns to the summary with
            // the cart still filled.
            Assert.Contains("Payment failed", app.Send("link paymentWebView Cancel"));
            app.Send("back");
            Assert.Equal("OrderSummaryActivity", app.Screen);
            Assert.Contains("#txtProductNameCart \"Dairy starter kit\"", app.LastScreen);

            app.Send("tap btnContinue");
            // The second attempt pays, and the thank-you screen follows.
            var thanks = app.Send("link paymentWebView Pay");
            Assert.Equal("ThankYouActivity", app.Screen);
            var orderNo = Regex.Match(thanks, "#txtOrderNo \"(ORD\\d+)\"").Groups[1].Value;
            Assert.Contains($"Payment for {orderNo}: Paid", Api.Log.ToString());

            var list = new OrderListViewModel();
            await list.LoadAPIAsync(APIGetType.FirstTime);
            // The failed attempt leaves no second order in the list.
            var order = Assert.Single(list.Items);
            Assert.Equal((orderNo, "Confirmed"), (order.OrderNo, order.CurrentStatus));
        }

        [Fact]
        public async Task MyOrders_DetailsInvoiceCancelAndConfirmReceipt()
        {
            var mobile = await RegisterUser();
            // Places two cash orders: product 10, quantity 1, which is then delivered, and product
            // 2, quantity 2, which stays open.
            var delivered = await PlaceCodOrder(10, 1);
            var kept = await PlaceCodOrder(2, 2);
            await Deliver(delivered, mobile);

            using var app = SignIn(mobile, "Secret@1");
            app.Send("up");
            var orders = app.Send("item recyclerSideMenu 7");
            // The later order is row 0 and the earlier one is row 1.
            Assert.Contains("[0] ImageView #imgMyOrder | TextView #txtOrderProductName \"Mineral mixture 1 kg\"", orders);
            Assert.Contains("[1] ImageView #imgMyOrder | TextView #txtOrderProductName \"Dairy starter kit\"", orders);
            Assert.Contains("#txtOrderDeliveryBy \"Delivered\" | MaterialRippleLayout #materialRippleLayout", orders);
            Assert.DoesNotContain("No my order available", orders);

            // Opens the details of the delivered order, which list the kit and its contents.
            var details = app.Send("item myOrderRecyclerView 1 materialViewOrderDetails");
            Assert.Equal("ViewOrderDetailsActivity", app.Screen);
            Assert.Contains($"#txtOrderId \"Order no {delivered.OrderNo}\"", details);
            Assert.Contains("#txtProductNameOrder \"Dairy starter kit\"", details);
            Assert.Contains("#txtOrderDetailProductName \"Cattle feed 50 kg\"", details);
            // Row 2 of the details list carries the invoice link, which opens a web view naming
            // the order.
            var invoice = app.Send("item OrderDetailsRecyclerView 2 rltDownloadInvoice");
            Assert.Equal("DownloadInvoiceWebViewActivity", app.Screen);
            Assert.Contains($"Invoice {delivered.OrderNo}", invoice);
            app.Send("back");
            app.Send("back");

            // Cancel on the open order shows a reason dialog. The #lnrOthers view is absent from
            // the dump after this tap.
            Assert.DoesNotContain("#lnrOthers", app.Send("item myOrderRecyclerView 0 materialRippleCancel"));
            app.Send("check txtNotRequiredNow on");
            // Submitting closes the dialog and refreshes the list. Row 0 shows the cancel message
            // and no longer has a cancel action.
            orders = app.Send("tap materialRippleLayoutSubmit");
            Assert.DoesNotContain("== dialog", orders);
            Assert.Contains("[0] ImageView #imgMyOrder | TextView #txtOrderProductName \"Mineral mixture 1 kg\" | TextView #txtOrderProductPrice \"₹ 300\" | TextView #txtOrderProductDate", orders);
            Assert.Contains("#txtOrderCustomerConfirm \"Order cancel successfully\"", Row(orders, 0));
            Assert.DoesNotContain("#txtCancel", Row(orders, 0));

            // Confirming receipt on the delivered row replaces its verify action with a
            // confirmation text.
            orders = app.Send("item myOrderRecyclerView 1 materialRippleLayout");
            Assert.Contains("#txtOrderCustomerConfirm \"Order confirm by you\"", Row(orders, 1));
            Assert.DoesNotContain("#txtVerifyOrder", Row(orders, 1));

            var list = new OrderListViewModel();
            await list.LoadAPIAsync(APIGetType.FirstTime);
            // The server records the two results as Cancelled and CustomerConfirm.
            Assert.Equal("Cancelled", list.Items.Single(x => x.OrderInfoId == kept.OrderInfoId).CurrentStatus);
            Assert.Equal("CustomerConfirm", list.Items.Single(x => x.OrderInfoId == delivered.OrderInfoId).CurrentStatus);
        }

        [Fact]
        public async Task Dispute_ReturnsAContentWithReasonAndPhoto()
        {
            var mobile = await RegisterUser();
            var order = await PlaceCodOrder(10, 1);
            await Deliver(order, mobile);

            using var app = SignIn(mobile, "Secret@1");
            app.Send("up");
            app.Send("item recyclerSideMenu 7");
            // The dispute screen lists each kit content with its ordered count.
            var dispute = app.Send("item myOrderRecyclerView 0 materialDisputeItem");
            Assert.Equal("DisputeItemActivity", app.Screen);
            Assert.Contains("#txtProductContentName \"Cattle feed 50 kg\" | TextView #txtProductContentValue \"2\"", dispute);
            Assert.Contains("#txtProductContentName \"Mineral mixture 1 kg\" | TextView #txtProductContentValue \"1\"", dispute);
            // Plus on content row 0 raises its return quantity to 1, which the server check below
            // reads back.
            app.Send("item disputeItemRecyclerView 0 rltPlusNew");
            app.Send("type edtDescriptionValue Bag torn");
            // Opens the list of reasons, then picks row 1 of lstState, which fills the reason
            // field.
            var types = app.Send("item disputeItemRecyclerView 0 rltTypeValue");
            Assert.Contains("#txtReason \"Wrong product delivered\"", types);
            Assert.DoesNotContain("No data found", types);
            Assert.Contains("#txtTypeValue \"Wrong product delivered\"", app.Send("item lstState 1"));
            app.Send("item disputeItemRecyclerView 0 lnrAttachmentValue");
            // Writes a small temp file with a .png extension and hands its path to the file
            // picker. The server log then shows it stored under the dispute uploads.
            app.Send("pick " + TempFile(new byte[] { 137, 80, 78, 71, 9 }, ".png"));
            Assert.Contains("Stored Uploads/Dispute/", Api.Log.ToString());
            var orders = app.Send("tap btnSubmit");
            Assert.Equal("MainActivity", app.Screen);
            Assert.Contains("#txtReturnItem \"Return item\"", orders);
            // The line with a return keeps its order's status when the server sends it again.
            app.Send("refresh myOrderSwipeRefreshLayout");
            app.Send("up");
            // Row 0 of the reloaded list is still Delivered.
            Assert.Contains("#txtOrderDeliveryBy \"Delivered\"", Row(app.Send("item recyclerSideMenu 7"), 0));

            var returns = app.Send("item myOrderRecyclerView 0 materialReturnItem");
            Assert.Equal("ReturnItemActivity", app.Screen);
            Assert.Contains("#txtReturnItemProductName \"Dairy starter kit\" | TextView #txtReturnItemInnerProductName \"Cattle feed 50 kg\" | TextView #txtReturnItemCategoryName \"Bag torn\" | TextView #txtReturnItemQuantityCount \"1\"", returns);
            Assert.Contains("#txtRequestItemStatus \"Requested\"", returns);

            // Loads the return requests for this order from the server and checks the type,
            // reason, quantity and attachment count sent from the app.
            var server = new ReturnItemViewModel { RefId = order.OrderInfoId };
            await server.LoadAPIAsync(order.OrderInfoId, 0);
            var item = Assert.Single(server.Items);
            Assert.Equal((2, "Bag torn", 1, 1), (item.ReturnType, item.ReasonToReturn, item.Quantity, item.AttachmentCount));
        }

        /// <summary>
        /// Starts the app from a fresh install and signs in: MainActivity with the dashboard.
        /// </summary>
        static AppRunner SignIn(string mobile, string password)
        {
            var app = new AppRunner();
            // Waits before the first tap, then picks English and opens the sign-in form.
            app.Send("wait 2500");
            app.Send("tap imgEnglish");
            app.Send("tap txtLoginRegister");
            app.Send("type edtPhoneSignIn " + mobile);
            app.Send("type edtPasswordSignIn " + password);
            app.Send("tap btnLogin");
            // Waits after login before checking that the main screen is shown.
            app.Send("wait 2000");
            Assert.Equal("MainActivity", app.Screen);
            return app;
        }

        /// <summary>
        /// A new user puts the starter kit in the cart, gives the street of the address and opens the order summary.
        /// </summary>
        static void FillCart(AppRunner app)
        {
            app.Send("up");
            app.Send("item recyclerSideMenu 1");
            app.Send("item productRecyclerView 0");
            app.Send("tap materialAddToCart");
            app.Send("menu action_order_detail");
            // Adds street and zip code to the address before checkout.
            app.Send("item cartRecyclerView 0 rltAddressCart");
            app.Send("type edtStreet1 4 Temple street");
            app.Send("type edtZipCode 380058");
            app.Send("menu menuSave");
            var summary = app.Send("tap btnCheckout");
            Assert.Equal("OrderSummaryActivity", app.Screen);
            Assert.Contains("#txtAmount \"₹ 2400\"", summary);
        }

        /// <summary>
        /// The village dealer delivers the order with its verification code; the user is signed in again.
        /// </summary>
        async Task Deliver(Models.OrderModel order, string mobile)
        {
            await LogInDealer();
            var done = false;
            // The callback sets done to the update's result. On failure, the assertion shows the
            // last alert the view model raised.
            await new OrderStatusViewModel().DealerStatusUpdate(order.OrderInfoId, order.Verificationcode, order.OrderInfoId, "", ok => done = ok);
            Assert.True(done, Ui.LastAlert);
            // Signs the test's user back in after the dealer step.
            await LogIn(mobile, "Secret@1");
        }

        /// <summary>
        /// Each order row's dump is one line that starts with its index and the order image. The
        /// method returns the first line for the position and throws if there is none.
        /// </summary>
        static string Row(string screen, int position) => screen.Split('\n').First(x => x.Contains($"[{position}] ImageView #imgMyOrder"));
    }
}
