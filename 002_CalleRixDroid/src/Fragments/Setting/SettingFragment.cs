/*
 * Drives the settings screen. It finds each row, label, language radio button and the notification
 * switch in the inflated layout, applies localized text and fonts, and shows the preferences
 * stored in Helpers.Settings. Click and checked-change handlers are attached in OnResume and
 * removed in OnPause, so the lookups in OnViewCreated must run first. Most rows open another
 * activity. The language radios show a confirmation dialog and then upload the profile through
 * ProfileViewModel; only a successful upload stores the new language and refreshes text here and
 * in MainActivity. Log out clears stored data and restarts at the language screen in a fresh task.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.LoginSignUp;
using CalleRix.Droid.Activity.Setting;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models.RequestModel;
using CalleRix.ViewModels;
using Square.Picasso;


namespace CalleRix.Droid.Fragments.Setting
{
    public class SettingFragment : BaseFragment
    {
        /// <summary>
        /// Ripple wrappers around each row; these, not the inner layouts or labels, receive the row
        /// click handlers in OnResume.
        /// </summary>
        Com.Balysv.Materialripple.MaterialRippleLayout materialMyProfile,
         materialDealerDetails,  materialNotifications,  materialChangePassword,  materialPrivacyPolicy,
            materialHelp, materialAboutUs, materialLogOut;
        RelativeLayout rltMyProfile, rltDealerDetails, rltNotifications;
        /// <summary>
        /// Language choices; their checked state and tint are driven from
        /// Helpers.Settings.SelectedLanguage rather than left to the radio group alone.
        /// </summary>
        RadioButton txtRadioEnglish, txtRadioHindi, txtRadioGujarati;
        Switch switchNotification;
        View vwDealerDetails;
        TextView txtChangePassword, txtPrivacyPolicy, txtHelp, txtAboutUs, txtLogOut, txtMyProfile,
            txtDealerDetails, txtLangauge, txtNotification;
        /// <summary>
        /// Created in OnViewCreated and used only by ChangeLanguage, which sends the profile with
        /// the newly chosen language.
        /// </summary>
        CalleRix.ViewModels.ProfileViewModel profileviewmodel;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view; the
            // container only supplies layout parameters.
            View view = inflater.Inflate(Resource.Layout.FragmentSetting, container, false);
            return view;
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                // Every field read by ApplyText and the lifecycle handlers is assigned here, so
                // this block must finish before ApplyText or OnResume touch them; a null lookup
                // throws at first use and is logged, leaving the later steps undone.
                materialMyProfile = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialMyProfile);
                rltMyProfile = view.FindViewById<RelativeLayout>(Resource.Id.rltMyProfile);
                txtMyProfile = view.FindViewById<TextView>(Resource.Id.txtMyProfile);
                ImageView imgmyprofile = view.FindViewById<ImageView>(Resource.Id.imgmyprofile);

                materialDealerDetails = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialDealerDetails);
                rltDealerDetails = view.FindViewById<RelativeLayout>(Resource.Id.rltDealerDetails);
                txtDealerDetails = view.FindViewById<TextView>(Resource.Id.txtDealerDetails);
                ImageView imgDealerProfile = view.FindViewById<ImageView>(Resource.Id.imgDealerProfile);
                vwDealerDetails = view.FindViewById<View>(Resource.Id.vwDealerDetails);

                txtLangauge = view.FindViewById<TextView>(Resource.Id.txtLangauge);
                txtRadioEnglish = view.FindViewById<RadioButton>(Resource.Id.txtRadioEnglish);
                txtRadioHindi = view.FindViewById<RadioButton>(Resource.Id.txtRadioHindi);
                txtRadioGujarati = view.FindViewById<RadioButton>(Resource.Id.txtRadioGujarati);

                materialNotifications = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialNotifications);
                rltNotifications = view.FindViewById<RelativeLayout>(Resource.Id.rltNotifications);
                txtNotification = view.FindViewById<TextView>(Resource.Id.txtNotification);
                switchNotification = view.FindViewById<Switch>(Resource.Id.switchNotification);

                materialChangePassword = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialChangePassword);
                txtChangePassword = view.FindViewById<TextView>(Resource.Id.txtChangePassword);

                materialPrivacyPolicy = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialPrivacyPolicy);
                txtPrivacyPolicy = view.FindViewById<TextView>(Resource.Id.txtPrivacyPolicy);

                materialHelp = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialHelp);
                txtHelp = view.FindViewById<TextView>(Resource.Id.txtHelp);

                materialAboutUs = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialAboutUs);
                txtAboutUs = view.FindViewById<TextView>(Resource.Id.txtAboutUs);

                materialLogOut = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialLogOut);
                txtLogOut = view.FindViewById<TextView>(Resource.Id.txtLogOut);

                // Text is applied before the fonts because both steps work on the same fields; the
                // view model is created here so that a language change always has one to use.
                ApplyText();
                profileviewmodel = new ProfileViewModel();
                txtMyProfile.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtDealerDetails.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtLangauge.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtRadioEnglish.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtRadioHindi.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtRadioGujarati.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtNotification.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtChangePassword.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtPrivacyPolicy.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtHelp.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtAboutUs.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtLogOut.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                // Only the radio matching the stored key is checked and tinted with the top bar
                // colour. The others keep their layout appearance. If SelectedLanguage holds any
                // value other than these three keys, no radio is checked.
                if (Helpers.Settings.SelectedLanguage == "english")
                {
                    txtRadioEnglish.Checked = true;
                    txtRadioEnglish.ButtonTintList = ColorStateList.ValueOf(Helper.Utils.TopNavBackgroundColor);
                    txtRadioEnglish.SetTextColor(Helper.Utils.TopNavBackgroundColor);
                }
                else if (Helpers.Settings.SelectedLanguage == "hindi")
                {
                    txtRadioHindi.Checked = true;
                    txtRadioHindi.ButtonTintList = ColorStateList.ValueOf(Helper.Utils.TopNavBackgroundColor);
                    txtRadioHindi.SetTextColor(Helper.Utils.TopNavBackgroundColor);
                }
                else if (Helpers.Settings.SelectedLanguage == "gujarati")
                {
                    txtRadioGujarati.Checked = true;
                    txtRadioGujarati.ButtonTintList = ColorStateList.ValueOf(Helper.Utils.TopNavBackgroundColor);
                    txtRadioGujarati.SetTextColor(Helper.Utils.TopNavBackgroundColor);
                }
                // The dealer row and its divider show only when the role is exactly "Dealer", as
                // an ordinal, case-sensitive string match; any other role hides both and frees
                // their space.
                if (Helpers.Settings.User.UserRole == "Dealer")
                {
                    materialDealerDetails.Visibility = ViewStates.Visible;
                    vwDealerDetails.Visibility = ViewStates.Visible;
                }
                else
                {
                    materialDealerDetails.Visibility = ViewStates.Gone;
                    vwDealerDetails.Visibility = ViewStates.Gone;
                }
                // Settings.IsChecked holds the opposite of the switch: true shows the switch off
                // and false shows it on. The switch is set here, before OnResume attaches
                // CheckedChange, so restoring it does not run the handler. Each branch writes
                // IsChecked back with the value it already had.
                if (Helpers.Settings.IsChecked == true)
                {
                    switchNotification.Checked = false;
                    Helpers.Settings.IsChecked = true;
                }
                else
                {
                    switchNotification.Checked = true;
                    Helpers.Settings.IsChecked = false;
                }
            }
            catch(Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }
        /// <summary>
        /// Reads the current LocalizationResources strings each time. It runs once when the view is
        /// created and again after a successful language change, once Utils.ChangeLannguageLocal
        /// has run.
        /// </summary>
        private void ApplyText()
        {
            try
            {
                txtMyProfile.Text = LocalizationResources.Global_MyProfile;
                txtDealerDetails.Text = LocalizationResources.Global_DealerDetails;
                txtLangauge.Text = LocalizationResources.Global_Language;
                txtRadioEnglish.Text = LocalizationResources.Global_English;
                txtRadioHindi.Text = LocalizationResources.Global_Hindi;
                txtRadioGujarati.Text = LocalizationResources.Global_Gujarati;
                txtNotification.Text = LocalizationResources.Setting_Notification;
                txtChangePassword.Text = LocalizationResources.Global_ChangePassword;
                txtPrivacyPolicy.Text = LocalizationResources.Global_PrivacyPolicy;
                txtHelp.Text = LocalizationResources.Global_Help;
                txtAboutUs.Text = LocalizationResources.Global_AboutUs;
                txtLogOut.Text = LocalizationResources.Settings_Logout;
            }
            catch (Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }
        /// <summary>
        /// Handlers are attached here and removed in OnPause as a pair. Each event then holds one
        /// subscription while the fragment is visible, and a tap never runs a handler twice after
        /// repeated resumes.
        /// </summary>
        public override void OnResume()
        {
            try
            {
                base.OnResume();
                materialMyProfile.Click += RltMyProfile_Click;
                materialDealerDetails.Click += MaterialDealerDetails_Click;
                txtRadioEnglish.Click += TxtRadioEnglish_Click;
                txtRadioHindi.Click += TxtRadioHindi_Click;
                txtRadioGujarati.Click += TxtRadioGujarati_Click;
                materialChangePassword.Click += TxtChangePassword_Click;
                materialPrivacyPolicy.Click += MaterialPrivacyPolicy_Click;
                materialHelp.Click += MaterialHelp_Click;
                materialAboutUs.Click += TxtAboutUs_Click;
                materialLogOut.Click += TxtLogOut_Click;
                switchNotification.CheckedChange += SwitchNotification_CheckedChange;
            }
            catch(Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }
        /// <summary>
        /// Detaches exactly the handlers that OnResume attached, using the same method groups, so
        /// the -= calls match the earlier += calls.
        /// </summary>
        public override void OnPause()
        {
            try
            {
                base.OnPause();
                materialMyProfile.Click -= RltMyProfile_Click;
                materialDealerDetails.Click -= MaterialDealerDetails_Click;
                txtRadioEnglish.Click -= TxtRadioEnglish_Click;
                txtRadioHindi.Click -= TxtRadioHindi_Click;
                txtRadioGujarati.Click -= TxtRadioGujarati_Click;
                materialChangePassword.Click -= TxtChangePassword_Click;
                materialPrivacyPolicy.Click -= MaterialPrivacyPolicy_Click;
                materialHelp.Click -= MaterialHelp_Click;
                materialAboutUs.Click -= TxtAboutUs_Click;
                materialLogOut.Click -= TxtLogOut_Click;
                switchNotification.CheckedChange -= SwitchNotification_CheckedChange;
            }
            catch (Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }

        /// <summary>
        /// Keeps the switch and Settings.IsChecked inverse. Turning the switch on stores false, and
        /// turning it off stores true. Setting Checked to the value the event already reports does
        /// not raise CheckedChange again, because Android's setChecked ignores unchanged values.
        /// </summary>
        private void SwitchNotification_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked == true)
                {
                    if (Helpers.Settings.IsChecked == true)
                    {
                        switchNotification.Checked = true;
                        Helpers.Settings.IsChecked = false;
                    }
                    else
                    {
                        switchNotification.Checked = true;
                        Helpers.Settings.IsChecked = false;
                    }
                }
                else
                {
                    switchNotification.Checked = false;
                    Helpers.Settings.IsChecked = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }

        private void RltMyProfile_Click(object sender, EventArgs e)
        {
            try
            {
                // ClearTop means that if this activity is already in the back stack, the
                // activities above it are closed instead of a second copy being stacked; the other
                // navigation rows below follow the same pattern.
                Intent intent1 = new Intent(Activity, typeof(MyProfileActivity));
                intent1.AddFlags(ActivityFlags.ClearTop);
               
                StartActivity(intent1);
                // The enter animation is requested right after StartActivity so that it applies to
                // this transition.
                Helper.Utils.EnterAnim(Activity);
            }
            catch (Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }

        }

        private void MaterialDealerDetails_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent1 = new Intent(Activity, typeof(DealerDetailsActivity));
                intent1.AddFlags(ActivityFlags.ClearTop);
               
                StartActivity(intent1);
                Helper.Utils.EnterAnim(Activity);
            }
            catch (Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }


        /// <summary>
        /// ChangeLanguage runs before the id is written, so it captures the old id as
        /// previousLanguageId. The new id then sits in Settings until the dialog answer arrives.
        /// Example: stored id 4 and the user taps Hindi. previousLanguageId becomes 4, the id is
        /// set to 2, and on OK the request carries 2 while Settings goes back to 4 until the upload
        /// succeeds.
        /// </summary>
        private void TxtRadioEnglish_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeLanguage("english");
                Helpers.Settings.SelectedLangaugeId = 4;
            }
            catch (Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }

        private void TxtRadioHindi_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeLanguage("hindi");
                Helpers.Settings.SelectedLangaugeId = 2;
            }
            catch (Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }

        private void TxtRadioGujarati_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeLanguage("gujarati");
                Helpers.Settings.SelectedLangaugeId = 1;
            }
            catch (Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }

        /// <summary>
        /// Confirms and applies a language switch. It takes a lowercase key, turns it into a
        /// display name for the dialog, and on OK uploads the stored profile with the pending
        /// language id. On success it stores the key and id, switches the locale and refreshes the
        /// screens. In every outcome the radios are re-synced to whatever language ends up stored.
        /// </summary>
        private void ChangeLanguage(string CurrentSelectLanguage)
        {
  
            try
            {
                // Read before the caller assigns the new id, so this holds the language that was
                // active before the tap and is used to restore Settings on cancel or while the
                // upload is pending.
                int previousLanguageId = Helpers.Settings.SelectedLangaugeId;
                // The key is replaced by its localized display name, which is used in the prompt
                // and mapped back to a key after the upload; an unknown key passes through
                // unchanged.
                if (CurrentSelectLanguage == "english")
                {
                    CurrentSelectLanguage = LocalizationResources.Global_English;

                }
                else if (CurrentSelectLanguage == "hindi")
                {
                    CurrentSelectLanguage = LocalizationResources.Global_Hindi;

                }
                else if (CurrentSelectLanguage == "gujarati")
                {
                    CurrentSelectLanguage = LocalizationResources.Global_Gujarati;

                }
                // The prompt combines the stored language key with the display name of the new
                // choice.
                string str = string.Format(LocalizationResources.Settings_AreYouSureYouWantChange, Helpers.Settings.SelectedLanguage, CurrentSelectLanguage);

                Activity.ShowAlertWithTwoButton(str, LocalizationResources.Ok, LocalizationResources.Global_Cancel, async (obj) =>
                {
                    if (obj)
                    {
                        // Every profile field is copied from the stored user so that the upload
                        // resends the current profile. Language is read from Settings when the
                        // callback runs, which then holds the id set by the click handler.
                        ProfileRequestModel profileRequestModel = new ProfileRequestModel
                        {
                            FirstName = Settings.User.FirstName,
                            LastName = Settings.User.LastName,
                            Address = Settings.User.Address,
                            DistrictId = Settings.User.DistrictId,
                            TalukaId = Settings.User.TalukaId,
                            VillageId = Settings.User.VillageId,
                            StateId = Settings.User.StateId,
                            ZipCode = Settings.User.Zipcode,
                            CountryId = Settings.User.CountryId,
                            Email = Settings.User.Email,
                            ProfileImage = Settings.User.ProfileImage,
                            Language = Settings.SelectedLangaugeId,
                        };
                        // The stored id goes back to the old value so that it only changes after
                        // the server accepts the upload; the success branch sets it from the
                        // request.
                        Helpers.Settings.SelectedLangaugeId = previousLanguageId;
                        await profileviewmodel.UploadProfile(profileRequestModel, obj1 =>
                        {
                            if (obj1)
                            {
                                // The display name is mapped back to a lowercase key by comparing
                                // it with these three literal names. A name that matches none of
                                // them is stored as Settings.SelectedLanguage exactly as it is.
                                if (CurrentSelectLanguage == "English")
                                {
                                    CurrentSelectLanguage = "english";
                                }
                                else if (CurrentSelectLanguage == "हिन्दी")
                                {
                                    CurrentSelectLanguage = "hindi";
                                }
                                else if (CurrentSelectLanguage == "ગુજરાતી")
                                {
                                    CurrentSelectLanguage = "gujarati";
                                }
                                // The key and id are stored first, then the locale is switched, so
                                // that ApplyText and MainActivity.UpdateLanguageData read strings
                                // for the new language.
                                Helpers.Settings.SelectedLanguage = CurrentSelectLanguage;
                                Helpers.Settings.SelectedLangaugeId = profileRequestModel.Language;
                                Helper.Utils.ChangeLannguageLocal();
                                ApplyText();
                                (Activity as MainActivity).UpdateLanguageData();
                            }
                        }

                        );
                        // Runs after the awaited upload finishes. The radios are re-synced with
                        // Settings.SelectedLanguage, which shows the new language after success
                        // and the previous one after failure, even though the user tapped a
                        // different radio.
                        SelectedLanguageValue();
                    }
                    else
                    {
                        // On cancel, the tapped radio has already become checked by the click
                        // itself. Restoring the id and re-syncing unchecks it and re-checks the
                        // stored language.
                        Helpers.Settings.SelectedLangaugeId = previousLanguageId;
                        SelectedLanguageValue();
                    }
                }, "");

            }
            catch (Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }
        /// <summary>
        /// Sets all three radios explicitly, checked with the top bar tint for the stored key and
        /// unchecked in light black for the rest. This undoes any check a click made without the
        /// change being confirmed. If the key matches none of them, all three end up unchecked.
        /// </summary>
        private void SelectedLanguageValue()
        {
            try
            {
                if (Helpers.Settings.SelectedLanguage == "english")
                {
                    txtRadioEnglish.ButtonTintList = ColorStateList.ValueOf(Helper.Utils.TopNavBackgroundColor);
                    txtRadioEnglish.SetTextColor(Helper.Utils.TopNavBackgroundColor);
                    txtRadioEnglish.Checked = true;
                }
                else
                {
                    // The colour resource is resolved through ContextCompat and wrapped in a
                    // Color, because ButtonTintList and SetTextColor take colour values rather
                    // than resource ids.
                    txtRadioEnglish.ButtonTintList = ColorStateList.ValueOf(new Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.colorLightBlack)));
                    txtRadioEnglish.SetTextColor(new Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.colorLightBlack)));
                    txtRadioEnglish.Checked = false;
                }

                if (Helpers.Settings.SelectedLanguage == "hindi")
                {
                    txtRadioHindi.ButtonTintList = ColorStateList.ValueOf(Helper.Utils.TopNavBackgroundColor);
                    txtRadioHindi.SetTextColor(Helper.Utils.TopNavBackgroundColor);
                    txtRadioHindi.Checked = true;
                }
                else
                {
                    txtRadioHindi.ButtonTintList = ColorStateList.ValueOf(new Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.colorLightBlack)));
                    txtRadioHindi.SetTextColor(new Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.colorLightBlack)));
                    txtRadioHindi.Checked = false;
                }

                if (Helpers.Settings.SelectedLanguage == "gujarati")
                {
                    txtRadioGujarati.ButtonTintList = ColorStateList.ValueOf(Helper.Utils.TopNavBackgroundColor);
                    txtRadioGujarati.SetTextColor(Helper.Utils.TopNavBackgroundColor);
                    txtRadioGujarati.Checked = true;
                }
                else
                {
                    txtRadioGujarati.ButtonTintList = ColorStateList.ValueOf(new Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.colorLightBlack)));
                    txtRadioGujarati.SetTextColor(new Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.colorLightBlack)));
                    txtRadioGujarati.Checked = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }

        private void MaterialNotifications_Click(object sender, EventArgs e)
        {
            try
            {
                if (switchNotification.Checked == true)
                {
                    if (Helpers.Settings.IsChecked == true)
                    {
                        switchNotification.Checked = false;
                    }

                }
                else
                {
                    switchNotification.Checked = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }

        private void TxtChangePassword_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent1 = new Intent(Activity, typeof(ChangePasswordActivity));
                intent1.AddFlags(ActivityFlags.ClearTop);
               
                StartActivity(intent1);
                Helper.Utils.EnterAnim(Activity);
            }
            catch (Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }

        private void MaterialPrivacyPolicy_Click(object sender, EventArgs e)
        {
            try
            {
                // Privacy Policy and About Us open the same AboutUsActivity. The extras tell them
                // apart, with Id 2 and the localized privacy title here and Id 1 with the About Us
                // title below.
                Intent intent1 = new Intent(Activity, typeof(AboutUsActivity));
                intent1.AddFlags(ActivityFlags.ClearTop);
                intent1.PutExtra("Id", 2);
                intent1.PutExtra("Title", LocalizationResources.Global_PrivacyPolicy);
                StartActivity(intent1);
                Helper.Utils.EnterAnim(Activity);
            }
            catch(Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }

        }

        private void MaterialHelp_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent1 = new Intent(Activity, typeof(HelpActivity));
                intent1.AddFlags(ActivityFlags.ClearTop);
               
                StartActivity(intent1);
                Helper.Utils.EnterAnim(Activity);
            }
            catch(Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }

        private void TxtAboutUs_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent1 = new Intent(Activity, typeof(AboutUsActivity));
                intent1.AddFlags(ActivityFlags.ClearTop);
                intent1.PutExtra("Id", 1);
                intent1.PutExtra("Title", LocalizationResources.Global_AboutUs);

                StartActivity(intent1);
                Helper.Utils.EnterAnim(Activity);
            }
            catch (Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }

        private void TxtLogOut_Click(object sender, EventArgs e)
        {
            try
            {
                // The callback receives true when the user confirms. Cancel does nothing, so the
                // session stays as it is.
                Activity.ShowAlertWithTwoButton(LocalizationResources.Global_LogoutAlert, LocalizationResources.Ok, LocalizationResources.Global_Cancel, (obj) =>
                {
                    if (obj)
                    {
                        // Stored data is cleared before the next screen starts, so it begins with
                        // nothing saved from this session.
                        Utility.ClearAllData();
                        Intent intent1 = new Intent(Activity, typeof(LanguageActivity));
                        // ClearTask together with NewTask closes every existing activity in the
                        // task, so Back from the language screen cannot return to signed-in
                        // screens such as this one.
                        intent1.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask | ActivityFlags.ClearTop);
                       
                        StartActivity(intent1);
                        Helper.Utils.EnterAnim(Activity);
                    }
                }, "");
            }
            catch (Exception ex)
            {
                ExceptionExtension.LogException(ex);
            }
        }

    }
}
