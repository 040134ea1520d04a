/*
 * Shows approved import-stock requests in a RecyclerView. The adapter holds the list of
 * ImportListModel rows and the owning ImportStockConfirmTabListFragment. It inflates
 * custom_import_stock__list_items for each row and hands each model to
 * ImportStockConfirmListViewHolder.BindData. The holder sets its layout once when it is created:
 * it relabels the rows as approved stock and delivery date, hides the confirm button and the
 * approved-date row, and shows a status label. Binding then only fills in the text and image for
 * each item. UpdateItem replaces the list and triggers a full rebind.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class ImportStockConfirmListAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        private Android.App.Activity _context;
        private List<ImportListModel> _lstImportStock;
        /// <summary>
        /// Passed to each holder at creation; holders keep the instance they were built with.
        /// </summary>
        ImportStockConfirmTabListFragment _frag;

        public ImportStockConfirmListAdapter(Android.App.Activity context, List<ImportListModel> lstImportStock, ImportStockConfirmTabListFragment frag)
        {
            try
            {
                _context = context;
                _lstImportStock = lstImportStock;
                _frag = frag;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Counts the current list, which must be non-null when the RecyclerView queries it.
        /// </summary>
        public override int ItemCount => _lstImportStock.Count;

        //Fill the contents of the item and also handle clicks
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // If the holder is not an ImportStockConfirmListViewHolder, the cast gives null
                // and BindData throws. The catch only logs it, so the row keeps whatever it showed
                // before.
                var viewHolder = holder as ImportStockConfirmListViewHolder;
                viewHolder.BindData(_lstImportStock[position]);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
           
            // Shares its row layout with ImportStockListAdapter; the holder reconfigures it for
            // the approved view.
            var view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.custom_import_stock__list_items, parent, false);
            return new ImportStockConfirmListViewHolder(view, _context, _frag);
        }

        public void UpdateItem(List<ImportListModel> lstImportStock, ImportStockConfirmTabListFragment frag)
        {
            try
            {
                _lstImportStock = lstImportStock;
                // Holders already created keep the fragment they received, so the new one only
                // reaches holders built after this call.
                _frag = frag;
                // Rebinds every visible row against the new list; without it the rows would keep
                // showing the old data.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }

    /// <summary>
    /// Wraps one row of the shared import-stock layout in its approved form. All fixed styling
    /// happens in the constructor, so BindData, which runs on every recycle, only writes the values
    /// for each item.
    /// </summary>
    public class ImportStockConfirmListViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        public CardView cardImportStock { get; set; }
        public ImageView imgImportStockProduct { get; set; }
        public TextView txtImportStockName { get; set; }
        public LinearLayout lnrRequestedStock { get; set; }
        public TextView txtImportRequestedStock { get; set; }
        public TextView txtImportRequestedStockValue { get; set; }
        public LinearLayout lntRequestDate { get; set; }
        public TextView txtImportStockDate { get; set; }
        public TextView txtImportStockDateValue { get; set; }
        public LinearLayout lnrApprovedDate { get; set; }
        public TextView txtImportApprovedDate { get; set; }
        public TextView txtImportApprovedDateValue { get; set; }
        public LinearLayout lnrImportStatus { get; set; }
        public Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout { get; set; }
        public LinearLayout lnrConfirmDelivery { get; set; }
        public TextView txtConfirm { get; set; }
        public TextView txtStatus { get; set; }
        public TextView txtImportStockCount { get; set; }
        ImportStockConfirmTabListFragment _frag;
        /// <summary>
        /// The model last bound to this holder; recycling overwrites it.
        /// </summary>
        ImportListModel Item;

        public ImportStockConfirmListViewHolder(View view, Android.App.Activity context, ImportStockConfirmTabListFragment frag) : base(view)
        {
            try
            {
                _context = context;
                _frag = frag;
                cardImportStock = view.FindViewById<CardView>(Resource.Id.cardImportStock);
                imgImportStockProduct = view.FindViewById<ImageView>(Resource.Id.imgImportStockProduct);
                txtImportStockName = view.FindViewById<TextView>(Resource.Id.txtImportStockName);
                lnrRequestedStock = view.FindViewById<LinearLayout>(Resource.Id.lnrRequestedStock);
                txtImportRequestedStock = view.FindViewById<TextView>(Resource.Id.txtImportRequestedStock);
                txtImportRequestedStockValue = view.FindViewById<TextView>(Resource.Id.txtImportRequestedStockValue);
                lntRequestDate = view.FindViewById<LinearLayout>(Resource.Id.lntRequestDate);
                txtImportStockDate = view.FindViewById<TextView>(Resource.Id.txtImportStockDate);
                txtImportStockDateValue = view.FindViewById<TextView>(Resource.Id.txtImportStockDateValue);
                lnrApprovedDate = view.FindViewById<LinearLayout>(Resource.Id.lnrApprovedDate);
                txtImportApprovedDate = view.FindViewById<TextView>(Resource.Id.txtImportApprovedDate);
                txtImportApprovedDateValue = view.FindViewById<TextView>(Resource.Id.txtImportApprovedDateValue);
                lnrImportStatus = view.FindViewById<LinearLayout>(Resource.Id.lnrImportStatus);
                materialRippleLayout = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                txtConfirm = view.FindViewById<TextView>(Resource.Id.txtConfirm);
                txtStatus = view.FindViewById<TextView>(Resource.Id.txtStatus);
                txtImportStockCount = view.FindViewById<TextView>(Resource.Id.txtImportStockCount);

                // These labels and visibilities never change per item, so they are set once here
                // instead of in BindData.
                txtImportRequestedStock.Text = CalleRix.LocalizeStrings.LocalizationResources.RequestStatus_ApprovedStock;
                txtImportStockDate.Text = CalleRix.LocalizeStrings.LocalizationResources.RequestStatus_DeliverDate;

                // Hides the confirm-delivery button and the approved-date row that the shared
                // layout also contains; the status label stays visible for every row.
                materialRippleLayout.Visibility = ViewStates.Gone;
                lnrApprovedDate.Visibility = ViewStates.Gone;
                txtStatus.Visibility = ViewStates.Visible;
                txtImportStockName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtImportRequestedStock.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtImportRequestedStockValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtImportStockDate.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtImportStockDateValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtImportApprovedDate.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtImportApprovedDateValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtConfirm.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtStatus.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtImportStockCount.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // Both backgrounds come from DrawableUtils.CustomDrawable. The count badge uses
                // the resource colours TopNavBackgroundColor and Black, and the confirm text uses
                // Utils.TopNavBackgroundColor and white.
                txtImportStockCount.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(_context, Resource.Color.TopNavBackgroundColor)), 0, 1, (int)new Color(ContextCompat.GetColor(_context, Resource.Color.Black)), true);
                txtConfirm.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5, 1, (int)Color.White, false);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(ImportListModel _item)
        {
            try
            {
                Item = _item;
                // A non-empty FileUrl selects the remote image path. Otherwise the bundled icon is
                // shown, which also clears any image left by a previous item in this recycled
                // holder.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    // The cast assumes the image sits in a RelativeLayout. A different parent
                    // throws InvalidCastException, which the catch logs, leaving the rest of the
                    // row unbound.
                    RelativeLayout.LayoutParams layoutLeft = (RelativeLayout.LayoutParams)imgImportStockProduct.LayoutParameters;
                    layoutLeft.Height = Utils.DpToPixels(50);
                    layoutLeft.Width = Utils.DpToPixels(50);
                    imgImportStockProduct.LayoutParameters = layoutLeft;
                    // The resize URL is built from ImageUrl and the pixel size just applied, so
                    // the requested image matches the 50 dp square on screen; the icon drawable is
                    // passed along with it.
                    Utils.SetRemoteImage(imgImportStockProduct, Utility.GetResizeImageURL(Item.ImageUrl, layoutLeft.Width, layoutLeft.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.icon), 0, 0, 3);
                }
                else
                {
                    imgImportStockProduct.SetImageResource(Resource.Drawable.icon);
                }
                // Every row in this list reads as approved, whatever Item.Status holds.
                txtStatus.Text = CalleRix.LocalizeStrings.LocalizationResources.RequestStatus_Approved;
                txtImportStockName.Text = Item.LocaleProductName;
                txtImportRequestedStockValue.Text = Item.StockAdded.ToString();
                // The date under the delivery-date label comes from Item.Date, formatted by
                // Utility.DateFormat.
                txtImportStockDateValue.Text = Item.Date.ToString(Utility.DateFormat);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
