/*
 * Shows a dealer's villages as a RecyclerView list, one text row per DealerVillageModel, with the
 * village name followed by its taluka in brackets. The adapter keeps the list and the activity and
 * creates a DealerDetailsVillageListViewHolder per row from item_dealer_details_village_list. It
 * binds each holder to the model at that holder's position, and UpdateItem replaces the list and
 * redraws all rows.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Droid.Adapter.Setting
{
    public class DealerDetailsVillageListAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _context;
        private List<DealerVillageModel> _lstDealerVillageModels;

        public DealerDetailsVillageListAdapter(Android.App.Activity context, List<DealerVillageModel> lstDealerVillageModels)
        {
            try
            {
                _context = context;
                _lstDealerVillageModels = lstDealerVillageModels;
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }

        /// <summary>
        /// The list must be set; an empty list shows no rows.
        /// </summary>
        public override int ItemCount
        {
            get { return _lstDealerVillageModels.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                ((DealerDetailsVillageListViewHolder)holder).BindData(_lstDealerVillageModels[position]);
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }

        /// <summary>
        /// Every row uses a single layout, so viewType is not used.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.item_dealer_details_village_list, parent, false);
            return new DealerDetailsVillageListViewHolder(view, _context);
        }

        /// <summary>
        /// Keeps the existing context and swaps only the data.
        /// </summary>
        public void UpdateItem(List<DealerVillageModel> lstDealerVillageModels)
        {
            try
            {
                _lstDealerVillageModels = lstDealerVillageModels;
                NotifyDataSetChanged();
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }
    }


    public class DealerDetailsVillageListViewHolder : RecyclerView.ViewHolder
    {
        public Android.Support.V7.Widget.CardView cardDealerDetailsList { get; set; }
        public TextView txtVillageName { get; set; }
        private Android.App.Activity _context;
        private DealerVillageModel Item;

        /// <summary>
        /// Finds the views and sets the regular font once; later binds change only the text.
        /// </summary>
        public DealerDetailsVillageListViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                cardDealerDetailsList = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.cardDealerDetailsList);
                txtVillageName = view.FindViewById<TextView>(Resource.Id.txtVillageName);
                txtVillageName.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);

            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }

        public void BindData(DealerVillageModel _item)
        {
            try
            {
                Item = _item;
                // Both parts come from the locale fields, so a village "Alpha" in taluka "Beta" is
                // shown as "Alpha (Beta)".
                txtVillageName.Text = $"{Item.LocaleVillageName} ({Item.LocaleTalukaName})";
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }
    }
}
