/*
 * Feeds a view pager with one page per news item, building each page's fragment from the item at
 * that position. Count is 0 until SetNewsItems gives a list, so the pager starts empty. Setting a
 * list keeps that reference and asks the pager to refresh.
 */
using System;
using System.Collections.Generic;
using Android.Support.V4.App;
using CalleRix.Droid.Fragments.Dashboard;
using CalleRix.Models;


namespace CalleRix.Droid.Adapter.Dashboard
{
    public class DashboardLatestNewsPagerAdapter : FragmentStatePagerAdapter
    {
        private List<NewsModel> _lstnews;
        public DashboardLatestNewsPagerAdapter(FragmentManager fm) : base(fm)
        {

        }

        public override int Count
        {
            get
            {
                if (_lstnews != null)
                    return _lstnews.Count;


                return 0;
            }
        }

        public override Fragment GetItem(int position)
        {
            return DashboardLatestNewsFragment.NewInstance(_lstnews[position]);
        }

        /// <summary>
        /// Passing null takes the pager back to zero pages.
        /// </summary>
        public void SetNewsItems(List<NewsModel> lstnews)
        {
            try
            {
                _lstnews = lstnews;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardLatestNewsPagerAdapter.cs", "SetNewsItems", 39);
            }
        }
    }
}
