/*
 * Drives the real app through the device runner as the seeded farmer. It walks the side-menu
 * screens for market prices, events, news, blogs, the discussion forum and invite and earn,
 * checking what each screen prints after a tap, a typed text or a page change. Each test opens its
 * own fresh install through SignedIn, and it reads list rows with Rows, Text and Market. Where the
 * server's state matters, the test then signs the same farmer in through the view models in this
 * process and reads the data back, so each tap's effect is confirmed on the server as well as on
 * screen.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.ViewModels;
using Xunit;

namespace CalleRix.Tests
{
    /// <summary>
    /// The content jobs of a farmer on the device runner, from a fresh install: market prices, events, news, blogs,
    /// the discussion forum and invite and earn.
    /// </summary>
    public class ContentUiTests : ApiTest
    {
        public ContentUiTests(ApiFixture api) : base(api)
        {
        }

        [Fact]
        public void MarketPrices_ForTheLocationFilteredAndForAPickedTaluka()
        {
            // The using declaration disposes the runner when the test ends, which types exit and
            // waits for the app to close.
            using var app = SignedIn();

            // Side-menu row 2 opens market prices; the list starts filtered by the current
            // location and shows the server's order.
            app.Send("item recyclerSideMenu 2 materialViewSideMenuMain");
            Assert.Contains("#txtLocation \"Current location\"", app.LastScreen);
            Assert.Equal(new[] { "Wheat Anand", "Groundnut Sanand", "Cotton Ahmedabad", "Wheat Ahmedabad", "Onion Haveli" }, Rows(app.LastScreen, "marktePriceRecyclerView").Select(Market));
            Assert.DoesNotContain("#txtEmptyTitle", app.LastScreen);

            // Picking category row 2 in the filter and applying it leaves only the wheat entries.
            app.Send("tap imgFilter");
            Assert.Equal("MarketPriceFilterActivity", app.Screen);
            app.Send("item categoryRecyclerView 2 lnrCategory");
            app.Send("tap btnApply");
            Assert.Equal(new[] { "Wheat Anand", "Wheat Ahmedabad" }, Rows(app.LastScreen, "marktePriceRecyclerView").Select(Market));

            // Row 1 of the filtered list is Wheat Ahmedabad, whose detail screen shows category,
            // place and description.
            app.Send("item marktePriceRecyclerView 1 materialRippleLayout");
            Assert.Equal("MarketPriceDetailsActivity", app.Screen);
            Assert.Contains("#txtMarketName \"Wheat\"", app.LastScreen);
            Assert.Contains("#txtMarketDetailCategory \"Grain\"", app.LastScreen);
            Assert.Contains("#txtMarketAddress \"Ahmedabad\"", app.LastScreen);
            Assert.Contains("#txtMarketDescription \"Lokwan\"", app.LastScreen);
            // The detail image opens full screen, and back returns to the detail.
            app.Send("tap imgMarketDetails");
            Assert.Equal("FullScreenImageViewActivity", app.Screen);
            app.Send("back");

            // Back to the list; the location picker fills itself asynchronously, hence the wait
            // before its row 1 is picked.
            app.Send("back");
            app.Send("tap txtLocation");
            app.Send("wait 500");
            app.Send("item lst_Common_Fltr 1");
            // The location label and the list both follow the picked taluka.
            Assert.Contains("#txtLocation \"Anand\"", app.LastScreen);
            Assert.Equal(new[] { "Wheat Anand" }, Rows(app.LastScreen, "marktePriceRecyclerView").Select(Market));
        }

        [Fact]
        public async Task Events_ListsFilterDetailsJoinAndLeave()
        {
            using var app = SignedIn();

            // Side-menu row 3 opens events: row 0 is the new-release banner, row 1 the recommended
            // header, and the rows after it the recommended events.
            app.Send("item recyclerSideMenu 3 materialViewSideMenuMain");
            var rows = Rows(app.LastScreen, "eventsRecyclerView");
            Assert.Contains("#txtTitle \"Veterinary camp\"", rows[0]);
            Assert.Contains("#txtRecommendedEvents \"Recommended\"", rows[1]);
            Assert.Equal(new[] { "Fodder demonstration", "Dairy farmers meet" }, rows.Skip(2).Select(x => Text(x, "txtEventName")));

            // See all on row 0 lists the new releases, and see all on row 1 lists the recommended
            // events; neither list may be empty.
            app.Send("item eventsRecyclerView 0 txtSeeAll");
            Assert.Equal("EventsNewReleaseListActivity", app.Screen);
            Assert.Equal(new[] { "Veterinary camp" }, Rows(app.LastScreen, "eventsListRecyclerView").Select(x => Text(x, "txtEventBannerName")));
            Assert.DoesNotContain("#txtEmptyMsg", app.LastScreen);
            app.Send("back");
            app.Send("item eventsRecyclerView 1 txtRecommendedEventsSeeAll");
            Assert.Equal("EventsRecommendedListActivity", app.Screen);
            Assert.Equal(new[] { "Fodder demonstration", "Dairy farmers meet" }, Rows(app.LastScreen, "eventsListRecyclerView").Select(x => Text(x, "txtEventName")));
            Assert.DoesNotContain("#txtEmptyMsg", app.LastScreen);
            app.Send("back");

            // Row 2 is the first recommended event.
            app.Send("item eventsRecyclerView 2 materialRippleLayout");
            Assert.Equal("EventDetailsActivity", app.Screen);
            Assert.Contains("#txtEventName \"Fodder demonstration\"", app.LastScreen);
            // Signs this process in as the same farmer, so EventMembers can read the server's
            // member list while the app stays open.
            await LogInFarmer();
            Assert.Equal(0, await EventMembers("Fodder demonstration"));
            // Join toggles: the first tap adds the farmer and relabels the button, the second
            // removes them, and the server's member count follows as 0, 1, 0.
            app.Send("tap btnJoinEvent");
            Assert.Contains("toast: Join success", app.LastScreen);
            Assert.Contains("#btnJoinEvent \"Remove join\"", app.LastScreen);
            Assert.Contains("#txtEventPeopleTitle \"People\"", app.LastScreen);
            Assert.Equal(1, await EventMembers("Fodder demonstration"));
            app.Send("tap btnJoinEvent");
            Assert.Contains("toast: Remove join success", app.LastScreen);
            Assert.Contains("#btnJoinEvent \"Join\"", app.LastScreen);
            Assert.Equal(0, await EventMembers("Fodder demonstration"));
            app.Send("back");

            app.Send("tap imgFilter");
            Assert.Equal("EventFilterActivity", app.Screen);
            // Filter row 0 opens the taluka picker; the wait lets its list load, and the empty
            // marker must not appear.
            app.Send("item event_category_recycler_view 0 lnrSelectTaluka");
            Assert.DoesNotContain("#txtEmptyItem", app.Send("wait 500"));
            // Picker row 3 selects Sanand, and category row 2 is picked as well.
            app.Send("item lst_Common_Fltr 3");
            Assert.Contains("#txtSelectTalukaValue \"Sanand\"", app.LastScreen);
            app.Send("item event_category_recycler_view 2 lnrEventCategory");
            app.Send("tap btnApply");
            // The first row is skipped, and one event matches both filters.
            Assert.Equal(new[] { "Fodder demonstration" }, Rows(app.LastScreen, "eventsRecyclerView").Skip(1).Select(x => Text(x, "txtEventName")));

            app.Send("tap imgFilter");
            // Both date dialogs are confirmed unchanged, which sets the to-date to today, as
            // checked below; with this range no event remains, so the empty view shows.
            app.Send("item event_category_recycler_view 4 txtFromDate");
            app.Send("tap android:button1");
            app.Send("item event_category_recycler_view 4 txtToDate");
            app.Send("tap android:button1");
            Assert.Contains($"#txtToDate \"{DateTime.Today.ToString(Utility.DateFormat)}\"", app.LastScreen);
            app.Send("tap btnApply");
            Assert.Contains("#lnrEmptyView", app.LastScreen);
            Assert.Empty(Rows(app.LastScreen, "eventsRecyclerView"));
        }

        [Fact]
        public async Task News_ListsDetailsLikeBookmarkAndComment()
        {
            using var app = SignedIn();

            // Side-menu row 4 opens news: row 0 is the headline banner, row 1 the trending header,
            // and the rows after it trending news.
            app.Send("item recyclerSideMenu 4 materialViewSideMenuMain");
            var rows = Rows(app.LastScreen, "cmtyNews_RecyclerView");
            Assert.Contains("#textViewArtist \"Free vaccination camp today\"", rows[0]);
            Assert.Contains("#txTrendingNews \"Trending news\"", rows[1]);
            Assert.Equal(new[] { "Milk procurement price raised", "Monsoon expected early" }, rows.Skip(2).Select(x => Text(x, "txtNewsName")));
            app.Send("item cmtyNews_RecyclerView 1 txTrendingNewsSeeAll");
            Assert.Equal("NewsListActivity", app.Screen);
            Assert.Equal(new[] { "Milk procurement price raised", "Monsoon expected early" }, Rows(app.LastScreen, "newsListRecyclerView").Select(x => Text(x, "txtNewsName")));
            Assert.DoesNotContain("#tvEmptyTitle", app.LastScreen);
            app.Send("back");

            // Row 2 is the first trending item, which starts with one like.
            app.Send("item cmtyNews_RecyclerView 2 materialRippleLayout");
            Assert.Equal("NewsDetailsActivity", app.Screen);
            Assert.Contains("#txtNewsCategory \"Dairy\"", app.LastScreen);
            Assert.Contains("#txtNewsLike \"1 Like\"", app.LastScreen);
            app.Send("tap imgBannerNews");
            Assert.Equal("FullScreenImageViewActivity", app.Screen);
            app.Send("back");
            // The like raises the shown count to 2; the bookmark tap is confirmed later from the
            // bookmark list and the server.
            app.Send("tap lnrNewsLike");
            Assert.Contains("#txtNewsLike \"2 Like\"", app.LastScreen);
            app.Send("tap lnrNewsBookmark");

            app.Send("tap lnrNewsComment");
            Assert.Equal("NewsCommentActivity", app.Screen);
            Assert.Contains("#txtComment \"Good news for us\"", app.LastScreen);
            // Sending an empty comment raises an alert, and button1 is its positive button.
            app.Send("tap imgSend");
            Assert.Contains("== dialog AlertDialog: Please write a comment.", app.LastScreen);
            app.Send("tap android:button1");
            // The text contains & and %, so the test can check it comes back unchanged on screen
            // and from the server.
            app.Send("type edtWriteaComment Fat & SNF both up? 100% sure");
            app.Send("tap imgSend");
            Assert.Contains("#txtCommentUserName \"Ramesh Patel\" | TextView #txtComment \"Fat & SNF both up? 100% sure\"", app.LastScreen);

            app.Send("back");
            app.Send("back");
            // Two backs return to the news list, whose menu opens the bookmarks.
            app.Send("menu action_bookmark");
            Assert.Equal("NewsBookmarkActivity", app.Screen);
            Assert.Equal(new[] { "Milk procurement price raised" }, Rows(app.LastScreen, "bookmarkRecyclerView").Select(x => Text(x, "txtNewsName")));
            Assert.DoesNotContain("#tvEmptyTitle", app.LastScreen);

            await LogInFarmer();
            var news = new NewsViewModel();
            await news.LoadAPIAsync(APIGetType.FirstTime);
            var milk = news.Items.Single(x => x.LocaleTitle == "Milk procurement price raised");
            // The server must reflect the taps: two likes, liked and bookmarked.
            Assert.Equal((2, true, true), (milk.NewsLike, milk.IsLike, milk.IsBookmark));
            var comments = new NewsCommentViewModel { RefId = milk.NewsId };
            await comments.LoadAPIAsync(APIGetType.FirstTime);
            // The typed comment must be stored under the farmer's name.
            Assert.Contains(comments.Items, x => x.Comment == "Fat & SNF both up? 100% sure" && x.CommentBy == "Ramesh Patel");
        }

        [Fact]
        public async Task Blogs_TabsDetailsLikeBookmarkAndComment()
        {
            using var app = SignedIn();

            app.Send("item recyclerSideMenu 5 materialViewSideMenuMain");
            // Carriage returns are stripped so that the All tab label matches with its line end,
            // not as the start of a longer text.
            Assert.Contains("TextView \"All\"\n", app.LastScreen.Replace("\r", string.Empty));
            Assert.Contains("TextView \"Popular\"", app.LastScreen);
            Assert.Contains("TextView \"Trending\"", app.LastScreen);
            // Rows with no txtBlogName are dropped before comparing.
            Assert.Equal(new[] { "Five ways to raise milk yield", "Silage made simple", "Caring for calves in winter" }, Rows(app.LastScreen, "blogRecyclerView").Select(x => Text(x, "txtBlogName")).Where(x => x != null));
            // Page 2 of the pager lists two of the blogs.
            app.Send("page viewPagerBlog 2");
            Assert.Equal(new[] { "Five ways to raise milk yield", "Silage made simple" }, Rows(app.LastScreen, "blogRecyclerView").Select(x => Text(x, "txtBlogName")).Where(x => x != null));
            app.Send("page viewPagerBlog 0");

            // Row 1 opens Silage made simple, which has no likes yet.
            app.Send("item blogRecyclerView 1 materialRippleLayout");
            Assert.Equal("BlogDetailsActivity", app.Screen);
            Assert.Contains("#txtBlogDetailName \"Silage made simple\"", app.LastScreen);
            app.Send("tap lnrBlogDetailLike");
            Assert.Contains("#txtBlogDetailLike \"1 Like\"", app.LastScreen);
            app.Send("tap lnrBlogDetailBookmark");

            app.Send("tap lnrBlogDetailComment");
            Assert.Equal("BlogCommentActivity", app.Screen);
            app.Send("tap imgSend");
            Assert.Contains("== dialog AlertDialog: Please write a comment.", app.LastScreen);
            app.Send("tap android:button1");
            // The comment box on this screen has the id edtEmail.
            app.Send("type edtEmail Trying silage this winter");
            app.Send("tap imgSend");
            Assert.Contains("#txtCommentUserName \"Ramesh Patel\" | TextView #txtComment \"Trying silage this winter\"", app.LastScreen);

            app.Send("back");
            app.Send("back");
            app.Send("menu action_bookmark");
            Assert.Equal("BlogBookmarkActivity", app.Screen);
            Assert.Equal(new[] { "Silage made simple" }, Rows(app.LastScreen, "bookmarkRecyclerView").Select(x => Text(x, "txtBlogName")));

            await LogInFarmer();
            var blogs = new BlogViewModel();
            await blogs.LoadAPIAsync(APIGetType.FirstTime);
            var silage = blogs.Items.Single(x => x.LocaleTitle == "Silage made simple");
            // The server shows one like, and the blog is both liked and bookmarked by this farmer.
            Assert.Equal((1, true, true), (silage.BlogLike, silage.IsLike, silage.IsBookmark));
            var comments = new BlogCommentViewModel { RefId = silage.BlogId };
            await comments.LoadAPIAsync(APIGetType.FirstTime);
            Assert.Contains(comments.Items, x => x.Comment == "Trying silage this winter");
        }

        [Fact]
        public async Task Forum_FaqsAndTextAndAudioQuestions()
        {
            using var app = SignedIn();

            app.Send("item recyclerSideMenu 6 materialViewSideMenuMain");
            // Only rows that have an answer are counted, and there must be three.
            var faqs = Rows(app.LastScreen, "faqRecyclerView").Select(x => Text(x, "txtAnswer")).Where(x => x != null).ToList();
            Assert.Equal(3, faqs.Count);
            Assert.Contains("About 50 grams a day for a milking cow.", faqs);
            app.Send("item faqRecyclerView 0 materialRippleLayout");
            Assert.Equal("FAQDetailActivity", app.Screen);
            Assert.Contains("#txtAnswerDetails \"About 50 grams a day for a milking cow.\"", app.LastScreen);
            app.Send("back");

            // Page 1 asks a question; after posting, the field is emptied, which the bare EditText
            // line shows.
            app.Send("page viewPagerDiscussionForum 1");
            app.Send("type edtQuestion Is green fodder better in winter?");
            app.Send("menu action_addpost");
            Assert.Contains("EditText #edtQuestion\n", app.LastScreen.Replace("\r", string.Empty));
            // The audio button opens a chooser for audio files outside the app, and pick hands a
            // temporary .mp3 file back to it.
            app.Send("tap rltAudio");
            Assert.Contains("outside: Intent { act=android.intent.action.CHOOSER", app.LastScreen);
            Assert.Contains("typ=audio/*", app.LastScreen);
            app.Send("pick " + TempFile(new byte[] { 73, 68, 51, 4, 0 }, ".mp3"));
            app.Send("menu action_addpost");
            // Page 2 lists the farmer's own questions; the audio one shows a play button.
            app.Send("page viewPagerDiscussionForum 2");
            var mine = Rows(app.LastScreen, "questionAddedRecyclerView");
            Assert.Contains(mine, x => x.Contains("#txtQuestion \"Is green fodder better in winter? Ramesh Patel\""));
            Assert.Contains(mine, x => x.Contains("#txtQuestion \"Audio Ramesh Patel\" | ImageView #imgPlay"));

            await LogInFarmer();
            var vm = new FAQViewModel();
            await vm.LoadAPIAsync(APIGetType.FirstTime, true);
            // The server keeps the text question as non-audio, and keeps the newest audio question
            // with exactly one file whose URL ends in .mp3.
            Assert.Contains(vm.MyQuestionItems, x => x.Question == "Is green fodder better in winter?" && !x.IsAudio);
            var audio = vm.MyQuestionItems.Last(x => x.IsAudio);
            Assert.EndsWith(".mp3", audio.FAQFiles.Single().FileUrl);
        }

        [Fact]
        public async Task InviteAndEarn_ChainGiftTermsAndInvitation()
        {
            using var app = SignedIn();

            // Side-menu row 9 opens invite and earn: row 0 holds the farmer's code and the create
            // chain button, and row 1 the first chain with a gift.
            app.Send("item recyclerSideMenu 9 materialViewSideMenuMain");
            var rows = Rows(app.LastScreen, "inviteEarnRecyclerView");
            Assert.Contains("#txtInvitationCodeValue \"RAMESH0001\" | Button #btnInvitationCodeSend \"Create chain\"", rows[0]);
            Assert.Contains("#txtChain \"Chain1\" | ImageView #imgGift", rows[1]);
            Assert.DoesNotContain("#txtEmptyViewDisplay", app.LastScreen);
            app.Send("item inviteEarnRecyclerView 1 imgChain");
            // Expanding chain 1 must show ten members marked Done; splitting on the marker and
            // subtracting one counts how often it occurs.
            Assert.Equal(10, Rows(app.LastScreen, "inviteEarnRecyclerView")[1].Split("#txtProductStatusValue \"Done\"").Length - 1);

            app.Send("menu action_inviteEarn");
            Assert.Equal("InviteandEarnTermsConditionsActivity", app.Screen);
            app.Send("back");

            // Confirming the redeem dialog removes the gift icon from the chain's row.
            app.Send("item inviteEarnRecyclerView 1 imgGift");
            Assert.Contains("== dialog AlertDialog: Redeem request", app.LastScreen);
            app.Send("tap android:button1");
            Assert.DoesNotContain("#imgGift", Rows(app.LastScreen, "inviteEarnRecyclerView")[1]);

            app.Send("item inviteEarnRecyclerView 0 btnInvitationCodeSend");
            Assert.Equal("InviteActivity", app.Screen);
            // The invite screen's code is kept, so the shared link can be checked to carry it.
            var code = Text(app.LastScreen, "txtInviteCode");
            app.Send("tap lnrOther");
            Assert.Contains("outside: Intent { act=android.intent.action.CHOOSER", app.LastScreen);
            Assert.Contains($"Base/Index1?ChainCode={code}", app.LastScreen);
            app.Send("back");
            // Back on the list, row 2 shows a second chain with no members.
            Assert.Contains("#txtChain \"Chain2\"", Rows(app.LastScreen, "inviteEarnRecyclerView")[2]);
            Assert.Contains("#txtNoMemberFound \"No member found\"", Rows(app.LastScreen, "inviteEarnRecyclerView")[2]);
            // That chain's send button opens the invite screen with the same code.
            app.Send("item inviteEarnRecyclerView 2 btnSend");
            Assert.Equal(code, Text(app.LastScreen, "txtInviteCode"));
            // Sharing to a messaging app targets a specific package and puts the chain code into
            // the shared text.
            app.Send("tap lnrWhatsapp");
            Assert.Contains($"pkg=com.whatsapp extras={{android.intent.extra.TEXT=", app.LastScreen);
            Assert.Contains($"ChainCode={code}", app.LastScreen);

            await LogInFarmer();
            var vm = new InviteEarnViewModel();
            await vm.LoadAPIAsync(APIGetType.FirstTime);
            // The server recorded the redeem on chain 1.
            Assert.Equal("Redeemed", vm.Items.Single(x => x.ChainName == "Chain1").ChainStatus);
        }

        /// <summary>
        /// Starts a fresh install and signs the farmer in through the UI: choose English, open
        /// login, type the credentials, then tap login. The waits cover the splash screen and the
        /// login call, and up returns to the main screen, which must be on top.
        /// </summary>
        static AppRunner SignedIn()
        {
            var app = new AppRunner();
            foreach (var command in new[] { "wait 2500", "tap imgEnglish", "tap txtLoginRegister", $"type edtPhoneSignIn {ApiFixture.FarmerMobile}", $"type edtPasswordSignIn {ApiFixture.FarmerPassword}", "tap btnLogin", "wait 2000", "up" })
            {
                app.Send(command);
            }
            Assert.Equal("MainActivity", app.Screen);
            return app;
        }

        /// <summary>
        /// The rows the runner printed under a list ("[n] ..." lines right below it).
        /// </summary>
        static string[] Rows(string screen, string list)
        {
            // Finds the first line naming the list that is not itself a row, then takes the "[n]"
            // lines directly under it. For example, "RecyclerView #blogRecyclerView" followed by "
            // [0] ..." and "  [1] ..." gives those two rows; a list that is absent gives an empty
            // array.
            var lines = screen.Replace("\r", string.Empty).Split('\n');
            var at = Array.FindIndex(lines, x => x.TrimStart().Contains(" #" + list) && !x.TrimStart().StartsWith("["));
            if (at < 0)
            {
                return new string[0];
            }
            return lines.Skip(at + 1).TakeWhile(x => x.TrimStart().StartsWith("[")).ToArray();
        }

        /// <summary>
        /// The text of the view with this id in a row or screen.
        /// </summary>
        static string Text(string row, string id)
        {
            // Only the first match counts, and null means the view is absent, which some callers
            // filter out.
            var match = System.Text.RegularExpressions.Regex.Match(row, $"#{id} \"([^\"]*)\"");
            return match.Success ? match.Groups[1].Value : null;
        }

        /// <summary>
        /// For example, a row with item Wheat and taluka Anand gives "Wheat Anand".
        /// </summary>
        static string Market(string row) => Text(row, "txtItemName") + " " + Text(row, "txtTalukaName");

        /// <summary>
        /// Reads an event's members from the server through the view model; this process must be
        /// signed in, and Single fails if the title is missing or repeated.
        /// </summary>
        async Task<int> EventMembers(string title)
        {
            var events = new EventsViewModel();
            await events.LoadAPIAsync(APIGetType.FirstTime);
            return DataManager<EventsModel>.Instance.GetAll().Single(x => x.LocaleTitle == title).EventsMembers.Count;
        }
    }
}
