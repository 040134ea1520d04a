/*
 * Runs the account sign-up screen. OnCreate finds the views, applies fonts, localized text and
 * width-based text sizes, builds the terms link, then loads the language list and page settings.
 * OnResume attaches the field, picker and button handlers and OnPause detaches them. Each handler
 * updates a per-field flag and calls CheckValues, which enables submit only when the required
 * fields, the state-district-taluka-village chain and the terms box are all set. Picking a higher
 * location level clears every level below it, and submit sends a RegisterRequestModel and opens
 * OTP verification on success.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Fragments.Events;
using CalleRix.Droid.Fragments.SingUp;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Activity.LoginSignUp
{
    /// <summary>
    /// The screen is locked to portrait, and AdjustPan makes the window pan instead of resize when
    /// the soft keyboard opens, so the focused field stays visible without the layout reflowing.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class RegisterActivity : BaseActivity
    {
        #region [ Controls ]
        /// <summary>
        /// Icons beside each text field; the FocusChange handlers tint them with the orange color
        /// on focus and with the edit-text color when focus leaves.
        /// </summary>
        private ImageView imgRegisterBack, imgFirstName, imgLastName, imgPhone, imgPassword, imgRetype,
            imgZipCode, imgStreet;

        private Button btnSubmit;

        /// <summary>
        /// Input fields. Each one's TextChanged handler sets the matching validity flag that
        /// CheckValues reads.
        /// </summary>
        private EditText edtFirstNameRegister, edtLastNameRegister, edtPhoneRegister, edtPasswordRegister,
            edtRetypeRegister, edtZipCodeRegister, edtStreetRegister;

        /// <summary>
        /// The *Register labels are shown only while their field holds text, the *Validation labels
        /// only while it is empty, and the *ValueRegister views show the LocaleName of the item
        /// picked in a location dialog.
        /// </summary>
        private TextView txtFirstNameRegister, txtFirstNameValidation, txtLastNameRegister, txtLastNameValidation,
            txtPhoneRegister, txtPhoneValidation, txtCityRegister, txtCityValueRegister, txtPasswordRegister,
            txtPasswordValidation, txtRetypeRegister, txtRetypeValidation, txtLanguageRegister, txtLoginRegister,
            txtZipCodeRegister, txtZipCodeValidation, txtStreetRegister, txtStreetValidation, txtVillageRegister,
            txtVillageValueRegister, txtDistrictRegister, txtDistrictValueRegister, txtStateRegister, txtStateValueRegister,
            txtTalukaRegister, txtTalukaValueRegister;

        /// <summary>
        /// Tappable rows that open the city, village, district, state and taluka picker dialogs.
        /// </summary>
        private RelativeLayout rltCityRegister, rltVillageRegister, rltDistrictRegister, rltStateRegister, rltTalukaRegister;

        /// <summary>
        /// Span placed over the terms label inside the terms sentence; its Click handler is
        /// attached in OnCreate.
        /// </summary>
        private MyClickableSpan SpanClickTerms;

        private RadioGroup radioGroup;
        /// <summary>
        /// Language choices. English is checked in OnCreate, and each CheckedChange handler updates
        /// SelectedLanguageName and the tint.
        /// </summary>
        private RadioButton txtRadioEnglish, txtRadioHindi, txtRadioGujarati;

        private LinearLayout lnrTermsandConditions, lnrVillage, lnrCity, lnrDistrict;
        /// <summary>
        /// Underline views drawn under each input; they are recolored together with the matching
        /// icon on focus changes.
        /// </summary>
        private View vwFirstName, vwLastName, vwPhone, vwPassword, vwRetype, vwZipCode, vwStreet;
        /// <summary>
        /// Terms checkbox. CheckValues keeps submit disabled while it is unchecked, and its Click
        /// handler re-runs that check.
        /// </summary>
        private CheckBox checkTermsandConditions;
        #endregion

        #region [ Constructors ]
        /// <summary>
        /// Sets up the whole screen in one try block, so an exception at any step is logged and the
        /// steps after it are skipped. The method is async void, so the language and page-setting
        /// loads finish after the screen is already shown.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // The base call must run before SetContentView and the FindViewById lookups.
                base.OnCreate(savedInstanceState);

                // Create your activity here
                SetContentView(Resource.Layout.activity_register);

                // Find reference
                imgRegisterBack = FindViewById<ImageView>(Resource.Id.imgRegisterBack);
                // Views held only in locals are styled and filled here and never used again after
                // OnCreate.
                var txtCreateAccount = FindViewById<TextView>(Resource.Id.txtCreateAccount);
                var subLayout = FindViewById<RelativeLayout>(Resource.Id.subLayout);
                var txtWelcomeBack = FindViewById<TextView>(Resource.Id.txtWelcomeBack);
                var txtFillUpToContinue = FindViewById<TextView>(Resource.Id.txtFillUpToContinue);
                txtFirstNameRegister = FindViewById<TextView>(Resource.Id.txtFirstNameRegister);
                var linearLayout1 = FindViewById<RelativeLayout>(Resource.Id.linearLayout1);
                imgFirstName = FindViewById<ImageView>(Resource.Id.imgFirstName);
                edtFirstNameRegister = FindViewById<EditText>(Resource.Id.edtFirstNameRegister);
                txtFirstNameValidation = FindViewById<TextView>(Resource.Id.txtFirstNameValidation);
                vwFirstName = FindViewById<View>(Resource.Id.vwFirstName);

                txtLastNameRegister = FindViewById<TextView>(Resource.Id.txtLastNameRegister);
                var linearLayout2 = FindViewById<RelativeLayout>(Resource.Id.linearLayout2);
                imgLastName = FindViewById<ImageView>(Resource.Id.imgLastName);
                edtLastNameRegister = FindViewById<EditText>(Resource.Id.edtLastNameRegister);
                txtLastNameValidation = FindViewById<TextView>(Resource.Id.txtLastNameValidation);
                vwLastName = FindViewById<View>(Resource.Id.vwLastName);

                txtPhoneRegister = FindViewById<TextView>(Resource.Id.txtPhoneRegister);
                var linearLayout3 = FindViewById<RelativeLayout>(Resource.Id.linearLayout3);
                imgPhone = FindViewById<ImageView>(Resource.Id.imgPhone);
                edtPhoneRegister = FindViewById<EditText>(Resource.Id.edtPhoneRegister);
                txtPhoneValidation = FindViewById<TextView>(Resource.Id.txtPhoneValidation);
                vwPhone = FindViewById<View>(Resource.Id.vwPhone);

                txtVillageRegister = FindViewById<TextView>(Resource.Id.txtVillageRegister);
                txtDistrictRegister = FindViewById<TextView>(Resource.Id.txtDistrictRegister);
                txtStateRegister = FindViewById<TextView>(Resource.Id.txtStateRegister);
                txtCityRegister = FindViewById<TextView>(Resource.Id.txtCityRegister);
                txtTalukaRegister = FindViewById<TextView>(Resource.Id.txtTalukaRegister);

                rltDistrictRegister = FindViewById<RelativeLayout>(Resource.Id.rltDistrictRegister);
                rltVillageRegister = FindViewById<RelativeLayout>(Resource.Id.rltVillageRegister);
                rltStateRegister = FindViewById<RelativeLayout>(Resource.Id.rltStateRegister);
                rltCityRegister = FindViewById<RelativeLayout>(Resource.Id.rltCityRegister);
                rltTalukaRegister = FindViewById<RelativeLayout>(Resource.Id.rltTalukaRegister);
                ImageView imgVillage = FindViewById<ImageView>(Resource.Id.imgVillage);
                txtVillageValueRegister = FindViewById<TextView>(Resource.Id.txtVillageValueRegister);
                txtCityValueRegister = FindViewById<TextView>(Resource.Id.txtCityValueRegister);
                txtTalukaValueRegister = FindViewById<TextView>(Resource.Id.txtTalukaValueRegister);
                txtStateValueRegister = FindViewById<TextView>(Resource.Id.txtStateValueRegister);
                txtDistrictValueRegister = FindViewById<TextView>(Resource.Id.txtDistrictValueRegister);
                ImageView imgDistrict = FindViewById<ImageView>(Resource.Id.imgDistrict);

                View vwCity = FindViewById<View>(Resource.Id.vwCity);

                txtZipCodeRegister = FindViewById<TextView>(Resource.Id.txtZipCodeRegister);
                txtStreetRegister = FindViewById<TextView>(Resource.Id.txtStreetRegister);
                txtPasswordRegister = FindViewById<TextView>(Resource.Id.txtPasswordRegister);
                var linearLayout4 = FindViewById<RelativeLayout>(Resource.Id.linearLayout4);
                imgZipCode = FindViewById<ImageView>(Resource.Id.imgZipCode);
                imgStreet = FindViewById<ImageView>(Resource.Id.imgStreet);
                imgPassword = FindViewById<ImageView>(Resource.Id.imgPassword);
                edtZipCodeRegister = FindViewById<EditText>(Resource.Id.edtZipCodeRegister);
                edtStreetRegister = FindViewById<EditText>(Resource.Id.edtStreetRegister);
                edtPasswordRegister = FindViewById<EditText>(Resource.Id.edtPasswordRegister);
                txtStreetValidation = FindViewById<TextView>(Resource.Id.txtStreetValidation);
                txtZipCodeValidation = FindViewById<TextView>(Resource.Id.txtZipCodeValidation);
                txtPasswordValidation = FindViewById<TextView>(Resource.Id.txtPasswordValidation);
                vwZipCode = FindViewById<View>(Resource.Id.vwZipCode);
                vwStreet = FindViewById<View>(Resource.Id.vwStreet);
                vwPassword = FindViewById<View>(Resource.Id.vwPassword);

                txtRetypeRegister = FindViewById<TextView>(Resource.Id.txtRetypeRegister);
                var linearLayout5 = FindViewById<RelativeLayout>(Resource.Id.linearLayout5);
                imgRetype = FindViewById<ImageView>(Resource.Id.imgRetype);
                edtRetypeRegister = FindViewById<EditText>(Resource.Id.edtRetypeRegister);
                txtRetypeValidation = FindViewById<TextView>(Resource.Id.txtRetypeValidation);
                vwRetype = FindViewById<View>(Resource.Id.vwRetype);

                txtLanguageRegister = FindViewById<TextView>(Resource.Id.txtLanguageRegister);
                lnrVillage = FindViewById<LinearLayout>(Resource.Id.lnrVillage);
                lnrCity = FindViewById<LinearLayout>(Resource.Id.lnrCity);
                lnrDistrict = FindViewById<LinearLayout>(Resource.Id.lnrDistrict);
                radioGroup = FindViewById<RadioGroup>(Resource.Id.radioGroup);
                txtRadioEnglish = FindViewById<RadioButton>(Resource.Id.txtRadioEnglish);
                txtRadioHindi = FindViewById<RadioButton>(Resource.Id.txtRadioHindi);
                txtRadioGujarati = FindViewById<RadioButton>(Resource.Id.txtRadioGujarati);

                lnrTermsandConditions = FindViewById<LinearLayout>(Resource.Id.lnrTermsandConditions);
                checkTermsandConditions = FindViewById<CheckBox>(Resource.Id.checkTermsandConditions);
                var txtTermsandConditions = FindViewById<TextView>(Resource.Id.txtTermsandConditions);

                btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);

                var txtHaveAccount = FindViewById<TextView>(Resource.Id.txtHaveAccount);
                txtLoginRegister = FindViewById<TextView>(Resource.Id.txtLoginRegister);

                // Headings use the bold face, inputs and picked values the medium face, and labels
                // and validation messages the regular face.
                txtCreateAccount.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
                txtWelcomeBack.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtFillUpToContinue.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                txtFirstNameRegister.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                edtFirstNameRegister.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtFirstNameValidation.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                txtLastNameRegister.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                edtLastNameRegister.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtLastNameValidation.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                txtPhoneRegister.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                edtPhoneRegister.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtPhoneValidation.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                txtVillageRegister.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtDistrictRegister.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtStateRegister.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtCityRegister.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtTalukaRegister.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtVillageValueRegister.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtStateValueRegister.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtDistrictValueRegister.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtCityValueRegister.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtTalukaValueRegister.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);

                txtPasswordRegister.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtStreetRegister.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtZipCodeRegister.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                edtPasswordRegister.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                edtStreetRegister.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                edtZipCodeRegister.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtPasswordValidation.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtStreetValidation.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtZipCodeValidation.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                txtRetypeRegister.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                edtRetypeRegister.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtRetypeValidation.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                txtLanguageRegister.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtRadioEnglish.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtRadioHindi.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtRadioGujarati.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtTermsandConditions.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtHaveAccount.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtLoginRegister.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
                btnSubmit.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);

                // All visible text comes from the localized resources, so it follows the current
                // app language rather than the layout defaults.
                txtCreateAccount.Text = LocalizeStrings.LocalizationResources.Global_CreateAccount;
                // Removes every occurrence of "Back" from the localized welcome text; for example
                // "Welcome Back" becomes "Welcome " with a trailing space. A translation that
                // lacks the word is shown unchanged.
                txtWelcomeBack.Text = LocalizeStrings.LocalizationResources.Global_WelcomeBack.Replace("Back","");
                txtFillUpToContinue.Text = LocalizeStrings.LocalizationResources.Register_FillUpToContinue;

                // Each field uses the same string as its floating label and its hint, and a
                // separate prompt shown as the validation message while the field is empty.
                txtFirstNameRegister.Text = LocalizeStrings.LocalizationResources.Global_FirstName;
                edtFirstNameRegister.Hint = LocalizeStrings.LocalizationResources.Global_FirstName;
                txtFirstNameValidation.Text = LocalizeStrings.LocalizationResources.Global_EnterFirstName;

                txtLastNameRegister.Text = LocalizeStrings.LocalizationResources.Global_LastName;
                edtLastNameRegister.Hint = LocalizeStrings.LocalizationResources.Global_LastName;
                txtLastNameValidation.Text = LocalizeStrings.LocalizationResources.Global_EnterLastName;

                txtPhoneRegister.Text = LocalizeStrings.LocalizationResources.Global_PhoneTitle;
                edtPhoneRegister.Hint = LocalizeStrings.LocalizationResources.Global_PhoneTitle;
                txtPhoneValidation.Text = LocalizeStrings.LocalizationResources.Global_EnterPhoneNo;

                // Location rows are not edit texts, so the hint goes on the value view, and it
                // shows until a picker fills in a name.
                txtVillageRegister.Text = LocalizeStrings.LocalizationResources.Global_Village;
                txtDistrictRegister.Text = LocalizeStrings.LocalizationResources.Global_District;
                txtStateRegister.Text = LocalizeStrings.LocalizationResources.Global_State;
                txtCityRegister.Text = LocalizeStrings.LocalizationResources.Global_City;
                txtTalukaRegister.Text = LocalizeStrings.LocalizationResources.Global_Taluka;
                txtVillageValueRegister.Hint = LocalizeStrings.LocalizationResources.Global_Village;
                txtStateValueRegister.Hint = LocalizeStrings.LocalizationResources.Global_State;
                txtDistrictValueRegister.Hint = LocalizeStrings.LocalizationResources.Global_District;
                txtCityValueRegister.Hint = LocalizeStrings.LocalizationResources.Global_City;
                txtTalukaValueRegister.Hint = LocalizeStrings.LocalizationResources.Global_Taluka;

                txtStreetRegister.Text = LocalizeStrings.LocalizationResources.Global_Street;
                txtZipCodeRegister.Text = LocalizeStrings.LocalizationResources.Global_ZipCode;
                txtPasswordRegister.Text = LocalizeStrings.LocalizationResources.Global_PasswordTitle;

                edtStreetRegister.Hint = LocalizeStrings.LocalizationResources.Global_Street;
                edtZipCodeRegister.Hint = LocalizeStrings.LocalizationResources.Global_ZipCode;
                edtPasswordRegister.Hint = LocalizeStrings.LocalizationResources.Global_PasswordTitle;
                txtStreetValidation.Text = LocalizeStrings.LocalizationResources.Global_EnterStreet;
                txtZipCodeValidation.Text = LocalizeStrings.LocalizationResources.Global_EnterZipCode;
                txtPasswordValidation.Text = LocalizeStrings.LocalizationResources.Global_EnterPassword;

                txtRetypeRegister.Text = LocalizeStrings.LocalizationResources.Register_Retype;
                edtRetypeRegister.Hint = LocalizeStrings.LocalizationResources.Register_Retype;
                txtRetypeValidation.Text = LocalizeStrings.LocalizationResources.Register_EnterRetype;

                txtLanguageRegister.Text = LocalizeStrings.LocalizationResources.Global_Language;
                txtRadioEnglish.Text = LocalizeStrings.LocalizationResources.Global_English;
                txtRadioHindi.Text = LocalizeStrings.LocalizationResources.Global_Hindi;
                txtRadioGujarati.Text = LocalizeStrings.LocalizationResources.Global_Gujarati;

                txtHaveAccount.Text = LocalizeStrings.LocalizationResources.Register_AlreadyHaveAnAccount;
                txtLoginRegister.Text = LocalizeStrings.LocalizationResources.Global_SignIn;
                btnSubmit.Text = LocalizeStrings.LocalizationResources.Global_Submit;

                // The sign-in link and the submit button take their color from
                // Utils.TopNavBackgroundColor.
                txtLoginRegister.SetTextColor(Utils.TopNavBackgroundColor);
                subLayout.Background = DrawableUtils.CustomDrawable(Android.Graphics.Color.White, 30, 30, 0, 0, 0, 0);
                btnSubmit.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5);
                // Submit starts disabled at 0.6 alpha, the same pair of values CheckValues uses
                // for "not ready", so the button looks the same before and after the first check.
                btnSubmit.Enabled = false;
                btnSubmit.Alpha = 0.6f;

                var Label = LocalizeStrings.LocalizationResources.Register_LabelTermandCondition;
                var index = LocalizeStrings.LocalizationResources.Register_TermandCondition.IndexOf(Label);
                var wordtoSpan = new SpannableString(LocalizeStrings.LocalizationResources.Register_TermandCondition);
                SpanClickTerms = new MyClickableSpan(true);
                // Tapping the linked label opens AboutUsActivity with an "Id" extra of 3 and the
                // label as its "Title" extra, then plays the enter animation.
                SpanClickTerms.Click += (obj) =>
                {
                    try
                    {
                        Intent info = new Intent(this, typeof(Setting.AboutUsActivity));
                        info.PutExtra("Id", 3);
                        info.PutExtra("Title", LocalizeStrings.LocalizationResources.Register_LabelTermandCondition);
                        StartActivity(info);
                        Utils.EnterAnim(this);
                    }
                    catch(Exception ex)
                    {
                        ex.LogException();
                    }
                };

                // ExclusiveExclusive keeps text added at either edge of the range out of the span.
                // The click span and the color span share the same range, so only the label is
                // both colored and tappable.
                wordtoSpan.SetSpan(SpanClickTerms, index, index + Label.Length, SpanTypes.ExclusiveExclusive);
                wordtoSpan.SetSpan(
                    new ForegroundColorSpan(new Color(ContextCompat.GetColor(this, Resource.Color.cream_color))), index,
                    index + Label.Length, SpanTypes.ExclusiveExclusive);
                txtTermsandConditions.TextFormatted = wordtoSpan;
                // Without LinkMovementMethod the TextView does not pass touches to the
                // ClickableSpan, and the label would not respond.
                txtTermsandConditions.MovementMethod = new LinkMovementMethod();
                // The rest of the sentence uses the edit-text color; the ForegroundColorSpan above
                // overrides it only for the label.
                txtTermsandConditions.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));


                // English is checked here, before OnResume attaches the CheckedChange handlers, so
                // the handler does not run for this change. The selected name and the highlight
                // tint are therefore set by hand to match.
                txtRadioEnglish.Checked = true;
                SelectedLanguageName = LocalizeStrings.LocalizationResources.Global_English;
                txtRadioEnglish.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
                txtRadioEnglish.SetTextColor(Utils.TopNavBackgroundColor);

                // Tints the checkbox with the same cream color used for the terms label.
                checkTermsandConditions.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(new Color(ContextCompat.GetColor(this, Resource.Color.cream_color)));

                // Picks text sizes from the raw pixel width. For example, 720 takes the first
                // branch, 1080 the second, and 1440 the last. The first two branches set identical
                // sizes, and the last branch leaves the submit button at its layout size.
                DisplayMetrics metrics = Resources.DisplayMetrics;
                var width = metrics.WidthPixels;

                if (width <= 720)
                {
                    btnSubmit.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
                    txtRadioEnglish.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
                    txtRadioHindi.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
                    txtRadioGujarati.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
                    txtTermsandConditions.SetTextSize(Android.Util.ComplexUnitType.Sp, 12);
                    txtHaveAccount.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
                    txtLoginRegister.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
                }
                else if (width <= 1080)
                {
                    btnSubmit.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
                    txtRadioEnglish.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
                    txtRadioHindi.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
                    txtRadioGujarati.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
                    txtTermsandConditions.SetTextSize(Android.Util.ComplexUnitType.Sp, 12);
                    txtHaveAccount.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
                    txtLoginRegister.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
                }
                else
                {
                    txtRadioEnglish.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
                    txtRadioHindi.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
                    txtRadioGujarati.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
                    txtTermsandConditions.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
                    txtHaveAccount.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
                    txtLoginRegister.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
                }
                // ChainCode is read from the launching intent and is null when the extra is
                // missing. BtnSubmit_Click sends it only when it is non-empty.
                ChainCode = Intent.GetStringExtra("ChainCode");

                // The view model is created here and must finish LoadLanguageAsync before
                // BtnSubmit_Click can look up a language in its Items.
                _registerViewModel = new RegisterViewModel();
                await _registerViewModel.LoadLanguageAsync();

                // The using block disposes the service as soon as the page settings for this
                // screen have been fetched.
                using (PageSettingService objService = new PageSettingService())
                {
                    await objService.GetData(Helpers.APIGetType.RegisterActivity);
                }
            }
            catch (Exception ex)
            {
                // Any failure during setup, including a failed await, ends up here and is only
                // logged, so the screen may stay partly set up.
                ex.LogException();
            }
        }
        #endregion

        #region [ Variable Declaration And Helper Methods ]
        /// <summary>
        /// The selected location models start as new empty instances, and a higher-level choice
        /// replaces the lower ones with new instances. The picker handlers therefore test the id
        /// value, not just null, before opening a lower-level dialog.
        /// </summary>
        private CityModel SelectedCity = new CityModel();
        private DistrictModel SelectedDistrict = new DistrictModel();
        private TalukaModel SelectedTaluka = new TalukaModel();
        private VillageModel SelectedVillage = new VillageModel();
        private StateModel SelectedState = new StateModel();
        /// <summary>
        /// Shared view model. It loads the language list in OnCreate and performs the registration
        /// call in BtnSubmit_Click.
        /// </summary>
        private RegisterViewModel _registerViewModel;
        /// <summary>
        /// SelectedLanguageName holds the localized display name of the checked radio button until
        /// BtnSubmit_Click maps it to a key.
        /// </summary>
        private string SelectedLanguageName, ChainCode;
        /// <summary>
        /// Ids of the current picks. Each is passed to its dialog's NewInstace as the current
        /// selection and reset to 0 when a higher level changes.
        /// </summary>
        public int _cityId = 0, _stateId = 0, _districtId = 0, _talukaId = 0, _villageId = 0;
        /// <summary>
        /// Validity flags, all false until a handler sets them. Text flags follow emptiness on
        /// every change. Location flags are only ever set to true, so CheckValues also tests the
        /// value text of each location row.
        /// </summary>
        private bool IsFirstNameValidText, IsLastNameValidText, IsPhoneValidText, IsCityValidText,
            IsPasswordValidtext, IsRetypeValidtext, IsZipCodeValidtext, IsStreetValidtext, IsStateValidText, IsDistrictValidText,
            IsTalukaValidText, IsVillageValidText;
        #endregion

        #region [ Cilck Events ]
        /// <summary>
        /// Handlers are attached on every resume and detached in OnPause, so each is attached
        /// exactly once while the activity is in front. Adding them without the matching removal
        /// would make each event fire its handler several times after a pause and resume.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                // The subscriptions here must stay one-for-one with the removals in OnPause; a
                // handler added here but not removed there would pile up on each resume.
                imgRegisterBack.Click += ImgRegisterBack_Click;
                edtFirstNameRegister.TextChanged += EdtFirstNameRegister_TextChanged;
                edtFirstNameRegister.FocusChange += EdtFirstNameRegister_FocusChange;
                edtLastNameRegister.TextChanged += EdtLastNameRegister_TextChanged;
                edtLastNameRegister.FocusChange += EdtLastNameRegister_FocusChange;
                edtPhoneRegister.TextChanged += EdtPhoneRegister_TextChanged;
                edtPhoneRegister.FocusChange += EdtPhoneRegister_FocusChange;
                rltCityRegister.Click += RltCityRegister_Click;
                rltTalukaRegister.Click += RltTalukaRegister_Click;
                rltStateRegister.Click += RltStateRegister_Click;
                rltVillageRegister.Click += RltVillageRegister_Click;
                rltDistrictRegister.Click += RltDistrictRegister_Click;
                edtPasswordRegister.TextChanged += EdtPasswordRegister_TextChanged;
                edtPasswordRegister.FocusChange += EdtPasswordRegister_FocusChange;
                edtZipCodeRegister.TextChanged += EdtZipCodeRegister_TextChanged;
                edtZipCodeRegister.FocusChange += EdtZipCodeRegister_FocusChange;
                edtStreetRegister.TextChanged += EdtStreetRegister_TextChanged;
                edtStreetRegister.FocusChange += EdtStreetRegister_FocusChange;
                edtRetypeRegister.TextChanged += EdtRetypeRegister_TextChanged;
                edtRetypeRegister.FocusChange += EdtRetypeRegister_FocusChange;
                txtRadioEnglish.CheckedChange += TxtRadioEnglish_CheckedChange;
                txtRadioHindi.CheckedChange += TxtRadioHindi_CheckedChange;
                txtRadioGujarati.CheckedChange += TxtRadioGujarati_CheckedChange;
                checkTermsandConditions.Click += CheckTermsandConditions_Click;
                txtLoginRegister.Click += TxtLoginRegister_Click;
                btnSubmit.Click += BtnSubmit_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Mirrors OnResume. Input events that arrive while the activity is paused reach none of
        /// these handlers.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();

                // Removes each handler that OnResume added, in the same order.
                imgRegisterBack.Click -= ImgRegisterBack_Click;
                edtFirstNameRegister.TextChanged -= EdtFirstNameRegister_TextChanged;
                edtFirstNameRegister.FocusChange -= EdtFirstNameRegister_FocusChange;
                edtLastNameRegister.TextChanged -= EdtLastNameRegister_TextChanged;
                edtLastNameRegister.FocusChange -= EdtLastNameRegister_FocusChange;
                edtPhoneRegister.TextChanged -= EdtPhoneRegister_TextChanged;
                edtPhoneRegister.FocusChange -= EdtPhoneRegister_FocusChange;
                rltCityRegister.Click -= RltCityRegister_Click;
                rltTalukaRegister.Click -= RltTalukaRegister_Click;
                rltStateRegister.Click -= RltStateRegister_Click;
                rltVillageRegister.Click -= RltVillageRegister_Click;
                rltDistrictRegister.Click -= RltDistrictRegister_Click;
                edtPasswordRegister.TextChanged -= EdtPasswordRegister_TextChanged;
                edtPasswordRegister.FocusChange -= EdtPasswordRegister_FocusChange;
                edtZipCodeRegister.TextChanged -= EdtZipCodeRegister_TextChanged;
                edtZipCodeRegister.FocusChange -= EdtZipCodeRegister_FocusChange;
                edtStreetRegister.TextChanged -= EdtStreetRegister_TextChanged;
                edtStreetRegister.FocusChange -= EdtStreetRegister_FocusChange;
                edtRetypeRegister.TextChanged -= EdtRetypeRegister_TextChanged;
                edtRetypeRegister.FocusChange -= EdtRetypeRegister_FocusChange;
                txtRadioEnglish.CheckedChange -= TxtRadioEnglish_CheckedChange;
                txtRadioHindi.CheckedChange -= TxtRadioHindi_CheckedChange;
                txtRadioGujarati.CheckedChange -= TxtRadioGujarati_CheckedChange;
                checkTermsandConditions.Click -= CheckTermsandConditions_Click;
                txtLoginRegister.Click -= TxtLoginRegister_Click;
                btnSubmit.Click -= BtnSubmit_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Backs the pressed.
        /// </summary>
        public override void OnBackPressed()
        {
            // Runs the base back handling, then finishes the activity and plays the exit
            // animation. The back arrow image and the toolbar Home item both route through here,
            // so all three exits look the same.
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

        /// <summary>
        /// Handles only the toolbar Home item by treating it as back; every other item, and any
        /// exception, falls through to the base implementation.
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
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// The on-screen back arrow behaves exactly like the system back button.
        /// </summary>
        private void ImgRegisterBack_Click(object sender, EventArgs e)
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
        /// Same pattern for every text field. A non-empty value shows the floating label, hides the
        /// prompt and sets the flag. An empty value, for example after deleting the last character,
        /// reverses all three.
        /// </summary>
        private void EdtFirstNameRegister_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Only emptiness is tested, so a single space counts as a valid first name.
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtFirstNameRegister.Visibility = ViewStates.Visible;
                    txtFirstNameValidation.Visibility = ViewStates.Invisible;
                    IsFirstNameValidText = true;
                }
                else
                {
                    txtFirstNameRegister.Visibility = ViewStates.Invisible;
                    txtFirstNameValidation.Visibility = ViewStates.Visible;
                    IsFirstNameValidText = false;
                }
                // Re-evaluated on each keystroke so the submit button follows the field state at
                // once.
                CheckValues();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Focus highlighting, repeated for each input: on focus the icon turns orange and the
        /// underline takes the top-nav color, and on blur both return to the edit-text color.
        /// </summary>
        private void EdtFirstNameRegister_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    imgFirstName.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.orange_color)));
                    vwFirstName.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }

                else
                {
                    imgFirstName.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                    vwFirstName.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Same empty or non-empty toggle as the first name, driving IsLastNameValidText.
        /// </summary>
        private void EdtLastNameRegister_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtLastNameRegister.Visibility = ViewStates.Visible;
                    txtLastNameValidation.Visibility = ViewStates.Invisible;
                    IsLastNameValidText = true;
                }
                else
                {
                    txtLastNameRegister.Visibility = ViewStates.Invisible;
                    txtLastNameValidation.Visibility = ViewStates.Visible;
                    IsLastNameValidText = false;
                }
                CheckValues();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void EdtLastNameRegister_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    imgLastName.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.orange_color)));
                    vwLastName.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }

                else
                {
                    imgLastName.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                    vwLastName.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Only emptiness is checked here, with no length or digit test, before IsPhoneValidText is
        /// set.
        /// </summary>
        private void EdtPhoneRegister_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtPhoneRegister.Visibility = ViewStates.Visible;
                    txtPhoneValidation.Visibility = ViewStates.Invisible;
                    IsPhoneValidText = true;
                }
                else
                {
                    txtPhoneRegister.Visibility = ViewStates.Invisible;
                    txtPhoneValidation.Visibility = ViewStates.Visible;
                    IsPhoneValidText = false;
                }
                CheckValues();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void EdtPhoneRegister_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    imgPhone.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.orange_color)));
                    vwPhone.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }

                else
                {
                    imgPhone.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                    vwPhone.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Same focus highlighting as the other inputs, applied to the zip code icon and underline.
        /// </summary>
        private void EdtZipCodeRegister_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    imgZipCode.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.orange_color)));
                    vwZipCode.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }

                else
                {
                    imgZipCode.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                    vwZipCode.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Sets IsZipCodeValidtext and toggles the label and prompt. CheckValues does not include
        /// the zip code, so this field does not affect the submit button.
        /// </summary>
        private void EdtZipCodeRegister_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtZipCodeRegister.Visibility = ViewStates.Visible;
                    txtZipCodeValidation.Visibility = ViewStates.Invisible;
                    IsZipCodeValidtext = true;
                }
                else
                {
                    txtZipCodeRegister.Visibility = ViewStates.Invisible;
                    txtZipCodeValidation.Visibility = ViewStates.Visible;
                    IsZipCodeValidtext = false;
                }
                CheckValues();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the state picker. The state has no prerequisite, unlike the district, taluka and
        /// village pickers.
        /// </summary>
        private void RltStateRegister_Click(object sender, EventArgs e)
        {
            try
            {
                // With no network the tap does nothing, with no message.
                if (!Utils.IsNetworkAvailable)
                    return;

                // Any dialog already shown under the "dialog" tag is removed in the same
                // transaction, so only one picker is on screen. AddToBackStack lets back dismiss
                // the picker.
                var ft = SupportFragmentManager.BeginTransaction();
                var prev = SupportFragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    ft.Remove(prev);
                }
                ft.AddToBackStack(null);

                Bundle bundle = new Bundle();
                // The state picker receives a StateId of 0 in its bundle and the current _stateId
                // as its selection.
                bundle.PutInt("StateId", 0);

                var objDialogFragment = RegisterStateDialogFragment.NewInstace(bundle, _stateId);
                objDialogFragment.Show(ft, "dialog");
                // The callback is attached after Show; the picker invokes it with the chosen
                // StateModel.
                objDialogFragment.AddStateData += AddStateValue;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores the chosen state and clears district, taluka and village, since they belong to
        /// the old state. Their flags stay true, but their value text is now empty, so CheckValues
        /// disables submit until they are picked again.
        /// </summary>
        private void AddStateValue(StateModel obj)
        {
            try
            {
                _stateId = obj.StateId;
                txtStateValueRegister.Text = obj.LocaleName;
                txtStateRegister.Visibility = ViewStates.Visible;
                SelectedState = obj;

                // District, taluka and village are each reset the same way: empty value text,
                // hidden label, id 0 and a new empty model. The new empty models make the id
                // guards in the lower pickers fail until a new choice is made.
                txtDistrictValueRegister.Text = string.Empty;
                txtDistrictRegister.Visibility = ViewStates.Invisible;
                _districtId = 0;
                SelectedDistrict = new DistrictModel();

                txtTalukaValueRegister.Text = string.Empty;
                txtTalukaRegister.Visibility = ViewStates.Invisible;
                _talukaId = 0;
                SelectedTaluka = new TalukaModel();

                txtVillageValueRegister.Text = string.Empty;
                txtVillageRegister.Visibility = ViewStates.Invisible;
                _villageId = 0;
                SelectedVillage = new VillageModel();

                // The state flag is set and then the button state is rechecked with the cleared
                // lower levels.
                IsStateValidText = true;
                CheckValues();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        /// <summary>
        /// The district picker opens only after a state with a positive id is chosen. Otherwise a
        /// toast asks for the state first.
        /// </summary>
        private void RltDistrictRegister_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                    return;

                if (SelectedState != null && SelectedState.StateId > 0)
                {
                    var ft = SupportFragmentManager.BeginTransaction();
                    var prev = SupportFragmentManager.FindFragmentByTag("dialog");
                    if (prev != null)
                    {
                        ft.Remove(prev);
                    }
                    ft.AddToBackStack(null);

                    Bundle bundle = new Bundle();
                    // Passes the chosen state's id so the picker can limit its list to that state,
                    // plus the current _districtId as the selection.
                    bundle.PutInt("StateId", SelectedState.StateId);

                    var objDialogFragment = DistrictFragment.NewInstace(bundle, _districtId);
                    objDialogFragment.Show(ft, "dialog");
                    objDialogFragment.AddDistrictData += AddDistrictData;
                }
                else
                {
                    Utils.ToastMessage(this, LocalizeStrings.LocalizationResources.AddAddress_PleaseSelectStateFirst);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores the chosen district and clears taluka and village, which depend on it. The state
        /// selection is left as it is.
        /// </summary>
        private void AddDistrictData(DistrictModel obj)
        {
            try
            {
                _districtId = obj.DistrictId;
                txtDistrictValueRegister.Text = obj.LocaleName;
                txtDistrictRegister.Visibility = ViewStates.Visible;
                SelectedDistrict = obj;

                txtTalukaValueRegister.Text = string.Empty;
                txtTalukaRegister.Visibility = ViewStates.Invisible;
                _talukaId = 0;
                SelectedTaluka = new TalukaModel();

                txtVillageValueRegister.Text = string.Empty;
                txtVillageRegister.Visibility = ViewStates.Invisible;
                _villageId = 0;
                SelectedVillage = new VillageModel();

                // As with the state, the cleared lower levels keep submit disabled through their
                // empty value text.
                IsDistrictValidText = true;

                CheckValues();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The village picker needs state, district and taluka in that order. The first missing
        /// level decides the toast: no state asks for all three, a state without a district asks
        /// for district and taluka, and only a missing taluka asks for the taluka alone.
        /// </summary>
        private void RltVillageRegister_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                    return;

                if (SelectedState != null && SelectedState.StateId > 0)
                {
                    if (SelectedDistrict != null && SelectedDistrict.DistrictId > 0)
                    {
                        if (SelectedTaluka != null && SelectedTaluka.TalukaId > 0)
                        {
                            var ft = SupportFragmentManager.BeginTransaction();
                            var prev = SupportFragmentManager.FindFragmentByTag("dialog");
                            if (prev != null)
                            {
                                ft.Remove(prev);
                            }
                            ft.AddToBackStack(null);

                            Bundle bundle = new Bundle();
                            // The village picker gets both the taluka and district ids, along with
                            // the current _villageId as the selection.
                            bundle.PutInt("TalukaId", SelectedTaluka.TalukaId);
                            bundle.PutInt("DistrictId", SelectedDistrict.DistrictId);

                            var objDialogFragment = VillageFragment.NewInstace(bundle, _villageId);
                            objDialogFragment.Show(ft, "dialog");
                            objDialogFragment.AddVillageData += AddVillageData;
                        }
                        else
                        {
                            Utils.ToastMessage(this, LocalizeStrings.LocalizationResources.AddAddress_PleaseSelectTalukaFirst);
                        }
                    }
                    else
                    {
                        Utils.ToastMessage(this, LocalizeStrings.LocalizationResources.AddAddress_PleaseSelectDistrictTalukaFirst);
                    }
                }
                else
                {
                    Utils.ToastMessage(this, LocalizeStrings.LocalizationResources.AddAddress_PleaseSelectStateDistrictTalukaFirst);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Village is the last level, so nothing is cleared here. Setting its flag and text can
        /// complete the chain that CheckValues needs.
        /// </summary>
        private void AddVillageData(VillageModel obj)
        {
            try
            {
                _villageId = obj.VillageId;
                txtVillageValueRegister.Text = obj.LocaleName;
                txtVillageRegister.Visibility = ViewStates.Visible;
                SelectedVillage = obj;

                IsVillageValidText = true;
                CheckValues();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Same focus highlighting, applied to the street icon and underline.
        /// </summary>
        private void EdtStreetRegister_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    imgStreet.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.orange_color)));
                    vwStreet.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }

                else
                {
                    imgStreet.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                    vwStreet.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Sets IsStreetValidtext and toggles the label and prompt. Like the zip code, the street
        /// is not part of CheckValues.
        /// </summary>
        private void EdtStreetRegister_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtStreetRegister.Visibility = ViewStates.Visible;
                    txtStreetValidation.Visibility = ViewStates.Invisible;
                    IsStreetValidtext = true;
                }
                else
                {
                    txtStreetRegister.Visibility = ViewStates.Invisible;
                    txtStreetValidation.Visibility = ViewStates.Visible;
                    IsStreetValidtext = false;
                }
                CheckValues();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The taluka picker needs a state and then a district. A missing state gives the combined
        /// state and district toast, and a missing district alone gives the district toast.
        /// </summary>
        private void RltTalukaRegister_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                    return;

                if (SelectedState != null && SelectedState.StateId > 0)
                {
                    if (SelectedDistrict != null && SelectedDistrict.DistrictId > 0)
                    {
                        var ft = SupportFragmentManager.BeginTransaction();
                        var prev = SupportFragmentManager.FindFragmentByTag("dialog");
                        if (prev != null)
                        {
                            ft.Remove(prev);
                        }
                        ft.AddToBackStack(null);

                        Bundle bundle = new Bundle();
                        // Only the district id is passed, along with the current _talukaId as the
                        // selection.
                        bundle.PutInt("DistrictId", SelectedDistrict.DistrictId);

                        var objDialogFragment = TalukaFragment.NewInstace(bundle, _talukaId);
                        objDialogFragment.Show(ft, "dialog");
                        objDialogFragment.AddTalukaData += AddTalukaData;
                    }
                    else
                    {
                        Utils.ToastMessage(this, LocalizeStrings.LocalizationResources.AddAddress_PleaseSelectDistrictFirst);
                    }
                }
                else
                {
                    Utils.ToastMessage(this, LocalizeStrings.LocalizationResources.AddAddress_PleaseSelectStateDistrictFirst);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores the chosen taluka and clears only the village, so a new village must be picked
        /// before submit turns back on.
        /// </summary>
        private void AddTalukaData(TalukaModel obj)
        {
            try
            {
                _talukaId = obj.TalukaId;
                txtTalukaValueRegister.Text = obj.LocaleName;
                txtTalukaRegister.Visibility = ViewStates.Visible;
                SelectedTaluka = obj;

                txtVillageValueRegister.Text = string.Empty;
                txtVillageRegister.Visibility = ViewStates.Invisible;
                _villageId = 0;
                SelectedVillage = new VillageModel();

                IsTalukaValidText = true;
                CheckValues();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the city picker. Unlike the other location pickers it has no prerequisite and
        /// clears nothing.
        /// </summary>
        private void RltCityRegister_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                    return;

                var ft = SupportFragmentManager.BeginTransaction();
                var prev = SupportFragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    ft.Remove(prev);
                }
                ft.AddToBackStack(null);

                Bundle bundle = new Bundle();
                // The city picker receives a StateId of 0, the same as the state picker, so it
                // does not depend on the chosen state.
                bundle.PutInt("StateId", 0);

                var objDialogFragment = CityFragment.NewInstace(bundle, _cityId);
                objDialogFragment.Show(ft, "dialog");
                objDialogFragment.AddCityData += AddCityData;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores the city and sets IsCityValidText. CheckValues does not read the city flag or
        /// text, so this choice does not change whether submit is enabled.
        /// </summary>
        private void AddCityData(CityModel obj)
        {
            try
            {
                _cityId = obj.CityId;
                txtCityValueRegister.Text = obj.LocaleName;
                txtCityRegister.Visibility = ViewStates.Visible;
                SelectedCity = obj;

                IsCityValidText = true;
                CheckValues();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Toggles the password label and prompt on emptiness and sets IsPasswordValidtext. The
        /// text is sent unchanged as Password on submit.
        /// </summary>
        private void EdtPasswordRegister_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtPasswordRegister.Visibility = ViewStates.Visible;
                    txtPasswordValidation.Visibility = ViewStates.Invisible;
                    IsPasswordValidtext = true;
                }
                else
                {
                    txtPasswordRegister.Visibility = ViewStates.Invisible;
                    txtPasswordValidation.Visibility = ViewStates.Visible;
                    IsPasswordValidtext = false;
                }
                CheckValues();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Same focus highlighting, applied to the password icon and underline.
        /// </summary>
        private void EdtPasswordRegister_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    imgPassword.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.orange_color)));
                    vwPassword.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }

                else
                {
                    imgPassword.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                    vwPassword.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The flag records only that the retype field is non-empty. Its text is sent as
        /// ConfirmPassword in BtnSubmit_Click.
        /// </summary>
        private void EdtRetypeRegister_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtRetypeRegister.Visibility = ViewStates.Visible;
                    txtRetypeValidation.Visibility = ViewStates.Invisible;
                    IsRetypeValidtext = true;
                }
                else
                {
                    txtRetypeRegister.Visibility = ViewStates.Invisible;
                    txtRetypeValidation.Visibility = ViewStates.Visible;
                    IsRetypeValidtext = false;
                }
                CheckValues();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Same focus highlighting, applied to the retype icon and underline.
        /// </summary>
        private void EdtRetypeRegister_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    imgRetype.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.orange_color)));
                    vwRetype.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }

                else
                {
                    imgRetype.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                    vwRetype.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// When English becomes checked, it becomes the selected language and takes the highlight
        /// tint. When it becomes unchecked, only its tint returns to the edit-text color, and the
        /// newly checked button's handler sets SelectedLanguageName.
        /// </summary>
        private void TxtRadioEnglish_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    SelectedLanguageName = LocalizeStrings.LocalizationResources.Global_English;
                    txtRadioEnglish.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
                    txtRadioEnglish.SetTextColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    txtRadioEnglish.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                    txtRadioEnglish.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Same as the English handler; when checked, SelectedLanguageName becomes the localized
        /// Hindi string.
        /// </summary>
        private void TxtRadioHindi_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    SelectedLanguageName = LocalizeStrings.LocalizationResources.Global_Hindi;
                    txtRadioHindi.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
                    txtRadioHindi.SetTextColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    txtRadioHindi.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                    txtRadioHindi.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Same as the English handler; when checked, SelectedLanguageName becomes the localized
        /// Gujarati string.
        /// </summary>
        private void TxtRadioGujarati_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    SelectedLanguageName = LocalizeStrings.LocalizationResources.Global_Gujarati;
                    txtRadioGujarati.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
                    txtRadioGujarati.SetTextColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    txtRadioGujarati.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                    txtRadioGujarati.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.edittext_color)));
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Click is used rather than CheckedChange. A user tap toggles the box before Click fires,
        /// so CheckValues sees the new state.
        /// </summary>
        private void CheckTermsandConditions_Click(object sender, EventArgs e)
        {
            try
            {
                CheckValues();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the login screen. ClearTop means that if LoginActivity is already in the task, the
        /// activities above it, including this one, are removed.
        /// </summary>
        private void TxtLoginRegister_Click(object sender, EventArgs e)
        {
            try
            {
                Intent objIntent = new Intent(this, typeof(LoginActivity));
                objIntent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(objIntent);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Sets the submit button's look and enabled state from the shared flags and the current
        /// field values. It is called after every input change.
        /// </summary>
        private void CheckValues()
        {
            try
            {
                // The button is dimmed to 0.6 if any of these is true: first name, last name,
                // phone, password or retype is empty or flagged invalid; any of the state,
                // district, taluka or village value texts is empty or its flag is unset; or the
                // terms box is unchecked. Only when all are satisfied does alpha become 1. City,
                // zip code and street are not tested.
                btnSubmit.Alpha = edtFirstNameRegister.Text.IsEmpty() || !IsFirstNameValidText || edtLastNameRegister.Text.IsEmpty() || !IsLastNameValidText || edtPhoneRegister.Text.IsEmpty() || !IsPhoneValidText || edtPasswordRegister.Text.IsEmpty() || !IsPasswordValidtext || edtRetypeRegister.Text.IsEmpty() || !IsRetypeValidtext || txtStateValueRegister.Text.IsEmpty() || !IsStateValidText || txtDistrictValueRegister.Text.IsEmpty() || !IsDistrictValidText || txtTalukaValueRegister.Text.IsEmpty() || !IsTalukaValidText || txtVillageValueRegister.Text.IsEmpty() || !IsVillageValidText || !checkTermsandConditions.Checked ? 0.6f : 1f;
                // Enabled follows the alpha just set, so the two can only be 1 and enabled, or 0.6
                // and disabled.
                btnSubmit.Enabled = btnSubmit.Alpha == 1f ? true : false;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Converts the chosen language into a language id, saves the language setting, sends the
        /// registration and, on success, opens OTP verification. Any exception, including a failed
        /// lookup, is logged and the user stays on this screen.
        /// </summary>
        private async void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Replaces the two non-English display strings with the English names used to look
                // up languages; English keeps its localized value. For example, when the Gujarati
                // button is checked, the name becomes "Gujarati" before the lookup below.
                if (SelectedLanguageName == "हिन्दी")
                {
                    SelectedLanguageName = "Hindi";
                }
                else if (SelectedLanguageName == "ગુજરાતી")
                {
                    SelectedLanguageName = "Gujarati";
                }

                // Finds the first loaded language whose Name equals the mapped name exactly. If
                // none matches, obj is null, reading obj.LanguageId below throws, and the catch
                // only logs it.
                var obj = _registerViewModel.Items.Where(x => x.Name.Equals(SelectedLanguageName)).FirstOrDefault();

                // The app language setting is stored in lowercase, for example "gujarati", and is
                // written before the registration request is sent.
                Helpers.Settings.SelectedLanguage = SelectedLanguageName.ToLower();

                // Only the village id goes into the request, since it implies the higher levels.
                // ChainCode is null when the intent extra was missing or empty.
                RegisterRequestModel requestModel = new RegisterRequestModel
                {
                    FirstName = edtFirstNameRegister.Text,
                    LastName = edtLastNameRegister.Text,
                    PhoneNumber = edtPhoneRegister.Text,
                    Password = edtPasswordRegister.Text,
                    ConfirmPassword = edtRetypeRegister.Text,
                    Language = obj.LanguageId,
                    VillageId = SelectedVillage.VillageId,
                    ChainCode = !string.IsNullOrEmpty(ChainCode) ? ChainCode : null
                };

                // The view model calls back with a success flag. Nothing happens here on failure,
                // so any failure message would come from GetRegisterAsync itself.
                await _registerViewModel.GetRegisterAsync(requestModel, (isSuccess) =>
                {
                    if (isSuccess)
                    {
                        // The phone number and password are handed to OtpVerificationActivity, and
                        // the IsRegister extra marks this as the sign-up path. This activity is
                        // not finished here.
                        Intent objAct = new Intent(this, typeof(OtpVerificationActivity));
                        objAct.PutExtra("MobileNo", requestModel.PhoneNumber);
                        objAct.PutExtra("Password", requestModel.Password);
                        objAct.PutExtra("IsRegister", true);
                        StartActivity(objAct);
                    }
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

    }
}
