/*
 * Shows an invoice page inside the app. OnCreate sets up the toolbar with a back arrow, hides the
 * loading spinner and loads the URL passed in the "InvoiceUrl" intent extra into a zoomable
 * WebView. Tapping the toolbar's home button goes through OnBackPressed, which closes the activity
 * and plays the exit animation. Each callback logs any exception instead of letting it escape.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CalleRix.LocalizeStrings;

namespace CalleRix.Droid.Activity.Order
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DownloadInvoiceWebViewActivity : BaseActivity
    {
        private Android.Support.V7.Widget.Toolbar toolbar;
        private WebView invoiceWebView;
        private TextView txtTitleToolbar;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.download_simple_webview);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.toolbar_title);
                SetUpActionBar(toolbar);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_back);

                invoiceWebView = FindViewById<WebView>(Resource.Id.invoiceWebView);
                ProgressBar progressBarloader = FindViewById<ProgressBar>(Resource.Id.loadingPannel);
                // The spinner is tinted to the navigation colour and then hidden at once; nothing
                // in this class makes it visible again, so the page loads without a loader.
                progressBarloader.IndeterminateDrawable.SetColorFilter(Helper.Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
                progressBarloader.Visibility = ViewStates.Gone;
                txtTitleToolbar.Text = LocalizationResources.Global_ViewInvoiceDetails;
                invoiceWebView.Settings.BuiltInZoomControls = true;
                invoiceWebView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
                invoiceWebView.SetWebChromeClient(new WebChromeClient());
                // The address comes only from the launching intent's "InvoiceUrl" extra, and
                // GetStringExtra returns null when the caller did not set it.
                string invoiceurl = this.Intent.GetStringExtra("InvoiceUrl");
                invoiceWebView.LoadUrl(invoiceurl);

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
                // Android.Resource.Id.Home is the toolbar's up arrow, so the arrow behaves exactly
                // like the device back button.
                if (id == Android.Resource.Id.Home)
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
                // If handling throws, the item is still passed to the base class so the menu event
                // gets a result.
                return base.OnOptionsItemSelected(item);
            }

        }
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
                // The exit transition is applied right after Finish so the activity's closing is
                // animated.
                CalleRix.Droid.Helper.Utils.ExitAnim(this);
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }
    }
}
