/*
 * Lists import statuses as toggleable filter rows inside FilterRequestStatusActivity. The adapter
 * passes each row's model and position to RequestStatusFilterListHolder.BindData, which draws a
 * tinted check or a plain plus depending on IsSelected. A tap adds the model to the activity's
 * lstSelectedImportFilter, or removes it by Status, then asks the activity to redraw that position
 * through UpdateSelectedItem. The holder never changes IsSelected itself. The Activity passed in
 * must be a FilterRequestStatusActivity; with any other activity, taps throw and are only logged.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class FilterRequestStatusAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _context;
        List<ImportListModel> _lstCategory;

        public FilterRequestStatusAdapter(Android.App.Activity context, List<ImportListModel> lstCategory)
        {
            try
            {
                _context = context;
                _lstCategory = lstCategory;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The list must be non-null, since Count is read without a null check.
        /// </summary>
        public override int ItemCount => _lstCategory.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var viewHolder = holder as RequestStatusFilterListHolder;
                // The position is handed to the holder so that a tap can report back which row
                // changed.
                viewHolder.BindData(_lstCategory[position], position);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.pickup_item, parent, false);
            return new RequestStatusFilterListHolder(itemView, _context);
        }

        public void UpdateItem(List<ImportListModel> lstCategory)
        {
            try
            {
                // Stores the caller's list reference and rebinds every visible row.
                _lstCategory = lstCategory;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }


    /// <summary>
    /// Holds one filter row. The stored position is what the click handler reports to the activity,
    /// so it is refreshed on every bind.
    /// </summary>
    public class RequestStatusFilterListHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;

        public LinearLayout lnrCategory { get; set; }
        public ImageView checkCategory { get; set; }
        public TextView txtCategoryName { get; set; }

        ImportListModel Item;
        int position;

        public RequestStatusFilterListHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrCategory = view.FindViewById<LinearLayout>(Resource.Id.lnrPickUpItem);
                checkCategory = view.FindViewById<ImageView>(Resource.Id.checkItem);
                txtCategoryName = view.FindViewById<TextView>(Resource.Id.txtItemName);


                txtCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                lnrCategory.Click -= LnrCategory_Click;
                lnrCategory.Click += LnrCategory_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// A selected row is removed by matching Status rather than by reference, so an entry with
        /// an equal Status is found even if it is another instance. Only the first match is
        /// removed, and an index of -1 (no match) is skipped. An unselected row is appended with no
        /// duplicate check.
        /// </summary>
        private void LnrCategory_Click(object sender, EventArgs e)
        {
            try
            {
                if (Item.IsSelected) {

                    int index = (_context as Activity.Dealer.FilterRequestStatusActivity).lstSelectedImportFilter.FindIndex(x => x.Status.Equals(Item.Status));
                    if (index != -1) {
                        (_context as Activity.Dealer.FilterRequestStatusActivity).lstSelectedImportFilter.RemoveAt(index);
                    }

                } else {
                    (_context as Activity.Dealer.FilterRequestStatusActivity).lstSelectedImportFilter.Add(Item);
                }
                (_context as Activity.Dealer.FilterRequestStatusActivity).UpdateSelectedItem(position);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(ImportListModel _item, int _position)
        {
            try
            {
                Item = _item;
                position = _position;
                txtCategoryName.Text = Item.Name;

                // Each branch sets icon, tint, font and colour, so a recycled holder carries no
                // styling from a row in the other state. Selected rows get the primary colour and
                // medium font; unselected rows get the subheading colour and regular font.
                if (Item.IsSelected)
                {
                    checkCategory.SetImageResource(Resource.Drawable.selected_green);
                    checkCategory.SetColorFilter(new Color(ContextCompat.GetColor(_context, Resource.Color.primaryColor)));
                    txtCategoryName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                    txtCategoryName.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.primaryColor)));
                }
                else
                {
                    checkCategory.SetImageResource(Resource.Drawable.plus);
                    checkCategory.ClearColorFilter();
                    txtCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                    txtCategoryName.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.subHeadingColor)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
    }
}
