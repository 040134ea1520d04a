/*
 * Lets the user choose market price categories as a filter and hands the choice back to the
 * calling screen as a result. The caller passes its current selection as JSON in the
 * "MarketPriceFilter" extra. OnCreate deserializes that into lstSelectedMarketPriceFilter and
 * loads the categories through MarketPriceFilterViewModel. BindData marks each category selected
 * when its CategoryId appears in that list. Reset clears both the passed selection and the view
 * model's flags. Apply serializes the view model's flagged items under the same extra key and
 * returns Result.Ok. UpdateSelectedItem and UpdateSelectedRadioItem are public entry points that
 * change state and rebind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.MarketPrice;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;
using CalleRix.ViewModels;
using Newtonsoft.Json;

namespace CalleRix.Droid.Activity.MarketPrice
{
    [Android.App.ActivityAttribute(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MarketPriceFilterActivity : BaseActivity
    {
        ImageView imgClose;
        TextView txtReset;
        LinearLayout lnrLoader;
        SwipeRefreshLayout categorySwipeRefreshLayout;
        RecyclerView categoryRecyclerView;
        private MarketPriceFilterViewModel _marketPriceFilterViewModel;
        MarketPriceFilterAdapter marketPriceFilterAdapter;
        Button btnApply;
        /// <summary>
        /// Categories that were selected when this screen opened. BindData matches them to the view
        /// model's items by CategoryId, not by reference.
        /// </summary>
        public List<MarketProduct> lstSelectedMarketPriceFilter = new List<MarketProduct>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.activity_market_price_filter);

                Android.Support.V7.Widget.Toolbar toolBar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolBar);
                TextView txtToolBarTitle = FindViewById<TextView>(Resource.Id.txtToolBarTitle);

                SetUpActionBar(toolBar);
                // The default title and up arrow are turned off. Closing goes through imgClose or
                // the back button instead.
                SupportActionBar.Title = string.Empty;
                SupportActionBar.SetHomeButtonEnabled(false);
                SupportActionBar.SetDisplayHomeAsUpEnabled(false);

                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                txtReset = FindViewById<TextView>(Resource.Id.txtReset);
                txtReset.Visibility = Android.Views.ViewStates.Visible;

                //Swipe Refresh 
                categorySwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                categorySwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);

                //Loader
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);

                categoryRecyclerView = FindViewById<RecyclerView>(Resource.Id.categoryRecyclerView);
                categoryRecyclerView.SetLayoutManager(new LinearLayoutManager(this));

                //Progress Bar
                var progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);

                btnApply = FindViewById<Button>(Resource.Id.btnApply);

                txtToolBarTitle.Text = LocalizationResources.Global_Filter;
                txtReset.Text = LocalizationResources.Global_Reset;
                btnApply.Text = LocalizationResources.Global_Apply;

                txtToolBarTitle.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                txtReset.SetTypeface(FontFactory.GetGothaProRegular(this), Android.Graphics.TypefaceStyle.Normal);
                btnApply.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);

                btnApply.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5);

                _marketPriceFilterViewModel = new MarketPriceFilterViewModel();
                // Categories are fetched here, before BindData first reads Items later in this
                // method.
                _marketPriceFilterViewModel.GetMarketPriceFilterCategory();

                var filterCategoryList = Intent.GetStringExtra("MarketPriceFilter");
                // Only a passed extra replaces the list. Without one, the list stays empty and no
                // category starts out selected.
                if (filterCategoryList != null)
                {
                    lstSelectedMarketPriceFilter = filterCategoryList != null ? filterCategoryList.Deserialize<List<MarketProduct>>() : null;
                    // FindAll is used only for its side effect. The predicate sets IsSelected to
                    // true on every deserialized entry, and the list it returns is discarded.
                    lstSelectedMarketPriceFilter.FindAll(x =>
                    {
                        x.IsSelected = true;
                        return x.IsSelected;
                    });
                }
                // This first bind creates the adapter. The BindData in OnResume then goes through
                // UpdateItem instead.
                BindData();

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

                imgClose.Click += ImgClose_Click;
                txtReset.Click += TxtReset_Click;
                btnApply.Click += BtnApply_Click;
                // Rebinds on every resume, after the three click handlers are attached. OnPause
                // detaches the same handlers.
                BindData();
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = Android.Views.ViewStates.Gone;
                ex.LogException();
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
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();

                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int amId = item.ItemId;
                if (amId == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                else
                {
                    return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        private void ImgClose_Click(object sender, EventArgs e)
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

        private void TxtReset_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears the flags on the entries and then empties the list, so BindData finds no
                // matching CategoryId and shows every category unselected.
                lstSelectedMarketPriceFilter.FindAll(x =>
                {
                    x.IsSelected = false;
                    return x.IsSelected;
                });
                lstSelectedMarketPriceFilter.Clear();
                // The view model's own _items are cleared as well, because Apply reads its
                // selection from their flags.
                _marketPriceFilterViewModel._items.FindAll(x =>
                {
                    x.IsSelected = false;
                    return x.IsSelected;
                });
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void BtnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // The result is built from the IsSelected flags on the view model's _items, not
                // from lstSelectedMarketPriceFilter. If two of five categories are flagged, the
                // extra holds a JSON array of those two.
                var lstFilter = _marketPriceFilterViewModel._items.Where(x => x.IsSelected).ToList();
                var i = new Intent();
                i.AddFlags(ActivityFlags.ReorderToFront);
                i.PutExtra("MarketPriceFilter", JsonConvert.SerializeObject(lstFilter));
                // The result is set before OnBackPressed finishes the activity, so the caller
                // receives it with Result.Ok. Closing by X or back sets no result.
                SetResult(Result.Ok, i);
                OnBackPressed();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Recomputes every flag from lstSelectedMarketPriceFilter. For example, with selected
        /// CategoryIds {4} and items with ids 3, 4 and 5, only item 4 ends up with IsSelected true.
        /// The Select changes the items themselves, and ToList forces it to run.
        /// </summary>
        private void BindData()
        {
            try
            {
                var CategoryList = _marketPriceFilterViewModel.Items.Select(x =>
                {
                    x.IsSelected = lstSelectedMarketPriceFilter.Any(c => c.CategoryId == x.CategoryId);
                    return x;
                }).ToList();

                // When there are no categories, nothing is bound, and no adapter is created yet.
                if (CategoryList.Any())
                {
                    if (marketPriceFilterAdapter == null)
                    {
                        marketPriceFilterAdapter = new MarketPriceFilterAdapter(this, CategoryList);
                        categoryRecyclerView.SetAdapter(marketPriceFilterAdapter);
                    }
                    else
                    {
                        marketPriceFilterAdapter.UpdateItem(CategoryList);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void UpdateSelectedItem(int position)
        {
            try
            {
                // Flips the flag of the _items entry at the given index, then rebinds. An index
                // outside the list throws, which is logged, and the list is not rebound.
                _marketPriceFilterViewModel._items[position].IsSelected = !_marketPriceFilterViewModel._items[position].IsSelected;
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void UpdateSelectedRadioItem(String selectedType)
        {
            try
            {
                // Only rebinds the list from the current state.
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
