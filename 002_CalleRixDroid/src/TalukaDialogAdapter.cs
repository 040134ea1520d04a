/*
 * Binds a list of TalukaModel items to recycled picker rows. Each row shows the item's LocaleName,
 * and the selected item is colored with the nav color while the others are white. Tapping a row
 * clears every selection flag, marks that item, hands it to the owning TalukaFragment and
 * refreshes the list. The adapter keeps a reference to the list it is given rather than a copy, so
 * the selection flags it changes are visible to whoever owns the list. UpdateItem swaps in a new
 * list.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using Xamarin.Essentials;

namespace CalleRix.Droid
{
    public class TalukaDialogAdapter : BaseAdapter<TalukaModel>
    {
        #region Fields
        private Android.App.Activity _context;
        private List<TalukaModel> _lstTalukaModels;
        private TalukaFragment _talukaDialogFrg;
        #endregion

        #region Constructor
        public TalukaDialogAdapter(Android.App.Activity context, List<TalukaModel> lstTalukaModels, TalukaFragment talukaDialogFrg)
        {
            try
            {
                _context = context;
                _lstTalukaModels = lstTalukaModels;
                _talukaDialogFrg = talukaDialogFrg;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns null when no list is set; positions outside the list still throw.
        /// </summary>
        public override TalukaModel this[int position]
        {
            get
            {
                if (_lstTalukaModels != null)
                {
                    return _lstTalukaModels[position];
                }

                return null;
            }
        }

        public override int Count => _lstTalukaModels.Count;
        #endregion

        #region Methods
        /// <summary>
        /// Returns the position converted to a Java object, not the model; use the typed indexer to
        /// get the model.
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
            TalukaModel talukaModel = _lstTalukaModels[position];
            TalukaDialogAdapterViewHolder holder = null;

            try
            {
                // A recycled row carries its holder in Tag, so inflation and view lookups happen
                // only for new rows.
                if (view != null)
                {
                    holder = view.Tag as TalukaDialogAdapterViewHolder;
                }

                if (holder == null)
                {
                    holder = new TalukaDialogAdapterViewHolder();

                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.taluka_dialog_row_item, null);

                    holder.txtTalukaName = view.FindViewById<TextView>(Resource.Id.txtTalukaName);
                    holder.imgSelect = view.FindViewById<ImageView>(Resource.Id.imgSelect);

                    holder.txtTalukaName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                    holder.imgSelect.SetColorFilter(Utils.TopNavBackgroundColor);

                    // Removing the handler before adding it keeps exactly one subscription per
                    // row.
                    holder.txtTalukaName.Click -= TxtTalukaName_Click;
                    holder.txtTalukaName.Click += TxtTalukaName_Click;

                    view.Tag = holder;
                }

                // The position is rewritten on every bind because a recycled row may now show a
                // different item, and the shared click handler reads it back from this tag.
                holder.txtTalukaName.Tag = position;
                holder.txtTalukaName.Text = talukaModel.LocaleName;
                holder.txtTalukaName.SetTextColor((talukaModel.IsSelected) ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.white)));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return view;
        }

        private void TxtTalukaName_Click(object sender, EventArgs e)
        {
            try
            {
                int position = (int)(sender as TextView).Tag;
                // The predicate assigns false to every item's IsSelected as a side effect, and the
                // returned list is discarded. For example, with item 0 selected and a tap on row
                // 2, all flags are cleared and then only item 2 is set.
                _lstTalukaModels.FindAll(x => x.IsSelected = false);
                _lstTalukaModels[position].IsSelected = true;
                // The fragment dismisses the dialog before the list is refreshed.
                _talukaDialogFrg.AddTaluka(_lstTalukaModels[position]);
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void UpdateItem(List<TalukaModel> lstTalukaModels, TalukaFragment talukaDialogFrg)
        {
            try
            {
                _lstTalukaModels = lstTalukaModels;
                _talukaDialogFrg = talukaDialogFrg;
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
    /// Derives from Java.Lang.Object so it can be stored in View.Tag.
    /// </summary>
    class TalukaDialogAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtTalukaName { get; set; }
        public ImageView imgSelect { get; set; }
    }
}
