/*
 * Lists question entries (FAQModel) in a RecyclerView using the same two row kinds as the FAQ
 * list. Real entries get QuestionAddedListViewHolder rows built from row_question_added_list. A
 * trailing entry with FAQId 0 gets a QuestionListLoadViewHolder spinner instead. UpdateItem swaps
 * the list reference and redraws all rows.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Java.Lang;
using CalleRix.Droid.Fragments.DiscussionForum;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.DiscussionForum
{
    public class QuestionAddedListAdapter : RecyclerView.Adapter
    {
        private static readonly int LAYOUT_LOADER = 0;
        private static readonly int LAYOUT_LIST = 1;
        Android.App.Activity _context;
        List<FAQModel> _lstQuestionAdded;
        QuestionsAddedFragment _frg;

        public QuestionAddedListAdapter(Android.App.Activity context, List<FAQModel> lstQuestionAdded, QuestionsAddedFragment frg)
        {
            try
            {
                _context = context;
                _lstQuestionAdded = lstQuestionAdded;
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
                return _lstQuestionAdded.Count;

            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                int itemViewType = GetItemViewType(position);
                if (itemViewType == LAYOUT_LIST)
                {
                    var viewHolder = holder as QuestionAddedListViewHolder;
                    viewHolder.BindData(_lstQuestionAdded[position]);
                    // The position is refreshed on every bind because the holder, and its play
                    // button, may be reused for a different entry.
                    viewHolder.imgPlay.Tag = position;
                }
                else if (itemViewType == LAYOUT_LOADER)
                {
                    var viewHolder = holder as QuestionListLoadViewHolder;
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
            // Only a final entry with FAQId 0 becomes the spinner. For example, in a list of 5
            // whose last entry has FAQId 0, position 4 is the loader and positions 0–3 are
            // question rows.
            if (position == _lstQuestionAdded.Count - 1 && _lstQuestionAdded[position].FAQId == 0)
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
                var view = layoutInflater.Inflate(Resource.Layout.row_question_added_list, parent, false);
                QuestionAddedListViewHolder viewHolder = new QuestionAddedListViewHolder(view, _context, _frg);
                return viewHolder;
            }
            if (viewType == LAYOUT_LOADER)
            {
                var layoutInflater = LayoutInflater.From(parent.Context);
                var view = layoutInflater.Inflate(Resource.Layout.row_init_load, parent, false);
                QuestionListLoadViewHolder viewHolder = new QuestionListLoadViewHolder(view, _context);
                return viewHolder;
            }
            // Returned only for a view type that GetItemViewType never produces.
            return null;
        }

        public void UpdateItem(List<FAQModel> lstQuestionAdded)
        {
            try
            {
                // Keeps a reference to the new list, and NotifyDataSetChanged rebinds every
                // visible row and re-checks which row is the loader.
                _lstQuestionAdded = lstQuestionAdded;
                NotifyDataSetChanged();
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
