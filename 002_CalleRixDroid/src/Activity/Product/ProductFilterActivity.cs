/*
 * Shows a selectable list of product filter categories and returns the user's choice to the caller
 * as an Ok result. The selection arrives as a JSON "ProductFilter" extra together with "MinPrice"
 * and "MaxPrice". It is kept in lstSelectedProductFilter, and BindData rebuilds every category's
 * IsSelected flag from that list by matching CategoryId. Click handlers are attached in OnResume
 * and removed in OnPause. Apply serializes the view model's selected items along with the price
 * bounds into the result intent. Reset clears the selection and zeroes both prices.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Widget;
using Android.Webkit;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.ViewModels;
using CalleRix.Droid.Adapter;
using System.Linq;
using Android.Runtime;
using System;
using System.Collections.Generic;
using CalleRix.Models;
using Android.Content;
using Newtonsoft.Json;
using CalleRix.Utilities.Extensions;
using CalleRix.Droid.Adapter.Product;
using static Android.Widget.TextView;
using Android.Graphics;
using Square.Picasso;
using Android.Views;
using Android.Support.V4.View;
using Android.Support.Design.Widget;
using static Android.Widget.AdapterView;
using static Android.Support.V4.View.ViewPager;
using static CalleRix.Droid.Adapter.Product.BannerProductFragmentAdapter;

namespace CalleRix.Droid.Activity.Product
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProductFilterActivity : BaseActivity
    {
        ImageView imgClose;
        TextView txtReset;
        LinearLayout lnrLoader;
        SwipeRefreshLayout productSwipeRefreshLayout;
        RecyclerView productRecyclerView;
        ProductFilterViewModel _productFilterViewModel;
        /// <summary>
        /// The selection that BindData copies into the view-model items. It starts empty, and
        /// OnCreate replaces it when the caller passed a "ProductFilter" extra.
        /// </summary>
        public List<ProductModel> lstSelectedProductFilter = new List<ProductModel>();
        ProductFilterAdapter productFilterAdapter;
        Button btnApply;
        /// <summary>
        /// Passed through unchanged from the incoming extras to the result intent. The default is 0
        /// when an extra is missing, and Reset sets both back to 0.
        /// </summary>
        public double MinPrice;
        public double MaxPrice;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.productfilter);

                var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var toolbarTitle = FindViewById<TextView>(Resource.Id.toolbarTitle);
                SetUpActionBar(toolbar);
                SupportActionBar.Title = string.Empty;
                SupportActionBar.SetHomeButtonEnabled(false);
                SupportActionBar.SetDisplayHomeAsUpEnabled(false);

                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                txtReset = FindViewById<TextView>(Resource.Id.txtReset);
                txtReset.Visibility = Android.Views.ViewStates.Visible;
                productSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.productSwipeRefreshLayout);
                productSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                productRecyclerView = FindViewById<RecyclerView>(Resource.Id.productRecyclerView);
                productRecyclerView.SetLayoutManager(new LinearLayoutManager(this));

                ProgressBar mprogressBarCircular = FindViewById<ProgressBar>(Resource.Id.progressBarCircular);
                mprogressBarCircular.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
                btnApply = FindViewById<Button>(Resource.Id.btnApply);

                toolbarTitle.Text = LocalizationResources.Global_Filter;
                txtReset.Text = LocalizationResources.Global_Reset;
                btnApply.Text = LocalizationResources.Global_Apply;
                toolbarTitle.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtReset.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                btnApply.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);

                btnApply.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5);
                _productFilterViewModel = new ProductFilterViewModel();

                string aProductFilter = Intent.GetStringExtra("ProductFilter");

                // GetDoubleExtra returns 0 when the key is missing.
                MinPrice = Intent.GetDoubleExtra("MinPrice", 0);
                MaxPrice = Intent.GetDoubleExtra("MaxPrice", 0);

                if (aProductFilter != null)
                {
                    // The extra must hold a JSON array of ProductModel, which is the same shape
                    // BtnApply_Click writes.
                    lstSelectedProductFilter = aProductFilter?.Deserialize<List<ProductModel>>();
                    // The lambda assigns rather than compares, so FindAll sets IsSelected to true
                    // on every deserialized entry. The returned list is discarded.
                    lstSelectedProductFilter.FindAll(x => x.IsSelected = true);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override async void OnResume()
        {
            try
            {
                base.OnResume();
                // Handlers are attached here and removed in OnPause, so each resume adds exactly
                // one subscription per button and taps never fire twice.
                imgClose.Click += ImgClose_Click;
                txtReset.Click += TxtReset_Click;
                btnApply.Click += BtnApply_Click;
                // This call is not awaited. BindData below reads whatever Items holds at that
                // moment, and when the list is empty the adapter is not created.
                _productFilterViewModel.GetProductFilterCategory();
                BindData();
            }
            catch (Exception e)
            {
                // On failure the loader is made visible.
                lnrLoader.Visibility = Android.Views.ViewStates.Visible;
                e.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                imgClose.Click -= ImgClose_Click;
                txtReset.Click -= TxtReset_Click;
                btnApply.Click -= BtnApply_Click;
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                var id = item.ItemId;
                if (id == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception e)
            {
                e.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        void ImgClose_Click(object sender, EventArgs e)
        {
            try
            {
                OnBackPressed();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void TxtReset_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears the caller's selection first, because BindData recomputes every flag from
                // this list.
                lstSelectedProductFilter.Clear();

                // The assignment inside the predicate sets IsSelected to false on every item in
                // _items; the returned list is not used.
                _productFilterViewModel._items.FindAll(x => x.IsSelected = false);

                MinPrice = 0;
                MaxPrice = 0;
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void BtnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Only items with IsSelected true are serialized, so the next time this screen
                // opens it receives the JSON as its "ProductFilter" extra.
                var selectProduct = _productFilterViewModel.Items.Where(x => x.IsSelected).ToList();

                Intent i = new Intent();
                i.AddFlags(ActivityFlags.ClearTop);
                i.PutExtra("ProductFilter", JsonConvert.SerializeObject(selectProduct));
                i.PutExtra("MinPrice", MinPrice);
                i.PutExtra("MaxPrice", MaxPrice);
                SetResult(Result.Ok, i);
                // Because SetResult runs before OnBackPressed finishes the activity, the caller
                // receives this intent rather than a cancelled result.
                OnBackPressed();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void BindData()
        {
            try
            {
                // Sets IsSelected on every view-model item, in place, to true only when
                // lstSelectedProductFilter holds an entry with the same CategoryId. For example, a
                // saved list with CategoryIds {3, 7} marks exactly those two categories.
                var items = _productFilterViewModel.Items.Select(x => { x.IsSelected = lstSelectedProductFilter.Any(c => c.CategoryId == x.CategoryId); return x; }).ToList();

                // When there are no categories, nothing is bound, and an adapter that already
                // exists keeps its previous items.
                if (items.Count > 0)
                {
                    // The adapter is created once with this activity, and later calls push the new
                    // list through UpdateItem.
                    if (productFilterAdapter == null)
                    {
                        productFilterAdapter = new ProductFilterAdapter(this, items);
                        productRecyclerView.SetAdapter(productFilterAdapter);
                    }
                    else
                    {
                        productFilterAdapter.UpdateItem(items);
                    }
                }
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        public void UpdateSelectedItem(int position)
        {
            try
            {
                // Flips the flag at the given position in the backing _items list. position must
                // be a valid index, otherwise the exception is logged. BindData then recomputes
                // the flags from lstSelectedProductFilter, so the state shown follows that list.
                _productFilterViewModel._items[position].IsSelected = !_productFilterViewModel._items[position].IsSelected;
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
