/*
 * Shows the user's orders as a paged list with pull-to-refresh, a loading panel and an empty-state
 * panel. OnViewCreated wires the views and an endless-scroll listener, and OnResume either loads
 * the first page or shows the cached items while fetching the next one. Every network path goes
 * through LoadApi, which asks OrderListViewModel for data and then calls BindData. BindData
 * compares previousCount, set after each fetch, with _currentCount, set after each bind, to decide
 * whether to add an extra empty OrderListModel row at the end of the list. When there is no
 * network, the items already held are bound instead.
 */
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.MyOrder;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Utilities;
using CalleRix.ViewModels;
using System;
using System.Collections.Generic;
using Android.Graphics;
using System.Linq;
using System.Threading.Tasks;

namespace CalleRix.Droid.Fragments.MyOrder
{
    public class MyOrderFragment : BaseFragment
    {
        private SwipeRefreshLayout myOrderSwipeRefreshLayout;
        private LinearLayout lnrLoader;
        private LinearLayout lnrEmptyView;
        private RecyclerView myOrderRecyclerView;
        private MyOrderAdapter myOrderAdapter;
        public OrderListViewModel _myOrderViewModel;
        /// <summary>
        /// Guards against overlapping pull-to-refresh loads. It is set before the load is awaited
        /// and cleared after it finishes.
        /// </summary>
        private bool refreshInProgress;
        /// <summary>
        /// Item count of the view model at the end of the last BindData. It excludes any extra row
        /// that was added.
        /// </summary>
        private int _currentCount;
        /// <summary>
        /// Item count of the view model right after the last successful LoadAPIAsync. Only LoadApi
        /// sets it.
        /// </summary>
        private int previousCount;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.MyOrderView, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                myOrderSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.myOrderSwipeRefreshLayout);
                myOrderSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                var progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
                progress.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                var tvNoMyOrderAvailableText = view.FindViewById<TextView>(Resource.Id.tvNoDataFound);
                tvNoMyOrderAvailableText.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                tvNoMyOrderAvailableText.Text = LocalizeStrings.LocalizationResources.Global_NoMyOrderAvailable;

                var tvSubtitle = view.FindViewById<TextView>(Resource.Id.tvSubtitle);
                tvSubtitle.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                tvSubtitle.Text = LocalizeStrings.LocalizationResources.Global_NoMyOrderDescription;

                var imgEmpty = view.FindViewById<ImageView>(Resource.Id.imgEmpty);
                imgEmpty.SetImageResource(Resource.Drawable.Ic_Empty_MyOrder);

                myOrderRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.myOrderRecyclerView);
                LinearLayoutManager layoutManager = new LinearLayoutManager(Activity);
                myOrderRecyclerView.SetLayoutManager(layoutManager);
                // The listener gets the swipe layout as well as the layout manager. Its LoadMore
                // event drives paging as the list scrolls toward its end.
                RecyclerEndlessScrollListener endlessScrollListener = new RecyclerEndlessScrollListener(layoutManager, myOrderSwipeRefreshLayout, Activity);
                myOrderRecyclerView.AddOnScrollListener(endlessScrollListener);
                _myOrderViewModel = new OrderListViewModel();
                // Cleared so that the first BindData for this new view creates an adapter and
                // attaches it to the new RecyclerView.
                myOrderAdapter = null;

                // The event argument is ignored, and each event starts another LoadMore fetch.
                endlessScrollListener.LoadMore += (obj) =>
                {
                    LoadMore();
                };
            }
            catch (Exception ex) { ex.LogException(); }
        }

        public override async void OnResume()
        {
            try
            {
                base.OnResume();
                // The handler is added here and removed in OnPause, so repeated resume and pause
                // cycles never stack duplicate handlers.
                myOrderSwipeRefreshLayout.Refresh += MyOrderSwipeRefreshLayout_Refresh;

                // Only an empty list triggers a full reload with the loader shown. If Items is
                // null, the lifted comparison is false and the else branch runs.
                if (_myOrderViewModel.Items?.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi(true, APIGetType.Reload);                    
                }
                else
                {
                    BindData(APIGetType.Refresh);
                    // This call is not awaited. The cached list is shown at once while the next
                    // page loads in the background.
                    LoadApi(false, APIGetType.LoadMore);
                }
            }
            catch (Exception ex)
            {
                // Hides the loader so a failed first load does not leave the spinner on screen.
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                myOrderSwipeRefreshLayout.Refresh -= MyOrderSwipeRefreshLayout_Refresh;
            }
            catch (Exception ex) { ex.LogException(); }
        }

        private async void MyOrderSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    myOrderSwipeRefreshLayout.Refreshing = true;
                    try
                    {
                        // With no network the current items are rebound as Refresh, so no extra
                        // row is added.
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                        {
                            BindData(APIGetType.Refresh);
                        }
                        else
                        await LoadApi(false, APIGetType.Refresh);

                        // This runs after either branch. LoadApi and BindData both catch their own
                        // exceptions, so the flag is normally cleared.
                        refreshInProgress = false;
                        if (myOrderSwipeRefreshLayout != null)
                        {
                            myOrderSwipeRefreshLayout.Refreshing = false;
                        }
                    }
                    catch (Exception ex) { ex.LogException(); }
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// This is the async void entry point for the scroll listener. Exceptions stop here because
        /// nothing can await it.
        /// </summary>
        public async void LoadMore()
        {
            try
            {
                await LoadApi(false, APIGetType.LoadMore);
            }
            catch (Exception ex) { ex.LogException(); }
        }

        public async Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.Reload)
        {
            try
            {
                // With no network, the loader is hidden and the held items are bound with the
                // default Reload type. The view model is not called, and previousCount is not
                // touched.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData();
                    return;
                }
                if (showLoader) { lnrLoader.Visibility = ViewStates.Visible; }

                await _myOrderViewModel.LoadAPIAsync(apiGetType);
                // This is recorded before BindData updates _currentCount, so BindData can tell
                // whether this fetch grew the list.
                previousCount = _myOrderViewModel.Items.Count;

                lnrLoader.Visibility = ViewStates.Gone;
                BindData(apiGetType);
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        public void BindData(APIGetType aPIGetType = APIGetType.Reload)
        {
            try
            {
                List<OrderListModel> lstOrders = _myOrderViewModel.Items.ToList();
                // Example: with _currentCount 20, a LoadMore fetch that reaches 40 items gives
                // previousCount 40 > 20, so 41 rows are shown. A fetch that stays at 20 adds no
                // row, and a Refresh never adds one.
                if (aPIGetType != APIGetType.Refresh && previousCount != _currentCount && previousCount > _currentCount)
                {
                    lstOrders.Add(new OrderListModel());
                }

                // This count includes the extra row, if one was added.
                if (lstOrders.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    myOrderSwipeRefreshLayout.Visibility = ViewStates.Visible;
                    if (myOrderAdapter == null)
                    {
                        myOrderAdapter = new MyOrderAdapter(Activity, lstOrders, this);
                        myOrderRecyclerView.SetAdapter(myOrderAdapter);
                    }
                    else
                    {
                        // Later binds reuse the adapter and hand it the newly built list.
                        myOrderAdapter.UpdateItem(lstOrders, this);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    myOrderSwipeRefreshLayout.Visibility = ViewStates.Gone;
                }
                // Taken from the view model, not from lstOrders, so the extra row never counts
                // toward the next comparison.
                _currentCount = _myOrderViewModel.Items.Count;
            }
            catch (Exception ex) { ex.LogException(); }
        }
    }
}
