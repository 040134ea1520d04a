/*
 * Supplies the rows of the district pick list. Each row is a reused cell that shows one
 * DistrictModel's LocaleName and is tinted when that model is selected. Tapping a row's text
 * clears the selection on every model in the current list, marks the tapped one, hands it to the
 * owning DistrictFragment through AddDistrict and redraws the list. The fragment creates the
 * adapter once and then swaps in each newly filtered list with UpdateItem, so rows always index
 * into the list reference last given.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Models;

namespace CalleRix.Droid
{
    public class DistrictDialogAdapter : BaseAdapter<DistrictModel>
    {
        /// <summary>
        /// Activity used as the inflater context and for the font and color lookups.
        /// </summary>
        Android.App.Activity _context;
        /// <summary>
        /// Current backing list. Row positions index straight into it, and UpdateItem replaces the
        /// reference rather than copying items.
        /// </summary>
        List<DistrictModel> _lstDistrictModels;
        /// <summary>
        /// Receives the picked district through AddDistrict.
        /// </summary>
        DistrictFragment _distictDialogFrg;

        public DistrictDialogAdapter(Android.App.Activity context, List<DistrictModel> lstDistrictModels, DistrictFragment districtDialogFrg)
        {
            try
            {
                _context = context;
                _lstDistrictModels = lstDistrictModels;
                _distictDialogFrg = districtDialogFrg;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Returns null when no list has been set; otherwise returns the model at position with no
        /// bounds check of its own.
        /// </summary>
        public override DistrictModel this[int position]
        {
            get
            {
                if (_lstDistrictModels != null)
                {
                    return _lstDistrictModels[position];
                }
                return null;
            }
        }

        public override int Count
        {
            get
            {
                return _lstDistrictModels.Count;
            }
        }

        /// <summary>
        /// Returns the position itself, converted to a Java object, rather than the model; typed
        /// access goes through the indexer.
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
        /// Reuses convertView when its Tag holds a view holder. Otherwise it inflates a fresh cell,
        /// caches its children in a new holder and wires the click once. The per-row binding below
        /// then runs for new and reused cells alike.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            var districtModel = _lstDistrictModels[position];
            DistrictDialogAdapterViewHolder viewHolder = null;
            try
            {
                if (view != null)
                {
                    viewHolder = view.Tag as DistrictDialogAdapterViewHolder;
                }

                if (viewHolder == null)
                {
                    viewHolder = new DistrictDialogAdapterViewHolder();
                    // Inflated with no parent, so the list does not supply layout parameters for
                    // the cell's root here.
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.SingUpSelectCell, null);

                    viewHolder.txtDistrictName = view.FindViewById<TextView>(Resource.Id.txtSignUpSingleText);
                    viewHolder.imgSelect = view.FindViewById<ImageView>(Resource.Id.imgSingUpSelect);

                    viewHolder.txtDistrictName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                    viewHolder.imgSelect.SetColorFilter(Utils.TopNavBackgroundColor);

                    // Removing before adding leaves exactly one subscription of the shared handler
                    // on this TextView.
                    viewHolder.txtDistrictName.Click -= TxtDistrictName_Click;
                    viewHolder.txtDistrictName.Click += TxtDistrictName_Click;

                    // Storing the holder on the cell lets a later GetView call for this recycled
                    // cell skip inflation and view lookups.
                    view.Tag = viewHolder;
                }

                // Rewritten on every bind because a recycled cell may now show a different row;
                // the click handler reads the index back from here.
                viewHolder.txtDistrictName.Tag = position;
                viewHolder.txtDistrictName.Text = districtModel.LocaleName;
                // Selected models use the top bar color and all others the lblBlackColor resource,
                // so a recycled cell never keeps the color of its previous row.
                viewHolder.txtDistrictName.SetTextColor(districtModel.IsSelected ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.lblBlackColor)));

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return view;
        }

        /// <summary>
        /// One handler shared by every row; the row is identified only by the TextView's Tag.
        /// </summary>
        private void TxtDistrictName_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads back the row index stored on the tapped TextView in GetView.
                int position = (int)(sender as TextView).Tag;
                // The lambda assigns false to IsSelected rather than comparing, so FindAll visits
                // every model and clears it. The list it returns is empty and is not used.
                _lstDistrictModels.FindAll(x => x.IsSelected = false);
                _lstDistrictModels[position].IsSelected = true;
                // AddDistrict dismisses the dialog and then passes this model to the fragment's
                // AddDistrictData callback.
                _distictDialogFrg.AddDistrict(_lstDistrictModels[position]);
                // Redraws the rows so the new selection color shows.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #region Method(s)

        /// <summary>
        /// Called by the fragment after each refilter. It points the adapter at the list and
        /// fragment passed in and redraws, so positions stay in step with what is shown.
        /// </summary>
        public void UpdateItem(List<DistrictModel> lstDistrictModels, DistrictFragment districtDialogFrg)
        {
            try
            {
                _lstDistrictModels = lstDistrictModels;
                _distictDialogFrg = districtDialogFrg;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds a cell's text and tick image. It derives from Java.Lang.Object so it can be stored in
    /// View.Tag.
    /// </summary>
    class DistrictDialogAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtDistrictName { get; set; }
        public ImageView imgSelect { get; set; }
    }
}
