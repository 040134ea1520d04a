/*
 * Shows products in a RecyclerView in three kinds of row: each composite product gets its own card
 * row, all non-composite products share one nested two-column grid row, and a last row whose Id is
 * 0 becomes a loading footer. ItemCount, GetRows and GetItemViewType each recompute the same row
 * list from _lstProduct on every call. That list holds the composite items in list order, with the
 * first non-composite item standing in for the grid at its own place. OnCreateViewHolder builds a
 * holder per view type and OnBindViewHolder fills it. UpdateItem swaps the list and redraws all
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Product;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using Object = Java.Lang.Object;

namespace CalleRix.Droid.Adapter.Product
{
    public class ProductAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Activity passed to every holder for fonts, screen metrics, drawables and starting detail
        /// screens.
        /// </summary>
        private Android.App.Activity _context;

        private List<ProductModel> _lstProduct;

        /// <summary>
        /// View type codes returned by GetItemViewType and matched in OnCreateViewHolder and
        /// OnBindViewHolder: loading footer, single product card, nested grid.
        /// </summary>
        private static readonly int LAYOUT_FOOTER = 0;
        private static readonly int LAYOUT_LIST = 1;
        private static readonly int LAYOUT_GRID = 2;


        /// <summary>
        /// Stores the list reference as given, so rows and counts are recomputed from it on each
        /// call, but the view only redraws after a notify such as the one in UpdateItem.
        /// </summary>
        public ProductAdapter(Android.App.Activity context, List<ProductModel> lstProduct)
        {
            try
            {
                _context = context;
                _lstProduct = lstProduct;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Matches the length of GetRows: every composite product, plus one row for the whole
        /// non-composite group if any exists. Example: [plain B, composite A, plain D, composite C]
        /// gives 2 + 1 = 3 rows.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (_lstProduct.Where(x => !x.IsComposite).ToList().Count > 0)
                {
                    return _lstProduct.Where(x => x.IsComposite).ToList().Count + 1;
                }
                else
                {
                    return _lstProduct.Where(x => x.IsComposite).ToList().Count;

                }
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // Dispatches on the type GetItemViewType reports, so each cast below matches the
                // holder OnCreateViewHolder built for that type; a mismatched cast gives null and
                // the bind ends in the catch.
                var layoutType = GetItemViewType(position);

                if (layoutType == LAYOUT_LIST)
                {
                    var _viewHolder = holder as ProductListViewHolder;

                    // Position indexes the derived rows, not _lstProduct: in the example, rows are
                    // [B, A, C], so position 2 binds C, which sits at index 3 of _lstProduct.
                    _viewHolder.BindData(GetRows()[position], position);
                }
                else if (layoutType == LAYOUT_GRID)
                {
                    var _viewHolder = holder as ProductGridViewHolder;

                    // The grid row receives every non-composite product, not only the one standing
                    // in for it, so in the example it shows B and D.
                    _viewHolder.BindData(_lstProduct.Where(x => !x.IsComposite).ToList());

                }
                else if (layoutType == LAYOUT_FOOTER)
                {
                    var _viewHolder = holder as ProductLoadViewHolder;

                    // The footer carries no product data; binding it only makes the loader
                    // visible.
                    _viewHolder.lnrLoader.Visibility = ViewStates.Visible;
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Keeps list order, so the grid row lands where the first non-composite product appears;
        /// in the example, [B, A, D, C] becomes [B, A, C] with the grid at position 0. With no
        /// non-composite products firstGrid is null and only composites remain.
        /// </summary>
        private List<ProductModel> GetRows()
        {
            var firstGrid = _lstProduct.FirstOrDefault(x => !x.IsComposite);
            return _lstProduct.Where(x => x.IsComposite || x == firstGrid).ToList();
        }

        public override int GetItemViewType(int position)
        {
            var rows = GetRows();
            // The last row is treated as the loading footer only when its Id is 0, whether
            // composite or not. Example: appending a composite with Id 0 to the example list gives
            // rows [B, A, C, X], and position 3 becomes the footer.
            if (position == rows.Count - 1 && rows[position].Id == 0)

            {
                return LAYOUT_FOOTER;
            }
            else
            {
                // Any non-composite row reaching here is the item standing in for the grid.
                if (rows[position].IsComposite)
                {
                    return LAYOUT_LIST;
                }
                else
                {
                    return LAYOUT_GRID;
                }
            }
        }

        /// <summary>
        /// Each layout is inflated without attaching it to the parent, since RecyclerView attaches
        /// the view itself. Null is returned only for a type GetItemViewType does not produce.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                View itemView = LayoutInflater.FromContext(parent.Context).
                            Inflate(Resource.Layout.ListItemProduct, parent, false);

                return new ProductListViewHolder(itemView, _context);
            }
            else if (viewType == LAYOUT_FOOTER)
            {
                View itemView = LayoutInflater.FromContext(parent.Context).
                         Inflate(Resource.Layout.LoadMoreItemLoader, parent, false);

                return new ProductLoadViewHolder(itemView, _context);
            }
            else if (viewType == LAYOUT_GRID)
            {
                View itemView = LayoutInflater.FromContext(parent.Context).
                         Inflate(Resource.Layout.ListItemProductGrid, parent, false);

                return new ProductGridViewHolder(itemView, _context);
            }

            return null;
        }

        /// <summary>
        /// Replaces the whole list and redraws every row; on rebind the grid row hands the new
        /// non-composite set to its nested adapter.
        /// </summary>
        public void UpdateItem(List<ProductModel> lstProduct)
        {
            try
            {
                _lstProduct = lstProduct;
                NotifyDataSetChanged();

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Holder for the grid row: a nested RecyclerView laid out as a vertical two-column grid.
    /// </summary>
    public class ProductGridViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
   

        private List<ProductModel> Item;

        public RecyclerView recyclerViewProductGrid { get; set; }

        ProductGridListAdapter productGridListAdapter;

        public ProductGridViewHolder(View itemView, Android.App.Activity context) : base(itemView)
        {
            try
            {
                _context = context;

                recyclerViewProductGrid = itemView.FindViewById<RecyclerView>(Resource.Id.recyclerViewProductGrid);

                var  gridLayoutManager = new GridLayoutManager(_context,2);
                gridLayoutManager.Orientation = GridLayoutManager.Vertical;
                recyclerViewProductGrid.SetLayoutManager(gridLayoutManager);
                recyclerViewProductGrid.SetItemAnimator(new DefaultItemAnimator());
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        public void BindData(List<ProductModel> _item)
        {
            try
            {
                Item = _item;

                // The nested adapter is created on the first bind and reused afterwards, so
                // recycling this holder only swaps the data instead of resetting the nested list.
                if (productGridListAdapter == null)
                {
                    productGridListAdapter = new ProductGridListAdapter(_context, Item);

                    recyclerViewProductGrid.SetAdapter(productGridListAdapter);
                }
                else
                {
                    productGridListAdapter.UpdateItem(Item);
                }

            }
            catch (Exception ex)

            {
                ex.LogException();
            }
        }

    }

    /// <summary>
    /// Card row for one composite product; tapping it opens that product's details.
    /// </summary>
    public class ProductListViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;

        public CardView lnrListProduct { get; set; }
        public Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout { get; set; }
        public LinearLayout rltMain { get; set; }

        public ImageView
                imgVideoPremium{ get; set; }
        public TextView txtPremiumKit { get; set; }
        public ImageView imgProduct { get; set; }
        public ImageView imgVideo { get; set; }
        public TextView txtProductName { get; set; }
        public TextView txtCategoryName { get; set; }
        public TextView txtOldPrice { get; set; }
        public TextView txtNewPrice { get; set; }
        public TextView txtPercentageOff { get; set; }

        private ProductModel Item;
        private int position;

        public ProductListViewHolder(View itemView, Android.App.Activity context) : base(itemView)
        {
            try
            {
                _context = context;

                lnrListProduct = itemView.FindViewById<CardView>(Resource.Id.lnrListProduct);
                materialRippleLayout = itemView.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                rltMain = itemView.FindViewById<LinearLayout>(Resource.Id.rltMain);

                txtPremiumKit = itemView.FindViewById<TextView>(Resource.Id.txtPremiumKit);

                imgProduct = itemView.FindViewById<ImageView>(Resource.Id.imgProduct);
                imgVideoPremium = itemView.FindViewById<ImageView>(Resource.Id.imgVideoPremium);
                imgVideo = itemView.FindViewById<ImageView>(Resource.Id.imgVideo);

                txtProductName = itemView.FindViewById<TextView>(Resource.Id.txtProductName);
                txtCategoryName = itemView.FindViewById<TextView>(Resource.Id.txtCategoryName);
                txtOldPrice = itemView.FindViewById<TextView>(Resource.Id.txtOldPrice);
                txtNewPrice = itemView.FindViewById<TextView>(Resource.Id.txtNewPrice);
                txtPercentageOff = itemView.FindViewById<TextView>(Resource.Id.txtPercentageOff);

                txtPremiumKit.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtProductName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOldPrice.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtNewPrice.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtPercentageOff.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                txtPremiumKit.Text = LocalizeStrings.LocalizationResources.Global_PremiumKit;

                // Sets the premium label size from the screen width in pixels: up to 1080 gives
                // 11sp and anything wider gives 13sp, so a 1440-pixel screen gets 13sp.
                DisplayMetrics displaymetrics = _context.Resources.DisplayMetrics;
                var width = displaymetrics.WidthPixels;
                if (width <= 720)
                {
                    txtPremiumKit.SetTextSize(ComplexUnitType.Sp, 11);
                }
                else if (width <= 1080)
                {
                    txtPremiumKit.SetTextSize(ComplexUnitType.Sp, 11);

                }
                else
                {
                    txtPremiumKit.SetTextSize(ComplexUnitType.Sp, 13);

                }

                // Removing before adding leaves exactly one handler attached even if this runs
                // again for the same view.
                materialRippleLayout.Click -= LnrListProduct_Click;
                materialRippleLayout.Click += LnrListProduct_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Reads Item at tap time, so it opens whichever product was bound last to this recycled
        /// holder. ClearTop brings an existing ProductDetailsActivity in the task to the front and
        /// finishes the activities above it.
        /// </summary>
        private void LnrListProduct_Click(object sender, EventArgs e)
        {
            try
            {

                Intent intent = new Intent(_context, typeof(ProductDetailsActivity));
                intent.PutExtra("ProductId", Item.Id);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Droid.Helper.Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Both branches set every visibility, because a recycled holder would otherwise keep the
        /// state of the product bound before.
        /// </summary>
        public void BindData(ProductModel _item, int _position)
        {
            try
            {
                Item = _item;

                // A premium product shows the kit label, a 120dp-high image inset 24dp on each
                // side and the premium video badge; a regular one gets a 170dp-high full-width
                // image and the plain video badge.
                if (Item.IsPremium)
                {
                    txtPremiumKit.Visibility = ViewStates.Visible;

                    if (!string.IsNullOrEmpty(Item.FileUrl))
                    {
                        // The cast requires the image's parent in ListItemProduct to be a
                        // RelativeLayout; otherwise it throws and the rest of the bind is skipped
                        // through the catch.
                        var layoutParams = (RelativeLayout.LayoutParams)imgProduct.LayoutParameters;
                        layoutParams.Height = Utils.DpToPixels(120);
                        layoutParams.Width = Utils.GetSystemWidth(_context);
                        layoutParams.LeftMargin = Utils.DpToPixels(24);
                        layoutParams.RightMargin = Utils.DpToPixels(24);

                        imgProduct.LayoutParameters = layoutParams;

                        // FileUrl decides whether to load, while the request uses ImageUrl resized
                        // to the pixel width and height just set, so the fetched image fits the
                        // view's box.
                        Utils.SetRemoteImage(imgProduct,
                                         Utility.GetResizeImageURL(Item.ImageUrl, layoutParams.Width, layoutParams.Height),
                                         false, false,
                                         ContextCompat.GetDrawable(_context, Resource.Drawable.ic_placeholder), 0, 0, 3, 0, null);

                    }
                    else
                    {
                        imgProduct.SetImageResource(Resource.Drawable.ic_placeholder);
                    }


         
                    if (!string.IsNullOrEmpty(Item.VideoUrl))
                    {
                        imgVideoPremium.Visibility = ViewStates.Visible;
                        imgVideo.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        imgVideo.Visibility = ViewStates.Gone;
                        imgVideoPremium.Visibility = ViewStates.Gone;
                    }

                }
                else
                {
                    txtPremiumKit.Visibility = ViewStates.Gone;

                    if (!string.IsNullOrEmpty(Item.FileUrl))
                    {
                        var layoutParams = (RelativeLayout.LayoutParams)imgProduct.LayoutParameters;
                        layoutParams.Height = Utils.DpToPixels(170);
                        layoutParams.Width = Utils.GetSystemWidth(_context);
                        imgProduct.LayoutParameters = layoutParams;

                        Utils.SetRemoteImage(imgProduct,
                                         Utility.GetResizeImageURL(Item.ImageUrl, layoutParams.Width, layoutParams.Height),
                                         false, false,
                                         ContextCompat.GetDrawable(_context, Resource.Drawable.ic_placeholder), 0, 0, 3, 0, null);

                    }
                    else
                    {
                        imgProduct.SetImageResource(Resource.Drawable.ic_placeholder);
                    }


                    if (!string.IsNullOrEmpty(Item.VideoUrl))
                    {
                        imgVideo.Visibility = ViewStates.Visible;
                        imgVideoPremium.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        imgVideo.Visibility = ViewStates.Gone;
                        imgVideoPremium.Visibility = ViewStates.Gone;

                    }

                }


                txtProductName.Text = Item.LocaleName;
                txtCategoryName.Text = Item.LocaleCategoryName;
                txtNewPrice.Text = string.Format(LocalizeStrings.LocalizationResources.Global_Desc, Item.Price);

                // Only the exact string "0" hides the old price and the percentage. Any other
                // value, such as "15", shows the old price struck through and "15% off".
                if (Item.DiscountInPerc != "0")
                {
                    txtOldPrice.Visibility = ViewStates.Visible;
                    txtPercentageOff.Visibility = ViewStates.Visible;

                    txtOldPrice.Text = string.Format(LocalizeStrings.LocalizationResources.Global_Desc, Item.ActualPrice);
                    txtOldPrice.PaintFlags = PaintFlags.StrikeThruText;
                    txtPercentageOff.Text = string.Format("{0}% off", Item.DiscountInPerc);
                }
                else
                {
                    txtOldPrice.Visibility = ViewStates.Gone;
                    txtPercentageOff.Visibility = ViewStates.Gone;
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }

    /// <summary>
    /// Footer holder: a loader layout holding a circular progress bar tinted with the top
    /// navigation background color.
    /// </summary>
    public class ProductLoadViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;

        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }

        public ProductLoadViewHolder(View itemView, Android.App.Activity context) : base(itemView)
        {
            try
            {
                _context = context;

                lnrLoader = itemView.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                progressBarCircular = itemView.FindViewById<ProgressBar>(Resource.Id.progressBarCircular);
                progressBarCircular.IndeterminateTintList = ColorStateList.ValueOf(Droid.Helper.Utils.TopNavBackgroundColor);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
