/*
 * Device-runner tests of the shared app screens, run as the seeded dealer or as a freshly
 * registered customer. `SignIn` drives a fresh install through the language choice and the login
 * form and returns the screen after the wait. The tests then move with `up`, `item`, `menu`,
 * `page`, `refresh`, `intent` and `back` commands and read values from the screen dump with
 * `Texts` and `Row`. Several tests first load a view model through the API client and compare its
 * rows with the screen, so the API session must belong to the same user the device signed in as
 * when the data is per user.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.ViewModels;
using Xunit;

namespace CalleRix.Tests
{
    /// <summary>
    /// The home jobs on the device runner: the main shell and its side menu, the dashboard and the weather, the
    /// notifications, a push tap and an invite link.
    /// </summary>
    public class HomeUiTests : ApiTest
    {
        public HomeUiTests(ApiFixture api) : base(api)
        {
        }

        [Fact]
        public void Shell_SideMenuEntriesToolbarMenusAndBackTwiceExits()
        {
            using var app = new AppRunner();
            SignIn(app, ApiFixture.DealerMobile, ApiFixture.DealerPassword);
            Assert.Equal("MainActivity", app.Screen);

            app.Send("up");
            // The side menu lists exactly these twelve entries, in this order, for the dealer.
            Assert.Equal(new[] { "Home", "Dealer", "Products", "Mandi", "Events", "News", "Blogs", "Agricultural Talks", "My Order", "My Cart", "Invite and Earn", "Settings" }, Texts(app.LastScreen, "txtMenuName"));
            // Before the Dealer entry expands, none of its sub-entries are shown.
            Assert.Empty(Texts(app.LastScreen, "txtAvailableStock"));
            app.Send("item recyclerSideMenu 1 materialViewSideMenuMain");
            Assert.Equal(new[] { "Available Stock" }, Texts(app.LastScreen, "txtAvailableStock"));
            app.Send("item recyclerSideMenu 1 materialViewLedgerReport");
            Assert.Equal(new[] { "Ledger Report" }, Texts(app.LastScreen, "txtTitleToolbar"));
            Assert.Contains("#lnrYearly", app.LastScreen);

            app.Send("up");
            // Index 5 in the list above is News, whose screen replaces the side menu.
            app.Send("item recyclerSideMenu 5 materialViewSideMenuMain");
            Assert.Equal(new[] { "News" }, Texts(app.LastScreen, "txtTitleToolbar"));
            Assert.Contains("#newsSwipeRefreshLayout", app.LastScreen);
            Assert.DoesNotContain("#recyclerSideMenu", app.LastScreen);
            app.Send("menu action_bookmark");
            Assert.Equal("NewsBookmarkActivity", app.Screen);
            app.Send("back");

            app.Send("up");
            app.Send("item recyclerSideMenu 0 materialViewSideMenuMain");
            Assert.Contains("#dashboardSwipeRefreshLayout", app.LastScreen);
            app.Send("menu action_notification");
            Assert.Equal("NotificationActivity", app.Screen);
            app.Send("back");
            app.Send("menu action_search");
            Assert.Equal("CartActivity", app.Screen);
            app.Send("back");

            // The first back from the main shell only shows a toast, and the second closes the
            // last activity.
            Assert.Contains("toast: Press back again to exit", app.Send("back"));
            Assert.Equal("MainActivity", app.Screen);
            Assert.Contains("== (no activity)", app.Send("back"));
        }

        [Fact]
        public async Task Dashboard_ShowsTheServersContentAndOpensItsItems()
        {
            // The API session loads the dealer's dashboard data so the screen can be compared with
            // it.
            await LogInDealer();
            var server = new DashboardViewModel();
            await server.LoadProductAPIAsync();
            await server.LoadLatestEventAPIAsync();
            await server.LoadLatestNewsAPIAsync();
            await server.LoadCurrentOngoingOrderAPIAsync(APIGetType.FirstTime);

            using var app = new AppRunner();
            var screen = SignIn(app, ApiFixture.DealerMobile, ApiFixture.DealerPassword);

            Assert.Contains("#viewPagerAdvertisement", screen);
            // The three cards carry the first product, event and news item, all under the same
            // widget id.
            Assert.Equal(new[] { server.ProductItems[0].LocaleName, server.LatestEventItems[0].LocaleTitle, server.LatestNewsItems[0].LocaleTitle }, Texts(screen, "textViewProductName"));
            Assert.NotEmpty(Texts(screen, "txtOrderIdValue"));
            // `Assert.Subset` takes the superset first: every order number on screen must be one
            // the server returned.
            Assert.Subset(server.CurrentOngoingOrderItems.Select(x => x.OrderNo).ToHashSet(), Texts(screen, "txtOrderIdValue").ToHashSet());
            Assert.Equal(new[] { "Ahmedabad" }, Texts(screen, "txtWeatherCity"));

            app.Send("item viewPagerTopProduct 0");
            Assert.Equal("ProductDetailsActivity", app.Screen);
            Assert.Equal(new[] { server.ProductItems[0].LocaleName }, Texts(app.LastScreen, "txtProductNameDetails"));
            app.Send("back");
            app.Send("item viewPagerLatestNews 0");
            Assert.Equal("NewsDetailsActivity", app.Screen);
            app.Send("back");
            app.Send("item recyclerCurrentOrder 0");
            Assert.Equal(new[] { "Order Status" }, Texts(app.LastScreen, "txtTitleToolbar"));
            app.Send("back");

            app.Send("item viewPagerWeather 0");
            Assert.Equal("WeatherActivity", app.Screen);
            Assert.Equal(new[] { "Ahmedabad" }, Texts(app.LastScreen, "txtWeatherCityName"));
            // The forecast lists five days from today, formatted with the invariant culture so the
            // separators do not depend on the machine's locale.
            var days = Enumerable.Range(0, 5).Select(i => DateTime.Today.AddDays(i).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
            Assert.Equal(days, Texts(app.LastScreen, "txtWeatherCityValue"));
            app.Send("back");

            // An order changes the server's top products: after a refresh every page shows the server's rows.
            await RegisterUser();
            // Ordering product 11 must move it to the top of the server's list.
            await PlaceCodOrder(11, 1);
            await server.LoadProductAPIAsync();
            Assert.Equal(11, server.ProductItems[0].ProductId);
            app.Send("refresh dashboardSwipeRefreshLayout");
            // For each index, the test pages the pager there and reads the first name on that
            // page, so the names must match the server's order.
            Assert.Equal(server.ProductItems.Select(x => x.LocaleName), server.ProductItems.Select((x, i) => Texts(app.Send($"page viewPagerTopProduct {i}"), "textViewProductName")[0]));
        }

        [Fact]
        public async Task Notifications_ListTheUsersAndOpeningThemMarksThemRead()
        {
            // The API client stays signed in as this new customer, so the order and its
            // notification belong to this customer.
            var mobile = await RegisterUser();
            var order = await PlaceCodOrder(2, 1);

            using var app = new AppRunner();
            SignIn(app, mobile, "Secret@1");
            app.Send("menu action_notification");

            Assert.Equal("NotificationActivity", app.Screen);
            Assert.Equal(new[] { "Order placed" }, Texts(app.LastScreen, "txtName"));
            Assert.Contains(order.OrderNo, Texts(app.LastScreen, "txtDescription").Single());
            Assert.DoesNotContain("No notification available", app.LastScreen);

            // Opening the order notification takes the customer to My Order.
            app.Send("item notificationRecyclerView 0 materialRippleLayout");

            Assert.Equal("MainActivity", app.Screen);
            Assert.Equal(new[] { "My Order" }, Texts(app.LastScreen, "txtTitleToolbar"));

            // The village dealer's notification of the order opens the orders going out.
            using var dealer = new AppRunner();
            SignIn(dealer, ApiFixture.DealerMobile, ApiFixture.DealerPassword);
            dealer.Send("menu action_notification");
            // The dealer's notification for the same order is found by its text, so the row index
            // does not depend on what else the dealer has received.
            dealer.Send($"item notificationRecyclerView {Row(dealer.LastScreen, $"{order.OrderNo} from Test User to deliver.")} materialRippleLayout");
            Assert.Equal(new[] { "Outward Stock" }, Texts(dealer.LastScreen, "txtTitleToolbar"));
        }

        [Fact]
        public async Task PushTap_MarksTheNotificationReadAndOpensItsEntry()
        {
            var mobile = await RegisterUser();
            await PlaceCodOrder(2, 1);
            var notifications = new NotificationViewModel();
            await notifications.LoadAPIAsync(APIGetType.FirstTime);
            // The customer has exactly one unread notification, the one for the placed order.
            var placed = Assert.Single(notifications.Items);

            using var app = new AppRunner();
            SignIn(app, mobile, "Secret@1");
            app.Dispose();
            // The same install starts again from the tap on the push.
            app.Send($"intent title=Order Type=OrderStatus RefId={placed.NotificationId}");
            app.Send("wait 2500");

            Assert.Equal("MainActivity", app.Screen);
            Assert.Equal(new[] { "My Order" }, Texts(app.LastScreen, "txtTitleToolbar"));
            Assert.Contains("#myOrderSwipeRefreshLayout", app.LastScreen);
            await notifications.LoadAPIAsync(APIGetType.FirstTime);
            // Opening the app from the push marks that notification read, so the reload returns
            // nothing.
            Assert.Empty(notifications.Items);
        }

        [Fact]
        public async Task InviteLink_RegistersIntoTheInvitersChain()
        {
            var inviter = await RegisterUser();
            var chains = new InviteEarnViewModel();
            await chains.LoadAPIAsync(APIGetType.FirstTime);
            string url = null;
            // `CreateChain` reports the invite link through its callback, and the link is null if
            // none was made.
            await chains.CreateChain(u => url = u);
            Assert.NotNull(url);
            var mobile = Api.NewMobile();

            using var app = new AppRunner();
            // Opening the link on a fresh install leads straight to registration.
            app.Send("intent data=" + url);
            app.Send("wait 2500");
            Assert.Equal("RegisterActivity", app.Screen);
            foreach (var command in new[]
            {
                "type edtFirstNameRegister Asha", "type edtLastNameRegister Rao", "type edtPhoneRegister " + mobile,
                "tap rltStateRegister", "item lstState 0", "tap rltDistrictRegister", "item lstSingUpDialog 0",
                "tap rltTalukaRegister", "item lst_Common_Fltr 0", "tap rltVillageRegister", "item lstSingUpDialog 0",
                "type edtZipCodeRegister 380058", "type edtStreetRegister 4 Temple street", "type edtPasswordRegister Secret@1",
                "type edtRetypeRegister Secret@1", "check checkTermsandConditions on", "tap btnSubmit"
            })
            {
                app.Send(command);
            }
            Assert.Equal("OtpVerificationActivity", app.Screen);
            var otp = Api.Otp(mobile);
            // Each of the first four digits of the OTP goes into its own box, `edtOtp1` to
            // `edtOtp4`.
            for (int i = 0; i < 4; i++)
            {
                app.Send($"type edtOtp{i + 1} {otp[i]}");
            }
            Assert.Equal("MainActivity", app.Screen);

            await LogIn(inviter, "Secret@1");
            await chains.LoadAPIAsync(APIGetType.PullToRefresh);
            // The new chain is the one whose code ends the link after `=`. It must hold exactly
            // one member, who is still Pending.
            var member = chains.Items.Single(x => url.EndsWith("=" + x.ChainCode)).Members.Single();
            Assert.Equal(("Asha Rao", "Pending"), (member.Name, member.ProductStatus));
        }

        static string SignIn(AppRunner app, string mobile, string password)
        {
            app.Send("wait 2500");
            app.Send("tap imgEnglish");
            app.Send("tap txtLoginRegister");
            app.Send("type edtPhoneSignIn " + mobile);
            app.Send("type edtPasswordSignIn " + password);
            app.Send("tap btnLogin");
            // Returns the screen after sign-in, which the dashboard test reads without sending
            // another command.
            return app.Send("wait 2000");
        }
    }
}
