/*
 * Shows an order confirmation with localized labels, custom fonts, an order number and today's
 * date. The displayed order number comes from Settings.OrderNumberString; the isThankYou extra
 * only decides whether OrderId is read as an int or a string. Both ways off this screen open
 * MainActivity with ClearTop, each with its own boolean extra: the My Order button sends
 * IsThankYou, and back or the toolbar home arrow sends IsThankYouBack and first resets
 * Settings.CartCount to 0. The button handler is attached in OnResume and detached in OnPause.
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
using CalleRix.Helpers;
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
    public class ThankYouActivity : BaseActivity
    {

        private Button btnMyOrder;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ThankYou);

                var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                TextView txtToolbarTitle = FindViewById<TextView>(Resource.Id.txtToolbarTitle);
                SetUpActionBar(toolbar);

                txtToolbarTitle.Text = LocalizeStrings.LocalizationResources.ThankYou_ConfirmationTitle;

                TextView txtThankYou= FindViewById<TextView>(Resource.Id.txtThankYou);
                TextView txtOrderNoTitle= FindViewById<TextView>(Resource.Id.txtOrderNoTitle);
                TextView txtOrderNo= FindViewById<TextView>(Resource.Id.txtOrderNo);
                TextView txtOrderDateTitle= FindViewById<TextView>(Resource.Id.txtOrderDateTitle);
                TextView txtOrderDate= FindViewById<TextView>(Resource.Id.txtOrderDate);
                TextView txtTrackOrder= FindViewById<TextView>(Resource.Id.txtTrackOrder);
                btnMyOrder= FindViewById<Button>(Resource.Id.btnMyOrder);

                txtThankYou.Text = LocalizeStrings.LocalizationResources.ThankYou_ThankYouTitle;
                txtOrderNoTitle.Text = LocalizeStrings.LocalizationResources.Global_OrderNo;
                txtOrderDateTitle.Text = LocalizeStrings.LocalizationResources.Global_OrderDate;
                txtTrackOrder.Text = LocalizeStrings.LocalizationResources.ThankYou_TrackOrder;
                btnMyOrder.Text = LocalizeStrings.LocalizationResources.Dashboard_MyOrderTitle;

                txtThankYou.SetTypeface(FontFactory.GetGothaProRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtOrderNoTitle.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                txtOrderNo.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                txtOrderDateTitle.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                txtOrderDate.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                txtTrackOrder.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                btnMyOrder.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);

                // A missing extra reads as false, so the else branch runs.
                var IsThankyou = this.Intent.GetBooleanExtra("isThankYou",false);
                if (IsThankyou)
                {
                    // A missing int extra defaults to 0; the string read in the else branch is
                    // null when the extra is absent.
                    int orderNo= this.Intent.GetIntExtra("OrderId", 0);
                    // Both branches set the same text from Settings, so the displayed number does
                    // not depend on the extra.
                    txtOrderNo.Text = Settings.OrderNumberString;
                }
                else
                {
                    var orderNo = this.Intent.GetStringExtra("OrderId");
                    txtOrderNo.Text = Settings.OrderNumberString;
                }
                
                // The date is the device's current time when the screen is created, formatted with
                // Utility.DateFormat. It is not a value passed in with the order.
                txtOrderDate.Text = DateTime.Now.ToString(Utility.DateFormat);
                btnMyOrder.Background = DrawableUtils.CustomDrawable(Helper.Utils.TopNavBackgroundColor, 5);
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
                // Attached here and removed in OnPause so that repeated resumes do not stack
                // handlers and one tap does not open MainActivity more than once.
                btnMyOrder.Click += BtnMyOrder_Click;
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
                btnMyOrder.Click -= BtnMyOrder_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The base call is not made. Back always goes to MainActivity instead of the previous
        /// screen, so the user cannot return to the payment screens.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                var intent = new Intent(this, typeof(MainActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.PutExtra("IsThankYouBack", true);
                // Only the back path resets the cart count. The My Order button leaves it as it
                // is.
                Settings.CartCount = 0;
                StartActivity(intent);
                Finish();
                // This screen leaves with the bottom exit transition, while the My Order button
                // uses the standard exit transition.
                Utils.ExitBottomAnim(this);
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
                    // The toolbar home arrow takes the same route to MainActivity as the back
                    // button.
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

        private void BtnMyOrder_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(this, typeof(MainActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                // MainActivity receives IsThankYou here and IsThankYouBack from the back path, so
                // it can tell the two exits apart.
                intent.PutExtra("IsThankYou", true);
                StartActivity(intent);
                // Finish is not called here; ClearTop closes this screen only when MainActivity is
                // already in the task below it.
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

       
    }
}
