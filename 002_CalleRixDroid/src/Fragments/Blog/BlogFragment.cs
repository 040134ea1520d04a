/*
 * Hosts a three-tab blog screen: a ViewPager filled by BlogTabAdapter through the child fragment
 * manager, linked to a TabLayout whose titles and colours are set after linking. While the
 * fragment is resumed it listens for page changes and makes the newly shown page's
 * BlogTabListFragment reload its list, so each tab switch refreshes the tab being shown.
 */
using System;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Views;
using CalleRix.Droid.Adapter.Blog;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;

namespace CalleRix.Droid.Fragments.Blog
{
    public class BlogFragment : BaseFragment
    {
        #region Objects
        TabLayout tabsBlog;
        ViewPager viewPagerBlog;
        #endregion

        #region Lifecycle Methods
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_blog, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                tabsBlog = view.FindViewById<TabLayout>(Resource.Id.tabsBlog);
                viewPagerBlog = view.FindViewById<ViewPager>(Resource.Id.viewPagerBlog);

                // Using ChildFragmentManager ties the tab fragments to this fragment's lifecycle
                // rather than to the activity's.
                BlogTabAdapter blogTabAdapter = new BlogTabAdapter(ChildFragmentManager, this);
                viewPagerBlog.Adapter = blogTabAdapter;
                tabsBlog.SetupWithViewPager(viewPagerBlog);
                tabsBlog.SetBackgroundColor(new Android.Graphics.Color(Android.Resource.Color.White));
                // Titles are set after SetupWithViewPager because that call rebuilds the tabs from
                // the adapter. The three GetTabAt calls need the adapter to supply at least three
                // pages; otherwise GetTabAt returns null and the resulting exception is only
                // logged.
                tabsBlog.GetTabAt(0).SetText(Resources.GetString(Resource.String.blog_tab_all));
                tabsBlog.GetTabAt(1).SetText(Resources.GetString(Resource.String.blog_tab_popular));
                tabsBlog.GetTabAt(2).SetText(Resources.GetString(Resource.String.blog_tab_trending));
                viewPagerBlog.CurrentItem = 0;
                tabsBlog.SetTabTextColors(ContextCompat.GetColor(Activity, Resource.Color.tab_text_color_normal), (int)Utils.TopNavBackgroundColor);
                tabsBlog.SetSelectedTabIndicatorColor(Utils.TopNavBackgroundColor.ToArgb());
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // Subscribing here and removing the handler in OnPause means page changes are
                // handled only while the fragment is resumed, and the handler is never attached
                // twice.
                viewPagerBlog.PageSelected += ViewPagerBlog_PageSelected;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                viewPagerBlog.PageSelected -= ViewPagerBlog_PageSelected;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Event Methods
        void ViewPagerBlog_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            try
            {
                //other tabs may have changed likes and bookmarks
                BlogTabListFragment blogTabListFragment = (BlogTabListFragment)viewPagerBlog.Adapter.InstantiateItem(viewPagerBlog, viewPagerBlog.CurrentItem);
                // InstantiateItem on the pager's own adapter hands back the fragment for the
                // current page, and the cast requires that page to be a BlogTabListFragment.
                // LoadApi runs without the full-screen loader and with LoadRefresh, which BindData
                // treats like Refresh, so no blank trailing item is appended.
                blogTabListFragment.LoadApi(false, APIGetType.LoadRefresh);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
