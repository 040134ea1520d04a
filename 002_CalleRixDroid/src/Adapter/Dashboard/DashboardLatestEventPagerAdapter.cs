/*
 * Feeds a view pager with one page per event, creating each page's fragment from the event at that
 * position. Until SetEventItems supplies a list, Count reports 0 and the pager shows no pages.
 * Setting a list stores that reference and tells the pager to refresh.
 */
using System;
using System.Collections.Generic;
using Android.Support.V4.App;
using CalleRix.Droid.Fragments.Dashboard;
using CalleRix.Models;


namespace CalleRix.Droid.Adapter.Dashboard
{
    public class DashboardLatestEventPagerAdapter : FragmentStatePagerAdapter
    {
        private List<EventsModel> _lstevent;
        public DashboardLatestEventPagerAdapter(FragmentManager fm) : base(fm)
        {

        }

        public override int Count
        {
            get
            {
                if (_lstevent != null)
                    return _lstevent.Count;


                return 0;
            }
        }

        public override Fragment GetItem(int position)
        {
            return DashboardLatestEventFragment.NewInstance(_lstevent[position]);
        }

        /// <summary>
        /// Passing null takes the pager back to zero pages.
        /// </summary>
        public void SetEventItems(List<EventsModel> lstevent)
        {
            try
            {
                _lstevent = lstevent;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardLatestEventPagerAdapter.cs", "SetEventItems", 39);
            }
        }
    }
}
