/*
 * Shows a searchable list of dealer stock and hides it behind an empty-state panel when nothing
 * matches. OnViewCreated looks up and styles the views and creates a fresh
 * AvailableStockViewModel. OnResume attaches the refresh, search and clear handlers, and OnPause
 * detaches them. Every load goes through LoadApi, which fetches composite stock and then the item
 * list from the view model. It finishes in BindData, which applies the current search text and
 * either feeds both lists to a single, reused AvailableStockAdapter or shows the empty view.
 */
using Android.App;
using Android.Graphics;
using Android.Hardware.Camera2;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities;
using CalleRix.ViewModels;
using Plugin.FirebaseAnalytics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class AvailableStockFragment : BaseFragment
    {
        EditText edtSearch;
        ImageView imgCloseSearch;
        ImageView imgFilter;
        Android.Support.V4.Widget.SwipeRefreshLayout availableStockSwipeRefreshLayout;
        RelativeLayout lnrSearchView;
        LinearLayout lnrLoader;
        LinearLayout lnrEmptyView;
        LinearLayout lnrSearch;
        Android.Support.V7.Widget.RecyclerView availableStockRecyclerView;
        AvailableStockViewModel _availableStockViewModel;
        AvailableStockAdapter _availableStockAdapter;
        /// <summary>
        /// Set while a pull-to-refresh load is running so that repeated Refresh events do not start
        /// overlapping loads.
        /// </summary>
        bool refreshInProgress = false;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_available_stock, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                lnrSearch =view.FindViewById<LinearLayout>(Resource.Id.lnrSearch);
                lnrSearchView = view.FindViewById<RelativeLayout>(Resource.Id.lnrSearchView);
                edtSearch = view.FindViewById<EditText>(Resource.Id.edtSearch);
                imgCloseSearch = view.FindViewById<ImageView>(Resource.Id.imgCloseSearch);
                imgFilter = view.FindViewById<ImageView>(Resource.Id.imgFilter);
                imgFilter.Visibility = ViewStates.Gone;
                edtSearch.Hint = LocalizationResources.Global_Search;
                edtSearch.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                lnrSearch.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(Activity, Resource.Color.linent_unselectbackground)), 4, 1, (int)Color.White, false);
                imgFilter.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(Activity, Resource.Color.white)), 4);

                availableStockSwipeRefreshLayout = view.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.availableStockSwipeRefreshLayout);
                availableStockSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.productLoader);
                ProgressBar progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressLoader);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);

                TextView txtEmptyTitle = view.FindViewById<TextView>(Resource.Id.txtEmptyTitle);
                txtEmptyTitle.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtEmptyTitle.Text = LocalizationResources.Global_NoAvailableStockAvailable;

                TextView txtEmptyDescription = view.FindViewById<TextView>(Resource.Id.txtEmptyDescription);
                txtEmptyDescription.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtEmptyDescription.Text = LocalizationResources.Global_NoAvailableStockDescription;

                ImageView productImageView = view.FindViewById<ImageView>(Resource.Id.productImageView);
                productImageView.SetImageResource(Resource.Drawable.Incoming);

                availableStockRecyclerView = view.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.availableStockRecyclerView);
                availableStockRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
                // The view model is created again each time the view is built, so OnResume's
                // choice between a blocking first load and a background refresh depends on the
                // item counts of this new instance.
                _availableStockViewModel = new AvailableStockViewModel();
            }
            catch (Exception ex)
            {
                // An exception here skips the remaining lookups, so any field that has not been
                // assigned yet stays null for the handlers that run later.
                ex.LogException();
            }
        }

        /// <summary>
        /// This is async void, so any exception after the await can only be handled by the
        /// try/catch inside this method.
        /// </summary>
        public async override void OnResume()
        {
            try
            {
                base.OnResume();

                // Handlers are attached here and removed in OnPause, so each resume leaves exactly
                // one subscription per event instead of stacking duplicates.
                availableStockSwipeRefreshLayout.Refresh += AvailableStockSwipeRefreshLayout_Refresh;
                edtSearch.TextChanged += EdtSearch_TextChanged;
                imgCloseSearch.Click += ImgCloseSearch_Click;

                // If either list is empty, the loader is shown and the load is awaited. Otherwise
                // the cached data is bound at once and a refresh runs in the background without a
                // loader.
                if (_availableStockViewModel.Items.Count == 0 || _availableStockViewModel.ComposityItems.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi(true, APIGetType.NewApiCall);
                }
                else
                {
                    BindData();
                    // This call is not awaited, so OnResume returns before the refresh finishes,
                    // and LoadApi's own catch handles any failure.
                    LoadApi(false, APIGetType.NewApiCall);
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

                availableStockSwipeRefreshLayout.Refresh -= AvailableStockSwipeRefreshLayout_Refresh;
                edtSearch.TextChanged -= EdtSearch_TextChanged;
                imgCloseSearch.Click -= ImgCloseSearch_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private async void AvailableStockSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // A second pull while a load is running does nothing, and the spinner stays up
                // until the first load completes.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    availableStockSwipeRefreshLayout.Refreshing = true;
                    try
                    {
                        // When offline, the cached data is rebound and the spinner stops at once
                        // instead of waiting for a network call.
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                        {
                            BindData();
                            refreshInProgress = false;
                            availableStockSwipeRefreshLayout.Refreshing = false;
                            return;
                        }

                        await LoadApi(false, APIGetType.RefreshCall);
                        refreshInProgress = false;
                        if (availableStockSwipeRefreshLayout != null)
                        {
                            availableStockSwipeRefreshLayout.Refreshing = false;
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
        /// Each text change rebinds from the view model's filter, including the change made by
        /// clearing the text. That is why the close icon becomes visible after any edit.
        /// </summary>
        private void EdtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try

            {
                imgCloseSearch.Visibility = ViewStates.Visible;

                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void ImgCloseSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // The close icon works in two steps. A tap while text is present clears the text,
                // which fires TextChanged and rebinds the full list. A tap with the box already
                // empty hides the keyboard and the icon.
                if (string.IsNullOrEmpty(edtSearch.Text))
                {
                    Utils.HideKeyboard(edtSearch);
                    imgCloseSearch.Visibility = ViewStates.Gone;
                }
                else
                {
                    edtSearch.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Offline, this only rebinds cached data and never touches the network. Online, the
        /// composite load is awaited before the item load, and BindData runs only after both have
        /// finished, so the adapter always receives the two lists together.
        /// </summary>
        private async System.Threading.Tasks.Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.NewApiCall)
        {
            try
            {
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

                await _availableStockViewModel.LoadCompositeAPIAsync(apiGetType);
                await _availableStockViewModel.LoadAPIAsync(apiGetType);

                // The loader is hidden on success here and on failure in the catch, so a failed
                // load never leaves it spinning.
                lnrLoader.Visibility = ViewStates.Gone;
                BindData();
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        /// <summary>
        /// Applies edtSearch.Text through the view model and then decides visibility from the
        /// filtered item count alone. For example, a search that matches no items shows the empty
        /// view even when composite data is present.
        /// </summary>
        private void BindData()
        {
            try
            {
                _availableStockViewModel.FilterData(edtSearch.Text);
                List<CompositeProductStockPossibilityModel> lstComposity = _availableStockViewModel._composityItems.ToList();
                List<DealerProductModel> lstItems = _availableStockViewModel.FilterItems.ToList();
                if (lstItems.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    availableStockSwipeRefreshLayout.Visibility = ViewStates.Visible;
                    // The adapter is created and attached only once. Later binds pass new lists to
                    // UpdateItem so the RecyclerView keeps the same adapter.
                    if (_availableStockAdapter == null)
                    {
                        _availableStockAdapter = new AvailableStockAdapter(Activity, lstComposity, lstItems);
                        availableStockRecyclerView.SetAdapter(_availableStockAdapter);
                    }
                    else
                    {
                        _availableStockAdapter.UpdateItem(lstComposity, lstItems);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    availableStockSwipeRefreshLayout.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
