/*
 * Lists the user's saved payment methods from a PaymentViewModel in a vertical RecyclerView and
 * shows an amount to pay. OnCreate builds and styles the views and creates the view model. Every
 * OnResume calls LoadApi, which awaits PaymentViewModel.LoadAPIAsync and then calls BindData.
 * BindData shows or hides the list and creates the adapter only once, updating it on later binds.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Widget;
using FlexboxLayoutXamarinBindingAndroid;
using CalleRix.Droid.Adapter.Payment;
using CalleRix.Droid.Helper;
using Android.Views;
using CalleRix.ViewModels;
using System.Threading.Tasks;
using Android.Support.V4.Widget;
using FlexboxLayoutManager = Android.Support.V7.Widget.FlexboxLayoutManager;
using Exception = System.Exception;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using Android.Graphics.Drawables;

namespace CalleRix.Droid.Activity.Payment
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PaymentMethodActivity : BaseActivity
    {
        private TextView txtPayAmount, txtAddPaymentMethod;
        private RecyclerView paymentMethodRecyclerView;
        /// <summary>
        /// Created in OnCreate and kept for the life of the activity, so items loaded earlier are
        /// still there on the next resume.
        /// </summary>
        private PaymentViewModel paymentViewModel;
        /// <summary>
        /// Null until the first bind that finds items; after that it is reused and refreshed
        /// through UpdateItem.
        /// </summary>
        private PaymentMethodAdapter paymentMethodAdapter;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ToolbarTitle);

                var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                TextView txtToolbarTitle = FindViewById<TextView>(Resource.Id.txtToolbarTitle);
                SetUpActionBar(toolbar);

                txtToolbarTitle.Text = LocalizeStrings.LocalizationResources.PaymentMethod_PaymentMethodTitle;
                // The layout is shared with PaymentActivity; this screen shows toolbarLayout,
                // while PaymentActivity shows toolbarLayoutPayment.
                LinearLayout toolbarLayout = FindViewById<LinearLayout>(Resource.Id.toolbarLayout);
                toolbarLayout.Visibility = ViewStates.Visible;

                txtPayAmount = FindViewById<TextView>(Resource.Id.txtPayAmount);
                TextView txtSavedPaymentTitle = FindViewById<TextView>(Resource.Id.txtSavedPaymentTitle);
                
                paymentMethodRecyclerView = FindViewById<RecyclerView>(Resource.Id.paymentMethodRecyclerView);
                paymentMethodRecyclerView.SetLayoutManager(new LinearLayoutManager(this));
                txtAddPaymentMethod = FindViewById<TextView>(Resource.Id.txtAddPaymentMethod);
                // The underline and the nav-bar text color make this label look like a link.
                txtAddPaymentMethod.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;
                txtAddPaymentMethod.SetTextColor(Helper.Utils.TopNavBackgroundColor);

                txtPayAmount.SetTypeface(FontFactory.GetGothaProBold(this), Android.Graphics.TypefaceStyle.Normal);
                txtSavedPaymentTitle.SetTypeface(FontFactory.GetGothaProBold(this), Android.Graphics.TypefaceStyle.Normal);
                txtAddPaymentMethod.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);

                txtSavedPaymentTitle.Text = LocalizeStrings.LocalizationResources.PaymentMethod_SavedPayment;
                txtAddPaymentMethod.Text = LocalizeStrings.LocalizationResources.PaymentMethod_AddPayment;

                paymentViewModel = new PaymentViewModel();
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
                // With no items, the load is awaited before anything is bound. Otherwise the
                // cached items are bound at once and LoadApi(false) runs without being awaited, so
                // BindData runs again when it finishes. If Items is null, Items?.Count == 0
                // compares null with 0 and is false, so the else branch runs.
                if (paymentViewModel.Items?.Count == 0) await LoadApi(true); else { BindData(); LoadApi(false); }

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
                // No handlers are attached in OnResume, so there is nothing to remove here.
                base.OnPause();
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
                var id = item.ItemId;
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

        #region [API Implemetation]
        private async Task LoadApi(bool showLoader = true)
        {
            try
            {
                // Binding waits for the load to complete; a failed load is logged and BindData is
                // skipped, so the previous views stay as they were.
                await paymentViewModel.LoadAPIAsync();
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region [Method]
        public void BindData()
        {
            try
            {
                // The literal "1700" is inserted into the localized PaymentMethod_Pay format
                // string on every bind.
                txtPayAmount.Text = string.Format(LocalizeStrings.LocalizationResources.PaymentMethod_Pay, "1700");
                // A null Items gives null > 0, which is false, so a null list is hidden just like
                // an empty one.
                if (paymentViewModel.Items?.Count > 0)
                {
                    paymentMethodRecyclerView.Visibility = ViewStates.Visible;
                    if (paymentMethodAdapter == null)
                    {
                        // The adapter is set on the RecyclerView only on the first non-empty bind.
                        // Later binds call UpdateItem on the same instance, so the view keeps its
                        // adapter.
                        paymentMethodAdapter = new PaymentMethodAdapter(this, paymentViewModel);
                        paymentMethodRecyclerView.SetAdapter(paymentMethodAdapter);
                    }
                    else
                    {
                        paymentMethodAdapter.UpdateItem(this, paymentViewModel);
                    }
                }
                else
                {
                    paymentMethodRecyclerView.Visibility = ViewStates.Gone;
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
