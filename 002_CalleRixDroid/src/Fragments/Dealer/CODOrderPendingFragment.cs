/*
 * Lists the dealer's cash-on-delivery orders whose IsPaymentDoneToWELTAZO flag is false, lets the
 * user pick some, and opens CODPaymentActivity with the picked orders. OnViewCreated finds the
 * views, styles the submit button, creates a CodOrderViewModel and routes the scroll listener's
 * LoadMore event into a fetch. OnResume attaches the refresh and submit handlers, then either
 * loads behind the loader or shows cached items and reloads in the background. Fetches go through
 * LoadApi into the view model and then BindData, which filters the shared Items and switches
 * between the list with its footer and the empty view. _lstSelectedDealerCodOrderPending is public
 * and is only read here, when Submit is tapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Utilities;
using CalleRix.ViewModels;
using Newtonsoft.Json;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class CODOrderPendingFragment : BaseFragment
    {
        /// <summary>
        /// Parent fragment handed in by the only constructor.
        /// </summary>
        CODOrderFragment _cODOrderFragment;
        private RelativeLayout rltMain;
        private LinearLayout lnrCODOrderPending, lnrFooterCODPending, lnrLoader, lnrEmptyView;
        private Button btnSubmit;
        private SwipeRefreshLayout cODOrderPendingSwipeRefreshLayout;
        private RecyclerView cODOrderPendingRecyclerView;
        /// <summary>
        /// Set while a pull-to-refresh is awaited so overlapping pulls are ignored.
        /// </summary>
        bool refreshInProgress = false;
        CODOrderPendingAdapter cODOrderPendingAdapter;
        public CodOrderViewModel _codOrderViewModel;
        List<DealerCodOrderList> lstDealerCodOrderPending;
        /// <summary>
        /// _currentCount is the view model's item count after the last BindData; previousCount is
        /// the count right after the last successful fetch. BindData appends a blank entry when the
        /// second exceeds the first.
        /// </summary>
        int _currentCount = 0, previousCount;
        /// <summary>
        /// Orders chosen for payment. This class never adds to it; Submit requires at least one
        /// entry and serializes the whole list.
        /// </summary>
        public List<DealerCodOrderList> _lstSelectedDealerCodOrderPending = new List<DealerCodOrderList>();
        public CODOrderPendingFragment(CODOrderFragment cODOrderFragment)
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
            View view = inflater.Inflate(Resource.Layout.FragmentCODOrderPending, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                rltMain = view.FindViewById<RelativeLayout>(Resource.Id.rltMain);
                lnrCODOrderPending = view.FindViewById<LinearLayout>(Resource.Id.lnrCODOrderPending);
                lnrFooterCODPending = view.FindViewById<LinearLayout>(Resource.Id.lnrFooterCODPending);
                btnSubmit = view.FindViewById<Button>(Resource.Id.btnSubmit);
                cODOrderPendingSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.cODOrderPendingSwipeRefreshLayout);
                cODOrderPendingSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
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
                cODOrderPendingRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.cODOrderPendingRecyclerView);
                var viewDivider = view.FindViewById<View>(Resource.Id.viewDivider);
                btnSubmit.Text = LocalizeStrings.LocalizationResources.Global_Submit;
                btnSubmit.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                // Button background uses the top navigation color; the 4 is passed to
                // DrawableUtils.CustomDrawable as given.
                btnSubmit.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 4);
                // A new view model for each created view; OnResume uses its empty Items to decide
                // that a first load is needed.
                _codOrderViewModel = new CodOrderViewModel();
                LinearLayoutManager layoutManager = new LinearLayoutManager(Activity);
                cODOrderPendingRecyclerView.SetLayoutManager(layoutManager);
                RecyclerEndlessScrollListener scrollListener = new RecyclerEndlessScrollListener(layoutManager, cODOrderPendingSwipeRefreshLayout, Activity);
                cODOrderPendingRecyclerView.AddOnScrollListener(scrollListener);
                // Endless scrolling fetches with APIGetType.Default and keeps the full-screen
                // loader hidden.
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
                // Both handlers are added here and removed in OnPause, keeping one subscription of
                // each per resume; without the removal, a single tap or pull would run the handler
                // once per extra resume.
                cODOrderPendingSwipeRefreshLayout.Refresh += CODOrderPendingSwipeRefreshLayout_Refresh;
                btnSubmit.Click += BtnSubmit_Click;
                // First visit for this view: show the loader and await a load with the defaults
                // (showLoader true, DataNotAvailable).
                if (_codOrderViewModel.Items.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi();
                }
                else
                {
                    // Cached items: show them at once with RefreshData, so no blank entry, then
                    // reload without awaiting; OnResume returns before the fetch completes, and
                    // LoadApi logs its own failures.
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
                cODOrderPendingSwipeRefreshLayout.Refresh -= CODOrderPendingSwipeRefreshLayout_Refresh;
                btnSubmit.Click -= BtnSubmit_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        private async void CODOrderPendingSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    cODOrderPendingSwipeRefreshLayout.Refreshing = true;

                    try
                    {
                        // Offline: rebind the cached items and stop the spinner instead of calling
                        // the API.
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                        {
                            BindData(APIGetType.RefreshData);
                            refreshInProgress = false;
                            cODOrderPendingSwipeRefreshLayout.Refreshing = false;
                            return;
                        }
                        // The refresh flag is cleared only after the fetch and bind finish, so
                        // pulls made during the await do nothing.
                        await LoadApi(false, APIGetType.RefreshData);
                        refreshInProgress = false;
                        if (cODOrderPendingSwipeRefreshLayout != null)
                        {
                            cODOrderPendingSwipeRefreshLayout.Refreshing = false;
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
        /// With a selection, the activity receives the count under "DealerSelectedCount" and the
        /// list as JSON under "ListDealerSelected"; with none, an alert asks the user to pick an
        /// order and nothing starts.
        /// </summary>
        private void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                if (_lstSelectedDealerCodOrderPending.Count > 0)
                {
                    Intent CODIntent = new Intent(Activity, typeof(Activity.Dealer.CODPaymentActivity));
                    CODIntent.PutExtra("DealerSelectedCount", _lstSelectedDealerCodOrderPending.Count);
                    CODIntent.PutExtra("ListDealerSelected", JsonConvert.SerializeObject(_lstSelectedDealerCodOrderPending));
                    StartActivity(CODIntent);
                }
                else
                {
                    AlertExtensions.ShowAlert(Activity, LocalizeStrings.LocalizationResources.CodOrder_PleaseSelectCodOrder, "Ok");
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
        /// <summary>
        /// async void target of the scroll listener event, so exceptions from the fetch are caught
        /// here.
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
        /// Offline, it hides the loader and binds with DataNotAvailable without fetching. Online,
        /// it optionally shows the loader, awaits the view model for apiGetType, records the new
        /// item count, hides the loader and binds with the same type. Any exception hides the
        /// loader and is logged.
        /// </summary>
        public async Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.DataNotAvailable)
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
                // Must be set before BindData, which compares it with the count from the last
                // bind.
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
                // Keeps items whose flag is false: a true flag makes the lambda return false, so
                // paid orders are dropped and every other item is kept.
                lstDealerCodOrderPending = _codOrderViewModel.Items.Where(x =>
                {
                    if (x.IsPaymentDoneToWELTAZO)
                    {
                        return x.IsPaymentDoneToWELTAZO == false;
                    }
                    else
                        return true;
                }).ToList();

                // Growth check on the unfiltered count. Example: _currentCount is 20 and a Default
                // fetch leaves 30 items, so previousCount 30 > 20 and one empty DealerCodOrderList
                // is appended. A RefreshData bind never appends one, whatever the counts are.
                if (aPIGetType != APIGetType.RefreshData && previousCount != _currentCount && previousCount > _currentCount)
                {
                    lstDealerCodOrderPending.Add(new DealerCodOrderList() { });
                }

                // The footer with the submit button is shown and hidden together with the list, so
                // Submit is only reachable when at least one entry is present.
                if (lstDealerCodOrderPending.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    rltMain.Visibility = ViewStates.Visible;
                    lnrFooterCODPending.Visibility = ViewStates.Visible;
                    // Created and attached once; later binds pass the new list and this fragment
                    // to UpdateItem.
                    if (cODOrderPendingAdapter == null)
                    {
                        cODOrderPendingAdapter = new CODOrderPendingAdapter(Activity, lstDealerCodOrderPending, this);
                        this.cODOrderPendingRecyclerView.SetAdapter(cODOrderPendingAdapter);
                    }
                    else
                    {
                        cODOrderPendingAdapter.UpdateItem(lstDealerCodOrderPending, this);
                    }
                }
                else
                {
                    // Also reached when every loaded order is already paid.
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    rltMain.Visibility = ViewStates.Gone;
                    lnrFooterCODPending.Visibility = ViewStates.Gone;
                }
                // Recorded after binding so the next call measures growth from this count.
                _currentCount = _codOrderViewModel.Items.Count;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
