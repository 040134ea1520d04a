/*
 * Drives the app's account screens end to end through AppRunner. Each test sends text commands
 * such as wait, tap, type, item, pick, menu and back, and asserts on the screen text or activity
 * name that comes back. Outcomes are then checked through the API fixture, the core view models
 * and the shared Settings. Api.Otp and the fixture's log give the tests the codes the server
 * issued and how many were sent, so registration, password reset and resend can be completed and
 * counted. Each test starts its own AppRunner. The last test runs a separate server on a free
 * local port and points CALLERIX_API at it, restoring the variable afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.ViewModels;
using CalleRixApi;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CalleRix.Tests
{
    /// <summary>
    /// The account jobs driven on the device runner from a fresh install, as a user does them.
    /// </summary>
    public class AccountUiTests : ApiTest
    {
        public AccountUiTests(ApiFixture api) : base(api)
        {
        }

        /// <summary>
        /// Waits past the splash, picks English, opens sign-in, types the credentials and asserts
        /// that MainActivity follows. Callers rely on being on the main screen afterwards.
        /// </summary>
        static void SignIn(AppRunner app, string mobile, string password)
        {
            app.Send("wait 2500");
            app.Send("tap imgEnglish");
            app.Send("tap txtLoginRegister");
            app.Send("type edtPhoneSignIn " + mobile);
            app.Send("type edtPasswordSignIn " + password);
            Assert.Equal("MainActivity", Send(app, "tap btnLogin"));
        }

        /// <summary>
        /// Goes up to the main screen and taps the given side menu row, then asserts the Settings
        /// toolbar title. Callers pass 10 for farmers and newly registered users and 11 for the
        /// dealer.
        /// </summary>
        static void OpenSettings(AppRunner app, int row)
        {
            app.Send("up");
            app.Send($"item recyclerSideMenu {row} materialViewSideMenuMain");
            Assert.Contains("TextView #txtTitleToolbar \"Settings\"", app.LastScreen);
        }

        /// <summary>
        /// Returns app.Screen after the command; tests compare it with an activity name, while the
        /// text that app.Send returns is matched with Contains.
        /// </summary>
        static string Send(AppRunner app, string command)
        {
            app.Send(command);
            return app.Screen;
        }

        /// <summary>
        /// Fetches the code the server issued for this number and types one digit into each of the
        /// four boxes; the screen is expected to move on after the fourth digit.
        /// </summary>
        void TypeOtp(AppRunner app, string mobile)
        {
            var otp = Api.Otp(mobile);
            for (var i = 0; i < 4; i++)
            {
                app.Send($"type edtOtp{i + 1} {otp[i]}");
            }
        }

        /// <summary>
        /// Counts the OTP lines logged for this number. The lock is taken on the shared log itself
        /// while its text is read.
        /// </summary>
        int OtpCount(string mobile)
        {
            lock (Api.Log)
            {
                return Regex.Matches(Api.Log.ToString(), $"OTP for {mobile}: ").Count;
            }
        }

        [Fact]
        public async Task Register_PicksThePlaceReadsTheTermsAndVerifiesTheResentOtp()
        {
            // A fresh number makes the OTP counts start at 0 for this test.
            var mobile = Api.NewMobile();
            using (var app = new AppRunner())
            {
                app.Send("wait 2500");
                app.Send("tap imgEnglish");
                Assert.Equal("AboutUsActivity", Send(app, "tap txtTermsandConditions"));
                Assert.Contains("WebView #wvAboutUs \"Orders are delivered by the dealer of your village.", app.LastScreen);
                app.Send("back");

                // Each pick fills the next list: state, then district, taluka and village, with
                // the chosen values asserted along the way.
                Assert.Contains("[1] TextView #txtStateName \"Maharashtra\"", app.Send("tap rltStateRegister"));
                Assert.Contains("TextView #txtStateValueRegister \"Gujarat\"", app.Send("item lstState 0"));
                app.Send("tap rltDistrictRegister");
                Assert.Contains("TextView #txtDistrictValueRegister \"Ahmedabad\"", app.Send("item lstSingUpDialog 0"));
                Assert.Contains("[1] TextView #txtTalukaName \"Sanand\"", app.Send("tap rltTalukaRegister"));
                app.Send("item lst_Common_Fltr 1");
                Assert.Contains("[1] TextView #txtSignUpSingleText \"Shela\"", app.Send("tap rltVillageRegister"));
                Assert.Contains("TextView #txtVillageValueRegister \"Shela\"", app.Send("item lstSingUpDialog 1"));
                app.Send("type edtFirstNameRegister Kavya");
                app.Send("type edtLastNameRegister Mehta");
                app.Send("type edtPhoneRegister " + mobile);
                app.Send("type edtPasswordRegister Secret@1");
                // The retyped password differs on purpose, so Submit must show the mismatch alert.
                app.Send("type edtRetypeRegister Secret@2");
                app.Send("tap checkTermsandConditions");
                Assert.Contains($"== dialog AlertDialog: {LocalizationResources.Global_PasswordDoesNotMatch}", app.Send("tap btnSubmit"));
                app.Send("tap button1");
                // Clearing the first name disables Submit; tapping it stays on RegisterActivity,
                // and no OTP is sent.
                Assert.Contains("Button #btnSubmit \"Submit\" [disabled]", app.Send("type edtFirstNameRegister"));
                app.Send("tap btnSubmit");
                Assert.Equal("RegisterActivity", app.Screen);
                Assert.Equal(0, OtpCount(mobile));

                app.Send("type edtFirstNameRegister Kavya");
                app.Send("type edtRetypeRegister Secret@1");
                // With the fields corrected, Submit sends the first OTP.
                Assert.Equal("OtpVerificationActivity", Send(app, "tap btnSubmit"));
                Assert.Equal(1, OtpCount(mobile));
                // After a 61-second wait the resend link is shown; tapping it sends a second OTP,
                // and typing the latest code signs the user in.
                Assert.Contains("TextView #txtResend \"RESEND CODE\"", app.Send("wait 61000"));
                app.Send("tap txtResend");
                Assert.Equal(2, OtpCount(mobile));
                TypeOtp(app, mobile);
                Assert.Equal("MainActivity", app.Screen);
                Assert.True(app.Setting<bool>("IsLogin"));
            }

            // Signs in through the core and checks the registered name and the chosen village id.
            await LogIn(mobile, "Secret@1");
            Assert.Equal(("Kavya Mehta", 2), (Settings.User.Name, Settings.User.VillageId));
        }

        [Fact]
        public void LogIn_ChecksTheFieldsAndThePassword()
        {
            using var app = new AppRunner();
            app.Send("wait 2500");
            app.Send("tap imgEnglish");
            Assert.Equal("LoginActivity", Send(app, "tap txtLoginRegister"));
            // Empty fields are rejected before any request is made.
            Assert.Contains($"== dialog AlertDialog: {LocalizationResources.Global_LoginValidationMsg}", app.Send("tap btnLogin"));
            app.Send("tap button1");
            app.Send("type edtPhoneSignIn " + ApiFixture.FarmerMobile);
            app.Send("type edtPasswordSignIn Wrong@123");
            // A wrong password shows the server's message and stays on LoginActivity.
            Assert.Contains("== dialog AlertDialog: Invalid mobile number or password.", app.Send("tap btnLogin"));
            app.Send("tap button1");
            Assert.Equal("LoginActivity", app.Screen);

            app.Send("type edtPasswordSignIn " + ApiFixture.FarmerPassword);
            Assert.Equal("MainActivity", Send(app, "tap btnLogin"));
            Assert.True(app.Setting<bool>("IsLogin"));
        }

        [Fact]
        public async Task ForgotPassword_SetsANewOneAfterTheOtp()
        {
            // Registers a fresh user with this password and returns the new mobile number.
            var mobile = await RegisterUser("First@123");
            using var app = new AppRunner();
            app.Send("wait 2500");
            app.Send("tap imgEnglish");
            app.Send("tap txtLoginRegister");
            Assert.Equal("ForgotPasswordActivity", Send(app, "tap txtForgotPassword"));
            // A five-digit number is rejected with the invalid-phone alert.
            app.Send("type edtPhoneForgotPassword 12345");
            Assert.Contains($"== dialog AlertDialog: {LocalizationResources.Global_InvalidPhoneNumber}", app.Send("tap btnResetPassword"));
            app.Send("tap button1");
            app.Send("type edtPhoneForgotPassword " + mobile);
            Assert.Contains("== dialog AlertDialog: An OTP has been sent to your mobile number.", app.Send("tap btnResetPassword"));
            Assert.Equal("OtpVerificationActivity", Send(app, "tap button1"));
            TypeOtp(app, mobile);
            Assert.Equal("NewPasswordActivity", app.Screen);
            // The two passwords differ only in case, which must fail with the generic error before
            // the matching pair succeeds.
            app.Send("type driver_name Second&123");
            app.Send("type edittextReEnterPassword second&123");
            Assert.Contains($"== dialog AlertDialog: {LocalizationResources.SomethingWentWrong}", app.Send("tap save_changes"));
            app.Send("tap button1");
            app.Send("type edittextReEnterPassword Second&123");
            Assert.Contains($"== dialog AlertDialog: {LocalizationResources.PasswordChanged}", app.Send("tap save_changes"));
            Assert.Equal("LoginActivity", Send(app, "tap button1"));

            // After the reset, the old password fails and the new one signs in.
            app.Send("type edtPhoneSignIn " + mobile);
            app.Send("type edtPasswordSignIn First@123");
            Assert.Contains("== dialog AlertDialog: Invalid mobile number or password.", app.Send("tap btnLogin"));
            app.Send("tap button1");
            app.Send("type edtPasswordSignIn Second&123");
            Assert.Equal("MainActivity", Send(app, "tap btnLogin"));
        }

        [Fact]
        public async Task ChangePassword_FromTheSettingsNeedsTheOldOne()
        {
            var mobile = await RegisterUser("First@123");
            using (var app = new AppRunner())
            {
                SignIn(app, mobile, "First@123");
                OpenSettings(app, 10);
                Assert.Equal("ChangePasswordActivity", Send(app, "tap materialChangePassword"));
                app.Send("type edtOldPassword Wrong@123");
                app.Send("type edtNewPassword Second@123");
                app.Send("type edtConfirmNewPassword Second@123");
                // A wrong old password is rejected by the server even though the new passwords
                // match.
                Assert.Contains("== dialog AlertDialog: The old password is not correct.", app.Send("tap btnChangePassword"));
                app.Send("tap button1");
                app.Send("type edtOldPassword First@123");
                Assert.Contains($"== dialog AlertDialog: {LocalizationResources.PasswordChanged}", app.Send("tap btnChangePassword"));
                Assert.Equal("MainActivity", Send(app, "tap button1"));
            }

            // The shared settings are cleared so the core sign-in starts with no session. The old
            // password must then fail with the server's message, and the new one must succeed.
            Settings.AppSettings.Clear();
            await new LoginViewModel().GetLoginAsync(mobile, "First@123", (ok, verified) => { });
            Assert.Equal("Invalid mobile number or password.", Ui.LastAlert);
            await LogIn(mobile, "Second@123");
        }

        [Fact]
        public async Task Profile_ShowsTheServersAndSavesNameAddressAndPhoto()
        {
            // Registered in village 1, whose full address the profile screen is expected to show.
            var mobile = await RegisterUser("Secret@1", villageId: 1);
            // A small temporary file whose bytes are later compared with the uploaded profile
            // photo.
            var photo = TempFile(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 4, 5 }, ".jpg");
            using (var app = new AppRunner())
            {
                SignIn(app, mobile, "Secret@1");
                OpenSettings(app, 10);
                Assert.Equal("MyProfileActivity", Send(app, "tap materialMyProfile"));
                Assert.Contains("TextView #txtUserName \"Test User\"", app.LastScreen);
                Assert.Contains("TextView #txtAddressProfileValue \"Bopal, Ahmedabad, Ahmedabad, Gujarat, India\"", app.LastScreen);
                app.Send("type edtFirstNameProfile Asha");
                app.Send("tap imgEdit");
                app.Send("tap txtBrowseProfile");
                // Hands the temporary file to the image picker opened by txtBrowseProfile.
                app.Send("pick " + photo);

                Assert.Equal("AddAddressActivity", Send(app, "tap txtAddAddress"));
                app.Send("type edtStreet1 7 Lake road");
                app.Send("tap rltCountry");
                app.Send("item lstItems 0");
                app.Send("tap rltState");
                app.Send("item lstItems 0");
                app.Send("tap rltDistrict");
                Assert.Contains("TextView #txtDistrictValue \"Anand\"", app.Send("item lstSingUpDialog 1"));
                app.Send("tap rltTaluka");
                app.Send("item lst_Common_Fltr 0");
                app.Send("tap rltVillage");
                Assert.Contains("TextView #txtVillageValue \"Vallabh Vidyanagar\"", app.Send("item lstSingUpDialog 0"));
                // Opens the city dialog and cancels it, leaving the city unset.
                Assert.Contains("TextView #txtHeader \"City\"", app.Send("tap rltCity"));
                app.Send("tap txtDialogCancel");
                app.Send("type edtZipCode 388120");
                // Saving the address returns to the profile, which now shows the new address.
                Assert.Equal("MyProfileActivity", Send(app, "menu menuSave"));
                Assert.Contains("TextView #txtAddressProfileValue \"7 Lake road, Vallabh Vidyanagar, Anand, Anand, Gujarat, India\"", app.LastScreen);
                Assert.Equal("MainActivity", Send(app, "tap btnSave"));
            }

            await LogIn(mobile, "Secret@1");
            await Utility.InitialAPIAsync();
            var profile = new ProfileViewModel();
            await profile.GetProfile();
            // Reloads the profile through the core to confirm that the name and address were saved
            // on the server.
            Assert.Equal(("Asha User", "7 Lake road", "Vallabh Vidyanagar"), (Settings.User.Name, profile.AddressItem.StreetAddress, profile.AddressItem.Village));
            using var http = new HttpClient();
            // Downloads the stored photo from ProfileUrl and checks that it matches the file byte
            // for byte.
            Assert.Equal(File.ReadAllBytes(photo), await http.GetByteArrayAsync(Settings.User.ProfileUrl));
        }

        [Fact]
        public async Task SettingsPages_ShowTheServersPagesTheDealersVillagesAndChangeTheLanguage()
        {
            using (var app = new AppRunner())
            {
                SignIn(app, ApiFixture.DealerMobile, ApiFixture.DealerPassword);
                OpenSettings(app, 11);
                // The notification switch starts checked, and each toggle must still be in effect
                // after Settings is reopened.
                Assert.Contains("Switch #switchNotification [checked]", app.LastScreen);
                Assert.DoesNotContain("#switchNotification [checked]", app.Send("tap switchNotification"));
                OpenSettings(app, 11);
                Assert.DoesNotContain("#switchNotification [checked]", app.LastScreen);
                Assert.Contains("Switch #switchNotification [checked]", app.Send("tap switchNotification"));
                Assert.Equal("AboutUsActivity", Send(app, "tap materialAboutUs"));
                Assert.Contains("WebView #wvAboutUs \"CalleRix brings cattle feed, supplements and market news to farmers and dealers.\"", app.LastScreen);
                app.Send("back");
                Assert.Equal("AboutUsActivity", Send(app, "tap materialPrivacyPolicy"));
                Assert.Contains("WebView #wvAboutUs \"We keep your mobile number and address only to deliver your orders.\"", app.LastScreen);
                app.Send("back");
                Assert.Equal("HelpActivity", Send(app, "tap materialHelp"));
                app.Send("back");
                Assert.Equal("DealerDetailsActivity", Send(app, "tap materialDealerDetails"));
                // The dealer's details list the dealer's villages; this checks the third entry.
                Assert.Contains("[2] CardView #cardDealerDetailsList | TextView #txtVillageName \"Moraiya (Sanand)\"", app.LastScreen);
                app.Send("back");

                // Choosing Hindi asks for confirmation; confirming checks it, stores hindi
                // locally, and the server's language id for the dealer becomes 2. Switching back
                // to English gives 4.
                Assert.Contains(string.Format(LocalizationResources.Settings_AreYouSureYouWantChange, "english", "हिन्दी"), app.Send("tap txtRadioHindi"));
                Assert.Contains("AppCompatRadioButton #txtRadioHindi \"हिन्दी\" [checked]", app.Send("tap button1"));
                Assert.Equal("hindi", app.Setting<string>("SelectedLanguage"));
                Assert.Equal(2, await DealersLanguage());

                app.Send("tap txtRadioEnglish");
                app.Send("tap button1");
                Assert.Equal("english", app.Setting<string>("SelectedLanguage"));
                Assert.Equal(4, await DealersLanguage());
                // Picking Gujarati and then cancelling with button2 keeps English checked and the
                // stored id at 4.
                app.Send("tap txtRadioGujarati");
                Assert.Contains("AppCompatRadioButton #txtRadioEnglish \"English\" [checked]", app.Send("tap button2"));
                Assert.Equal(4, app.Setting<int>("SelectedLangaugeId"));
            }
        }

        /// <summary>
        /// The dealer's language as the server keeps it (signing in through the core would send the test's own).
        /// </summary>
        static async Task<int> DealersLanguage()
        {
            // Posts a password grant straight to the token endpoint and reads the Language field
            // from the JSON reply.
            using var http = new HttpClient();
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["grant_type"] = "password", ["username"] = ApiFixture.DealerMobile, ["password"] = ApiFixture.DealerPassword });
            var response = await http.PostAsync(Environment.GetEnvironmentVariable("CALLERIX_API") + "token", form);
            return (int)JObject.Parse(await response.Content.ReadAsStringAsync())["Language"];
        }

        [Fact]
        public void LogOut_ClearsTheSessionAndOpensTheLanguageChoice()
        {
            using var app = new AppRunner();
            SignIn(app, ApiFixture.FarmerMobile, ApiFixture.FarmerPassword);
            OpenSettings(app, 10);
            // A farmer's Settings screen has no dealer details entry.
            Assert.DoesNotContain("#txtDealerDetails", app.LastScreen);
            Assert.Contains($"== dialog AlertDialog: {LocalizationResources.Global_LogoutAlert}", app.Send("tap materialLogOut"));
            Assert.Equal("LanguageActivity", Send(app, "tap button1"));
            // Logging out removes IsLogin, so reading it throws.
            Assert.Throws<KeyNotFoundException>(() => app.Setting<bool>("IsLogin"));
        }

        [Fact]
        public async Task Unauthorized_ClearsTheSessionAndOpensTheSignIn()
        {
            // Binding port 0 lets the OS choose a free port; the port is read and then released so
            // the server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var args = new[] { "--urls", $"http://127.0.0.1:{port}" };
            // Kept so the fixture's address can be restored in the finally block.
            var fixtureApi = Environment.GetEnvironmentVariable("CALLERIX_API");
            var server = ApiServer.Build(args, new StringWriter());
            await server.StartAsync();
            try
            {
                // Points the app at this private server, whose restart the test controls.
                Environment.SetEnvironmentVariable("CALLERIX_API", $"http://127.0.0.1:{port}/");
                using var app = new AppRunner();
                SignIn(app, ApiFixture.FarmerMobile, ApiFixture.FarmerPassword);
                OpenSettings(app, 10);

                // The server restarts and forgets the tokens it issued.
                await server.StopAsync();
                server = ApiServer.Build(args, new StringWriter());
                await server.StartAsync();

                // The first request with the old token makes the app clear IsLogin and open
                // sign-in; the later wait checks that it stays there.
                Assert.Equal("LoginActivity", Send(app, "tap materialMyProfile"));
                Assert.Throws<KeyNotFoundException>(() => app.Setting<bool>("IsLogin"));
                Assert.Equal("LoginActivity", Send(app, "wait 1000"));
            }
            finally
            {
                // Restores the fixture's address and stops whichever server instance is running
                // now.
                Environment.SetEnvironmentVariable("CALLERIX_API", fixtureApi);
                await server.StopAsync();
            }
        }
    }
}
