/*
 * Lists products with a local text search, a filter screen, pull-to-refresh and paging.
 * OnViewCreated wires the views, the endless-scroll listener and the ProductViewModel. OnResume
 * attaches every handler, which OnPause detaches, and then chooses how to load. Network loads go
 * through LoadApi, which records the loaded count and calls BindData. Search typing, filter
 * results and offline cases call BindData directly; it filters the view model's items by the
 * search text, puts composite products first and feeds the adapter. Filter settings live in the
 * view model and travel to and from ProductFilterActivity as intent extras.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Product;
using CalleRix.Droid.Adapter.Product;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;
using CalleRix.ViewModels;
using Newtonsoft.Json;

namespace CalleRix.Droid.Fragments.Product
{
    public class ProductFragment : BaseFragment
    {
        #region Objects
        EditText edtSearch;
        ImageView imgCloseSearch, imgFilter;
        SwipeRefreshLayout productSwipeRefreshLayout;
        LinearLayout lnrSearch, productLoader, lnrEmptyView;
        RecyclerView productRecyclerView;
        ProductAdapter productAdapter;
        ProductViewModel _productViewModel;
        #endregion

        #region Data Members
        /// <summary>
        /// Set while a pull-to-refresh is running, so a second swipe is ignored.
        /// </summary>
        bool refreshInProgress = false;
        /// <summary>
        /// Request code that matches the filter screen's result in OnActivityResult.
        /// </summary>
        const int FilterViewCode = 1;
        /// <summary>
        /// previousCount is Items.Count after the latest load, and _currentCount is Items.Count at
        /// the latest BindData. Both count the unfiltered items.
        /// </summary>
        int _currentCount, previousCount;
        #endregion

        #region Override Methods
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_product, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                lnrSearch = view.FindViewById<LinearLayout>(Resource.Id.lnrSearch);
                edtSearch = view.FindViewById<EditText>(Resource.Id.edtSearch);
                imgCloseSearch = view.FindViewById<ImageView>(Resource.Id.imgCloseSearch);
                imgFilter = view.FindViewById<ImageView>(Resource.Id.imgFilter);
                edtSearch.Hint = LocalizationResources.Global_Search;
                edtSearch.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                lnrSearch.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(Activity, Resource.Color.linent_unselectbackground)), 4, 1, (int)Color.White, false);
                imgFilter.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(Activity, Resource.Color.white)), 4);

                productSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.productSwipeRefreshLayout);
                productSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
                productLoader = view.FindViewById<LinearLayout>(Resource.Id.productLoader);
                ProgressBar progressLoader = view.FindViewById<ProgressBar>(Resource.Id.progressLoader);
                progressLoader.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                TextView txtEmptyTitle = view.FindViewById<TextView>(Resource.Id.txtEmptyTitle);
                txtEmptyTitle.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtEmptyTitle.Text = LocalizationResources.Global_NoRecordsAvailable;
                view.FindViewById<ImageView>(Resource.Id.productImageView).SetImageResource(Resource.Drawable.productEmpty);

                productRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.productRecyclerView);
                var linearLayoutManager = new LinearLayoutManager(Activity);
                productRecyclerView.SetLayoutManager(linearLayoutManager);

                //Pagination
                var endlessScrollListener = new RecyclerEndlessScrollListener(linearLayoutManager, productSwipeRefreshLayout, Activity);
                productRecyclerView.AddOnScrollListener(endlessScrollListener);
                // Paging goes through LoadMore, which loads without the full-screen loader.
                endlessScrollListener.LoadMore += (obj) =>
                {
                    LoadMore();
                };

                _productViewModel = new ProductViewModel();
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
                productSwipeRefreshLayout.Refresh += ProductSwipeRefreshLayout_Refresh;
                edtSearch.TextChanged += EdtSearch_TextChanged;
                imgCloseSearch.Click += ImgCloseSearch_Click;
                imgFilter.Click += ImgFilter_Click;

                if (productAdapter == null)
                {
                    // the first visit loads the list in full: the cache may hold no more than a product whose details were opened
                    await LoadApi(true, APIGetType.Refresh);
                }
                else if (_productViewModel.Items.Count == 0)
                {
                    await LoadApi(true, APIGetType.FirstTime);
                }
                else
                {
                    BindData(APIGetType.Refresh);
                    await LoadApi(false, APIGetType.PullToRefresh);
                }
            }
            catch (Exception ex)
            {
                productLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                productSwipeRefreshLayout.Refresh -= ProductSwipeRefreshLayout_Refresh;
                edtSearch.TextChanged -= EdtSearch_TextChanged;
                imgCloseSearch.Click -= ImgCloseSearch_Click;
                imgFilter.Click -= ImgFilter_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == FilterViewCode && resultCode == Result.Ok)
                {
                    // The filter screen returns categories as JSON, and a null result is replaced
                    // by an empty list. Price extras that are missing read as 0. BindData then
                    // rebinds from the items already loaded, without a network call; how these
                    // values take effect is up to ProductViewModel.FilterData.
                    _productViewModel.CategoryFilterItems = data.GetStringExtra("ProductFilter").Deserialize<List<ProductModel>>() ?? new List<ProductModel>();
                    _productViewModel.MinPrice = data.GetDoubleExtra("MinPrice", 0);
                    _productViewModel.MaxPrice = data.GetDoubleExtra("MaxPrice", 0);
                    BindData(APIGetType.Refresh);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Event Methods
        private async void ProductSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    productSwipeRefreshLayout.Refreshing = true;
                    await LoadApi(false, APIGetType.PullToRefresh);
                    refreshInProgress = false;
                    productSwipeRefreshLayout.Refreshing = false;
                }
            }
            catch (Exception ex)
            {
                // The flag is reset on failure too, so later swipes are not ignored forever.
                refreshInProgress = false;
                ex.LogException();
            }
        }

        private void EdtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Any text change, including clearing, shows the close icon and re-filters the
                // loaded items locally. No request is made.
                imgCloseSearch.Visibility = ViewStates.Visible;
                BindData(APIGetType.Refresh);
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
                // Closing takes two steps. A tap while there is text clears it, which fires
                // TextChanged and rebinds the full list. A tap on an empty field hides the
                // keyboard and the icon.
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

        private void ImgFilter_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(Activity, typeof(ProductFilterActivity));
                // The current filter state is sent along, and the result returns to
                // OnActivityResult under FilterViewCode.
                intent.PutExtra("ProductFilter", JsonConvert.SerializeObject(_productViewModel.CategoryFilterItems));
                intent.PutExtra("MinPrice", _productViewModel.MinPrice);
                intent.PutExtra("MaxPrice", _productViewModel.MaxPrice);
                StartActivityForResult(intent, FilterViewCode);
                Utils.EnterAnim(Activity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Helper Methods
        public async void LoadMore()
        {
            try
            {
                // Paging asks for the FirstTime type without the loader. What that type fetches is
                // decided in ProductViewModel.LoadAPIAsync.
                await LoadApi(false, APIGetType.FirstTime);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private async Task LoadApi(bool showLoader, APIGetType apiGetType)
        {
            try
            {
                // Offline, the cached items are bound with Refresh, so no extra row is added and
                // no request is made; the loader is not touched.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    BindData(APIGetType.Refresh);
                    return;
                }
                if (showLoader)
                {
                    productLoader.Visibility = ViewStates.Visible;
                }
                await _productViewModel.LoadAPIAsync(apiGetType);
                // previousCount is recorded before BindData, so BindData can compare it with the
                // count from its own previous call.
                previousCount = _productViewModel.Items.Count;
                productLoader.Visibility = ViewStates.Gone;
                BindData(apiGetType);
            }
            catch (Exception ex)
            {
                // The loader is hidden on failure as well, so an error does not leave it showing.
                productLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        private void BindData(APIGetType aPIGetType)
        {
            try
            {
                // Filtering runs on every bind, so the current search text is applied to whatever
                // Items holds.
                _productViewModel.FilterData(edtSearch.Text);
                // OrderByDescending on a bool puts true first, so composite products come first.
                // ToList gives a new list, so the extra row can be added without touching
                // FilterItems.
                List<ProductModel> lstItems = _productViewModel.FilterItems.OrderByDescending(x => x.IsComposite).ToList();
                if (lstItems.Count > 0)
                {
                    // An empty ProductModel is appended as an extra last row after a non-Refresh
                    // load that grew Items; for example, previousCount 40 against _currentCount 20
                    // after a page. Search and filter binds pass Refresh and never add it.
                    if (aPIGetType != APIGetType.Refresh && previousCount > _currentCount)
                    {
                        lstItems.Add(new ProductModel());
                    }
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    productSwipeRefreshLayout.Visibility = ViewStates.Visible;
                    if (productAdapter == null)
                    {
                        productAdapter = new ProductAdapter(Activity, lstItems);
                        productRecyclerView.SetAdapter(productAdapter);
                    }
                    else
                    {
                        productAdapter.UpdateItem(lstItems);
                        // OnViewCreated finds a new RecyclerView each time the view is created,
                        // while productAdapter survives in its field. The adapter is therefore set
                        // again whenever the view doesn't hold it.
                        if (productRecyclerView.GetAdapter() != productAdapter)
                        {
                            productRecyclerView.SetAdapter(productAdapter);
                        }
                    }
                }
                else
                {
                    // When the filtered list is empty, the empty view replaces the list; this also
                    // happens when the search text simply matches nothing.
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    productSwipeRefreshLayout.Visibility = ViewStates.Gone;
                }
                // Counts the unfiltered Items rather than lstItems, so a search that hides rows
                // does not affect the extra-row check.
                _currentCount = _productViewModel.Items.Count;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
