/*
 * Shows a checklist of import request statuses and returns the ticked ones to the calling
 * activity. The caller's current selection arrives as JSON in the "ImportFilter" extra and is kept
 * in lstSelectedImportFilter. On every resume the view model's categories are requested, and
 * BindData marks each item selected when its Status matches an entry in that list. The adapter
 * calls UpdateSelectedItem to toggle a row, and Reset empties the list. Apply serializes the items
 * still marked selected back under the same extra key with Result.Ok, then closes the screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Exception = System.Exception;
using CalleRix.ViewModels;
using CalleRix.LocalizeStrings;
using CalleRix.Droid.Adapter.Dealer;
using System.Collections.Generic;
using System.Linq;
using CalleRix.Models;
using Newtonsoft.Json;
using CalleRix.Droid.Helper;
using CalleRix.Utilities.Extensions;

namespace CalleRix.Droid.Activity.Dealer
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class FilterRequestStatusActivity : BaseActivity
    {
        #region Variables

        private ImageView imgClose;
        private TextView txtReset;
        private Button btnApply;

        RecyclerView requestStockRecyclerView;

        private ImportFilterViewModel _importFilterViewModel;
        private FilterRequestStatusAdapter filterRequestStatusAdapter;
        /// <summary>
        /// Statuses chosen before this screen opened. BindData compares only the Status of each
        /// entry, so other fields in these models do not affect which rows are ticked.
        /// </summary>
        public List<ImportListModel> lstSelectedImportFilter = new List<ImportListModel>();

        #endregion

        #region Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.FilterRequestStatusLayout);
                Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                SetUpActionBar(toolbar);
                SupportActionBar.Title = string.Empty;
                SupportActionBar.SetHomeButtonEnabled(false);
                SupportActionBar.SetDisplayHomeAsUpEnabled(false);

                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                txtReset = FindViewById<TextView>(Resource.Id.txtReset);
                txtReset.Visibility = ViewStates.Visible;
                requestStockRecyclerView = FindViewById<RecyclerView>(Resource.Id.requestStockRecyclerView);
                requestStockRecyclerView.SetLayoutManager(new LinearLayoutManager(this));

                btnApply = FindViewById<Button>(Resource.Id.btnApply);

                txtTitle.Text = LocalizationResources.Global_Filter;
                txtReset.Text = LocalizationResources.Global_Reset;
                btnApply.Text = LocalizationResources.Global_Apply;

                txtTitle.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtReset.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                btnApply.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                btnApply.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5);

                // GetImportFilterCategory is called on this view model only in OnResume, so
                // BindData first runs after that call.
                _importFilterViewModel = new ImportFilterViewModel();
                var filter = Intent.GetStringExtra("ImportFilter");
                // A missing extra leaves the list empty, so every row starts unticked.
                if (filter != null)
                {
                    lstSelectedImportFilter = filter?.Deserialize<List<ImportListModel>>();
                    // The lambda assigns IsSelected = true and returns that value, so FindAll
                    // visits every entry and leaves each one marked selected. The list that
                    // FindAll returns is discarded.
                    lstSelectedImportFilter.FindAll(x => x.IsSelected = true);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Handlers are attached here and detached in OnPause, so each resume adds them
                // only once.
                imgClose.Click += ImgClose_Click;
                txtReset.Click += TxtReset_Click;
                btnApply.Click += BtnApply_Click;
                // Called before BindData on every resume, so the rows are built after the view
                // model's category request.
                _importFilterViewModel.GetImportFilterCategory();
                BindData();
            }
            catch (Exception ex)
            {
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
                Helper.Utils.ExitAnim(this);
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
                int viewId = item.ItemId;
                if (viewId == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }

                return base.OnOptionsItemSelected(item);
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
                // BindData recomputes every IsSelected in Items from this list, so emptying it
                // unticks every row on rebind. The FindAll below also sets each flag in _items to
                // false through its assigning lambda.
                lstSelectedImportFilter.Clear();
                _importFilterViewModel._items.FindAll(x => x.IsSelected = false);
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
                // Reads the flags as BindData and UpdateSelectedItem left them. When nothing is
                // ticked, the extra holds an empty JSON array.
                var selectedFilter = _importFilterViewModel.Items.Where(x => x.IsSelected).ToList();

                Intent intent = new Intent();
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.PutExtra("ImportFilter", JsonConvert.SerializeObject(selectedFilter));
                // The result is set before OnBackPressed finishes the activity, because a result
                // set after finishing is not delivered to the caller.
                this.SetResult(Result.Ok, intent);

                OnBackPressed();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        private void BindData()
        {
            try
            {
                // The Select lambda overwrites IsSelected on each item and returns the same
                // object, and ToList forces it to run. For example, with a selection holding one
                // entry of Status S1 and items of Status S1 and S2, S1 becomes selected and S2
                // unselected.
                var list = _importFilterViewModel.Items.Select(x =>
                {
                    x.IsSelected = lstSelectedImportFilter.Any(c => c.Status == x.Status);
                    return x;
                }).ToList();

                // When the view model has no items, nothing is rebound, so an existing adapter
                // keeps showing its previous rows.
                if (list.Count > 0)
                {
                    // The adapter is created once, and later binds reuse it through UpdateItem.
                    if (filterRequestStatusAdapter == null)
                    {
                        filterRequestStatusAdapter = new FilterRequestStatusAdapter(this, list);
                        requestStockRecyclerView.SetAdapter(filterRequestStatusAdapter);
                    }
                    else
                    {
                        filterRequestStatusAdapter.UpdateItem(list);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// position indexes _items directly. An out-of-range value throws, and the catch only logs
        /// it.
        /// </summary>
        public void UpdateSelectedItem(int position)
        {
            try
            {
                // Toggles the flag on that item before rebinding. BindData then recalculates
                // IsSelected for every item in Items from lstSelectedImportFilter.
                _importFilterViewModel._items[position].IsSelected = !_importFilterViewModel._items[position].IsSelected;
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion
    }
}
