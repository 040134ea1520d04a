/*
 * Lets a user choose a new password for the phone number passed in the "MobileNumber" intent
 * extra, then returns to login. OnCreate finds the views, applies localized text, fonts and
 * backgrounds, and creates the view model. OnResume attaches every handler and OnPause detaches
 * the same set, so handlers run only while the screen is in front and are never added twice. Focus
 * handlers recolour each field's icon and underline, and text handlers show a field's label only
 * while it holds text. Submit sends the phone number and both passwords through the view model
 * and, on a non-empty reply, opens login and closes the task's earlier screens.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.V4.Content;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using CalleRix.LocalizeStrings;
using CalleRix.Droid.Helper;
using CalleRix.ViewModels;
using CalleRix.Models.RequestModel;

namespace CalleRix.Droid.Activity.LoginSignUp
{
    /// <summary>
    /// Locked to portrait, so no rotation-driven recreation occurs while the user is typing.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class NewPasswordActivity : BaseActivity
    {
        ImageView imgNewPasswordBack;
        ImageView imgNewPassword, imgConfirmPassword;
        TextView txtNewPassword, txtConfirmNewPassword;
        EditText edtNewPassword, edtConfirmNewPassword;
        View vwNewPassword, vwConfirmPassword;
        Button btnNewPassword;
        /// <summary>
        /// Null when the launching intent has no "MobileNumber" extra; sent unchanged as the
        /// request's PhoneNumber.
        /// </summary>
        string mobilenumber;
        /// <summary>
        /// Created at the end of OnCreate; only the submit handler uses it.
        /// </summary>
        SetNewPasswordViewModel viewModel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // If any lookup or styling step throws, the exception is only logged and the fields
            // after it stay null, so the handler wiring in OnResume would then throw and be logged
            // as well.
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.Toshow_w_changepass);

                imgNewPasswordBack = FindViewById<ImageView>(Resource.Id.imgback_11);

                TextView txtTitle = FindViewById<TextView>(Resource.Id.designation);
                var llOuter = FindViewById<RelativeLayout>(Resource.Id.layout_display);

                txtNewPassword = FindViewById<TextView>(Resource.Id.textViewNewPassword);
                var llNewPassword = FindViewById<RelativeLayout>(Resource.Id.layoutNewPassword);
                imgNewPassword = FindViewById<ImageView>(Resource.Id.imageView_password);
                edtNewPassword = FindViewById<EditText>(Resource.Id.driver_name);
                vwNewPassword = FindViewById<View>(Resource.Id.viewnewpassword);

                txtConfirmNewPassword = FindViewById<TextView>(Resource.Id.textViewConfirmPassword);
                var llConfirmPassword = FindViewById<RelativeLayout>(Resource.Id.layoutConfirmPassword);
                imgConfirmPassword = FindViewById<ImageView>(Resource.Id.imageViewReEnterPassword);
                edtConfirmNewPassword = FindViewById<EditText>(Resource.Id.edittextReEnterPassword);
                vwConfirmPassword = FindViewById<View>(Resource.Id.viewconfirmpassword);

                btnNewPassword = FindViewById<Button>(Resource.Id.save_changes);

                txtTitle.Text = LocalizationResources.SetNewPassword_SetNewPasswordTitle;
                txtNewPassword.Text = LocalizationResources.ChangePassword_NewPassword;
                edtNewPassword.Hint = LocalizationResources.ChangePassword_EnterANewPassword;
                txtConfirmNewPassword.Text = LocalizationResources.ChangePassword_ConfirmNewPassword;
                edtConfirmNewPassword.Hint = LocalizationResources.ChangePassword_ConfirmYourNewPassword;
                btnNewPassword.Text = LocalizationResources.Global_Submit;

                txtTitle.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
                txtNewPassword.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                edtNewPassword.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtConfirmNewPassword.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                edtConfirmNewPassword.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                btnNewPassword.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);

                llOuter.Background = DrawableUtils.CustomDrawable(Color.White, 30, 30, 0, 0, 0, 0);
                btnNewPassword.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5);

                // Read after the views are styled; if an earlier step throws, this line never runs
                // and submit would send a null phone number.
                mobilenumber = Intent.GetStringExtra("MobileNumber");

                viewModel = new SetNewPasswordViewModel();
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
                // Each subscription here is paired with an unsubscription in OnPause, so repeated
                // pause and resume cycles leave exactly one handler per event.
                imgNewPasswordBack.Click += ImgNewPasswordBack_Click;
                edtNewPassword.FocusChange += EdtNewPassword_FocusChange;
                edtNewPassword.TextChanged += EdtNewPassword_TextChanged;
                edtConfirmNewPassword.FocusChange += EdtConfirmNewPassword_FocusChange;
                edtConfirmNewPassword.TextChanged += EdtConfirmNewPassword_TextChanged;
                btnNewPassword.Click += BtnNewPassword_Click;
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
                // The base pause runs first; the handler removals follow it.
                base.OnPause();
                imgNewPasswordBack.Click -= ImgNewPasswordBack_Click;
                edtNewPassword.FocusChange -= EdtNewPassword_FocusChange;
                edtNewPassword.TextChanged -= EdtNewPassword_TextChanged;
                edtConfirmNewPassword.FocusChange -= EdtConfirmNewPassword_FocusChange;
                edtConfirmNewPassword.TextChanged -= EdtConfirmNewPassword_TextChanged;
                btnNewPassword.Click -= BtnNewPassword_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Does not call the base implementation; it opens LoginActivity with ClearTop, so an
        /// existing login instance in the stack is brought forward and the screens above it are
        /// finished, then closes this screen with the exit animation.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                Android.Content.Intent mainIntent = new Android.Content.Intent(this, typeof(LoginActivity));
                mainIntent.AddFlags(Android.Content.ActivityFlags.ClearTop);
                StartActivity(mainIntent);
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
                int i = item.ItemId;
                // The action bar's home button takes the same route as the back key.
                if (i == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                else
                    return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ex.LogException();
                // On error, the click is still passed to the default handling so it is not lost.
                return base.OnOptionsItemSelected(item);
            }
        }

        #region ClickEvents
        private void ImgNewPasswordBack_Click(object sender, EventArgs e)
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

        /// <summary>
        /// Gaining focus tints the icon with colorButton and the underline with the top bar colour;
        /// losing focus returns both to ash_bg_color.
        /// </summary>
        private void EdtNewPassword_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    imgNewPassword.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.colorButton)));
                    vwNewPassword.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    imgNewPassword.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.ash_bg_color)));
                    vwNewPassword.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.ash_bg_color)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Invisible rather than Gone keeps the label's space in the layout, so the field does not
        /// shift as the label appears or disappears.
        /// </summary>
        private void EdtNewPassword_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // Typing "a" into an empty field shows the label; deleting back to "" hides it
                // again.
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                    txtNewPassword.Visibility = ViewStates.Visible;
                else
                    txtNewPassword.Visibility = ViewStates.Invisible;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Same focus styling as the first field, applied to the confirmation icon and underline.
        /// </summary>
        private void EdtConfirmNewPassword_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    imgConfirmPassword.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.colorButton)));
                    vwConfirmPassword.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    imgConfirmPassword.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.ash_bg_color)));
                    vwConfirmPassword.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.ash_bg_color)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Same label rule as the first field, applied to the confirmation label.
        /// </summary>
        private void EdtConfirmNewPassword_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                    txtConfirmNewPassword.Visibility = ViewStates.Visible;
                else
                    txtConfirmNewPassword.Visibility = ViewStates.Invisible;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// An async void event handler, so the try block here is the only place that catches
        /// failures from the awaited call.
        /// </summary>
        private async void BtnNewPassword_Click(object sender, EventArgs e)
        {
            try
            {
                // Both fields are sent exactly as typed; whether the two entries match is left to
                // whatever handles the request.
                var request = new SetPasswordRequestModel
                {
                    PhoneNumber = mobilenumber,
                    NewPassword = edtNewPassword.Text,
                    ConfirmPassword = edtConfirmNewPassword.Text
                };

                // ConfigureAwait(true) resumes on the UI thread, which the activity calls below
                // need.
                var response = await viewModel.SetPasswordAsync(request).ConfigureAwait(true);
                // Any non-empty reply counts as success; a null or empty reply leaves the user on
                // this screen with no message from this method.
                if (!string.IsNullOrEmpty(response))
                {
                    StartActivity(new Android.Content.Intent(this, typeof(LoginActivity)));
                    Utils.ExitAnim(this);
                    // Runs after StartActivity so login is already launched; it finishes this
                    // activity and those below it with the same affinity, so back from login does
                    // not return to this flow.
                    FinishAffinity();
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
