/*
 * Feeds a fragment pager one BannerProductFragment per attachment file, and each page also gets
 * the whole list; the pager creates and drops the fragments' state page by page.
 */
using System.Collections.Generic;
using Android.Support.V4.App;
using CalleRix.Droid.Fragments.Product;

namespace CalleRix.Droid.Adapter.Product
{
    public class BannerProductFragmentAdapter : FragmentStatePagerAdapter
    {
        List<string> _attachmentFiles;

        public BannerProductFragmentAdapter(FragmentManager fm) : base(fm)
        {

        }

        /// <summary>
        /// With no list set yet the pager sees zero pages, so GetItem is not reached before
        /// SetProductItems.
        /// </summary>
        public override int Count => _attachmentFiles != null ? _attachmentFiles.Count : 0;

        public void SetProductItems(List<string> attachmentFiles)
        {
            try
            {
                _attachmentFiles = attachmentFiles;
                NotifyDataSetChanged();
            }catch(System.Exception ex)
            {
                ex.LogException();
            }
        }


        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            return BannerProductFragment.NewInstance(_attachmentFiles[position], _attachmentFiles);
        }   
    }
}
