/*
 * Pages through a news item's attachment files in a ViewPager, one BannerNewsDetailFragment per
 * file. Until SetProductItems supplies a list, Count is 0 and the pager is empty. After it,
 * NotifyDataSetChanged makes the pager reread Count and request its pages again.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Support.V4.App;
using Android.Support.V4.View;
using CalleRix.Droid.Fragments.News;
using System.Collections.Generic;

namespace CalleRix.Droid.Adapter.News
{
    public class BannerNewsDetailFragmentAdapter : FragmentStatePagerAdapter
    {
        List<string> _attachmentFiles;
        string _videoUrl;
        public BannerNewsDetailFragmentAdapter(FragmentManager fm)
            : base(fm)
        {
        }

        public override int Count => _attachmentFiles == null ? 0 : _attachmentFiles.Count;

        public void SetProductItems(System.Collections.Generic.List<string> attachmentFiles)
        {
            try
            {
                _attachmentFiles = attachmentFiles;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override Fragment GetItem(int position)
        {
            // Each page receives its own file together with the full attachment list.
            return BannerNewsDetailFragment.NewInstance(_attachmentFiles[position], _attachmentFiles);
        }
    }
}
