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
        public async Task MarketPrices_ByTheUsersTalukaAndByDistance()
        {
            await LogInFarmer();
            await Utility.InitialAPIAsync();
            var vm = new MarketProductViewModel();
            Assert.Equal(1, vm.FilterTalukaId);
            await vm.LoadAsync(APIGetType.FirstTime, true, vm.FilterTalukaId);
            vm.FilterData();
            Assert.Equal(new[] { "Cotton", "Wheat" }, vm.FilterItems.Select(x => x.LocaleName));
            Assert.Equal(("6800", "7350", "Quintal"), (vm.FilterItems[0].MinPrice, vm.FilterItems[0].MaxPrice, vm.FilterItems[0].UnitName));

            DataManager<MarketProduct>.Instance.DeleteAll();
            Settings.Latitude = 22.56;
            Settings.Longitude = 72.93;
            var near = new MarketProductViewModel();
            await near.LoadAsync(APIGetType.FirstTime);
            var byDistance = near.Items.OrderBy(x => x.distance).ToList();
            Assert.Equal((4, "Anand"), (byDistance[0].MarketProductId, byDistance[0].LocaleTalukaName));
            Assert.True(byDistance[0].distance < 5 && byDistance.Last().distance > 400);
            Assert.Equal("2300", new MarketProductDetailViewModel { RefId = 4 }.Item.MinPrice);
        }

        [Fact]
        public async Task Events_JoinAndLeave()
        {
            await LogInFarmer();
            var vm = new EventsViewModel();
            await vm.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal(new[] { 3 }, vm.EventsBannerItems.Select(x => x.EventId));
            Assert.Equal(new[] { 1, 2 }, vm.Items.Select(x => x.EventId).OrderBy(x => x));
            Assert.Equal(3, new EventFilterViewModel().Items.Count);

            var detail = new EventDetailViewModel { RefId = 2 };
            Assert.False(detail.Item.IsJoin);
            Assert.True(await detail.Join());
            Assert.True(detail.Item.IsJoin);
            Assert.Equal("Ramesh Patel", detail.Item.EventsMembers.Single().Name);
            Assert.False(await detail.Join());
            Assert.Equal("You have already joined this event.", Ui.LastAlert);
            Assert.True(await detail.RemoveJoin());
            Assert.False(detail.Item.IsJoin);
            Assert.Empty(detail.Item.EventsMembers);
            Assert.False(await detail.RemoveJoin());
            Assert.Equal("You have not joined this event.", Ui.LastAlert);
        }

        [Fact]
        public async Task News_LikeBookmarkAndComment()
        {
            await LogInFarmer();
            var news = new NewsViewModel();
            await news.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal(new[] { 3 }, news.NewsItems.Select(x => x.NewsId));
            Assert.Equal(new[] { 1, 2 }, news.Items.Select(x => x.NewsId));

            var detail = new NewsDetailViewModel { RefId = 1 };
            Assert.Equal((1, false), (detail.Item.NewsLike, detail.Item.IsLike));
            Assert.True(await detail.SetNewsLike(true));
            Assert.Equal((2, true), (detail.Item.NewsLike, detail.Item.IsLike));
            Assert.True(await detail.SetNewsBookmark(true));
            Assert.True(detail.Item.IsBookmark);
            var marks = new NewsBookmarkViewModel();
            await marks.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal(new[] { 1 }, marks.Items.Select(x => x.NewsId));
            Assert.Equal(1, marks.Items[0].NewsBookmark);

            var comments = new NewsCommentViewModel { RefId = 1 };
            await comments.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal(("Good news for us", "Meena Desai"), (comments.Items.Single().Comment, comments.Items.Single().CommentBy));
            await comments.PostComment(" ");
            Assert.Equal("Please write a comment.", Ui.LastAlert);
            await comments.PostComment("Will share with my village");
            Assert.Contains(comments.Items, x => x.Comment == "Will share with my village" && x.CommentBy == "Ramesh Patel");
            DataManager<NewsCommentModel>.Instance.DeleteAll();
            await comments.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal(2, comments.Items.Count);
        }

        [Fact]
        public async Task Blogs_FilterLikeBookmarkAndComment()
        {
            await LogInFarmer();
            var blogs = new BlogViewModel();
            await blogs.LoadAPIAsync(APIGetType.FirstTime);
            blogs.FilterBlogData(BlogType.All);
            Assert.Equal(new[] { 1, 3, 2 }, blogs.FilterItem.Select(x => x.BlogId));
            blogs.FilterBlogData(BlogType.Tranding);
            Assert.Equal(new[] { 1, 3 }, blogs.FilterItem.Select(x => x.BlogId).OrderBy(x => x));

            var detail = new BlogDetailViewModel { RefId = 1 };
            Assert.True(await detail.SetLike(true));
            Assert.Equal((2, true), (detail.Item.BlogLike, detail.Item.IsLike));
            Assert.True(await detail.SetBookmark(true));
            var marks = new BlogBookmarkViewModel();
            await marks.LoadAPIAsync(APIGetType.FirstTime);
            var mark = Assert.Single(marks.Items);
            Assert.Equal((1, 2, 1), (mark.BlogId, mark.BlogBookmark, mark.BlogFiles.Count));
            Assert.True(await marks.SetLike(1, false));
            Assert.Equal((1, false), (marks.Items.Single().BlogLike, marks.Items.Single().IsLike));
            Assert.True(await marks.SetBookmark(1, false));
            await marks.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Empty(marks.Items);

            var comments = new BlogCommentViewModel { RefId = 1 };
            await comments.LoadAPIAsync(APIGetType.FirstTime);
            await comments.PostComment("Trying deworming next week");
            Assert.Equal(new[] { "Deworming helped my herd", "Trying deworming next week" }, comments.Items.OrderBy(x => x.CommentedDate).Select(x => x.Comment));
            Assert.False(await new BlogDetailViewModel { RefId = 99 }.SetLike(true));
            Assert.Equal("This blog is no longer available.", Ui.LastAlert);
        }

        [Fact]
        public async Task Forum_AsksTextAndRecordedQuestions()
        {
            await LogInFarmer();
            var vm = new FAQViewModel();
            await vm.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Equal(new[] { 1, 2, 3 }, vm.Items.Select(x => x.FAQId).OrderBy(x => x));
            Assert.Equal("About 50 grams a day for a milking cow.", new FAQDetailViewModel { RefId = 1 }.Item.Answer);

            Assert.False(await vm.PostComment(""));
            Assert.Equal("Please write your question.", Ui.LastAlert);
            Assert.False(await vm.PostComment("Uploads/FAQAudio/missing.mp3", true));
            Assert.Equal("The recording was not uploaded. Please try again.", Ui.LastAlert);
            Assert.True(await vm.PostComment("Which feed suits buffaloes?"));
            var audio = await vm.UploadProfileImage(new MediaRequestModel { DirToSave = "FAQAudio", FileEx = TempFile(new byte[] { 73, 68, 51, 4, 0 }, ".mp3") });
            Assert.True(await vm.PostComment(audio.FileUrl, true));

            DataManager<FAQModel>.Instance.DeleteAll();
            await vm.LoadAPIAsync(APIGetType.FirstTime, true);
            var mine = vm.MyQuestionItems.OrderBy(x => x.FAQId).ToList();
            Assert.Equal(new[] { "Can I pay the dealer by cheque?", "Which feed suits buffaloes?", audio.FileUrl }, mine.Select(x => x.Question));
            Assert.True(mine[2].IsAudio);
            Assert.Equal(audio.FileUrl, mine[2].FAQFiles.Single().FileUrl);
        }

        [Fact]
        public async Task Notifications_MarkingAnUnknownOneFails()
        {
            await LogInFarmer();
            Assert.False(await new NotificationViewModel().UpdateLoadAPIAsync("999999"));
            Assert.Equal("Notification not found.", Ui.LastAlert);
        }

        [Fact]
        public async Task InviteAndEarn_ChainsInvitationsAndGift()
        {
            await LogInFarmer();
            var vm = new InviteEarnViewModel();
            await vm.LoadAPIAsync(APIGetType.FirstTime);
            var full = Assert.Single(vm.Items);
            Assert.Equal((10, true), (full.Members.Count, full.CanMakePrimaryRequest));
            await vm.InviteMember(full.ChainId.Value, "9811111111", ok => { });
            Assert.Equal("This chain already has 10 members.", Ui.LastAlert);

            string url = null;
            await vm.CreateChain(u => url = u);
            await vm.LoadAPIAsync(APIGetType.FirstTime);
            var chain = vm.Items.Single(x => x.ChainName == "Chain2");
            Assert.Equal(url, Configuration.BaseUrl + "Base/Index1?ChainCode=" + chain.ChainCode);
            var invited = false;
            await vm.InviteMember(chain.ChainId.Value, "9811111111", ok => invited = ok);
            Assert.True(invited);
            Assert.Contains(url, Api.FromLog(@"SMS to 9811111111: (.*)"));
            bool? redeemed = null;
            await vm.GiftRedeem(new GiftRedeemRequestModel { ChainId = chain.ChainId.Value, VillageId = 1, TalukaId = 1, Address = "12, Gram panchayat road", ZipCode = "380058" }, ok => redeemed = ok);
            Assert.Equal("The gift is ready when all 10 members of the chain have bought.", Ui.LastAlert);
            await vm.GiftRedeem(new GiftRedeemRequestModel { ChainId = full.ChainId.Value, VillageId = 1, TalukaId = 1, Address = "12, Gram panchayat road", ZipCode = "380058", ChainStatus = full.ChainStatus }, ok => redeemed = ok);
            Assert.True(redeemed);

            // The invited friend registers with the code and buys: the chain counts the purchase once delivered.
            await RegisterUser(mobile: "9811111111", chainCode: chain.ChainCode);
            var bought = await PlaceCodOrder(4, 1);
            await LogInDealer();
            await new OrderStatusViewModel().DealerStatusUpdate(bought.OrderInfoId, bought.Verificationcode, bought.OrderInfoId, "", ok => { });
            await LogInFarmer();
            await vm.LoadAPIAsync(APIGetType.PullToRefresh);
            var member = vm.Items.Single(x => x.ChainName == "Chain2").Members.Single();
            Assert.Equal(("Test User", "Done"), (member.Name, member.ProductStatus));
            Assert.Equal("Redeemed", vm.Items.Single(x => x.ChainName == "Chain1").ChainStatus);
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
