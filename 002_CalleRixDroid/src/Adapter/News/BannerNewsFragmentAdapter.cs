/*
 * Drives a RecyclerView news feed whose rows are an optional banner header, trending section rows,
 * regular news rows and a trailing loading spinner. The adapter holds two lists: the header list
 * feeds a horizontal banner pager in row 0, and the news list supplies every other row, shifted
 * down by one when a header exists. GetItemViewType decides each row's kind, OnCreateViewHolder
 * inflates the matching holder and OnBindViewHolder casts it back and fills it, so all three must
 * agree on the type codes. UpdateItem swaps both lists and redraws the whole feed, and tapping a
 * row opens NewsListActivity or NewsDetailsActivity.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Fragments.News;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.News
{
    public class BannerNewsFragmentAdapter : FragmentStatePagerAdapter
    {
        List<NewsModel> _lstNews;
        public BannerNewsFragmentAdapter(FragmentManager fm) : base(fm)
        {
        }

        public override int Count
        {
            get
            {
                // Before SetProductItems runs the list is null, so the pager reports zero pages
                // instead of failing.
                if (_lstNews != null)
                    return _lstNews.Count;
                
                return 0;
            }
        }

        public void SetProductItems(List<NewsModel> lstProduct)
        {
            try
            {
                _lstNews = lstProduct;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override Fragment GetItem(int position)
        {
            return BannerNewsFragment.NewInstance(_lstNews[position]);
        }

        /// <summary>
        /// With several items each page takes 0.9 of the pager width, leaving a tenth for the
        /// neighbouring page to show at the edge; a lone item takes 0.99.
        /// </summary>
        public override float GetPageWidth(int position)
        {
            if (_lstNews.Count > 1)
            {
                return 0.9f;
            }
            else
            {
                return 0.99f;
            }
        }
    }
}
