/*
 * Shows a payment screen with a localized toolbar title and one styled button that moves to the
 * order confirmation. OnCreate builds the views and stores the button in a field. OnResume
 * attaches the click handler and OnPause detaches it, so a tap is handled only while the screen is
 * in the foreground. Back and the toolbar home arrow both finish this screen with the exit
 * transition.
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
using Android.Support.V4.Widget;
using FlexboxLayoutManager = Android.Support.V7.Widget.FlexboxLayoutManager;
using Exception = System.Exception;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using Android.Graphics.Drawables;

namespace CalleRix.Droid.Activity.Payment
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PaymentActivity : BaseActivity
    {
        private Button btnRedirectPayment;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // The ToolbarTitle layout is shared with PaymentMethodActivity, which shows
                // toolbarLayout; this screen shows toolbarLayoutPayment instead.
                SetContentView(Resource.Layout.ToolbarTitle);

                var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                TextView txtToolbarTitle = FindViewById<TextView>(Resource.Id.txtToolbarTitle);
                SetUpActionBar(toolbar);

                txtToolbarTitle.Text = LocalizeStrings.LocalizationResources.Payment_PaymentTitle;
                LinearLayout toolbarLayout = FindViewById<LinearLayout>(Resource.Id.toolbarLayoutPayment);
                toolbarLayout.Visibility = ViewStates.Visible;

                btnRedirectPayment = FindViewById<Button>(Resource.Id.btnRedirectPayment);
                btnRedirectPayment.Text = LocalizeStrings.LocalizationResources.Payment_RedirectPayment;
                btnRedirectPayment.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                // The background is built by DrawableUtils from the Green color resource, with
                // white as the second color.
                btnRedirectPayment.Background = DrawableUtils.CustomDrawable(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.Green)), 5, 1, (int)Color.White, false);
                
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
                // Attached here and detached in OnPause; the two must stay paired, or repeated
                // resumes would each add another handler and one tap would open several
                // confirmation screens.
                btnRedirectPayment.Click += BtnRedirectPayment_Click;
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
                btnRedirectPayment.Click -= BtnRedirectPayment_Click;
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
                    // The toolbar home arrow is routed through OnBackPressed so both exits behave
                    // the same.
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

        private void BtnRedirectPayment_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(this, typeof(ThankYouActivity));
                // If ThankYouActivity is already in the task, ClearTop brings that instance
                // forward and closes the activities above it. This screen is not finished here.
                intent.AddFlags(ActivityFlags.ClearTop);

                StartActivity(intent);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
