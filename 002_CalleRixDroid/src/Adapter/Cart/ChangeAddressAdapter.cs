/*
 * Holds one row of the address picker: a radio button whose tint and text color show whether the
 * bound AddressModel is selected. ChangeAddressAdapter creates it with the list's activity, which
 * is used to resolve colors. For each position the adapter calls BindData, which stores the
 * address and its index and then colors the radio from IsSelected.
 */
using System;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Cart;
using CalleRix.Droid.Activity.Setting;
using CalleRix.Droid.Fragments.Cart;
using CalleRix.Models;
using CalleRix.ViewModels;
using Newtonsoft.Json;
using static CalleRix.Droid.Helper.Utils;

namespace CalleRix.Droid.Adapter.Cart
{
    public class ChangeAddressViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        AddressModel Item;
        int position;
        public LinearLayout lnrChangeAddress { get; set; }
        public RadioGroup radioGroupChangeAddress { get; set; }
        public RadioButton radioChangeAddress { get; set; }

        public ChangeAddressViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrChangeAddress = view.FindViewById<LinearLayout>(Resource.Id.lnrChangeAddress);
                radioGroupChangeAddress = view.FindViewById<RadioGroup>(Resource.Id.radioGroupChangeAddress);
                radioChangeAddress = view.FindViewById<RadioButton>(Resource.Id.radioChangeAddress);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Only the colors change here; this method sets neither the radio's checked state nor its
        /// label text.
        /// </summary>
        public void BindData(AddressModel _item, int _position)
        {
            try
            {
                Item = _item;
                position = _position;
                if (Item.IsSelected)
                {
                    // A selected address uses TopNavBackgroundColor, from the statically imported
                    // Utils, for both the radio tint and the text.
                    radioChangeAddress.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(TopNavBackgroundColor);
                    radioChangeAddress.SetTextColor(TopNavBackgroundColor);
                }
                else
                {
                    // An unselected address uses colorTextTertiary for both the tint and the text,
                    // so the row appears dimmed.
                    radioChangeAddress.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(new Color(ContextCompat.GetColor(_context, Resource.Color.colorTextTertiary)));
                    radioChangeAddress.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.colorTextTertiary)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
