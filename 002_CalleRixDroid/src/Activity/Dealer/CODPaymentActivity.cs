/*
 * Collects a cash-on-delivery payment form for a set of dealer orders that arrive in the intent,
 * and submits it through CodTransactionViewModel. OnCreate deserializes the selected orders, sums
 * their amounts and joins their OrderInfoIds into a comma-separated string, then shows the order
 * count and the total. Click handlers are attached in OnResume and detached in OnPause. The
 * payment-mode dialog fragment calls back into AddPaymentModeData, which shows either the cheque
 * section or the UTR section. The activity itself receives the transfer date from its picker,
 * while a ChequeDate listener writes the cheque date back into the activity's public chequeDate
 * field and its text view. Submit checks the transfer date and payment mode, calls the view model,
 * and on success shows an alert whose button returns to MainActivity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Activity.Dealer
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CODPaymentActivity : BaseActivity, DatePickerDialog.IOnDateSetListener
    {
        private RelativeLayout rltCodPaymentMain;
        private LinearLayout lnrCodPaymentMain;
        private TextView txtTotalSelectedOrders;
        private TextView txtAmountPaidValue;
        private TextView txtTransferDateValue;
        private LinearLayout lnrPaymentMode;
        private TextView txtPaymentModeValue;
        private LinearLayout lnrCheque;
        private EditText txtChequeNumberValue;
        private TextView txtChequeDateValue;
        private EditText txtBankNameValue;
        private LinearLayout lnrOthers;
        private EditText txtUtrNumberValue;
        private EditText txtCommentsValue;
        private LinearLayout lnrFooter;

        private Button btnSubmitCodPayment;

        /// <summary>
        /// Sum of OrderAmount over every deserialized order, computed once in OnCreate; it is both
        /// displayed and submitted.
        /// </summary>
        private double totalAmountPaid;
        /// <summary>
        /// Intermediate id string: when more than one order is selected, every id carries a
        /// trailing comma, which is trimmed into totalSelectedOrder.
        /// </summary>
        private string totalSelectedOrderInfoId;
        /// <summary>
        /// Final comma-separated OrderInfoId list sent on submit, for example "12,15" for two
        /// orders or "12" for one.
        /// </summary>
        private string totalSelectedOrder;
        /// <summary>
        /// Id of the last mode chosen in the dialog, handed back to the dialog when it reopens; it
        /// is 0 until a mode is picked.
        /// </summary>
        private int _paymentModeId;
        /// <summary>
        /// Count taken from the "DealerSelectedCount" extra and only displayed; it is read
        /// separately from the size of the deserialized list.
        /// </summary>
        private int totalSelectedOrders;
        private List<DealerCodOrderList> dealerCodOrderListModel;
        private DatePickerDialog transferDatePickerDialog;
        private DatePickerDialog chequeDatePickerDialog;
        /// <summary>
        /// chequeDate is public so ChequeDate can write into it; until a cheque date is picked it
        /// holds default(DateTime), which submit uses when the cheque date text is empty.
        /// </summary>
        public DateTime transferDate, chequeDate;
        /// <summary>
        /// Last mode object received from the dialog.
        /// </summary>
        private BaseTitleModel SelectedPaymentMode = new BaseTitleModel();
        private CodTransactionViewModel _codTransactionViewModel;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_cod_payment);

                // Find views
                var toolbar = FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var txtActionBarTitle = FindViewById<TextView>(Resource.Id.txt_actionBar_title);

                SetUpActionBar(toolbar);

                rltCodPaymentMain = FindViewById<RelativeLayout>(Resource.Id.rlt_cod_payment_main);
                lnrCodPaymentMain = FindViewById<LinearLayout>(Resource.Id.lnrCodPaymentMain);
                txtTotalSelectedOrders = FindViewById<TextView>(Resource.Id.txt_total_selected_orders);
                var txtAmountPaid = FindViewById<TextView>(Resource.Id.txt_amount_paid);
                txtAmountPaidValue = FindViewById<TextView>(Resource.Id.txt_amount_paid_value);
                var txtTransferDateId = FindViewById<TextView>(Resource.Id.txt_transfer_date_id);
                txtTransferDateValue = FindViewById<TextView>(Resource.Id.txt_transfer_date_value);
                lnrPaymentMode = FindViewById<LinearLayout>(Resource.Id.lnr_payment_mode);
                var txtPaymentMode = FindViewById<TextView>(Resource.Id.txt_payment_mode);
                txtPaymentModeValue = FindViewById<TextView>(Resource.Id.txt_payment_mode_value);
                lnrCheque = FindViewById<LinearLayout>(Resource.Id.lnr_cheque);
                var txtChequeNumber = FindViewById<TextView>(Resource.Id.txt_cheque_number);
                txtChequeNumberValue = FindViewById<EditText>(Resource.Id.txt_cheque_number_value);
                var txtChequeDate = FindViewById<TextView>(Resource.Id.txt_cheque_date);
                txtChequeDateValue = FindViewById<TextView>(Resource.Id.txt_cheque_date_value);
                var txtBankName = FindViewById<TextView>(Resource.Id.txt_bank_name);
                txtBankNameValue = FindViewById<EditText>(Resource.Id.txt_bank_name_value);
                lnrOthers = FindViewById<LinearLayout>(Resource.Id.lnr_others);
                var txtUtrNumber = FindViewById<TextView>(Resource.Id.txt_utr_number);
                txtUtrNumberValue = FindViewById<EditText>(Resource.Id.txt_utr_number_value);
                var txtComments = FindViewById<TextView>(Resource.Id.txt_comments);
                txtCommentsValue = FindViewById<EditText>(Resource.Id.txt_comments_value);
                lnrFooter = FindViewById<LinearLayout>(Resource.Id.lnrFooter);

                btnSubmitCodPayment = FindViewById<Button>(Resource.Id.btn_submit_cod_payment);

                // Setting Local Languages
                txtActionBarTitle.Text = LocalizationResources.CodPayment_CodPaymentTitle;
                txtTotalSelectedOrders.Text = LocalizationResources.CodPayment_TotalSelectedOrders;
                txtTransferDateId.Text = LocalizationResources.CodPayment_TransferDate;
                txtAmountPaid.Text = LocalizationResources.CodPayment_AmountPaid;
                txtPaymentMode.Text = LocalizationResources.Global_PaymentMode.Replace(":", "");
                txtChequeNumber.Text = LocalizationResources.CodPayment_ChequeNumber;
                txtChequeDate.Text = LocalizationResources.CodPayment_ChequeDate;
                txtBankName.Text = LocalizationResources.CodPayment_BankName;
                txtUtrNumber.Text = LocalizationResources.CodPayment_UtrNumber;
                txtComments.Text = LocalizationResources.Global_Comment;
                btnSubmitCodPayment.Text = LocalizationResources.Global_Submit;

                // Typeface
                txtTotalSelectedOrders.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtTransferDateId.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtTransferDateValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtAmountPaid.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtAmountPaidValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtPaymentMode.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtPaymentModeValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtChequeNumber.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtChequeNumberValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtChequeDate.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtChequeDateValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtBankName.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtBankNameValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtUtrNumber.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtUtrNumberValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtComments.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtCommentsValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                btnSubmitCodPayment.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);

                btnSubmitCodPayment.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5);

                // DatePickerDialog months are zero-based, so Month - 1 opens the picker on today's
                // month.
                DateTime today = DateTime.Now;
                transferDatePickerDialog = new DatePickerDialog(this, Resource.Style.datepicker, this, today.Year,
                                                      today.Month - 1, today.Day);


                // The cheque picker gets a separate ChequeDate listener because the activity's own
                // OnDateSet always writes the transfer date.
                chequeDatePickerDialog = new DatePickerDialog(this, Resource.Style.datepicker, new ChequeDate(this, txtChequeDateValue, this), today.Year, today.Month - 1, today.Day);

                // The selected orders arrive as a serialized string in "ListDealerSelected"; the
                // displayed count defaults to 0 when "DealerSelectedCount" is absent.
                dealerCodOrderListModel = Intent.GetStringExtra("ListDealerSelected").Deserialize<List<DealerCodOrderList>>();
                totalSelectedOrders = Intent.GetIntExtra("DealerSelectedCount",0);

                for (int i = 0; i < dealerCodOrderListModel.Count; i++)
                {
                    var orderAmount = dealerCodOrderListModel[i].OrderAmount;
                    totalAmountPaid += Convert.ToDouble(orderAmount);
                }

                // With several orders, each id is appended followed by a comma: ids 12 then 15
                // build "12,15,". With a single order, the id is appended alone as "12".
                for (int j = 0; j < dealerCodOrderListModel.Count; j++)
                {
                    if (dealerCodOrderListModel.Count > 1)
                    {
                        totalSelectedOrderInfoId = $"{totalSelectedOrderInfoId + dealerCodOrderListModel[j].OrderInfoId.ToString()},";
                    }
                    else
                    {
                        totalSelectedOrderInfoId += dealerCodOrderListModel[j].OrderInfoId.ToString();
                    }
                }

                // Cuts at the last comma, so "12,15," becomes "12,15". With zero orders the else
                // branch copies the still-null string.
                if (dealerCodOrderListModel.Count > 1)
                {
                    totalSelectedOrder = totalSelectedOrderInfoId.Substring(0, (totalSelectedOrderInfoId.LastIndexOf(",")));
                }
                else
                {
                    totalSelectedOrder = totalSelectedOrderInfoId;
                }

                _codTransactionViewModel = new CodTransactionViewModel();

                // Runs last so that the totals computed above are already set when they are
                // displayed.
                BindData();
            }
            catch (Exception exc)
            {
                // Any exception during setup is logged and swallowed, so views or fields that come
                // after the failing step stay unset.
                exc.LogException();
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Subscribing here and unsubscribing in OnPause keeps exactly one subscription per
                // handler across pause/resume cycles; without the removal, one click would fire a
                // handler several times.
                txtTransferDateValue.Click += TxtTransferDateValue_Click;
                lnrPaymentMode.Click += LnrPaymentMode_Click;
                txtChequeDateValue.Click += TxtChequeDateValue_Click;
                btnSubmitCodPayment.Click += BtnSubmitCodPayment_Click;
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                txtTransferDateValue.Click -= TxtTransferDateValue_Click;
                lnrPaymentMode.Click -= LnrPaymentMode_Click;
                txtChequeDateValue.Click -= TxtChequeDateValue_Click;
                btnSubmitCodPayment.Click -= BtnSubmitCodPayment_Click;
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                // Finish and the exit animation run after the base back handling, so back always
                // closes this screen with the custom transition.
                this.Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    // The toolbar home button goes through OnBackPressed, so it closes the screen
                    // the same way the back key does.
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception exc)
            {
                exc.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Click event for payment mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LnrPaymentMode_Click(object sender, EventArgs e)
        {
            try
            {
                // When Utils.IsNetworkAvailable is false, the click does nothing and shows no
                // message.
                if (!Utils.IsNetworkAvailable)
                    return;

                // Any fragment still tagged "dialog" is removed in the same transaction, so only
                // one mode dialog is attached; the back-stack entry lets back dismiss it.
                var ft = SupportFragmentManager.BeginTransaction();
                var prev = SupportFragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    ft.Remove(prev);
                }
                ft.AddToBackStack(null);

                // Create and configure our new fragment
                var fragment = CODPaymentModeDialogFragment.NewInstace(_paymentModeId);
                fragment.Show(ft, "dialog");
                fragment.AddPaymentModeData += AddPaymentModeData;
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }

        private void AddPaymentModeData(BaseTitleModel obj)
        {
            try
            {
                // The mode is matched by its localized title. Cash hides both optional sections,
                // Bank shows the cheque fields, and Others shows the UTR field. Any other title
                // leaves visibility as it was.
                _paymentModeId = obj.Id;
                txtPaymentModeValue.Text = obj.LocaleTitle;
                SelectedPaymentMode = obj;
                if (obj.LocaleTitle == LocalizationResources.PaymentMode_Cash)
                {
                    lnrCheque.Visibility = ViewStates.Gone;
                    lnrOthers.Visibility = ViewStates.Gone;
                }
                else if (obj.LocaleTitle == LocalizationResources.PaymentMode_Bank)
                {
                    lnrCheque.Visibility = ViewStates.Visible;
                    lnrOthers.Visibility = ViewStates.Gone;
                }
                else if (obj.LocaleTitle == LocalizationResources.PaymentMode_Others)
                {
                    lnrCheque.Visibility = ViewStates.Gone;
                    lnrOthers.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }

        private void BindData()
        {
            try
            {
                // The count shown comes from the intent extra, not from the number of deserialized
                // orders.
                txtTotalSelectedOrders.Text = $"{LocalizationResources.CodPayment_TotalSelectedOrders}: {totalSelectedOrders.ToString()}";
                // The double is formatted with the default ToString, so for example 300.5 is shown
                // without currency or fixed decimals.
                txtAmountPaidValue.Text = totalAmountPaid.ToString();
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }

        private void TxtTransferDateValue_Click(object sender, EventArgs e)
        {
            try
            {
                // If a transfer date is already shown, the dialog is rebuilt to open on it. This
                // relies on DateTime.Parse reading back text written with Utility.DateFormat.
                var transferDate = txtTransferDateValue.Text;
                DateTime today = DateTime.Now;
                // Calendar.Instance holds the current moment; Set replaces only year, month and
                // day, so the limit is now.
                Java.Util.Calendar c = Java.Util.Calendar.Instance;
                c.Set(today.Year, today.Month - 1, today.Day);

                if (!string.IsNullOrEmpty(txtTransferDateValue.Text))
                {
                    var transferDateDate = (!string.IsNullOrEmpty(transferDate)) ? DateTime.Parse(transferDate) : DateTime.Now;
                    transferDatePickerDialog = new DatePickerDialog(this, Resource.Style.datepicker, this, transferDateDate.Year,
                                                              transferDateDate.Month - 1, transferDateDate.Day);
                }

                // The maximum date is applied before every show, whichever dialog instance is
                // used, so future transfer dates cannot be picked.
                transferDatePickerDialog.DatePicker.MaxDate = c.TimeInMillis;
                transferDatePickerDialog.Show();
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }

 
        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            try
            {
                // The picker's zero-based month is shifted back, so month 0 becomes January, and
                // the date is stored before it is shown in Utility.DateFormat.
                transferDate = new DateTime(year, month + 1, dayOfMonth);
                txtTransferDateValue.Text = transferDate.ToString(Utility.DateFormat);

            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }

        private void TxtChequeDateValue_Click(object sender, EventArgs e)
        {
            try
            {
                var chequeDateObj = txtChequeDateValue.Text;
                // Opens on the previously shown cheque date or on today. Unlike the transfer
                // picker, it has no maximum date.
                DateTime chequeDateDate = (!string.IsNullOrEmpty(chequeDateObj)) ? DateTime.Parse(chequeDateObj) : DateTime.Now;

                // The dialog and its listener are rebuilt on each click so the picker starts at
                // the parsed date.
                chequeDatePickerDialog = new DatePickerDialog(this, Resource.Style.datepicker, new ChequeDate(this, txtChequeDateValue, this), chequeDateDate.Year,
                                                              chequeDateDate.Month - 1, chequeDateDate.Day);

                chequeDatePickerDialog.Show();
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }

        /// <summary>
        /// Checks the transfer date first, then the payment mode, and shows a toast for the first
        /// one that is empty. The mode is submitted as its displayed text. The cheque date falls
        /// back to the chequeDate field when its text is empty.
        /// </summary>
        private async void BtnSubmitCodPayment_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(txtTransferDateValue.Text))
                {
                    if (!string.IsNullOrEmpty(txtPaymentModeValue.Text))
                    {
                        await _codTransactionViewModel.SubmitCodTransactionForm(totalSelectedOrder, totalAmountPaid, DateTime.Parse(txtTransferDateValue.Text), 
                                                              txtPaymentModeValue.Text, txtUtrNumberValue.Text, txtChequeNumberValue.Text,                                                                                        
                                                              (!string.IsNullOrEmpty(txtChequeDateValue.Text)) ? DateTime.Parse(txtChequeDateValue.Text) : chequeDate,                                                               txtBankNameValue.Text, txtCommentsValue.Text, async (isSubmitTranaction) =>
                                                              {
                                                                  // Only a true result is handled here. The loading
                                                                  // indicator is dismissed, and a success alert is
                                                                  // shown whose button runs OnClick; a false result
                                                                  // produces no response in this method.
                                                                  if (isSubmitTranaction)
                                                                  {
                                                                      LoadingIndicator.Instance.Dismiss();
                                                                      this.ShowAlert(LocalizationResources.CodPayment_FormSubmittedSuccessfully, LocalizationResources.Ok, null, OnClick);
                                                                  }
                                                              });
                    }
                    else
                    {
                        Utils.ToastMessage(this, LocalizationResources.CodPayment_PleaseSelectPaymentMode);
                    }
                }
                else
                {
                    Utils.ToastMessage(this, LocalizationResources.CodPayment_PleaseSelectTransferDate);
                }
            }
            catch (Exception exc)
            {
                // On any exception in this method, the loading indicator is dismissed before the
                // exception is logged.
                LoadingIndicator.Instance.Dismiss();
                exc.LogException();
            }
        }

        private void OnClick()
        {
            try
            {
                // ClearTop brings an existing MainActivity to the front and clears the activities
                // above it, including this one. The IsCODPayment flag tells it where it came from.
                Intent intent = new Intent(this, typeof(MainActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.PutExtra("IsCODPayment", true);
                StartActivity(intent);
                Utils.ExitAnim(this);
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }
    }

    /// <summary>
    /// Date listener for the cheque picker, with references to the activity and the cheque date
    /// text view. It stores the picked date in the activity's chequeDate field and writes it in
    /// Utility.DateFormat to the text view.
    /// </summary>
    public class ChequeDate : Java.Lang.Object, DatePickerDialog.IOnDateSetListener
    {
        private TextView _txtChequeDate;
        private CODPaymentActivity _frag;
        private Android.App.Activity _context;

        public ChequeDate(Android.App.Activity context,TextView txtChequeDate, CODPaymentActivity frag)
        {
            try
            {
                _context = context;
                _txtChequeDate = txtChequeDate;
                _frag = frag;
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }

        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            try
            {
                // Converts the zero-based picker month back to 1-based, for example month 2
                // becomes March, before building the date.
                var chequeDate = new DateTime(year, month + 1, dayOfMonth);
                _frag.chequeDate = chequeDate;
                _txtChequeDate.Text = chequeDate.ToString(Utility.DateFormat);
            }
            catch (Exception exc)
            {
                exc.LogException();
            }
        }
    }
        
    
}
