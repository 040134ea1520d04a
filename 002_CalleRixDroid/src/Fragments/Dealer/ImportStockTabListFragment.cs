/*
 * Shows one list of imported stock in a RecyclerView inside a pull-to-refresh layout, with a
 * loader and an empty view. Data lives in ImportListViewModel. LoadApi fetches into it when the
 * network is available. BindData applies the view model's filter, sorts the result newest first
 * and passes it to a single adapter that is created once and updated afterwards. A filter icon
 * opens FilterRequestStatusActivity with the current category filter as JSON, and the chosen
 * filter comes back through OnActivityResult under the same request code before the list is
 * rebound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Dealer;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;
using CalleRix.ViewModels;
using Newtonsoft.Json;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class ImportStockTabListFragment : BaseFragment
    {
        #region Variables
        SwipeRefreshLayout importStockSwipeRefreshLayout;
        LinearLayout lnrLoader, lnrEmptyView;
        ImageView imgFilter;
        RecyclerView importStockRecyclerView;
        ImportStockListAdapter importStockListAdapter;
        ImportListViewModel _importListViewModel;
        public DealerViewModel _dealerViewModel;
        /// <summary>
        /// Set while a pull-to-refresh load is running, so repeated refresh events don't start
        /// overlapping loads.
        /// </summary>
        bool refreshInProgress;
        /// <summary>
        /// Request code shared by ImgFilter_Click and OnActivityResult; results that carry any
        /// other code, or a non-OK result, are ignored.
        /// </summary>
        const int FilterViewCode = 1000;
        #endregion

        #region Lifecycle Methods
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_import_stock_tab_list, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                imgFilter = view.FindViewById<ImageView>(Resource.Id.imgFilter);
                imgFilter.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(Activity, Resource.Color.orange_yellow)), 4);

                importStockSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.importStockSwipeRefreshLayout);
                importStockSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                ProgressBar progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressLoader);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView txtEmptyTitle = view.FindViewById<TextView>(Resource.Id.txtEmptyTitle);
                txtEmptyTitle.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtEmptyTitle.Text = LocalizationResources.Global_NoRecordsAvailable;
                ImageView imgEmpty = view.FindViewById<ImageView>(Resource.Id.imgEmpty);
                imgEmpty.SetImageResource(Resource.Drawable.ic_my_stock_empty_view);

                importStockRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.importStockRecyclerView);
                importStockRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

                // Both view models are built anew whenever the view is created, so a recreated
                // view starts with no items and OnResume takes the loader path.
                _importListViewModel = new ImportListViewModel();
                _dealerViewModel = new DealerViewModel();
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
                // Attached on every resume and detached in OnPause, which keeps exactly one
                // subscription for each handler.
                importStockSwipeRefreshLayout.Refresh += ImportStockSwipeRefreshLayout_Refresh;
                imgFilter.Click += ImgFilter_Click;

                // With nothing loaded yet, the full-screen loader shows while the first load is
                // awaited. Otherwise the cached rows are bound at once and refreshed in the
                // background without the loader.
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
                base.OnPause();
                importStockSwipeRefreshLayout.Refresh -= ImportStockSwipeRefreshLayout_Refresh;
                imgFilter.Click -= ImgFilter_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == FilterViewCode && resultCode == (int)Android.App.Result.Ok)
                {
                    // The filter activity returns the selected items as JSON under the same
                    // "ImportFilter" key used to start it. They replace the stored filter, and
                    // BindData reapplies it without a network call.
                    _importListViewModel.CategoryFilterItems = data.GetStringExtra("ImportFilter").Deserialize<List<ImportListModel>>();
                    BindData();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Event Methods
        async void ImportStockSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    importStockSwipeRefreshLayout.Refreshing = true;
                    // LoadApi logs its own exceptions, so the flag and the spinner below are reset
                    // even when the load fails.
                    await LoadApi(false, APIGetType.PullToRefresh);
                    refreshInProgress = false;
                    importStockSwipeRefreshLayout.Refreshing = false;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void ImgFilter_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(Activity, typeof(FilterRequestStatusActivity));
                // The current filter travels as JSON under the "ImportFilter" key, which is the
                // same key OnActivityResult reads the result back from.
                intent.PutExtra("ImportFilter", JsonConvert.SerializeObject(_importListViewModel.CategoryFilterItems));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivityForResult(intent, FilterViewCode);
                Utils.EnterAnim(Activity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Methods
        public async Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.Normal)
        {
            try
            {
                // Offline, no request is made: the loader is hidden and whatever the view model
                // already holds is rebound, so a list loaded earlier stays on screen.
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
                // The loader is hidden only after the awaited load finishes; if the load throws,
                // the catch hides it instead.
                await _importListViewModel.LoadAPIAsync(apiGetType);
                lnrLoader.Visibility = ViewStates.Gone;
                BindData();
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        void BindData()
        {
            try
            {
                // FilterData runs before every bind so that FilterItems reflects the current
                // category filter. The rows are then ordered by CreatedDate, newest first, into a
                // new list.
                _importListViewModel.FilterData();
                List<ImportListModel> lstImportStock = _importListViewModel.FilterItems.OrderByDescending(x => x.CreatedDate).ToList();
                if (lstImportStock.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    importStockSwipeRefreshLayout.Visibility = ViewStates.Visible;
                    // The adapter is created and attached only once; later binds hand it the new
                    // list through UpdateItem.
                    if (importStockListAdapter == null)
                    {
                        importStockListAdapter = new ImportStockListAdapter(Activity, lstImportStock, this);
                        importStockRecyclerView.SetAdapter(importStockListAdapter);
                    }
                    else
                    {
                        importStockListAdapter.UpdateItem(lstImportStock, this);
                    }
                }
                else
                {
                    // With no rows, the swipe layout itself is hidden, so pull-to-refresh is
                    // unavailable while the empty view shows.
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    importStockSwipeRefreshLayout.Visibility = ViewStates.Gone;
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
