/*
 * Shows a scrolling list of export orders, one row per ExportModel, with localized captions and
 * custom fonts. OnCreateViewHolder inflates exports_detail_item and wraps it in an
 * ExportDetailsListViewHolder, which finds its views and sets captions and typefaces once.
 * OnBindViewHolder then calls BindData, which fills only the value texts for the row's position.
 * UpdateItem replaces the whole list and forces every visible row to rebind. Exceptions in
 * construction, binding and updates are logged through LogException and not rethrown, so a row
 * whose binding fails stays partly filled instead of stopping the list.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class ExportDetailsAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Handed to every holder, which uses it as the context for loading the custom typefaces.
        /// </summary>
        private Android.App.Activity _context;
        private List<ExportModel> _lstExportModels;

        public ExportDetailsAdapter(Android.App.Activity context, List<ExportModel> lstExportModels)
        {
            try
            {
                _context = context;
                _lstExportModels = lstExportModels;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The list must be non-null, since Count is read here without a null check on every layout
        /// pass.
        /// </summary>
        public override int ItemCount => _lstExportModels.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // The as cast gives null for a holder of another type; the call on it then throws,
                // and the exception is caught and logged below.
                var viewHolder = holder as ExportDetailsListViewHolder;
                viewHolder.BindData(_lstExportModels[position]);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Passing the parent with attachToRoot false lets the row take its layout params from
            // the RecyclerView while leaving attachment to the RecyclerView itself.
            View itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.exports_detail_item, parent, false);
            // Holders are recycled across positions, so anything set at creation is shared by
            // every row this holder later shows.
            return new ExportDetailsListViewHolder(itemView, _context);
        }

        /// <summary>
        /// Stores the caller's list reference rather than a copy, then NotifyDataSetChanged rebinds
        /// every visible row; later changes to that list appear only after the next notify.
        /// </summary>
        public void UpdateItem(List<ExportModel> lstExportModels)
        {
            try
            {
                _lstExportModels = lstExportModels;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Holds the views of one export row: five caption and value pairs, each inside its own
    /// LinearLayout.
    /// </summary>
    public class ExportDetailsListViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;

        ExportModel Item;

        public LinearLayout lnrExportMain { get; set; }

        public LinearLayout lnrExportOrderNumber { get; set; }
        public TextView txtExportOrderNumberTitle { get; set; }
        public TextView txtExportOrderNumberValue { get; set; }

        public LinearLayout lnrExportOrderDate { get; set; }
        public TextView txtExportOrderDateTitle { get; set; }
        public TextView txtExportOrderDateValue { get; set; }

        public LinearLayout lnrExportOrderName { get; set; }
        public TextView txtExportOrderNameTitle { get; set; }
        public TextView txtExportOrderNameValue { get; set; }

        public LinearLayout lnrExportOrderRegion { get; set; }
        public TextView txtExportOrderRegionTitle { get; set; }
        public TextView txtExportOrderRegionValue { get; set; }

        public LinearLayout lnrExportProductItem { get; set; }
        public TextView txtExportProductItemTitle { get; set; }
        public TextView txtExportProductItemValue { get; set; }

        /// <summary>
        /// Captions come from LocalizationResources and are set only here, because they are the
        /// same on every row. BindData then only has to write the values.
        /// </summary>
        public ExportDetailsListViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrExportMain = view.FindViewById<LinearLayout>(Resource.Id.lnrExportMain);

                lnrExportOrderNumber = view.FindViewById<LinearLayout>(Resource.Id.lnrExportOrderNumber);
                txtExportOrderNumberTitle = view.FindViewById<TextView>(Resource.Id.txtExportOrderNumberTitle);
                txtExportOrderNumberValue = view.FindViewById<TextView>(Resource.Id.txtExportOrderNumberValue);

                lnrExportOrderDate = view.FindViewById<LinearLayout>(Resource.Id.lnrExportOrderDate);
                txtExportOrderDateTitle = view.FindViewById<TextView>(Resource.Id.txtExportOrderDateTitle);
                txtExportOrderDateValue = view.FindViewById<TextView>(Resource.Id.txtExportOrderDateValue);

                lnrExportOrderName = view.FindViewById<LinearLayout>(Resource.Id.lnrExportOrderName);
                txtExportOrderNameTitle = view.FindViewById<TextView>(Resource.Id.txtExportOrderNameTitle);
                txtExportOrderNameValue = view.FindViewById<TextView>(Resource.Id.txtExportOrderNameValue);

                lnrExportOrderRegion = view.FindViewById<LinearLayout>(Resource.Id.lnrExportOrderRegion);
                txtExportOrderRegionTitle = view.FindViewById<TextView>(Resource.Id.txtExportOrderRegionTitle);
                txtExportOrderRegionValue = view.FindViewById<TextView>(Resource.Id.txtExportOrderRegionValue);

                lnrExportProductItem = view.FindViewById<LinearLayout>(Resource.Id.lnrExportProductItem);
                txtExportProductItemTitle = view.FindViewById<TextView>(Resource.Id.txtExportProductItemTitle);
                txtExportProductItemValue = view.FindViewById<TextView>(Resource.Id.txtExportProductItemValue);

                txtExportOrderNumberTitle.Text = LocalizationResources.Global_OrderNumber;
                txtExportOrderDateTitle.Text = LocalizationResources.Global_OrderDate;
                txtExportOrderNameTitle.Text = LocalizationResources.Global_Name;
                txtExportOrderRegionTitle.Text = LocalizationResources.Global_Address;
                txtExportProductItemTitle.Text = LocalizationResources.Global_ProductItem;

                // The order number value uses the medium weight; every other caption and value
                // uses the regular weight.
                txtExportOrderNumberTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtExportOrderNumberValue.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtExportOrderDateTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtExportOrderDateValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtExportOrderNameTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtExportOrderNameValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtExportOrderRegionTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtExportOrderRegionValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtExportProductItemTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtExportProductItemValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Copies the model into the value texts: the order date is formatted with
        /// Utility.DateFormat, the quantity through ToString, and the other fields as they are. A
        /// null model throws on its first field access and is logged, so the recycled row keeps the
        /// values of its previous binding.
        /// </summary>
        public void BindData(ExportModel _item)
        {
            try
            {
                Item = _item;
                txtExportOrderNumberValue.Text = Item.OrderNo;
                txtExportOrderDateValue.Text = Item.OrderDate.ToString(Utility.DateFormat);
                txtExportOrderNameValue.Text = Item.LocaleCustomerName;
                // The village name goes under the address caption set in the constructor.
                txtExportOrderRegionValue.Text = Item.LocaleVillageName;
                txtExportProductItemValue.Text = Item.ProductQuantity.ToString();

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
