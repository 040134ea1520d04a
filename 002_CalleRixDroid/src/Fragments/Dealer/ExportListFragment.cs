/*
 * Lists the dealer's export stock from ExportStockViewModel, with a total-amount heading,
 * pull-to-refresh and an empty state. OnViewCreated finds the views and creates the view model.
 * OnResume attaches the refresh handler and loads data, and OnPause detaches it, so the handler is
 * registered once per visible period. Every load, whether from resuming or refreshing, goes
 * through LoadApi, which fetches when the network is up and ends in BindData. BindData picks the
 * list or the empty view from the view model's current items.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class ExportListFragment : BaseFragment
    {
        #region Variables & Constants
        SwipeRefreshLayout exportSwipeRefreshLayout;
        LinearLayout lnrLoader, lnrEmptyView;

        RecyclerView exportRecyclerView;
        ExportListAdapter exportListAdapter;

        /// <summary>
        /// Created in OnViewCreated and kept across pause and resume, so its items serve as a cache
        /// between visits.
        /// </summary>
        ExportStockViewModel _exportStockViewModel;

        /// <summary>
        /// Guards ExportSwipeRefreshLayout_Refresh so that a second pull, made while a refresh is
        /// still awaiting, does not start an overlapping load.
        /// </summary>
        bool refreshInProgress;
        TextView txtTotalStockAmmount;
        #endregion

        #region Base Event


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ExportListLayout, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);

                exportSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.exportSwipeRefreshLayout);
                exportSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);

                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.manageSalesLoader);

                ProgressBar mainProgress = view.FindViewById<ProgressBar>(Resource.Id.progressAvatar);
                mainProgress.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                TextView txtNoExportsFound = view.FindViewById<TextView>(Resource.Id.txtNoExportsFound);
                txtNoExportsFound.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtNoExportsFound.Text = LocalizationResources.Global_NoExportListAvailable;

                TextView txtNoExportDescription = view.FindViewById<TextView>(Resource.Id.txtNoExportDescription);
                txtNoExportDescription.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtNoExportDescription.Text = LocalizationResources.Global_NoExportListDescription;

                ImageView vwNoExportImage = view.FindViewById<ImageView>(Resource.Id.vwNoExportImage);
                vwNoExportImage.SetImageResource(Resource.Drawable.icon_no_exports);

                exportRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.manageSalesRecyclerView);
                exportRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

                txtTotalStockAmmount = view.FindViewById<TextView>(Resource.Id.txtTotalStockAmmount);
                txtTotalStockAmmount.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtTotalStockAmmount.Visibility = ViewStates.Gone;

                _exportStockViewModel = new ExportStockViewModel();
            }
            catch (Exception ex) { ex.LogException(); }
        }

        public override async void OnResume()
        {
            try
            {
                base.OnResume();
                exportSwipeRefreshLayout.Refresh += ExportSwipeRefreshLayout_Refresh;
                // On the first visit, or when the cache is empty, the loader is shown and the load
                // is awaited. Otherwise the cached items are shown at once and refreshed silently.
                // That second call is not awaited, so OnResume returns while it runs, and its
                // errors are logged inside LoadApi.
                if (_exportStockViewModel.Items.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi();
                }
                else
                {
                    BindData();
                    LoadApi(false); 
                }
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                // Matches the attach in OnResume. Without it, each resume would add another
                // handler and one pull would start several refreshes.
                exportSwipeRefreshLayout.Refresh -= ExportSwipeRefreshLayout_Refresh;
            }
            catch (Exception ex) { ex.LogException(); }
        }

        #endregion

        #region Refresh Methods

        private async void ExportSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // Pulls that arrive while refreshInProgress is true are ignored.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    exportSwipeRefreshLayout.Refreshing = true;
                    try
                    {
                        // When offline, the cached items are rebound and the spinner and flag are
                        // reset right away, since no load will follow.
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                        {
                            BindData();
                            refreshInProgress = false;
                            exportSwipeRefreshLayout.Refreshing = false;
                            return;
                        }
                        // APIGetType.Refresh is passed through to the view model. The full-screen
                        // loader stays hidden because the swipe spinner already shows progress.
                        await LoadApi(false, APIGetType.Refresh);
                        refreshInProgress = false;
                        if (exportSwipeRefreshLayout != null)
                        {
                            exportSwipeRefreshLayout.Refreshing = false;
                        }
                    }
                    catch (Exception ex) { ex.LogException(); }
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// showLoader controls the full-screen loader, and apiGetType is passed unchanged to
        /// ExportStockViewModel.LoadAPIAsync. Failures from the load are logged here and the loader
        /// is hidden.
        /// </summary>
        private async Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.Normal)
        {
            try
            {
                // Without a network, the loader is hidden and whatever items the view model
                // already holds are shown. If it holds none, the empty view appears.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData(); return;
                }
                if (showLoader) { lnrLoader.Visibility = ViewStates.Visible; }
                await _exportStockViewModel.LoadAPIAsync(apiGetType);
                lnrLoader.Visibility = ViewStates.Gone;
                BindData();
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }


        private void BindData()
        {
            try
            {
                // ToList gives the adapter a new list instead of the view model's own collection.
                var items = _exportStockViewModel.Items.ToList();
                if (items.Count > 0)
                {
                    txtTotalStockAmmount.Visibility = ViewStates.Visible;
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    exportSwipeRefreshLayout.Visibility = ViewStates.Visible;
                    // Only the first item's DealerTotalStockAmmount is read. For example, a value
                    // of 2500 shows as "label : 2500/-".
                    txtTotalStockAmmount.Text = string.Format("{0} : {1}/-", LocalizationResources.ImportStock_TotalStockAmount, items[0].DealerTotalStockAmmount);
                    // The adapter is created and attached once. Later binds pass the new list to
                    // UpdateItem instead of replacing the adapter.
                    if (exportListAdapter == null)
                    {
                        exportListAdapter = new ExportListAdapter(Activity, items);
                        exportRecyclerView.SetAdapter(exportListAdapter);
                    }
                    else
                    {
                        exportListAdapter.UpdateItem(items);
                    }
                }
                else
                {
                    txtTotalStockAmmount.Visibility = ViewStates.Gone;
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    // Hiding the swipe layout also removes pull-to-refresh while the list is
                    // empty, so the next load comes from OnResume.
                    exportSwipeRefreshLayout.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        #endregion
    }
}
