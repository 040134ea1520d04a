/*
 * Shows a dialog where a dealer enters an order verification code (plus remarks and a payment tick
 * box for cash-on-delivery orders) and submits it through OrderStatusViewModel. The order ids and
 * payment type arrive in the Arguments bundle built by NewInstace and are read once in
 * OnCreateView, which also creates the view model used by the click handlers. Click handlers are
 * attached in OnResume and removed in OnPause. OK submits the code and dismisses on a true
 * callback, resend asks for a new code, and ReloadData runs whenever the view is destroyed.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class OrderRecivedConfirmationDialogFragment : DialogFragment
    {
        private TextView txtOk, txtResendCode, txtConfirmDelivery;
        private LinearLayout lnrConfirmDelivery;
        private ImageView imgCheckConfirmDelivery;
        private TextInputEditText edtCode, edtRemarks;
        /// <summary>
        /// Created in OnCreateView; both async click handlers call into it, so they depend on
        /// OnCreateView having finished without an exception.
        /// </summary>
        private OrderStatusViewModel _viewModel;
        /// <summary>
        /// Read from the "OrderInfoId" argument; stays 0 if Arguments is null, and is then sent
        /// as-is to the view model.
        /// </summary>
        private int orderInfoId;
        private int mainOrderInfoId;
        /// <summary>
        /// Raw "CashOnDelivery" argument; only the exact, case-sensitive value "COD" switches on
        /// the payment tick box and remarks field.
        /// </summary>
        string cashOnDelivery;
        /// <summary>
        /// Invoked from OnDestroyView, so the caller is notified after any dismissal, whether or
        /// not the code was accepted.
        /// </summary>
        public Action ReloadData;
        /// <summary>
        /// Starts false, so in COD mode the first tap on the tick box checks it and enables OK.
        /// </summary>
        private bool _acceptPayment;

        /// <summary>
        /// The bundle becomes Arguments, so callers must put the "OrderInfoId", "MainOrderInfoId"
        /// and "CashOnDelivery" keys that OnCreateView reads.
        /// </summary>
        public static OrderRecivedConfirmationDialogFragment NewInstace(Bundle bundle)
        {
            var dialogFragment = new OrderRecivedConfirmationDialogFragment { Arguments = bundle };
            return dialogFragment;
        }

        public override void OnStart()
        {
            base.OnStart();
            //Color the background
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // A transparent drawable inset by 20 pixels on each side leaves a margin around the
            // full-width dialog content.
            var d = new ColorDrawable(Android.Graphics.Color.Transparent);
            var insert = new InsetDrawable(d, 20);
            Dialog.Window.SetBackgroundDrawable(insert);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.popup_otp_1, container, false);

            try
            {
                TextView txtChangeNumber = view.FindViewById<TextView>(Resource.Id.txtChangeNumber);
                edtCode = view.FindViewById<TextInputEditText>(Resource.Id.edtCode);
                edtRemarks = view.FindViewById<TextInputEditText>(Resource.Id.edtRemarks);
                txtOk = view.FindViewById<TextView>(Resource.Id.txtOk);
                txtResendCode = view.FindViewById<TextView>(Resource.Id.txtResendCode);
                lnrConfirmDelivery = view.FindViewById<LinearLayout>(Resource.Id.lnrConfirmDeliveryAndPaymentStatus);
                imgCheckConfirmDelivery = view.FindViewById<ImageView>(Resource.Id.imgCheckConfirmDelivery);
                txtConfirmDelivery = view.FindViewById<TextView>(Resource.Id.txtConfirmDelivery);

                txtChangeNumber.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                edtCode.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                edtRemarks.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtOk.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtResendCode.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtConfirmDelivery.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                txtChangeNumber.Text = LocalizationResources.Global_OrderVerificationCode;
                txtOk.Text = LocalizationResources.Ok;
                txtResendCode.Text = LocalizationResources.OTP_Resendcode;
                txtConfirmDelivery.Text = LocalizationResources.Global_AcceptPaymentUser;
                if (Arguments != null)
                {
                    orderInfoId = Arguments.GetInt("OrderInfoId");
                    mainOrderInfoId = Arguments.GetInt("MainOrderInfoId");
                    cashOnDelivery = Arguments.GetString("CashOnDelivery");
                    // In COD mode OK starts disabled and only LnrConfirmDelivery_Click re-enables
                    // it. Any other value, including a missing one (null), hides the extra
                    // controls and leaves OK usable at once.
                    if (cashOnDelivery == "COD")
                    {
                        lnrConfirmDelivery.Visibility = ViewStates.Visible;
                        edtRemarks.Visibility = ViewStates.Visible;
                        txtOk.Enabled = false;
                        // This colour is applied again when the tick box is unchecked, so the
                        // enabled and disabled looks of OK stay matched.
                        txtOk.SetTextColor(Helper.Utils.SetBackgroundColorAlpha(80));
                    }
                    else
                    {
                        lnrConfirmDelivery.Visibility = ViewStates.Gone;
                        edtRemarks.Visibility = ViewStates.Gone;
                        txtOk.Enabled = true;
                    }

                }

                _viewModel = new OrderStatusViewModel();


            }
            catch (System.Exception ex)
            {
                // If a view lookup fails, the view is still returned, but later fields may be
                // null; OnResume and the handlers then throw, and their own catch blocks log it.
                ex.LogException();
            }
            return view;
        }

        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // Handlers are added on resume and removed in OnPause, so each pause/resume cycle
                // leaves exactly one subscription. Without the removal, one OK tap would submit
                // twice after a single resume.
                lnrConfirmDelivery.Click += LnrConfirmDelivery_Click;
                txtOk.Click += TxtOk_Click;
                txtResendCode.Click += TxtResendCode_Click;
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        public override void OnPause()
        {
            try
            {
                base.OnPause();
                lnrConfirmDelivery.Click -= LnrConfirmDelivery_Click;
                txtOk.Click -= TxtOk_Click;
                txtResendCode.Click -= TxtResendCode_Click;
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnDestroyView()
        {
            try
            {
                base.OnDestroyView();
                // Runs on every view teardown, including configuration changes, not only when the
                // code was confirmed.
                ReloadData?.Invoke();
            }
            catch (System.Exception ex)
            {

                ex.LogException();
            }
        }

        private void LnrConfirmDelivery_Click(object sender, EventArgs e)
        {
            try
            {
                // Flips between checked and unchecked. Unchecking disables OK again, so a COD
                // order can only be submitted while payment is ticked.
                if (_acceptPayment)
                {
                    imgCheckConfirmDelivery.SetImageResource(Resource.Drawable.uncheckboxright);
                    imgCheckConfirmDelivery.ClearColorFilter();
                    txtConfirmDelivery.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                    txtConfirmDelivery.SetTextColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.gray_color)));
                    _acceptPayment = false;
                    txtOk.Enabled = false;
                    txtOk.SetTextColor(Helper.Utils.SetBackgroundColorAlpha(80));
                }
                else
                {
                    imgCheckConfirmDelivery.SetImageResource(Resource.Drawable.checkboxright);
                    imgCheckConfirmDelivery.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.checkbox)));
                    txtConfirmDelivery.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                    txtConfirmDelivery.SetTextColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.checkbox)));
                    _acceptPayment = true;
                    txtOk.Enabled = true;
                    txtOk.SetTextColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.theme_color)));

                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        private async void TxtOk_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty code shows a toast instead of calling the server. Non-numeric text, or
                // a number outside the int range (for example "99999999999"), makes
                // Convert.ToInt32 throw; the catch logs it and the dialog stays open with no
                // message.
                if (!string.IsNullOrEmpty(edtCode.Text))
                {
                   // The callback's bool decides the outcome: true dismisses the dialog, which in
                   // turn fires ReloadData through OnDestroyView; false leaves the dialog open for
                   // another try.
                   await _viewModel.DealerStatusUpdate(orderInfoId, Convert.ToInt32(edtCode.Text), mainOrderInfoId, edtRemarks.Text, new System.Action<bool>(obj =>
                    {
                        if (obj)
                        {
                            Dialog.Dismiss();
                        }
                    }));
                }
                else
                {
                    Toast.MakeText(Activity, LocalizationResources.Global_PleaseOrderVerificationCode, ToastLength.Short).Show();
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        private async void TxtResendCode_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the original orderInfoId is sent. On a true result the user gets a toast,
                // while false shows nothing.
                await _viewModel.ResendOrderVerificationCode(orderInfoId, new System.Action<bool>(obj =>
                {
                    if (obj)
                    {
                        Toast.MakeText(Activity, LocalizationResources.Global_ResendOrderVerificationCode, ToastLength.Short).Show();
                    }
                }));
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }


}
