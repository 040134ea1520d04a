/*
 * Feeds a ViewPager banner with one BannerEventsFragment page per event. SetProductItems swaps in
 * the list and raises a data change, after which the pager reads Count and calls GetItem for each
 * position. GetPageWidth narrows the pages when more than one event exists.
 */
using Android.Support.V4.App;
using CalleRix.Droid.Fragments.Events;
using CalleRix.Models;
using System;
using System.Collections.Generic;

namespace CalleRix.Droid.Adapter.Events
{
    public class BannerEventsFragmentAdapter : FragmentStatePagerAdapter
    {
        #region "Controls"
        private List<EventsModel> _lstEvents;
        #endregion

        #region "Constructor"
        public BannerEventsFragmentAdapter(FragmentManager fm) : base(fm)
        {

        }
        #endregion

        #region "Methods"
        /// <summary>
        /// Keeps the caller's list reference rather than a copy and triggers a refresh; until this
        /// is called, Count reports zero.
        /// </summary>
        public void SetProductItems(List<EventsModel> lstEvents)
        {
            try
            {
                _lstEvents = lstEvents;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int Count
        {
            get
            {
                if (_lstEvents != null)
                {
                    return _lstEvents.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        public override Fragment GetItem(int position)
        {
            return BannerEventsFragment.NewInstance(_lstEvents[position]);
        }

        /// <summary>
        /// With more than one event, each page takes 65% of the pager width, so part of the next
        /// banner shows beside it; a lone banner takes 99%.
        /// </summary>
        public override float GetPageWidth(int position)
        {
            if (_lstEvents.Count > 1)
            {
                return 0.65f;
            }
            else
            {
                return 0.99f;
            }
        }
        #endregion
    }
}
