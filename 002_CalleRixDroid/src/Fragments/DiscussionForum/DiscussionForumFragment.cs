/*
 * Hosts a three-tab discussion forum. A ViewPager fed by DiscussionForumTabAdapter is bound to a
 * TabLayout, and the tabs get localized titles and the top-nav colors. Page changes then drive the
 * host activity and the pages. The page-selected handler is attached in OnResume and detached in
 * OnPause, so it only reacts while the fragment is resumed. On tab index 1 it shows the activity's
 * PostItem and hides it elsewhere, and entering tab index 2 asks that page to load its thread
 * list.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.DiscussionForum;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.ViewModels;
using System;

namespace CalleRix.Droid.Fragments.DiscussionForum
{
    public class DiscussionForumFragment : BaseFragment
    {
        /// <summary>
        /// Both views are looked up in OnViewCreated; OnResume and OnPause use the pager
        /// afterwards.
        /// </summary>
        TabLayout tabsDiscussionForum;
        ViewPager viewPagerDiscussionForum;

        #region Lifecycle Methods
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var v = inflater.Inflate(Resource.Layout.discussion_forum_fragment_lay, container, false);
            return v;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                tabsDiscussionForum = view.FindViewById<TabLayout>(Resource.Id.tabsDiscussionForum);
                viewPagerDiscussionForum = view.FindViewById<ViewPager>(Resource.Id.viewPagerDiscussionForum);

                // The adapter receives the activity's support fragment manager and this fragment.
                // The "as MainActivity" cast yields null under any other host activity, and the
                // resulting NullReferenceException is caught and logged below.
                DiscussionForumTabAdapter viewPagerAdapter = new DiscussionForumTabAdapter((Activity as MainActivity).SupportFragmentManager, this);
                viewPagerDiscussionForum.Adapter = viewPagerAdapter;
                // SetupWithViewPager builds one tab per adapter page, so the titles set next must
                // come after it. GetTabAt(0) to GetTabAt(2) rely on the adapter reporting at least
                // three pages.
                tabsDiscussionForum.SetupWithViewPager(viewPagerDiscussionForum);
                tabsDiscussionForum.SetBackgroundColor(new Android.Graphics.Color(Android.Resource.Color.White));
                tabsDiscussionForum.GetTabAt(0).SetText(CalleRix.LocalizeStrings.LocalizationResources.DiscussionForum_FAQ);
                tabsDiscussionForum.GetTabAt(1).SetText(CalleRix.LocalizeStrings.LocalizationResources.DiscussionForum_PostQuestions);
                tabsDiscussionForum.GetTabAt(2).SetText(CalleRix.LocalizeStrings.LocalizationResources.DiscussionForum_QuestionAdded);
                viewPagerDiscussionForum.CurrentItem = 0;
                // The first color is used for unselected tab text and the top-nav color for the
                // selected tab; the indicator below uses the same top-nav color.
                tabsDiscussionForum.SetTabTextColors(ContextCompat.GetColor(Activity, Resource.Color.Global_SectionView_TextColor_Light), (int)Utils.TopNavBackgroundColor);
                tabsDiscussionForum.SetSelectedTabIndicatorColor(Utils.TopNavBackgroundColor.ToArgb());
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
                // Subscribing here and unsubscribing in OnPause keeps the handler attached once
                // per resume, however many resume/pause cycles occur.
                viewPagerDiscussionForum.PageSelected += ViewPagerDiscussionForum_PageSelected;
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
                viewPagerDiscussionForum.PageSelected -= ViewPagerDiscussionForum_PageSelected;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region Event Method

        void ViewPagerDiscussionForum_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            try
            {
                // The page index is read from the pager's CurrentItem; index 1 toggles the
                // activity's PostItem and index 2 triggers a load.
                var position = viewPagerDiscussionForum.CurrentItem;
                if (position == 1)
                {
                    (Activity as MainActivity).PostItem.SetVisible(true);
                }
                else
                {
                    (Activity as MainActivity).PostItem.SetVisible(false);
                }
                if (position == 2)
                {
                    // The page at index 2 is obtained through the adapter's InstantiateItem and
                    // cast to QuestionsAddedFragment. A different page type there throws
                    // InvalidCastException, which the catch logs. LoadApi is called with
                    // APIGetType.MyThred and false each time tab 2 is selected.
                    QuestionsAddedFragment singleQuestionsAddedFragment = (QuestionsAddedFragment)viewPagerDiscussionForum.Adapter.InstantiateItem(viewPagerDiscussionForum, viewPagerDiscussionForum.CurrentItem);
                    singleQuestionsAddedFragment.LoadApi(APIGetType.MyThred, false);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
