/*
 * Feeds the banner pager: it holds a list of banner images and gives a FragmentStatePagerAdapter
 * one BannerDashboardFragment per image, which the pager creates and discards as the user swipes.
 * The list arrives through SetProductItems, which also tells the pager to rebuild its pages.
 */
using System;
using Android.Support.V4.App;
using CalleRix.Droid.Helper;
using System.Collections.Generic;
using CalleRix.Models;
using CalleRix.Droid.Fragments;

namespace CalleRix.Droid.Adapter
{
    public class BannerDashboardFragmentAdapter : FragmentStatePagerAdapter
    {
        List<BannerImages> _lstDashboard;

        public BannerDashboardFragmentAdapter(FragmentManager fm) : base(fm)
        {
        }
        /// <summary>
        /// There are zero pages until SetProductItems supplies a list, so a pager attached before
        /// data arrives shows nothing.
        /// </summary>
        public override int Count
        {
            get
            {
                if (_lstDashboard != null)
                {
                    return _lstDashboard.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        public void SetProductItems(List<BannerImages> lstProduct)
        {
            try
            {
                _lstDashboard = lstProduct;
                NotifyDataSetChanged();
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }
        /// <summary>
        /// The pager asks only for positions below Count, so the list has been set whenever this
        /// runs.
        /// </summary>
        public override Fragment GetItem(int position)
        {
            return BannerDashboardFragment.NewInstance(_lstDashboard[position]);
        }
    }
}
