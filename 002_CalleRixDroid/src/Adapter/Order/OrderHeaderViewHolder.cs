/*
 * Provides the rows of the order summary list and a chooser list for the order return type. The
 * header holder shows the shipping and billing addresses and keeps the host OrderSummaryActivity's
 * IsShiipngasBilling flag in step with a checkbox. It reads and writes that activity's state
 * directly, so it must be created with an OrderSummaryActivity, and it opens AddAddressActivity
 * for a result to edit either address. The product and footer holders copy CartModel values into
 * their views. TypeDialogAdapter keeps one return type selected, passes the chosen one to its
 * TypeDialogFragment and redraws. Most methods wrap their work in a try/catch that logs the
 * exception and carries on.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;

using CalleRix.Droid.Activity.Order;
using CalleRix.Droid.Activity.Setting;
using CalleRix.Droid.Fragments.Order;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

using Newtonsoft.Json;

namespace CalleRix.Droid.Adapter.Order
{
    /// <summary>
    /// Header row holder. The shipping address comes from the host activity's _orderViewModel, and
    /// the billing address is passed to BindData.
    /// </summary>
    public class OrderHeaderViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _activity;
        OrderViewModel orderViewModel;
        /// <summary>
        /// Billing address from the last BindData call. The billing click handler serializes it and
        /// sends it to the editor, and IsEdit is false when it is null.
        /// </summary>
        AddressModel _billingaddress;
        public RelativeLayout rltAddressCart
        {
            get; set;
        }
        public TextView btnAddressChangeCart
        {
            get; set;
        }
        public TextView txtAddressValueCart
        {
            get; set;
        }
        public TextView txtBillingAddressValueCart
        {
            get; set;
        }
        public LinearLayout lnrCheckboxShiipingAddress
        {
            get; set;
        }
        public CheckBox checkShippingAddress
        {
            get; set;
        }
        public TextView txtSameasShippingAddress
        {
            get; set;
        }
        public RelativeLayout rltBillingAddressCart
        {
            get; set;
        }
        public ImageView imgBillingEditAddress
        {
            get; set;
        }
        public ImageView imgEditAddress
        {
            get; set;
        }
        /// <summary>
        /// Finds the views, sets localized labels, fonts and colours, then puts the row in its
        /// starting state: the checkbox is checked and the billing block is hidden.
        /// </summary>
        public OrderHeaderViewHolder(View view, Android.App.Activity activity) : base(view)
        {
            try
            {
                _activity = activity;
                rltAddressCart = (RelativeLayout)view.FindViewById(Resource.Id.rltAddressCart);
                LinearLayout lnrShippingAddress = (LinearLayout)view.FindViewById(Resource.Id.lnrShippingAddress);
                TextView txtHeadingShipping = (TextView)view.FindViewById(Resource.Id.txtHeadingShipping);
                TextView txtHeadingBilling = (TextView)view.FindViewById(Resource.Id.txtHeadingBilling);
                btnAddressChangeCart = (TextView)view.FindViewById(Resource.Id.btnAddressChangeCart);
                txtAddressValueCart = (TextView)view.FindViewById(Resource.Id.txtAddressValueCart);
                txtBillingAddressValueCart = (TextView)view.FindViewById(Resource.Id.txtBillingAddressValueCart);
                lnrCheckboxShiipingAddress = (LinearLayout)view.FindViewById(Resource.Id.lnrCheckboxShiipingAddress);
                checkShippingAddress = (CheckBox)view.FindViewById(Resource.Id.checkShippingAddress);
                txtSameasShippingAddress = (TextView)view.FindViewById(Resource.Id.txtSameasShippingAddress);
                rltBillingAddressCart = (RelativeLayout)view.FindViewById(Resource.Id.rltBillingAddressCart);
                imgBillingEditAddress = (ImageView)view.FindViewById(Resource.Id.imgBillingEditAddress);
                imgEditAddress = (ImageView)view.FindViewById(Resource.Id.imgEditAddress);
                imgEditAddress.Visibility = ViewStates.Visible;
                txtHeadingShipping.Text = LocalizationResources.OrderDetails_ShippingAddress;
                txtHeadingBilling.Text = LocalizationResources.OrderDetails_BillingAddress;
                txtSameasShippingAddress.Text = LocalizationResources.Global_ShippingAddressSameAsBillingAddress;
                txtAddressValueCart.SetMaxLines(4);
                txtHeadingShipping.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtHeadingBilling.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtAddressValueCart.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtBillingAddressValueCart.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtSameasShippingAddress.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                btnAddressChangeCart.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                btnAddressChangeCart.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(_activity, Resource.Color.colorTransparent)), 4, 1, 0, false);
                checkShippingAddress.ButtonTintList = ColorStateList.ValueOf(new Color(ContextCompat.GetColor(_activity, Resource.Color.colorLightGreen)));
                // Hidden at start to match the checked box set below. With the box checked, the
                // shipping address also serves as billing.
                rltBillingAddressCart.Visibility = ViewStates.Gone;
                lnrCheckboxShiipingAddress.Visibility = ViewStates.Visible;
                DisplayMetrics _metricsB = _activity.Resources.DisplayMetrics;
                int widthB = _metricsB.WidthPixels;
                // Width is in raw pixels. Below 720 the same-as-shipping label shrinks to 12sp.
                if (widthB < 720)
                {
                    txtSameasShippingAddress.SetTextSize(ComplexUnitType.Sp, 12);
                }
                // The as-cast needs an OrderSummaryActivity. Any other activity gives null here,
                // the exception is caught and logged, and the handler wiring below never runs.
                checkShippingAddress.Checked = true;
                (_activity as OrderSummaryActivity).IsShiipngasBilling = true;
                // Removing before adding makes sure each handler is attached only once.
                checkShippingAddress.CheckedChange -= CheckShippingAddress_CheckedChange;
                checkShippingAddress.CheckedChange += CheckShippingAddress_CheckedChange;
                rltBillingAddressCart.Click -= RltBillingAddressCart_Click;
                rltBillingAddressCart.Click += RltBillingAddressCart_Click;
                rltAddressCart.Click -= RltAddressCart_Click;
                rltAddressCart.Click += RltAddressCart_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Opens the address editor for the shipping address. The "Cart" extra is set only on this
        /// path and not on the billing path.
        /// </summary>
        void RltAddressCart_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_activity, typeof(AddAddressActivity));
                intent.PutExtra("Cart", true);
                // IsEdit is true only when the activity already holds a shipping address. The
                // model is passed as JSON, so a null address is sent serialized as null.
                intent.PutExtra("IsEdit", (_activity as OrderSummaryActivity)._orderViewModel.Address != null);
                intent.PutExtra("AddressModel", JsonConvert.SerializeObject((_activity as OrderSummaryActivity)._orderViewModel.Address));
                intent.AddFlags(ActivityFlags.ClearTop);
                // Request code 4 marks the shipping edit when the result returns to the activity,
                // distinct from code 3 used for billing.
                _activity.StartActivityForResult(intent, 4);
                _activity.EnterAnim();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Opens the address editor for the billing address that BindData stored, with request code
        /// 3 so the returned result can be told apart from a shipping edit.
        /// </summary>
        void RltBillingAddressCart_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_activity, typeof(AddAddressActivity));
                intent.PutExtra("IsEdit", _billingaddress != null);
                intent.PutExtra("AddressModel", JsonConvert.SerializeObject(_billingaddress));
                intent.AddFlags(ActivityFlags.ClearTop);
                _activity.StartActivityForResult(intent, 3);
                _activity.EnterAnim();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Keeps two things in step with the checkbox: checked sets the activity flag to true and
        /// hides the billing block, and unchecked sets it to false and shows the block so the user
        /// can edit a separate billing address.
        /// </summary>
        void CheckShippingAddress_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (checkShippingAddress.Checked)
                {
                    (_activity as OrderSummaryActivity).IsShiipngasBilling = true;
                    rltBillingAddressCart.Visibility = ViewStates.Gone;
                }
                else
                {
                    (_activity as OrderSummaryActivity).IsShiipngasBilling = false;
                    rltBillingAddressCart.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores the billing address and fills both address texts. Each text is only overwritten
        /// when there is a value, so otherwise the view keeps the text it already had.
        /// </summary>
        public void BindData(AddressModel address)
        {
            try
            {
                _billingaddress = address;
                // The null-conditional makes a missing Address count as empty, so the shipping
                // text is only set when a street address exists.
                if (!string.IsNullOrEmpty((_activity as OrderSummaryActivity)._orderViewModel.Address?.StreetAddress))
                {
                    txtAddressValueCart.Text = Utility.GetLocation((_activity as OrderSummaryActivity)._orderViewModel.Address);
                }
                if (_billingaddress != null)
                {
                    txtBillingAddressValueCart.Text = Utility.GetLocation(_billingaddress);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
    /// <summary>
    /// Row holder for one ordered product, showing its image, name, price and quantity.
    /// </summary>
    public class OrderProductViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _activity;
        CartModel Item;
        public CardView cardCart
        {
            get; set;
        }
        public ImageView imgProductCart
        {
            get; set;
        }
        public TextView txtProductNameCart
        {
            get; set;
        }
        public LinearLayout lnrQuantityCart
        {
            get; set;
        }
        public TextView txtQtyCart
        {
            get; set;
        }
        public RelativeLayout rltPlusNew
        {
            get; set;
        }
        public ImageView fab_qty_add
        {
            get; set;
        }
        public RelativeLayout rltMinusNew
        {
            get; set;
        }
        public ImageView fab_qty_sub
        {
            get; set;
        }
        public TextView txtNewPriceCart
        {
            get; set;
        }
        public OrderProductViewHolder(View view, Android.App.Activity activity) : base(view)
        {
            try
            {
                _activity = activity;
                cardCart = (CardView)view.FindViewById(Resource.Id.cardCart);
                RelativeLayout rltProductLayout = (RelativeLayout)view.FindViewById(Resource.Id.rltProductLayout);
                imgProductCart = (ImageView)view.FindViewById(Resource.Id.imgProductCart);
                txtProductNameCart = (TextView)view.FindViewById(Resource.Id.txtProductNameCart);
                lnrQuantityCart = (LinearLayout)view.FindViewById(Resource.Id.lnrQuantityCart);
                txtQtyCart = (TextView)view.FindViewById(Resource.Id.txtQtyCart);
                fab_qty_add = (ImageView)view.FindViewById(Resource.Id.fab_qty_add);
                fab_qty_sub = (ImageView)view.FindViewById(Resource.Id.fab_qty_sub);
                rltPlusNew = (RelativeLayout)view.FindViewById(Resource.Id.rltPlusNew);
                rltMinusNew = (RelativeLayout)view.FindViewById(Resource.Id.rltMinusNew);
                txtNewPriceCart = (TextView)view.FindViewById(Resource.Id.txtNewPriceCart);
                fab_qty_add.SetColorFilter(new Color(ContextCompat.GetColor(_activity, Resource.Color.colorYellow)));
                fab_qty_sub.SetColorFilter(new Color(ContextCompat.GetColor(_activity, Resource.Color.colorYellow)));
                // The quantity pill gets a yellow background and a gray stroke, with a radius of
                // 15dp converted to pixels.
                lnrQuantityCart.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(_activity, Resource.Color.colorYellow)), Utils.DpToPixels(15), 1, new Color(ContextCompat.GetColor(_activity, Resource.Color.colorGray)), false);
                txtProductNameCart.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtQtyCart.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtNewPriceCart.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                // Removing before adding makes sure each handler is attached only once.
                rltPlusNew.Click -= RltPlusNew_Click;
                rltPlusNew.Click += RltPlusNew_Click;
                rltMinusNew.Click -= RltMinusNew_Click;
                rltMinusNew.Click += RltMinusNew_Click;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Shows the item's picture, name, price and quantity.
        /// </summary>
        public void BindData(CartModel _item)
        {
            try
            {
                Item = _item;

                // When FileUrl is non-empty, the image box is fixed at 70x70dp and the remote
                // image is requested at that pixel size, with NoImageProduct passed as the
                // fallback drawable. Otherwise the placeholder is shown directly.
                if (!string.IsNullOrEmpty(Item.CartFiles.FileUrl))
                {
                    var imageParams = (RelativeLayout.LayoutParams)imgProductCart.LayoutParameters;
                    imageParams.Height = Utils.DpToPixels(70);
                    imageParams.Width = Utils.DpToPixels(70);
                    imgProductCart.LayoutParameters = imageParams;
                    imgProductCart.SetRemoteImage(Utility.GetResizeImageURL(Item.CartFiles.ImageUrl, imageParams.Width, imageParams.Height), false, false, ContextCompat.GetDrawable(_activity, Resource.Drawable.NoImageProduct), 0, 0, 3);
                }
                else
                {
                    imgProductCart.SetImageResource(Resource.Drawable.NoImageProduct);
                }
                txtProductNameCart.Text = Item.LocaleProductName;
                // The amount is inserted into the localized Global_Desc format string.
                txtNewPriceCart.Text = string.Format(LocalizationResources.Global_Desc, Item.ProductAmmount.ToString());
                txtQtyCart.Text = Convert.ToString(Item.Quantity);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void RltPlusNew_Click(object sender, EventArgs e)
        {
        }

        void RltMinusNew_Click(object sender, EventArgs e)
        {
        }
    }

    /// <summary>
    /// Footer row holder for the price details. It sets the localized labels and fonts once;
    /// BindData only fills in the total.
    /// </summary>
    public class OrderFooterViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _activity;
        CartModel cartModel;
        public Switch switchRedeemCoin { get; set; }
        public TextView txtPriceValue
        {
            get; set;
        }
        public TextView txtDeliveryFeeValue
        {
            get; set;
        }
        public TextView txtRedeemAmountValue
        {
            get; set;
        }
        public TextView txtTotalAmountValue
        {
            get; set;
        }
        public OrderFooterViewHolder(View view, Android.App.Activity activity) : base(view)
        {
            try
            {
                _activity = activity;
                TextView txtRedeemCoin = (TextView)view.FindViewById(Resource.Id.txtRedeemCoin);
                switchRedeemCoin = (Switch)view.FindViewById(Resource.Id.switchRedeemCoin);
                LinearLayout lnrOrderSummary = (LinearLayout)view.FindViewById(Resource.Id.lnrOrderSummary);
                TextView txtHeadingPriceDetailsOrderSummary = (TextView)view.FindViewById(Resource.Id.txtHeadingPriceDetailsOrderSummary);
                RelativeLayout rltPriceOrderSummary = (RelativeLayout)view.FindViewById(Resource.Id.rltPriceOrderSummary);
                TextView txtPriceNameOrderSummary = (TextView)view.FindViewById(Resource.Id.txtPriceNameOrderSummary);
                txtPriceValue = (TextView)view.FindViewById(Resource.Id.txtPriceValue);
                RelativeLayout rltDeliveryFeeOrderSummary = (RelativeLayout)view.FindViewById(Resource.Id.rltDeliveryFeeOrderSummary);
                TextView txtDeliveryFee = (TextView)view.FindViewById(Resource.Id.txtDeliveryFee);
                txtDeliveryFeeValue = (TextView)view.FindViewById(Resource.Id.txtDeliveryFeeValue);
                RelativeLayout rltRedeemAmountOrderSummary = (RelativeLayout)view.FindViewById(Resource.Id.rltRedeemAmountOrderSummary);
                TextView txtRedeemAmount = (TextView)view.FindViewById(Resource.Id.txtRedeemAmount);
                txtRedeemAmountValue = (TextView)view.FindViewById(Resource.Id.txtRedeemAmountValue);
                RelativeLayout rltTotalAmountOrderSummary = (RelativeLayout)view.FindViewById(Resource.Id.rltTotalAmountOrderSummary);
                TextView txtTotalAmount = (TextView)view.FindViewById(Resource.Id.txtTotalAmount);
                txtTotalAmountValue = (TextView)view.FindViewById(Resource.Id.txtTotalAmountValue);


                txtRedeemCoin.Text = LocalizationResources.OrderSummary_RedeemCoin;
                txtHeadingPriceDetailsOrderSummary.Text = LocalizationResources.Global_PriceDetailsTitle;
                txtPriceNameOrderSummary.Text = LocalizationResources.Global_Price;
                txtDeliveryFee.Text = LocalizationResources.Global_DeliveryFee;
                txtRedeemAmount.Text = LocalizationResources.Global_RedeemAmount;
                txtTotalAmount.Text = LocalizationResources.Global_TotalAmount;

                txtRedeemCoin.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtHeadingPriceDetailsOrderSummary.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtPriceNameOrderSummary.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtPriceValue.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtDeliveryFee.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtDeliveryFeeValue.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtRedeemAmount.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtRedeemAmountValue.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtTotalAmount.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtTotalAmountValue.SetTypeface(FontFactory.GetGothaProBold(_activity), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(CartModel _orderViewModel)
        {
            try
            {
                cartModel = _orderViewModel;
                // Only the total amount text is bound here. The price, delivery fee and redeem
                // value views keep their layout text.
                txtTotalAmountValue.Text = string.Format(LocalizationResources.Global_Desc, cartModel.TotalAmmount.ToString());
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// List adapter for the return-type chooser. Each item's IsSelected flag decides its text
    /// colour, and a tap marks exactly that item as selected.
    /// </summary>
    public class TypeDialogAdapter : BaseAdapter<OrderReturnTypeModel>
    {
        Android.App.Activity _context;
        List<OrderReturnTypeModel> _lstReturnTypes;
        TypeDialogFragment _typeDialogFragment;
        public TypeDialogAdapter(Android.App.Activity context, List<OrderReturnTypeModel> lstProductModels, TypeDialogFragment typeDialogFragment)
        {
            try
            {
                _context = context;
                _lstReturnTypes = lstProductModels;
                _typeDialogFragment = typeDialogFragment;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Returns null instead of throwing when no list has been set.
        /// </summary>
        public override OrderReturnTypeModel this[int position]
        {
            get
            {
                if(_lstReturnTypes != null)
                {
                    return _lstReturnTypes[position];
                }
                return null;
            }
        }

        public override int Count
        {
            get
            {
                return _lstReturnTypes.Count;
            }
        }

        /// <summary>
        /// Returns the position, wrapped as a Java object, not the model. Callers that need the
        /// model use the indexer.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Reuses convertView when its Tag holds a TypeDialogAdapterViewHolder. Otherwise it
        /// inflates item_reason, builds the holder and stores it in the Tag. Fields that depend on
        /// the item are set on every call.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            var item = _lstReturnTypes[position];
            TypeDialogAdapterViewHolder holder = null;
            try
            {
                if (view != null)
                {
                    holder = view.Tag as TypeDialogAdapterViewHolder;
                }
                if (holder == null)
                {
                    holder = new TypeDialogAdapterViewHolder();
                    // Inflated with no parent, so the root element's layout params from the XML
                    // are not applied.
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.item_reason, null);
                    holder.txtTypeName = view.FindViewById<TextView>(Resource.Id.txtReason);
                    holder.imgSelect = view.FindViewById<ImageView>(Resource.Id.imgSelect);
                    holder.txtTypeName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                    holder.imgSelect.SetColorFilter(Utils.TopNavBackgroundColor);
                    holder.txtTypeName.Click -= TxtTypeName_Click;
                    holder.txtTypeName.Click += TxtTypeName_Click;
                    view.Tag = holder;
                }
                // A recycled row can show a different item, so the position is stored on the
                // TextView each time, and the click handler reads it back.
                holder.txtTypeName.Tag = position;
                holder.txtTypeName.Text = item.LocaleReturnType;
                // The selected item uses the top navigation colour and the others use dark gray.
                holder.txtTypeName.SetTextColor(item.IsSelected ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.colorDarkGray)));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return view;
        }

        /// <summary>
        /// Makes the tapped item the only selected one, tells the fragment about it through
        /// AddType, and redraws so the colours update.
        /// </summary>
        void TxtTypeName_Click(object sender, EventArgs e)
        {
            try
            {
                // Unboxes the position stored in the Tag by GetView. It is the position as of the
                // row's last bind.
                int position = (int)(sender as TextView).Tag;
                // The lambda assigns false to every item's IsSelected while FindAll walks the
                // list, which clears the previous choice. The list FindAll returns is not used.
                _lstReturnTypes.FindAll(x => x.IsSelected = false);
                _lstReturnTypes[position].IsSelected = true;
                _typeDialogFragment.AddType(_lstReturnTypes[position]);
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Replaces the list and fragment and redraws. The new list's own IsSelected flags decide
        /// which item is highlighted.
        /// </summary>
        public void UpdateItem(List<OrderReturnTypeModel> lstProductModels, TypeDialogFragment typeDialogFragment)
        {
            try
            {
                _lstReturnTypes = lstProductModels;
                _typeDialogFragment = typeDialogFragment;
                NotifyDataSetChanged();
            }

            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
    /// <summary>
    /// Extends Java.Lang.Object so an instance can be stored in View.Tag and read back with an
    /// as-cast in GetView.
    /// </summary>
    class TypeDialogAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtTypeName { get; set; }
        public ImageView imgSelect { get; set; }
    }
}
