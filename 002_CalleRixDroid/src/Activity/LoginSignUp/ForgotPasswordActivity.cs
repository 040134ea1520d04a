/*
 * Runs the forgot-password screen. OnCreate binds the layout's views, applies fonts and localized
 * labels, and creates the ForgotPasswordViewModel. OnResume attaches the event handlers and
 * OnPause detaches them, so the back icon, phone field and reset button react only while the
 * screen is in the foreground. The reset button sends the typed phone number through the view
 * model. When the callback returns a non-empty string, the screen opens OtpVerificationActivity
 * flagged as a forgot-password flow. The back icon, the hardware back key and the Home menu item
 * all route through OnBackPressed.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;
using System;

namespace CalleRix.Droid.Activity.LoginSignUp
{
    /// <summary>
    /// AdjustResize makes the window shrink above the soft keyboard instead of being covered by it.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class ForgotPasswordActivity : BaseActivity
    {
        #region View Binding
        private ImageView imgForgotPasswordBack;
        private ImageView imgPhone;
        private EditText edtPhoneForgotPassword;
        private TextView txtPhoneForgotPassword;
        private TextView txtPhoneValidation;
        private View vwPhone;
        private Button btnResetPassword;
        #endregion

        #region Global Variable Declare
        /// <summary>
        /// Created at the end of OnCreate and used only by BtnResetPassword_Click.
        /// </summary>
        private ForgotPasswordViewModel _forgotpasswordViewModel;
        #endregion

        /// <summary>
        /// All setup sits in one try. An exception in any step skips every later step, including
        /// creating the view model, and is only logged.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ForgotPasswordLayout);

                imgForgotPasswordBack = FindViewById<ImageView>(Resource.Id.imgForgotPasswordBack);
                // These views are locals because they are only styled or labelled here and never
                // touched again.
                TextView txtHeader = FindViewById<TextView>(Resource.Id.txtHeader);
                RelativeLayout rltMain = FindViewById<RelativeLayout>(Resource.Id.rltMain);
                TextView txtForgotPasswordTitle = FindViewById<TextView>(Resource.Id.txtForgotPasswordTitle);
                txtPhoneForgotPassword = FindViewById<TextView>(Resource.Id.txtPhoneForgotPassword);
                RelativeLayout rltPhone = FindViewById<RelativeLayout>(Resource.Id.rltPhone);
                imgPhone = FindViewById<ImageView>(Resource.Id.imgPhone);
                edtPhoneForgotPassword = FindViewById<EditText>(Resource.Id.edtPhoneForgotPassword);
                vwPhone = FindViewById<View>(Resource.Id.vwPhone);
                txtPhoneValidation = FindViewById<TextView>(Resource.Id.txtPhoneValidation);
                btnResetPassword = FindViewById<Button>(Resource.Id.btnResetPassword);

                txtHeader.SetTypeface(FontFactory.GetGothaProBold(this), Android.Graphics.TypefaceStyle.Normal);
                txtForgotPasswordTitle.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                txtPhoneForgotPassword.SetTypeface(FontFactory.GetGothaProRegular(this), Android.Graphics.TypefaceStyle.Normal);
                edtPhoneForgotPassword.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                txtPhoneValidation.SetTypeface(FontFactory.GetGothaProRegular(this), Android.Graphics.TypefaceStyle.Normal);
                btnResetPassword.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);

                #region Set Label Title
                txtHeader.Text = LocalizationResources.ForgotPassword_ForgotPasswordTitle;
                txtForgotPasswordTitle.Text = LocalizationResources.ForgotPassword_ForgottenYourPassword;
                txtPhoneForgotPassword.Text = LocalizationResources.Global_PhoneTitle;
                edtPhoneForgotPassword.Hint = LocalizationResources.Global_PhoneTitle;
                txtPhoneValidation.Text = LocalizationResources.Global_EnterPhoneNo;
                btnResetPassword.Text = LocalizationResources.ForgotPassword_ResetPassword;
                #endregion

                rltMain.Background = DrawableUtils.CustomDrawable(Color.White, 30, 30, 0, 0, 0, 0);
                btnResetPassword.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5);

                _forgotpasswordViewModel = new ForgotPasswordViewModel();

            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Handlers are added here and removed in OnPause, so each one has a single subscription
        /// across repeated pause and resume cycles.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                imgForgotPasswordBack.Click += ImgForgotPasswordBack_Click;
                edtPhoneForgotPassword.TextChanged += EdtPhoneForgotPassword_TextChanged;
                edtPhoneForgotPassword.FocusChange += EdtPhoneForgotPassword_FocusChange;
                btnResetPassword.Click += BtnResetPassword_Click;

            }
            catch (Exception ex) { ex.LogException(); }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                imgForgotPasswordBack.Click -= ImgForgotPasswordBack_Click;
                edtPhoneForgotPassword.TextChanged -= EdtPhoneForgotPassword_TextChanged;
                edtPhoneForgotPassword.FocusChange -= EdtPhoneForgotPassword_FocusChange;
                btnResetPassword.Click -= BtnResetPassword_Click;
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Every back path ends here: the back icon, the Home item and the hardware key. Each gets
        /// the same finish and exit animation.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Home is the action bar's up button and is treated like back. Any other item, or an
        /// exception, falls through to the base handling.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex) { ex.LogException(); return base.OnOptionsItemSelected(item); }
        }
        #region Event Section

        private void ImgForgotPasswordBack_Click(object sender, EventArgs e)
        {
            try
            {
                OnBackPressed();
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// e.Text holds the field's whole current text. Non-empty text shows the phone label and
        /// hides the "enter phone" prompt, and clearing the field swaps them back. Invisible rather
        /// than Gone keeps the space reserved, so the layout does not jump.
        /// </summary>
        void EdtPhoneForgotPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtPhoneForgotPassword.Visibility = ViewStates.Visible;
                    txtPhoneValidation.Visibility = ViewStates.Invisible;
                }
                else
                {
                    txtPhoneForgotPassword.Visibility = ViewStates.Invisible;
                    txtPhoneValidation.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// The icon tint and the underline view switch between the focus colour and the unfocus
        /// colour as the field gains or loses focus.
        /// </summary>
        private void EdtPhoneForgotPassword_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    imgPhone.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorFocus)));
                    vwPhone.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    imgPhone.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorUnFocus)));
                    vwPhone.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorUnFocus)));
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// async void, so the try covers exceptions raised after the await as well, and they are
        /// logged rather than crashing.
        /// </summary>
        private async void BtnResetPassword_Click(object sender, EventArgs e)
        {
            try
            {
                // The phone number is taken exactly as typed, including an empty string.
                var reuest = new ForgotPasswordRequestModel
                {
                    PhoneNumber = edtPhoneForgotPassword.Text
                };

                // The callback's string decides the next step. Null or empty leaves the user on
                // this screen. Any other value opens OTP verification. The extra keys "MobileNo"
                // and "IsFrogotPassword" must match the spelling OtpVerificationActivity reads.
                // This activity is not finished, so going back from the OTP screen returns here.
                await _forgotpasswordViewModel.ForgotPasswordAsync(reuest, (obj) =>
                {
                    if (!String.IsNullOrEmpty(obj))
                    {
                        Intent intentOtp = new Intent(this, typeof(OtpVerificationActivity));
                        intentOtp.PutExtra("MobileNo", reuest.PhoneNumber);
                        intentOtp.PutExtra("IsFrogotPassword", true);
                        StartActivity(intentOtp);
                        Utils.EnterAnim(this);
                    }
                });
            }
            catch (Exception ex) { ex.LogException(); }
        }

        #endregion
    }
}
