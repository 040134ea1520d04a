/*
 * Supplies the rows of the village pick list. Each recycled cell shows a VillageModel's
 * LocaleName, colored by whether it is selected. A tap on a row's text clears every model's
 * selection in the current list, selects the tapped one, passes it to VillageFragment.AddVillage
 * and redraws. VillageFragment builds the adapter once and gives it each new filtered list through
 * UpdateItem, so positions always refer to the list last handed in.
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
    public class VillageDialogAdapter : BaseAdapter<VillageModel>
    {
        /// <summary>
        /// Activity used to inflate cells and to look up fonts and colors.
        /// </summary>
        Android.App.Activity _context;
        /// <summary>
        /// The list rows are read from. It is replaced by reference in UpdateItem, not copied.
        /// </summary>
        List<VillageModel> _lstVillageModels;
        /// <summary>
        /// Owner that is told which village was picked.
        /// </summary>
        VillageFragment _villageDialogFrg;

        public VillageDialogAdapter(Android.App.Activity context, List<VillageModel> lstVillageModels, VillageFragment villageDialogFrg)
        {
            try
            {
                _context = context;
                _lstVillageModels = lstVillageModels;
                _villageDialogFrg = villageDialogFrg;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Null when no list is set; otherwise the model at position, indexed directly.
        /// </summary>
        public override VillageModel this[int position]
        {
            get
            {
                if (_lstVillageModels != null)
                {
                    return _lstVillageModels[position];
                }
                return null;
            }
        }

        public override int Count
        {
            get
            {
                return _lstVillageModels.Count;
            }
        }

        /// <summary>
        /// Hands back the position boxed as a Java object, not the model; callers wanting the model
        /// use the indexer.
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
        /// A cell whose Tag already holds a view holder is reused as is. Otherwise a new cell is
        /// inflated, its children are cached and the click is wired. Text, tag and color are then
        /// set for the row in both cases.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            var villageModel = _lstVillageModels[position];
            VilageDialogAdapterViewHolder viewHolder = null;
            try
            {
                if (view != null)
                {
                    viewHolder = view.Tag as VilageDialogAdapterViewHolder;
                }

                if (viewHolder == null)
                {
                    viewHolder = new VilageDialogAdapterViewHolder();
                    // No parent is passed, so the cell is inflated without list-supplied layout
                    // parameters.
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.SingUpSelectCell, null);

                    viewHolder.txtVillageName = view.FindViewById<TextView>(Resource.Id.txtSignUpSingleText);
                    viewHolder.imgSelect = view.FindViewById<ImageView>(Resource.Id.imgSingUpSelect);

                    viewHolder.txtVillageName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                    viewHolder.imgSelect.SetColorFilter(Utils.TopNavBackgroundColor);

                    // Unsubscribing first guarantees a single subscription of the shared click
                    // handler per TextView.
                    viewHolder.txtVillageName.Click -= TxtVillageName_Click;
                    viewHolder.txtVillageName.Click += TxtVillageName_Click;

                    // Lets a recycled cell be recognised on its next GetView call, skipping
                    // inflation and lookups.
                    view.Tag = viewHolder;
                }

                // Set on every bind because recycling can move a cell to another row;
                // TxtVillageName_Click depends on this value.
                viewHolder.txtVillageName.Tag = position;
                viewHolder.txtVillageName.Text = villageModel.LocaleName;
                // Selected rows take the top bar color and others the lblBlackColor resource;
                // setting it every time stops a recycled cell carrying over an old color.
                viewHolder.txtVillageName.SetTextColor(villageModel.IsSelected ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.lblBlackColor)));

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return view;
        }

        /// <summary>
        /// Single handler for every row, which tells rows apart by the Tag set in GetView.
        /// </summary>
        private void TxtVillageName_Click(object sender, EventArgs e)
        {
            try
            {
                // The row index written to the TextView's Tag during binding.
                int position = (int)(sender as TextView).Tag;
                // The predicate is an assignment, so every model gets IsSelected set to false.
                // FindAll then returns an empty list, which is ignored.
                _lstVillageModels.FindAll(x => x.IsSelected = false);
                _lstVillageModels[position].IsSelected = true;
                // AddVillage closes the dialog and forwards the model to the fragment's
                // AddVillageData callback.
                _villageDialogFrg.AddVillage(_lstVillageModels[position]);
                // Rebinds the visible rows so the selected color moves to the tapped row.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #region Method(s)

        /// <summary>
        /// Used by the fragment after each refilter to swap in the new list and owner and redraw,
        /// keeping tap positions aligned with the rows on screen.
        /// </summary>
        public void UpdateItem(List<VillageModel> lstVillageModels, VillageFragment villageDialogFrg)
        {
            try
            {
                _lstVillageModels = lstVillageModels;
                _villageDialogFrg = villageDialogFrg;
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
    /// Caches a cell's text and image views. It extends Java.Lang.Object so it can be kept in
    /// View.Tag.
    /// </summary>
    class VilageDialogAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtVillageName { get; set; }
        public ImageView imgSelect { get; set; }
    }
}
