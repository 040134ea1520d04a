/*
 * Binds one product line on an order's detail screen: the image, name, category, a circular
 * quantity badge and, for kits, a nested list of contained items. The constructor looks up views
 * and sets fonts, the badge background and labels once, then hides the title, the kit caption and
 * the nested list. BindData fills product fields from an OrderInfoModel and the quantity from a
 * DealerOrderProduct. The nested OrderStatusDetailsProductContentAdapter is created on the first
 * bind that has content files and is reused through UpdateItem on later binds, so a recycled
 * holder keeps a single nested adapter.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class OrderStatusDetailListViewHolder : RecyclerView.ViewHolder
    {
        #region Properties...
        Android.App.Activity _context;
        OrderInfoModel Item;
        /// <summary>
        /// Supplies the quantity for the badge and for the nested content adapter.
        /// </summary>
        DealerOrderProduct dealerOrderProduct;
        public TextView txtProductItemDetailTitle { get; set; }
        public CardView cardOrderDetail { get; set; }
        public ImageView imgOrderDetail { get; set; }
        public TextView txtOrderDetailProductName { get; set; }
        public TextView txtOrderDetailCategoryName { get; set; }
        public TextView txtOrderDetailCount { get; set; }
        public TextView txtOneKitContain { get; set; }
        public RecyclerView recyclerProductContent { get; set; }
        /// <summary>
        /// Stays null until the first bind whose order info has content files.
        /// </summary>
        OrderStatusDetailsProductContentAdapter orderStatusDetailsProductContentAdapter;
        #endregion

        #region Constructor...
        public OrderStatusDetailListViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                //Id..
                txtProductItemDetailTitle = view.FindViewById<TextView>(Resource.Id.txtProductItemDetailTitle);
                cardOrderDetail = view.FindViewById<CardView>(Resource.Id.cardOrderDetail);
                imgOrderDetail = view.FindViewById<ImageView>(Resource.Id.imgOrderDetail);
                txtOrderDetailProductName = view.FindViewById<TextView>(Resource.Id.txtOrderDetailProductName);
                txtOrderDetailCategoryName = view.FindViewById<TextView>(Resource.Id.txtOrderDetailCategoryName);
                txtOrderDetailCount = view.FindViewById<TextView>(Resource.Id.txtOrderDetailCount);
                txtOneKitContain = view.FindViewById<TextView>(Resource.Id.txtOneKitContain);
                recyclerProductContent = view.FindViewById<RecyclerView>(Resource.Id.recyclerProductContent);
                // The nested list uses a default LinearLayoutManager, which is a vertical list.
                recyclerProductContent.SetLayoutManager(new LinearLayoutManager(_context));

                //Font Style
                txtProductItemDetailTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDetailProductName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtOrderDetailCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDetailCount.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOneKitContain.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                //BG
                txtOrderDetailCount.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(_context, Resource.Color.circle_bg_color)), 0, 1, new Color(ContextCompat.GetColor(_context, Resource.Color.list_header_color)), true);

                //Label..
                txtProductItemDetailTitle.Text = LocalizationResources.Global_OrderItem;
                txtOneKitContain.Text = LocalizationResources.Global_KitContainFollowingItems;

                //Gone
                txtProductItemDetailTitle.Visibility = ViewStates.Gone;
                txtOneKitContain.Visibility = ViewStates.Gone;
                recyclerProductContent.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Method..
        /// <summary>
        /// Fills the holder with a product and its order line. Because holders are recycled, the
        /// content section is shown or hidden on every bind. Any exception is logged.
        /// </summary>
        public void BindData(OrderInfoModel _item, DealerOrderProduct _dealerOrderProduct)
        {
            try
            {
                Item = _item;
                dealerOrderProduct = _dealerOrderProduct;

                //Image url..
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    RelativeLayout.LayoutParams Params = (RelativeLayout.LayoutParams)imgOrderDetail.LayoutParameters;
                    int maxWidth = Params.Width;
                    int maxHeight = Params.Height;

                    //Resize product image
                    maxHeight = 55.DpToPixels();
                    maxWidth = 55.DpToPixels();
                    Params.Height = maxHeight;
                    Params.Width = maxWidth;
                    imgOrderDetail.LayoutParameters = Params;

                    string imageUrl = CalleRix.Helpers.Utility.GetResizeImageURL(Item.ImageUrl, maxWidth, maxHeight);
                    Helper.Utils.SetRemoteImage(imgOrderDetail, imageUrl, false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.product_place_holder_img));
                }
                else
                {
                    imgOrderDetail.SetImageResource(Resource.Drawable.product_place_holder_img);
                }

                //Order name - category
                txtOrderDetailProductName.Text = Item.LocaleName;
                txtOrderDetailCategoryName.Text = Item.LocaleCategoryName;

                // Quantities of three or more characters get a larger 35dp badge and 12sp text.
                // For example, 100 gives "100" with length 3 and is enlarged, while 99 keeps the
                // layout's badge. The else branch does not restore the size, so a recycled holder
                // keeps the larger badge.
                if (dealerOrderProduct.Quantity.ToString().Length > 2)
                {
                    RelativeLayout.LayoutParams Params = (RelativeLayout.LayoutParams)txtOrderDetailCount.LayoutParameters;
                    int maxWidth = Params.Width;
                    int maxHeight = Params.Height;
                    maxHeight = 35.DpToPixels();
                    maxWidth = 35.DpToPixels();
                    Params.Height = maxHeight;
                    Params.Width = maxWidth;
                    txtOrderDetailCount.LayoutParameters = Params;
                    txtOrderDetailCount.TextSize = 12;
                    txtOrderDetailCount.Text = dealerOrderProduct.Quantity.ToString();
                }
                else
                {
                    txtOrderDetailCount.Text = dealerOrderProduct.Quantity.ToString();
                }

                //Product content
                if (Item.OrderInfoContentFiles.Count > 0)
                {
                    recyclerProductContent.Visibility = ViewStates.Visible;
                    txtOneKitContain.Visibility = ViewStates.Visible;

                    if (orderStatusDetailsProductContentAdapter == null)
                    {
                        orderStatusDetailsProductContentAdapter = new OrderStatusDetailsProductContentAdapter(_context, Item.OrderInfoContentFiles, dealerOrderProduct.Quantity);
                        recyclerProductContent.SetAdapter(orderStatusDetailsProductContentAdapter);
                    }
                    else
                    {
                        orderStatusDetailsProductContentAdapter.UpdateItem(Item.OrderInfoContentFiles, dealerOrderProduct.Quantity);
                    }
                }
                else
                {
                    recyclerProductContent.Visibility = ViewStates.Gone;
                    txtOneKitContain.Visibility = ViewStates.Gone;
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
