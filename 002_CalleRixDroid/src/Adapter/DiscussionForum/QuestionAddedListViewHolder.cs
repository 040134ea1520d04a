/*
 * Binds rows of a discussion-forum question list, where each FAQModel is either a text question or
 * an audio clip shown with a play button. The row text is the question (or the word "Audio")
 * followed by ByWhom, with the leading part colored. Playback state lives on the fragment: its
 * shared player and the IsPlaying flag on each item in its list. A tap updates those flags, calls
 * the fragment's BindPlayData, and drives the player. A separate holder tints the spinner for the
 * loading row.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using CalleRix;
using CalleRix.Droid.Fragments.DiscussionForum;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.DiscussionForum
{
    public class QuestionAddedListViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;

        /// <summary>
        /// Model from the last BindData. IsAudio, FAQId and Question are read from it at tap time.
        /// </summary>
        FAQModel Item;
        QuestionsAddedFragment _frg;

        public TextView txtQuestion { get; set; }
        public ImageView imgPlay { get; set; }

        public QuestionAddedListViewHolder(View view, Android.App.Activity context, QuestionsAddedFragment frg) : base(view)
        {
            try
            {
                _context = context;
                _frg = frg;

                txtQuestion = view.FindViewById<TextView>(Resource.Id.txtQuestion);
                imgPlay = view.FindViewById<ImageView>(Resource.Id.imgPlay);

                txtQuestion.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);

                imgPlay.Click -= ImgPlay_Click;
                imgPlay.Click += ImgPlay_Click;
            }
            catch (Exception ex)
            {
				ex.LogException();
            }
        }

        void ImgPlay_Click(object sender, EventArgs e)
        {
            try
            {
                // The row index comes from the button's Tag and is used to index the fragment's
                // list, while the audio check and source path come from Item.
                int pos = (int)(sender as ImageView).Tag;

                //play mp3 file as a audio
                if (Item.IsAudio)
                {
                    // If this row is already playing, pause the shared player, clear every item's
                    // flag, and switch only this row's icon back to play.
                    if (_frg._lstQuestionAdded[pos].IsPlaying)
                    {
                        _frg._player.Pause();
                        // The predicate assigns rather than compares, so FindAll visits every item
                        // and sets its IsPlaying to false. The returned list is discarded.
                        _frg._lstQuestionAdded.FindAll(x => x.IsPlaying = false);
                        imgPlay.SetImageResource(Resource.Drawable.ic_play_r);
                    }
                    else
                    {
                        _frg._lstQuestionAdded.FindAll(x => x.IsPlaying = false);
                        // After resetting all flags, marks only items whose FAQId equals this
                        // row's as playing. ToList forces the lazy Select to run so the
                        // assignments happen.
                        _frg._lstQuestionAdded.Where(x => x.FAQId.Equals(Item.FAQId)).Select(w => w.IsPlaying = true).ToList();
                        _frg.BindPlayData();
                        // The player is reset before a new source is set. The source is
                        // BaseImageUrl joined with Item.Question, which for audio items holds the
                        // file path. PrepareAsync returns immediately, and playback starts from
                        // the Prepared handler.
                        _frg._player.Reset();
                        _frg._player.SetDataSource(CalleRix.Helpers.Configuration.BaseImageUrl + Item.Question);
                        _frg._player.Prepared += (sender3, e3) => _frg._player.Start();
                        _frg._player.PrepareAsync();

                        // When playback ends, every flag is cleared and BindPlayData is called so
                        // no row stays in the playing state.
                        _frg._player.Completion += (sender2, e2) =>
                        {
                            try
                            {
                                _frg._lstQuestionAdded.FindAll(x => x.IsPlaying = false);
                                _frg.BindPlayData();
                            }
                            catch (Exception ex)
                            {
								ex.LogException();
                            }
                        };
                    }
                }
            }
            catch (Exception ex)
            {
				ex.LogException();
            }
        }

        /// <summary>
        /// Builds the row text and play icon from the item; the play icon is shown only for audio
        /// items.
        /// </summary>
        public void BindData(FAQModel _item)
        {
            try
            {
                Item = _item;

                string byWhom = Item.ByWhom;

                if (Item.IsAudio)
                {
                    imgPlay.Visibility = ViewStates.Visible;

                    // The span covers the "Audio " prefix. With ByWhom "B" the text is "Audio B",
                    // and characters 0–5 get the label color.
                    string message = string.Format("Audio {0}", byWhom);
                    int spannableIndex = message.IndexOf("Audio ");

                    SpannableString questionText = new SpannableString(message);
                    questionText.SetSpan(new ForegroundColorSpan(new Color(ContextCompat.GetColor(_context, Resource.Color.label_color))), spannableIndex, spannableIndex + "Audio ".Length, SpanTypes.ExclusiveExclusive);

                    txtQuestion.TextFormatted = questionText;
                }
                else
                {
                    imgPlay.Visibility = ViewStates.Gone;

                    // Colors the question plus its trailing space. With Question "Why?" and ByWhom
                    // "B" the text is "Why? B", IndexOf finds "Why? " at 0, and the span covers
                    // characters 0–4.
                    string message = string.Format("{0} {1}", Item.Question, byWhom);
                    int spannableIndex = message.IndexOf(string.Format("{0} ", Item.Question));

                    SpannableString questionText = new SpannableString(message);
                    questionText.SetSpan(new ForegroundColorSpan(new Color(ContextCompat.GetColor(_context, Resource.Color.label_color))), spannableIndex, spannableIndex + string.Format("{0} ", Item.Question).Length, SpanTypes.ExclusiveExclusive);

                    txtQuestion.TextFormatted = questionText;
                }

                //changes of play icon as per mp3 is playing otherwise changed to non playing
                if (Item.IsPlaying)
                {
                    imgPlay.SetImageResource(Resource.Drawable.ic_pause_blog);
                }
                else
                {
                    imgPlay.SetImageResource(Resource.Drawable.ic_play_r);
                }
            }
            catch (Exception ex)
            {
				ex.LogException();
            }
        }
    }

    /// <summary>
    /// Holder for a loading row. It only looks up the loader container and tints the circular
    /// progress bar with the theme color.
    /// </summary>
    public class QuestionListLoadViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;

        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }

        public QuestionListLoadViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressBarCircular);

                //set color to loader
                progressBarCircular.IndeterminateTintList = ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
            }
            catch (Exception ex)
            {
				ex.LogException();
            }
        }
    }
}
