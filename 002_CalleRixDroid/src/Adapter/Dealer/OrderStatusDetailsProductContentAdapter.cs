/*
 * Shows the contents of an ordered product as a list. Each Content item gets an image, names, an
 * "n X" multiplier and a count badge. The adapter stores the content list together with one
 * quantity for the whole list, and hands both to
 * OrderStatusDetailsProductContentListViewHolder.BindData for each position. UpdateItem replaces
 * both and rebinds all rows. The holder sets fonts, shows the multiplier and builds the badge
 * background once at construction. BindData then fills the texts and enlarges the badge when the
 * quantity's text is longer than two characters.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class OrderStatusDetailsProductContentAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        private Android.App.Activity _context;
        private List<Content> _lstProductContent;
        /// <summary>
        /// A single value that every row's badge shows, not a per-item count.
        /// </summary>
        private int _quantity;

        public OrderStatusDetailsProductContentAdapter(Android.App.Activity context, List<Content> lstProductContent, int quantity)
        {
            try
            {
                this._context = context;
                this._lstProductContent = lstProductContent;
                _quantity = quantity;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The list must be non-null, since Count is read without a null check.
        /// </summary>
        public override int ItemCount => _lstProductContent.Count;

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var viewHolder = holder as OrderStatusDetailsProductContentListViewHolder;
                // Every row receives the same list-wide quantity alongside its own Content item.
                viewHolder.BindData(_lstProductContent[position], _quantity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.order_details_product_items_list_items, parent, false);
            return new OrderStatusDetailsProductContentListViewHolder(itemView, _context);
        }

        public void UpdateItem(List<Content> lstProductContent, int quantity)
        {
            try
            {
                // Replaces both the list and the shared quantity together, then rebinds every
                // visible row so all badges show the new quantity.
                _lstProductContent = lstProductContent;
                _quantity = quantity;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    public class OrderStatusDetailsProductContentListViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;

        Content Item;
        int Quantity;

        public ImageView imgOrderDetail { get; set; }
        public TextView txtOrderDetailProductName { get; set; }
        public TextView txtOrderDetailCategoryName { get; set; }
        public TextView txtOrderDetailsMultiply { get; set; }
        public TextView txtOrderDetailCount { get; set; }


        /// <summary>
        /// Setup that is the same for every row happens here once per holder, and is kept across
        /// rebinds.
        /// </summary>
        public OrderStatusDetailsProductContentListViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                //content
                imgOrderDetail = view.FindViewById<ImageView>(Resource.Id.imgOrderDetail);
                txtOrderDetailProductName = view.FindViewById<TextView>(Resource.Id.txtOrderDetailProductName);
                txtOrderDetailCategoryName = view.FindViewById<TextView>(Resource.Id.txtOrderDetailCategoryName);
                txtOrderDetailsMultiply = view.FindViewById<TextView>(Resource.Id.txtOrderDetailsMultiply);
                txtOrderDetailCount = view.FindViewById<TextView>(Resource.Id.txtOrderDetailCount);

                txtOrderDetailProductName.SetTypeface(FontFactory.GetGothaProMedium(_context), Android.Graphics.TypefaceStyle.Normal);
                txtOrderDetailCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtOrderDetailsMultiply.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtOrderDetailCount.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);

                // Forced visible here, so every row shows the multiplier whatever the layout sets.
                txtOrderDetailsMultiply.Visibility = ViewStates.Visible;

                // The badge background is built from the primary colour, with the primary-dark
                // colour passed as the other colour argument.
                txtOrderDetailCount.Background = DrawableUtils.CustomDrawable(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(_context, Resource.Color.primaryColor)), 0, 1, (int)new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(_context, Resource.Color.primaryDarkColor)), true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        public void BindData(Content _item, int _quantity)
        {
            try
            {
                Item = _item;
                Quantity = _quantity;

                // The image view is set to 50 dp square before the remote load, and those pixel
                // sizes go into GetResizeImageURL. Otherwise the placeholder is set directly,
                // replacing any image from a recycled row.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    RelativeLayout.LayoutParams layoutLeft = (RelativeLayout.LayoutParams)imgOrderDetail.LayoutParameters;
                    layoutLeft.Height = Utils.DpToPixels(50);
                    layoutLeft.Width = Utils.DpToPixels(50);
                    imgOrderDetail.LayoutParameters = layoutLeft;
                    Utils.SetRemoteImage(imgOrderDetail, CalleRix.Helpers.Utility.GetResizeImageURL(Item.ImageUrl, layoutLeft.Width, layoutLeft.Height), false, false, Android.Support.V4.Content.ContextCompat.GetDrawable(_context, Resource.Drawable.image_placeholder));
                }
                else {
                    imgOrderDetail.SetImageResource(Resource.Drawable.image_placeholder);
                }
                
                txtOrderDetailProductName.Text = Item.LocaleCompositeProductName;
                txtOrderDetailCategoryName.Text = Item.LocaleCategoryName;
                // Uses the item's own Quantity, while the badge below shows the list-wide one. The
                // string has no format placeholders, so string.Format returns it unchanged:
                // Quantity 4 shows "4 X".
                txtOrderDetailsMultiply.Text = string.Format(Item.Quantity.ToString() + " X");
                // For example, a quantity of 120 has text length 3, so the badge grows to 34 dp
                // square with text size 11 to fit. A quantity of 99 keeps the layout's size. The
                // else branch only sets the text, so a holder that once showed a long quantity
                // keeps the larger badge and smaller text.
                if (Quantity.ToString().Length > 2)
                {
                    RelativeLayout.LayoutParams layoutLeft = (RelativeLayout.LayoutParams)txtOrderDetailCount.LayoutParameters;
                    layoutLeft.Height = Utils.DpToPixels(34);
                    layoutLeft.Width = Utils.DpToPixels(34);
                    txtOrderDetailCount.LayoutParameters = layoutLeft;
                    txtOrderDetailCount.TextSize = 11;
                    txtOrderDetailCount.Text = Quantity.ToString();
                }
                else
                {
                    txtOrderDetailCount.Text = Quantity.ToString();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
