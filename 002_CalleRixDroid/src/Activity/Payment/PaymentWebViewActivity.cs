/*
 * Hosts a payment page in a WebView and reports the outcome by watching which URLs finish loading.
 * OnCreate loads the URL passed in the "PaymentUrl" extra and attaches the nested Callback, which
 * keeps every navigation inside the same WebView and shows the spinner while pages load. When a
 * success-response URL finishes, Callback opens ThankYouActivity with the id taken from the URL.
 * When a failure-response URL finishes, Callback stores that id in OrdersummaryId. OnBackPressed
 * later returns this id to the caller as an Ok result.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;

namespace CalleRix.Droid.Activity.Payment
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PaymentWebViewActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        WebView paymentWebView;
        int orderId;
        /// <summary>
        /// Public so the nested Callback can show this spinner when a page starts loading and hide
        /// it when the page finishes.
        /// </summary>
        public ProgressBar progressBarCircular;
        /// <summary>
        /// Stays empty until a failure-response page finishes loading; OnBackPressed returns a
        /// result only once Callback has filled it.
        /// </summary>
        private string OrdersummaryId = string.Empty;
        TextView txtTitleToolbar;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.paymentwebviewlayout);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.txtTitleToolbar);
                SetUpActionBar(toolbar);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back_btn);
                paymentWebView = FindViewById<WebView>(Resource.Id.paymentWebView);
                progressBarCircular = FindViewById<ProgressBar>(Resource.Id.progressBarCircular);
                progressBarCircular.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
                paymentWebView.Settings.JavaScriptEnabled = true;

                txtTitleToolbar.Text = LocalizationResources.Payment_PaymentTitle;

                // Lets the page ask for extra windows; the WebChromeClient set below is the object
                // that receives those requests.
                paymentWebView.Settings.SetSupportMultipleWindows(true);
                paymentWebView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
                paymentWebView.SetWebChromeClient(new WebChromeClient());
                // Callback is given this activity so it can reach progressBarCircular and
                // OrdersummaryId through a cast back to PaymentWebViewActivity.
                paymentWebView.SetWebViewClient(new Callback(this));

                string paymentUrl = Intent.GetStringExtra("PaymentUrl");
                // Falls back to 0 when the caller passed no "OrderId" extra.
                orderId = Intent.GetIntExtra("OrderId", 0);

                paymentWebView.LoadUrl(paymentUrl);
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

        public override void OnBackPressed()
        {
            try
            {
                // A result is set only after a failure page has loaded; otherwise the caller gets
                // the default result of a finished activity.
                if (!string.IsNullOrEmpty(OrdersummaryId))
                {
                    Intent i = new Intent();
                    // The id goes back as the string cut from the URL, not as an int, so the
                    // receiver must read it with a string getter.
                    i.PutExtra("OrderId", OrdersummaryId);
                    SetResult(Result.Ok, i);
                }
                // The base call already finishes the activity; the Finish that follows is an extra
                // call before the exit animation runs.
                base.OnBackPressed();
                Finish();
                Utils.ExitAnim(this);
            }

            catch (Exception e)
            {
                e.LogException();
            }
        }

        private class Callback : WebViewClient
        {
            Android.App.Activity _context;
            public Callback(Android.App.Activity context)
            {
                _context = context;
            }

            public override void OnLoadResource(WebView view, string url)
            {
                base.OnLoadResource(view, url);
            }

            /// <summary>
            /// Loads every requested URL in this same WebView and returns true, so links never open
            /// in an outside browser and every page passes through OnPageFinished.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                view.LoadUrl(url);
                return true;
            }

            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                try
                {
                    base.OnPageStarted(view, url, favicon);
                    (_context as PaymentWebViewActivity).progressBarCircular.Visibility = Android.Views.ViewStates.Visible;
                }
                catch (Exception ex)
                {

                    ex.LogException();
                }
            }

            public override void OnPageFinished(WebView view, string url)
            {
                try
                {
                    base.OnPageFinished(view, url);
                    (_context as PaymentWebViewActivity).progressBarCircular.Visibility = Android.Views.ViewStates.Gone;

                    // Success check. For example, ".../Payment/PaymentResponseMobile?orderId=57"
                    // yields "57", the text after the last '='. If the URL has no '=', LastIndexOf
                    // returns -1, the start index becomes 0, and the whole URL is sent.
                    if (url.Contains("Payment/PaymentResponseMobile"))
                    {
                        try
                        {
                            string OrderId = url.ToString().Substring(url.ToString().LastIndexOf("=") + 1);
                            Intent intent = new Intent(_context, typeof(ThankYouActivity));
                            // ClearTop removes any activities above an existing ThankYouActivity
                            // in the task before delivering this intent to it.
                            intent.AddFlags(ActivityFlags.ClearTop);
                            intent.PutExtra("OrderId", OrderId);
                            _context.StartActivity(intent);
                            Utils.EnterAnim(_context);
                        }
                        catch (Exception ex)
                        {
                            ex.LogException();
                        }
                    }

                    // Failure check. It only records the id, with the same last-'=' rule as above.
                    // The user stays on the page until they press back, which sends the id to the
                    // caller.
                    if (url.Contains("Payment/PaymentResponseFailed"))
                    {
                        (_context as PaymentWebViewActivity).OrdersummaryId = url.ToString().Substring(url.ToString().LastIndexOf("=") + 1);
                    }
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            }
        }
    }
}
