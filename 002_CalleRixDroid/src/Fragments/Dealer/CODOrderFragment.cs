/*
 * Hosts a two-tab pager for cash-on-delivery orders, with the pending tab at position 0 and the
 * confirmed tab at position 1, and opens on the page index given to the constructor. OnViewCreated
 * wires the adapter, tabs, titles and colors. OnResume and OnPause attach and detach the
 * page-change handler. That handler makes the confirmed page reload its data each time it is
 * selected.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Utilities;
using System;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class CODOrderFragment : BaseFragment
    {
        #region Private Declartion
        private TabLayout tabsCODOrder;
        private ViewPager viewPagerCODOrder;
        private int _viewPagerItems;
        public CODOrderFragment()
        {
        }
        /// <summary>
        /// Stores the page index that OnViewCreated selects once the pager is ready; the
        /// parameterless constructor leaves it at 0, the pending page.
        /// </summary>
        public CODOrderFragment(int viewPagerItems)
        {
            _viewPagerItems = viewPagerItems;
        }
        #endregion
        #region OnCreateView
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.CodOrderFragmentLayout, container, false);
            return view;
        }
        #endregion

        #region OnViewCreated
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {

            try
            {
                base.OnViewCreated(view, savedInstanceState);
                tabsCODOrder = view.FindViewById<TabLayout>(Resource.Id.tabsCODOrder);
                viewPagerCODOrder = view.FindViewById<ViewPager>(Resource.Id.viewPagerCODOrder);

                // The adapter gets ChildFragmentManager, so the page fragments are managed as
                // children of this fragment.
                var adapter = new CODOrderAdapter(ChildFragmentManager, this);
                viewPagerCODOrder.Adapter = adapter;
                tabsCODOrder.SetupWithViewPager(viewPagerCODOrder);
                tabsCODOrder.SetBackgroundColor(new Android.Graphics.Color(17170443));
                // Titles are set by position after SetupWithViewPager has created the tabs. The
                // adapter must therefore put pending at 0 and confirmed at 1, the same order the
                // page-selected handler relies on.
                tabsCODOrder.GetTabAt(0).SetText(LocalizationResources.Global_PendingCod);
                tabsCODOrder.GetTabAt(1).SetText(LocalizationResources.Global_ConfirmedCod);
                // The first argument is the normal text color and the second is the selected text
                // color, which matches the indicator color set next.
                tabsCODOrder.SetTabTextColors(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.primaryTextColor),
                               (int)Helper.Utils.TopNavBackgroundColor);
                tabsCODOrder.SetSelectedTabIndicatorColor(Helper.Utils.TopNavBackgroundColor.ToArgb());
                // Runs last, so the requested page is selected only after the adapter and tabs
                // exist; for example, 1 opens on the confirmed tab.
                viewPagerCODOrder.CurrentItem = _viewPagerItems;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            #endregion
        }
        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // Subscribing here and unsubscribing in OnPause keeps a single handler attached
                // across pause and resume cycles, so a page change does not trigger duplicate
                // reloads.
                viewPagerCODOrder.PageSelected += ViewPagerCODOrder_PageSelected;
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
                viewPagerCODOrder.PageSelected -= ViewPagerCODOrder_PageSelected;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Only position 1 reacts. The adapter's item there is cast to CODOrderConfirmedFragment
        /// and reloaded without a loader. Any other type at that position throws an
        /// InvalidCastException, which is caught and logged.
        /// </summary>
        private void ViewPagerCODOrder_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            try
            {
                var currentItem = viewPagerCODOrder.CurrentItem;
                switch (currentItem)
                {
                    case 1:
                        var confirmedFragment = (CODOrderConfirmedFragment)viewPagerCODOrder.Adapter.InstantiateItem(viewPagerCODOrder, viewPagerCODOrder.CurrentItem);
                        confirmedFragment.LoadApi(false, APIGetType.LOWER);
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
