/*
 * Shows a dealer's ledger for a chosen date range: a list of dealer COD orders with a collected
 * total, a list of COD transfers with their total, and previous, current and total due amounts.
 * OnViewCreated binds the views, sets the range from the first of the current month to now, and
 * loads at once. The From picker reports to this fragment's OnDateSet and the To picker to a
 * LedgerReportToDate listener, and both write into the shared FromDate, ToDate, fromDateString and
 * toDateString fields. Tapping the check icon validates the range and calls LoadApi, which fetches
 * through LedgerReportViewModel and hands the result to BindData.
 */
using Android.App;
using Android.Graphics;
using Android.Icu.Text;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.Content.Res;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Java.Util;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalleRix.Droid.Fragments.Dealer
{
    /// <summary>
    /// Serves as the date-set listener for the From picker only; the To picker gets a separate
    /// LedgerReportToDate listener, so each dialog updates its own fields and labels.
    /// </summary>
    public class LedgerReportFragment : BaseFragment, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Section containers whose Visibility BindData switches on every load; lnrEmptyView is
        /// shown when lnrLederReportMain is hidden, and the reverse.
        /// </summary>
        LinearLayout lnrYearly, lnrFrom, lnrTo, lnrLedgerReportList, lnrLederReportMain,
                     lnrDealerOrderList, lnrDealerOrderTotalAmount,
                     lnrCodTransactionList, lnrCodTransactionLedgerReport, lnrTotalCodTransaction,
                     lnrTotalCodTransactionAmountDue,lnrEmptyView,lnrTotalCodTransactionPreviousDue, lnrTotalCodTransactionTotalDue;
        TextView txtFromDate, txtFromYear, txtToDate, txtToYear, txtDealerOrder, txtTotalDealerAmountTitle, txtTotalDealerAmountValue,
            txtCodTransaction, txtCodTransactionLedgerTransferDateTitle, txtCodTransactionLedgerAmountTitle, txtTotalCodTransactionTitle, txtTotalCodTransactionValue,
            txtTotalAmountDueTitle, txtTotalAmountDueValue, txtTotalPreviousDueTitle, txtTotalPreviousDueValue,txtTotalTotalDueTitle,txtTotalTotalDueValue;
        ImageView imgCheck;
        ScrollView scrollLedgerReport;
        RecyclerView dealerOrderRecyclerView,cODTransactionRecyclerView;
        /// <summary>
        /// Both dialogs are rebuilt on each tap so they open at the date in the matching label; the
        /// instances made in OnViewCreated are replaced on the first tap.
        /// </summary>
        private DatePickerDialog fromDatePickerDialog,toDatePickerDialog;
        /// <summary>
        /// The range as DateTime values, used for the order check in ImgCheck_Click; ToDate is
        /// public because LedgerReportToDate sets it from outside.
        /// </summary>
        public System.DateTime FromDate;
        public System.DateTime ToDate;

        private LedgerReportViewModel _ledgerReportViewModel;

        /// <summary>
        /// Rows from the latest load; each load replaces these with new lists from the view model,
        /// and the adapters are given them.
        /// </summary>
        List<DealerCodOrderItem> _lstDealerCodOrderItems;

        List<CODTransactionItem> _lstCODTransactionItems;
        /// <summary>
        /// Each adapter is created on the first load that has rows for its section and is reused
        /// afterwards through UpdateItem.
        /// </summary>
        private DealerLedgerReportAdapter dealerLedgerReportAdapter;
        private CODTransactionLedgerReportAdapter cODTransactionLedgerReportAdapter;

        /// <summary>
        /// The same range in MM-dd-yyyy form, which is what LoadAPIAsync receives; whichever
        /// listener sets a date also updates its string, keeping it in step with FromDate or
        /// ToDate.
        /// </summary>
        public string fromDateString, toDateString;

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager attaches the returned view to
            // container itself.
            var view = inflater.Inflate(Resource.Layout.LedgerReportFragment, container, false);
            return view;
        }
        
        /// <summary>
        /// Runs as async void because it is a lifecycle override, so the catch below is what keeps
        /// any failure in binding or setup from escaping to the framework; the awaited load logs
        /// its own errors.
        /// </summary>
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                lnrYearly = view.FindViewById<LinearLayout>(Resource.Id.lnrYearly);
                lnrFrom = view.FindViewById<LinearLayout>(Resource.Id.lnrFrom);
                txtFromDate = view.FindViewById<TextView>(Resource.Id.txtFromDate);
                txtFromYear = view.FindViewById<TextView>(Resource.Id.txtFromYear);
                lnrTo = view.FindViewById<LinearLayout>(Resource.Id.lnrTo);
                txtToDate = view.FindViewById<TextView>(Resource.Id.txtToDate);
                txtToYear = view.FindViewById<TextView>(Resource.Id.txtToYear);
                imgCheck = view.FindViewById<ImageView>(Resource.Id.imgCheck);
                // Tints the check icon with the bottom tab colour.
                imgCheck.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.BottomTabColor)));
                lnrLedgerReportList = view.FindViewById<LinearLayout>(Resource.Id.lnrLedgerReportList);
                lnrLederReportMain = view.FindViewById<LinearLayout>(Resource.Id.lnrLederReportMain);
                scrollLedgerReport = view.FindViewById<ScrollView>(Resource.Id.scrollLedgerReport);

                lnrDealerOrderList = view.FindViewById<LinearLayout>(Resource.Id.lnrDealerOrderList);
                txtDealerOrder = view.FindViewById<TextView>(Resource.Id.txtDealerOrder);
                dealerOrderRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.dealerOrderRecyclerView);
                // Turning off nested scrolling lets the outer ScrollView move both lists with the
                // rest of the page.
                dealerOrderRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
                dealerOrderRecyclerView.NestedScrollingEnabled = false;
                lnrDealerOrderTotalAmount = view.FindViewById<LinearLayout>(Resource.Id.lnrDealerOrderTotalAmount);
                txtTotalDealerAmountTitle = view.FindViewById<TextView>(Resource.Id.txtTotalDealerAmountTitle);
                txtTotalDealerAmountValue = view.FindViewById<TextView>(Resource.Id.txtTotalDealerAmountValue);

                lnrCodTransactionList = view.FindViewById<LinearLayout>(Resource.Id.lnrCodTransactionList);
                txtCodTransaction = view.FindViewById<TextView>(Resource.Id.txtCodTransaction);
                lnrCodTransactionLedgerReport = view.FindViewById<LinearLayout>(Resource.Id.lnrCodTransactionLedgerReport);
                txtCodTransactionLedgerTransferDateTitle = view.FindViewById<TextView>(Resource.Id.txtCodTransactionLedgerTransferDateTitle);
                txtCodTransactionLedgerAmountTitle = view.FindViewById<TextView>(Resource.Id.txtCodTransactionLedgerAmountTitle);
                cODTransactionRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.cODTransactionRecyclerView);
                cODTransactionRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
                cODTransactionRecyclerView.NestedScrollingEnabled = false;
                lnrTotalCodTransaction = view.FindViewById<LinearLayout>(Resource.Id.lnrTotalCodTransaction);
                txtTotalCodTransactionTitle = view.FindViewById<TextView>(Resource.Id.txtTotalCodTransactionTitle);
                txtTotalCodTransactionValue = view.FindViewById<TextView>(Resource.Id.txtTotalCodTransactionValue);
                lnrTotalCodTransactionPreviousDue = view.FindViewById<LinearLayout>(Resource.Id.lnrTotalCodTransactionPreviousDue);
                txtTotalPreviousDueTitle = view.FindViewById<TextView>(Resource.Id.txtTotalPreviousDueTitle);
                txtTotalPreviousDueValue = view.FindViewById<TextView>(Resource.Id.txtTotalPreviousDueValue);
                lnrTotalCodTransactionAmountDue = view.FindViewById<LinearLayout>(Resource.Id.lnrTotalCodTransactionAmountDue);
                txtTotalAmountDueTitle = view.FindViewById<TextView>(Resource.Id.txtTotalAmountDueTitle);
                txtTotalAmountDueValue = view.FindViewById<TextView>(Resource.Id.txtTotalAmountDueValue);
                lnrTotalCodTransactionTotalDue = view.FindViewById<LinearLayout>(Resource.Id.lnrTotalCodTransactionTotalDue);
                txtTotalTotalDueTitle = view.FindViewById<TextView>(Resource.Id.txtTotalTotalDueTitle);
                txtTotalTotalDueValue = view.FindViewById<TextView>(Resource.Id.txtTotalTotalDueValue);

                TextView txtNoRecordsMsg = view.FindViewById<TextView>(Resource.Id.txtNoRecordsMsg);
                txtNoRecordsMsg.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtNoRecordsMsg.Text = LocalizationResources.Global_NoRecordsAvailable;

                TextView txtCommonListingMessage = view.FindViewById<TextView>(Resource.Id.txtCommonListingMessage);
                txtCommonListingMessage.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                // The empty view shows only the no-records text and icon; the generic listing
                // message stays hidden.
                txtCommonListingMessage.Visibility = ViewStates.Gone;

                ImageView imgCommonListing = view.FindViewById<ImageView>(Resource.Id.imgCommonListing);
                imgCommonListing.SetImageResource(Resource.Drawable.NoRecordIcon);

                txtDealerOrder.Text = LocalizationResources.LedgerReport_DealerOrder;
                txtTotalDealerAmountTitle.Text = LocalizationResources.LedgerReport_TotalAmountCollectDealer;
                txtCodTransaction.Text = LocalizationResources.LedgerReport_CODTransaction;
                txtCodTransactionLedgerTransferDateTitle.Text = LocalizationResources.CodPayment_TransferDate;
                txtCodTransactionLedgerAmountTitle.Text = LocalizationResources.Global_Amount;
                txtTotalCodTransactionTitle.Text = LocalizationResources.LedgerReport_TotalAmountTransferWELTAZO;
                txtTotalPreviousDueTitle.Text = LocalizationResources.LedgerReport_PrevDue;
                txtTotalAmountDueTitle.Text = LocalizationResources.LedgerReport_CurrentDue;
                txtTotalTotalDueTitle.Text = LocalizationResources.LedgerReport_TotalDue;

                txtFromDate.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtFromYear.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                txtToDate.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtToYear.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                txtDealerOrder.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtTotalDealerAmountTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtTotalDealerAmountValue.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                txtCodTransaction.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtCodTransactionLedgerTransferDateTitle.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtCodTransactionLedgerAmountTitle.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtTotalCodTransactionTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtTotalCodTransactionValue.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                txtTotalPreviousDueTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtTotalPreviousDueValue.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                txtTotalAmountDueTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtTotalAmountDueValue.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                txtTotalTotalDueTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtTotalTotalDueValue.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                var cDateFrom = System.DateTime.Now;
                // DatePickerDialog takes zero-based months, hence Month - 1; for example the
                // fourth month is passed as 3.
                fromDatePickerDialog = new DatePickerDialog(Activity, Resource.Style.AppTheme_DialogTheme_White, this, cDateFrom.Year, cDateFrom.Month - 1, cDateFrom.Day);
                
                toDatePickerDialog = new DatePickerDialog(Activity, Resource.Style.AppTheme_DialogTheme_White, new LedgerReportToDate(Activity, txtToDate, txtToYear, this), cDateFrom.Year, cDateFrom.Month - 1, cDateFrom.Day);
                
                _ledgerReportViewModel = new LedgerReportViewModel();

                // The default start is the first day of the current month at midnight, while
                // ToDate keeps the current time of day, so a range that starts and ends today
                // still passes the ToDate < FromDate check.
                FromDate = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, 1);

                ToDate = System.DateTime.Now;

                // Java Calendar rebuilds the same first-of-month date for the Java
                // SimpleDateFormat formatters; Calendar.Month is zero-based and goes back into Set
                // unchanged, so no offset is needed here.
                Calendar calendar = Calendar.Instance;
                int year = calendar.Get(CalendarField.Year);
                var month = calendar.Get(CalendarField.Month);
                var day = 1;
                calendar.Set(year, month, day);
                // GetActualMaximum returns the month's length; for a 30-day month, adding 30 - 1
                // days to the first lands on the thirtieth, the last day.
                int minDay = calendar.GetActualMaximum(CalendarField.Date);
                Java.Util.Date currentDate = calendar.Time;
                calendar.Add(CalendarField.Date, minDay - 1);
                Java.Util.Date lastDateOfMonth = calendar.Time;
                
                // Display formatters use the Utility.Date and Utility.Year patterns, the same ones
                // the .NET formatting of the To labels and OnDateSet uses, so both label pairs
                // look alike.
                SimpleDateFormat _simpleDateFormat = new SimpleDateFormat(Utility.Date);
                SimpleDateFormat _simpleYearDateFormat = new SimpleDateFormat(Utility.Year);

                SimpleDateFormat _simpleDateFormatApi = new SimpleDateFormat("MM-dd-yyyy");
                
                SimpleDateFormat _simpleYearDateFormatApi = new SimpleDateFormat(Utility.Date);
                SimpleDateFormat _simpleDateYearFormatApi = new SimpleDateFormat(Utility.Year);

                SimpleDateFormat _simpleYearDateFormatApi2 = new SimpleDateFormat("MM-dd-yyyy");

                // LnrFrom_Click and LnrTo_Click later parse these label texts back with
                // DateTime.Parse, so the Utility.Date pattern decides whether those taps can open
                // a dialog.
                txtFromDate.Text = _simpleDateFormat.Format(currentDate);
                txtFromYear.Text = _simpleYearDateFormat.Format(currentDate);

                txtToDate.Text = ToDate.ToString(Utility.Date);
                txtToYear.Text = ToDate.ToString(Utility.Year);

                // The API strings use MM-dd-yyyy: two-digit month, two-digit day and four-digit
                // year.
                fromDateString = _simpleDateFormatApi.Format(currentDate);
                toDateString = ToDate.ToString("MM-dd-yyyy");

                // The first load shows the loading indicator.
                await LoadApi(true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Handlers are attached here and removed in OnPause, so each resume adds exactly one
        /// subscription and a paused fragment ignores taps.
        /// </summary>
        public override void OnResume()
        {
            try
            {
                base.OnResume();
                lnrFrom.Click += LnrFrom_Click;
                lnrTo.Click += LnrTo_Click;
                imgCheck.Click += ImgCheck_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                lnrFrom.Click -= LnrFrom_Click;
                lnrTo.Click -= LnrTo_Click;
                imgCheck.Click -= ImgCheck_Click;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Reopens the From picker at the date shown in the From label, or at today if the label is
        /// empty. If the label can't be parsed, the exception is logged and no dialog appears.
        /// </summary>
        private void LnrFrom_Click(object sender, EventArgs e)
        {
            try
            {
                var fromDate = txtFromDate.Text;
                var cDate = !string.IsNullOrEmpty(fromDate) ? System.DateTime.Parse(fromDate) : System.DateTime.Now;
                fromDatePickerDialog = new DatePickerDialog(Activity, Resource.Style.AppTheme_DialogTheme_White, this, cDate.Year, cDate.Month - 1, cDate.Day);
                fromDatePickerDialog.Show();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Called by the From dialog. The picker's month is zero-based, so month + 1 gives the
        /// calendar month. Only the fields and labels change here; nothing reloads until the check
        /// icon is tapped.
        /// </summary>
        public void OnDateSet(Android.Widget.DatePicker view, int year, int month, int dayOfMonth)
        {
            try
            {
                FromDate = new DateTime(year, month + 1, dayOfMonth);
                txtFromDate.Text = FromDate.ToString(Utility.Date);
                txtFromYear.Text = FromDate.ToString(Utility.Year);

                fromDateString = FromDate.ToString("MM-dd-yyyy");
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the To picker only when a From date is shown; otherwise a toast asks for the From
        /// date first. The From date becomes the picker's lower bound.
        /// </summary>
        private void LnrTo_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(txtFromDate.Text))
                {

                    var cFromDate = txtFromDate.Text;
                    var cDateFrom = System.DateTime.Parse(cFromDate);

                    // Calendar c holds the From date, and its millisecond value becomes the
                    // picker's MinDate further down.
                    Calendar c = Calendar.Instance;
                    c.Set(cDateFrom.Year, cDateFrom.Month - 1, cDateFrom.Day);
                    // The dialog is first built at the From date and then rebuilt at the current
                    // To date when that label has text, so it opens at the existing choice.
                    toDatePickerDialog = new DatePickerDialog(Activity, Resource.Style.AppTheme_DialogTheme_White,
                        new LedgerReportToDate(Activity, txtToDate, txtToYear, this), cDateFrom.Year, cDateFrom.Month - 1, cDateFrom.Day);

                    if (!string.IsNullOrEmpty(txtToDate.Text))
                    {
                        var toDate = txtToDate.Text;
                        var cDateTo = !string.IsNullOrEmpty(toDate) ? System.DateTime.Parse(toDate) : System.DateTime.Now;
                        toDatePickerDialog = new DatePickerDialog(Activity, Resource.Style.AppTheme_DialogTheme_White,
                            new LedgerReportToDate(Activity, txtToDate, txtToYear, this), cDateTo.Year, cDateTo.Month - 1, cDateTo.Day);
                    }
                    // MinDate is set after the final instance is chosen, so the dialog that shows
                    // always has the From bound and days before it can't be picked.
                    toDatePickerDialog.DatePicker.MinDate = c.TimeInMillis;
                    toDatePickerDialog.Show();
                }
                else
                {
                    Toast.MakeText(Activity, LocalizationResources.Filter_PleaseSelectFirstFromDate, ToastLength.Long).Show();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Reloads the report for the current range. Without a network it returns with no message
        /// and no change.
        /// </summary>
        private async void ImgCheck_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Helper.Utils.IsNetworkAvailable) { return; }

                // The comparison includes time of day: FromDate from a picker is at midnight and
                // ToDate defaults to the current time, so a range that starts and ends on the same
                // day passes. A To date before the From date shows an alert and skips the load.
                if (ToDate < FromDate)
                {
                    DependencyInjection.AlertExtensions.ShowAlert(Activity, LocalizationResources.LedgerReport_FilterToDate, "Ok");
                    return;
                }

                if (FromDate > ToDate)
                {
                    DependencyInjection.AlertExtensions.ShowAlert(Activity, LocalizationResources.LedgerReport_FilterFromDate, "Ok");
                    return;
                }

                await LoadApi(true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Fetches the ledger for the range held in fromDateString and toDateString, then binds it.
        /// Without a network the empty view replaces the report and nothing is fetched.
        /// </summary>
        public async System.Threading.Tasks.Task LoadApi(bool showLoadingIndicator = false)
        {
            try
            {
                if (!Helper.Utils.IsNetworkAvailable)
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    lnrLederReportMain.Visibility = ViewStates.Gone;
                    return;
                }

                if (showLoadingIndicator)
                {
                    DependencyInjection.LoadingIndicator.Instance.Show();
                }
                // The result is left in the view model's Items, which BindData reads.
                await _ledgerReportViewModel.LoadAPIAsync(APIGetType.GetDealerLedger, 0, fromDateString, toDateString);
                // Dismiss runs whether or not the indicator was shown, and it also runs in the
                // catch, so a failed request does not leave the indicator on screen.
                DependencyInjection.LoadingIndicator.Instance.Dismiss();
                BindData();
            }
            catch (Exception ex)
            {
                DependencyInjection.LoadingIndicator.Instance.Dismiss();
                ex.LogException();
            }
        }

        /// <summary>
        /// Renders Items[0]. The report is shown when at least one list has rows, and each section
        /// appears only when its own list has rows. If Items is empty the indexing throws, the
        /// catch logs it, and the views keep their previous state.
        /// </summary>
        private void BindData()
        {
            try
            {
                // ToList gives this load its own list instances, which are then handed to the
                // adapters.
                _lstDealerCodOrderItems = _ledgerReportViewModel.Items[0].DealerCodOrderItem.ToList();
                _lstCODTransactionItems = _ledgerReportViewModel.Items[0].CODTransactionItem.ToList();


                if ((_lstDealerCodOrderItems.Count > 0) || (_lstCODTransactionItems.Count > 0))
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    scrollLedgerReport.Visibility = ViewStates.Visible;
                    lnrLederReportMain.Visibility = ViewStates.Visible;

                    if (_lstDealerCodOrderItems.Count > 0)
                    {
                        lnrDealerOrderList.Visibility = ViewStates.Visible;
                        lnrDealerOrderTotalAmount.Visibility = ViewStates.Visible;

                        // The adapter is created and attached once; later loads pass the new list
                        // through UpdateItem and keep the same adapter.
                        if (dealerLedgerReportAdapter == null)
                        {
                            dealerLedgerReportAdapter = new DealerLedgerReportAdapter(Activity, _lstDealerCodOrderItems, this);
                            dealerOrderRecyclerView.SetAdapter(dealerLedgerReportAdapter);
                        }
                        else
                        {
                            dealerLedgerReportAdapter.UpdateItem(_lstDealerCodOrderItems, this);
                        }

                        // Totals show a rupee sign followed by the value's default ToString.
                        txtTotalDealerAmountValue.Text = string.Format("₹{0}", _ledgerReportViewModel.Items[0].DealerCollectedAmount.ToString());

                    }
                    else
                    {
                        lnrDealerOrderTotalAmount.Visibility = ViewStates.Gone;
                        lnrDealerOrderList.Visibility = ViewStates.Gone;
                    }

                    if (_lstCODTransactionItems.Count > 0)
                    {
                        lnrCodTransactionList.Visibility = ViewStates.Visible;
                        lnrTotalCodTransaction.Visibility = ViewStates.Visible;


                        if (cODTransactionLedgerReportAdapter == null)
                        {
                            cODTransactionLedgerReportAdapter = new CODTransactionLedgerReportAdapter(Activity, _lstCODTransactionItems, this);
                            cODTransactionRecyclerView.SetAdapter(cODTransactionLedgerReportAdapter);
                        }
                        else
                        {
                            cODTransactionLedgerReportAdapter.UpdateItem(_lstCODTransactionItems, this);
                        }

                        txtTotalCodTransactionValue.Text = string.Format("₹{0}",_ledgerReportViewModel.Items[0].PayToWELTAZO.ToString());
                    }
                    else
                    {
                        // This also hides the current-due row, but the CurrentDue block below runs
                        // later and shows it again when CurrentDue is non-null.
                        lnrTotalCodTransaction.Visibility = ViewStates.Gone;
                        lnrTotalCodTransactionAmountDue.Visibility = ViewStates.Gone;
                        lnrCodTransactionList.Visibility = ViewStates.Gone;
                    }

                    // Each due row is shown only when its value is non-null. A null value leaves
                    // the row's visibility as the layout or an earlier load set it.
                    var previousDue = _ledgerReportViewModel.Items[0].PreviousDue;
                    if (previousDue != null)
                    {
                        lnrTotalCodTransactionPreviousDue.Visibility = ViewStates.Visible;

                        txtTotalPreviousDueValue.Text = string.Format("₹{0}", _ledgerReportViewModel.Items[0].PreviousDue.ToString());
                        // Title and value are set to black.
                        txtTotalPreviousDueTitle.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.ColorBlack)));
                        txtTotalPreviousDueValue.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.ColorBlack)));

                    }

                    var currentDue = _ledgerReportViewModel.Items[0].CurrentDue;
                    if (currentDue != null)
                    {
                        lnrTotalCodTransactionAmountDue.Visibility = ViewStates.Visible;

                        txtTotalAmountDueValue.Text = string.Format("₹{0}", _ledgerReportViewModel.Items[0].CurrentDue.ToString());
                        txtTotalAmountDueTitle.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.ColorBlack)));
                        txtTotalAmountDueValue.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.ColorBlack)));

                    }

                    var totalDue = _ledgerReportViewModel.Items[0].TotalDue;
                    if (totalDue != null)
                    {
                        lnrTotalCodTransactionTotalDue.Visibility = ViewStates.Visible;

                        txtTotalTotalDueValue.Text = string.Format("₹{0}", _ledgerReportViewModel.Items[0].TotalDue.ToString());
                        txtTotalTotalDueTitle.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.ColorBlack)));
                        txtTotalTotalDueValue.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.ColorBlack)));

                    }
                }
                else
                {
                    // Both lists are empty, so the empty view replaces the scroll area and the due
                    // rows are not evaluated.
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    scrollLedgerReport.Visibility = ViewStates.Gone;
                    lnrLederReportMain.Visibility = ViewStates.Gone;
                }


            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
