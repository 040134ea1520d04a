/*
 * Lists news items in a RecyclerView using the same raw_news_new row layout as the main feed,
 * without header or trending rows, and turns the last entry into a loading spinner when its NewsId
 * is 0. GetItemViewType, OnCreateViewHolder and OnBindViewHolder share the two private type codes,
 * and UpdateItem replaces the list and redraws all rows.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using Square.Picasso;

namespace CalleRix.Droid.Adapter.News
{
    public class NewsListAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        Android.App.Activity _context;
        List<NewsModel> _lstNews;
        private static readonly int LAYOUT_LOADER = 0;
        private static readonly int LAYOUT_LIST = 1;

        public NewsListAdapter(Android.App.Activity context, List<NewsModel> lstNews)
        {
            try
            {
                _context = context;
                _lstNews = lstNews;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The row count equals the list length, and a trailing placeholder entry counts as the
        /// spinner row.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                return _lstNews.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                int ViewType = GetItemViewType(position);
                if (ViewType == LAYOUT_LIST)
                {
                    ((NewsListViewHolder)holder).BindData(_lstNews[position]);
                }
                else if (ViewType == LAYOUT_LOADER)
                {
                    ((NewsListLoadViewHolder)holder).lnrLoader.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// For example, 10 entries where index 9 has NewsId 0 make row 9 the spinner and rows 0 to
        /// 8 news; any other position is a news row whatever its id.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == _lstNews.Count - 1 && _lstNews[position].NewsId == 0)
            {
                return LAYOUT_LOADER;
            }
            else
                return LAYOUT_LIST;
        }

        /// <summary>
        /// List rows reuse raw_news_new and the spinner uses layout_loader; an unexpected code
        /// returns null.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                // Setup your layout here
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.raw_news_new, parent, false);
                var vh = new NewsListViewHolder(itemView, _context);
                return vh;
            }
            else if (viewType == LAYOUT_LOADER)
            {
                // Setup your layout here
                View itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.layout_loader, parent, false);
                var vh = new NewsListLoadViewHolder(itemView, _context);
                return vh;
            }

            return null;
        }

        /// <summary>
        /// Assigns the new list rather than copying it, so later changes the caller makes to that
        /// list show up at the next bind or redraw.
        /// </summary>
        public void UpdateItem(List<NewsModel> lstNews)
        {
            try
            {
                _lstNews = lstNews;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
