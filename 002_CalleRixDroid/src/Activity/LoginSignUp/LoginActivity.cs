/*
 * Runs the Android sign-in screen. OnCreate binds the views, applies fonts, localized text,
 * drawable backgrounds and text sizes chosen by screen width, then creates the LoginViewModel.
 * OnResume attaches the field and click handlers and OnPause detaches them, so handlers are live
 * only while the screen is in the foreground. Text-change handlers swap each field's floating
 * label and validation message depending on whether the field is empty, and focus handlers recolor
 * the field's icon and underline. The login button hands the phone and password to the view model,
 * whose callback applies the user's language and opens MainActivity; every method logs exceptions
 * instead of rethrowing them.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Droid.Helper;
using Android.Support.V4.Content;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Content.Res;
using CalleRix.ViewModels;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Gms.Common.Apis;
using Plugin.FirebaseAnalytics;

using CalleRix.Models;

namespace CalleRix.Droid.Activity.LoginSignUp
{
	/// <summary>
	/// Locked to portrait, so the width-based text sizing in OnCreate only ever sees the portrait
	/// width.
	/// </summary>
	[Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class LoginActivity : BaseActivity
	{
		/// <summary>
		/// Views touched by the event handlers are kept as fields; views used only during setup
		/// stay local to OnCreate.
		/// </summary>
		EditText edtPhoneSignIn, edtPasswordSignIn;
		ImageView imgPhone, imgPassword, imgPasswordShow;
        TextView txtPhoneSignIn, txtPhoneValidation, txtPasswordSignIn, txtPasswordValidation, txtForgotPassword, txtCreateAnAccount;
		Button btnLogin;
		RelativeLayout rltLoginwithFacebook, rltLoginwithGoogle;


		/// <summary>
		/// Created at the end of OnCreate; BtnLogin_Click calls it without a null check.
		/// </summary>
		LoginViewModel _loginViewmodel;

		/// <summary>
		/// Thin underline views whose color follows the focus state of their fields.
		/// </summary>
		View vwPhone, vwPassword;
		/// <summary>
		/// If any step throws, the exception is logged and the remaining setup is skipped, so
		/// fields assigned later in this method may still be null when OnResume subscribes
		/// handlers.
		/// </summary>
		protected override void OnCreate(Bundle savedInstanceState)
		{
			try
			{
				base.OnCreate(savedInstanceState);
				SetContentView(Resource.Layout.activity_login);

				TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
				RelativeLayout rltMain = FindViewById<RelativeLayout>(Resource.Id.rltMain);
                TextView txtWelcomeBack = FindViewById<TextView>(Resource.Id.txtWelcomeBack);
                TextView txtSignInContinue = FindViewById<TextView>(Resource.Id.txtSignInContinue);
				txtPhoneSignIn = FindViewById<TextView>(Resource.Id.txtPhoneSignIn);
				RelativeLayout rltPhone = FindViewById<RelativeLayout>(Resource.Id.rltPhone);
				imgPhone = FindViewById<ImageView>(Resource.Id.imgPhone);
				edtPhoneSignIn = FindViewById<EditText>(Resource.Id.edtPhoneSignIn);
				txtPhoneValidation = FindViewById<TextView>(Resource.Id.txtPhoneValidation);
				vwPhone = FindViewById<View>(Resource.Id.vwPhone);
				txtPasswordSignIn = FindViewById<TextView>(Resource.Id.txtPasswordSignIn);
				RelativeLayout rltPassword = FindViewById<RelativeLayout>(Resource.Id.rltPassword);
				imgPassword = FindViewById<ImageView>(Resource.Id.imgPassword);
				edtPasswordSignIn = FindViewById<EditText>(Resource.Id.edtPasswordSignIn);
				imgPasswordShow = FindViewById<ImageView>(Resource.Id.imgPasswordShow);
				txtPasswordValidation = FindViewById<TextView>(Resource.Id.txtPasswordValidation);
				vwPassword = FindViewById<View>(Resource.Id.vwPassword);
				txtForgotPassword = FindViewById<TextView>(Resource.Id.txtForgotPassword);
				btnLogin = FindViewById<Button>(Resource.Id.btnLogin);
				TextView txtOr = FindViewById<TextView>(Resource.Id.txtOr);
				rltLoginwithFacebook = FindViewById<RelativeLayout>(Resource.Id.rltLoginwithFacebook);
				ImageView imgFacebook = FindViewById<ImageView>(Resource.Id.imgFacebook);
				TextView txtLoginwithFacebook = FindViewById<TextView>(Resource.Id.txtLoginwithFacebook);
				rltLoginwithGoogle = FindViewById<RelativeLayout>(Resource.Id.rltLoginwithGoogle);
				ImageView imgGoogle = FindViewById<ImageView>(Resource.Id.imgGoogle);
				TextView txtLoginwithGoogle = FindViewById<TextView>(Resource.Id.txtLoginwithGoogle);
                TextView txtAccountNotRegister = FindViewById<TextView>(Resource.Id.txtAccountNotRegister);
				txtCreateAnAccount = FindViewById<TextView>(Resource.Id.txtCreateAnAccount);

				// Bold, Medium and Regular faces come from FontFactory, and each call passes this
				// activity as the context.
				txtTitle.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
				txtWelcomeBack.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
				txtSignInContinue.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
				txtPhoneSignIn.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
				edtPhoneSignIn.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
				txtPhoneValidation.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
				txtPasswordSignIn.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
				edtPasswordSignIn.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
				txtPasswordValidation.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
				txtForgotPassword.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
				btnLogin.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
				txtOr.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
				txtLoginwithFacebook.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
				txtLoginwithGoogle.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
				txtAccountNotRegister.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
				txtCreateAnAccount.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);

				// The phone and password titles serve both as the floating label text and as the
				// edit-field hint; the text-change handlers decide which of label and validation
				// message is visible.
				txtWelcomeBack.Text = LocalizationResources.Global_WelcomeBack;
				txtSignInContinue.Text = LocalizationResources.SignIn_SignInContinue;
				txtTitle.Text = LocalizationResources.Global_SignIn;
				txtPhoneSignIn.Text = LocalizationResources.Global_PhoneTitle;
                edtPhoneSignIn.Hint = LocalizationResources.Global_PhoneTitle;
				txtPhoneValidation.Text = LocalizationResources.Global_EnterPhoneNo;
				txtPasswordSignIn.Text = LocalizationResources.Global_PasswordTitle;
				edtPasswordSignIn.Hint = LocalizationResources.Global_PasswordTitle;
				txtPasswordValidation.Text = LocalizationResources.Global_EnterPassword;
				txtForgotPassword.Text = LocalizationResources.Global_ForgotPassword;
				btnLogin.Text = LocalizationResources.Global_Login;
				txtOr.Text = LocalizationResources.Global_OrTitle;
				txtLoginwithFacebook.Text = LocalizationResources.Global_LoginWithFacebook;
				txtLoginwithGoogle.Text = LocalizationResources.Global_LoginWithGoogle;
				txtAccountNotRegister.Text = LocalizationResources.SignIn_DontHaveAnAccount;
				txtCreateAnAccount.Text = LocalizationResources.Global_CreateAccount;

				// Both links use the same color as the login button background set below.
				txtForgotPassword.SetTextColor(Utils.TopNavBackgroundColor);
				txtCreateAnAccount.SetTextColor(Utils.TopNavBackgroundColor);

				// Backgrounds are built in code by DrawableUtils.CustomDrawable rather than taken
				// from layout drawables, so colors follow Utils.TopNavBackgroundColor and color
				// resources.
				rltMain.Background = DrawableUtils.CustomDrawable(Color.White, 30, 30, 0, 0, 0, 0);
				rltLoginwithFacebook.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(this, Resource.Color.facebookColor)), 5, 1, 0, 0, 0, 0);
				rltLoginwithGoogle.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(this, Resource.Color.facebookColor)), 5, 1, 0, 0, 0, 0);
				btnLogin.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5);

				// WidthPixels is in physical pixels, not dp. A 720-px-wide screen takes the first
				// branch, 1080 the second, and 1440 the last, where the login button keeps its
				// layout text size and only the two bottom texts grow to 16sp.
				DisplayMetrics dm = Resources.DisplayMetrics;
				int width = dm.WidthPixels;

				if (width <= 720)
				{
					btnLogin.SetTextSize(ComplexUnitType.Sp, 13f);
                    txtAccountNotRegister.SetTextSize(ComplexUnitType.Sp, 15f);
					txtCreateAnAccount.SetTextSize(ComplexUnitType.Sp, 15f);
				}
				else if (width <= 1080)
				{
					btnLogin.SetTextSize(ComplexUnitType.Sp, 13f);
                    txtAccountNotRegister.SetTextSize(ComplexUnitType.Sp, 15f);
					txtCreateAnAccount.SetTextSize(ComplexUnitType.Sp, 15f);
				}
				else
				{
                    txtAccountNotRegister.SetTextSize(ComplexUnitType.Sp, 16f);
					txtCreateAnAccount.SetTextSize(ComplexUnitType.Sp, 16f);
				}


				// The view model is kept in a field for BtnLogin_Click; the hash key call takes
				// this activity as its context.
				_loginViewmodel = new LoginViewModel();
				var key = AppHashKeyHelper.GetAppHashKey(this);
			}
            catch (Exception exception)
            {
                exception.LogException();
            }
		}

        /// <summary>
        /// Each subscription here is matched by an unsubscription in OnPause, so a pause and resume
        /// cycle leaves exactly one handler attached to each event.
        /// </summary>
        protected override void OnResume()
		{
			try
			{
				base.OnResume();
				edtPhoneSignIn.TextChanged += EdtPhoneSignIn_TextChanged;
				edtPhoneSignIn.FocusChange += EdtPhoneSignIn_FocusChange;
				edtPasswordSignIn.TextChanged += EdtPasswordSignIn_TextChanged;
				edtPasswordSignIn.FocusChange += EdtPasswordSignIn_FocusChange;
				imgPasswordShow.Click += ImgPasswordShow_Click;
				txtForgotPassword.Click += TxtForgotPassword_Click;
				btnLogin.Click += BtnLogin_Click;
				txtCreateAnAccount.Click += TxtCreateAnAccount_Click;
			}
            catch (Exception exception)
            {
                exception.LogException();
            }
		}
        /// <summary>
        /// base.OnPause runs before the handlers are removed; after this, input no longer updates
        /// labels or starts login until the next resume.
        /// </summary>
        protected override void OnPause()
		{
			try
			{
				base.OnPause();
				edtPhoneSignIn.TextChanged -= EdtPhoneSignIn_TextChanged;
				edtPhoneSignIn.FocusChange -= EdtPhoneSignIn_FocusChange;
				edtPasswordSignIn.TextChanged -= EdtPasswordSignIn_TextChanged;
				edtPasswordSignIn.FocusChange -= EdtPasswordSignIn_FocusChange;
				imgPasswordShow.Click -= ImgPasswordShow_Click;
				txtForgotPassword.Click -= TxtForgotPassword_Click;
				btnLogin.Click -= BtnLogin_Click;
				txtCreateAnAccount.Click -= TxtCreateAnAccount_Click;
			}
            catch (Exception exception)
            {
                exception.LogException();
            }
		}

		/// <summary>
		/// e.Text is the field's full new text. Empty text hides the floating label and shows the
		/// validation message; Invisible keeps both views' space, so the layout does not jump.
		/// </summary>
		void EdtPhoneSignIn_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			try
			{
				if (!string.IsNullOrEmpty(e.Text.ToString()))
				{
					txtPhoneSignIn.Visibility = ViewStates.Visible;
					txtPhoneValidation.Visibility = ViewStates.Invisible;
				}
				else
				{
					txtPhoneSignIn.Visibility = ViewStates.Invisible;
					txtPhoneValidation.Visibility = ViewStates.Visible;
				}
			}
            catch (Exception exception)
            {
                exception.LogException();
            }
		}

		/// <summary>
		/// A focused field gets the primary-color icon and the nav-bar-color underline, and an
		/// unfocused one gets the hint color on both.
		/// </summary>
		void EdtPhoneSignIn_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			try
			{
				if (e.HasFocus)
				{
					imgPhone.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.appPrimaryColor)));
					vwPhone.SetBackgroundColor(Utils.TopNavBackgroundColor);
				}
				else
				{
					imgPhone.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.colorHint)));
					vwPhone.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorHint)));
				}
			}
            catch (Exception exception)
            {
                exception.LogException();
            }
		}

		/// <summary>
		/// Same label and validation swap as the phone field, applied to the password views.
		/// </summary>
		void EdtPasswordSignIn_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			try
			{
				if (!string.IsNullOrEmpty(e.Text.ToString()))
				{
					txtPasswordSignIn.Visibility = ViewStates.Visible;
					txtPasswordValidation.Visibility = ViewStates.Invisible;
				}
				else
				{
					txtPasswordSignIn.Visibility = ViewStates.Invisible;
					txtPasswordValidation.Visibility = ViewStates.Visible;
				}
			}
            catch (Exception exception)
            {
                exception.LogException();
            }
		}

		/// <summary>
		/// Same focus coloring as the phone field, applied to the password icon and underline.
		/// </summary>
		void EdtPasswordSignIn_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			try
			{
				if (e.HasFocus)
				{
					imgPassword.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.appPrimaryColor)));
					vwPassword.SetBackgroundColor(Utils.TopNavBackgroundColor);
				}
				else
				{
					imgPassword.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.colorHint)));
					vwPassword.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorHint)));
				}
			}
            catch (Exception exception)
            {
                exception.LogException();
            }
		}

		/// <summary>
		/// Does nothing while the password is empty. A null TransformationMethod means the text is
		/// shown plainly, so a tap masks it and shows the hide icon; otherwise the mask is removed
		/// and the show icon appears.
		/// </summary>
		void ImgPasswordShow_Click(object sender, EventArgs e)
		{
			try
			{
				if (!string.IsNullOrEmpty(edtPasswordSignIn.Text))
				{
					if (edtPasswordSignIn.TransformationMethod == null)
					{
						edtPasswordSignIn.TransformationMethod = PasswordTransformationMethod.Instance;
						imgPasswordShow.SetImageResource(Resource.Drawable.ic_password_hide);
					}
					else
					{
						edtPasswordSignIn.TransformationMethod = null;
						imgPasswordShow.SetImageResource(Resource.Drawable.ic_password_show);
					}

				}
			}
            catch (Exception exception)
            {
                exception.LogException();
            }
		}


		/// <summary>
		/// ClearTop means that if a ForgotPasswordActivity is already in the task, the activities
		/// above it are cleared and that instance is brought forward. EnterAnim is called right
		/// after StartActivity so it applies to this transition.
		/// </summary>
		void TxtForgotPassword_Click(object sender, EventArgs e)
		{
			try
			{
				var intent = new Intent(this, typeof(ForgotPasswordActivity));
				intent.AddFlags(ActivityFlags.ClearTop);
				StartActivity(intent);
				Utils.EnterAnim(this);
			}
            catch (Exception exception)
            {
                exception.LogException();
            }
		}

		/// <summary>
		/// async void because it is an event handler; exceptions raised inside the awaited call are
		/// caught by this try. The lambda is passed to GetLoginAsync, which decides when to invoke
		/// it. Its obj and isMobileVerified arguments are not read here.
		/// </summary>
		private async void BtnLogin_Click(object sender, EventArgs e)
		{
			try
			{
				await _loginViewmodel.GetLoginAsync(edtPhoneSignIn.Text, edtPasswordSignIn.Text
									, (obj, isMobileVerified) =>
				{
				// The callback reads the user from Settings, not from its arguments, so
				// Settings.User must already be set when the callback runs or the language check
				// throws.
				User loginUser = Settings.User;
				// Language numbers map as 1 to gujarati, 2 to hindi and 4 to english; any other
				// number leaves SelectedLanguage unchanged, and ChangeLannguageLocal is still
				// called.
				if (Settings.User.Language == 1)
					{
						Settings.SelectedLanguage = "gujarati";
					}
					else if (Settings.User.Language == 2)
					{
						Settings.SelectedLanguage = "hindi";
					}
					else if (Settings.User.Language == 4)
					{
						Settings.SelectedLanguage = "english";
					}
					Utils.ChangeLannguageLocal();
					// FinishAffinity closes this activity and those below it in the task, so Back
					// from MainActivity does not return to sign-in.
					var intent = new Intent(this, typeof(MainActivity));
				StartActivity(intent);
					FinishAffinity();
					Utils.EnterAnim(this);
				});
			}
            catch (Exception exception)
            {
                exception.LogException();
            }
		}




		/// <summary>
		/// Opens registration with the same ClearTop flag and enter animation as the
		/// forgot-password link.
		/// </summary>
		void TxtCreateAnAccount_Click(object sender, EventArgs e)
		{
			try
			{
				var intent = new Intent(this, typeof(RegisterActivity));
				intent.AddFlags(ActivityFlags.ClearTop);
				StartActivity(intent);
				Utils.EnterAnim(this);
			}
            catch (Exception exception)
            {
                exception.LogException();
            }
		}




	}
}
