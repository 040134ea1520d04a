/*
 * Binds one dispute row and writes the user's edits on it into the
 * Product.DisputeProductContentFiles of the hosting DisputeItemActivity. The constructor finds the
 * views, sets fonts and localized labels, and hides the reason, description and attachment
 * sections until a quantity is chosen. Each handler reads the row index from the Tag of the view
 * that raised the event and changes that list entry. The plus and minus buttons set
 * ReturnQuantity, typing sets ReturnDescription, the reason dialog sets ReturnType and
 * ReturnReasonType, and the attachment area asks the activity to pick an image. BindData fills the
 * image, the name, the returnable count and the attachment badge from one Content item.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Util;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.MyOrder
{
    public class ProductDisputeContentHolder : RecyclerView.ViewHolder, View.IOnTouchListener
    {
        #region Variable Declaration
        /// <summary>
        /// Must be a DisputeItemActivity, because every handler casts it to that type to reach
        /// Product, productQuantity, Attachment or SupportFragmentManager.
        /// </summary>
        readonly Android.App.Activity _context;
        CalleRix.Models.Content Item;
        private OrderReturnTypeModel SelectedReturnType = new OrderReturnTypeModel();
        public RelativeLayout rltProductContent { get; set; }
        public ImageView imgProduct { get; set; }
        public RelativeLayout rltHeader { get; set; }
        public TextView txtProductContentName { get; set; }
        public TextView txtProductContentValue { get; set; }
        public TextView txtAlreadyReturnItem { get; set; }
        public RelativeLayout rltQuantity { get; set; }
        public TextView txtQuantityTitle { get; set; }
        public LinearLayout lnrQuantity { get; set; }
        public ImageView fab_qty_add { get; set; }
        public TextView txtQty { get; set; }
        public ImageView fab_qty_sub { get; set; }
        public LinearLayout lnrTransporentView { get; set; }
        public RelativeLayout rltPlusNew { get; set; }
        public RelativeLayout rltMinusNew { get; set; }
        public LinearLayout rltType { get; set; }
        public TextView txtTypeTitle { get; set; }
        public RelativeLayout rltTypeValue { get; set; }
        public TextView txtTypeValue { get; set; }
        public ImageView imgDown { get; set; }
        public LinearLayout lnrDescription { get; set; }
        public TextView txtDescriptionTitle { get; set; }
        public EditText edtDescriptionValue { get; set; }
        public LinearLayout lnrAttachment { get; set; }
        public TextView txtAttachmentTitle { get; set; }
        public RelativeLayout lnrAttachmentValue { get; set; }
        public ImageView imgAttachment { get; set; }
        public TextView txtAttachmentValue { get; set; }
        public TextView txtAttachmentCount { get; set; }
        /// <summary>
        /// Id of the last reason chosen in this holder; it is passed to
        /// TypeDialogFragment.NewInstace the next time the reason dialog opens.
        /// </summary>
        int _typeId;
        /// <summary>
        /// Holds the row index between opening the reason dialog and its AddTypeData callback,
        /// which gets only the chosen reason and not the row.
        /// </summary>
        int returnpos;
        #endregion
        #region Constructor
        public ProductDisputeContentHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                rltProductContent = view.FindViewById<RelativeLayout>(Resource.Id.rltProductContent);
                imgProduct = view.FindViewById<ImageView>(Resource.Id.imgProduct);
                rltHeader = view.FindViewById<RelativeLayout>(Resource.Id.rltHeader);
                txtProductContentName = view.FindViewById<TextView>(Resource.Id.txtProductContentName);
                txtProductContentValue = view.FindViewById<TextView>(Resource.Id.txtProductContentValue);
                txtAlreadyReturnItem = view.FindViewById<TextView>(Resource.Id.txtAlreadyReturnItem);
                rltQuantity = view.FindViewById<RelativeLayout>(Resource.Id.rltQuantity);
                txtQuantityTitle = view.FindViewById<TextView>(Resource.Id.txtQuantityTitle);
                lnrQuantity = view.FindViewById<LinearLayout>(Resource.Id.lnrQuantity);
                fab_qty_add = view.FindViewById<ImageView>(Resource.Id.fab_qty_add);
                txtQty = view.FindViewById<TextView>(Resource.Id.txtQty);
                fab_qty_sub = view.FindViewById<ImageView>(Resource.Id.fab_qty_sub);
                lnrTransporentView = view.FindViewById<LinearLayout>(Resource.Id.lnrTransporentView);
                rltPlusNew = view.FindViewById<RelativeLayout>(Resource.Id.rltPlusNew);
                rltMinusNew = view.FindViewById<RelativeLayout>(Resource.Id.rltMinusNew);
                rltType = view.FindViewById<LinearLayout>(Resource.Id.rltType);
                txtTypeTitle = view.FindViewById<TextView>(Resource.Id.txtTypeTitle);
                rltTypeValue = view.FindViewById<RelativeLayout>(Resource.Id.rltTypeValue);
                txtTypeValue = view.FindViewById<TextView>(Resource.Id.txtTypeValue);
                imgDown = view.FindViewById<ImageView>(Resource.Id.imgDown);
                lnrDescription = view.FindViewById<LinearLayout>(Resource.Id.lnrDescription);
                txtDescriptionTitle = view.FindViewById<TextView>(Resource.Id.txtDescriptionTitle);
                edtDescriptionValue = view.FindViewById<EditText>(Resource.Id.edtDescriptionValue);
                lnrAttachment = view.FindViewById<LinearLayout>(Resource.Id.lnrAttachment);
                txtAttachmentTitle = view.FindViewById<TextView>(Resource.Id.txtAttachmentTitle);
                lnrAttachmentValue = view.FindViewById<RelativeLayout>(Resource.Id.lnrAttachmentValue);
                imgAttachment = view.FindViewById<ImageView>(Resource.Id.imgAttachment);
                txtAttachmentValue = view.FindViewById<TextView>(Resource.Id.txtAttachmentValue);
                txtAttachmentCount = view.FindViewById<TextView>(Resource.Id.txtAttachmentCount);
                txtProductContentName.SetTypeface(CalleRix.Droid.FontFactory.GetGothaProMedium(_context), Android.Graphics.TypefaceStyle.Normal);
                txtProductContentValue.SetTypeface(CalleRix.Droid.FontFactory.GetGothaProMedium(_context), Android.Graphics.TypefaceStyle.Normal);
                txtAlreadyReturnItem.SetTypeface(CalleRix.Droid.FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtQuantityTitle.SetTypeface(CalleRix.Droid.FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtQty.SetTypeface(CalleRix.Droid.FontFactory.GetGothaProMedium(_context), Android.Graphics.TypefaceStyle.Normal);
                txtTypeTitle.SetTypeface(CalleRix.Droid.FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtTypeValue.SetTypeface(CalleRix.Droid.FontFactory.GetGothaProMedium(_context), Android.Graphics.TypefaceStyle.Normal);
                txtDescriptionTitle.SetTypeface(CalleRix.Droid.FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                edtDescriptionValue.SetTypeface(CalleRix.Droid.FontFactory.GetGothaProMedium(_context), Android.Graphics.TypefaceStyle.Normal);
                txtAttachmentTitle.SetTypeface(CalleRix.Droid.FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtAttachmentValue.SetTypeface(CalleRix.Droid.FontFactory.GetGothaProMedium(_context), Android.Graphics.TypefaceStyle.Normal);
                txtAttachmentCount.SetTypeface(CalleRix.Droid.FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtAlreadyReturnItem.Text = LocalizationResources.DisputeItem_AlreadyRequested;
                txtQuantityTitle.Text = LocalizationResources.Global_Quantity;
                txtTypeTitle.Text = LocalizationResources.DisputeItem_Reason;
                txtTypeValue.Hint = LocalizationResources.DisputeItem_Reason;
                txtDescriptionTitle.Text = LocalizationResources.Global_Description;
                txtAttachmentTitle.Text = LocalizationResources.DisputeItem_Attachment;
                txtAttachmentValue.Hint = LocalizationResources.DisputeItem_SelectAttachment;
                // Gives the quantity control a rounded background in the accent color, with a
                // corner radius of 15 dp converted to pixels.
                lnrQuantity.Background = CalleRix.Droid.Helper.DrawableUtils.CustomDrawable(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(_context, Resource.Color.colorAccent)), CalleRix.Droid.Helper.Utils.DpToPixels(15), 1, (int)Color.White, false);
                txtAttachmentCount.Background = CalleRix.Droid.Helper.DrawableUtils.CustomDrawable(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(_context, 2131034262)), 0, 1, (int)new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(_context, 2131034263)), true);
                // txtQty starts at "0" and only the plus and minus handlers change it; BindData
                // leaves it and the three hidden sections as they are.
                txtQty.Text = "0";
                txtAlreadyReturnItem.Visibility = ViewStates.Gone;
                rltType.Visibility = ViewStates.Gone;
                lnrDescription.Visibility = ViewStates.Gone;
                lnrAttachment.Visibility = ViewStates.Gone;
                // Lets OnTouch manage scrolling inside the description box.
                edtDescriptionValue.SetOnTouchListener(this);
                // Each handler is removed before it is added, so it is attached only once to each
                // view.
                rltPlusNew.Click -= RltPlusNew_Click;
                rltPlusNew.Click += RltPlusNew_Click;
                rltMinusNew.Click -= RltMinusNew_Click;
                rltMinusNew.Click += RltMinusNew_Click;
                rltTypeValue.Click -= RltTypeValue_Click;
                rltTypeValue.Click += RltTypeValue_Click;
                lnrAttachmentValue.Click -= LnrAttachmentValue_Click;
                lnrAttachmentValue.Click += LnrAttachmentValue_Click;
                edtDescriptionValue.TextChanged -= EdtDescriptionValue_TextChanged;
                edtDescriptionValue.TextChanged += EdtDescriptionValue_TextChanged;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Copies the full current text into ReturnDescription of the row given by the EditText's
        /// Tag on every change. A cleared box stores an empty string, and because the submit step
        /// falls back to the reason text only on null, the empty string is sent.
        /// </summary>
        private void EdtDescriptionValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The Tag holds a boxed int; any other value makes the cast throw, and the catch
                // below handles it.
                int Tag = (int)((sender as EditText).Tag);
                CalleRix.Models.Content MyOrder = (_context as CalleRix.Droid.Activity.Order.DisputeItemActivity).Product.DisputeProductContentFiles[Tag];
                MyOrder.ReturnDescription = e.Text.ToString();
                (_context as CalleRix.Droid.Activity.Order.DisputeItemActivity).Product.DisputeProductContentFiles[Tag] = MyOrder;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Lets the description box scroll its own text inside the scrolling list. On each touch it
        /// asks the parent not to intercept, and it allows interception again when the finger
        /// lifts. Returning false leaves the event for the EditText to handle.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (v.Id == Resource.Id.edtDescriptionValue)
            {
                v.Parent.RequestDisallowInterceptTouchEvent(true);
                // The mask removes the pointer-index bits so that Up is matched for any pointer.
                switch (e.Action & MotionEventActions.Mask)
                {
                    case MotionEventActions.Up:
                        v.Parent.RequestDisallowInterceptTouchEvent(false);
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Raises the quantity by one, up to the returnable count shown in txtProductContentValue,
        /// and stores the shown value as ReturnQuantity. For example, with a count of 6, a tap at 6
        /// leaves 6. The three sections are shown on every tap, even when the count is 0 and the
        /// quantity stays 0.
        /// </summary>
        private void RltPlusNew_Click(object sender, EventArgs e)
        {
            try
            {
                int Tag = (int)((sender as RelativeLayout).Tag);
                int qty = Java.Lang.Integer.ParseInt(txtQty.Text);
                if (qty < Java.Lang.Integer.ParseInt(txtProductContentValue.Text))
                {
                    qty++;
                    txtQty.Text = qty.ToString();
                }
                rltType.Visibility = ViewStates.Visible;
                lnrDescription.Visibility = ViewStates.Visible;
                lnrAttachment.Visibility = ViewStates.Visible;
                CalleRix.Models.Content MyOrder = (_context as CalleRix.Droid.Activity.Order.DisputeItemActivity).Product.DisputeProductContentFiles[Tag];
                MyOrder.ReturnQuantity = Convert.ToInt32(txtQty.Text);
                (_context as CalleRix.Droid.Activity.Order.DisputeItemActivity).Product.DisputeProductContentFiles[Tag] = MyOrder;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Lowers the quantity by one but not below 0, and stores the shown value as
        /// ReturnQuantity. When the quantity reaches 0, the three sections are hidden again, but
        /// any reason, description or attachments already stored on the row stay on it.
        /// </summary>
        private void RltMinusNew_Click(object sender, EventArgs e)
        {
            try
            {
                int Tag = (int)((sender as RelativeLayout).Tag);
                int qty = Java.Lang.Integer.ParseInt(txtQty.Text);
                if (qty > 0)
                {
                    qty--;
                    txtQty.Text = qty.ToString();
                    // Hides the sections only on the step that reaches 0; a tap while already at 0
                    // leaves the visibility unchanged.
                    if (txtQty.Text == "0")
                    {
                        rltType.Visibility = ViewStates.Gone;
                        lnrDescription.Visibility = ViewStates.Gone;
                        lnrAttachment.Visibility = ViewStates.Gone;
                    }
                }
                CalleRix.Models.Content MyOrder = (_context as CalleRix.Droid.Activity.Order.DisputeItemActivity).Product.DisputeProductContentFiles[Tag];
                MyOrder.ReturnQuantity = Convert.ToInt32(txtQty.Text);
                (_context as CalleRix.Droid.Activity.Order.DisputeItemActivity).Product.DisputeProductContentFiles[Tag] = MyOrder;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the reason picker as a dialog fragment. Without a network connection the tap does
        /// nothing.
        /// </summary>
        private void RltTypeValue_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CalleRix.Droid.Helper.Utils.IsNetworkAvailable)
                {
                    return;
                }
                // Saved for AddProductValue, which must write into this row.
                returnpos = (int)((sender as RelativeLayout).Tag);
                Android.Support.V4.App.FragmentTransaction t = (_context as CalleRix.Droid.Activity.Order.DisputeItemActivity).SupportFragmentManager.BeginTransaction();
                // A dialog still showing under the "dialog" tag is removed in the same
                // transaction, so only one picker is open. AddToBackStack lets the back key close
                // the new one.
                Android.Support.V4.App.Fragment prev = (_context as CalleRix.Droid.Activity.Order.DisputeItemActivity).SupportFragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    t.Remove(prev);
                }
                t.AddToBackStack(null);
                CalleRix.Droid.Fragments.Order.TypeDialogFragment fragment = CalleRix.Droid.Fragments.Order.TypeDialogFragment.NewInstace(_typeId);
                fragment.Show(t, "dialog");
                // The chosen reason comes back through AddProductValue.
                fragment.AddTypeData += AddProductValue;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Receives the chosen reason. It keeps the id for the next time the dialog opens, shows
        /// the reason's localized name, and stores the id as ReturnType and the shown name as
        /// ReturnReasonType on the row saved in returnpos. The activity refuses to submit any
        /// disputed row whose ReturnType is still 0.
        /// </summary>
        private void AddProductValue(OrderReturnTypeModel obj)
        {
            try
            {
                _typeId = obj.Id;
                txtTypeValue.Text = obj.LocaleReturnType;
                txtTypeTitle.Visibility = ViewStates.Visible;
                SelectedReturnType = obj;
                CalleRix.Models.Content MyOrder = (_context as CalleRix.Droid.Activity.Order.DisputeItemActivity).Product.DisputeProductContentFiles[returnpos];
                MyOrder.ReturnReasonType = txtTypeValue.Text;
                MyOrder.ReturnType = obj.Id;
                (_context as CalleRix.Droid.Activity.Order.DisputeItemActivity).Product.DisputeProductContentFiles[returnpos] = MyOrder;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Passes the row index to the activity. The picked image comes back through the activity's
        /// OnActivityResult, which then redraws this row with the new count.
        /// </summary>
        private void LnrAttachmentValue_Click(object sender, EventArgs e)
        {
            try
            {
                int Tag = (int)((sender as RelativeLayout).Tag);
                (_context as CalleRix.Droid.Activity.Order.DisputeItemActivity).Attachment(Tag);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Custom Method

        /// <summary>
        /// Fills the row from one Content item. It sets only the image, the already-requested note,
        /// the name, the returnable count and the attachment badge, and does not change the
        /// quantity, reason or description views.
        /// </summary>
        public void BindData(CalleRix.Models.Content _item)
        {
            try
            {
                this.Item = _item;
                // With a FileUrl, it requests an 80 dp square image through the resize URL builder
                // and uses product_1 as the placeholder; without one, it shows product_1 directly.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    RelativeLayout.LayoutParams imgparam = (RelativeLayout.LayoutParams)imgProduct.LayoutParameters;
                    imgparam.Height = CalleRix.Droid.Helper.Utils.DpToPixels(80);
                    imgparam.Width = CalleRix.Droid.Helper.Utils.DpToPixels(80);
                    imgProduct.LayoutParameters = imgparam;
                    CalleRix.Droid.Helper.Utils.SetRemoteImage(imgProduct, CalleRix.Helpers.Utility.GetResizeImageURL(Item.ImageUrl, imgparam.Width, imgparam.Height), false, false, Android.Support.V4.Content.ContextCompat.GetDrawable(_context, Resource.Drawable.product_1), 0, 0, 3);
                }
                else
                {
                    imgProduct.SetImageResource(Resource.Drawable.product_1);
                }
                // Rows that can no longer be returned show the already-requested note in place of
                // the quantity controls, so no quantity can be set on them.
                if (Item.CanReturnRequest)
                {
                    txtAlreadyReturnItem.Visibility = ViewStates.Gone;
                    rltQuantity.Visibility = ViewStates.Visible;
                }
                else
                {
                    txtAlreadyReturnItem.Visibility = ViewStates.Visible;
                    rltQuantity.Visibility = ViewStates.Gone;
                }
                txtProductContentName.Text = Item.LocaleCompositeProductName;
                // The returnable count is the ordered quantity from the activity times this
                // content's per-item quantity, e.g. 2 × 3 = 6. The plus button caps txtQty at this
                // number.
                int ProductRemainQty = (_context as CalleRix.Droid.Activity.Order.DisputeItemActivity).productQuantity * Item.Quantity;
                txtProductContentValue.Text = ProductRemainQty.ToString();
                // The badge is hidden at 0 and shows the number of uploaded attachments otherwise.
                if (Item.DisputeAttachmentsCount > 0)
                {
                    txtAttachmentCount.Visibility = ViewStates.Visible;
                    txtAttachmentCount.Text = Item.DisputeAttachmentsCount.ToString();
                }
                else
                {
                    txtAttachmentCount.Visibility = ViewStates.Gone;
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
