/*
 * Shows a list of COD transactions held in a CodTransactionViewModel, with swipe-to-refresh and
 * endless scrolling. OnResume either loads data with the loader shown, or rebinds cached items and
 * then fetches more. Swipe refresh reloads the first page, and the scroll listener's LoadMore
 * event loads further data. Each load path ends in BindData, which copies the view model's items
 * into the adapter or shows the empty view. Two counters compare the item total after the last
 * load with the total at the last bind to decide whether a blank trailing entry is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class CODStatusFragment : BaseFragment
    {

        private LinearLayout lnrCODStatus,lnrLoader,lnrEmptyView;
        Android.Support.V4.Widget.SwipeRefreshLayout cODStatusSwipeRefreshLayout;
        private RecyclerView cODStatusRecyclerView;
        /// <summary>
        /// Guards the refresh handler so that a second pull while a reload runs is ignored.
        /// </summary>
        bool refreshInProgress = false;
        CODStatusAdapter cODStatusAdapter;
        public CodTransactionViewModel _codTransactionViewModel;
        /// <summary>
        /// Snapshot of the view model's items that is handed to the adapter. It is rebuilt on each
        /// bind.
        /// </summary>
        private List<CODTransactionModel> lstCodTransactionModels;
        /// <summary>
        /// Item count of the view model at the end of the previous BindData.
        /// </summary>
        private int _currentCount;
        /// <summary>
        /// Item count right after the last completed API load. It is left unchanged when offline.
        /// </summary>
        private int previousCount;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {            
            var view = inflater.Inflate(Resource.Layout.CODStatusLayout, container, false);
            return view;
        }



        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                lnrCODStatus = view.FindViewById<LinearLayout>(Resource.Id.lnrCODStatus);
                cODStatusSwipeRefreshLayout = view.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                cODStatusSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);

                ProgressBar progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);

                TextView txtNoData =  view.FindViewById<TextView>(Resource.Id.txtNoData);
                txtNoData.SetTypeface(FontFactory.GetGothaProBold(this.Activity), TypefaceStyle.Normal);
                txtNoData.Text = LocalizationResources.Global_NoDataFound;

                TextView txtSubNoData = view.FindViewById<TextView>(Resource.Id.txtSubNoData);
                txtSubNoData.SetTypeface(FontFactory.GetGothaProRegular(this.Activity), TypefaceStyle.Normal);
                txtSubNoData.Visibility = ViewStates.Gone;

                ImageView imgCODEmpty = view.FindViewById<ImageView>(Resource.Id.imgCODEmpty);
                imgCODEmpty.SetImageResource(Resource.Drawable.empty_states_cod_bia);

                cODStatusRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.cODStatusRecyclerView);
                LinearLayoutManager linearLayoutManager = new LinearLayoutManager(this.Activity);
                cODStatusRecyclerView.SetLayoutManager(linearLayoutManager);
                RecyclerEndlessScrollListener recyclerEndlessScrollListener = new RecyclerEndlessScrollListener(linearLayoutManager, cODStatusSwipeRefreshLayout, this.Activity);
                cODStatusRecyclerView.AddOnScrollListener(recyclerEndlessScrollListener);

                _codTransactionViewModel = new CodTransactionViewModel();

                // The event argument is ignored, and each event starts another MoreData load.
                recyclerEndlessScrollListener.LoadMore += (obj) => {
                    LoadMore();
                };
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
                cODStatusSwipeRefreshLayout.Refresh += CODStatusSwipeRefreshLayout_Refresh;
                // An empty view model means nothing has been loaded yet, so the full-screen loader
                // is shown and the default load with All runs.
                if (_codTransactionViewModel.Items.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi();
                }
                else
                {
                    // Cached items are shown at once as a first page. A MoreData load then starts
                    // without the loader and is not awaited.
                    BindData(APIGetType.FirstPage);
                    LoadApi(false, APIGetType.MoreData);
                }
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
                cODStatusSwipeRefreshLayout.Refresh -= CODStatusSwipeRefreshLayout_Refresh;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private async void CODStatusSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    cODStatusSwipeRefreshLayout.Refreshing = true;
                    try
                    {
                        // Offline, the cached items are rebound, and the spinner and the flag are
                        // reset right away.
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                        {
                            BindData(APIGetType.FirstPage);
                            refreshInProgress = false;
                            cODStatusSwipeRefreshLayout.Refreshing = false;
                            return;
                        }
                        // LoadApi catches its own exceptions, so the lines after it reset the flag
                        // and stop the spinner even when the request fails.
                        await LoadApi(false, CalleRix.Helpers.APIGetType.FirstPage);
                        refreshInProgress = false;
                        if (cODStatusSwipeRefreshLayout != null)
                        {
                            cODStatusSwipeRefreshLayout.Refreshing = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private async void LoadMore()
        {
            try
            {
                await LoadApi(false, CalleRix.Helpers.APIGetType.MoreData);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async System.Threading.Tasks.Task LoadApi(bool showLoader=true,APIGetType apiGetType = APIGetType.All)
        {
            try
            {
                // Offline, the cached items are bound with All. A trailing blank entry can still
                // appear if an earlier load grew the count since the last bind.
                if (!CalleRix.ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData(APIGetType.All);
                    return;
                }

                if (showLoader)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                }
                await _codTransactionViewModel.LoadAPIAsync(apiGetType);
                // Records the count after this load. BindData compares it with the count taken at
                // the previous bind.
                previousCount = _codTransactionViewModel.Items.Count;
                lnrLoader.Visibility = ViewStates.Gone;
                BindData(apiGetType);
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        public void BindData(APIGetType aPIGetType = APIGetType.All)
        {
            try
            {
               // Works on a copy, so a blank entry can be appended without changing the view
               // model's Items.
               lstCodTransactionModels =  _codTransactionViewModel.Items.ToList();
                // A blank trailing entry is added only for binds other than the first page, and
                // only when the last load added items since the last bind. For example, if the
                // last bind saw 10 items and a MoreData load brings the total to 20, then
                // previousCount 20 > _currentCount 10 and 21 entries go to the adapter. If a
                // further load adds nothing, both counts stay at 20 and no blank entry is added.
                if(aPIGetType!= APIGetType.FirstPage)
                {
                    if (previousCount != _currentCount)
                    {
                        if (previousCount > _currentCount)
                        {
                            lstCodTransactionModels.Add(new CODTransactionModel());
                        }
                    }
                }
                if (lstCodTransactionModels.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    lnrCODStatus.Visibility = ViewStates.Visible;
                    // The adapter is created once, and later binds pass the new list to
                    // UpdateItem.
                    if (cODStatusAdapter == null)
                    {
                        cODStatusAdapter = new CODStatusAdapter(this.Activity,  lstCodTransactionModels, this);
                        cODStatusRecyclerView.SetAdapter(cODStatusAdapter);
                    }
                    else
                    {
                        cODStatusAdapter.UpdateItem(lstCodTransactionModels, this);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    lnrCODStatus.Visibility = ViewStates.Gone;
                }
                // Taken from Items rather than the copied list, so the blank entry is never
                // counted.
                _currentCount = _codTransactionViewModel.Items.Count;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }       
    }
}
