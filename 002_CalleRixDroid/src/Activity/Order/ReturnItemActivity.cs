/*
 * Lists the returnable items for one order line in a RecyclerView. OnCreate reads the order and
 * line ids from the intent and creates the view model. OnResume shows a loader and waits for the
 * first load when the view model has no items. Otherwise it binds the cached items at once and
 * refreshes them in the background. LoadApi skips the network call when offline and binds whatever
 * the view model already holds. BindData either builds a new adapter or hands an empty list to the
 * existing one.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities;
using CalleRix.ViewModels;
using PopupMenu = Android.Support.V7.Widget.PopupMenu;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleRix.Droid.Activity.Order
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ReturnItemActivity : BaseActivity
    {
        #region Initialization and LifeCycle

        /// <summary>
        /// Full-screen loading overlay, shown while a load runs and hidden once it ends or fails.
        /// </summary>
        LinearLayout lnrLoader;
        RecyclerView returnItemRecyclerView;
        CalleRix.Droid.Adapter.MyOrder.ReturnItemAdapter returnItemAdapter;
        public ReturnItemViewModel _returnItemViewModel;
        private int orderInfoId;
        private int orderLineId;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.LayoutReturnItem);
                //Toolbar will be instantiated once you inflate your layout
                Toolbar toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                TextView txtHeader = FindViewById<TextView>(Resource.Id.txtHeader);
                SetUpActionBar(toolbar);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                var loadingProgress = FindViewById<ProgressBar>(Resource.Id.loadingProgress);
                // Tints the indeterminate spinner with the top navigation colour by multiplying it
                // into the drawable.
                loadingProgress.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);           

                returnItemRecyclerView = FindViewById<RecyclerView>(Resource.Id.returnItemRecyclerView);
                returnItemRecyclerView.SetLayoutManager(new LinearLayoutManager(this));

                txtHeader.Text = LocalizationResources.MyOrder_ReturnItem;

                // Missing extras default to 0, and those zero ids are then passed on to the view
                // model and the API call.
                this.orderInfoId = this.Intent.GetIntExtra("OrderInfoId", 0);
                this.orderLineId = this.Intent.GetIntExtra("OrderLineId", 0);
                this._returnItemViewModel = new ReturnItemViewModel();
                // RefId is set from the order id only; the line id is kept in this activity and
                // passed to LoadAPIAsync.
                this._returnItemViewModel.RefId = orderInfoId;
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
                
                // An empty item list means nothing has been loaded yet, so the loader is shown and
                // the load is awaited. On later resumes the cached items appear first.
                if (this._returnItemViewModel.Items.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi(showLoader: true);
                }
                else
                {
                    BindData();
                    // Not awaited, so OnResume returns while the refresh runs without the loader.
                    // Errors from the refresh are caught and logged inside LoadApi.
                    LoadApi(showLoader: false);
                }
            }
            catch (Exception ex)
            {
                // Hides the overlay so a failed resume does not leave the spinner on screen.
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region Methods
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
                int id = item.ItemId;
                if (id == Android.Resource.Id.Home)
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
        public async System.Threading.Tasks.Task LoadApi(bool showLoader = true)
        {
            try
            {
                // When offline, no request is made. The loader is hidden and the existing items
                // are rebound, which for a first visit is an empty list.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData();
                    return;
                }
                // Background refreshes pass false, so the overlay only appears for the initial
                // load.
                if (showLoader)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                }
                await _returnItemViewModel.LoadAPIAsync(this.orderInfoId, this.orderLineId);
                // Hidden before binding so the list becomes visible as soon as the new data is
                // set.
                lnrLoader.Visibility = ViewStates.Gone;
                BindData();
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        public void BindData()
        {
            try
            {
                // Takes a snapshot of the view model's items, so the adapter gets its own list.
                var lst = _returnItemViewModel.Items.ToList();
                if (lst.Count > 0)
                {
                    // Every non-empty result creates a fresh adapter and attaches it, replacing
                    // any earlier one.
                    returnItemAdapter = new CalleRix.Droid.Adapter.MyOrder.ReturnItemAdapter(this, lst);
                    returnItemRecyclerView.SetAdapter(returnItemAdapter);
                }
                else
                {
                    // With no items, the current adapter is told to show the empty list instead of
                    // a new adapter being built.
                    returnItemAdapter.UpdateItem(lst);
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
