/*
 * Builds the rows of a cart list: an address header, one row per product and a price footer, plus
 * an adapter that fills an address-picker list with ChangeAddressViewHolder rows. Each holder
 * finds its views and sets localized labels, fonts and colors once in its constructor. BindData
 * then stores the model it is given and fills the views, and the click handlers later read that
 * stored model, so a row has to be bound before it is tapped. A quantity edit on a product row
 * parses the number shown on screen, writes it into the stored CartModel and passes that model to
 * the fragment's cart view model through QuantityChange. Nearly every member catches and logs its
 * own exceptions instead of throwing.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Cart;
using CalleRix.Droid.Activity.Order;
using CalleRix.Droid.Activity.Product;
using CalleRix.Droid.Activity.Setting;
using CalleRix.Droid.Fragments.Cart;
using CalleRix.Models;
using CalleRix.ViewModels;
using Newtonsoft.Json;
using static CalleRix.Droid.Helper.Utils;

namespace CalleRix.Droid.Adapter.Cart
{
    /// <summary>
    /// Header row of the cart list: it shows the shipping address, lets the user open the address
    /// editor by tapping the row, and opens a bottom-sheet address picker from the Change button.
    /// </summary>
    public class CartHeaderViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _activity;
        /// <summary>
        /// Set only by BindData. RltAddressCart_Click reads its Address, so a tap before binding
        /// fails and is only logged.
        /// </summary>
        CartViewModel cartViewModel;
        AddressViewModel addressViewModel;
        ChangeAddressAdapter changeAddressAdapter;
        public RelativeLayout rltAddressCart { get; set; }
        public TextView btnAddressChangeCart { get; set; }
        public TextView txtAddressValueCart { get; set; }
        public TextView txtBillingAddressValueCart { get; set; }
        public ImageView imgEditAddress { get; set; }
        public ImageView imgBillingEditAddress { get; set; }
        public RelativeLayout rltBillingAddressCart { get; set; }
        /// <summary>
        /// Wires up views, text and fonts once per inflated view; per-item data arrives later
        /// through BindData.
        /// </summary>
        public CartHeaderViewHolder(View view, Android.App.Activity activity) : base(view)
        {
            try
            {
                _activity = activity;
                rltAddressCart = view.FindViewById<RelativeLayout>(Resource.Id.rltAddressCart);
                LinearLayout lnrChangeAddressTitle = view.FindViewById<LinearLayout>(Resource.Id.lnrChangeAddressTitle);
                TextView txtShippingAddressTitile = view.FindViewById<TextView>(Resource.Id.txtShippingAddressTitile);
                TextView txtBillingAddressTitile = view.FindViewById<TextView>(Resource.Id.txtBillingAddressTitile);
                btnAddressChangeCart = view.FindViewById<TextView>(Resource.Id.btnAddressChangeCart);
                txtAddressValueCart = view.FindViewById<TextView>(Resource.Id.txtAddressValueCart);
                txtBillingAddressValueCart = view.FindViewById<TextView>(Resource.Id.txtBillingAddressValueCart);
                imgEditAddress = view.FindViewById<ImageView>(Resource.Id.imgEditAddress);
                imgBillingEditAddress = view.FindViewById<ImageView>(Resource.Id.imgBillingEditAddress);
                rltBillingAddressCart = view.FindViewById<RelativeLayout>(Resource.Id.rltBillingAddressCart);
                txtShippingAddressTitile.Text = CalleRix.LocalizeStrings.LocalizationResources.OrderDetails_ShippingAddress;
                txtBillingAddressTitile.Text = CalleRix.LocalizeStrings.LocalizationResources.OrderDetails_BillingAddress;
                btnAddressChangeCart.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_Change;
                txtShippingAddressTitile.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtAddressValueCart.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtBillingAddressTitile.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtBillingAddressValueCart.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                btnAddressChangeCart.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                btnAddressChangeCart.Background = Helper.DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(_activity, Resource.Color.colorTextTertiary)), 4, 1, 0);
                // The billing block starts hidden, and nothing in this holder shows it again; the
                // property is public, so a caller can.
                rltBillingAddressCart.Visibility = ViewStates.Gone;
                addressViewModel = new AddressViewModel();
                // The handler is removed before it is added, so the view keeps a single
                // subscription even if this runs twice for the same view. On a freshly inflated
                // view the removal does nothing.
                btnAddressChangeCart.Click -= BtnAddressChangeCart_Click;
                btnAddressChangeCart.Click += BtnAddressChangeCart_Click;
                rltAddressCart.Click -= RltAddressCart_Click;
                rltAddressCart.Click += RltAddressCart_Click;
            }
            catch (Exception ex)
            {
                // If a lookup or setter throws, the fields after it stay unset, and the holder is
                // still created in that partial state.
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the add/edit address screen for a result, passing the bound cart's current address
        /// so the screen can prefill it.
        /// </summary>
        private void RltAddressCart_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_activity, typeof(AddAddressActivity));
                intent.PutExtra("Cart", true);
                // IsEdit is true whenever the cart already has an Address object, even one with an
                // empty street.
                intent.PutExtra("IsEdit", cartViewModel.Address!=null);
                // Json.NET turns a null Address into the JSON literal "null", so the receiving
                // screen gets a string in both cases.
                intent.PutExtra("AddressModel", JsonConvert.SerializeObject(cartViewModel.Address));
                intent.AddFlags(ActivityFlags.ClearTop);
                // The hosting activity receives the outcome in OnActivityResult under request code
                // 3, so the handling code there has to check that same code.
                _activity.StartActivityForResult(intent, 3);
                Helper.Utils.EnterAnim(_activity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Shows the address picker as a bottom sheet: it inflates the popup layout, displays it
        /// collapsed, and sets the title text, font and list layout manager.
        /// </summary>
        private void BtnAddressChangeCart_Click(object sender, EventArgs e)
        {
            try
            {
                // The view is inflated with a null root because the dialog supplies its own
                // container when SetContentView is called.
                var view = _activity.LayoutInflater.Inflate(Resource.Layout.ChangeAddressPopup, null);
                BottomSheetDialog bssdialog = new BottomSheetDialog(_activity, Resource.Style.BottomSheetDialog);
                bssdialog.SetContentView(view);
                bssdialog.Show();
                // view.Parent exists only after SetContentView has placed the view in the dialog's
                // sheet container, so this line has to follow that call. BottomSheetBehavior.From
                // throws if that parent carries no bottom-sheet behavior.
                BottomSheetBehavior behavior = BottomSheetBehavior.From((View)view.Parent);
                // Collapsed opens the sheet at its peek height rather than fully expanded.
                behavior.State = BottomSheetBehavior.StateCollapsed;
                RelativeLayout rltChangeAddressTitle = view.FindViewById<RelativeLayout>(Resource.Id.rltChangeAddressTitle);
                ImageView imgBack = view.FindViewById<ImageView>(Resource.Id.imgBack);
                TextView txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
                ImageView imgUp = view.FindViewById<ImageView>(Resource.Id.imgUp);
                RecyclerView recycleChangeAddress = view.FindViewById<RecyclerView>(Resource.Id.recycleChangeAddress);
                recycleChangeAddress.SetLayoutManager(new LinearLayoutManager(_activity));
                txtTitle.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_SelectAddress;
                txtTitle.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores the cart model for later clicks and shows its formatted shipping address.
        /// </summary>
        public void BindData(CartViewModel _cartViewModel)
        {
            try
            {
                cartViewModel = _cartViewModel;
                // A null Address throws here, and the exception is caught and logged. When
                // StreetAddress is empty, txtAddressValueCart is left untouched, so a recycled
                // holder keeps the text it showed before.
                if (!string.IsNullOrEmpty(cartViewModel.Address.StreetAddress))
                {
                    // Helpers.Utility.GetLocation turns the whole address model into the single
                    // line shown to the user.
                    txtAddressValueCart.Text = Helpers.Utility.GetLocation(cartViewModel.Address);
                    imgEditAddress.Visibility = ViewStates.Visible;
                }
                else
                {
                    imgEditAddress.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }



    /// <summary>
    /// One product line in the cart: it shows image, name, price and quantity, and handles
    /// open-details, plus, minus and remove taps.
    /// </summary>
    public class CartProductViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _activity;
        /// <summary>
        /// The fragment is kept only to reach its _cartViewModel, which receives every quantity
        /// change and removal from this row.
        /// </summary>
        CartFragment _frag;
        /// <summary>
        /// The model last passed to BindData. The click handlers write the on-screen quantity into
        /// it before handing it on.
        /// </summary>
        CartModel Item;
        public CardView cardCart { get; set; }
        public ImageView imgProductCart { get; set; }
        public TextView txtProductNameCart { get; set; }
        public LinearLayout lnrQuantityCart { get; set; }
        public TextView txtQtyCart { get; set; }
        public RelativeLayout rltPlusNew { get; set; }
        public ImageView fab_qty_add { get; set; }
        public RelativeLayout rltMinusNew { get; set; }
        public ImageView fab_qty_sub { get; set; }
        public TextView txtNewPriceCart { get; set; }
        public LinearLayout lnrAddRemove { get; set; }
        public LinearLayout lnrAddtoWishList { get; set; }
        public ImageView imgAddtoWishList { get; set; }
        public TextView txtAddtoWishList { get; set; }
        public LinearLayout lnrRemove { get; set; }
        public ImageView imgRemove { get; set; }
        public TextView txtRemove { get; set; }
        public CartProductViewHolder(View view, Android.App.Activity activity, CartFragment frag) : base(view)
        {
            try
            {
                _activity = activity;
                _frag = frag;
                cardCart = view.FindViewById<CardView>(Resource.Id.cardCart);
                RelativeLayout rltCartItem = view.FindViewById<RelativeLayout>(Resource.Id.rltCartItem);
                imgProductCart = view.FindViewById<ImageView>(Resource.Id.imgProductCart);
                txtProductNameCart = view.FindViewById<TextView>(Resource.Id.txtProductNameCart);
                lnrQuantityCart = view.FindViewById<LinearLayout>(Resource.Id.lnrQuantityCart);
                txtQtyCart = view.FindViewById<TextView>(Resource.Id.txtQtyCart);
                fab_qty_add = view.FindViewById<ImageView>(Resource.Id.fab_qty_add);
                fab_qty_sub = view.FindViewById<ImageView>(Resource.Id.fab_qty_sub);
                rltPlusNew = view.FindViewById<RelativeLayout>(Resource.Id.rltPlusNew);
                rltMinusNew = view.FindViewById<RelativeLayout>(Resource.Id.rltMinusNew);
                txtNewPriceCart = view.FindViewById<TextView>(Resource.Id.txtNewPriceCart);
                lnrAddRemove = view.FindViewById<LinearLayout>(Resource.Id.lnrAddRemove);
                lnrAddtoWishList = view.FindViewById<LinearLayout>(Resource.Id.lnrAddtoWishList);
                imgAddtoWishList = view.FindViewById<ImageView>(Resource.Id.imgAddtoWishList);
                txtAddtoWishList = view.FindViewById<TextView>(Resource.Id.txtAddtoWishList);
                lnrRemove = view.FindViewById<LinearLayout>(Resource.Id.lnrRemove);
                imgRemove = view.FindViewById<ImageView>(Resource.Id.imgRemove);
                txtRemove = view.FindViewById<TextView>(Resource.Id.txtRemove);
                txtAddtoWishList.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_AddToWishlist;
                txtRemove.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_Remove;
                fab_qty_add.SetColorFilter(new Color(ContextCompat.GetColor(_activity, Resource.Color.colorWhite)));
                fab_qty_sub.SetColorFilter(new Color(ContextCompat.GetColor(_activity, Resource.Color.colorWhite)));
                // Draws the quantity box background in code from white and colorViewCompare, with
                // a 15 dp value converted to pixels for the device density.
                lnrQuantityCart.Background = Helper.DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(_activity, Resource.Color.colorWhite)), Helper.Utils.DpToPixels(15), 1, ContextCompat.GetColor(_activity, Resource.Color.colorViewCompare));
                lnrAddRemove.Visibility = ViewStates.Visible;
                // The remove action is shown and the wishlist action hidden; lnrAddtoWishList gets
                // no click handler in this holder.
                lnrAddtoWishList.Visibility = ViewStates.Gone;
                imgAddtoWishList.SetColorFilter(new Color(ContextCompat.GetColor(_activity, Resource.Color.colorBlack)));
                imgRemove.SetColorFilter(new Color(ContextCompat.GetColor(_activity, Resource.Color.colorBlack)));
                txtProductNameCart.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtQtyCart.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtNewPriceCart.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtAddtoWishList.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtRemove.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                // Same remove-then-add pattern as the header, so each view keeps a single
                // subscription per handler.
                cardCart.Click -= CardCart_Click;
                cardCart.Click += CardCart_Click;
                rltPlusNew.Click-= RltPlusNew_Click;
                rltPlusNew.Click += RltPlusNew_Click;
                rltMinusNew.Click -= RltMinusNew_Click;
                rltMinusNew.Click += RltMinusNew_Click;
                lnrRemove.Click -= LnrRemove_Click;
                lnrRemove.Click += LnrRemove_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the product details screen for the bound item's ProductId.
        /// </summary>
        private void CardCart_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_activity, typeof(ProductDetailsActivity));
                intent.PutExtra("ProductId", Item.ProductId);
                intent.AddFlags(ActivityFlags.ClearTop);
                _activity.StartActivity(intent);
                Helper.Utils.EnterAnim(_activity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Sends a removal for this line. The quantity is taken from the displayed text and the
        /// flag passed is true, while the plus and minus handlers pass false.
        /// </summary>
        private void LnrRemove_Click(object sender, EventArgs e)
        {
            try
            {
                CartModel cartModel = Item;
                // For example, shown text "3" sets Quantity to 3 before the call. Non-numeric text
                // throws a FormatException, which is logged, and nothing is sent.
                cartModel.Quantity = Convert.ToInt32(txtQtyCart.Text);
                _frag._cartViewModel.QuantityChange(cartModel, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Fills the row from one cart item. The quantity text written here is the value the click
        /// handlers later parse back.
        /// </summary>
        public void BindData(CartModel _item)
        {
            try
            {
                Item = _item;
                // The presence check is on CartFiles.FileUrl, while the URL that gets requested is
                // built from CartFiles.ImageUrl. A null CartFiles throws here, which leaves the
                // name, price and quantity unset.
                if (!string.IsNullOrEmpty(Item.CartFiles.FileUrl))
                {
                    // This cast requires the image's parent to be a RelativeLayout; otherwise an
                    // InvalidCastException is logged and the rest of the binding is skipped.
                    RelativeLayout.LayoutParams Imgparam = (RelativeLayout.LayoutParams)imgProductCart.LayoutParameters;
                    // A fixed 70 dp square is converted to pixels, and those same pixel sizes are
                    // sent to GetResizeImageURL, so the image requested from the server matches
                    // the view size.
                    Imgparam.Height = DpToPixels(70);
                    Imgparam.Width = DpToPixels(70);
                    imgProductCart.LayoutParameters = Imgparam;
                    Helper.Utils.SetRemoteImage(imgProductCart, Helpers.Utility.GetResizeImageURL(Item.CartFiles.ImageUrl, Imgparam.Width, Imgparam.Height), false, false, ContextCompat.GetDrawable(_activity, Resource.Drawable.placeholder));
                }
                else
                {
                    // Only the image changes in this branch; the size set in the other branch
                    // stays if this holder was bound to an item with an image before.
                    imgProductCart.SetImageResource(Resource.Drawable.placeholder);
                }
                txtProductNameCart.Text = Item.LocaleProductName;
                // The amount is converted with the current culture's ToString and placed into the
                // localized Global_Desc format string.
                txtNewPriceCart.Text = string.Format(CalleRix.LocalizeStrings.LocalizationResources.Global_Desc, Item.ProductAmmount.ToString());
                txtQtyCart.Text = Convert.ToString(Item.Quantity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Raises the quantity by one. The text is updated at once and the new value is then handed
        /// to the view model, with no upper limit. For example, "2" becomes 3.
        /// </summary>
        private void RltPlusNew_Click(object sender, EventArgs e)
        {
            try
            {
                // Java's ParseInt throws on empty or non-numeric text; that is logged and nothing
                // changes.
                int quantity = Java.Lang.Integer.ParseInt(txtQtyCart.Text);
                quantity++;
                txtQtyCart.Text = quantity.ToString();
                CartModel cartModel = Item;
                cartModel.Quantity = quantity;
                _frag._cartViewModel.QuantityChange(cartModel,false);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Lowers the quantity by one, but never below 1. For example, "4" becomes 3, while "1"
        /// stays 1 and QuantityChange is not called. Taking an item out of the cart goes through
        /// the remove action instead.
        /// </summary>
        private void RltMinusNew_Click(object sender, EventArgs e)
        {
            try
            {
                int quantity = Java.Lang.Integer.ParseInt(txtQtyCart.Text);
                if (quantity>1)
                {
                    quantity--;
                    txtQtyCart.Text = quantity.ToString();
                    CartModel cartModel = Item;
                    cartModel.Quantity = quantity;
                    _frag._cartViewModel.QuantityChange(cartModel,false);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Price summary row at the bottom of the cart list; it sets its titles and fonts once and
    /// shows the cart total on each bind.
    /// </summary>
    public class CartFooterViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _activity;
        CartModel cartViewModel;
        CartFragment _frag;
        public TextView txtPriceValue { get; set; }
        public TextView txtDeliveryFeeValue { get; set; }
        public TextView txtTotalAmountValue { get; set; }
        /// <summary>
        /// Sets labels and fonts only; this constructor subscribes no click handlers.
        /// </summary>
        public CartFooterViewHolder(View view, Android.App.Activity activity, CartFragment frag) : base(view)
        {
            try
            {
                _activity = activity;
                _frag = frag;
                LinearLayout lnrViewCartBottom = view.FindViewById<LinearLayout>(Resource.Id.lnrViewCartBottom);
                TextView txtPriceDetailsTitle = view.FindViewById<TextView>(Resource.Id.txtPriceDetailsTitle);
                RelativeLayout rltViewPrice = view.FindViewById<RelativeLayout>(Resource.Id.rltViewPrice);
                TextView txtPriceTitle = view.FindViewById<TextView>(Resource.Id.txtPriceTitle);
                txtPriceValue = view.FindViewById<TextView>(Resource.Id.txtPriceValue);
                RelativeLayout rltViewDeliveryFee = view.FindViewById<RelativeLayout>(Resource.Id.rltViewDeliveryFee);
                TextView txtDeliveryFeeTxt = view.FindViewById<TextView>(Resource.Id.txtDeliveryFeeTxt);
                txtDeliveryFeeValue = view.FindViewById<TextView>(Resource.Id.txtDeliveryFeeValue);
                RelativeLayout rltViewTotalAmount = view.FindViewById<RelativeLayout>(Resource.Id.rltViewTotalAmount);
                TextView txtTotalAmountTxt = view.FindViewById<TextView>(Resource.Id.txtTotalAmountTxt);
                txtTotalAmountValue = view.FindViewById<TextView>(Resource.Id.txtTotalAmountValue);
                txtPriceDetailsTitle.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_PriceDetailsTitle;
                txtPriceTitle.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_Price;
                txtDeliveryFeeTxt.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_DeliveryFee;
                txtTotalAmountTxt.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_TotalAmount;
                txtPriceDetailsTitle.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtPriceTitle.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtPriceValue.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtDeliveryFeeTxt.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtDeliveryFeeValue.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtTotalAmountTxt.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtTotalAmountValue.SetTypeface(FontFactory.GetGothaProBold(_activity), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void BtnPlaceOrder_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(_frag._cartViewModel.Address.StreetAddress))
                {
                    var intent = new Intent(_activity, typeof(OrderSummaryActivity));
                    intent.AddFlags(ActivityFlags.ClearTop);
                    _activity.StartActivity(intent);
                    Helper.Utils.EnterAnim(_activity);
                }
                else
                {
                    Toast.MakeText(_activity, CalleRix.LocalizeStrings.LocalizationResources.Global_PleaseEnterShippingAddress, ToastLength.Long).Show();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores the cart model and formats TotalAmmount into the total line through Global_Desc.
        /// The price and delivery-fee values are left as they are.
        /// </summary>
        public void BindData(CartModel _cartViewModel)
        {
            try
            {
                cartViewModel = _cartViewModel;
                txtTotalAmountValue.Text = string.Format(CalleRix.LocalizeStrings.LocalizationResources.Global_Desc, cartViewModel.TotalAmmount.ToString());
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Supplies the address picker rows: one ChangeAddressViewHolder per AddressModel, inflated
    /// from ChangeAddressItemList.
    /// </summary>
    public class ChangeAddressAdapter : RecyclerView.Adapter
    {
        Android.App.Activity _context;
        List<AddressModel> _lstAddress;
        public ChangeAddressAdapter(Android.App.Activity context, List<AddressModel> lstAddress)
        {
            try
            {
                _context = context;
                _lstAddress = lstAddress;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// A null list makes this getter throw, and it has no catch of its own.
        /// </summary>
        public override int ItemCount => _lstAddress.Count;

        /// <summary>
        /// The as-cast yields null for any other holder type; the resulting exception is logged and
        /// the row stays unbound.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                ChangeAddressViewHolder changeAddressHolder = holder as ChangeAddressViewHolder;
                changeAddressHolder.BindData(_lstAddress[position], position);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The view is inflated against the parent for layout params but not attached, because
            // RecyclerView attaches rows itself.
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChangeAddressItemList, parent, false);
            var vh = new ChangeAddressViewHolder(itemView, _context);
            return vh;
        }

        /// <summary>
        /// Replaces the activity and the list, then has RecyclerView rebind every visible row. The
        /// list is held by reference, so later edits to that same list appear only after another
        /// notify.
        /// </summary>
        public void UpdateItem(Android.App.Activity context, List<AddressModel> lstAddress)
        {
            try
            {
                _context = context;
                _lstAddress = lstAddress;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
