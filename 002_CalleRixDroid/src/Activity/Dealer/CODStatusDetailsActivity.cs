/*
 * Shows the details of one COD transaction in a RecyclerView. OnCreate reads the
 * "CODTransactionId" extra, which defaults to 0, into both the view model's RefId and a private
 * field. It then calls BindData, which builds or refreshes the adapter from the view model's Items
 * and their CODItem list. OnResume and OnPause only call the base class. Back and the toolbar home
 * button both finish the screen with the exit animation.
 */
using System;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Activity.Dealer
{
    /// <summary>
    /// This class is used for COD Status Details Screen
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CODStatusDetailsActivity : BaseActivity
    {
        private LinearLayout lnrLoader;
        private RecyclerView codOrderStatusDetailRecyclerView;
        private CODStatusDetailAdapter codStatusDetailAdapter;
        /// <summary>
        /// Public, and set in OnCreate before BindData reads its Items.
        /// </summary>
        public CodTransactionDetailViewModel _codTransactionDetailViewModel;
        private int _cODTransactionId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_cod_status_detail);

                var toolbar = FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var txtActionBarTitle = FindViewById<TextView>(Resource.Id.txt_actionBar_title);
                SetUpActionBar(toolbar);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnr_loader);
                var progress = FindViewById<ProgressBar>(Resource.Id.progress);
                // Tints the loading spinner with the top navigation colour by using a Multiply
                // color filter.
                progress.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                codOrderStatusDetailRecyclerView = FindViewById<RecyclerView>(Resource.Id.cod_status_detail_recyclerview);
                codOrderStatusDetailRecyclerView.SetLayoutManager(new LinearLayoutManager(this));

                txtActionBarTitle.Text = LocalizationResources.Global_CodStatusDetails;

                _codTransactionDetailViewModel = new CodTransactionDetailViewModel();
                // The same extra is read twice, once into the view model's RefId and once into
                // _cODTransactionId, so both hold the same value, which is 0 when the extra is
                // absent.
                _codTransactionDetailViewModel.RefId = this.Intent.GetIntExtra("CODTransactionId", 0);
                _cODTransactionId = this.Intent.GetIntExtra("CODTransactionId", 0);
                BindData();
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }

        /// <summary>
        /// Back button pressed
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                // Finish and the exit animation follow the base back handling, so the screen
                // closes with the custom transition.
                this.Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }

        /// <summary>
        /// Perform click action for the clicked item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        // The toolbar home button goes through OnBackPressed for the same closing
                        // behaviour.
                        OnBackPressed();
                        return true;
                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception exc)
            {
                exc.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        public void BindData()
        {
            try
            {
                
                // Items.CODItem is copied with ToList right after RefId is set, so the list holds
                // whatever the view model exposes at that moment.
                var codTransactionDetailList = _codTransactionDetailViewModel.Items.CODItem.ToList();

                // A new adapter is created when there is none yet or when the list has items.
                // UpdateItem runs only when an adapter exists and the list is empty. For example,
                // the first call always creates one, a later call with 3 items replaces it, and a
                // later call with 0 items updates it.
                if(codTransactionDetailList.Count > 0 || codStatusDetailAdapter == null)
                {
                    codStatusDetailAdapter = new CODStatusDetailAdapter(this, _codTransactionDetailViewModel.Items, codTransactionDetailList);
                    codOrderStatusDetailRecyclerView.SetAdapter(codStatusDetailAdapter);
                }
                else
                {
                    codStatusDetailAdapter.UpdateItem(_codTransactionDetailViewModel.Items, codTransactionDetailList);
                }

                
            }
            catch (Exception exc)
            {
                // Failures while binding are logged and swallowed, so the list may stay without an
                // adapter.
                exc.LogException();
            }
        }
    }
}
