/*
 * Shows one invited member per row of an invite-and-earn list. The holder looks up its three text
 * views and sets their regular font once at construction. BindData then writes the member's name,
 * product status and invite count into them each time the row is bound.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using CalleRix.Models;
using Square.Picasso;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;
using CalleRix.Droid.Helper;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using CalleRix.Droid.Fragments;
using CalleRix.Helpers;
using Android.Content;

namespace CalleRix.Droid.Adapter.InviteandEarn
{
    public class InviteandEarnListHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        
        /// <summary>
        /// The member most recently bound to this holder.
        /// </summary>
        private Member Item;

        public LinearLayout lnrInviteEarnList { get; set; }
        public TextView txtNameValue { get; set; }
        public TextView txtProductStatusValue { get; set; }
        public TextView txtNoInviteValue { get; set; }

        /// <summary>
        /// Errors while finding views or setting fonts are logged rather than thrown, so a layout
        /// missing these ids leaves the properties null and later writes in BindData end in its own
        /// catch.
        /// </summary>
        public InviteandEarnListHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                lnrInviteEarnList = view.FindViewById<LinearLayout>(Resource.Id.lnrInviteEarnList);
                txtNameValue = view.FindViewById<TextView>(Resource.Id.txtNameValue);
                txtProductStatusValue = view.FindViewById<TextView>(Resource.Id.txtProductStatusValue);
                txtNoInviteValue = view.FindViewById<TextView>(Resource.Id.txtNoInviteValue);
                txtNameValue.SetTypeface(FontFactory.GetGothaProRegular(_context),TypefaceStyle.Normal);
                txtProductStatusValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtNoInviteValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(Member _item)
        {
            try
            {
                Item = _item;
              
                txtNameValue.Text = Item.Name;
                txtProductStatusValue.Text = Item.ProductStatus;
                // The invite count is turned into text with ToString; a null member makes this
                // block throw, and the catch logs it.
                txtNoInviteValue.Text = Item.NO_OF_Invites.ToString();
               
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
