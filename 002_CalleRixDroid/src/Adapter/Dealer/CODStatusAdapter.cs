/*
 * Shows cash-on-delivery transactions in a RecyclerView, with an optional loading footer as the
 * last row. GetItemViewType picks the row kind, OnCreateViewHolder builds a
 * CODStatusListViewHolder or a CODStatusLoadViewHolder, and OnBindViewHolder either fills the
 * transaction row or makes the loader visible.
 */
using Android.Support.V7.Widget;
using Android.Views;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using System;
using System.Collections.Generic;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class CODStatusAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _context;
        private List<CODTransactionModel> _lstCodTransaction;
        private CODStatusFragment _frag;

        public CODStatusAdapter(Android.App.Activity context, List<CODTransactionModel> lstCodTransaction, CODStatusFragment frag)
        {
            try
            {
                _context = context;
                _lstCodTransaction = lstCodTransaction;
                _frag = frag;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Row kinds shared by GetItemViewType, OnCreateViewHolder and OnBindViewHolder.
        /// </summary>
        public static readonly int LAYOUT_LIST = 0;
        public static int LAYOUT_LOADER = 1;

        public override int ItemCount
        {
            get { return _lstCodTransaction.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // The type is recomputed here so the holder is cast to the class that
                // OnCreateViewHolder built for that same type.
                int ViewType = GetItemViewType(position);
                if (ViewType == LAYOUT_LIST)
                {
                    var item = _lstCodTransaction[position];
                    (holder as CODStatusListViewHolder).BindData(item);
                }
                else if (ViewType == LAYOUT_LOADER)
                {
                    (holder as CODStatusLoadViewHolder).lnrLoader.Visibility = Android.Views.ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// A last item whose CODTransactionId is 0 becomes the loader. For example, with three
        /// items and the third id 0, position 2 returns LAYOUT_LOADER. A zero id at any other
        /// position is drawn as a normal row.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == _lstCodTransaction.Count - 1 && _lstCodTransaction[position].CODTransactionId == 0)
            {
                return LAYOUT_LOADER;
            }
            else
            {
                return LAYOUT_LIST;
            }
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                View itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.cod_status_row, parent, false);

                return new CODStatusListViewHolder(itemView, _context, _frag);
            }
            else if (viewType == LAYOUT_LOADER)
            {
                View itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.footer_progress_loader, parent, false);

                return new CODStatusLoadViewHolder(itemView, _context);
            }
            return null;
        }

        /// <summary>
        /// Takes the caller's list reference and fragment and redraws every row, so a loader row
        /// added or removed at the end is picked up.
        /// </summary>
        public void UpdateItem(List<CODTransactionModel> lstCodTransaction, CODStatusFragment frag)
        {
            try
            {
                _lstCodTransaction = lstCodTransaction;
                _frag = frag;

                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
