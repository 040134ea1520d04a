/*
 * Lists the dealer's cash-on-delivery orders whose IsPaymentDoneToWELTAZO flag is true, in a
 * RecyclerView with pull-to-refresh and endless scrolling. OnViewCreated finds the views, creates
 * a CodOrderViewModel and routes the scroll listener's LoadMore event into a fetch. OnResume
 * attaches the refresh handler, then either does a first load behind the loader or shows cached
 * items at once and reloads in the background. Every fetch goes through LoadApi, which fills the
 * view model and then calls BindData. BindData filters the shared Items, compares item counts
 * across binds, and switches between the list and the empty view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Dealer;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Utilities;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class CODOrderConfirmedFragment : BaseFragment
    {
        /// <summary>
        /// Parent fragment from the second constructor; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        CODOrderFragment _cODOrderFragment;
        private LinearLayout lnrCODOrderConfirmed, lnrLoader, lnrEmptyView;
        private SwipeRefreshLayout cODOrderConfirmedSwipeRefreshLayout;
        private RecyclerView cODOrderConfirmedRecyclerView;
        /// <summary>
        /// Guard so that a second pull gesture is ignored while a refresh is still being awaited.
        /// </summary>
        bool refreshInProgress = false;
        CODOrderConfirmedAdapter cODOrderConfirmedAdapter;
        public CodOrderViewModel _codOrderViewModel;
        List<DealerCodOrderList> lstDealerCodOrderConfirmed;
        /// <summary>
        /// _currentCount is the view model's item count at the end of the last BindData;
        /// previousCount is the count right after the last successful fetch in LoadApi. Their
        /// difference decides whether BindData appends a blank entry.
        /// </summary>
        int _currentCount = 0, previousCount;
        public CODOrderConfirmedFragment()
        {
        }

        public CODOrderConfirmedFragment(CODOrderFragment cODOrderFragment)
        {
            try
            {
                _cODOrderFragment = cODOrderFragment;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.FragmentCODOrderConfirmed, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                lnrCODOrderConfirmed = view.FindViewById<LinearLayout>(Resource.Id.lnrCODOrderConfirmed);
                cODOrderConfirmedSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.cODOrderConfirmedSwipeRefreshLayout);
                cODOrderConfirmedSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                var progressBar = view.FindViewById<ProgressBar>(Resource.Id.pgBar);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);

                var txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
                txtTitle.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtTitle.Text = LocalizeStrings.LocalizationResources.Global_NoCODOrder;
                var txtDescription = view.FindViewById<TextView>(Resource.Id.txtDescription);
                txtDescription.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtDescription.Visibility = ViewStates.Gone;
                var imgEmptyView = view.FindViewById<ImageView>(Resource.Id.imgEmptyView);
                imgEmptyView.SetImageResource(Resource.Drawable.plain_cart_icon);
                cODOrderConfirmedRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.cODOrderConfirmedRecyclerView);
                var viewDivider = view.FindViewById<View>(Resource.Id.viewDivider);
                // A fresh view model for each created view; OnResume uses its empty Items as the
                // sign that nothing has been loaded yet.
                _codOrderViewModel = new CodOrderViewModel();
                LinearLayoutManager layoutManager = new LinearLayoutManager(Activity);
                cODOrderConfirmedRecyclerView.SetLayoutManager(layoutManager);
                RecyclerEndlessScrollListener scrollListener = new RecyclerEndlessScrollListener(layoutManager, cODOrderConfirmedSwipeRefreshLayout, Activity);
                cODOrderConfirmedRecyclerView.AddOnScrollListener(scrollListener);
                // Scrolling near the end fetches with APIGetType.Default and without the
                // full-screen loader.
                scrollListener.LoadMore += (obj) => { LoadMore(); };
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
                // Subscribed here and removed in OnPause, so each resume holds exactly one
                // subscription; without the removal, every extra resume would make one pull run
                // the handler once more.
                cODOrderConfirmedSwipeRefreshLayout.Refresh += CODOrderConfirmedSwipeRefreshLayout_Refresh;
                // Nothing fetched yet: show the loader and await a load with the defaults
                // (showLoader true, DataNotAvailable).
                if (_codOrderViewModel.Items.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi();
                }
                else
                {
                    // Items already cached: rebind at once with RefreshData, which never appends
                    // the blank entry. The reload that follows is not awaited, so OnResume returns
                    // before it finishes; LoadApi catches its own exceptions.
                    BindData(APIGetType.RefreshData);
                    LoadApi(false, APIGetType.Default);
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
                cODOrderConfirmedSwipeRefreshLayout.Refresh -= CODOrderConfirmedSwipeRefreshLayout_Refresh;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        private async void CODOrderConfirmedSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    cODOrderConfirmedSwipeRefreshLayout.Refreshing = true;

                    try
                    {
                        // Offline: rebind what the view model already holds and stop the spinner
                        // without calling the API.
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                        {
                            BindData(APIGetType.RefreshData);
                            refreshInProgress = false;
                            cODOrderConfirmedSwipeRefreshLayout.Refreshing = false;
                            return;
                        }

                        await LoadApi(false, APIGetType.RefreshData); ;
                        refreshInProgress = false;
                        if (cODOrderConfirmedSwipeRefreshLayout != null)
                        {
                            cODOrderConfirmedSwipeRefreshLayout.Refreshing = false;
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
        /// <summary>
        /// async void handler for the scroll listener, so exceptions from the fetch are caught and
        /// logged here.
        /// </summary>
        async void LoadMore()
        {
            try
            {
                await LoadApi(false, APIGetType.Default);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Offline, it hides the loader and binds with DataNotAvailable without touching the view
        /// model. Online, it optionally shows the loader, awaits the view model fetch for
        /// apiGetType, records the item count, hides the loader and binds with the same type. Any
        /// exception hides the loader and is logged.
        /// </summary>
        public async System.Threading.Tasks.Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.DataNotAvailable)
        {
            try
            {
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData(APIGetType.DataNotAvailable);
                    return;
                }

                if (showLoader)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                }
                await _codOrderViewModel.LoadAPIAsync(apiGetType);
                // Taken before BindData so that BindData can compare it with the count from the
                // previous bind.
                previousCount = _codOrderViewModel.Items.Count;
                lnrLoader.Visibility = ViewStates.Gone;
                BindData(apiGetType);
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        public void BindData(APIGetType aPIGetType = APIGetType.DataNotAvailable)
        {
            try
            {
                // Rebuilt from the view model on every call, so the rows only ever show items the
                // view model currently holds.
                lstDealerCodOrderConfirmed = _codOrderViewModel.Items.Where(x => x.IsPaymentDoneToWELTAZO == true).ToList();

                // Appends an empty DealerCodOrderList when the unfiltered item count grew since
                // the last bind and this is not a refresh. Example: on the first load
                // _currentCount is 0 and the fetch leaves 20 items, so previousCount is 20 > 0 and
                // the list gets the paid rows plus one blank. _currentCount then becomes 20, so a
                // later fetch that still leaves 20 adds no blank.
                if (aPIGetType != APIGetType.RefreshData && previousCount != _currentCount && previousCount > _currentCount)
                {
                    lstDealerCodOrderConfirmed.Add(new DealerCodOrderList() { });
                }

                if (lstDealerCodOrderConfirmed.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    lnrCODOrderConfirmed.Visibility = ViewStates.Visible;
                    // The adapter is created and attached only once; later binds pass the new list
                    // to UpdateItem.
                    if (cODOrderConfirmedAdapter == null)
                    {
                        cODOrderConfirmedAdapter = new CODOrderConfirmedAdapter(Activity, lstDealerCodOrderConfirmed, this);
                        this.cODOrderConfirmedRecyclerView.SetAdapter(cODOrderConfirmedAdapter);
                    }
                    else
                    {
                        cODOrderConfirmedAdapter.UpdateItem(lstDealerCodOrderConfirmed, this);
                    }

                }
                else
                {
                    // Also reached when items exist but none has the paid flag set.
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    lnrCODOrderConfirmed.Visibility = ViewStates.Gone;
                }
                // Saved after binding so the next BindData measures growth from this point.
                _currentCount = _codOrderViewModel.Items.Count;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
