/*
 * Builds a dealer's available-stock list for a RecyclerView with up to three row kinds: an
 * optional header holding a pager of composite-product possibilities, category key rows and
 * individual stock cards. AvailableStockAdapter picks each row's kind from whether the header list
 * is non-empty and from each dealer product's Key. OnCreateViewHolder builds the matching holder
 * and OnBindViewHolder hands it its data. When the header list has entries, every dealer product
 * moves down one position, so both GetItemViewType and OnBindViewHolder subtract one from the
 * position. UpdateItem swaps in new lists and redraws every row.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using Newtonsoft.Json;
using Square.Picasso;

namespace CalleRix.Droid.Adapter.Dealer
{
    /// <summary>
    /// Keeps references to the caller's two lists rather than copies, so the header count and
    /// product count it reads must match what RecyclerView was last told about.
    /// </summary>
    public class AvailableStockAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _context;

        /// <summary>
        /// View type codes shared by GetItemViewType, OnCreateViewHolder and OnBindViewHolder: 0 is
        /// the composite-product header, 1 a category key row, 2 a stock card.
        /// </summary>
        public static int View_CompositeProduct_Header = 0;
        public static int ITEM_Type_AvailableProductKey = 1;
        public static int Item_Type_AvailableStock = 2;

        private List<CompositeProductStockPossibilityModel> _lstCompositeProductHeader;
        private List<DealerProductModel> _lstDealerProduct;

        public AvailableStockAdapter(Android.App.Activity context, List<CompositeProductStockPossibilityModel> lstCompositeProductHeader, List<DealerProductModel> lstDealerProduct)
        {
            try
            {
                _context = context;

                _lstCompositeProductHeader = lstCompositeProductHeader;
                _lstDealerProduct = lstDealerProduct;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Counts one extra row for the header when header entries exist; the added 1 is the value
        /// of ITEM_Type_AvailableProductKey. Example: 2 header entries and 5 dealer products give 6
        /// rows, while no header entries give 5 rows.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (_lstCompositeProductHeader.Count > 0)
                    return _lstDealerProduct.Count + ITEM_Type_AvailableProductKey;
                else
                    return _lstDealerProduct.Count;
            }
        }
        /// <summary>
        /// Position 0 is the header only when the header list is non-empty; otherwise every
        /// position maps to a dealer product, offset by one when a header exists. A product whose
        /// Key equals DealerCellKey.AvailableStockKey becomes a key row, anything else a stock
        /// card. Example: with a header, position 3 reads _lstDealerProduct[2].
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (_lstCompositeProductHeader.Count > 0)
            {
                if (position == 0)
                    return View_CompositeProduct_Header;
                else if (_lstDealerProduct[position - 1].Key == DealerCellKey.AvailableStockKey)
                    return ITEM_Type_AvailableProductKey;
                else
                    return Item_Type_AvailableStock;
            }
            else
            {
                if (_lstDealerProduct[position].Key == DealerCellKey.AvailableStockKey)
                    return ITEM_Type_AvailableProductKey;
                else
                    return Item_Type_AvailableStock;
            }
        }

        /// <summary>
        /// Recomputes the row type and applies the same one-position offset as GetItemViewType, so
        /// the holder cast matches the holder OnCreateViewHolder built for that type; any
        /// exception, a failed cast included, is logged and the row is left unbound.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var type = GetItemViewType(position);

                if (_lstCompositeProductHeader.Count > 0)
                {
                    // The header holder receives the whole header list rather than a single item.
                    if (type == View_CompositeProduct_Header)
                    {
                        ((KitsPossibilityHeaderHolder)holder).BindData(_lstCompositeProductHeader);
                    }
                    else if (type == ITEM_Type_AvailableProductKey)
                    {
                        ((AvailableProductViewHolder)holder).BindData(_lstDealerProduct[position -1]);
                    }
                    else if (type == Item_Type_AvailableStock)
                    {
                         ((AvailableStockListViewHolder)holder).BindData(_lstDealerProduct[position-1]);
                    }
                }
                else
                {
                    // There is no header branch here because, without header entries,
                    // GetItemViewType never returns View_CompositeProduct_Header.
                    if (type == ITEM_Type_AvailableProductKey)
                    {
                        ((AvailableProductViewHolder)holder).BindData(_lstDealerProduct[position]);
                    }
                    else if (type == Item_Type_AvailableStock)
                    {
                        ((AvailableStockListViewHolder)holder).BindData(_lstDealerProduct[position]);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Inflates a different layout per view type and passes the activity to each holder for
        /// fonts and resources; the null return is reached only by a type other than the three that
        /// GetItemViewType produces.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == View_CompositeProduct_Header)
            {
                View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.compositeKitsPossibilityItem, parent, false);
                return new KitsPossibilityHeaderHolder(view, _context);
            }
            else if (viewType == ITEM_Type_AvailableProductKey)
            {
                View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.availablestockdealerkey, parent, false);
                return new AvailableProductViewHolder(view, _context);
            }
            else if (viewType == Item_Type_AvailableStock)
            {
                View view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.availablestockdealeritem, parent, false);
                return new AvailableStockListViewHolder(view, _context);
            }
            return null;
        }

        /// <summary>
        /// Replaces both list references and redraws all rows; because the header's presence drives
        /// the position offset, both lists are passed together so the count and the offsets agree.
        /// </summary>
        public void UpdateItem(List<CompositeProductStockPossibilityModel> lstCompositeProductHeader, List<DealerProductModel> lstDealerProduct)
        {
            try
            {
                _lstCompositeProductHeader = lstCompositeProductHeader;
                _lstDealerProduct = lstDealerProduct;

                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }

    /// <summary>
    /// Header row showing a kit-possibility title and description above a ViewPager of
    /// composite-product pages.
    /// </summary>
    public class KitsPossibilityHeaderHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        private List<CompositeProductStockPossibilityModel> _lstCompositeProduct;
        BannerKitsPossibilityFragmentAdapter bannerKitsPossibilityFragmentAdapter;

        public LinearLayout lnrKitPossibilityMain { get; set; }
        public TextView txtKitPossibilityTitle { get; set; }
        public TextView txtKitPossibilityDescription { get; set; }
        public ViewPager kitsViewPager { get; set; }

        /// <summary>
        /// Looks up the header views, applies fonts and sets the localized title and description
        /// once, since these texts do not depend on the bound data.
        /// </summary>
        public KitsPossibilityHeaderHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                lnrKitPossibilityMain = view.FindViewById<LinearLayout>(Resource.Id.lnrKitPossibilityMain);
                txtKitPossibilityTitle = view.FindViewById<TextView>(Resource.Id.txtKitPossibilityTitle);
                txtKitPossibilityDescription = view.FindViewById<TextView>(Resource.Id.txtKitPossibilityDescription);
                kitsViewPager = view.FindViewById<ViewPager>(Resource.Id.kitsViewPager);

                txtKitPossibilityTitle.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtKitPossibilityDescription.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                txtKitPossibilityTitle.Text = CalleRix.LocalizeStrings.LocalizationResources.AvailableStock_KitPossibility;
                txtKitPossibilityDescription.Text = CalleRix.LocalizeStrings.LocalizationResources.AvailableStock_KitPossibilityDescription;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Creates a fresh pager adapter on every bind from the activity's SupportFragmentManager,
        /// so the activity given at construction must be a MainActivity; otherwise the member
        /// access throws and the catch logs it.
        /// </summary>
        public void BindData(List<CompositeProductStockPossibilityModel> lstCompositeProduct)
        {
            try
            {
                _lstCompositeProduct = lstCompositeProduct;

                if (_lstCompositeProduct.Count > 0)
                {
                    bannerKitsPossibilityFragmentAdapter = new BannerKitsPossibilityFragmentAdapter((_context as MainActivity).SupportFragmentManager);
                    kitsViewPager.Adapter = bannerKitsPossibilityFragmentAdapter;

                    lnrKitPossibilityMain.Visibility = ViewStates.Gone;
                    txtKitPossibilityTitle.Visibility = ViewStates.Gone;
                    txtKitPossibilityDescription.Visibility = ViewStates.Gone;
                    kitsViewPager.Visibility = ViewStates.Gone;

                    // With more than one page, 8 dp padding on both sides and clip-to-padding
                    // turned off let neighbouring pages show at the edges; a single page gets only
                    // 4 dp on the right. Both branches then load the same list into the pager
                    // adapter.
                    if (_lstCompositeProduct.Count > 1)
                    {
                        kitsViewPager.SetClipToPadding(false);
                        kitsViewPager.SetPadding(Utils.DpToPixels(8), 0, Utils.DpToPixels(8), 0);
                        kitsViewPager.PageMargin = Utils.DpToPixels(8);

                        bannerKitsPossibilityFragmentAdapter.SetProductItems(_lstCompositeProduct);
                    }
                    else
                    {
                        kitsViewPager.SetClipToPadding(false);
                        kitsViewPager.SetPadding(Utils.DpToPixels(8), 0, Utils.DpToPixels(4), 0);
                        kitsViewPager.PageMargin = Utils.DpToPixels(8);

                        bannerKitsPossibilityFragmentAdapter.SetProductItems(_lstCompositeProduct);
                    }
                }
                else
                {
                    // For an empty header list, only the outer container is hidden.
                    lnrKitPossibilityMain.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Category key row that shows a dealer product's localized category name as a heading.
    /// </summary>
    public class AvailableProductViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        private DealerProductModel Item;

        public TextView txtAvailableProductTitle { get; set; }
        public AvailableProductViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                txtAvailableProductTitle = view.FindViewById<TextView>(Resource.Id.txtAvailableProductTitle);

                txtAvailableProductTitle.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                // The title is hidden at creation, and BindData changes only its text, not its
                // visibility.
                txtAvailableProductTitle.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(DealerProductModel _item)
        {
            try
            {
                Item = _item;

                txtAvailableProductTitle.Text = Item.LocaleCategoryName;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Stock card row showing a product image, the localized product and category names and a stock
    /// count badge.
    /// </summary>
    public class AvailableStockListViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        private DealerProductModel Item;

        public Android.Support.V7.Widget.CardView cardAvailableStock { get; set; }
        public ImageView imgAvailableProduct { get; set; }
        public TextView txtAvailableProductName { get; set; }
        public TextView txtAvailableCategoryName { get; set; }
        public TextView txtAvailableStockCount { get; set; }

        public AvailableStockListViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                cardAvailableStock = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.cardAvailableStock);
                imgAvailableProduct = view.FindViewById<ImageView>(Resource.Id.imgAvailableProduct);
                txtAvailableProductName = view.FindViewById<TextView>(Resource.Id.txtAvailableProductName);
                txtAvailableCategoryName = view.FindViewById<TextView>(Resource.Id.txtAvailableCategoryName);
                txtAvailableStockCount = view.FindViewById<TextView>(Resource.Id.txtAvailableStockCount);

                txtAvailableProductName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtAvailableCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtAvailableStockCount.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // Gives the stock count a custom background drawable built from the dealer primary
                // colour and the app primary colour.
                txtAvailableStockCount.Background = DrawableUtils.CustomDrawable(new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.colorPrimaryDealer)), 0, 1, new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.colorPrimary)), true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(DealerProductModel _item)
        {
            try
            {
                Item = _item;

                // With an image URL, the image view is fixed at 60 dp square and a resized URL is
                // requested for those same pixel sizes, with the default_product drawable passed
                // along; without a URL, default_product is shown directly.
                if (!string.IsNullOrEmpty(Item.ImageUrl))
                {
                    var layoutsParams = (RelativeLayout.LayoutParams)imgAvailableProduct.LayoutParameters;
                    layoutsParams.Height = Helper.Utils.DpToPixels(60);
                    layoutsParams.Width = Helper.Utils.DpToPixels(60);
                    imgAvailableProduct.LayoutParameters = layoutsParams;
                    Helper.Utils.SetRemoteImage(imgAvailableProduct, Utility.GetResizeImageURL(Item.ImageUrl, layoutsParams.Width, layoutsParams.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.default_product));
                }
                else
                {
                    imgAvailableProduct.SetImageResource(Resource.Drawable.default_product);
                }

                txtAvailableProductName.Text = Item.LocaleProductName;
                txtAvailableCategoryName.Text = Item.LocaleCategoryName;

                // A count of three or more characters gets a 35 dp square badge and 13 sp text.
                // Example: 120 becomes "120", length 3, so the badge grows; 99 has length 2 and
                // keeps the layout's size.
                if (Item.DealerAvailableStock.ToString().Length > 2)
                {
                    var layoutsParams = (RelativeLayout.LayoutParams)txtAvailableStockCount.LayoutParameters;
                    layoutsParams.Height = Helper.Utils.DpToPixels(35);
                    layoutsParams.Width = Helper.Utils.DpToPixels(35);
                    txtAvailableStockCount.LayoutParameters = layoutsParams;
                    txtAvailableStockCount.TextSize = 13;
                    txtAvailableStockCount.Text = Item.DealerAvailableStock.ToString();
                }
                else
                {
                    txtAvailableStockCount.Text = Item.DealerAvailableStock.ToString();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
