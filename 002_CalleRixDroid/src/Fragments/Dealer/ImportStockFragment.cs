/*
 * Shows a two-page tab strip for imported stock. A ViewPager is filled by ImportStockTabAdapter,
 * and a TabLayout is bound to it; the first tab is titled as requested stock and the second as
 * approved stock. Views are looked up and wired once in OnViewCreated. The page-change handler is
 * attached in OnResume and detached in OnPause, so it only fires while the fragment is resumed.
 * Selecting the second page makes that page's list fragment reload from the server.
 */
using System;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Views;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class ImportStockFragment : BaseFragment
    {
        TabLayout tabsImportStock;
        ViewPager viewPagerImportStock;

        #region Lifecycle Methods
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_import_stock, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                tabsImportStock = view.FindViewById<TabLayout>(Resource.Id.tabsImportStock);
                viewPagerImportStock = view.FindViewById<ViewPager>(Resource.Id.viewPagerImportStock);

                // The pages are managed by the hosting activity's fragment manager, so this line
                // needs the host to be MainActivity. Any other host gives a null reference, which
                // the catch below only logs, and the tabs stay unwired.
                ImportStockTabAdapter importStockTabAdapter = new ImportStockTabAdapter((Activity as MainActivity).SupportFragmentManager, this);
                viewPagerImportStock.Adapter = importStockTabAdapter;
                tabsImportStock.SetupWithViewPager(viewPagerImportStock);
                tabsImportStock.SetBackgroundColor(new Android.Graphics.Color(Android.Resource.Color.White));
                // SetupWithViewPager creates one tab per adapter page, so these two calls need the
                // adapter to report at least two pages. With fewer, GetTabAt returns null and the
                // exception skips the rest of the styling.
                tabsImportStock.GetTabAt(0).SetText(LocalizationResources.RequestStatus_RequestedStock);
                tabsImportStock.GetTabAt(1).SetText(LocalizationResources.RequestStatus_ApprovedStock);
                tabsImportStock.SetTabTextColors(ContextCompat.GetColor(Activity, Resource.Color.tab_text_color_normal), (int)Utils.TopNavBackgroundColor);
                tabsImportStock.SetSelectedTabIndicatorColor(Utils.TopNavBackgroundColor.ToArgb());
                viewPagerImportStock.CurrentItem = 0;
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
                // The handler is added here and removed in OnPause, so each resume holds exactly
                // one subscription instead of stacking a new one every time.
                viewPagerImportStock.PageSelected += ViewPagerImportStock_PageSelected;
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
                viewPagerImportStock.PageSelected -= ViewPagerImportStock_PageSelected;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Event Method
        void ViewPagerImportStock_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            try
            {
                //a delivery confirmed on the first tab moves the stock to the second
                if (viewPagerImportStock.CurrentItem == 1)
                {
                    // Asks the adapter for the page object at the current position, which is 1
                    // here, and casts it. If that page is not an
                    // ImportStockConfirmTabListFragment, the cast throws and the reload is only
                    // logged.
                    ImportStockConfirmTabListFragment confirmFragment = (ImportStockConfirmTabListFragment)viewPagerImportStock.Adapter.InstantiateItem(viewPagerImportStock, viewPagerImportStock.CurrentItem);
                    confirmFragment.LoadApi(false, APIGetType.PullToRefresh);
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
