/*
 * Supplies a FragmentStatePagerAdapter with one DashboardLatestListProductFragment per product
 * model. The list arrives through SetProductListItems after construction, and Count reports zero
 * until then, so the pager shows no pages. A new list replaces the old one, and
 * NotifyDataSetChanged makes the pager query Count again.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;
using static Android.Support.V4.View.ViewPager;

namespace CalleRix.Droid.Adapter.Dashboard
{
    public class DashboardLatestListProductPagerAdapter : Android.Support.V4.App.FragmentStatePagerAdapter
    {
        List<DashboardProductModel> _lstProduct;
        public DashboardLatestListProductPagerAdapter(Android.Support.V4.App.FragmentManager fm) : base(fm)
        {
        }

        public override int Count
        {
            get
            {
                if (_lstProduct != null)
                    return _lstProduct.Count;
                else
                    return 0;
            }
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // Builds a fresh fragment for the product at this index; a state pager adapter can
            // call this again for pages it destroyed earlier.
            return Fragments.Dashboard.DashboardLatestListProductFragment.NewInstance(_lstProduct[position]);
        }

        public void SetProductListItems(List<DashboardProductModel> lstProduct)
        {
            try
            {
                _lstProduct = lstProduct;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
