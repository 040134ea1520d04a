/*
 * Feeds a ViewPager with one BannerBlogFragment per attachment string. SetProductItems swaps in
 * the list and calls NotifyDataSetChanged, so the pager rebuilds its pages from the new list.
 */
using Android.Support.V4.App;
using CalleRix.Droid.Fragments.Blog;
using System.Collections.Generic;

namespace CalleRix.Droid.Adapter.Blog
{
    public class BannerBlogFragmentAdapter : FragmentStatePagerAdapter
    {
        List<string> _attachmentFiles;

        public BannerBlogFragmentAdapter(FragmentManager fm) : base(fm)
        {
        }

        /// <summary>
        /// Reports zero pages until a list has been set, so the pager shows nothing before
        /// SetProductItems runs.
        /// </summary>
        public override int Count
        {
            get
            {
                if (_attachmentFiles != null)
                {
                    return _attachmentFiles.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        public void SetProductItems(List<string> attachmentFiles)
        {
            try
            {
                _attachmentFiles = attachmentFiles;
                NotifyDataSetChanged();
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Each page receives its own entry along with the full list.
        /// </summary>
        public override Fragment GetItem(int position)
        {
            return BannerBlogFragment.NewInstance(_attachmentFiles[position], _attachmentFiles);
        }
    }
}
