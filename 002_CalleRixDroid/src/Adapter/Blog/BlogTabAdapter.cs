/*
 * Supplies three blog tabs to a ViewPager. Positions 0, 1 and 2 each create a fresh
 * BlogTabListFragment for the All, Popular and Tranding blog types.
 */
using System;
using Android.Support.V4.App;
using CalleRix;
using CalleRix.Droid.Fragments.Blog;
using CalleRix.Helpers;

namespace CalleRix.Droid.Adapter.Blog
{
    public class BlogTabAdapter : FragmentStatePagerAdapter
    {
        BlogFragment _blogFragment;

        public BlogTabAdapter(FragmentManager fm, BlogFragment blogFragment) : base(fm)
        {
            try
            {
                _blogFragment = blogFragment;
            }
            catch (Exception ex)
            {
				ex.LogException();
            }
        }

        /// <summary>
        /// Fixed at 3, so GetItem is only asked for positions 0–2 and the plain Fragment fallback
        /// is never returned.
        /// </summary>
        public override int Count
        {
            get
            {
                return 3;
            }
        }

        public override Fragment GetItem(int position)
        {
            Fragment frag = new Fragment();
            switch (position)
            {
                case 0:
                    frag = new BlogTabListFragment(BlogType.All);
                    break;
                case 1:
                    frag = new BlogTabListFragment(BlogType.Popular);
                    break;
                case 2:
                    frag = new BlogTabListFragment(BlogType.Tranding);
                    break;
            }
            return frag;
        }
    }
}
