/*
 * Lays out one challan's detail screen as a single RecyclerView. It has a header row built from
 * the ChallanModel, one row for each ChallanInfo product line and, when any attachments exist, one
 * final row that receives the whole attachment list. ItemCount, GetItemViewType and
 * OnBindViewHolder each branch on whether the attachment list is empty, and they must agree on one
 * position scheme in which product i sits at position i + 1. UpdateItem replaces all three inputs
 * before a single redraw. The header holder lays out its challan-number row differently for Stage1
 * challans, and when its ripple area is tapped it calls back into ChallanDetailsActivity with its
 * adapter position.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using static CalleRix.Droid.Helper.DrawableUtils;
using static CalleRix.Droid.Helper.Utils;
using static CalleRix.Helpers.Utility;
using CalleRix.Services;

namespace CalleRix.Droid.Adapter.Dealer
{
    using Activity = Android.App.Activity;

    public class ChallanDetailsAdapter : RecyclerView.Adapter
    {
        Activity _context;
        List<ChallanInfo> _lstChallan;
        List<AttachmentFiles> _lstUploadImageChallan;
        ChallanModel _item;

        /// <summary>
        /// View-type ids for header, product and attachment rows. ITEM_PRODUCTITEM's value of 1 is
        /// also added in ItemCount as the single header row, so changing it would change the row
        /// count as well.
        /// </summary>
        public static int View_Header = 0;
        public static int ITEM_PRODUCTITEM = 1;
        public static int ITEM_ATTACHMENTITEM = 2;
        /// <summary>
        /// Stores the three inputs without copying them. Both lists must be non-null, because
        /// ItemCount and GetItemViewType read their Count outside any try block.
        /// </summary>
        public ChallanDetailsAdapter(Activity context, List<ChallanInfo> lstChallan, List<AttachmentFiles> lstUploadImageChallan, ChallanModel item)
        {
            try
            {
                _context = context;
                _lstChallan = lstChallan;
                _lstUploadImageChallan = lstUploadImageChallan;
                _item = item;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int ItemCount
        {
            get
            {
                // The count is the header, plus the products, plus at most one attachment row; for
                // example, 3 products and 2 attachments give 3 + 1 + 1 = 5. With no products the
                // count is 1 and only the header shows, even if there are attachments.
                if (_lstChallan.Count > 0)
                    return _lstChallan.Count + ITEM_PRODUCTITEM + (_lstUploadImageChallan.Count > 0 ? 1 : 0);
                else
                    return 1;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // Row kinds come from the same position scheme as GetItemViewType, so every cast
                // below matches the holder class OnCreateViewHolder built for that type.
                var type = GetItemViewType(position);

                // Both branches bind the header and products in the same way; they differ only in
                // that the attachment row can exist only when there are attachments.
                if (_lstUploadImageChallan.Count > 0)
                {
                    // Position 0 is the header, so product rows read _lstChallan[position - 1];
                    // position 1 shows the first product, and the attachment holder gets the
                    // entire attachment list rather than a single item.
                    if (type == View_Header)
                    {
                        (holder as ChallanDetailHeaderHolder).BindData(_item);
                    }
                    else if (type == ITEM_PRODUCTITEM)
                    {
                        (holder as ChallanDetailListViewHolder).BindData(_lstChallan[position - 1]);
                    }
                    else if (type == ITEM_ATTACHMENTITEM)
                    {
                        (holder as ChallanDetailUploadImageListViewHolder).BindData(_lstUploadImageChallan);
                    }
                }
                else
                {
                    if (type == View_Header)
                    {
                        (holder as ChallanDetailHeaderHolder).BindData(_item);
                    }
                    else if (type == ITEM_PRODUCTITEM)
                    {
                        (holder as ChallanDetailListViewHolder).BindData(_lstChallan[position - 1]);
                    }
                }
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        public override int GetItemViewType(int position)
        {
            if (_lstUploadImageChallan.Count > 0)
            {
                // With attachments, the row right after the last product is the attachment row.
                // With 3 products, position 4 gives 3 == 4 - 1 and returns ITEM_ATTACHMENTITEM,
                // while positions 1–3 return ITEM_PRODUCTITEM.
                if (position == 0)
                    return View_Header;
                else if (_lstChallan.Count == position - 1)
                    return ITEM_ATTACHMENTITEM;
                else
                    return ITEM_PRODUCTITEM;
            }
            else
            {
                // Without attachments, every position after the header is a product. ItemCount
                // limits positions to 0..n for n products, so position - 1 never goes past the
                // list.
                if (position == 0)
                    return View_Header;
                else
                    return ITEM_PRODUCTITEM;
            }
        }
        /// <summary>
        /// Each of the three view types inflates its own layout and holder. The header and
        /// attachment holders receive the activity so they can apply fonts or call back into it.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == View_Header)
            {
                var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_challan_details_header, parent, false);
                return new ChallanDetailHeaderHolder(view, _context);
            }
            else if (viewType == ITEM_PRODUCTITEM)
            {
                var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_challan_details, parent, false);
                return new ChallanDetailListViewHolder(view, _context);
            }
            else if (viewType == ITEM_ATTACHMENTITEM)
            {
                var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_challan_details_attachment, parent, false);
                return new ChallanDetailUploadImageListViewHolder(view, _context);
            }
            // Reached only for a type id outside the three that GetItemViewType returns.
            return null;
        }
        /// <summary>
        /// All three inputs are replaced before one full redraw, so the header, product rows and
        /// attachment row are redrawn together from the new data.
        /// </summary>
        public void UpdateItem(List<ChallanInfo> lstChallan, List<AttachmentFiles> lstUploadImageChallan, ChallanModel item)
        {
            try
            {
                _lstChallan = lstChallan;
                _lstUploadImageChallan = lstUploadImageChallan;
                _item = item;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }
    }

    /// <summary>
    /// The constructor sets the labels, fonts, background and click handler once. BindData fills in
    /// the values and changes the layout for each challan's status.
    /// </summary>
    public class ChallanDetailHeaderHolder : RecyclerView.ViewHolder
    {
        Activity _context;
        ChallanModel Item;
        public LinearLayout lnrChallanNo { get; set; }
        public TextView txtChallanNo { get; set; }
        public TextView txtChallanNoValue { get; set; }
        public Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout { get; set; }
        public LinearLayout lnrChallanDetailUploadChallan { get; set; }
        public TextView txtChallanDetailUploadChallan { get; set; }
        public LinearLayout lnrDate { get; set; }
        public TextView txtDate { get; set; }
        public TextView txtDateValue { get; set; }
        public LinearLayout lnrDealerName { get; set; }
        public TextView txtDealerName { get; set; }
        public TextView txtDealerNameValue { get; set; }
        public LinearLayout lnrDealerAddress { get; set; }
        public TextView txtDealerAddress { get; set; }
        public TextView txtDealerAddressValue { get; set; }
        public LinearLayout lnrVehicleNo { get; set; }
        public TextView txtVehicleNo { get; set; }
        public TextView txtVehicleNoValue { get; set; }
        public LinearLayout lnrLRNumber { get; set; }
        public TextView txtLRNumber { get; set; }
        public TextView txtLRNumberValue { get; set; }
        public TextView txtProductItemDetailTitle { get; set; }
        /// <summary>
        /// Every view is looked up before any text or font is applied, so a missing id makes a
        /// later call throw; the catch below then logs it and leaves the rest of the setup undone.
        /// </summary>
        public ChallanDetailHeaderHolder(View view, Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrChallanNo = view.FindViewById<LinearLayout>(Resource.Id.lnrChallanNo);
                txtChallanNo = view.FindViewById<TextView>(Resource.Id.txtChallanNo);
                txtChallanNoValue = view.FindViewById<TextView>(Resource.Id.txtChallanNoValue);
                materialRippleLayout = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                lnrChallanDetailUploadChallan = view.FindViewById<LinearLayout>(Resource.Id.lnrChallanDetailUploadChallan);
                txtChallanDetailUploadChallan = view.FindViewById<TextView>(Resource.Id.txtChallanDetailUploadChallan);
                lnrDate = view.FindViewById<LinearLayout>(Resource.Id.lnrDate);
                txtDate = view.FindViewById<TextView>(Resource.Id.txtDate);
                txtDateValue = view.FindViewById<TextView>(Resource.Id.txtDateValue);
                lnrDealerName = view.FindViewById<LinearLayout>(Resource.Id.lnrDealerName);
                txtDealerName = view.FindViewById<TextView>(Resource.Id.txtDealerName);
                txtDealerNameValue = view.FindViewById<TextView>(Resource.Id.txtDealerNameValue);
                lnrDealerAddress = view.FindViewById<LinearLayout>(Resource.Id.lnrDealerAddress);
                txtDealerAddress = view.FindViewById<TextView>(Resource.Id.txtDealerAddress);
                txtDealerAddressValue = view.FindViewById<TextView>(Resource.Id.txtDealerAddressValue);
                lnrVehicleNo = view.FindViewById<LinearLayout>(Resource.Id.lnrVehicleNo);
                txtVehicleNo = view.FindViewById<TextView>(Resource.Id.txtVehicleNo);
                txtVehicleNoValue = view.FindViewById<TextView>(Resource.Id.txtVehicleNoValue);
                lnrLRNumber = view.FindViewById<LinearLayout>(Resource.Id.lnrLRNumber);
                txtLRNumber = view.FindViewById<TextView>(Resource.Id.txtLRNumber);
                txtLRNumberValue = view.FindViewById<TextView>(Resource.Id.txtLRNumberValue);
                txtProductItemDetailTitle = view.FindViewById<TextView>(Resource.Id.txtProductItemDetailTitle);

                // Label texts are set once here from the localized resources; only the value
                // TextViews change when the holder is bound again.
                txtChallanNo.Text = LocalizeStrings.LocalizationResources.Global_ChallanNumber;
                txtChallanDetailUploadChallan.Text = LocalizeStrings.LocalizationResources.Global_UploadChallan;
                txtDate.Text = LocalizeStrings.LocalizationResources.Global_ChallanDate;
                txtDealerName.Text = LocalizeStrings.LocalizationResources.Global_ChallanDealerName;
                txtDealerAddress.Text = LocalizeStrings.LocalizationResources.Global_ChallanDealAddress;
                txtVehicleNo.Text = LocalizeStrings.LocalizationResources.Global_ChallanVehicalNo;
                txtLRNumber.Text = LocalizeStrings.LocalizationResources.Global_ChallanLRNumber;
                txtProductItemDetailTitle.Text = LocalizeStrings.LocalizationResources.Global_ProductItem;


                txtChallanNo.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtChallanNoValue.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtChallanDetailUploadChallan.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtDate.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtDateValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtDealerName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtDealerNameValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtDealerAddress.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtDealerAddressValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtVehicleNo.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtVehicleNoValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtLRNumber.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtLRNumberValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtProductItemDetailTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                txtChallanDetailUploadChallan.Background = CustomDrawable(Utils.TopNavBackgroundColor, 5, 1, (int)Android.Graphics.Color.White);


                // The LR-number row is hidden at creation. BindData still writes txtLRNumberValue,
                // but nothing in this holder makes the row visible again.
                lnrLRNumber.Visibility = ViewStates.Gone;
                // Removing the handler before adding it leaves exactly one subscription to the
                // ripple layout's Click event.
                materialRippleLayout.Click -= MaterialRippleLayout_Click;
                materialRippleLayout.Click += MaterialRippleLayout_Click;
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        private void MaterialRippleLayout_Click(object sender, EventArgs e)
        {
            try
            {
                // AdapterPosition is this holder's current place in the adapter, which for the
                // header is normally 0. The context must be a ChallanDetailsActivity; if it is
                // not, the as-cast yields null and the call throws, which is caught and logged.
                var position = AdapterPosition;
                (_context as CalleRix.Droid.Activity.Dealer.ChallanDetailsActivity).Attachment(position);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        public void BindData(ChallanModel _item)
        {
            try
            {
                Item = _item;
                txtChallanNoValue.Text = Item.ChallanNumber;
                // The date uses the same DateFormat string that the challan list card uses.
                txtDateValue.Text = Item.ChallanDate.ToString(DateFormat);
                txtDealerNameValue.Text = Item.LocaleDealerName;
                txtDealerAddressValue.Text = Item.LocaleAddress;
                txtVehicleNoValue.Text = Item.VehicleNumber;
                txtLRNumberValue.Text = Item.LRNumber;

                // Stage1 challans show the ripple layout, and the number value gets weight 0.36
                // beside the label's 0.30. Other statuses hide the ripple, widen the value to 0.60
                // and add a 10 dp top margin to the date row. Both branches set the label and
                // value heights and the value's 10 dp left margin again, so a re-bound header
                // overwrites what the last bind left.
                if (Item.Status == ChallanStatus.Stage1)
                {
                    materialRippleLayout.Visibility = ViewStates.Visible;
                    // The casts require txtChallanNo and txtChallanNoValue to sit directly in a
                    // LinearLayout; any other parent makes the cast throw, which the catch logs.
                    // The changed params are assigned back so the view lays itself out again.
                    var lparam1 = (LinearLayout.LayoutParams)txtChallanNo.LayoutParameters;
                    lparam1.Height = ViewGroup.LayoutParams.WrapContent;
                    lparam1.Weight = (float)0.30;
                    txtChallanNo.LayoutParameters = lparam1;
                    var lparam2 = (LinearLayout.LayoutParams)txtChallanNoValue.LayoutParameters;
                    lparam2.Height = ViewGroup.LayoutParams.WrapContent;
                    lparam2.SetMargins(Utils.DpToPixels(10), 0, 0, 0);
                    lparam2.Weight = (float)0.36;
                    txtChallanNoValue.LayoutParameters = lparam2;
                }
                else
                {
                    materialRippleLayout.Visibility = ViewStates.Gone;
                    var lparam1 = (LinearLayout.LayoutParams)txtChallanNo.LayoutParameters;
                    lparam1.Height = ViewGroup.LayoutParams.WrapContent;
                    lparam1.Weight = (float)0.30;
                    txtChallanNo.LayoutParameters = lparam1;
                    var lparam2 = (LinearLayout.LayoutParams)txtChallanNoValue.LayoutParameters;
                    lparam2.Height = ViewGroup.LayoutParams.WrapContent;
                    lparam2.SetMargins(Utils.DpToPixels(10), 0, 0, 0);
                    lparam2.Weight = (float)0.60;
                    txtChallanNoValue.LayoutParameters = lparam2;
                    // Only this branch changes lnrDate's margins; the Stage1 branch leaves them as
                    // they already are.
                    var lparam3 = (LinearLayout.LayoutParams)lnrDate.LayoutParameters;
                    lparam3.Height = ViewGroup.LayoutParams.WrapContent;
                    lparam3.SetMargins(0, Utils.DpToPixels(10), 0, 0);
                    lnrDate.LayoutParameters = lparam3;
                }
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }
    }
}
