using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Models.RequestModel;
using CalleRix.ViewModels;
using Xunit;

namespace CalleRix.Tests
{
    public class AccountTests : ApiTest
    {
        public AccountTests(ApiFixture api) : base(api)
        {
        }

        [Fact]
        public async Task RegisterWithOtp_PicksThePlaceAndVerifiesTheCodeFromTheLog()
        {
            var vm = new RegisterViewModel();
            await vm.LoadLanguageAsync();
            Assert.Equal(new[] { "English", "Hindi", "Gujarati" }, vm.Items.Select(x => x.Name));
            await vm.LoadStateAsync();
            vm.SelectStateId = vm.StateItems.Single(x => x.LocaleName == "Gujarat").StateId;
            await vm.LoadDistrictAsync();
            vm.SelectDistrictId = vm.DistrictItems.Single(x => x.LocaleName == "Ahmedabad").DistrictId;
            await vm.LoadTalukaAsync();
            vm.SelectTalukaId = vm.TalukaItems.Single(x => x.LocaleName == "Sanand").TalukaId;
            await vm.LoadVillageAsync();
            Assert.Equal(new[] { "Moraiya", "Shela" }, vm.VillageItems.Select(x => x.LocaleName).OrderBy(x => x));
            var mobile = Api.NewMobile();
            var request = new RegisterRequestModel { FirstName = "", LastName = "Mehta", PhoneNumber = mobile, Password = "Secret@1", ConfirmPassword = "Secret@1", VillageId = vm.VillageItems.Single(x => x.LocaleName == "Shela").VillageId, Language = 2 };
            var registered = false;

            await vm.GetRegisterAsync(request, ok => registered = ok);
            Assert.Equal(LocalizationResources.Global_EnterFirstName.Replace("•", ""), Ui.LastAlert);
            request.FirstName = "Kavya";
            request.PhoneNumber = ApiFixture.FarmerMobile;
            await vm.GetRegisterAsync(request, ok => registered = ok);
            Assert.Equal("This mobile number is already registered. Please log in.", Ui.LastAlert);
            Assert.False(registered);
            request.PhoneNumber = mobile;
            await vm.GetRegisterAsync(request, ok => registered = ok);
            Assert.True(registered);

            var otp = new VerifyOTPViewModel();
            var sent = Api.Otp(mobile);
            bool? verified = null;
            await otp.VerifyOTPAsync(new OTPVefiyRequestModel { MobileNumber = mobile, OTP = ((int.Parse(sent) - 999) % 9000 + 1000).ToString(), OTPType = "Register" }, ok => verified = ok, "Secret@1");
            Assert.False(verified);
            Assert.Equal("The OTP is not correct.", Ui.LastAlert);
            Assert.False(Settings.IsLogin);

            Assert.True(await otp.SendOTPAsync(mobile));
            await otp.VerifyOTPAsync(new OTPVefiyRequestModel { MobileNumber = mobile, OTP = Api.Otp(mobile), OTPType = "Register" }, ok => verified = ok, "Secret@1");
            Assert.True(verified);
            Assert.True(Settings.IsLogin);
            Assert.Equal("Kavya Mehta", Settings.User.Name);
            Assert.Equal((2, 2), (Settings.User.VillageId, Settings.User.TalukaId));
            Assert.Equal("hindi", Settings.SelectedLanguage);
        }

        [Fact]
        public async Task LogIn_ChecksTheFieldsAndThePassword()
        {
            var vm = new LoginViewModel();
            var called = false;

            await vm.GetLoginAsync("", "", (ok, verified) => called = true);
            Assert.Equal(LocalizationResources.Global_LoginValidationMsg, Ui.LastAlert);
            await vm.GetLoginAsync(ApiFixture.FarmerMobile, "Wrong@123", (ok, verified) => called = true);
            Assert.Equal("Invalid mobile number or password.", Ui.LastAlert);
            Assert.False(called);
            Assert.Equal("", Settings.AuthToken);

            await vm.GetLoginAsync(ApiFixture.FarmerMobile, ApiFixture.FarmerPassword, (ok, verified) => called = ok && verified);
            Assert.True(called);
            Assert.True(Settings.IsLogin);
            Assert.NotEqual("", Settings.AuthToken);
            Assert.Equal(("101", "Ramesh Patel", "Farmer"), (Settings.User.UserId, Settings.User.Name, Settings.User.UserRole));
            Assert.DoesNotContain(new SideMenuViewModel().MenuItem, x => x.Title == LocalizationResources.Dashboard_DealerTitle);
        }

        [Fact]
        public async Task ForgotPassword_ResetsItAfterTheOtp()
        {
            var mobile = await RegisterUser("First@123");
            Settings.AppSettings.Clear();
            var vm = new ForgotPasswordViewModel();
            string sent = null;

            await vm.ForgotPasswordAsync(new ForgotPasswordRequestModel { PhoneNumber = "12345" }, r => sent = r);
            Assert.Equal(LocalizationResources.Global_InvalidPhoneNumber, Ui.LastAlert);
            await vm.ForgotPasswordAsync(new ForgotPasswordRequestModel { PhoneNumber = mobile }, r => sent = r);
            Assert.Equal("An OTP has been sent to your mobile number.", sent);

            var verified = false;
            await new VerifyOTPViewModel().VerifyOTPAsync(new OTPVefiyRequestModel { MobileNumber = mobile, OTP = Api.Otp(mobile), OTPType = "ResetPassword" }, ok => verified = ok, "", true);
            Assert.True(verified);
            Assert.False(Settings.IsLogin);
            var reset = await new SetNewPasswordViewModel().SetPasswordAsync(new SetPasswordRequestModel { PhoneNumber = mobile, NewPassword = "Second@123", ConfirmPassword = "Second@123" });
            Assert.Equal("Your password has been reset.", reset);

            await new LoginViewModel().GetLoginAsync(mobile, "First@123", (ok, v) => { });
            Assert.Equal("Invalid mobile number or password.", Ui.LastAlert);
            await LogIn(mobile, "Second@123");
        }

        [Fact]
        public async Task ChangePassword_NeedsTheOldOne()
        {
            var mobile = await RegisterUser("First@123");
            var vm = new ChangePasswordViewModel();

            Assert.Equal("", await vm.ChangePasswordAsync(new ChangePasswordRequestModel { OldPassword = "", NewPassword = "Second@123", ConfirmPassword = "Second@123" }));
            Assert.Equal(LocalizationResources.Global_EnterOldPassword, Ui.LastAlert);
            Assert.Equal("", await vm.ChangePasswordAsync(new ChangePasswordRequestModel { OldPassword = "First@123", NewPassword = "Second@123", ConfirmPassword = "Second@124" }));
            Assert.Equal(LocalizationResources.Global_SetNewPasswordDoesNotMatch, Ui.LastAlert);
            // The screen waits for the OK of a success alert; a refusal only shows the server's message.
            var refused = vm.ChangePasswordAsync(new ChangePasswordRequestModel { OldPassword = "Wrong@123", NewPassword = "Second@123", ConfirmPassword = "Second@123" });
            await Ui.WaitForAlert("The old password is not correct.");
            Assert.False(refused.IsCompleted);

            Assert.Equal("Your password has been changed.", await vm.ChangePasswordAsync(new ChangePasswordRequestModel { OldPassword = "First@123", NewPassword = "Second@123", ConfirmPassword = "Second@123" }));
            Assert.Equal(LocalizationResources.PasswordChanged, Ui.LastAlert);
            Settings.AppSettings.Clear();
            await LogIn(mobile, "Second@123");
        }

        [Fact]
        public async Task Profile_ShowsTheAddressAndSavesEditsAndPhoto()
        {
            await RegisterUser(villageId: 1);
            await Utility.InitialAPIAsync();
            var vm = new ProfileViewModel();
            await vm.GetProfile();
            var address = vm.AddressItem;
            Assert.Equal(new[] { "Bopal", "Ahmedabad", "Ahmedabad", "Gujarat", "India" }, new[] { address.Village, address.Taluka, address.District, address.State, address.Country });

            var saved = false;
            await vm.UploadProfile(new ProfileRequestModel { FirstName = "", LastName = "Shah" }, ok => saved = ok);
            Assert.Equal(LocalizationResources.Global_EnterFirstName.Replace("•", ""), Ui.LastAlert);
            var photo = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 4, 5 };
            var upload = await vm.UploadProfileImage(new MediaRequestModel { DirToSave = "Profile", FileEx = TempFile(photo, ".jpg") });
            Assert.StartsWith("Uploads/Profile/", upload.FileUrl);
            await vm.UploadProfile(new ProfileRequestModel { FirstName = "Asha", LastName = "Shah", Address = "7 Lake road", ZipCode = "382210", Email = "asha@example.com", ProfileImage = upload.FileUrl, CountryId = 1, StateId = 1, DistrictId = 1, TalukaId = 2, VillageId = 2, Language = 4 }, ok => saved = ok);
            Assert.True(saved);
            Assert.Equal(("Asha Shah", 2, 2), (Settings.User.Name, Settings.User.VillageId, Settings.User.TalukaId));
            using (var http = new HttpClient())
            {
                Assert.Equal(photo, await http.GetByteArrayAsync(Settings.User.ProfileUrl));
            }

            await Utility.InitialAPIAsync();
            await vm.GetProfile();
            Assert.Equal(("7 Lake road", "Shela", "Sanand"), (vm.AddressItem.StreetAddress, vm.AddressItem.Village, vm.AddressItem.Taluka));
        }

        [Fact]
        public async Task Unauthorized_EndsTheSession()
        {
            await LogInFarmer();
            await new CartViewModel().LoadAPIAsync();
            Assert.Equal(0, Ui.Expired);

            Settings.AuthToken = "expired-token";
            await new CartViewModel().LoadAPIAsync();
            Assert.Equal(1, Ui.Expired);
            Assert.Equal(LocalizationResources.SomethingWentWrong, Ui.LastAlert);
            Assert.False(await new CartViewModel().AddOrRemoveToCart(10, 2400, 1, false));
            Assert.Equal(2, Ui.Expired);
        }
    }
}
