/*
 * Supplies a two-page fragment pager for the cash-on-delivery order screen. Page 0 builds a
 * CODOrderPendingFragment and page 1 a CODOrderConfirmedFragment, and both are handed the parent
 * CODOrderFragment given to the constructor.
 */
using System;
using Android.Support.V4.App;
using CalleRix.Helpers;
using CalleRix.Droid.Fragments.Dealer;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class CODOrderAdapter : FragmentStatePagerAdapter
    {
        private CODOrderFragment _cODOrderFragment;

        public CODOrderAdapter (FragmentManager fm, CODOrderFragment cODOrderFragment) : base (fm)

        {
            try
            {
                _cODOrderFragment = cODOrderFragment;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int Count => 2;

        /// <summary>
        /// Builds a new fragment on every call. If the position matches neither case, or a
        /// constructor throws, the blank Fragment created first is returned rather than null.
        /// </summary>
        public override Fragment GetItem (int position)
        {
            Fragment fragment = new Fragment();

            try
            {
                switch (position)
                {
                    case 0:

                        fragment = new CODOrderPendingFragment(_cODOrderFragment);
                        break;

                    case 1:

                        fragment = new CODOrderConfirmedFragment(_cODOrderFragment);
                        break;

                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return fragment;

        }
    }
}
