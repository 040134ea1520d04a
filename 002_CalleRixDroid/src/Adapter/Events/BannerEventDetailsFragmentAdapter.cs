/*
 * Pages a list of attachment file strings, one BannerEventDetailsFragment per entry.
 * SetProductItems stores the list and tells the pager to rebuild, and Count stays 0 until a list
 * is supplied.
 */
using System;
using System.Collections.Generic;
using Android.Support.V4.App;
using CalleRix.Droid.Fragments.Events;

namespace CalleRix.Droid.Adapter.Events
{
    public class BannerEventDetailsFragmentAdapter : FragmentStatePagerAdapter
    {
        List<String> _attachmentFiles;
        public BannerEventDetailsFragmentAdapter(FragmentManager fm) : base(fm)
        {
        }

        public override int Count => _attachmentFiles != null ? _attachmentFiles.Count : 0;

        public void SetProductItems(List<String> attachmentFiles)
        {
            try
            {
                _attachmentFiles = attachmentFiles;
                this.NotifyDataSetChanged();

            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        public override Fragment GetItem(int position)
        {
            // Each page gets its own entry plus the whole list, so a page knows its siblings.
            return BannerEventDetailsFragment.NewInstance(_attachmentFiles[position], _attachmentFiles);
        }
    }
}
