/*
 * Serves a two-page order-status pager: page 0 is an OrderStatusPendingFragment and page 1 an
 * OrderStatusDeliveredFragment, each given the OrderStatusFragment passed at construction. Any
 * other position yields a plain new Fragment.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using CalleRix.Droid.Fragments;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class OrderStatusAdapter :FragmentStatePagerAdapter
    {
        OrderStatusFragment _orderStatusFragment; 
        
        public OrderStatusAdapter(FragmentManager fm, OrderStatusFragment orderStatusFragment) : base(fm)
        {
            try
            {
                _orderStatusFragment = orderStatusFragment;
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
                // Fixed at two pages, matching the two cases in GetItem.
                return 2;
            }
        }

        public override Fragment GetItem(int position)
        {
            // This default is returned when the position matches no case or a page constructor
            // throws.
            Fragment fragment = new Fragment();

            try
            {
                switch (position)
                {
                    case 0: fragment = new OrderStatusPendingFragment(_orderStatusFragment); 
                        break;

                    case 1: fragment = new OrderStatusDeliveredFragment(_orderStatusFragment); 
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
