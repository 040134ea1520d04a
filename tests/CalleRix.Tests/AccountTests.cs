/*
 * Runs the register, OTP, change-password and profile view models directly in the test process
 * against the fixture's API, with no app screens. Each test reads the alert the view model raised
 * from Ui.LastAlert and reads login state from Settings. The tests check that bad input is refused
 * before or by the server and that nothing is saved or signed in when it is.
 */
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
        public async Task Register_RefusesAnEmptyNameATakenNumberAndAWrongOtp()
        {
            var vm = new RegisterViewModel();
            var mobile = Api.NewMobile();
            var request = new RegisterRequestModel { FirstName = "", LastName = "Mehta", PhoneNumber = mobile, Password = "Secret@1", ConfirmPassword = "Secret@1", VillageId = 2, Language = 2 };
            var registered = false;

            // An empty first name is refused before any request is sent, so the callback never
            // sets registered.
            await vm.GetRegisterAsync(request, ok => registered = ok);
            // The expected alert is the resource text with its bullet characters removed.
            Assert.Equal(LocalizationResources.Global_EnterFirstName.Replace("•", ""), Ui.LastAlert);
            request.FirstName = "Kavya";
            // The fixture's farmer number is already taken, so this request gets the server's
            // refusal and registered stays false.
            request.PhoneNumber = ApiFixture.FarmerMobile;
            await vm.GetRegisterAsync(request, ok => registered = ok);
            Assert.Equal("This mobile number is already registered. Please log in.", Ui.LastAlert);
            Assert.False(registered);
            request.PhoneNumber = mobile;
            await vm.GetRegisterAsync(request, ok => registered = ok);
            Assert.True(registered);

            // Api.Otp returns the code the fixture recorded for this number. The next line turns
            // it into a wrong code of the same width.
            var sent = Api.Otp(mobile);
            bool? verified = null;
            // For a four-digit code s this gives s + 1, wrapping at the top: 1000 gives (1 % 9000)
            // + 1000 = 1001, and 9999 gives (9000 % 9000) + 1000 = 1000. The result is always a
            // different four-digit code.
            await new VerifyOTPViewModel().VerifyOTPAsync(new OTPVefiyRequestModel { MobileNumber = mobile, OTP = ((int.Parse(sent) - 999) % 9000 + 1000).ToString(), OTPType = "Register" }, ok => verified = ok, "Secret@1");
            Assert.False(verified);
            Assert.Equal("The OTP is not correct.", Ui.LastAlert);
            // A refused OTP must leave the session signed out even though registration itself
            // succeeded.
            Assert.False(Settings.IsLogin);
        }

        [Fact]
        public async Task ChangePassword_ChecksTheFields()
        {
            await RegisterUser("First@123");
            var vm = new ChangePasswordViewModel();

            // ChangePasswordAsync returns an empty string when validation stops it, and the reason
            // is left in Ui.LastAlert.
            Assert.Equal("", await vm.ChangePasswordAsync(new ChangePasswordRequestModel { OldPassword = "", NewPassword = "Second@123", ConfirmPassword = "Second@123" }));
            Assert.Equal(LocalizationResources.Global_EnterOldPassword, Ui.LastAlert);
            // The confirmation differs from the new password by one character, so the mismatch
            // check is reached after the old-password check passes.
            Assert.Equal("", await vm.ChangePasswordAsync(new ChangePasswordRequestModel { OldPassword = "First@123", NewPassword = "Second@123", ConfirmPassword = "Second@124" }));
            Assert.Equal(LocalizationResources.Global_SetNewPasswordDoesNotMatch, Ui.LastAlert);
        }

        [Fact]
        public async Task Profile_NeedsAFirstName()
        {
            await RegisterUser(villageId: 1);
            var saved = false;

            await new ProfileViewModel().UploadProfile(new ProfileRequestModel { FirstName = "", LastName = "Shah" }, ok => saved = ok);
            Assert.Equal(LocalizationResources.Global_EnterFirstName.Replace("•", ""), Ui.LastAlert);
            Assert.False(saved);
        }
    }
}
