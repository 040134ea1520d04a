/*
 * Shows a detail screen for one FAQ entry: a person's question and answer, an admin question and
 * answer, and, when the question is audio, a button that plays it. OnCreate builds the views and a
 * FAQDetailViewModel keyed by the "FAQId" extra. OnResume creates a MediaPlayer, hooks the play
 * button and calls BindData, which copies the view model's Item and AdminItem into the text views.
 * OnPause removes the hook and releases the player, so the player and the handler exist only while
 * the screen is in the foreground.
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

namespace CalleRix.Droid.Activity.DiscussionForum
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustNothing)]
    public class FAQDetailActivity : BaseActivity
    {
        LinearLayout lnrLoader;
        TextView txtQuestionDetails, txtAnswerDetails, txtAdminQue, txtAvgPrice;
        ImageView imgUser, imgSend, imgPlay;
        RelativeLayout rltComment;
        EditText edtComment;

        FAQDetailViewModel _fAQDetailViewModel;

        /// <summary>
        /// Reads through to the view model on every access instead of caching, so it reflects
        /// whatever AdminItem holds at the moment BindData runs.
        /// </summary>
        FAQModel fAQModelAdmin
        {
            get
            {
                return _fAQDetailViewModel.AdminItem;
            }
        }
        /// <summary>
        /// Set by BindData and read later by ImgPlay_Click for the audio path; clicks are handled
        /// only after OnResume, which calls BindData first.
        /// </summary>
        FAQModel fAQModelPerson;

        /// <summary>
        /// Created in OnResume and released and nulled in OnPause; ImgPlay_Click also swaps in a
        /// fresh instance each time playback starts.
        /// </summary>
        MediaPlayer _player;
        protected override void OnCreate(Bundle savedInstanceState)
        {

            try
            {
                base.OnCreate(savedInstanceState);
                // Create your application here

                SetContentView(Resource.Layout.faq_detail_layout);

                Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                SetUpActionBar(toolbar);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                ProgressBar prg = FindViewById<ProgressBar>(Resource.Id.prg);
                // Tints the spinner with the top-bar colour; Multiply blends that colour with the
                // drawable's own pixels.
                prg.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);


                txtQuestionDetails = FindViewById<TextView>(Resource.Id.txtQuestionDetails);
                txtAnswerDetails = FindViewById<TextView>(Resource.Id.txtAnswerDetails);
                imgUser = FindViewById<ImageView>(Resource.Id.imgUser);
                txtAdminQue = FindViewById<TextView>(Resource.Id.txtAdminQue);
                txtAvgPrice = FindViewById<TextView>(Resource.Id.txtAvgPrice);
                rltComment = FindViewById<RelativeLayout>(Resource.Id.rltComment);
                edtComment = FindViewById<EditText>(Resource.Id.edtComment);

                imgSend = FindViewById<ImageView>(Resource.Id.imgSend);
                imgPlay = FindViewById<ImageView>(Resource.Id.imgPlay);


                txtTitle.Text = LocalizationResources.FAQDetail_FAQDetailTitle;
                edtComment.Hint = LocalizationResources.Global_Comment;

                txtTitle.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtQuestionDetails.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtAnswerDetails.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtAdminQue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtAvgPrice.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                edtComment.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);


                rltComment.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(this, Resource.Color.edt_border_color)), Utils.DpToPixels(10), 1, 0, false);

                _fAQDetailViewModel = new FAQDetailViewModel();
                // A missing extra yields 0. The id is only handed to the view model, and this
                // class never fetches data with it itself.
                _fAQDetailViewModel.RefId = Intent.GetIntExtra("FAQId", 0);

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
                // A new player on each resume pairs with the release in OnPause, so no native
                // player outlives the visible screen.
                _player = new MediaPlayer();
                // Subscribed here and removed in OnPause, so repeated pause/resume cycles never
                // stack duplicate click handlers.
                imgPlay.Click += ImgPlay_Click;
                BindData();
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
                imgPlay.Click -= ImgPlay_Click;

                // Release frees the native media resources before Dispose drops the managed
                // wrapper. Nulling the field marks that no player exists until the next OnResume.
                _player.Release();
                _player.Dispose();
                _player = null;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void ImgPlay_Click(object sender, EventArgs e)
        {
            try
            {
                // Pausing keeps this player, but the next click takes the else branch, which
                // releases it and builds a new one. A paused clip therefore starts again from the
                // beginning.
                if (_player.IsPlaying)
                {
                    _player.Pause();
                    imgPlay.SetImageResource(Resource.Drawable.ic_play);
                }
                else
                {
                    imgPlay.SetImageResource(Resource.Drawable.ic_pause);
                    if (_player != null)
                    {
                        _player.Release();
                        _player = null;
                    }
                    _player = new MediaPlayer();
                    _player.Reset();
                    // In the audio case, Question carries the media path, which is appended to the
                    // configured base URL to form the stream source.
                    _player.SetDataSource(Configuration.BaseImageUrl + fAQModelPerson.Question);
                    // PrepareAsync returns at once. Playback starts only when this Prepared
                    // handler fires, so the handler has to be attached before preparing.
                    _player.Prepared += (object sender3, EventArgs e3) => ((MediaPlayer)sender3).Start();
                    _player.PrepareAsync();

                    // Restores the play icon when the clip ends. Any error here is logged rather
                    // than thrown, because this runs from a player callback.
                    _player.Completion += (object sender2, EventArgs e2) =>
                    {
                        try
                        {
                            imgPlay.SetImageResource(Resource.Drawable.ic_play);
                        }
                        catch (Exception ex)
                        {
                            ex.LogException();
                        }
                    };
                }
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
                // Runs the base back handling, then Finish and the Utils exit animation; the
                // toolbar Home item also comes through here.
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
                // Home is the toolbar's up arrow set up by SetUpActionBar, and it is routed to the
                // same back path as the hardware key.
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
        public void BindData()
        {
            try
            {
                fAQModelPerson = _fAQDetailViewModel.Item;
                string byWhom = fAQModelPerson.ByWhom;
                if (_fAQDetailViewModel.Item.IsAudio)
                {
                    imgPlay.Visibility = ViewStates.Visible;
                    string audioText = "Audio " + byWhom;
                    // The string starts with "Audio ", so startIndex is 0. For byWhom "by X" the
                    // text is "Audio by X", characters 0 to 6 get the txt_sclr colour, and the
                    // author keeps the default colour.
                    int startIndex = audioText.IndexOf("Audio ");
                    SpannableString name = new SpannableString(audioText);
                    name.SetSpan(new Android.Text.Style.ForegroundColorSpan(Resources.GetColor(Resource.Color.txt_sclr)), startIndex, startIndex + "Audio ".Length, SpanTypes.ExclusiveExclusive);
                    txtQuestionDetails.TextFormatted = name;
                }
                else
                {
                    imgPlay.Visibility = ViewStates.Gone;
                    string finalText = fAQModelPerson.Question + " " + byWhom;
                    // Because finalText starts with the question, this search returns 0. For
                    // Question "Cost?" and byWhom "by X", the span covers "Cost? " (0 to 6) and
                    // leaves the author uncoloured.
                    int startIndex = finalText.IndexOf(fAQModelPerson.Question + " ");
                    SpannableString name = new SpannableString(finalText);
                    // ExclusiveExclusive means text inserted at either edge of the span is not
                    // coloured.
                    name.SetSpan(new Android.Text.Style.ForegroundColorSpan(Resources.GetColor(Resource.Color.txt_sclr)), startIndex, startIndex + (fAQModelPerson.Question + " ").Length, SpanTypes.ExclusiveExclusive);
                    txtQuestionDetails.TextFormatted = name;
                }

                txtAnswerDetails.Text = fAQModelPerson.Answer;


                // The admin entry is formatted the same way as a text question: the question is
                // coloured and the author is plain.
                string byWhomAdmin = fAQModelAdmin.ByWhom;
                string finalText2 = fAQModelAdmin.Question + " " + byWhomAdmin;
                int startIndex2 = finalText2.IndexOf(fAQModelAdmin.Question + " ");
                SpannableString name2 = new SpannableString(finalText2);
                name2.SetSpan(new Android.Text.Style.ForegroundColorSpan(Resources.GetColor(Resource.Color.txt_sclr)), startIndex2, startIndex2 + (fAQModelAdmin.Question + " ").Length, SpanTypes.ExclusiveExclusive);
                txtAdminQue.TextFormatted = name2;


                // Global_Desc is a localized format string, and the admin answer is passed as its
                // argument.
                txtAvgPrice.Text = string.Format(LocalizationResources.Global_Desc, fAQModelAdmin.Answer);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
