/*
 * Feeds a RecyclerView with one header row that describes a COD transaction, followed by one row
 * for each COD item. GetItemViewType maps position 0 to the header type and every later position
 * to the item type. OnCreateViewHolder inflates the matching layout and holder, and
 * OnBindViewHolder casts that holder back and binds either the transaction or the item at position
 * minus one. The header holder finds its views, sets localized captions and the font once when it
 * is built, then on each bind fills in values and shows or hides the cheque, other-payment and
 * comment sections by payment type. UpdateItem swaps both data sources together and redraws every
 * row, and any exception in a constructor or bind is logged and swallowed, which can leave a row
 * partly filled.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using System.Collections.Generic;
using CalleRix.Models;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;

namespace CalleRix.Droid.Adapter.Dealer
{    
	/// <summary>
	/// Adapter whose row count is always one more than the item list, because the extra first row
	/// is the transaction header.
	/// </summary>
	public class CODStatusDetailAdapter : RecyclerView.Adapter
    {
         
        /// <summary>
        /// Activity handed to every holder it creates; the holders use it only to load the font.
        /// </summary>
        private Android.App.Activity _context;
        /// <summary>
        /// View-type code for the header row. These public static codes are compared with == in
        /// GetItemViewType, OnBindViewHolder and OnCreateViewHolder, so the two must stay distinct
        /// or header rows would be built and bound as item rows.
        /// </summary>
        public static int View_Header = 0;
        /// <summary>
        /// View-type code for item rows. ItemCount also adds it as the single header row, so it
        /// must stay equal to 1 for the count to match the positions.
        /// </summary>
        public static int ITEM_PRODUCTITEM = 1;
        List<CODItem> _lstCodItemModels;
        CODTransactionModel _cODTransactionModel;


        public CODStatusDetailAdapter(Android.App.Activity context, CODTransactionModel cODTransactionModel, List<CODItem> lstCodItemModels)
        {
            try
            {
                _context = context;
                _cODTransactionModel = cODTransactionModel;
                _lstCodItemModels = lstCodItemModels;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int ItemCount
        {
            get {
                // One extra row for the header: with 3 items this returns 4, giving positions 0 to
                // 3. A null list throws here, because this getter has no try block.
                return _lstCodItemModels.Count + ITEM_PRODUCTITEM ;}
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // The type comes from the position alone, so it always agrees with the type the
                // RecyclerView used to create this holder for that position.
                int viewType = GetItemViewType(position);
                // Position 0 binds the transaction. Any other position binds the item one place
                // earlier, so position 3 shows _lstCodItemModels[2]. A cast that fails on a
                // mismatched holder is caught and logged, and the row is not filled.
                if (viewType == View_Header)
                {
                    ((CODStatusDetailHeaderHolder)holder).BindData(_cODTransactionModel);
                }
                else if (viewType == ITEM_PRODUCTITEM)
                {
                    ((CODStatusDetailListViewHolder)holder).BindData(_lstCodItemModels[position - 1]);
                }           
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Only position 0 is the header, so the header always comes first and every later row is
        /// an item.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == 0)
                return View_Header;
            else
                return ITEM_PRODUCTITEM;
        }

        /// <summary>
        /// Called only with codes returned by GetItemViewType. Each layout is inflated with
        /// attachToRoot false because the RecyclerView attaches the row itself.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == View_Header)
            {
                // The header layout must contain every id the header holder looks up, or its
                // constructor stops early and logs.
                View headerView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cODStatusDetailHeaderRow, parent, false);
                return new CODStatusDetailHeaderHolder(headerView, _context);
            }
            else if (viewType == ITEM_PRODUCTITEM)
            {
                // The item row layout, paired with the list holder that expects its order fields.
                View menuItemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cODStatusDetailRow, parent, false);
                return new CODStatusDetailListViewHolder(menuItemView, _context);
            }
            
            // Reached only for a view type that is neither code, which GetItemViewType never
            // returns.
            return null;
        }

        /// <summary>
        /// Replaces the transaction and the list together, so the header and the rows always
        /// describe the same data. The list is kept by reference, not copied.
        /// </summary>
        public void UpdateItem(CODTransactionModel cODTransactionModel, List<CODItem> lstCodItemModels)
        {
            try
            {
                _cODTransactionModel = cODTransactionModel;
                _lstCodItemModels = lstCodItemModels;
                // Marks every row as changed, the header included, so all visible rows are bound
                // again with the new data.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    #region CODStatusDetail Header Holder

    /// <summary>
    /// Holds the header views for one transaction. Its captions and fonts are fixed when it is
    /// built, and only the values and section visibility change on each bind.
    /// </summary>
    public class CODStatusDetailHeaderHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        /// <summary>
        /// The transaction from the latest BindData call, read only inside that method.
        /// </summary>
        private CODTransactionModel Item { get; set; }
       
        public LinearLayout lnrCodStatusDetails { get; set; }
        public LinearLayout lnrCodStatusDetailsTransferDate { get; set; }
        public TextView txtCodStatusDetailsTransferDateTitle { get; set; }
        public TextView txtCodStatusDetailsTransferDateValue { get; set; }
        public LinearLayout lnrCodStatusDetailsAmount { get; set; }
        public TextView txtCodStatusDetailsAmountTitle { get; set; }
        public TextView txtCodStatusDetailsAmountValue { get; set; }
        public LinearLayout lnrCodStatusDetailsPaymentType { get; set; }
        public TextView txtCodStatusDetailsPaymentTypeTitle { get; set; }
        public TextView txtCodStatusDetailsPaymentTypeValue { get; set; }
        public LinearLayout lnrCodStatusDetailsCheque { get; set; }
        public LinearLayout lnrCodStatusDetailsChequeNumber { get; set; }
        public TextView txtCodStatusDetailsChequeNumberTitle { get; set; }
        public TextView txtCodStatusDetailsChequeNumberValue { get; set; }
        public LinearLayout lnrCodStatusDetailsChequeDate { get; set; }
        public TextView txtCodStatusDetailsChequeDateTitle { get; set; }
        public TextView txtCodStatusDetailsChequeDateValue { get; set; }
        public LinearLayout lnrCodStatusDetailsBankName { get; set; }
        public TextView txtCodStatusDetailsBankNameTitle { get; set; }
        public TextView txtCodStatusDetailsBankNameValue { get; set; }
        public LinearLayout lnrCodStatusDetailsOthers { get; set; }
        public LinearLayout lnrCodStatusDetailsUtrNumber { get; set; }
        public TextView txtCodStatusDetailsUtrNumberTitle { get; set; }
        public TextView txtCodStatusDetailsUtrNumberValue { get; set; }
        public LinearLayout lnrCodStatusDetailsStatus { get; set; }
        public TextView txtCodStatusDetailsStatusTitle { get; set; }
        public TextView txtCodStatusDetailsStatusValue { get; set; }
        public LinearLayout lnrCodStatusDetailsComments { get; set; }
        public TextView txtCodStatusDetailsCommentsTitle { get; set; }
        public TextView txtCodStatusDetailsCommentsValue { get; set; }
        public TextView txtProductItemDetailTitle { get; set; }


        /// <summary>
        /// Looks up every view, then sets captions, then sets fonts. If a lookup returns null, the
        /// first assignment that uses it throws and the rest of the setup is skipped.
        /// </summary>
        public CODStatusDetailHeaderHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrCodStatusDetails = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetails);
                lnrCodStatusDetailsTransferDate = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsTransferDate);
                txtCodStatusDetailsTransferDateTitle = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsTransferDateTitle);
                txtCodStatusDetailsTransferDateValue = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsTransferDateValue);
                lnrCodStatusDetailsAmount = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsAmount);
                txtCodStatusDetailsAmountTitle = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsAmountTitle);
                txtCodStatusDetailsAmountValue = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsAmountValue);
                lnrCodStatusDetailsPaymentType = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsPaymentType);
                txtCodStatusDetailsPaymentTypeTitle = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsPaymentTypeTitle);
                txtCodStatusDetailsPaymentTypeValue = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsPaymentTypeValue);
                lnrCodStatusDetailsCheque= view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsCheque);
                lnrCodStatusDetailsChequeNumber = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsChequeNumber);
                txtCodStatusDetailsChequeNumberTitle = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsChequeNumberTitle);
                txtCodStatusDetailsChequeNumberValue = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsChequeNumberValue);
                lnrCodStatusDetailsChequeDate = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsChequeDate);
                txtCodStatusDetailsChequeDateTitle = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsChequeDateTitle);
                txtCodStatusDetailsChequeDateValue = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsChequeDateValue);
                lnrCodStatusDetailsBankName = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsBankName);
                txtCodStatusDetailsBankNameTitle = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsBankNameTitle); ;
                txtCodStatusDetailsBankNameValue = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsBankNameValue);
                lnrCodStatusDetailsOthers = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsOthers);
                lnrCodStatusDetailsUtrNumber = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsUtrNumber);
                txtCodStatusDetailsUtrNumberTitle = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsUtrNumberTitle);
                txtCodStatusDetailsUtrNumberValue = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsUtrNumberValue);
                lnrCodStatusDetailsStatus = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsStatus);
                txtCodStatusDetailsStatusTitle = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsStatusTitle);
                txtCodStatusDetailsStatusValue = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsStatusValue);
                lnrCodStatusDetailsComments = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsComments);
                txtCodStatusDetailsCommentsTitle = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsCommentsTitle);
                txtCodStatusDetailsCommentsValue = view.FindViewById<TextView>(Resource.Id.txtCodStatusDetailsCommentsValue);
                txtProductItemDetailTitle = view.FindViewById<TextView>(Resource.Id.txtProductItemDetailTitle);

                // Each caption is the localized label followed by a colon, for example "Amount:".
                // These are set once here because they do not depend on the bound data.
                txtCodStatusDetailsTransferDateTitle.Text = String.Format("{0}:", LocalizationResources.CodPayment_TransferDate);
                txtCodStatusDetailsAmountTitle.Text = String.Format("{0}:", LocalizationResources.Global_Amount);
                txtCodStatusDetailsPaymentTypeTitle.Text = String.Format("{0}:", LocalizationResources.Global_PaymentType);
                txtCodStatusDetailsChequeNumberTitle.Text = String.Format("{0}:", LocalizationResources.CodPayment_ChequeNumber);
                txtCodStatusDetailsChequeDateTitle.Text = String.Format("{0}:", LocalizationResources.CodPayment_ChequeDate);
                txtCodStatusDetailsBankNameTitle.Text = String.Format("{0}:", LocalizationResources.CodPayment_BankName);
                txtCodStatusDetailsUtrNumberTitle.Text = String.Format("{0}:", LocalizationResources.CodPayment_UtrNumber);
                txtCodStatusDetailsStatusTitle.Text = String.Format("{0}:", LocalizationResources.Global_Status);
                txtCodStatusDetailsCommentsTitle.Text = String.Format("{0}:", LocalizationResources.Global_Comment);
                // The title above the item rows takes the localized text with no colon added.
                txtProductItemDetailTitle.Text = LocalizationResources.Global_CodItem;
            
            
                //FONT
                txtCodStatusDetailsTransferDateTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                // Every title and value view gets the same regular typeface. FontFactory is called
                // separately for each view.
                txtCodStatusDetailsTransferDateValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsAmountTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsAmountValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsPaymentTypeTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsPaymentTypeValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsChequeNumberTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsChequeNumberValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsChequeDateTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsChequeDateValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsBankNameTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsBankNameValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsUtrNumberTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsUtrNumberValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsStatusTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsStatusValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsCommentsTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodStatusDetailsCommentsValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtProductItemDetailTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Fills the header from one transaction. Because holders are reused, every field that can
        /// change is set here on each call, except in the cases noted below.
        /// </summary>
        public void BindData(CODTransactionModel _item)
        {
            try
            {
                Item = _item;
                // DateTime.MinValue stands for "no transfer date" and shows an empty field. Any
                // other value is formatted with Utility.DateFormat.
                if (Item.TransferDate == DateTime.MinValue)
                { txtCodStatusDetailsTransferDateValue.Text = string.Empty; }
                else
                { txtCodStatusDetailsTransferDateValue.Text = Item.TransferDate.ToString(Utility.DateFormat); }

                // The amount is shown with the default ToString format, with no currency symbol or
                // fixed number of decimals.
                txtCodStatusDetailsAmountValue.Text = Item.Amount.ToString();
                txtCodStatusDetailsPaymentTypeValue.Text = Item.LocalePaymentType;

                // The approval flag picks one of two localized status texts, so the status field
                // is always set.
                if (Item.IsApprovePaymentRequest)
                    txtCodStatusDetailsStatusValue.Text = LocalizationResources.Global_StatusVerified;
                else
                    txtCodStatusDetailsStatusValue.Text = LocalizationResources.Global_StatusUnVerified;

                // The sections are chosen by comparing the localized payment type text with the
                // localized mode names, so both must come from the same language. A type that
                // matches none of the three leaves both sections with the visibility from the
                // holder's previous bind.
                if (Item.LocalePaymentType == LocalizationResources.PaymentMode_Cash)
                {
                    // Cash has no extra details, so both the cheque and the other-payment sections
                    // are hidden.
                    lnrCodStatusDetailsCheque.Visibility = ViewStates.Gone;
                    lnrCodStatusDetailsOthers.Visibility = ViewStates.Gone;
                }
                else if (Item.LocalePaymentType == LocalizationResources.PaymentMode_Bank)
                {
                    lnrCodStatusDetailsCheque.Visibility = ViewStates.Visible;
                    lnrCodStatusDetailsOthers.Visibility = ViewStates.Gone;

                    txtCodStatusDetailsChequeNumberValue.Text = Item.ChequeNumber;
                    // The cheque date is formatted without the MinValue check used for the
                    // transfer date.
                    txtCodStatusDetailsChequeDateValue.Text = Item.ChequeDate.ToString(Utility.DateFormat);
                    txtCodStatusDetailsBankNameValue.Text = Item.LocaleBankName;
                }
                else if (Item.LocalePaymentType == LocalizationResources.PaymentMode_Others)
                {
                    // Other payments show only the UTR number, and the cheque block is hidden.
                    lnrCodStatusDetailsCheque.Visibility = ViewStates.Gone;
                    lnrCodStatusDetailsOthers.Visibility = ViewStates.Visible;
                    txtCodStatusDetailsUtrNumberValue.Text = Item.UtrNumber;
                }

                // Whether the comment section shows is decided by Comment, but the text shown is
                // LocaleComment.
                if (!string.IsNullOrEmpty(Item.Comment))
                {
                    lnrCodStatusDetailsComments.Visibility = ViewStates.Visible;
                    txtCodStatusDetailsCommentsValue.Text = Item.LocaleComment;
                }
                else
                    lnrCodStatusDetailsComments.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    #endregion

    #region CODStatus Detail Row Holder

    /// <summary>
    /// Holds the views for one COD item row: order number, order date, customer name and amount.
    /// </summary>
    public class CODStatusDetailListViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        /// <summary>
        /// The item from the latest BindData call.
        /// </summary>
        private CODItem Item { get; set; }

        public LinearLayout lnrCodStatusDetailsOrderNo { get; set; }
        public TextView txtCodOrderDetailOrderNoTitle { get; set; }
        public TextView txtCodOrderDetailOrderNoValue { get; set; }
        public LinearLayout lnrCodStatusDetailsOrderDate { get; set; }
        public TextView txtCodOrderDetailOrderDateTitle { get; set; }
        public TextView txtCodOrderDetailOrderDateValue { get; set; }
        public LinearLayout lnrCodStatusDetailsCustomerName { get; set; }
        public TextView txtCodOrderDetailCustomerNameTitle { get; set; }
        public TextView txtCodOrderDetailCustomerNameValue { get; set; }
        public LinearLayout lnrCodStatusDetailsOrderAmount { get; set; }
        public TextView txtCodOrderDetailOrderAmountTitle { get; set; }
        public TextView txtCodOrderDetailOrderAmountValue { get; set; }


        /// <summary>
        /// Looks up the row views, then sets the localized captions and the font once.
        /// </summary>
        public CODStatusDetailListViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrCodStatusDetailsOrderNo = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsOrderNo);
                txtCodOrderDetailOrderNoTitle = view.FindViewById<TextView>(Resource.Id.txtCodOrderDetailOrderNoTitle);
                txtCodOrderDetailOrderNoValue = view.FindViewById<TextView>(Resource.Id.txtCodOrderDetailOrderNoValue);
                lnrCodStatusDetailsOrderDate = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsOrderDate);
                txtCodOrderDetailOrderDateTitle = view.FindViewById<TextView>(Resource.Id.txtCodOrderDetailOrderDateTitle);
                txtCodOrderDetailOrderDateValue = view.FindViewById<TextView>(Resource.Id.txtCodOrderDetailOrderDateValue);
                lnrCodStatusDetailsCustomerName = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsCustomerName);
                txtCodOrderDetailCustomerNameTitle = view.FindViewById<TextView>(Resource.Id.txtCodOrderDetailCustomerNameTitle);
                txtCodOrderDetailCustomerNameValue = view.FindViewById<TextView>(Resource.Id.txtCodOrderDetailCustomerNameValue);
                lnrCodStatusDetailsOrderAmount = view.FindViewById<LinearLayout>(Resource.Id.lnrCodStatusDetailsOrderAmount);
                txtCodOrderDetailOrderAmountTitle = view.FindViewById<TextView>(Resource.Id.txtCodOrderDetailOrderAmountTitle);
                txtCodOrderDetailOrderAmountValue = view.FindViewById<TextView>(Resource.Id.txtCodOrderDetailOrderAmountValue);

                // Unlike the header captions, these labels get no trailing colon.
                txtCodOrderDetailOrderNoTitle.Text = LocalizationResources.Global_OrderNumber;
                txtCodOrderDetailOrderDateTitle.Text = LocalizationResources.Global_OrderDate;
                txtCodOrderDetailCustomerNameTitle.Text = LocalizationResources.Global_CustomerName;
                txtCodOrderDetailOrderAmountTitle.Text = LocalizationResources.Global_Amount;

                txtCodOrderDetailOrderNoTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodOrderDetailOrderNoValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodOrderDetailOrderDateTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodOrderDetailOrderDateValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodOrderDetailCustomerNameTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodOrderDetailCustomerNameValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodOrderDetailOrderAmountTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCodOrderDetailOrderAmountValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Sets all four value fields on every bind, so a reused holder never shows stale values
        /// from an earlier item.
        /// </summary>
        public void BindData(CODItem _item)
        {
            try
            {
                Item = _item;

                txtCodOrderDetailOrderNoValue.Text = Item.OrderNo;
                // The order date is always formatted, including DateTime.MinValue.
                txtCodOrderDetailOrderDateValue.Text = Item.OrderDate.ToString(Utility.DateFormat);
                txtCodOrderDetailCustomerNameValue.Text = Item.LocaleCustomerName;
                // The order amount uses the default ToString format, as the header amount does.
                txtCodOrderDetailOrderAmountValue.Text = Item.OrderAmount.ToString();
                    
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    #endregion
}
