/*
 * Likes and bookmarks blog 1 through the view models against the running server, then undoes both
 * from the bookmark list. It also checks the alert shown when a like targets a blog the server
 * does not have.
 */
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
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
        public async Task Blogs_UnlikeAndUnbookmarkFromTheBookmarks()
        {
            await LogInFarmer();
            // The blog list is loaded before blog 1 is acted on.
            await new BlogViewModel().LoadAPIAsync(APIGetType.FirstTime);
            var detail = new BlogDetailViewModel { RefId = 1 };
            Assert.True(await detail.SetLike(true));
            Assert.True(await detail.SetBookmark(true));
            var marks = new BlogBookmarkViewModel();
            await marks.LoadAPIAsync(APIGetType.FirstTime);
            var mark = marks.Items.Single(x => x.BlogId == 1);
            // Blog 1 shows two likes and two bookmarks after this user's actions, with one file
            // attached.
            Assert.Equal((2, 2, 1), (mark.BlogLike, mark.BlogBookmark, mark.BlogFiles.Count));
            Assert.True(await marks.SetLike(1, false));
            // Unliking from the bookmark list updates that item in place without a reload: the
            // count drops to 1 and IsLike clears.
            Assert.Equal((1, false), (marks.Items.Single(x => x.BlogId == 1).BlogLike, marks.Items.Single(x => x.BlogId == 1).IsLike));
            Assert.True(await marks.SetBookmark(1, false));
            await marks.LoadAPIAsync(APIGetType.FirstTime);
            // Once unbookmarked and reloaded, the blog is gone from the bookmark list.
            Assert.DoesNotContain(marks.Items, x => x.BlogId == 1);
            // Blog 99 is unknown to the server, so SetLike returns false and raises this alert.
            Assert.False(await new BlogDetailViewModel { RefId = 99 }.SetLike(true));
            Assert.Equal("This blog is no longer available.", Ui.LastAlert);
        }
    }
}
