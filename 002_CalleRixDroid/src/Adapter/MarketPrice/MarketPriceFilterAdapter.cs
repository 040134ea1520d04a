/*
 * Builds a category filter list: a header row, one selectable row per category, and a footer row.
 * Position 0 is the header, positions 1 to Count are categories read at index position − 1, and
 * Count + 1 is the footer. Tapping a category adds or removes it in the hosting
 * MarketPriceFilterActivity's lstSelectedMarketPriceFilter. It then asks that activity to refresh
 * the row through UpdateSelectedItem. Each row's checked look comes only from the product's
 * IsSelected flag at bind time.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Content.Res;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.MarketPrice;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using CalleRix.LocalizeStrings;

namespace CalleRix.Droid.Adapter.MarketPrice
{
    public class MarketPriceFilterAdapter : RecyclerView.Adapter
    {
        Android.App.Activity _context;
        /// <summary>
        /// The caller's category list. Its count sets where the footer sits.
        /// </summary>
        List<CalleRix.Models.MarketProduct> _lstCategory;
        /// <summary>
        /// Row type codes. ITEM_HISTORY's value 2 is also used as the number of extra rows in
        /// ItemCount.
        /// </summary>
        private static int View_Header = 0;
        private static int ITEM_CATEGORY = 1;
        private static int ITEM_HISTORY = 2;
        public MarketPriceFilterAdapter(Android.App.Activity context, List<CalleRix.Models.MarketProduct> lstCategory)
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
        /// Adds the header and footer rows. With 3 categories this gives 5 rows: header at 0,
        /// categories at 1–3, footer at 4. Changing ITEM_HISTORY's value would change this count.
        /// </summary>
        public override int ItemCount => _lstCategory.Count + ITEM_HISTORY;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                int viewType = GetItemViewType(position);
                if (viewType == View_Header)
                {
                    ((MarketPriceFilterHeaderHolder)holder).BindData();
                }
                else if (viewType == ITEM_CATEGORY)
                {
                    ((MarketPriceFilterListHolder)holder).BindData(_lstCategory[position - 1], position);
                }
                else if (viewType == ITEM_HISTORY)
                {
                    ((MarketPriceFilterFooterHolder)holder).BindData(position);
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        public override int GetItemViewType(int position)
        {
            if (position == 0)
            {
                return View_Header;
            }
            else if (position == _lstCategory.Count + 1)
            {
                return ITEM_HISTORY;
            }
            else
            {
                return ITEM_CATEGORY;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == View_Header)
            {
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MarketPriceListHeaderLayout, parent, false);
                return new MarketPriceFilterHeaderHolder(itemView, _context);
            }
            else if (viewType == ITEM_CATEGORY)
            {
                View itemView1 = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MarketPriceFilterListHolder, parent, false);
                return new MarketPriceFilterListHolder(itemView1, _context);
            }
            else if (viewType == ITEM_HISTORY)
            {
                View itemView1 = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MarketPriceFilterFooter, parent, false);
                return new MarketPriceFilterFooterHolder(itemView1, _context);
            }
            return null;
        }
        public void UpdateItem(List<CalleRix.Models.MarketProduct> lstCategory)
        {
            try
            {
                _lstCategory = lstCategory;
                this.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
    /// <summary>
    /// The header text and font are fixed in the constructor, so there is nothing to bind per row.
    /// </summary>
    public class MarketPriceFilterHeaderHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        public TextView txtCategory { get; set; }
        public MarketPriceFilterHeaderHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                txtCategory = view.FindViewById<TextView>(Resource.Id.txtCategory);
                txtCategory.Text = LocalizationResources.Filter_Category;
                txtCategory.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public void BindData()
        {

        }
    }
    /// <summary>
    /// One category row. BindData stores the product and its adapter position for the tap handler,
    /// and sets the checked or unchecked look.
    /// </summary>
    public class MarketPriceFilterListHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        MarketProduct Item;
        /// <summary>
        /// The adapter position from BindData, not the list index. The tap handler subtracts 1.
        /// </summary>
        int position;
        public LinearLayout lnrCategory { get; set; }
        public ImageView checkCategory { get; set; }
        public TextView txtCategoryName { get; set; }
        public MarketPriceFilterListHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrCategory = view.FindViewById<LinearLayout>(Resource.Id.lnrCategory);
                checkCategory = view.FindViewById<ImageView>(Resource.Id.checkCategory);
                txtCategoryName = view.FindViewById<TextView>(Resource.Id.txtCategoryName);
                txtCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                // Removing first keeps a single handler subscribed.
                lnrCategory.Click -= LnrCategory_Click;
                lnrCategory.Click += LnrCategory_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void LnrCategory_Click(object sender, EventArgs e)
        {
            try
            {
                // The handler only edits the activity's selection list. It does not change
                // Item.IsSelected, and the row's look changes only when it is bound again.
                if (Item.IsSelected)
                {
                    // This local position shadows the field. It is an index into the selection
                    // list, while this.position below is the field. The cast needs the host to be
                    // MarketPriceFilterActivity; any other host gives null, and the exception is
                    // only logged.
                    int position = (_context as MarketPriceFilterActivity).lstSelectedMarketPriceFilter.FindIndex(x => x.CategoryId.Equals(Item.CategoryId));
                    // FindIndex returns −1 when no entry has this CategoryId, and then nothing is
                    // removed. Otherwise only the first match is removed.
                    if (position > -1)
                    {
                        (_context as MarketPriceFilterActivity).lstSelectedMarketPriceFilter.RemoveAt(position);
                    }
                }
                else
                {
                    (_context as MarketPriceFilterActivity).lstSelectedMarketPriceFilter.Add(Item);
                }

                (_context as MarketPriceFilterActivity).UpdateSelectedItem(this.position - 1);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(MarketProduct _item, int _position)
        {
            try
            {
                Item = _item;
                position = _position;
                txtCategoryName.Text = Item.LocaleCategoryName;

                // Both branches set the icon, tint, font and colour, so a recycled holder never
                // keeps the previous row's state.
                if (Item.IsSelected)
                {
                    checkCategory.SetImageResource(Resource.Drawable.checkbox_default);
                    checkCategory.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.colorRed)));
                    txtCategoryName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                    txtCategoryName.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.colorRed)));
                }
                else
                {
                    checkCategory.SetImageResource(Resource.Drawable.checkbox_blank);
                    // The blank box drops the red tint from a previously selected row.
                    checkCategory.ClearColorFilter();
                    txtCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                    txtCategoryName.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.colorFilterPrice)));
                }


            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }
}
