/*
 * Feeds a view pager with one page per advertisement, building each page's fragment from the entry
 * at that position. Count stays 0 until SetProductItems supplies a list, so the pager starts with
 * no pages. Each call stores the given reference and tells the pager to refresh.
 */
using System;
using System.Collections.Generic;
using Android.Support.V4.App;
using CalleRix.Droid.Fragments.Dashboard;
using CalleRix.Models;


namespace CalleRix.Droid.Adapter.Dashboard
{
    public class DashboardLatestProductPagerAdapter : FragmentStatePagerAdapter
    {
        private List<AdvertisementModel> _lstProduct;
        public DashboardLatestProductPagerAdapter(FragmentManager fm) : base(fm)
        {

        }

        public override int Count
        {
            get
            {
                if (_lstProduct != null)
                    return _lstProduct.Count;


                return 0;
            }
        }

        public override Fragment GetItem(int position)
        {
            return DashboardLatestProductFragment.NewInstance(_lstProduct[position]);
        }

        /// <summary>
        /// A null list brings Count back to 0, so the pager shows nothing.
        /// </summary>
        public void SetProductItems(List<AdvertisementModel> lstProduct)
        {
            try
            {
                _lstProduct = lstProduct;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardLatestProductPagerAdapter.cs", "SetProductItems", 40);
            }
        }
    }
}
