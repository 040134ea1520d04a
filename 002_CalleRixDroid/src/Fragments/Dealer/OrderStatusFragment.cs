/*
 * Hosts a two-tab pager of order status, with pending orders first and delivered orders second,
 * and opens on the page index passed to the constructor (0 when none is given). Each time the
 * second page is selected, it asks the delivered-orders fragment on that page to reload.
 */
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using Plugin.FirebaseAnalytics;
using System;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class OrderStatusFragment : BaseFragment
    {
        TabLayout tabsOrderStatus;
        ViewPager viewPagerOrderStatus;
        /// <summary>
        /// The page to show first. The parameterless constructor leaves it at 0, which is the first
        /// tab.
        /// </summary>
        Int32 _viewPagerItems;

        public OrderStatusFragment()
        {
        }

        public OrderStatusFragment(int viewPagerItems)
        {
            _viewPagerItems = viewPagerItems;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_order_status, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                tabsOrderStatus = view.FindViewById<TabLayout>(Resource.Id.tabsOrderStatus);
                viewPagerOrderStatus = view.FindViewById<ViewPager>(Resource.Id.viewPagerOrderStatus);
                // Pages are managed by ChildFragmentManager, so their fragments are nested inside
                // this one. The adapter also receives this fragment.
                OrderStatusAdapter orderStatusAdapter = new OrderStatusAdapter(ChildFragmentManager, this);
                viewPagerOrderStatus.Adapter = orderStatusAdapter;
                tabsOrderStatus.SetupWithViewPager(viewPagerOrderStatus);

                tabsOrderStatus.SetBackgroundColor(new Android.Graphics.Color(Android.Resource.Color.White));

                // The tabs are created by SetupWithViewPager from the adapter's pages. If the
                // adapter has fewer than two pages, GetTabAt returns null and the remaining setup
                // is skipped through the catch.
                tabsOrderStatus.GetTabAt(0).SetText(LocalizationResources.Global_Pending);
                tabsOrderStatus.GetTabAt(1).SetText(LocalizationResources.OrderStatus_OrderStatusDelivered);
                tabsOrderStatus.SetTabTextColors(ContextCompat.GetColor(Activity, Resource.Color.tab_text_color_normal), (int)Utils.TopNavBackgroundColor);
                tabsOrderStatus.SetSelectedTabIndicatorColor(Utils.TopNavBackgroundColor.ToArgb());
                // The initial page is set after the tabs are linked, so the matching tab is
                // selected along with it.
                viewPagerOrderStatus.CurrentItem = _viewPagerItems;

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
                viewPagerOrderStatus.PageSelected += ViewPagerOrderStatus_PageSelected;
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
                viewPagerOrderStatus.PageSelected -= ViewPagerOrderStatus_PageSelected;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void ViewPagerOrderStatus_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            try
            {
                int CurrentPage = viewPagerOrderStatus.CurrentItem;
                if (CurrentPage == 1)
                {
                    // Assumes page 1 holds an OrderStatusDeliveredFragment. Any other type throws
                    // InvalidCastException, which is caught and logged below.
                    OrderStatusDeliveredFragment fragment1 = (OrderStatusDeliveredFragment)viewPagerOrderStatus.Adapter.
                        InstantiateItem(viewPagerOrderStatus, viewPagerOrderStatus.CurrentItem);
                    // The returned Task is not awaited, so this handler returns immediately while
                    // the delivered list reloads without a loader.
                    fragment1.LoadApi(false, Helpers.APIGetType.NewApiCall);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
