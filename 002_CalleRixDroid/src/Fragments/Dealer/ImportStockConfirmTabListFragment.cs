/*
 * Lists confirmed stock imports in a pull-to-refresh RecyclerView, showing an empty view when
 * there are none. OnViewCreated wires the views and creates an ImportListViewModel. OnResume
 * either awaits a first load through LoadApi or rebinds cached items and refetches in the
 * background; a swipe reloads with PullToRefresh. After a completed fetch or an offline check,
 * LoadApi calls BindData, which keeps only items whose status is "Stock Received", newest first,
 * and hands them to one reused adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class ImportStockConfirmTabListFragment : BaseFragment
    {
        #region Variables
        SwipeRefreshLayout importStockConfirmSwipeRefreshLayout;
        LinearLayout lnrLoader, lnrEmptyView;
        RecyclerView importStockConfirmRecyclerView;
        /// <summary>
        /// Created on the first non-empty bind and reused afterwards through UpdateItem.
        /// </summary>
        ImportStockConfirmListAdapter importStockConfirmListAdapter;
        ImportListViewModel _importListViewModel;
        /// <summary>
        /// Guards the swipe handler so overlapping swipes start only one fetch at a time.
        /// </summary>
        bool refreshInProgress;
        #endregion

        #region Lifecycle Methods
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_import_stock_confirm_tab_list, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                importStockConfirmSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.importStockConfirmSwipeRefreshLayout);
                importStockConfirmSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                ProgressBar progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressLoader);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView txtEmptyTitle = view.FindViewById<TextView>(Resource.Id.txtEmptyTitle);
                txtEmptyTitle.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtEmptyTitle.Text = LocalizationResources.Global_NoRecordsAvailable;
                ImageView imgEmpty = view.FindViewById<ImageView>(Resource.Id.imgEmpty);
                imgEmpty.SetImageResource(Resource.Drawable.ic_my_stock_empty_view);

                importStockConfirmRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.importStockConfirmRecyclerView);
                importStockConfirmRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

                // OnResume reads this view model, so it relies on OnViewCreated having reached
                // this line.
                _importListViewModel = new ImportListViewModel();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override async void OnResume()
        {
            try
            {
                base.OnResume();
                importStockConfirmSwipeRefreshLayout.Refresh += ImportStockConfirmSwipeRefreshLayout_Refresh;

                // An empty view model means a first visit: the loader is shown and the load is
                // awaited. Otherwise cached items are bound at once and a fetch without the loader
                // runs unawaited, rebinding when it completes.
                if (_importListViewModel.Items.Count == 0)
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
                // Removing the handler here pairs with the subscription in OnResume, so a resumed
                // fragment holds exactly one handler.
                base.OnPause();
                importStockConfirmSwipeRefreshLayout.Refresh -= ImportStockConfirmSwipeRefreshLayout_Refresh;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Methods
        async void ImportStockConfirmSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // Unlike the resume path, the swipe asks for PullToRefresh. refreshInProgress
                // drops swipes that arrive while a fetch is awaited, and Refreshing is turned off
                // once it ends.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    importStockConfirmSwipeRefreshLayout.Refreshing = true;
                    await LoadApi(false, APIGetType.PullToRefresh);
                    refreshInProgress = false;
                    importStockConfirmSwipeRefreshLayout.Refreshing = false;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.Normal)
        {
            try
            {
                // Offline, no fetch is made: the loader is hidden and whatever Items already holds
                // is rebound, which may show the empty view.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData();
                    return;
                }
                if (showLoader)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                }
                await _importListViewModel.LoadAPIAsync(apiGetType);
                // The loader is hidden before BindData, so it is gone whether the filtered list
                // turns out empty or not.
                lnrLoader.Visibility = ViewStates.Gone;
                BindData();
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        /// <summary>Binds the stock requests whose delivery was confirmed</summary>
        void BindData()
        {
            try
            {
                // The status must match the exact, case-sensitive text "Stock Received"; every
                // other status is dropped. Sorting by Date descending puts the newest first, e.g.
                // items dated the 3rd, 1st and 2nd show as 3rd, 2nd, 1st.
                List<ImportListModel> lstImportStock = _importListViewModel.Items.Where(x => x.Status == "Stock Received").OrderByDescending(x => x.Date).ToList();
                if (lstImportStock.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    importStockConfirmSwipeRefreshLayout.Visibility = ViewStates.Visible;
                    // The adapter is built once; later binds pass the new filtered list through
                    // UpdateItem, so the RecyclerView keeps the same adapter.
                    if (importStockConfirmListAdapter == null)
                    {
                        importStockConfirmListAdapter = new ImportStockConfirmListAdapter(Activity, lstImportStock, this);
                        importStockConfirmRecyclerView.SetAdapter(importStockConfirmListAdapter);
                    }
                    else
                    {
                        importStockConfirmListAdapter.UpdateItem(lstImportStock, this);
                    }
                }
                else
                {
                    // With nothing to show, the swipe layout is hidden, so the list cannot be
                    // pulled to refresh until a later resume or fetch finds items.
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    importStockConfirmSwipeRefreshLayout.Visibility = ViewStates.Gone;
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
