/*
 * Shows a portrait screen where the user types an old password, a new one and a confirmation, and
 * sends those three values to ChangePasswordViewModel when the submit button is tapped. OnCreate
 * finds the views, sets their localized texts, fonts and backgrounds, and creates the view model.
 * OnResume attaches every event handler and OnPause detaches the same set, so the handlers only
 * run while the screen is in the foreground. Text and focus handlers only restyle the fields, and
 * a non-empty reply from the view model closes the screen through the same back path used by the
 * back icon and the toolbar Home item.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models.RequestModel;
using CalleRix.ViewModels;
namespace CalleRix.Droid.Activity.Setting
{
    /// <summary>
    /// The screen is locked to portrait and uses the app theme, so no orientation changes have to
    /// be handled here.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme",ScreenOrientation=ScreenOrientation.Portrait)]
    public class ChangePasswordActivity : BaseActivity
    {
        ImageView imgChangePasswordBack;
        /// <summary>
        /// Each input has four matching views: a floating label TextView shown only when the field
        /// has text, an icon ImageView and an underline View both recolored on focus, and the
        /// EditText itself.
        /// </summary>
        ImageView imgOldPassword, imgNewPassword, imgConfirmPassword;
        TextView txtOldPassword, txtNewPassword, txtConfirmNewPassword;
        EditText edtOldPassword, edtNewPassword, edtConfirmNewPassword;
        View vwOldPassword, vwNewPassword, vwConfirmPassword;
        Button btnChangePassword;
        /// <summary>
        /// Created once in OnCreate and reused for every tap on the submit button.
        /// </summary>
        ChangePasswordViewModel viewModel;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                // The layout must be inflated before any FindViewById call, otherwise every lookup
                // below returns null.
                SetContentView(Resource.Layout.change_password);

                imgChangePasswordBack = FindViewById<ImageView>(Resource.Id.imgChangePasswordBack);
                // Views needed only for one-time styling are kept in locals, while views touched
                // later by handlers are stored in fields.
                TextView txtChangePasswordTitle = FindViewById<TextView>(Resource.Id.txtChangePasswordTitle);
                RelativeLayout rlSubmitBg = FindViewById<RelativeLayout>(Resource.Id.rlSubmitBg);
                txtOldPassword = FindViewById<TextView>(Resource.Id.txtOldPassword);
                RelativeLayout rlNewPassword = FindViewById<RelativeLayout>(Resource.Id.rlNewPassword);
                imgOldPassword = FindViewById<ImageView>(Resource.Id.imgOldPassword);
                edtOldPassword = FindViewById<EditText>(Resource.Id.edtOldPassword);
                vwOldPassword = FindViewById<View>(Resource.Id.vwOldPassword);
                txtNewPassword = FindViewById<TextView>(Resource.Id.txtNewPassword);
                RelativeLayout rlConfirmPassword = FindViewById<RelativeLayout>(Resource.Id.rlConfirmPassword);
                imgNewPassword = FindViewById<ImageView>(Resource.Id.imgNewPassword);
                edtNewPassword = FindViewById<EditText>(Resource.Id.edtNewPassword);
                vwNewPassword = FindViewById<View>(Resource.Id.vwNewPassword);
                txtConfirmNewPassword = FindViewById<TextView>(Resource.Id.txtConfirmNewPassword);
                RelativeLayout rlOldPassword = FindViewById<RelativeLayout>(Resource.Id.rlOldPassword);
                imgConfirmPassword = FindViewById<ImageView>(Resource.Id.imgConfirmPassword);
                edtConfirmNewPassword = FindViewById<EditText>(Resource.Id.edtConfirmNewPassword);
                vwConfirmPassword = FindViewById<View>(Resource.Id.vwConfirmPassword);
                btnChangePassword = FindViewById<Button>(Resource.Id.btnChangePassword);

                // All visible text comes from LocalizationResources rather than the layout, so
                // labels and hints follow the app's language.
                txtChangePasswordTitle.Text = LocalizationResources.Global_ChangePassword;
                txtOldPassword.Text = LocalizationResources.ChangePassword_OldPassword;
                edtOldPassword.Hint = LocalizationResources.ChangePassword_EnterAOldPassword;
                txtNewPassword.Text = LocalizationResources.ChangePassword_NewPassword;
                edtNewPassword.Hint = LocalizationResources.ChangePassword_EnterANewPassword;
                txtConfirmNewPassword.Text = LocalizationResources.ChangePassword_ConfirmNewPassword;
                edtConfirmNewPassword.Hint = LocalizationResources.ChangePassword_ConfirmYourNewPassword;
                btnChangePassword.Text = LocalizationResources.Global_Submit;
                // Fonts follow one pattern: bold for the title, regular for field labels, medium
                // for the inputs and the button.
                txtChangePasswordTitle.SetTypeface(FontFactory.GetGothaProBold(this), Android.Graphics.TypefaceStyle.Normal);
                txtOldPassword.SetTypeface(FontFactory.GetGothaProRegular(this), Android.Graphics.TypefaceStyle.Normal);
                edtOldPassword.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                txtNewPassword.SetTypeface(FontFactory.GetGothaProRegular(this), Android.Graphics.TypefaceStyle.Normal);
                edtNewPassword.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                txtConfirmNewPassword.SetTypeface(FontFactory.GetGothaProRegular(this), Android.Graphics.TypefaceStyle.Normal);
                edtConfirmNewPassword.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                btnChangePassword.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);

                // Both backgrounds are built in code by DrawableUtils instead of being defined in
                // the layout.
                rlSubmitBg.Background = DrawableUtils.CustomDrawable(Color.White, 30, 30, 0, 0, 0, 0);
                btnChangePassword.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5);

                viewModel = new ChangePasswordViewModel();


            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Subscribing here and unsubscribing in OnPause keeps exactly one subscription per
        /// handler; since += adds another delegate each time, subscribing on every resume without
        /// the matching -= would make each event fire several times after the screen has been
        /// paused and resumed.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                imgChangePasswordBack.Click += ImgChangePasswordBack_Click;
                edtOldPassword.TextChanged += EdtOldPassword_TextChanged;
                edtOldPassword.FocusChange += EdtOldPassword_FocusChange;
                edtNewPassword.TextChanged += EdtNewPassword_TextChanged;
                edtNewPassword.FocusChange += EdtNewPassword_FocusChange;
                edtConfirmNewPassword.TextChanged += EdtConfirmNewPassword_TextChanged;
                edtConfirmNewPassword.FocusChange += EdtConfirmNewPassword_FocusChange;
                btnChangePassword.Click += BtnChangePassword_Click;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// This list must mirror OnResume one to one; a handler added there but not removed here
        /// would be attached again on the next resume.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                imgChangePasswordBack.Click -= ImgChangePasswordBack_Click;
                edtOldPassword.TextChanged -= EdtOldPassword_TextChanged;
                edtOldPassword.FocusChange -= EdtOldPassword_FocusChange;
                edtNewPassword.TextChanged -= EdtNewPassword_TextChanged;
                edtNewPassword.FocusChange -= EdtNewPassword_FocusChange;
                edtConfirmNewPassword.TextChanged -= EdtConfirmNewPassword_TextChanged;
                edtConfirmNewPassword.FocusChange -= EdtConfirmNewPassword_FocusChange;
                btnChangePassword.Click -= BtnChangePassword_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Single exit path for the screen, reached from the hardware back key, the toolbar Home
        /// item, the back icon and a successful submit. Finish runs after the base call, and
        /// Utils.ExitAnim is called last so it acts on this closing activity.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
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
                // Only the toolbar Home item is handled here; any other item id falls through to
                // the base implementation.
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        {
                            OnBackPressed();
                            return true;
                        }
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ex.LogException();
                // Even when handling fails, the menu event is still passed to the base class so
                // its result is returned to the framework.
                return base.OnOptionsItemSelected(item);
            }
        }

        private void ImgChangePasswordBack_Click(object sender, EventArgs e)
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
        /// Shows the label above the old-password field while it holds text and hides it when it is
        /// cleared. Invisible is used instead of Gone so the label keeps its space and the field
        /// does not jump. For example, typing "a" shows the label; deleting back to an empty field
        /// hides it.
        /// </summary>
        private void EdtOldPassword_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // e.Text holds the field's whole current text, not just the changed characters, so
                // the check reflects whether the field is empty now.
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtOldPassword.Visibility = ViewStates.Visible;
                }
                else
                {
                    txtOldPassword.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Gaining focus tints the icon with colorPrimary and paints the underline with
        /// Utils.TopNavBackgroundColor; losing focus sets both back to colorlightGray. Only one
        /// field holds focus at a time, so moving between fields highlights one row and resets the
        /// previous one.
        /// </summary>
        private void EdtOldPassword_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    imgOldPassword.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorPrimary)));
                    vwOldPassword.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }

                else
                {
                    imgOldPassword.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorlightGray)));
                    vwOldPassword.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorlightGray)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Same label rule as the old-password field, applied to the new-password field and its
        /// label.
        /// </summary>
        private void EdtNewPassword_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtNewPassword.Visibility = ViewStates.Visible;
                }
                else
                {
                    txtNewPassword.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Same focus styling as the old-password field, applied to the new-password icon and
        /// underline.
        /// </summary>
        private void EdtNewPassword_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    imgNewPassword.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorPrimary)));
                    vwNewPassword.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }

                else
                {
                    imgNewPassword.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorlightGray)));
                    vwNewPassword.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorlightGray)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Same label rule, applied to the confirmation field and its label.
        /// </summary>
        private void EdtConfirmNewPassword_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtConfirmNewPassword.Visibility = ViewStates.Visible;
                }
                else
                {
                    txtConfirmNewPassword.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Same focus styling, applied to the confirmation icon and underline.
        /// </summary>
        private void EdtConfirmNewPassword_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    imgConfirmPassword.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorPrimary)));
                    vwConfirmPassword.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }

                else
                {
                    imgConfirmPassword.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorlightGray)));
                    vwConfirmPassword.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorlightGray)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// async void is the form an event handler must take to await; the try block also catches
        /// exceptions thrown after the await, since they resume inside it.
        /// </summary>
        private async void BtnChangePassword_Click(object sender, EventArgs e)
        {
            try
            {
                // The three fields are sent exactly as typed, with no trimming, emptiness check or
                // comparison of new and confirmation values in this method.
                var requestModel = new ChangePasswordRequestModel
                {
                    OldPassword = edtOldPassword.Text,
                    NewPassword = edtNewPassword.Text,
                    ConfirmPassword = edtConfirmNewPassword.Text
                };
                string apiResponce = await viewModel.ChangePasswordAsync(requestModel);
                // A non-empty reply counts as success and closes the screen; a null or empty reply
                // leaves the screen open with the typed values still in place so the user can edit
                // and submit again.
                if (!string.IsNullOrEmpty(apiResponce))
                {
                    OnBackPressed();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
