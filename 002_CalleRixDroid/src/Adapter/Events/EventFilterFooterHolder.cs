/*
 * Drives the date-range section of an event filter screen, holding a start and an end date.
 * Tapping either date field opens a DatePickerDialog. The holder itself handles the start-date
 * result, and a separate ToDate listener handles the end-date result. Each chosen date is written
 * to its text field in Utility.DateFormat and copied into the FromDate or ToDate string on the
 * hosting EventFilterActivity. BindData fills the fields back from those activity values. The end
 * date can be opened only once a start date exists, and its picker blocks earlier days.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Droid.Activity.Events;
using CalleRix.Droid.Helper;
using Square.Picasso;
using System;

namespace CalleRix.Droid.Adapter.Events
{
    using Activity = Android.App.Activity;

    /// <summary>
    /// Acts as its own date-set listener, but only for the start date; end-date picks go through
    /// ToDate.
    /// </summary>
    public class EventFilterFooterHolder : RecyclerView.ViewHolder, DatePickerDialog.IOnDateSetListener
    {
        private Activity _context;
        /// <summary>
        /// A fresh dialog is created on each tap and kept here.
        /// </summary>
        DatePickerDialog fromDatePickerDialog;
        DatePickerDialog toDatePickerDialog;

        public TextView txtEventDate { get; set; }
        public LinearLayout lnrFromTo { get; set; }
        public LinearLayout lnrFromDate { get; set; }
        public TextView txtFrom { get; set; }
        public TextView txtTo { get; set; }
        public LinearLayout lnrToDate { get; set; }
        public TextView txtFromDate { get; set; }
        public TextView txtToDate { get; set; }
        public RelativeLayout rltFromDate { get; set; }
        public RelativeLayout rltToDate { get; set; }

        /// <summary>
        /// Looks up the footer's views, applies labels, fonts and backgrounds, and wires both date
        /// fields to their pickers.
        /// </summary>
        public EventFilterFooterHolder(View view, Activity context) : base(view)
        {
            try
            {
                _context = context;

                txtEventDate = view.FindViewById<TextView>(Resource.Id.txtEventDate);
                lnrFromTo = view.FindViewById<LinearLayout>(Resource.Id.lnrFromTo);
                lnrFromDate = view.FindViewById<LinearLayout>(Resource.Id.lnrFromDate);
                txtFrom = view.FindViewById<TextView>(Resource.Id.txtFrom);
                txtTo = view.FindViewById<TextView>(Resource.Id.txtTo);
                rltFromDate = view.FindViewById<RelativeLayout>(Resource.Id.rltFromDate);
                rltToDate = view.FindViewById<RelativeLayout>(Resource.Id.rltToDate);
                lnrToDate = view.FindViewById<LinearLayout>(Resource.Id.lnrToDate);
                txtFromDate = view.FindViewById<TextView>(Resource.Id.txtFromDate);
                txtToDate = view.FindViewById<TextView>(Resource.Id.txtToDate);

                txtEventDate.Text = LocalizationResources.Global_EventDate;
                txtFrom.Text = LocalizationResources.Filter_EventFrom;
                txtTo.Text = LocalizationResources.Filter_EventTo;

                txtEventDate.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtFrom.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtTo.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtFromDate.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtToDate.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // Both date containers get the same drawable, built from the medium light gray
                // colour resource.
                rltFromDate.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(_context, Resource.Color.colorMediumLightGray)), 4, 1, (int)Color.White);
                rltToDate.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(_context, Resource.Color.colorMediumLightGray)), 4, 1, (int)Color.White);

                // The text and its surrounding container share a handler, so tapping either one
                // opens the same picker; removing first prevents a double subscription.
                txtFromDate.Click -= LnrFromDate_Click;
                txtFromDate.Click += LnrFromDate_Click;
                rltFromDate.Click -= LnrFromDate_Click;
                rltFromDate.Click += LnrFromDate_Click;

                txtToDate.Click -= LnrToDate_Click;
                txtToDate.Click += LnrToDate_Click;
                rltToDate.Click -= LnrToDate_Click;
                rltToDate.Click += LnrToDate_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the start-date picker on the date already entered, or on today if the field is
        /// empty.
        /// </summary>
        private void LnrFromDate_Click(object sender, EventArgs e)
        {
            try
            {
                var fromDate = txtFromDate.Text;
                // The field's text is parsed back into a DateTime, so its format must be one
                // DateTime.Parse accepts.
                DateTime thisDate = !string.IsNullOrEmpty(fromDate) ? DateTime.Parse(fromDate) : DateTime.Now;

                // DatePickerDialog months are zero-based, so March (Month 3) is passed as 2.
                fromDatePickerDialog = new DatePickerDialog(_context, Resource.Style.datepicker, this, thisDate.Year, thisDate.Month - 1, thisDate.Day);
                fromDatePickerDialog.Show();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Receives the start-date pick; the zero-based month is shifted back, so month 2 with day
        /// 5 becomes 5 March.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            try
            {
                // The hosting activity must be an EventFilterActivity; otherwise the cast gives
                // null and the assignment's exception is caught and logged.
                var dtNow = new DateTime(year, month + 1, dayOfMonth);

                txtFromDate.Text = dtNow.ToString(Utility.DateFormat);
                (_context as EventFilterActivity).FromDate = txtFromDate.Text;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the end-date picker, which is constrained to days on or after the chosen start
        /// date.
        /// </summary>
        private void LnrToDate_Click(object sender, EventArgs e)
        {
            try
            {
                // With no start date there is no lower bound to apply, so the user is asked to
                // pick one first.
                if (!string.IsNullOrEmpty(txtFromDate.Text))
                {
                    var fromDate = txtFromDate.Text;
                    DateTime dtFrom = DateTime.Parse(fromDate);

                    // Calendar.Instance starts at the current moment, and only year, month and day
                    // are overwritten, so the minimum keeps the current time of day.
                    Java.Util.Calendar calendar = Java.Util.Calendar.Instance;
                    calendar.Set(dtFrom.Year, dtFrom.Month - 1, dtFrom.Day);

                    // By default the picker opens on the start date; ToDate receives the result
                    // and updates the end field.
                    toDatePickerDialog = new DatePickerDialog(_context, Resource.Style.datepicker, new ToDate(_context, txtToDate), dtFrom.Year, dtFrom.Month - 1, dtFrom.Day);

                    // When an end date already exists, the dialog is rebuilt to open on that date
                    // instead.
                    if (!string.IsNullOrEmpty(txtToDate.Text))
                    {
                        var toDate = txtToDate.Text;
                        DateTime thisDate = !string.IsNullOrEmpty(toDate) ? DateTime.Parse(toDate) : DateTime.Now;

                        toDatePickerDialog = new DatePickerDialog(_context, Resource.Style.datepicker, new ToDate(_context, txtToDate), thisDate.Year, thisDate.Month - 1, thisDate.Day);
                    }

                    // Set on whichever dialog was kept, so the start-date minimum applies in both
                    // cases.
                    toDatePickerDialog.DatePicker.MinDate = calendar.TimeInMillis;
                    toDatePickerDialog.Show();
                }
                else
                {
                    Toast.MakeText(_context, LocalizationResources.Filter_PleaseSelectFirstFromDate, ToastLength.Long).Show();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Restores both fields from the activity's stored strings, using empty text when a value
        /// is null or empty.
        /// </summary>
        public void BindData()
        {
            try
            {
                txtFromDate.Text = !string.IsNullOrEmpty((_context as EventFilterActivity).FromDate) ? (_context as EventFilterActivity).FromDate : string.Empty;
                txtToDate.Text = !string.IsNullOrEmpty((_context as EventFilterActivity).ToDate) ? (_context as EventFilterActivity).ToDate : string.Empty;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Date-set listener for the end date; it writes to the TextView it was given and to the
    /// activity's ToDate.
    /// </summary>
    public class ToDate : Java.Lang.Object, DatePickerDialog.IOnDateSetListener
    {
        TextView _txtToDate;
        private Activity _context;

        public ToDate(Activity context, TextView txtToDate)
        {
            _context = context;
            _txtToDate = txtToDate;
        }

        /// <summary>
        /// Uses the same zero-based month correction and date format as the start-date handler.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            try
            {
                var dtNow = new DateTime(year, month + 1, dayOfMonth);

                _txtToDate.Text = dtNow.ToString(Utility.DateFormat);
                (_context as EventFilterActivity).ToDate = _txtToDate.Text;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
