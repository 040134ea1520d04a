/*
 * Lists a dealer's import-stock requests in a RecyclerView and lets the dealer confirm delivery of
 * dispatched stock. The adapter stores the ImportListModel rows and the owning
 * ImportStockTabListFragment, inflates custom_import_stock__list_items and passes each model to
 * ImportStockListViewHolder.BindData. BindData chooses what each row shows from the model's Status
 * string. Tapping the confirm button sends a stock request with status "Stock Received" through
 * the fragment's _dealerViewModel. On success it calls the fragment's LoadApi with PullToRefresh
 * to reload.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Runtime;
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
    public class ImportStockListAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        private Android.App.Activity _context;

        private List<ImportListModel> _lstImportStock;

        /// <summary>
        /// Handed to each holder when it is created; holders use it for the view model and for
        /// reloading after a confirmation.
        /// </summary>
        ImportStockTabListFragment _frag;

        public ImportStockListAdapter(Android.App.Activity context, List<ImportListModel> lstImportStock, ImportStockTabListFragment frag)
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
        /// Counts the current list, which must be non-null whenever the RecyclerView asks.
        /// </summary>
        public override int ItemCount => _lstImportStock.Count;

        //Fill the contents of the item and also handle clicks
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // A holder of another type makes the cast null. BindData then throws, the catch
                // logs it, and the row keeps its previous content.
                var viewHolder = holder as ImportStockListViewHolder;
                viewHolder.BindData(_lstImportStock[position]);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {

            var view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.custom_import_stock__list_items, parent, false);
            return new ImportStockListViewHolder(view, _context, _frag);
        }

        /// <summary>
        /// Holders already built keep the fragment they were created with; only holders created
        /// afterwards see the new one.
        /// </summary>
        public void UpdateItem(List<ImportListModel> lstImportStock, ImportStockTabListFragment frag)
        {
            try
            {
                _lstImportStock = lstImportStock;
                _frag = frag;
                // Forces every visible row to rebind against the replaced list.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }

    /// <summary>
    /// One row of the import-stock layout. The constructor sets the fixed labels and fonts and
    /// wires the confirm button once. BindData switches visibilities for each item, because a
    /// recycled holder carries over the state of its previous item.
    /// </summary>
    public class ImportStockListViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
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
        ImportStockTabListFragment _frag;
        /// <summary>
        /// Set by BindData and read by the click handler, so a tap always acts on the item most
        /// recently bound to this holder.
        /// </summary>
        ImportListModel Item;
        /// <summary>
        /// The status sent when delivery is confirmed; it equals the Status value that BindData
        /// later shows as approved.
        /// </summary>
        string status;

        public ImportStockListViewHolder(View view, Android.App.Activity context, ImportStockTabListFragment frag) : base(view)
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

                // Relabels the shared layout for pending requests: requested stock, request date
                // and the confirm-delivery button text.
                txtImportRequestedStock.Text = CalleRix.LocalizeStrings.LocalizationResources.RequestStatus_RequestedStock;
                txtImportStockDate.Text = CalleRix.LocalizeStrings.LocalizationResources.RequestStatus_RequestDate;
                txtConfirm.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_ConfirmDelivery;
                // Both start hidden; for each of its four known statuses, BindData later makes one
                // of them visible.
                materialRippleLayout.Visibility = ViewStates.Gone;
                txtStatus.Visibility = ViewStates.Gone;

                txtImportStockCount.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(_context, Resource.Color.TopNavBackgroundColor)), 0, 1, (int)new Color(ContextCompat.GetColor(_context, Resource.Color.Black)), true);
                txtConfirm.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5, 1, (int)Color.White, false);

                status = "Stock Received";
                // Detaching before attaching keeps at most one subscription of this handler on the
                // button.
                materialRippleLayout.Click -= LnrConfirmDelivery_Click;
                materialRippleLayout.Click += LnrConfirmDelivery_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Runs as async void from the click event, so an exception from the awaited request is
        /// caught and logged here. The fields sent all come from the bound Item, with the status
        /// forced to "Stock Received".
        /// </summary>
        private async void LnrConfirmDelivery_Click(object sender, EventArgs e)
        {
            try
            {
                await _frag._dealerViewModel.StockRequest(Item.DealerStockImportId, Item.StockAdded, Item.ProductId, status, Item.Comment, new Action<bool>((obj) =>
                {
                    // Only when the callback reports true is the list reloaded with LoadApi(false,
                    // PullToRefresh); on false nothing on screen changes.
                    if (obj)
                    {
                        _frag.LoadApi(false, APIGetType.PullToRefresh);
                    }
                }));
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

                // A non-empty FileUrl selects a remote image resized to the 50 dp square set
                // below. Otherwise the bundled icon replaces whatever image the recycled holder
                // showed.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    // The cast assumes a RelativeLayout parent. Any other parent throws, the catch
                    // logs it, and the status and text fields below stay as they were.
                    RelativeLayout.LayoutParams layoutLeft = (RelativeLayout.LayoutParams)imgImportStockProduct.LayoutParameters;
                    layoutLeft.Height = Utils.DpToPixels(50);
                    layoutLeft.Width = Utils.DpToPixels(50);
                    imgImportStockProduct.LayoutParameters = layoutLeft;
                    Utils.SetRemoteImage(imgImportStockProduct, Utility.GetResizeImageURL(Item.ImageUrl, layoutLeft.Width, layoutLeft.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.icon), 0, 0, 3);
                }
                else
                {
                    imgImportStockProduct.SetImageResource(Resource.Drawable.icon);
                }
                // Status strings are compared exactly and case-sensitively. "Dispatch" shows the
                // confirm button and the approved-date row. "Stock Received" and "Reject" show a
                // status label plus the dated row with approved or rejected wording. "Request
                // Initiated" shows a pending label and hides the dated row. Any other value
                // matches no branch and leaves these views as the previous binding or the
                // constructor set them.
                if (Item.Status == "Dispatch")
                {
                    // Each branch sets both the button and the status label, because a recycled
                    // holder may still show the other one from an earlier item.
                    materialRippleLayout.Visibility = ViewStates.Visible;
                    txtStatus.Visibility = ViewStates.Gone;
                    txtImportApprovedDate.Text = CalleRix.LocalizeStrings.LocalizationResources.RequestStatus_ApprovedDate;
                    // For dispatched, received and rejected items the second date row shows
                    // Item.Date, while the request date below comes from CreatedDate.
                    txtImportApprovedDateValue.Text = Item.Date.ToString(Utility.DateFormat);
                    lnrApprovedDate.Visibility = ViewStates.Visible;
                }
                else if (Item.Status == "Stock Received")
                {
                    materialRippleLayout.Visibility = ViewStates.Gone;
                    txtStatus.Visibility = ViewStates.Visible;
                    txtStatus.Text = CalleRix.LocalizeStrings.LocalizationResources.RequestStatus_Approved;
                    txtImportApprovedDate.Text = CalleRix.LocalizeStrings.LocalizationResources.RequestStatus_ApprovedDate;
                    txtImportApprovedDateValue.Text = Item.Date.ToString(Utility.DateFormat);
                    lnrApprovedDate.Visibility = ViewStates.Visible;
                }
                else if (Item.Status == "Request Initiated")
                {
                    materialRippleLayout.Visibility = ViewStates.Gone;
                    txtStatus.Visibility = ViewStates.Visible;
                    txtStatus.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_Pending;
                    lnrApprovedDate.Visibility = ViewStates.Gone;
                }
                else if (Item.Status == "Reject")
                {
                    materialRippleLayout.Visibility = ViewStates.Gone;
                    txtStatus.Visibility = ViewStates.Visible;
                    txtStatus.Text = CalleRix.LocalizeStrings.LocalizationResources.RequestStatus_Rejected;
                    txtImportApprovedDate.Text = CalleRix.LocalizeStrings.LocalizationResources.RequestStatus_RejectedDate;
                    txtImportApprovedDateValue.Text = Item.Date.ToString(Utility.DateFormat);
                    lnrApprovedDate.Visibility = ViewStates.Visible;
                }
                // These three fields are written for every status, including unmatched ones.
                txtImportStockName.Text = Item.LocaleProductName;
                txtImportRequestedStockValue.Text = Item.StockAdded.ToString();
                txtImportStockDateValue.Text = Item.CreatedDate.ToString(Utility.DateFormat);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
