/*
 * Starts the CalleRix API server once for the whole "api" test collection on a free loopback port.
 * It points the app core at that server through the CALLERIX_API environment variable and
 * registers one Recorder as the app's notifier, loading indicator and session-expiry handler.
 * Tests derive from ApiTest, whose constructor wipes the local database, settings and recorded
 * alerts, so each test starts signed out. ApiTest's helpers drive the view models directly to log
 * in, to register with the OTP read from the server log, and to place orders. Test parallelization
 * is off for the assembly because every test shares the fixture, the service locator registrations
 * and the app's single database and settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Utilities;
using CalleRix.Utilities.Interfaces;
using CalleRix.ViewModels;
using CalleRixApi;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalleRix.Tests
{
    /// <summary>
    /// Binds the "api" collection name to one ApiFixture instance, which xUnit creates before the
    /// first test in the collection and disposes after the last.
    /// </summary>
    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<ApiFixture>
    {
    }

    /// <summary>
    /// The CalleRix server stand-in, started once on a free loopback port, with the core pointed at it; the
    /// platform side of alerts, the busy indicator and session expiry is a recorder.
    /// </summary>
    public sealed class ApiFixture : IDisposable
    {
        /// <summary>
        /// Accounts the tests expect the server to know already; LogInFarmer and LogInDealer use
        /// them, and ContentUiTests types the farmer pair into the login screen.
        /// </summary>
        public const string FarmerMobile = "9876543210", FarmerPassword = "Farmer@123", DealerMobile = "9876500001", DealerPassword = "Dealer@123";

        /// <summary>
        /// Kept so that Dispose can stop the server.
        /// </summary>
        readonly WebApplication app;
        /// <summary>
        /// Counter behind NewMobile; all tests share it through the one fixture, and it is changed
        /// only through Interlocked.
        /// </summary>
        int lastMobile;

        /// <summary>
        /// Handed to ApiServer.Build to collect the server's log; FromLog locks on this object
        /// while it reads.
        /// </summary>
        public StringWriter Log { get; } = new StringWriter();

        /// <summary>
        /// The one recorder registered in the service locator, so alerts raised by view models land
        /// here.
        /// </summary>
        public Recorder Ui { get; } = new Recorder();

        public ApiFixture()
        {
            // Port 0 lets the operating system pick a free port, and the listener is stopped right
            // after so the server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Set before any app code reads it, so the core's API base address targets this
            // server; AppRunner copies the same value into the device runner's environment.
            Environment.SetEnvironmentVariable("CALLERIX_API", $"http://127.0.0.1:{port}/");
            // The --urls argument binds the server to the same port, without the trailing slash
            // that the base address has.
            app = ApiServer.Build(new[] { "--urls", $"http://127.0.0.1:{port}" }, Log);
            // Blocks until the server is listening, because the fixture's constructor cannot
            // await.
            app.StartAsync().GetAwaiter().GetResult();
            // One recorder serves all three platform interfaces.
            ServiceLocator.Instance.Register<INotifier>(Ui);
            ServiceLocator.Instance.Register<ILoadingIndicator>(Ui);
            ServiceLocator.Instance.Register<IServiceSessionExpire>(Ui);
        }

        /// <summary>
        /// Each call gives a distinct number: five fixed digits, then the counter padded to five.
        /// For example, the first call gives 9000000001 and the second 9000000002.
        /// </summary>
        public string NewMobile() => $"90000{Interlocked.Increment(ref lastMobile):00000}";

        /// <summary>
        /// The last line of the server's log that matches, as the SMS gateway stand-in writes it.
        /// </summary>
        public string FromLog(string pattern)
        {
            // The log is read as one snapshot under a lock on the writer.
            lock (Log)
            {
                // The pattern must have a capture group, since group 1 is returned; the whole log
                // is scanned and the last match wins, so a newer OTP for the same number replaces
                // an older one.
                var match = Regex.Matches(Log.ToString(), pattern).LastOrDefault();
                // Fails with the pattern in the message rather than throwing on the null match
                // below.
                Assert.True(match != null, $"no log line matches {pattern}");
                return match.Groups[1].Value;
            }
        }

        /// <summary>
        /// Returns the newest OTP logged for the number; for example, a line "OTP for 9000000001:
        /// 4821" yields "4821".
        /// </summary>
        public string Otp(string mobile) => FromLog($@"OTP for {mobile}: (\d+)");

        /// <summary>
        /// Stops the server after the collection's last test.
        /// </summary>
        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// Implements the platform UI hooks without a screen: alerts are kept in order, busy-indicator
    /// calls do nothing, and session expiries are counted.
    /// </summary>
    public class Recorder : INotifier, ILoadingIndicator, IServiceSessionExpire
    {
        /// <summary>
        /// Every read and write of the list locks on the list itself.
        /// </summary>
        readonly List<string> alerts = new List<string>();

        /// <summary>
        /// Counts the expired sessions the core has reported since the last Clear.
        /// </summary>
        public int Expired { get; private set; }

        /// <summary>
        /// The newest message, or null when no alert has been shown.
        /// </summary>
        public string LastAlert
        {
            get
            {
                lock (alerts)
                {
                    return alerts.LastOrDefault();
                }
            }
        }

        /// <summary>
        /// Shows an alert and taps OK at once.
        /// </summary>
        public void ShowAlert(string message, string okText, string cancelText, Action okCallback)
        {
            lock (alerts)
            {
                alerts.Add(message);
            }
            // The OK callback runs synchronously right after the message is recorded, so code that
            // waits for the confirmation continues within the same call; the cancel path is never
            // taken.
            okCallback?.Invoke();
        }

        /// <summary>
        /// Busy-indicator calls are ignored.
        /// </summary>
        public void Show()
        {
        }

        public void Dismiss()
        {
        }

        public void SessionExpire()
        {
            Expired++;
        }

        /// <summary>
        /// ApiTest's constructor calls this before each test.
        /// </summary>
        public void Clear()
        {
            lock (alerts)
            {
                alerts.Clear();
            }
            Expired = 0;
        }

        public async Task WaitForAlert(string message)
        {
            // Polls at most 200 times, 50 ms apart (about 10 seconds), until the newest alert
            // equals the message; an alert that another alert replaced in between is not seen.
            for (var i = 0; i < 200 && LastAlert != message; i++)
            {
                await Task.Delay(50);
            }
            // After the timeout, this fails with the expected alert and the actual last one.
            Assert.Equal(message, LastAlert);
        }
    }

    /// <summary>
    /// Each test starts signed out, with an empty app cache and no alerts.
    /// </summary>
    [Collection("api")]
    public abstract class ApiTest
    {
        protected readonly ApiFixture Api;

        protected ApiTest(ApiFixture api)
        {
            Api = api;
            // Clearing the local data and the settings also drops the stored auth token, so every
            // test begins signed out.
            DataBase.Instance.DeleteAllDbData();
            Settings.AppSettings.Clear();
            api.Ui.Clear();
        }

        protected Recorder Ui => Api.Ui;

        /// <summary>
        /// The texts of the views with this id on a screen the runner printed, in order.
        /// </summary>
        protected static string[] Texts(string screen, string id) => Regex.Matches(screen, $"#{id} \"([^\"]*)\"").Select(x => x.Groups[1].Value).ToArray();

        /// <summary>
        /// The position of the first list row that shows the text.
        /// </summary>
        protected static int Row(string screen, string text)
        {
            // Multiline makes ^ match at each line start, so this finds an indented "[n] " row
            // line that contains the quoted text, and the text is escaped so regex characters in
            // it match literally; for example, "  [3] TextView #txtName \"Wheat\"" with the text
            // Wheat returns 3.
            var match = Regex.Match(screen, $@"^\s*\[(\d+)\] .*""{Regex.Escape(text)}""", RegexOptions.Multiline);
            // On no match, the whole screen becomes the failure message.
            Assert.True(match.Success, screen);
            return int.Parse(match.Groups[1].Value);
        }

        protected async Task LogIn(string mobile, string password)
        {
            var signedIn = false;
            // The callback's first argument reports success; the second is ignored here.
            await new LoginViewModel().GetLoginAsync(mobile, password, (ok, verified) => signedIn = ok);
            // The last alert explains a failed sign-in in the test output.
            Assert.True(signedIn, Ui.LastAlert);
            // A successful login must also have stored the auth token in settings.
            Assert.False(string.IsNullOrEmpty(Settings.AuthToken));
        }

        protected Task LogInFarmer() => LogIn(ApiFixture.FarmerMobile, ApiFixture.FarmerPassword);

        protected Task LogInDealer() => LogIn(ApiFixture.DealerMobile, ApiFixture.DealerPassword);

        /// <summary>
        /// Registers a new farmer, verifies the OTP from the server's log and leaves them signed in.
        /// </summary>
        protected async Task<string> RegisterUser(string password = "Secret@1", int villageId = 1, string mobile = null, string chainCode = null)
        {
            // Takes a fresh number unless one is given, so registrations in the shared server
            // don't collide.
            mobile = mobile ?? Api.NewMobile();
            bool registered = false, verified = false;
            // Registration must succeed before an OTP for the number appears in the server log.
            await new RegisterViewModel().GetRegisterAsync(new RegisterRequestModel { FirstName = "Test", LastName = "User", PhoneNumber = mobile, Password = password, ConfirmPassword = password, VillageId = villageId, Language = 4, ChainCode = chainCode }, ok => registered = ok);
            Assert.True(registered, Ui.LastAlert);
            // The OTP is read from the log right after registration, and the password is passed
            // along, because the user must be signed in afterwards, as checked below.
            await new VerifyOTPViewModel().VerifyOTPAsync(new OTPVefiyRequestModel { MobileNumber = mobile, OTP = Api.Otp(mobile), OTPType = "Register" }, ok => verified = ok, password);
            Assert.True(verified, Ui.LastAlert);
            Assert.True(Settings.IsLogin);
            return mobile;
        }

        /// <summary>
        /// Puts one product in the cart and orders it cash on delivery to the user's village, as the order summary does.
        /// </summary>
        protected async Task<OrderModel> PlaceCodOrder(int productId, int quantity)
        {
            // The product is loaded before it is added to the cart, as on the product screen.
            var detail = new ProductDetailViewModel { RefId = productId };
            await detail.LoadAPIAsync();
            Assert.True(await detail.AddToCart(quantity), Ui.LastAlert);
            var cart = new CartViewModel();
            // Reloading the cart supplies the cart item and the user's address that OrderRequest
            // reads.
            await cart.LoadAPIAsync();
            string status = null;
            // The status arrives through the callback, and only "Success" passes.
            await cart.CreateOrder(OrderRequest(cart), true, s => status = s);
            Assert.Equal("Success", status);
            // Refreshes the local order cache so that the new order can be found by the order
            // number the core saved in settings.
            await new OrderService().GetData(APIGetType.FirstTime);
            // Single fails if that order is missing or appears twice.
            return DataManager<OrderModel>.Instance.GetAll().Single(x => x.OrderNo == Settings.OrderNumberString);
        }

        /// <summary>
        /// Built from the first cart item only, so the cart needs at least one item; the zip code
        /// and street are fixed, and the village comes from the cart's address.
        /// </summary>
        protected static CreateOrderRequestModel OrderRequest(CartViewModel cart)
        {
            return new CreateOrderRequestModel
            {
                CartInfoId = cart.Items[0].CartInfoId, OrderAmount = cart.Items[0].TotalAmmount, ShippingVillageId = cart.Address.VillageID,
                ShippingZipCode = "380058", ShippingAddress = "4 Temple street", IsBillingAddress = true
            };
        }

        /// <summary>
        /// Writes to a uniquely named file in the temp folder and returns its path; the file is
        /// left in place.
        /// </summary>
        protected static string TempFile(byte[] bytes, string extension)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            File.WriteAllBytes(path, bytes);
            return path;
        }
    }
}
