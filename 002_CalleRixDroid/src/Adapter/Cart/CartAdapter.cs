/*
 * Shows a cart as a RecyclerView list with one header row, one row per cart item and one footer
 * row, all built from a CartViewModel. GetItemViewType turns a position into a view type,
 * OnCreateViewHolder inflates the matching layout and holder, and OnBindViewHolder casts the
 * holder back and binds it. The activity, view model and fragment are replaced together through
 * UpdateItem, and a change to the shipping address only refreshes the header row.
 */
using System;

using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using CalleRix.Droid.Activity.Order;
using CalleRix.Droid.Fragments.Cart;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Adapter.Cart
{
    public class CartAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// The values are view-type ids. LAYOUT_FOOTER's value of 2 is also the number of extra
        /// rows (header plus footer) that ItemCount adds to the item count.
        /// </summary>
        static int LAYOUT_HEADER = 0, LAYOUT_CHILD = 1, LAYOUT_FOOTER = 2;
        CartViewModel _cartViewModel;
        Android.App.Activity _activity;
        CartFragment _frag;
        public CartAdapter(Android.App.Activity activity, CartViewModel cartViewModel, CartFragment frag)
        {
            try
            {
                _cartViewModel = cartViewModel;
                _activity = activity;
                _frag = frag;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int ItemCount
        {
            get
            {
                // With 3 cart items this gives 5 rows: position 0 is the header, positions 1 to 3
                // are items and position 4 is the footer.
                return _cartViewModel.Items.Count + LAYOUT_FOOTER;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var viewType = GetItemViewType(position);
                // Item rows start at position 1, so position - 1 is the index into Items. The
                // footer is bound with Items[0], so an empty Items list makes that index throw,
                // and the catch logs it.
                if (viewType == LAYOUT_HEADER)
                {
                    ((CartHeaderViewHolder)holder).BindData(_cartViewModel);
                }
                else if (viewType == LAYOUT_CHILD)
                {
                    ((CartProductViewHolder)holder).BindData(_cartViewModel.Items[position - 1]);
                }
                else if (viewType == LAYOUT_FOOTER)
                {
                    ((CartFooterViewHolder)holder).BindData(_cartViewModel.Items[0]);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int GetItemViewType(int position)
        {
            // Position Items.Count + 1 is the footer and every other position is an item row. This
            // must stay in step with ItemCount and with the index shift in OnBindViewHolder.
            if (position == 0)
            {
                return LAYOUT_HEADER;
            }
            else if (position == _cartViewModel.Items.Count + 1)
            {
                return LAYOUT_FOOTER;
            }
            return LAYOUT_CHILD;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_HEADER)
            {
                View itemViewHeader = LayoutInflater.From(parent.Context)
                        .Inflate(Resource.Layout.layout_cart_header, parent, false);

                return new CartHeaderViewHolder(itemViewHeader, _activity);
            }
            else if (viewType == LAYOUT_CHILD)
            {
                View itemView = LayoutInflater.From(parent.Context)
                        .Inflate(Resource.Layout.item_cart, parent, false);
                return new CartProductViewHolder(itemView, _activity, _frag);
            }
            else if (viewType == LAYOUT_FOOTER)
            {
                View itemViewFooter = LayoutInflater.From(parent.Context)
                        .Inflate(Resource.Layout.layout_cart_footer, parent, false);
                return new CartFooterViewHolder(itemViewFooter, _activity, _frag);
            }
            // Only reached for a view type other than the three ids above, which GetItemViewType
            // never returns.
            return null;
        }

        public void UpdateItem(Android.App.Activity activity, CartViewModel cartViewModel, CartFragment frag)
        {
            try
            {
                _cartViewModel = cartViewModel;
                _activity = activity;
                _frag = frag;
                // Rebinds every row, because the view model behind all three row kinds may have
                // been replaced.
                NotifyDataSetChanged();
            }

            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void UpdateShippingAddress()
        {
            try
            {
                // Position 0 is always the header row, so only the address block is rebound.
                NotifyItemChanged(0);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
