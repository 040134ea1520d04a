/*
 * Lists market product prices in a RecyclerView, with a possible spinner row at the end.
 * GetItemViewType turns a final entry with MarketProductId 0 into a loader row, and every other
 * entry into a price row. The create and bind steps branch on the same type, so each holder cast
 * matches. UpdateItem replaces the list and redraws everything. Tapping a price row opens
 * MarketPriceDetailsActivity for that product's id.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content.Res;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.MarketPrice;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.LocalizeStrings;

namespace CalleRix.Droid.Adapter.MarketPrice
{
    public class MarketPriceAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// The activity is passed to holders for fonts and for starting the details screen.
        /// </summary>
        Android.App.Activity _context;
        /// <summary>
        /// The caller's list reference itself. ItemCount reads it directly, so it must not be null.
        /// </summary>
        List<MarketProduct> _lstMarketPrice;
        /// <summary>
        /// Type codes shared by GetItemViewType, OnCreateViewHolder and OnBindViewHolder.
        /// </summary>
        private static readonly int LAYOUT_LOADER = 0;
        private static readonly int LAYOUT_LIST = 1;
        public MarketPriceAdapter(Android.App.Activity context, List<MarketProduct> lstMarketPrice)
        {
            try
            {
                _context = context;
                _lstMarketPrice = lstMarketPrice;
            }
            catch (Exception ex)
            {
                ex.LogException();
                }
        }

        /// <summary>
        /// Includes the trailing loader entry when one is present.
        /// </summary>
        public override int ItemCount => _lstMarketPrice.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // The type is derived again from the position so the holder cast agrees with how
                // the holder was created.
                int viewType = GetItemViewType(position);
                if (viewType == LAYOUT_LIST)
                {
                    ((MarketPriceViewHolder)holder).BindData(_lstMarketPrice[position]);
                }
                else if (viewType == LAYOUT_LOADER)
                {
                    ((MarketPriceListLoadViewHolder)holder).lnrLoader.Visibility = ViewStates.Visible;
                }


            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        public override int GetItemViewType(int position)
        {
            // Example: with 10 products, position 9 is a loader when its MarketProductId is 0. A 0
            // id elsewhere is drawn as a normal price row.
            if (position == _lstMarketPrice.Count - 1 && _lstMarketPrice[position].MarketProductId == 0)
            {
                return LAYOUT_LOADER;
            }

            return LAYOUT_LIST;
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MarketPriceAdapter_List, parent, false);
                return new MarketPriceViewHolder(itemView, _context);
            }
            else if (viewType == LAYOUT_LOADER)
            {
                View itemLoaderView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.LoaderLayout_List, parent, false);
                return new MarketPriceListLoadViewHolder(itemLoaderView, _context);
            }
            // Not reached, since only 0 and 1 are ever returned as types.
            return null;
        }

        public void UpdateItem(List<MarketProduct> lstMarketPrice)
        {
            try
            {
                // Replacing the reference and calling NotifyDataSetChanged rebinds every visible
                // row.
                _lstMarketPrice = lstMarketPrice;
                this.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
    /// <summary>
    /// Looks up all text views once, gives the Minimum and Maximum labels their localized text,
    /// sets fonts, and wires the tap. BindData fills the per-product values.
    /// </summary>
    public class MarketPriceViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        /// <summary>
        /// The product last bound. The click handler reads its MarketProductId, so a tap before
        /// binding throws and is only logged.
        /// </summary>
        MarketProduct Item;
        public Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout { get; set; }
        public LinearLayout lnrMarketList { get; set; }
        public TextView txtItemName { get; set; }
        public TextView txtMarketDate { get; set; }
        public TextView txtMinimumTitle { get; set; }
        public TextView txtMinimumValue { get; set; }
        public TextView txtMaximumTitle { get; set; }
        public TextView txtMaximumValue { get; set; }
        public TextView txtUnitValue { get; set; }
        public TextView txtTalukaName { get; set; }
        public MarketPriceViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                materialRippleLayout = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                lnrMarketList = view.FindViewById<LinearLayout>(Resource.Id.lnrMarketList);
                txtItemName = view.FindViewById<TextView>(Resource.Id.txtItemName);
                txtMarketDate = view.FindViewById<TextView>(Resource.Id.txtMarketDate);
                txtMinimumTitle = view.FindViewById<TextView>(Resource.Id.txtMinimumTitle);
                txtMinimumValue = view.FindViewById<TextView>(Resource.Id.txtMinimumValue);
                txtMaximumTitle = view.FindViewById<TextView>(Resource.Id.txtMaximumTitle);
                txtMaximumValue = view.FindViewById<TextView>(Resource.Id.txtMaximumValue);
                txtUnitValue = view.FindViewById<TextView>(Resource.Id.txtUnitValue);
                txtTalukaName = view.FindViewById<TextView>(Resource.Id.txtTalukaName);

                // These titles are the same on every row, so they are set once per holder instead
                // of in BindData.
                txtMinimumTitle.Text = LocalizationResources.MarketPrice_Minimum;
                txtMaximumTitle.Text = LocalizationResources.MarketPrice_Maximum;

                txtItemName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtMarketDate.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtMinimumTitle.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtMinimumValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtMaximumTitle.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtMaximumValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtUnitValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtTalukaName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);

                // The detach then attach ensures the handler is subscribed once.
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
                Intent intent = new Intent(_context, typeof(MarketPriceDetailsActivity));
                // The "MarketProductId" key must match what MarketPriceDetailsActivity reads.
                intent.PutExtra("MarketProductId", Item.MarketProductId);
                // ClearTop brings an existing details screen forward and finishes anything above
                // it, rather than opening a duplicate.
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(MarketProduct _item)
        {
            try
            {
                Item = _item;

                txtItemName.Text = Item.LocaleName;
                // The date is formatted with the shared Utility.DateFormat so it matches other
                // screens.
                txtMarketDate.Text = Item.MarketDate.ToString(Utility.DateFormat);
                // Each price renders as the localized rupee symbol, a space, then the locale price
                // value as stored.
                txtMinimumValue.Text = string.Format("{0} {1}", LocalizeStrings.LocalizationResources.MarketPrice_RupeesSymbol, Item.LocaleMinPrice);
                txtMaximumValue.Text = string.Format("{0} {1}", LocalizeStrings.LocalizationResources.MarketPrice_RupeesSymbol, Item.LocaleMaxPrice);
                txtUnitValue.Text = Item.LocaleUnitName;
                txtTalukaName.Text = Item.LocaleTalukaName;

            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Spinner row used when the last product has id 0. It is tinted with the top bar colour, and
    /// its container is made visible on bind.
    /// </summary>
    public class MarketPriceListLoadViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }

        public MarketPriceListLoadViewHolder(View view, Android.App.Activity context) : base(view)
        {

            try
            {
                _context = context;
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressbar);
                progressBarCircular.IndeterminateTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

    }
}
