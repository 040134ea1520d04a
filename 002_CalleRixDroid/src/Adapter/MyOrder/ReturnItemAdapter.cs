/*
 * Lists an order's return requests in a RecyclerView. ReturnItemAdapter inflates
 * listView_item_return_detail_view for each row and wraps it in a ReturnItemListViewHolder. It
 * then binds the OrderReturnInfoModel at that position, and UpdateItem swaps in a new list and
 * redraws every row. The holder fills in the product names, return reason, formatted request date,
 * status and a quantity badge.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.MyOrder
{
    public class ReturnItemAdapter : RecyclerView.Adapter
    {
        #region Variable Declaration
        /// <summary>
        /// Activity handed to every holder, which uses it for fonts, colors and the nested list's
        /// layout manager.
        /// </summary>
        readonly Android.App.Activity _context;
        /// <summary>
        /// Read directly by ItemCount, so it must not be null once the RecyclerView asks for a
        /// count.
        /// </summary>
        List<OrderReturnInfoModel> _lstOrderReturnInforModels;
        #endregion
        #region Constructor
        public ReturnItemAdapter(Android.App.Activity context, List<OrderReturnInfoModel> lstOrderReturnInforModels)
        {
            try
            {
                _context = context;
                _lstOrderReturnInforModels = lstOrderReturnInforModels;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int ItemCount => _lstOrderReturnInforModels.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // A holder of any other type casts to null; the exception thrown by BindData is
                // logged, and the row stays unbound.
                ReturnItemListViewHolder viewHolder = holder as ReturnItemListViewHolder;
                viewHolder.BindData(_lstOrderReturnInforModels[position]);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // With attachToRoot false, RecyclerView attaches the row itself; the parent is passed
            // so the row's layout params resolve against it.
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.listView_item_return_detail_view, parent, false);
            return new ReturnItemListViewHolder(itemView, _context);
        }
        public void UpdateItem(List<OrderReturnInfoModel> lstOrderReturnInforModels)
        {
            try
            {
                _lstOrderReturnInforModels = lstOrderReturnInforModels;
                // The adapter keeps the caller's list reference and rebinds every row.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

    }
    public class ReturnItemListViewHolder : RecyclerView.ViewHolder
    {
        #region Variable Declaration
        readonly Android.App.Activity _context;
        /// <summary>
        /// Model last bound to this holder; nothing else in the class reads it after BindData.
        /// </summary>
        OrderReturnInfoModel Item;
        public CardView cardReturnItem { get; set; }
        public ImageView imgReturnItem { get; set; }
        public TextView txtReturnItemProductName { get; set; }
        public TextView txtReturnItemInnerProductName { get; set; }
        public TextView txtReturnItemCategoryName { get; set; }
        public TextView txtReturnItemQuantityCount { get; set; }
        public TextView txtReturnItemRequestDate { get; set; }
        public TextView txtRequestItemStatus { get; set; }
        public RecyclerView recyclerViewReturnItem { get; set; }
        #endregion
        #region Constructor
        public ReturnItemListViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                cardReturnItem = view.FindViewById<CardView>(Resource.Id.cardReturnItem);
                imgReturnItem = view.FindViewById<ImageView>(Resource.Id.imgReturnItem);
                txtReturnItemProductName = view.FindViewById<TextView>(Resource.Id.txtReturnItemProductName);
                txtReturnItemInnerProductName = view.FindViewById<TextView>(Resource.Id.txtReturnItemInnerProductName);
                txtReturnItemCategoryName = view.FindViewById<TextView>(Resource.Id.txtReturnItemCategoryName);
                txtReturnItemQuantityCount = view.FindViewById<TextView>(Resource.Id.txtReturnItemQuantityCount);
                txtReturnItemRequestDate = view.FindViewById<TextView>(Resource.Id.txtReturnItemRequestDate);
                txtRequestItemStatus = view.FindViewById<TextView>(Resource.Id.txtRequestItemStatus);
                recyclerViewReturnItem = view.FindViewById<RecyclerView>(Resource.Id.recyclerViewReturnItem);
                // The nested list gets a vertical LinearLayoutManager but no adapter in this
                // class, and it stays hidden because BindData never changes its visibility.
                recyclerViewReturnItem.SetLayoutManager(new LinearLayoutManager(_context));

                txtReturnItemProductName.SetTypeface(FontFactory.GetGothaProMedium(_context), Android.Graphics.TypefaceStyle.Normal);
                txtReturnItemInnerProductName.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtReturnItemCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtReturnItemQuantityCount.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtReturnItemRequestDate.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtRequestItemStatus.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                // The quantity count is drawn as a badge built in code from two color resources
                // referenced by their raw ids.
                txtReturnItemQuantityCount.Background = DrawableUtils.CustomDrawable(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(_context, 2131034262)), 0, 1, (int)new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(_context, 2131034263)), true);
                recyclerViewReturnItem.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
        #region Custom Method

        public void BindData(OrderReturnInfoModel _item)
        {
            try
            {
                this.Item = _item;
                txtReturnItemProductName.Text = Item.LocaleProductName;
                txtReturnItemInnerProductName.Text = Item.LocaleInnerProductName;
                txtReturnItemCategoryName.Text = Item.LocaleReasonToReturn;
                // The localized label comes first, then the request date formatted with
                // Utility.DateFormat.
                txtReturnItemRequestDate.Text = $"{LocalizationResources.RequestStatus_RequestDate}: {Item.RequestDate.ToString(Utility.DateFormat)}";
                txtRequestItemStatus.Text = Item.LocaleStatus;
                // Quantities longer than two characters (100 and above, or -10 and below) get a
                // 35dp square badge and a smaller text size so the digits fit.
                if (Item.Quantity.ToString().Length > 2)
                {
                    RelativeLayout.LayoutParams imgparam = (RelativeLayout.LayoutParams)txtReturnItemQuantityCount.LayoutParameters;
                    imgparam.Height = CalleRix.Droid.Helper.Utils.DpToPixels(35);
                    imgparam.Width = CalleRix.Droid.Helper.Utils.DpToPixels(35);
                    txtReturnItemQuantityCount.LayoutParameters = imgparam;
                    // The float setter takes this value in scaled pixels.
                    txtReturnItemQuantityCount.TextSize = 12;
                    txtReturnItemQuantityCount.Text = Item.Quantity.ToString();
                }
                else
                {
                    txtReturnItemQuantityCount.Text = Item.Quantity.ToString();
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
