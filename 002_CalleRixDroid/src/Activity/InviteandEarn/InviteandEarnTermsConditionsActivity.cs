/*
 * Shows a static terms screen for invite-and-earn. OnCreate fills a title and a description from
 * localized strings, sets their fonts and gives the inner panel a white drawable background. The
 * back image, the hardware back key and the toolbar Home item all lead to the same
 * finish-and-animate path. The image's click handler is attached in OnResume and removed in
 * OnPause.
 */
using System;

using Android.App;
using Android.Graphics;
using Android.Widget;
using Android.OS;
using Android.Support.V7.Widget;
using CalleRix.ViewModels;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using Android.Content;
using Android.Support.V4.Content;
using Android.Content.PM;
using Android.Text;
using Android.Media;
using CalleRix.Models;
using Android.Views;
using Android.Graphics.Drawables;

namespace CalleRix.Droid.Activity.InviteandEarn
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class InviteandEarnTermsConditionsActivity : BaseActivity
    {
        /// <summary>
        /// Kept as a field because OnPause must detach the same handler that OnResume attached.
        /// </summary>
        ImageView imgInviteEarnTermsConditionsBack;
        protected override void OnCreate(Bundle savedInstanceState)
        {

            try
            {
                base.OnCreate(savedInstanceState);
                // Create your application here

                SetContentView(Resource.Layout.inviteearn_termsconditions_layout);


                imgInviteEarnTermsConditionsBack = FindViewById<ImageView>(Resource.Id.imgInviteEarnTermsConditionsBack);
                TextView txtInviteEarnTermsConditionsTitle = FindViewById<TextView>(Resource.Id.txtInviteEarnTermsConditionsTitle);
                RelativeLayout rltInviteEarnTermsConditionsInner = FindViewById<RelativeLayout>(Resource.Id.rltInviteEarnTermsConditionsInner);
                TextView txtInviteEarnTermsConditionsDesc = FindViewById<TextView>(Resource.Id.txtInviteEarnTermsConditionsDesc);

                txtInviteEarnTermsConditionsTitle.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
                txtInviteEarnTermsConditionsDesc.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                rltInviteEarnTermsConditionsInner.Background = DrawableUtils.CustomDrawable(Color.White, 30, 30, 0, 0, 0, 0);

                // Both texts come from LocalizationResources, so the screen has no dynamic content
                // and reads no intent extras.
                txtInviteEarnTermsConditionsTitle.Text = LocalizationResources.InviteEarn_TermsandConditions;
                txtInviteEarnTermsConditionsDesc.Text = LocalizationResources.InviteandEarn_TermsConditionDescriptions;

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

                // Attached on each resume and detached in OnPause, so the handler is never
                // registered twice.
                imgInviteEarnTermsConditionsBack.Click += ImgInviteEarnTermsConditionsBack_Click;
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
                base.OnPause();

                imgInviteEarnTermsConditionsBack.Click -= ImgInviteEarnTermsConditionsBack_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        public override void OnBackPressed()
        {
            try
            {
                // Base back handling runs first, then Finish and the Utils exit animation. The
                // other two back routes call this method, so all three share that sequence.
                base.OnBackPressed();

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
                int itemId = item.ItemId;
                // Home is the toolbar's up arrow, and it is routed to OnBackPressed like the
                // hardware key.
                if (itemId == Android.Resource.Id.Home)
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
                return base.OnOptionsItemSelected(item);
            }
        }

        private void ImgInviteEarnTermsConditionsBack_Click(object sender, EventArgs e)
        {
            try
            {
                // The on-screen back image simply delegates to OnBackPressed.
                OnBackPressed();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
