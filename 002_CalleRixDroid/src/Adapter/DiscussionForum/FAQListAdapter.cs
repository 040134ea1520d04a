/*
 * Lists FAQ entries in a RecyclerView and plays the audio ones. FAQListAdapter picks one of two
 * row kinds: a FAQListViewHolder for each real entry, or an FQAListLoadViewHolder spinner for a
 * placeholder entry with FAQId 0 at the end of the list. The FAQ holder opens FAQDetailActivity
 * when its row is tapped. For audio entries it also drives the owning FAQFragment's media player
 * and IsPlaying flags, finding the entry in the fragment's list through the position stored in the
 * play button's tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Java.Lang;
using CalleRix.Droid.Fragments.DiscussionForum;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.DiscussionForum
{
    public class FAQListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// View-type codes returned by GetItemViewType and checked again in OnCreateViewHolder and
        /// OnBindViewHolder.
        /// </summary>
        private static readonly int LAYOUT_LOADER = 0;
        private static readonly int LAYOUT_LIST = 1;
         Android.App.Activity _context;
        List<FAQModel> _lstFAQ;
        FAQFragment _frg;
        public FAQListAdapter(Android.App.Activity context, List<FAQModel> lstFAQ, FAQFragment frg)
        {
            try
            {
                _context = context;
                _lstFAQ = lstFAQ;
                _frg = frg;
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        public override int ItemCount
        {
            get
            {
                return _lstFAQ.Count;

            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // The view type is recomputed from the position so the holder can be cast to the
                // type OnCreateViewHolder built for it.
                int itemViewType = GetItemViewType(position);
                if (itemViewType == LAYOUT_LIST)
                {
                    var viewHolder = holder as FAQListViewHolder;
                    viewHolder.BindData(_lstFAQ[position]);
                    // The position is stored on the play button so ImgPlay_Click can find the
                    // entry in the fragment's _lstFAQ. It only points at the right entry while
                    // that list lines up with the adapter's list.
                    viewHolder.imgPlay.Tag = position;
                }
                else if (itemViewType == LAYOUT_LOADER)
                {
                    var viewHolder = holder as FQAListLoadViewHolder;
                    viewHolder.lnrLoader.Visibility = ViewStates.Visible;
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        public override int GetItemViewType(int position)
        {
            int item;
            // Only the last entry with FAQId 0 becomes a loader row. For example, with 11 entries
            // where entry 10 has FAQId 0, positions 0–9 are FAQ rows and position 10 is the
            // spinner. An FAQId of 0 at any earlier position still renders as an ordinary FAQ row.
            if (position == _lstFAQ.Count - 1 && _lstFAQ[position].FAQId == 0)
                item = LAYOUT_LOADER;
            else
                item = LAYOUT_LIST;

            return item;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                var layoutInflater = LayoutInflater.From(parent.Context);
                var view = layoutInflater.Inflate(Resource.Layout.adapter_faq, parent, false);
                FAQListViewHolder viewHolder = new FAQListViewHolder(view, _context,_frg);
                return viewHolder;
            }
            if (viewType == LAYOUT_LOADER)
            {
                var layoutInflater = LayoutInflater.From(parent.Context);
                var view = layoutInflater.Inflate (Resource.Layout.row_init_load,parent,false);
                FQAListLoadViewHolder viewHolder = new FQAListLoadViewHolder(view, _context);
                return viewHolder;
            }
            // Not reached for the two view types that GetItemViewType produces.
            return null;
        }

        /// <summary>
        /// Keeps a reference to the new list and rebinds every visible row, which also re-evaluates
        /// the loader rule for the new last entry.
        /// </summary>
        public void UpdateItem(List<FAQModel> lstFAQ)
        {
            try
            {
                _lstFAQ = lstFAQ;
                NotifyDataSetChanged();
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
    public class FAQListViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        FAQModel Item;
        FAQFragment _frg;
        public LinearLayout lnrFAQ { get; set; }
        public Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout { get; set; }
        public TextView txtQuestion { get; set; }
        public TextView txtAnswer { get; set; }
        public ImageView imgPlay { get; set; }
        public FAQListViewHolder(View view, Android.App.Activity context, FAQFragment frg) : base(view)
        {
            try
            {
                _context = context;
                _frg = frg;
                lnrFAQ = view.FindViewById<LinearLayout>(Resource.Id.lnrFAQ);
                materialRippleLayout = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                txtQuestion = view.FindViewById<TextView>(Resource.Id.txtQuestion);
                txtAnswer = view.FindViewById<TextView>(Resource.Id.txtAnswer);
                imgPlay = view.FindViewById<ImageView>(Resource.Id.imgPlay);
                // The answer is always shown; no code path here collapses it.
                txtAnswer.Visibility = ViewStates.Visible;

                txtQuestion.SetTypeface(FontFactory.GetGothaProMedium(_context), Android.Graphics.TypefaceStyle.Normal);
                txtAnswer.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);

                // Removing each handler before adding it keeps exactly one handler attached to
                // each control.
                materialRippleLayout.Click -= LnrFAQ_Click;
                materialRippleLayout.Click += LnrFAQ_Click;

                imgPlay.Click -= ImgPlay_Click;
                imgPlay.Click += ImgPlay_Click;

            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        void ImgPlay_Click(object sender, EventArgs e)
        {
            try
            {
                // The tag set in OnBindViewHolder gives this entry's index in the fragment's list.
                var index = (int)(sender as ImageView).Tag;
                // Taps on non-audio entries do nothing; BindData hides the button for them.
                if (Item.IsAudio)
                {
                    // Tapping the entry that is already playing pauses it instead of restarting
                    // it.
                    if (_frg._lstFAQ[index].IsPlaying == true)
                    {
                        _frg._player.Pause();
                        // The lambda sets IsPlaying to false on each entry as FindAll visits it,
                        // which clears the flag across the whole list. The returned list is
                        // discarded.
                        _frg._lstFAQ.FindAll(x => x.IsPlaying = false);
                        imgPlay.SetImageResource(Resource.Drawable.play_ico);
                    }
                    else
                    {
                        _frg._lstFAQ.FindAll(x => x.IsPlaying = false);
                        // Select is lazy, so ToList is what actually sets IsPlaying on every entry
                        // with this FAQId.
                        _frg._lstFAQ.Where(x => x.FAQId.Equals(Item.FAQId)).Select(w => w.IsPlaying = true).ToList();
                        _frg.BindPlayData();

                        // Reset returns the player to its idle state, which MediaPlayer requires
                        // before SetDataSource will accept a new source.
                        _frg._player.Reset();
                        // For audio entries, Question holds the path that is appended to
                        // Helpers.Configuration.BaseImageUrl.
                        _frg._player.SetDataSource(Helpers.Configuration.BaseImageUrl + Item.Question);
                        // PrepareAsync returns before the audio is ready, so playback starts from
                        // the Prepared event rather than right after the call.
                        _frg._player.Prepared += (sender3, e3) => _frg._player.Start();
                        _frg._player.PrepareAsync();
                        // When playback ends, every IsPlaying flag is cleared and the fragment's
                        // BindPlayData runs again.
                        _frg._player.Completion += (sender2, e2) =>
                        {
                            try
                            {
                                _frg._lstFAQ.FindAll(x => x.IsPlaying = false);
                                _frg.BindPlayData();
                            }
                            catch (System.Exception ex)
                            {
                                ex.LogException();
                            }
                        };

                    }
                }

            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        void LnrFAQ_Click(object sender, EventArgs e)
        {
            try
            {
                // With ClearTop, if FAQDetailActivity is already in the task, the activities above
                // it are closed and that instance is reused instead of a new one being stacked.
                Intent intent = new Intent(_context, typeof(Activity.DiscussionForum.FAQDetailActivity));
                // The detail screen receives this entry's id under the key "FAQId".
                intent.PutExtra("FAQId", Item.FAQId);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Helper.Utils.EnterAnim(_context);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        public void BindData(FAQModel _item)
        {
            try
            {
                Item = _item;
                var by = Item.ByWhom;
                if (Item.IsAudio)
                {
                    imgPlay.Visibility = ViewStates.Visible;
                    // The label is "Audio " followed by ByWhom, and startIndex is 0. For example,
                    // ByWhom "Staff" gives "Audio Staff", with the first six characters, "Audio ",
                    // in the new_Error colour.
                    var text = $"Audio {by}";
                    int startIndex = text.IndexOf("Audio ");
                    var spannableString = new Android.Text.SpannableString(text);
                    spannableString.SetSpan(new Android.Text.Style.ForegroundColorSpan(new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.new_Error))), startIndex, startIndex + "Audio ".Length, Android.Text.SpanTypes.ExclusiveExclusive);
                    txtQuestion.TextFormatted = spannableString;
                }
                else
                {
                    imgPlay.Visibility = ViewStates.Gone;
                    // A text entry shows its question followed by ByWhom, and the question plus
                    // its trailing space is coloured. ExclusiveExclusive keeps the span from
                    // growing when text is inserted at its edges.
                    var text = $"{Item.Question} {by}";
                    int startIndex = text.IndexOf($"{Item.Question} ");
                    var spannableString = new Android.Text.SpannableString(text);
                    spannableString.SetSpan(new Android.Text.Style.ForegroundColorSpan(new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.new_Error))), startIndex, startIndex + $"{Item.Question} ".Length, Android.Text.SpanTypes.ExclusiveExclusive);
                    txtQuestion.TextFormatted = spannableString;
                }
                txtAnswer.Text = Item.Answer;
                // The icon is set from IsPlaying in both branches, so a reused holder does not
                // keep another entry's pause icon.
                if (Item.IsPlaying)
                {
                    imgPlay.SetImageResource(Resource.Drawable.pause);
                }
                else
                {
                    imgPlay.SetImageResource(Resource.Drawable.play_ico);
                }

            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
    public class FQAListLoadViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }
        public FQAListLoadViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressBarCircular);
                // The spinner is tinted with Helper.Utils.TopNavBackgroundColor so it matches the
                // top navigation colour.
                progressBarCircular.IndeterminateTintList = Android.Content.Res.ColorStateList.ValueOf(Helper.Utils.TopNavBackgroundColor);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
