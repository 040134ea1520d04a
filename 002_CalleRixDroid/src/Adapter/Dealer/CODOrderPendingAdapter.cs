/*
 * Shows pending cash-on-delivery orders in a RecyclerView and lets the user tick individual
 * orders. The adapter holds the order list and the owning CODOrderPendingFragment. If the final
 * entry has a MainOrderInfoId of 0, it is drawn as a loading row instead of an order. Each order
 * row keeps its tick in step with the fragment's _lstSelectedDealerCodOrderPending list, which is
 * the shared record of selected orders. Clicks add entries to it or remove them, and every bind
 * reads it back, so recycled rows show the right state. UpdateItem swaps in a new list and redraws
 * everything.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class CODOrderPendingAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _context;
        /// <summary>
        /// Backing list. It may end with a placeholder entry that produces the loader row, and
        /// ItemCount counts that entry too.
        /// </summary>
        private List<DealerCodOrderList> _lstDealerCodOrder;
        private CODOrderPendingFragment _frag;

        /// <summary>
        /// View type codes. GetItemViewType returns them, and both OnCreateViewHolder and
        /// OnBindViewHolder check them.
        /// </summary>
        private static readonly int LAYOUT_LIST = 0;
        public static int LAYOUT_LOADER = 1;

        public CODOrderPendingAdapter(Android.App.Activity context, List<DealerCodOrderList> lstDealerCodOrder, CODOrderPendingFragment frag)
        {
            try
            {
                _context = context;
                _lstDealerCodOrder = lstDealerCodOrder;
                _frag = frag;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        //Item count
        public override int ItemCount => _lstDealerCodOrder.Count;

        //OnBind view holder
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // Dispatches on the same view type used to create the holder, so each cast below
                // matches the holder class that OnCreateViewHolder made for it.
                int type = GetItemViewType(position);
                if (type == CODOrderPendingAdapter.LAYOUT_LIST)
                {
                    (holder as CODOrderPendingListViewHolder).BindData(_lstDealerCodOrder[position]);
                }
                else if (type == CODOrderPendingAdapter.LAYOUT_LOADER)
                {
                    ((CODOrderPendingLoadViewHolder)holder).lnrLoader.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        //getItemViewType
        public override int GetItemViewType(int position)
        {
            // Only the last position can be a loader, and only when its MainOrderInfoId is 0. For
            // example, with 6 entries where entry 5 has id 0, positions 0 to 4 are orders and
            // position 5 is the loader. An id of 0 at any other position is still drawn as an
            // order.
            if (position == _lstDealerCodOrder.Count - 1 && _lstDealerCodOrder[position].MainOrderInfoId == 0)
            {
                return CODOrderPendingAdapter.LAYOUT_LOADER;
            }
            else
            {
                return CODOrderPendingAdapter.LAYOUT_LIST;
            }
        }

        //OnCreateViewHolder
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {

            // Each view type inflates its own layout. Order rows also get the fragment so they can
            // reach its selection list. GetItemViewType only yields these two codes, so the
            // trailing null is not reached through it.
            if (viewType == CODOrderPendingAdapter.LAYOUT_LIST)
            {
                View view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.activity_cod_order_pending_list, parent, false);
                return new CODOrderPendingListViewHolder(view, _context, _frag);
            }
            if (viewType == CODOrderPendingAdapter.LAYOUT_LOADER)
            {
                View view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.activity_main_order_status_pending_load_list, parent, false);
                return new CODOrderPendingLoadViewHolder(view, _context);
            }

            return null;

        }

        /// <summary>
        /// Replaces both the list reference and the fragment, then redraws every row. Because the
        /// list reference is kept, later changes the caller makes to that list appear on the next
        /// bind.
        /// </summary>
        public void UpdateItem(List<DealerCodOrderList> lstDealerCodOrder, CODOrderPendingFragment frag)
        {
            try
            {
                _lstDealerCodOrder = lstDealerCodOrder;
                _frag = frag;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Row for one pending order. Its tick box mirrors whether the order's MainOrderInfoId is
    /// present in the fragment's selection list.
    /// </summary>
    public class CODOrderPendingListViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        private CODOrderPendingFragment _frag;
        /// <summary>
        /// Order currently bound to this row. BindData sets it, and the click handler uses it to
        /// add or remove the order in the shared selection.
        /// </summary>
        private DealerCodOrderList Item;

        /// <summary>
        /// Local copy of the tick state. BindData recomputes it from the fragment list, because
        /// otherwise a recycled holder would carry the previous order's state.
        /// </summary>
        private bool isCodPendingSelected;

        public LinearLayout lnrCodMain { get; set; }
        public RelativeLayout rltCODPendingList { get; set; }
        public LinearLayout lnrCodList { get; set; }
        public LinearLayout lnrCodOrderSelected { get; set; }
        public ImageView imgCodeSelect { get; set; }
        public LinearLayout lnrCodOrderNo { get; set; }
        public TextView txtCodOrderNoTitle { get; set; }
        public TextView txtCodOrderNoValue { get; set; }
        public TextView txtCodOrderAmountValue { get; set; }
        public LinearLayout lnrCodOrderDate { get; set; }
        public TextView txtCodOrderDateTitle { get; set; }
        public TextView txtCodOrderDateValue { get; set; }

        public LinearLayout lnrCodOrderName { get; set; }
        public TextView txtCodOrderNameTitle { get; set; }
        public TextView txtCodOrderNameValue { get; set; }

        public CODOrderPendingListViewHolder(View view, Android.App.Activity context, CODOrderPendingFragment frag) : base(view)
        {

            try
            {
                _context = context;
                _frag = frag;

                lnrCodMain = view.FindViewById<LinearLayout>(Resource.Id.lnrCodMain);
                rltCODPendingList = view.FindViewById<RelativeLayout>(Resource.Id.rltCODPendingList);
                lnrCodList = view.FindViewById<LinearLayout>(Resource.Id.lnrCodList);
                lnrCodOrderSelected = view.FindViewById<LinearLayout>(Resource.Id.lnrCodOrderSelected);
                imgCodeSelect = view.FindViewById<ImageView>(Resource.Id.imgCodeSelect);
                lnrCodOrderNo = view.FindViewById<LinearLayout>(Resource.Id.lnrCodOrderNo);
                txtCodOrderNoTitle = view.FindViewById<TextView>(Resource.Id.txtCodOrderNoTitle);
                txtCodOrderNoValue = view.FindViewById<TextView>(Resource.Id.txtCodOrderNoValue);
                txtCodOrderAmountValue = view.FindViewById<TextView>(Resource.Id.txtCodOrderAmountValue);
                lnrCodOrderDate = view.FindViewById<LinearLayout>(Resource.Id.lnrCodOrderDate);
                txtCodOrderDateTitle = view.FindViewById<TextView>(Resource.Id.txtCodOrderDateTitle);
                txtCodOrderDateValue = view.FindViewById<TextView>(Resource.Id.txtCodOrderDateValue);
                lnrCodOrderName = view.FindViewById<LinearLayout>(Resource.Id.lnrCodOrderName);
                txtCodOrderNameTitle = view.FindViewById<TextView>(Resource.Id.txtCodOrderNameTitle);
                txtCodOrderNameValue = view.FindViewById<TextView>(Resource.Id.txtCodOrderNameValue);

                // Titles do not depend on the order, so they are set once here. The buyer name
                // title gets a trailing colon.
                txtCodOrderNoTitle.Text = LocalizationResources.Global_OrderNumber;
                txtCodOrderDateTitle.Text = LocalizationResources.Global_ChallanDate;
                txtCodOrderNameTitle.Text = string.Format("{0}:", LocalizationResources.Global_BuyerName);

                txtCodOrderNoTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtCodOrderNoValue.SetTypeface(FontFactory.GetGothaProMedium(_context), Android.Graphics.TypefaceStyle.Normal);
                txtCodOrderAmountValue.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtCodOrderDateTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtCodOrderDateValue.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtCodOrderNameTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtCodOrderNameValue.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);

                // Removing the handler before adding it keeps exactly one subscription, so a
                // single tap toggles only once.
                rltCODPendingList.Click -= RltCODPendingList_Click;
                rltCODPendingList.Click += RltCODPendingList_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void RltCODPendingList_Click(object sender, EventArgs e)
        {
            try
            {
                // A ticked row becomes unticked, and its order is removed from the shared list by
                // MainOrderInfoId. Only the first matching entry is removed, and nothing is
                // removed if none matches.
                if (isCodPendingSelected)
                {
                    imgCodeSelect.SetImageResource(Resource.Drawable.ic_checkbox_unselect);
                    imgCodeSelect.ClearColorFilter();
                    isCodPendingSelected = false;

                    int index = _frag._lstSelectedDealerCodOrderPending.FindIndex(x => x.MainOrderInfoId.Equals(Item.MainOrderInfoId));
                    if (index != -1)
                    {
                        _frag._lstSelectedDealerCodOrderPending.RemoveAt(index);
                    }
                }
                else
                {
                    // An unticked row gets the primary colour tint, and the bound order object
                    // itself is appended to the shared list. Since orders are only added from the
                    // unticked state, this path does not add duplicates.
                    imgCodeSelect.SetImageResource(Resource.Drawable.ic_check_box);
                    imgCodeSelect.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.colorPrimary)));
                    isCodPendingSelected = true;

                    _frag._lstSelectedDealerCodOrderPending.Add(Item);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        public void BindData(DealerCodOrderList _item)
        {
            try
            {
                Item = _item;
                // Selection is looked up by MainOrderInfoId rather than by object identity. The
                // tick therefore survives a refresh that supplies new objects for the same orders.
                isCodPendingSelected = _frag._lstSelectedDealerCodOrderPending.Exists(x => x.MainOrderInfoId.Equals(Item.MainOrderInfoId));
                if (isCodPendingSelected)
                {
                    imgCodeSelect.SetImageResource(Resource.Drawable.ic_check_box);
                    imgCodeSelect.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.colorPrimary)));
                }
                else
                {
                    imgCodeSelect.SetImageResource(Resource.Drawable.ic_checkbox_unselect);
                    imgCodeSelect.ClearColorFilter();
                }
                txtCodOrderNoValue.Text = Item.OrderNo;
                // The amount gets a "/-" suffix, so 1500 becomes "1500/-". The date is formatted
                // with Utility.DateFormat.
                txtCodOrderAmountValue.Text = string.Format("{0}/-", Item.OrderAmount.ToString());
                txtCodOrderDateValue.Text = Item.OrderDate.ToString(Utility.DateFormat);
                txtCodOrderNameValue.Text = Item.LocaleCustomerName;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
