/*
 * Shows a help screen with contact details and a short form that sends a support message through
 * the device's email app. OnViewCreated finds and labels the views and sets their fonts. OnResume
 * attaches the text, focus and click handlers, and OnPause removes the same set, so each has one
 * subscription while the screen is in front. While the user types, each field's title appears only
 * when the field has text, and its underline takes the nav bar color while focused. Submitting
 * checks that the subject and message are filled, then hands an email draft to a chooser.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class HelpFragment : BaseFragment
    {
        #region Variable & Constant

        /// <summary>
        /// Kept as fields because the event handlers change them after OnViewCreated returns.
        /// </summary>
        TextView txtMessageToTitle, txtMessageToValue, txtSubjectTitle, txtMessageTitle;
        EditText edtSubject, edtMessage;
        Button btnSubmit;
        View vwTo, vwSubject, vwMessage;

        #endregion

        #region Base Event

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.HelpLayout, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                TextView txtContactTitle = view.FindViewById<TextView>(Resource.Id.txtContactTitle);
                TextView txtContactValue = view.FindViewById<TextView>(Resource.Id.txtContactValue);
                TextView txtEmailTitle = view.FindViewById<TextView>(Resource.Id.tvContactEmail);

                txtMessageToTitle = view.FindViewById<TextView>(Resource.Id.txtMessageToTitle);
                txtMessageToValue = view.FindViewById<TextView>(Resource.Id.txtMessageToValue);
                vwTo = view.FindViewById<View>(Resource.Id.vwTo);

                txtSubjectTitle = view.FindViewById<TextView>(Resource.Id.txtSubjectTitle);
                edtSubject = view.FindViewById<EditText>(Resource.Id.edtSubject);
                vwSubject = view.FindViewById<View>(Resource.Id.vwSubject);

                txtMessageTitle = view.FindViewById<TextView>(Resource.Id.txtMessageTitle);
                edtMessage = view.FindViewById<EditText>(Resource.Id.edtMessage);
                vwMessage = view.FindViewById<View>(Resource.Id.vwMessage);

                btnSubmit = view.FindViewById<Button>(Resource.Id.btnSubmit);

                txtContactTitle.Text = LocalizationResources.Help_ContactOn;
                txtEmailTitle.Text = LocalizationResources.Global_EmailTitle;
                txtMessageToTitle.Text = LocalizationResources.Help_To;
                txtSubjectTitle.Text = LocalizationResources.Help_Subject;
                edtSubject.Hint = LocalizationResources.Help_Subject;
                txtMessageTitle.Text = LocalizationResources.Help_Message;
                edtMessage.Hint = LocalizationResources.Help_Message;
                btnSubmit.Text = LocalizationResources.Global_Submit;

                txtContactTitle.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtContactValue.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtEmailTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                txtMessageToTitle.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtMessageToValue.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                txtSubjectTitle.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                edtSubject.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                txtMessageTitle.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                edtMessage.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                btnSubmit.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                // The submit button's background is built from the nav bar color, the same color
                // the focus handlers give a focused underline.
                btnSubmit.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5);

                txtContactValue.Text = "+91 9000000000";
                // BtnSubmit_Click reads this text back as the recipient, so changing it here also
                // changes where submitted messages go.
                txtMessageToValue.Text = "support@company.example";
            }
            catch (Exception ex) { ex.LogException(); }
        }


        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // Each handler attached here is detached by name in OnPause. Adding one without
                // its removal would make it fire twice after the next resume.
                edtSubject.TextChanged += EdtSubject_TextChanged;
                edtSubject.FocusChange += EdtSubject_FocusChange;
                edtMessage.TextChanged += EdtMessage_TextChanged;
                edtMessage.FocusChange += EdtMessage_FocusChange;
                btnSubmit.Click += BtnSubmit_Click;
            }
            catch (Exception ex) { ex.LogException(); }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                edtSubject.TextChanged -= EdtSubject_TextChanged;
                edtSubject.FocusChange -= EdtSubject_FocusChange;
                edtMessage.TextChanged -= EdtMessage_TextChanged;
                edtMessage.FocusChange -= EdtMessage_FocusChange;
                btnSubmit.Click -= BtnSubmit_Click;
            }
            catch (Exception ex) { ex.LogException(); }
        }

        #endregion

        #region Edittext Events

        private void EdtSubject_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // The title works as a floating label. It is shown once the subject has any text,
                // and set to Invisible rather than Gone when empty so the layout does not shift.
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtSubjectTitle.Visibility = ViewStates.Visible;
                }
                else { txtSubjectTitle.Visibility = ViewStates.Invisible; }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        private void EdtSubject_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                // While focused, the underline view takes the nav bar color. On losing focus it
                // returns to colorEditBottom from resources.
                if (e.HasFocus)
                {
                    vwSubject.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }
                else { vwSubject.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.colorEditBottom))); }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        private void EdtMessage_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // Same floating-label rule as the subject title, applied to the message field.
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtMessageTitle.Visibility = ViewStates.Visible;
                }
                else { txtMessageTitle.Visibility = ViewStates.Invisible; }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        private void EdtMessage_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                // Same underline handling as the subject field, applied to the message field.
                if (e.HasFocus)
                {
                    vwMessage.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }
                else { vwMessage.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.colorEditBottom))); }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        #endregion

        #region Button Event

        /// <summary>
        /// The fields are read when Submit is tapped, and their text goes into the email unchanged.
        /// A subject made only of spaces passes the IsNullOrEmpty check.
        /// </summary>
        private void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // The subject is checked before the message, so when both are empty only the
                // subject alert shows. Either alert stops the send.
                if (string.IsNullOrEmpty(edtSubject.Text))
                {
                    Activity.ShowAlert(LocalizationResources.Help_PleaseEnterSubject, "Ok");
                    return;
                }
                if (string.IsNullOrEmpty(edtMessage.Text))
                {
                    Activity.ShowAlert(LocalizationResources.Help_PleaseEnterMessage, "Ok");
                    return;
                }

                // ACTION_SENDTO with a bare mailto: URI limits the handlers to email apps. The
                // recipient goes into ExtraEmail as an array because that extra takes a list of
                // addresses.
                Intent email = new Intent(Intent.ActionSendto);
                email.SetData(Android.Net.Uri.Parse("mailto:"));
                email.PutExtra(Intent.ExtraEmail, new string[] { txtMessageToValue.Text });
                email.PutExtra(Intent.ExtraSubject, edtSubject.Text);
                email.PutExtra(Intent.ExtraText, edtMessage.Text);

                try
                {
                    // The chooser lets the user pick a mail app each time. If starting it throws,
                    // a toast asks the user to install a mail app and the error is logged. The
                    // outer catch handles failures while building the intent.
                    StartActivity(Intent.CreateChooser(email, "Send Email"));
                }
                catch (Exception ex)
                {
                    Toast.MakeText(Activity, LocalizationResources.Help_PleaseInstallMailApp, ToastLength.Short).Show();
                    ex.LogException();
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        #endregion
    }
}
