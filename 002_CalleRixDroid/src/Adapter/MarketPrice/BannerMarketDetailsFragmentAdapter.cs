/*
 * Fills a fragment pager with one page per attachment string. SetProductItems stores the list and
 * refreshes the pager. Count reports the list size, or zero before any list is set. GetItem builds
 * each page from the string at that position together with the whole list.
 */
using Android.Support.V4.App;
using CalleRix.Droid.Fragments.MarketPrice;
using System;
using System.Collections.Generic;

namespace CalleRix.Droid.Adapter.MarketPrice
{
    public class BannerMarketDetailsFragmentAdapter : FragmentStatePagerAdapter
    {
        private List<string> _attachmentFiles;

        public BannerMarketDetailsFragmentAdapter(FragmentManager fm) : base(fm) { }

        public override int Count
        {
            get
            {
                if (_attachmentFiles != null)
                {
                    return _attachmentFiles.Count;
                }
                return 0;
            }
        }
        public void SetProductItems(List<string> attachmentFiles)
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
            // The list is read without a null check. The pager asks only for positions below
            // Count, which stays zero while no list is set.
            return BannerMarketDetailsFragment.NewInstance(_attachmentFiles[position], _attachmentFiles);
        }
    }
}
