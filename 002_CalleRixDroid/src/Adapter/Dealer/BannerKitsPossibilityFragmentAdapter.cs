/*
 * Feeds a pager with one BannerKitPossibilityFragment per composite product model. SetProductItems
 * swaps in a new list and calls NotifyDataSetChanged so the pager rebuilds its pages. Count is
 * zero until a list has been set. GetPageWidth narrows the pages when there is more than one kit,
 * so part of the next page stays in view.
 */
using System;
using System.Collections.Generic;
using Android.Support.V4.App;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Models;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class BannerKitsPossibilityFragmentAdapter : FragmentStatePagerAdapter
    {
        List<CompositeProductStockPossibilityModel> _lstCompositeProduct;

        public BannerKitsPossibilityFragmentAdapter(FragmentManager fm) : base(fm)
        {
        }
        /// <summary>
        /// The null-conditional keeps Count at zero before SetProductItems is first called, so the
        /// pager shows no pages.
        /// </summary>
        public override int Count =>  _lstCompositeProduct?.Count ?? 0;

        public void SetProductItems(List<CompositeProductStockPossibilityModel> lstCompositeProduct)
        {
            try
            {
                _lstCompositeProduct = lstCompositeProduct;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override Fragment GetItem(int position)
        {
            return BannerKitPossibilityFragment.NewInstance(_lstCompositeProduct[position]);
        }

        /// <summary>
        /// The value is the share of the pager width each page takes. With three kits every page is
        /// 65% wide and part of the next page shows. With a single kit the page spans 99%.
        /// </summary>
        public override float GetPageWidth(int position)
        {
            if (_lstCompositeProduct.Count > 1)
            {
                return 0.65f;
            }
            else
            {
                return 0.99f;
            }
        }
    }
}
