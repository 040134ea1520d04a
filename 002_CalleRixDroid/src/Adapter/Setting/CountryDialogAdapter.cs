/*
 * Lists countries in a single-choice dialog, where each row shows a CountryModel's LocaleName in a
 * highlight colour when IsSelected is set. Rows are recycled through a holder kept in the row
 * view's Tag. The row position is stored in the text view's Tag, so one shared click handler can
 * find the tapped item. A tap clears every selection flag, marks the tapped country, passes it to
 * CountryDialogFragment.AddCountry and redraws the list.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using CalleRix.Droid.Fragments.Setting;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Droid.Adapter.Setting
{
    public class CountryDialogAdapter : BaseAdapter<CountryModel>
    {
        private Android.App.Activity _context;
        List<CountryModel> _lstCountryModels;
        /// <summary>
        /// Receives the chosen country; UpdateItem replaces it together with the list.
        /// </summary>
        CountryDialogFragment _countryDialogFragment;

        public CountryDialogAdapter(Android.App.Activity context, List<CountryModel> lstCountryModels, CountryDialogFragment countryDialogFragment)
        {
            try
            {
                _context = context;
                _lstCountryModels = lstCountryModels;
                _countryDialogFragment = countryDialogFragment;
            }
            catch (System.Exception Ex)
            {
                Ex.LogException();
            }
        }

        /// <summary>
        /// Returns null when no list is set; Count has no such check and needs the list.
        /// </summary>
        public override CountryModel this[int position]
        {
            get
            {
                if (_lstCountryModels != null)
                {
                    return _lstCountryModels[position];
                }
                else
                {
                    return null;
                }

            }
        }

        public override int Count
        {
            get
            {
                return _lstCountryModels.Count;
            }
        }

        /// <summary>
        /// Returns the position itself, converted to a Java object, not the model; the model is
        /// read through the indexer.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // This lookup sits outside the try, so an index error here is not caught by the
            // handler below.
            var lstItem = _lstCountryModels[position];
            CountryDialogAdapterViewHolder holder = null;
            try
            {
                if (view != null)
                {
                    holder = view.Tag as CountryDialogAdapterViewHolder;
                }

                // A new row is inflated when there is no view to reuse or its Tag does not hold a
                // holder of this type.
                if (holder == null)
                {
                    holder = new CountryDialogAdapterViewHolder();
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.item_state_dialog, null);
                    holder.txtCountryName = view.FindViewById<TextView>(Resource.Id.txtStateName);
                    holder.imgSelect = view.FindViewById<ImageView>(Resource.Id.imgSelect);
                    holder.txtCountryName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                    holder.imgSelect.SetColorFilter(Utils.TopNavBackgroundColor);
                    // Removing before adding keeps exactly one subscription on this view. Handlers
                    // are attached only when a holder is made, so recycled rows keep their single
                    // handler.
                    holder.txtCountryName.Click -= TxtCityName_Click;
                    holder.txtCountryName.Click += TxtCityName_Click;
                    view.Tag = holder;
                }

                // Refreshed on every bind, so a recycled row reports its current position rather
                // than the one it was created for.
                holder.txtCountryName.Tag = position;
                holder.txtCountryName.Text = lstItem.LocaleName;
                // Selected rows use the top navigation colour and all others use primary_text.
                holder.txtCountryName.SetTextColor(lstItem.IsSelected ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.primary_text)));

            }
            catch (System.Exception Ex)
            {
                Ex.LogException();
            }
            return view;
        }

        void TxtCityName_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Reads back the position that GetView stored on the text view.
                var position = (int)(sender as TextView).Tag;
                // The lambda sets every item's IsSelected to false as it tests it, which clears
                // all selections; the returned list is not used.
                _lstCountryModels.FindAll(x => x.IsSelected = false);
                _lstCountryModels[position].IsSelected = true;
                // The fragment is told after the flag is set, so the model it receives is already
                // marked selected.
                _countryDialogFragment.AddCountry(_lstCountryModels[position]);
                NotifyDataSetChanged();
            }
            catch (System.Exception Ex)
            {
                Ex.LogException();
            }
        }

        /// <summary>
        /// Swaps the list and the callback fragment together, then redraws.
        /// </summary>
        public void UpdateItem(List<CountryModel> lstCountryModels, CountryDialogFragment countryDialogFragment)
        {
            try
            {
                _lstCountryModels = lstCountryModels;
                _countryDialogFragment = countryDialogFragment;
                NotifyDataSetChanged();
            }
            catch (System.Exception Ex)
            {
                Ex.LogException();
            }
        }
    }

    /// <summary>
    /// Holder object kept in a row view's Tag; it derives from Java.Lang.Object because Tag takes a
    /// Java object.
    /// </summary>
    class CountryDialogAdapterViewHolder : Java.Lang.Object
    {
        //Your adapter views to re-use
        public TextView txtCountryName { get; set; }
        public ImageView imgSelect { get; set; }
    }
}
