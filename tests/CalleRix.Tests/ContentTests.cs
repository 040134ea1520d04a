using System;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Models.RequestModel;
using CalleRix.ViewModels;
using Xunit;

namespace CalleRix.Tests
{
    public class ContentTests : ApiTest
    {
        public ContentTests(ApiFixture api) : base(api)
        {
        }

        [Fact]
        public async Task MarketPrices_ByDistanceFromTheUser()
        {
            await LogInFarmer();
            await Utility.InitialAPIAsync();
            Settings.Latitude = 22.56;
            Settings.Longitude = 72.93;
            var near = new MarketProductViewModel();
            await near.LoadAsync(APIGetType.FirstTime);
            var byDistance = near.Items.OrderBy(x => x.distance).ToList();
            Assert.Equal((4, "Anand"), (byDistance[0].MarketProductId, byDistance[0].LocaleTalukaName));
            Assert.True(byDistance[0].distance < 5 && byDistance.Last().distance > 400);
        }

        [Fact]
        public async Task Events_JoiningTwiceOrLeavingTwiceIsRefused()
        {
            await LogInFarmer();
            await new EventsViewModel().LoadAPIAsync(APIGetType.FirstTime);
            var detail = new EventDetailViewModel { RefId = 2 };
            Assert.True(await detail.Join());
            Assert.False(await detail.Join());
            Assert.Equal("You have already joined this event.", Ui.LastAlert);
            Assert.True(await detail.RemoveJoin());
            Assert.False(await detail.RemoveJoin());
            Assert.Equal("You have not joined this event.", Ui.LastAlert);
        }

        [Fact]
        public async Task Blogs_UnlikeAndUnbookmarkFromTheBookmarks()
        {
            await LogInFarmer();
            await new BlogViewModel().LoadAPIAsync(APIGetType.FirstTime);
            var detail = new BlogDetailViewModel { RefId = 1 };
            Assert.True(await detail.SetLike(true));
            Assert.True(await detail.SetBookmark(true));
            var marks = new BlogBookmarkViewModel();
            await marks.LoadAPIAsync(APIGetType.FirstTime);
            var mark = marks.Items.Single(x => x.BlogId == 1);
            Assert.Equal((2, 2, 1), (mark.BlogLike, mark.BlogBookmark, mark.BlogFiles.Count));
            Assert.True(await marks.SetLike(1, false));
            Assert.Equal((1, false), (marks.Items.Single(x => x.BlogId == 1).BlogLike, marks.Items.Single(x => x.BlogId == 1).IsLike));
            Assert.True(await marks.SetBookmark(1, false));
            await marks.LoadAPIAsync(APIGetType.FirstTime);
            Assert.DoesNotContain(marks.Items, x => x.BlogId == 1);
            Assert.False(await new BlogDetailViewModel { RefId = 99 }.SetLike(true));
            Assert.Equal("This blog is no longer available.", Ui.LastAlert);
        }

        [Fact]
        public async Task Forum_AnEmptyQuestionOrAMissingRecordingIsRefused()
        {
            await LogInFarmer();
            var vm = new FAQViewModel();
            Assert.False(await vm.PostComment(""));
            Assert.Equal("Please write your question.", Ui.LastAlert);
            Assert.False(await vm.PostComment("Uploads/FAQAudio/missing.mp3", true));
            Assert.Equal("The recording was not uploaded. Please try again.", Ui.LastAlert);
        }

        [Fact]
        public async Task Notifications_MarkingAnUnknownOneFails()
        {
            await LogInFarmer();
            Assert.False(await new NotificationViewModel().UpdateLoadAPIAsync("999999"));
            Assert.Equal("Notification not found.", Ui.LastAlert);
        }

        [Fact]
        public async Task InviteAndEarn_InvitationsByTextAndTheGiftRules()
        {
            await LogInFarmer();
            var vm = new InviteEarnViewModel();
            await vm.LoadAPIAsync(APIGetType.FirstTime);
            var full = vm.Items.Single(x => x.ChainName == "Chain1");
            Assert.Equal(10, full.Members.Count);
            await vm.InviteMember(full.ChainId.Value, "9811111111", ok => { });
            Assert.Equal("This chain already has 10 members.", Ui.LastAlert);

            string url = null;
            await vm.CreateChain(u => url = u);
            await vm.LoadAPIAsync(APIGetType.FirstTime);
            var chain = vm.Items.Single(x => url == Configuration.BaseUrl + "Base/Index1?ChainCode=" + x.ChainCode);
            var invited = false;
            await vm.InviteMember(chain.ChainId.Value, "9811111111", ok => invited = ok);
            Assert.True(invited);
            Assert.Contains(url, Api.FromLog(@"SMS to 9811111111: (.*)"));
            await vm.GiftRedeem(new GiftRedeemRequestModel { ChainId = chain.ChainId.Value, VillageId = 1, TalukaId = 1, Address = "12, Gram panchayat road", ZipCode = "380058" }, ok => { });
            Assert.Equal("The gift is ready when all 10 members of the chain have bought.", Ui.LastAlert);

            // The invited friend registers with the code and buys: the chain counts the purchase once delivered.
            await RegisterUser(mobile: "9811111111", chainCode: chain.ChainCode);
            var bought = await PlaceCodOrder(4, 1);
            await LogInDealer();
            await new OrderStatusViewModel().DealerStatusUpdate(bought.OrderInfoId, bought.Verificationcode, bought.OrderInfoId, "", ok => { });
            await LogInFarmer();
            await vm.LoadAPIAsync(APIGetType.PullToRefresh);
            var member = vm.Items.Single(x => x.ChainId == chain.ChainId).Members.Single();
            Assert.Equal(("Test User", "Done"), (member.Name, member.ProductStatus));
        }

        [Fact]
        public async Task PageSettings_InTheChosenLanguage()
        {
            var vm = new PageSettingViewModel();
            await vm.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal(new[] { "About us", "Privacy policy", "Terms and conditions", "Help" }, vm.PageSettingsItems.OrderBy(x => x.PageId).Select(x => x.LocalePageName));
            Settings.SelectedLanguage = "hindi";
            vm.RefId = 1;
            Assert.Equal("हमारे बारे में", vm.PageSettingsDetailsItems.LocalePageName);
            Assert.Contains("किसानों", vm.PageSettingsDetailsItems.LocalePageContent);
        }

        [Fact]
        public async Task Weather_FiveDaysForTheUsersPlace()
        {
            await LogInFarmer();
            Settings.Latitude = 23.035;
            Settings.Longitude = 72.464;
            var vm = new DashboardViewModel();
            await vm.LoadGetWatherAPIAsync();
            var days = vm.WeatherItems.DailyForecasts;
            Assert.Equal("Bopal", vm.WeatherCityName);
            Assert.Equal(Enumerable.Range(0, 5).Select(i => DateTime.Today.AddDays(i)), days.Select(x => x.Date.Date));
            Assert.All(days, x => Assert.True(x.Temperature.Minimum.Value < x.Temperature.Maximum.Value && x.Temperature.Maximum.Value > 50 && x.Temperature.Maximum.Value < 120));
            Assert.All(days, x => Assert.False(string.IsNullOrEmpty(x.Day.IconPhrase)));

            Settings.SelectedLanguage = "gujarati";
            await vm.LoadGetWatherAPIAsync();
            var again = vm.WeatherItems.DailyForecasts;
            Assert.Equal(days.Select(x => (x.Temperature.Maximum.Value, x.Day.Icon)), again.Select(x => (x.Temperature.Maximum.Value, x.Day.Icon)));
            Assert.NotEqual(days[0].Day.IconPhrase, again[0].Day.IconPhrase);

            Settings.Latitude = 18.52;
            Settings.Longitude = 73.86;
            await vm.LoadGetWatherAPIAsync();
            Assert.Equal("Haveli", vm.WeatherCityName);
        }
    }
}
