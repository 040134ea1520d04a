/*
 * Receives the date picked in the To dialog that LedgerReportFragment opens, then writes it into
 * the fragment's ToDate and toDateString fields and into the two To labels. It does not reload
 * anything; the fragment uses the new values when its check icon is tapped.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using System;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.ViewModels;
using CalleRix.LocalizeStrings;
using Dialog = Android.App.Dialog;
using Button = Android.Widget.Button;
using AlertDialog = Android.App.AlertDialog;
using Context = Android.Content.Context;
using Android.Icu.Text;
using Android.Icu.Util;
using Java.Util;
using Android.Support.V4.Content;

namespace CalleRix.Droid.Fragments.Dealer
{
    /// <summary>
    /// Extends Java.Lang.Object because an Android listener interface needs a Java peer object.
    /// </summary>
    public class LedgerReportToDate : Java.Lang.Object, DatePickerDialog.IOnDateSetListener
    {
        TextView _txtToDate, _txtToYear;
        LedgerReportFragment _frag;
        Android.App.Activity _context;
        /// <summary>
        /// Holds the fragment and the two To labels that OnDateSet updates.
        /// </summary>
        public LedgerReportToDate(Android.App.Activity context, TextView txtToDate, TextView txtToYear, LedgerReportFragment frag)
        {
            try
            {
                _context = context;
                _txtToDate = txtToDate;
                _txtToYear = txtToYear;
                _frag = frag;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public void OnDateSet(Android.Widget.DatePicker view, int year, int month, int dayOfMonth)
        {
            try
            {
                // The picker's month is zero-based, so month + 1 gives the calendar month;
                // toDateString uses MM-dd-yyyy for the API, and the labels use the Utility
                // patterns the fragment uses.
                var DateTime = new DateTime(year, month + 1, dayOfMonth);
                _frag.ToDate = DateTime;
                _frag.toDateString = DateTime.ToString("MM-dd-yyyy");
                _txtToDate.Text = DateTime.ToString(Utility.Date);
                _txtToYear.Text = DateTime.ToString(Utility.Year);
               
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
