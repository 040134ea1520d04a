/*
 * Supplies the two pages of a tabbed import-stock screen: position 0 builds an
 * ImportStockTabListFragment and position 1 an ImportStockConfirmTabListFragment, each call
 * creating a new instance.
 */
using System;
using Android.Support.V4.App;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class ImportStockTabAdapter : FragmentStatePagerAdapter
    {
        ImportStockFragment _importStockFragment;

        public ImportStockTabAdapter(FragmentManager fm, ImportStockFragment importStockFragment) : base(fm)
        {
            try
            {
                _importStockFragment = importStockFragment;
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
                // Must match the cases in GetItem; a page count above 2 would get empty fragments
                // for the extra pages.
                return 2;  // Number of Tabs
            }
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // Fallback page: any position outside 0 and 1 returns this empty Fragment.
            Android.Support.V4.App.Fragment fragment = new Android.Support.V4.App.Fragment();

            switch (position)
            {
                case 0:
                    fragment = new ImportStockTabListFragment();
                    break;
                case 1:
                    fragment = new ImportStockConfirmTabListFragment();
                    break;
            }

            return fragment;
        }
    }
}
