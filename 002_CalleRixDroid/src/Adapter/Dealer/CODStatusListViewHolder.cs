/*
 * Holds one COD transaction row. The constructor finds the views, sets fixed titles and fonts, and
 * wires a click on the ripple layout. BindData writes one transaction's transfer date, payment
 * type, amount and verification status. A tap opens CODStatusDetailsActivity for the transaction
 * last bound to this holder, so the click depends on BindData having run first.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Balysv.Materialripple;
using CalleRix.Droid.Activity.Dealer;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using System;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class CODStatusListViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        private CODStatusFragment _frag;
        /// <summary>
        /// The transaction last bound; the click handler reads it to choose which details screen to
        /// open.
        /// </summary>
        private CODTransactionModel Item;

        public MaterialRippleLayout materialRippleLayout { get; set; }
        public LinearLayout lnrCODStatus { get; set; }
        public LinearLayout lnrCodStatusTransferDate { get; set; }
        public TextView txtCodStatusTransferDateTitle { get; set; }
        public TextView txtCodStatusTransferDateValue { get; set; }
        public LinearLayout lnrCodStatusPaymentType { get; set; }
        public TextView txtCodStatusPaymentTypeTitle { get; set; }
        public TextView txtCodStatusPaymentTypeValue { get; set; }
        public LinearLayout lnrCodStatusAmountType { get; set; }
        public TextView txtCodStatusAmountTypeTitle { get; set; }
        public TextView txtCodStatusAmountTypeValue { get; set; }
        public LinearLayout lnrCodStatusType { get; set; }
        public TextView txtCodStatusTypeTitle { get; set; }
        public TextView txtCodStatusTypeValue { get; set; }

        public CODStatusListViewHolder(View view, Android.App.Activity context, CODStatusFragment frag) : base(view)
        {
            try
            {
                // Locate the ViewHolder Class Row Layout Views
                _context = context;
                _frag = frag;

                // The ripple layout is the tap target for the whole row.
                materialRippleLayout = view.FindViewById<MaterialRippleLayout>(Resource.Id.card_view_frame_3_ripple);

                lnrCODStatus = view.FindViewById<LinearLayout>(Resource.Id.lnr_cod_status);
                lnrCodStatusTransferDate = view.FindViewById<LinearLayout>(Resource.Id.lnr_cod_transfer_date);
                txtCodStatusTransferDateTitle = view.FindViewById<TextView>(Resource.Id.txt_cod_transfer_date_title);
                txtCodStatusTransferDateValue = view.FindViewById<TextView>(Resource.Id.txt_cod_transfer_date_value);
                lnrCodStatusPaymentType = view.FindViewById<LinearLayout>(Resource.Id.lnr_cod_payment_type);
                txtCodStatusPaymentTypeTitle = view.FindViewById<TextView>(Resource.Id.txt_cod_payment_type_title);
                txtCodStatusPaymentTypeValue = view.FindViewById<TextView>(Resource.Id.txt_cod_payment_type_value);
                lnrCodStatusAmountType = view.FindViewById<LinearLayout>(Resource.Id.lnr_cod_amount_type);
                txtCodStatusAmountTypeTitle = view.FindViewById<TextView>(Resource.Id.txt_cod_amount_type_title);
                txtCodStatusAmountTypeValue = view.FindViewById<TextView>(Resource.Id.txt_cod_amount_type_value);
                lnrCodStatusType = view.FindViewById<LinearLayout>(Resource.Id.lnr_cod_type);
                txtCodStatusTypeTitle = view.FindViewById<TextView>(Resource.Id.txt_cod_type_title);
                txtCodStatusTypeValue = view.FindViewById<TextView>(Resource.Id.txt_cod_type_value);

                // Each title gets a trailing colon, so every label reads as the localized text
                // followed by a colon.
                txtCodStatusTransferDateTitle.Text = string.Format("{0}:", LocalizationResources.CodPayment_TransferDate);
                txtCodStatusPaymentTypeTitle.Text = string.Format("{0}:", LocalizationResources.Global_PaymentType);
                txtCodStatusAmountTypeTitle.Text = string.Format("{0}:", LocalizationResources.Global_Amount);
                txtCodStatusTypeTitle.Text = string.Format("{0}:", LocalizationResources.Global_Status);

                // All eight texts in the row use the same regular-weight font.
                txtCodStatusTransferDateTitle.SetTypeface(_context.GetGothaProRegular(), TypefaceStyle.Normal);
                txtCodStatusTransferDateValue.SetTypeface(_context.GetGothaProRegular(), TypefaceStyle.Normal);
                txtCodStatusPaymentTypeTitle.SetTypeface(_context.GetGothaProRegular(), TypefaceStyle.Normal);
                txtCodStatusPaymentTypeValue.SetTypeface(_context.GetGothaProRegular(), TypefaceStyle.Normal);
                txtCodStatusAmountTypeTitle.SetTypeface(_context.GetGothaProRegular(), TypefaceStyle.Normal);
                txtCodStatusAmountTypeValue.SetTypeface(_context.GetGothaProRegular(), TypefaceStyle.Normal);
                txtCodStatusTypeTitle.SetTypeface(_context.GetGothaProRegular(), TypefaceStyle.Normal);
                txtCodStatusTypeValue.SetTypeface(_context.GetGothaProRegular(), TypefaceStyle.Normal);

                // Removing the handler before adding it keeps a single handler on the ripple
                // layout.
                materialRippleLayout.Click -= MaterialRippleLayout_Click;
                materialRippleLayout.Click += MaterialRippleLayout_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Sends the bound transaction's id to the details screen under the extra key
        /// "CODTransactionId".
        /// </summary>
        private void MaterialRippleLayout_Click(object sender, EventArgs e)
        {
            try
            {
                Android.Content.Intent _codIntent = new Android.Content.Intent(_context, typeof(CODStatusDetailsActivity));
                _codIntent.PutExtra("CODTransactionId", Item.CODTransactionId);
                // With ClearTop, if a CODStatusDetailsActivity is already in the task, the
                // activities above it are closed instead of another copy being stacked on top.
                _codIntent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(_codIntent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(CODTransactionModel _item)
        {
            try
            {
                // Stored for the click handler; recycled holders are rebound, so this always
                // tracks the transaction currently shown in the row.
                Item = _item;

                // An unset transfer date is shown blank instead of formatting DateTime's minimum
                // value.
                if (Item.TransferDate == default(DateTime))
                {
                    txtCodStatusTransferDateValue.Text = string.Empty;
                }
                else
                {
                    txtCodStatusTransferDateValue.Text = Item.TransferDate.ToString(Utility.DateFormat);
                }
                txtCodStatusPaymentTypeValue.Text = Item.LocalePaymentType;
                // The amount is shown with plain ToString, without the "/-" suffix used in the
                // order rows.
                txtCodStatusAmountTypeValue.Text = Item.Amount.ToString();
                // The status label depends only on IsApprovePaymentRequest: true shows the
                // verified text and false the unverified one.
                if (Item.IsApprovePaymentRequest)
                {
                    txtCodStatusTypeValue.Text = LocalizationResources.Global_StatusVerified;
                }
                else
                {
                    txtCodStatusTypeValue.Text = LocalizationResources.Global_StatusUnVerified;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
