/*
 * Shows the member's invite code and lets the member copy it or share an invite through several
 * apps. OnCreate localizes and styles the views, reads the "InviteUrl" extra and displays the text
 * after its last "=" as the code. OnResume attaches the click handlers and OnPause removes them.
 * Each share handler builds a plain-text ACTION_SEND intent whose body comes from
 * Utility.InviteMemberMessage(InviteUrl). Three of them target a single installed app by package
 * name, and the fourth opens the system chooser.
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
    public class InviteActivity : BaseActivity
    {
        ImageView imgInviteBack;
        ImageView imgClipBoard;
        TextView txtInviteCode;

        LinearLayout lnrFacebook;
        LinearLayout lnrWhatsapp;
        LinearLayout lnrTwitter;
        LinearLayout lnrOther;

        /// <summary>
        /// Holds the full invite link from the starting intent. The share handlers send a message
        /// built from it, while only its tail is shown as the code.
        /// </summary>
        string InviteUrl;

        protected override void OnCreate(Bundle savedInstanceState)
        {

            try
            {
                base.OnCreate(savedInstanceState);
                // Create your application here

                SetContentView(Resource.Layout.invite_layout);

                
                imgInviteBack = FindViewById<ImageView>(Resource.Id.imgInviteBack);
                // Views used only during setup stay as locals. Only those that need click handlers
                // or later reads are kept as fields.
                ImageView imgInvitLogo = FindViewById<ImageView>(Resource.Id.imgInvitLogo);
                RelativeLayout rltInviteMember = FindViewById<RelativeLayout>(Resource.Id.rltInviteMember);
                TextView txtInviteFriend = FindViewById<TextView>(Resource.Id.txtInviteFriend);
                TextView txtInviteFriendHeadr = FindViewById<TextView>(Resource.Id.txtInviteFriendHeadr);
                LinearLayout lnrMemberCode = FindViewById<LinearLayout>(Resource.Id.lnrMemberCode);
                LinearLayout lnrLinearLayout = FindViewById<LinearLayout>(Resource.Id.lnrLinearLayout);
                imgClipBoard = FindViewById<ImageView>(Resource.Id.imgClipBoard);
                txtInviteCode = FindViewById<TextView>(Resource.Id.txtInviteCode);
                TextView txtMemberInviteCode = FindViewById<TextView>(Resource.Id.txtMemberInviteCode);
                TextView txtOR = FindViewById<TextView>(Resource.Id.txtOR);
                TextView txtInviteFriendsVia = FindViewById<TextView>(Resource.Id.txtInviteFriendsVia);
                lnrFacebook = FindViewById<LinearLayout>(Resource.Id.lnrFacebook);
                ImageView imgFacebook = FindViewById<ImageView>(Resource.Id.imgFacebook);
                TextView txtFacebook = FindViewById<TextView>(Resource.Id.txtFacebook);
                lnrWhatsapp = FindViewById<LinearLayout>(Resource.Id.lnrWhatsapp);
                ImageView imgWhatsapp = FindViewById<ImageView>(Resource.Id.imgWhatsapp);
                TextView txtWhatsapp = FindViewById<TextView>(Resource.Id.txtWhatsapp);
                lnrTwitter = FindViewById<LinearLayout>(Resource.Id.lnrTwitter);
                ImageView imgTwitter = FindViewById<ImageView>(Resource.Id.imgTwitter);
                TextView txtTwitter = FindViewById<TextView>(Resource.Id.txtTwitter);
                lnrOther = FindViewById<LinearLayout>(Resource.Id.lnrOther);
                ImageView imgOther = FindViewById<ImageView>(Resource.Id.imgOther);
                TextView txtOther = FindViewById<TextView>(Resource.Id.txtOther);

                txtInviteFriend.Text = LocalizationResources.Invite_InviteFriend;
                txtMemberInviteCode.Text = LocalizationResources.Invite_ReferralCode;
                txtOR.Text = LocalizationResources.Global_OR;
                txtInviteFriendsVia.Text = LocalizationResources.Invite_InviteFriendsVia;
                txtFacebook.Text = LocalizationResources.Invite_Facebook;
                txtWhatsapp.Text = LocalizationResources.Invite_Whatsapp;
                txtTwitter.Text = LocalizationResources.Invite_Twitter;
                txtOther.Text = LocalizationResources.Invite_Other;


                txtInviteFriend.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtInviteFriendHeadr.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtInviteCode.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtMemberInviteCode.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtOR.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtInviteFriendsVia.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtFacebook.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtWhatsapp.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtTwitter.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtOther.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                rltInviteMember.Background = DrawableUtils.CustomDrawable(Color.White, 30, 30, 0, 0, 0, 0);
                lnrMemberCode.Background = DrawableUtils.CustomDrawable(Utils.SetBackgroundColorAlpha(40), Utils.DpToPixels(5));

                // Set horizontal background colour
                lnrLinearLayout.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, Utils.DpToPixels(5));

                // GetStringExtra returns null when the extra is absent. The Substring call below
                // then throws, the catch logs it, and the code label stays unset.
                InviteUrl = Intent.GetStringExtra("InviteUrl");

                // LastIndexOf gives -1 when there is no "=", so +1 yields 0 and the whole URL is
                // shown. For a URL ending in "?code=AB12" the label shows "AB12".
                string invitecode = InviteUrl.Substring(InviteUrl.LastIndexOf("=") + 1);
                txtInviteCode.Text = invitecode;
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

                // Handlers are attached here and detached in OnPause, so each resume adds every
                // handler exactly once and taps do nothing while paused.
                imgInviteBack.Click += ImgInviteBack_Click;
                imgClipBoard.Click += ImgClipBoard_Click;
                lnrFacebook.Click += LnrFacebook_Click;
                lnrWhatsapp.Click += LnrWhatsapp_Click;
                lnrTwitter.Click += LnrTwitter_Click;
                lnrOther.Click += LnrOther_Click;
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

                imgInviteBack.Click -= ImgInviteBack_Click;
                imgClipBoard.Click -= ImgClipBoard_Click;
                lnrFacebook.Click -= LnrFacebook_Click;
                lnrWhatsapp.Click -= LnrWhatsapp_Click;
                lnrTwitter.Click -= LnrTwitter_Click;
                lnrOther.Click -= LnrOther_Click;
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
                // Runs the base back handling first, then Finish and the Utils exit animation. The
                // back image and the toolbar Home item both route here.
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
                // Home is the toolbar's up arrow, and it takes the same path as the hardware back
                // key.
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

        private void ImgInviteBack_Click(object sender, EventArgs e)
        {
            try
            {
                // The on-screen back image behaves exactly like the hardware back key.
                OnBackPressed();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void ImgClipBoard_Click(object sender, EventArgs e)
        {
            try
            {
                // Copies the displayed short code, not the full InviteUrl. The "text" argument is
                // only the clip's label.
                Android.Content.ClipboardManager clipboard = (Android.Content.ClipboardManager)GetSystemService(Context.ClipboardService);
                ClipData clip = ClipData.NewPlainText("text", txtInviteCode.Text);
                clipboard.PrimaryClip = clip;

                // The confirmation toast uses a localized string and the long duration.
                Toast.MakeText(this, LocalizationResources.Invite_TextCopied, ToastLength.Long).Show();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void LnrFacebook_Click(object sender, EventArgs e)
        {

            PackageManager pm = PackageManager;
            try
            {
                // GetPackageInfo serves only as an installed-app check. It throws
                // NameNotFoundException when the package is absent, which skips the share and
                // shows the install prompt instead.
                PackageInfo pinfo = pm.GetPackageInfo("com.facebook.katana", PackageInfoFlags.MetaData);
                Intent sendIntent = new Intent(Intent.ActionSend);
                sendIntent.SetType("text/plain");
                // SetPackage restricts the intent to that one app, so no chooser appears.
                sendIntent.SetPackage("com.facebook.katana");
                // The message body comes from Utility.InviteMemberMessage and is built from the
                // full invite link rather than the short code.
                sendIntent.PutExtra(Intent.ExtraText, CalleRix.Helpers.Utility.InviteMemberMessage(InviteUrl)); // string
                StartActivity(sendIntent);
            }
            catch (PackageManager.NameNotFoundException ex)
            {
                Toast.MakeText(this, LocalizationResources.Invite_PleaseInstallFacebookApp, ToastLength.Short).Show();
                ex.LogException();
            }
        }

        private void LnrWhatsapp_Click(object sender, EventArgs e)
        {
            PackageManager pm = PackageManager;
            try
            {
                // Follows the same pattern as the Facebook handler, with its own package name and
                // install message.
                PackageInfo pinfo = pm.GetPackageInfo("com.whatsapp", PackageInfoFlags.MetaData);
                Intent sendIntent = new Intent(Intent.ActionSend);
                sendIntent.SetType("text/plain");
                sendIntent.SetPackage("com.whatsapp");
                sendIntent.PutExtra(Intent.ExtraText, CalleRix.Helpers.Utility.InviteMemberMessage(InviteUrl)); // string
                StartActivity(sendIntent);
            }
            catch (PackageManager.NameNotFoundException ex)
            {
                Toast.MakeText(this, LocalizationResources.Invite_PleaseInstallWhatsappApp, ToastLength.Short).Show();
                ex.LogException();
            }
        }

        private void LnrTwitter_Click(object sender, EventArgs e)
        {
            PackageManager pm = PackageManager;
            try
            {
                // Follows the same pattern again for the Twitter package, with its own install
                // message when the package is missing.
                PackageInfo pinfo = pm.GetPackageInfo("com.twitter.android", PackageInfoFlags.MetaData);
                Intent sendIntent = new Intent(Intent.ActionSend);
                sendIntent.SetType("text/plain");
                sendIntent.SetPackage("com.twitter.android");
                sendIntent.PutExtra(Intent.ExtraText, CalleRix.Helpers.Utility.InviteMemberMessage(InviteUrl)); // string
                StartActivity(sendIntent);
            }
            catch (PackageManager.NameNotFoundException ex)
            {
                Toast.MakeText(this, LocalizationResources.Invite_PleaseInstallTwitterApp, ToastLength.Short).Show();
                ex.LogException();
            }

        }

        private void LnrOther_Click(object sender, EventArgs e)
        {
            try
            {
                // No package is set, so any app that accepts text/plain can receive the message.
                Intent shareIntent = new Intent(Intent.ActionSend);
                shareIntent.PutExtra(Intent.ExtraText, CalleRix.Helpers.Utility.InviteMemberMessage(InviteUrl)); // string
                shareIntent.SetType("text/plain");
                // CreateChooser makes the system show the app picker even when a default handler
                // for the intent is set.
                StartActivity(Intent.CreateChooser(shareIntent, "Share with"));
            }
            catch (Exception ex)
            {
                // Unlike the package-specific handlers, which catch only NameNotFoundException,
                // this one logs any exception.
                ex.LogException();
            }
        }
    }
}
