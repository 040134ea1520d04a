/*
 * Holds two view holders for an order-details list. The footer shows the payment method, billing
 * and shipping addresses, a delivery-date line and the total, and it has an invoice row that
 * fetches a URL and opens it in a web-view activity. The product holder shows one product line
 * with old and new prices, quantity, an image and a nested list of content files. Each holder
 * finds its child views and sets fonts once in its constructor, and BindData then fills in
 * per-item values. Exceptions are logged through LogException and not rethrown, so a failed bind
 * leaves the row partly filled.
 */
using System;
using System.Net;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Balysv.Materialripple;
using CalleRix.Droid.Activity.Order;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Adapter.MyOrder
{
    /// <summary>
    /// DownloadInvoice reads the Item stored by BindData, so the holder must be bound before its
    /// invoice row is tapped.
    /// </summary>
    public class OrderdetailsFooterHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        private OrderModel Item;
        private int position;
        /// <summary>
        /// Request code passed to Activity.RequestPermissions; Android delivers the result to the
        /// hosting activity's permission callback.
        /// </summary>
        private const int RequestGalleryId = 1;

        public OrderdetailsFooterHolder(View itemView, Android.App.Activity context)
            : base(itemView)
        {
            try
            {
                _context = context;

                txtDeliveryByOrder = itemView.FindViewById<TextView>(Resource.Id.txtDeliveryByOrder);
                materialRippleLayout = itemView.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                rltDownloadInvoice = itemView.FindViewById<RelativeLayout>(Resource.Id.rltDownloadInvoice);
                imgDownload = itemView.FindViewById<ImageView>(Resource.Id.imgDownload);
                txtDownloadInvoice = itemView.FindViewById<TextView>(Resource.Id.txtDownloadInvoice);
                imgDownloadNext = itemView.FindViewById<ImageView>(Resource.Id.imgDownloadNext);
                txtPaymentInformationTitle = itemView.FindViewById<TextView>(Resource.Id.txtPaymentInformationTitle);
                txtPaymentMethodTitle = itemView.FindViewById<TextView>(Resource.Id.txtPaymentMethodTitle);
                txtPaymentMethodType = itemView.FindViewById<TextView>(Resource.Id.txtPaymentMethodType);
                txtBillingAddressTitle = itemView.FindViewById<TextView>(Resource.Id.txtBillingAddressTitle);
                txtBillingAddressValue = itemView.FindViewById<TextView>(Resource.Id.txtBillingAddressValue);
                txtBillingAddressPhoneno = itemView.FindViewById<TextView>(Resource.Id.txtBillingAddressPhoneno);
                txtShippingAddressTitle = itemView.FindViewById<TextView>(Resource.Id.txtShippingAddressTitle);
                txtShippingAddressValue = itemView.FindViewById<TextView>(Resource.Id.txtShippingAddressValue);
                txtShippingAddressPhoneno = itemView.FindViewById<TextView>(Resource.Id.txtShippingAddressPhoneno);
                txtPriceDetailsOrder = itemView.FindViewById<TextView>(Resource.Id.txtPriceDetailsOrder);
                txtPriceTitle = itemView.FindViewById<TextView>(Resource.Id.txtPriceTitle);
                txtPriceValue = itemView.FindViewById<TextView>(Resource.Id.txtPriceValue);
                txtDeliveryFeeTitle = itemView.FindViewById<TextView>(Resource.Id.txtDeliveryFeeTitle);
                txtDeliveryFeeValue = itemView.FindViewById<TextView>(Resource.Id.txtDeliveryFeeValue);
                txtRedeemAmountTitle = itemView.FindViewById<TextView>(Resource.Id.txtRedeemAmountTitle);
                txtRedeemAmountValue = itemView.FindViewById<TextView>(Resource.Id.txtRedeemAmountValue);
                txtTotalAmountTitle = itemView.FindViewById<TextView>(Resource.Id.txtTotalAmountTitle);
                txtTotalAmountValue = itemView.FindViewById<TextView>(Resource.Id.txtTotalAmountValue);

                // Title labels use the medium weight and value fields the regular weight, with one
                // exception: the total value is medium too.
                txtDownloadInvoice.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtPaymentInformationTitle.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtPaymentMethodTitle.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtPaymentMethodType.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtBillingAddressTitle.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtBillingAddressValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtBillingAddressPhoneno.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtShippingAddressTitle.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtShippingAddressValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtShippingAddressPhoneno.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtPriceDetailsOrder.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtPriceTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtPriceValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtDeliveryFeeTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtDeliveryFeeValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtRedeemAmountTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtRedeemAmountValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtTotalAmountTitle.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtTotalAmountValue.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtDeliveryByOrder.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // These labels do not depend on the bound order, so they are set once here rather
                // than on every bind.
                txtDownloadInvoice.Text = LocalizationResources.Global_ViewInvoiceDetails;
                txtPaymentMethodTitle.Text = LocalizationResources.OrderDetails_PaymentMethod;
                txtBillingAddressTitle.Text = LocalizationResources.OrderDetails_BillingAddress;
                txtShippingAddressTitle.Text = LocalizationResources.OrderDetails_ShippingAddress;
                txtPriceDetailsOrder.Text = LocalizationResources.Global_PriceDetailsTitle;
                txtPriceTitle.Text = LocalizationResources.Global_Price;
                txtDeliveryFeeTitle.Text = LocalizationResources.Global_DeliveryFee;
                txtRedeemAmountTitle.Text = LocalizationResources.Global_RedeemAmount;
                txtTotalAmountTitle.Text = LocalizationResources.Global_TotalAmount;
                txtPaymentInformationTitle.Text = LocalizationResources.OrderDetails_PaymentInformation;

                // Tints the arrow image with the gray colour resource.
                imgDownloadNext.SetColorFilter(new Color(ContextCompat.GetColor(_context, Resource.Color.gray)));

                // The price, delivery-fee and redeem-amount rows are hidden here, and BindData
                // never shows them again. Only the total appears in the price section.
                txtPriceTitle.Visibility = ViewStates.Gone;
                txtPriceValue.Visibility = ViewStates.Gone;
                txtDeliveryFeeTitle.Visibility = ViewStates.Gone;
                txtDeliveryFeeValue.Visibility = ViewStates.Gone;
                txtRedeemAmountTitle.Visibility = ViewStates.Gone;
                txtRedeemAmountValue.Visibility = ViewStates.Gone;
                // Removing the handler before adding it leaves at most one subscription on this
                // row.
                rltDownloadInvoice.Click -= RltDownloadInvoice_Click;
                rltDownloadInvoice.Click += RltDownloadInvoice_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// A tap goes straight to DownloadInvoice without a permission check. The extra Dismiss
        /// covers the case where the indicator was shown before the failure.
        /// </summary>
        private void RltDownloadInvoice_Click(object sender, EventArgs e)
        {
            try
            {
                DownloadInvoice();
            }
            catch (Exception ex)
            {
                LoadingIndicator.Instance.Dismiss();
                ex.LogException();
            }
        }

        /// <summary>
        /// When read-storage permission is granted, the download runs at once. Otherwise both
        /// storage permissions are requested with RequestGalleryId, and only the request is issued
        /// here.
        /// </summary>
        private void PermissionDialog()
        {
            try
            {
                var readPermission = _context.CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage);

                if (readPermission == Android.Content.PM.Permission.Granted)
                {
                    DownloadInvoice();
                }
                else
                {
                    _context.RequestPermissions(PermissionsStorage, RequestGalleryId);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        /// <summary>
        /// Shows the loading indicator, awaits the invoice URL for this order's OrderInfoId, hides
        /// the indicator, then opens DownloadInvoiceWebViewActivity with the URL under the
        /// "InvoiceUrl" extra. Because this is async void, its own try/catch is the only place
        /// failures are caught. The catch also dismisses the indicator so it does not stay on
        /// screen.
        /// </summary>
        public async void DownloadInvoice()
        {
            try
            {
                LoadingIndicator.Instance.Show();

                // The cast requires the host activity to be ViewOrderDetailsActivity. Any other
                // context makes the cast null, and the resulting exception lands in the catch
                // below.
                var invoiceUrl = await (_context as ViewOrderDetailsActivity)._orderViewModel.Print(Item.OrderInfoId);

                LoadingIndicator.Instance.Dismiss();

                Intent i = new Intent(_context, typeof(DownloadInvoiceWebViewActivity));
                // With ClearTop, if the web-view activity is already in the task, the activities
                // above it are closed instead of stacking a second copy.
                i.AddFlags(ActivityFlags.ClearTop);
                i.PutExtra("InvoiceUrl", invoiceUrl);
                _context.StartActivity(i);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                LoadingIndicator.Instance.Dismiss();
                ex.LogException();
            }
        }

        /// <summary>
        /// PermissionDialog requests both of these storage permissions together.
        /// </summary>
        private readonly string[] PermissionsStorage = { Android.Manifest.Permission.ReadExternalStorage, Android.Manifest.Permission.WriteExternalStorage };

        public TextView txtPaymentInformationTitle { get; set; }
        public TextView txtPaymentMethodTitle { get; set; }
        public TextView txtPaymentMethodType { get; set; }
        public TextView txtBillingAddressTitle { get; set; }
        public TextView txtBillingAddressValue { get; set; }
        public TextView txtBillingAddressPhoneno { get; set; }
        public TextView txtShippingAddressTitle { get; set; }
        public TextView txtShippingAddressValue { get; set; }
        public TextView txtShippingAddressPhoneno { get; set; }
        public TextView txtPriceDetailsOrder { get; set; }
        public TextView txtPriceTitle { get; set; }
        public TextView txtPriceValue { get; set; }
        public TextView txtDeliveryFeeTitle { get; set; }
        public TextView txtDeliveryFeeValue { get; set; }
        public TextView txtRedeemAmountTitle { get; set; }
        public TextView txtRedeemAmountValue { get; set; }
        public TextView txtTotalAmountTitle { get; set; }
        public TextView txtTotalAmountValue { get; set; }
        public TextView txtDeliveryByOrder { get; set; }
        public MaterialRippleLayout materialRippleLayout { get; set; }
        public RelativeLayout rltDownloadInvoice { get; set; }
        public ImageView imgDownload { get; set; }
        public TextView txtDownloadInvoice { get; set; }
        public ImageView imgDownloadNext { get; set; }

        private WebClient client;

        /// <summary>
        /// Stores the order for DownloadInvoice and fills the per-order fields. The "Phoneno" views
        /// are given zip codes, not phone numbers.
        /// </summary>
        public void BindData(OrderModel _item)
        {
            try
            {
                Item = _item;

                txtPaymentMethodType.Text = Item.PaymentBy;
                // When IsBillingAddress is true, the billing section repeats the shipping address
                // and shipping zip code. Otherwise it shows the separate billing fields.
                if (Item.IsBillingAddress)
                {
                    txtBillingAddressValue.Text = Item.ShippingAddress;
                    txtBillingAddressPhoneno.Text = Item.ShippingZipCode;
                }
                else
                {
                    txtBillingAddressValue.Text = Item.BillingAddress;
                    txtBillingAddressPhoneno.Text = Item.BillingZipCode;
                }
                txtShippingAddressValue.Text = Item.ShippingAddress;
                txtShippingAddressPhoneno.Text = Item.ShippingZipCode;
                // Produces the localized prefix, a space, then OrderDate formatted with
                // Utility.DateFormat.
                txtDeliveryByOrder.Text = string.Format("{0} {1}", LocalizationResources.MyCart_DeliveryBy, Item.OrderDate.ToString(Utility.DateFormat));
                // Global_Desc acts as a format string with the amount in slot {0}. The amount's
                // ToString follows the current culture.
                txtTotalAmountValue.Text = string.Format(LocalizationResources.Global_Desc, Item.OrderAmount.ToString());
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Shows one ordered product. Its nested content-file list has its own adapter, which is
    /// created on the first bind and reused on later binds of this recycled holder.
    /// </summary>
    public class OrderdetailsListHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        private OrderProduct Item;
        private OrderInfoModel orderInfoModel;
        private int position;
        /// <summary>
        /// Kept across binds so a recycled holder refreshes its existing adapter instead of
        /// attaching a new one.
        /// </summary>
        private OrderDetailsProductContentAdapter orderDetailsProductContentAdapter;

        public OrderdetailsListHolder(View itemView, Android.App.Activity context)
            : base(itemView)
        {
            try
            {
                _context = context;

                imgProductOrder = itemView.FindViewById<ImageView>(Resource.Id.imgProductOrder);
                txtProductNameOrder = itemView.FindViewById<TextView>(Resource.Id.txtProductNameOrder);
                txtNewPriceOrder = itemView.FindViewById<TextView>(Resource.Id.txtNewPriceOrder);
                imgFree = itemView.FindViewById<ImageView>(Resource.Id.imgFree);
                txtOldPriceOrder = itemView.FindViewById<TextView>(Resource.Id.txtOldPriceOrder);
                txtCategoryNameOrder = itemView.FindViewById<TextView>(Resource.Id.txtCategoryNameOrder);
                txtQuantityOrder = itemView.FindViewById<TextView>(Resource.Id.txtQuantityOrder);
                recyclerProductContent = itemView.FindViewById<RecyclerView>(Resource.Id.recyclerProductContent);
                // The nested list scrolls vertically, the LinearLayoutManager default.
                recyclerProductContent.SetLayoutManager(new LinearLayoutManager(_context));

                // The assignment replaces the whole flag set with StrikeThruText, so the old price
                // is drawn struck through.
                txtOldPriceOrder.PaintFlags = PaintFlags.StrikeThruText;

                txtProductNameOrder.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtOldPriceOrder.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtNewPriceOrder.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtCategoryNameOrder.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtQuantityOrder.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // Hidden until BindData finds content files on the order.
                recyclerProductContent.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public TextView txtProductNameOrder { get; set; }
        public TextView txtNewPriceOrder { get; set; }
        public ImageView imgFree { get; set; }
        public TextView txtOldPriceOrder { get; set; }
        public TextView txtCategoryNameOrder { get; set; }
        public TextView txtQuantityOrder { get; set; }
        public ImageView imgProductOrder { get; set; }
        public RecyclerView recyclerProductContent { get; set; }

        public void BindData(OrderProduct _item, OrderInfoModel _orderInfoModel)
        {
            try
            {
                Item = _item;
                orderInfoModel = _orderInfoModel;

                txtProductNameOrder.Text = Item.LocaleProductName;
                // The struck-through old price comes from ProductAmount and the new price from
                // TotalAmount. Both pass through the Global_Desc format.
                txtOldPriceOrder.Text = string.Format(LocalizationResources.Global_Desc, Item.ProductAmount.ToString());
                txtNewPriceOrder.Text = string.Format(LocalizationResources.Global_Desc, Item.TotalAmount.ToString());
                txtCategoryNameOrder.Text = Item.LocaleCategoryName;

                // A free item shows the free badge and splits the quantity into paid plus one free
                // unit. For example, Quantity 3 gives "2 + 1" and Quantity 1 gives "1". A non-free
                // item shows its quantity as is and hides the badge, which clears a badge left
                // from an earlier bind.
                if (Item.IsFree)
                {
                    imgFree.Visibility = ViewStates.Visible;

                    if (Item.Quantity > 1)
                    {
                        var paidQty = (Item.Quantity) - 1;
                        txtQuantityOrder.Text = string.Format("{0} + 1", paidQty);
                    }
                    else
                    {
                        txtQuantityOrder.Text = Item.Quantity.ToString();
                    }
                }
                else
                {
                    imgFree.Visibility = ViewStates.Gone;
                    txtQuantityOrder.Text = Item.Quantity.ToString();
                }

                // A non-empty ProductImage switches to a sized remote image built from ProductUrl,
                // with default_image as the placeholder.
                if (!string.IsNullOrEmpty(Item.ProductImage))
                {
                    // The cast requires the image's parent to be a RelativeLayout. Otherwise it
                    // throws and the catch below ends the bind.
                    RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)imgProductOrder.LayoutParameters;
                    // The view is set to 60 dp square. The same pixel values are passed to
                    // GetResizeImageURL, so the requested image matches the view size.
                    layoutParams.Height = Utils.DpToPixels(60);
                    layoutParams.Width = Utils.DpToPixels(60);
                    imgProductOrder.LayoutParameters = layoutParams;
                    Utils.SetRemoteImage(imgProductOrder, Utility.GetResizeImageURL(Item.ProductUrl, layoutParams.Width, layoutParams.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.default_image), 0, 0, 3);
                }
                else
                {
                    // Setting the default image also replaces any picture left from an earlier
                    // bind of this recycled holder.
                    imgProductOrder.SetImageResource(Resource.Drawable.default_image);
                }

                // The content files come from the order-level model, not the product. Every
                // product row bound with the same OrderInfoModel therefore shows the same file
                // list.
                if (orderInfoModel.OrderInfoContentFiles.Count > 0)
                {
                    recyclerProductContent.Visibility = ViewStates.Visible;

                    // On the first bind the adapter is created and attached. Later binds only hand
                    // it the new list through UpdateItem.
                    if (orderDetailsProductContentAdapter == null)
                    {
                        orderDetailsProductContentAdapter = new OrderDetailsProductContentAdapter(_context, orderInfoModel.OrderInfoContentFiles);
                        recyclerProductContent.SetAdapter(orderDetailsProductContentAdapter);
                    }
                    else
                    {
                        orderDetailsProductContentAdapter.UpdateItem(orderInfoModel.OrderInfoContentFiles);
                    }

                }
                else
                {
                    // Hidden again when the order has no content files, so a recycled holder does
                    // not keep showing a previous order's list.
                    recyclerProductContent.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
