/*
 * Shows a list of city names and tracks which single city is selected, reporting each choice to a
 * CityFragment. GetView reuses row views through a holder kept in the view's Tag and stores the
 * row position on the name label. The label's click handler reads that position back, clears every
 * city's IsSelected flag, marks the tapped city and passes it to the fragment's AddCity. It then
 * redraws all rows so the selected city shows in the highlight colour. UpdateItem can swap both
 * the list and the fragment after construction.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Droid.Fragments.Events;
using CalleRix.Droid.Helper;
using RadioButton = Android.Support.V7.Widget.AppCompatRadioButton;
using System;
using System.Collections.Generic;

namespace CalleRix.Droid.Adapter.Events
{
    using Activity = Android.App.Activity;

    public class CityDialogAdapter : BaseAdapter<CityModel>
    {
        /// <summary>
        /// The adapter reads and mutates the models in this list directly, so IsSelected changes
        /// are visible to whoever else holds the same list.
        /// </summary>
        Activity _context;
        List<CityModel> _lstCityModels;
        CityFragment _cityDialogFrg;

        public CityDialogAdapter(Activity context, List<CityModel> lstCityModels, CityFragment cityDialogFrg)
        {
            try
            {
                _context = context;
                _lstCityModels = lstCityModels;
                _cityDialogFrg = cityDialogFrg;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Typed access to a city model, returning null when no list has been supplied.
        /// </summary>
        public override CityModel this[int position] {
            get
            {
                if (_lstCityModels != null)
                {
                    return _lstCityModels[position];
                }
                return null;
            }
        }

        public override int Count
        {
            get
            {
                return _lstCityModels.Count;
            }
        }

        /// <summary>
        /// Returns the boxed position rather than the model; callers wanting the CityModel use the
        /// typed indexer.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Builds or recycles one row and applies the city name and selected-state colour for the
        /// given position.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            CityModel item = _lstCityModels[position];
            CityDialogAdapterViewHolder holder = null;

            try
            {
                // A recycled view carries its holder in Tag, so the child lookups and styling
                // below run only once per inflated view.
                if (view != null)
                {
                    holder = view.Tag as CityDialogAdapterViewHolder;
                }

                if (holder == null)
                {
                    holder = new CityDialogAdapterViewHolder();
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.dialog_city_single_inflate, null);
                    holder.txtCityName = view.FindViewById<TextView>(Resource.Id.txtCityName);
                    holder.imgSelect = view.FindViewById<ImageView>(Resource.Id.imgSelect);

                    holder.txtCityName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                    holder.imgSelect.SetColorFilter(Utils.TopNavBackgroundColor);

                    // Removing before adding keeps one subscription per label even if this code
                    // runs again on the same holder.
                    holder.txtCityName.Click -= TxtCityName_Click;
                    holder.txtCityName.Click += TxtCityName_Click;

                    view.Tag = holder;
                }

                // Refreshed on every bind because a recycled label may now represent a different
                // row, and the click handler relies on this value.
                holder.txtCityName.Tag = position;
                holder.txtCityName.Text = item.LocaleName;
                // Selected cities use Utils.TopNavBackgroundColor; all others fall back to the
                // black colour resource.
                holder.txtCityName.SetTextColor(item.IsSelected ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black)));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return view;
        }

        /// <summary>
        /// Makes the tapped city the only selected one and notifies the fragment.
        /// </summary>
        private void TxtCityName_Click(object sender, EventArgs e)
        {
            try
            {
                int position = (int)(sender as TextView).Tag;

                // The lambda assigns false to IsSelected on every element as a side effect of
                // evaluating the predicate; the list FindAll returns is ignored.
                _lstCityModels.FindAll(x => x.IsSelected = false);
                _lstCityModels[position].IsSelected = true;
                // The fragment receives the model after its flag is already set to true.
                _cityDialogFrg.AddCity(_lstCityModels[position]);

                // Rebinds all visible rows so the previous selection loses its highlight colour.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Replaces the data source and fragment, then redraws; later clicks use the new list and
        /// fragment.
        /// </summary>
        public void UpdateItem(List<CityModel> lstCityModels, CityFragment cityDialogFrg)
        {
            try
            {
                _lstCityModels = lstCityModels;
                _cityDialogFrg = cityDialogFrg;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Holds the row's child views; it derives from Java.Lang.Object so it can be stored in
    /// View.Tag.
    /// </summary>
    class CityDialogAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtCityName { get; set; }

        public ImageView imgSelect { get; set; }
    }
}
