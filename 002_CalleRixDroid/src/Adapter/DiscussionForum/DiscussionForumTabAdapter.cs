/*
 * Supplies the three pages of the discussion forum's tabbed pager: FAQ, posting a question, and
 * questions already added, in that order. Each page is a new fragment that receives the parent
 * DiscussionForumFragment. Count must stay equal to the number of cases in GetItem's switch.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Fragments.DiscussionForum;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.DiscussionForum
{
    public class DiscussionForumTabAdapter : FragmentStatePagerAdapter
    {
        DiscussionForumFragment _discussionForumFragment;
        public DiscussionForumTabAdapter(Android.Support.V4.App.FragmentManager fm, DiscussionForumFragment discussionForumFragment) : base(fm)
        {
            try
            {
                _discussionForumFragment = discussionForumFragment;
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        public override int Count
        {
            get
            {
                return 3;
            }
        }
        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // The page starts as a blank fragment, so a position outside 0–2, or a page whose
            // constructor throws, still gives the pager a non-null page.
            Android.Support.V4.App.Fragment frag = new Android.Support.V4.App.Fragment();
            try
            {
                // FragmentStatePagerAdapter calls GetItem whenever it needs a page instance,
                // including after it has destroyed an off-screen page, so each call builds a fresh
                // fragment.
                switch (position)
                {
                    case 0:
                        frag = new FAQFragment(_discussionForumFragment);
                        break;
                    case 1:
                        frag = new PostQuestionsFragment(_discussionForumFragment);
                        break;
                    case 2:
                        frag = new QuestionsAddedFragment(_discussionForumFragment);
                        break;
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
            return frag;
        }
    }
}
