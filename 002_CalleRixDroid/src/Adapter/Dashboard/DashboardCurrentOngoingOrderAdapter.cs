/*
 * Shows at most two current orders as RecyclerView rows. The adapter holds the order list and the
 * host activity. OnCreateViewHolder inflates a row and builds a holder that sets the row's labels
 * and fonts once. OnBindViewHolder then passes the order at each position to BindData, which fills
 * in the picture, customer name, order number and date. UpdateItem swaps in a new list and
 * redraws. Tapping any row opens the order-status section through MainActivity, whichever order it
 * shows; most steps catch exceptions and hand them to LogException instead of throwing.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using Android.Support.V7.Widget;

namespace CalleRix.Droid.Adapter.Dashboard
{
    public class DashboardCurrentOngoingOrderAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _activity;
        /// <summary>
        /// Public, so other code can read the list. UpdateItem keeps the reference it is given
        /// without copying it, so later changes the caller makes to that list show up on the next
        /// bind.
        /// </summary>
        public List<DealerOrderModel> _lstCurrentOrder;

        public DashboardCurrentOngoingOrderAdapter(Android.App.Activity activity, List<DealerOrderModel> lstCurrentOrder)
        {
            try
            {
                _activity = activity;
                _lstCurrentOrder = lstCurrentOrder;
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardCurrentOngoingOrderAdapter.cs", ".ctor", 29);
            }
        }

        /// <summary>
        /// Caps the row count at two. A list of 5 orders gives 2 rows showing the first two
        /// entries, a list of 1 gives 1 row, and an empty list gives 0. The list must not be null,
        /// because Count is read with no check.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (_lstCurrentOrder.Count <= 2)
                    return _lstCurrentOrder.Count;


                return 2;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // A holder of another type casts to null, so BindData throws and the catch below
                // handles it.
                var viewholder = holder as DashboardCurrentOngoingOrderViewHolder;
                viewholder.BindData(_lstCurrentOrder[position]);
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardCurrentOngoingOrderAdapter.cs", "OnBindViewHolder", 43);
            }
        }

        /// <summary>
        /// The view is inflated without attaching to the parent, because RecyclerView adds the row
        /// itself. The activity goes to the holder for fonts, drawables and the click action.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.adapter_dashboard_current_order_item, parent, false);
            return new DashboardCurrentOngoingOrderViewHolder(view, _activity);
        }

        /// <summary>
        /// Replaces the whole list and redraws every row; ItemCount still limits the display to
        /// two.
        /// </summary>
        public void UpdateItem(List<DealerOrderModel> lstCurrentOrder)
        {
            try
            {
                _lstCurrentOrder = lstCurrentOrder;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardCurrentOngoingOrderAdapter.cs", "UpdateItem", 62);
            }
        }
    }

    public class DashboardCurrentOngoingOrderViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _activity;
        private DealerOrderModel Item { get; set; }

        public LinearLayout lnrCurrentOrders { get; set; }
        public ImageView imgUser { get; set; }
        public TextView txtName { get; set; }
        public TextView txtOrderIdTitle { get; set; }
        public TextView txtOrderIdValue { get; set; }
        public TextView txtDateofOrderTitle { get; set; }
        public TextView txtDateofOrderValue { get; set; }

        /// <summary>
        /// Looks up the row's views and sets the fixed titles and fonts once here, so BindData only
        /// writes per-order values. An exception partway through skips the remaining setup.
        /// </summary>
        public DashboardCurrentOngoingOrderViewHolder(View itemView, Android.App.Activity activity) : base(itemView)
        {
            try
            {
                _activity = activity;

                lnrCurrentOrders = itemView.FindViewById<LinearLayout>(Resource.Id.lnrCurrentOrders);
                imgUser = itemView.FindViewById<ImageView>(Resource.Id.imgUser);
                txtName = itemView.FindViewById<TextView>(Resource.Id.txtName);
                txtOrderIdTitle = itemView.FindViewById<TextView>(Resource.Id.txtOrderIdTitle);
                txtOrderIdValue = itemView.FindViewById<TextView>(Resource.Id.txtOrderIdValue);
                txtDateofOrderTitle = itemView.FindViewById<TextView>(Resource.Id.txtDateofOrderTitle);
                txtDateofOrderValue = itemView.FindViewById<TextView>(Resource.Id.txtDateofOrderValue);

                txtOrderIdTitle.Text = $"{LocalizationResources.Dashboard_OrderId}:";
                txtDateofOrderTitle.Text = $"{LocalizationResources.Dashboard_DateofOrder}:";
                txtName.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtOrderIdTitle.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtOrderIdValue.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtDateofOrderTitle.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtDateofOrderValue.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);

                // Removing the handler before adding it keeps exactly one subscription on the row.
                lnrCurrentOrders.Click -= LnrCurrentOrders_Click;
                lnrCurrentOrders.Click += LnrCurrentOrders_Click;
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardCurrentOngoingOrderAdapter.cs", ".ctor", 109);
            }
        }

        /// <summary>
        /// Does not use the bound order, so every row leads to the same order-status entry. The
        /// activity must be a MainActivity; otherwise the cast gives null and the call throws into
        /// the catch. The slide-menu entry at index 1 is marked expanded and given the order-status
        /// title before HeaderListClick is called.
        /// </summary>
        private void LnrCurrentOrders_Click(object sender, EventArgs e)
        {
            try
            {
                (_activity as MainActivity)._lstSlidemenuItem[1].IsExpand = true;
                (_activity as MainActivity)._lstSlidemenuItem[1].ExpandTitle = LocalizationResources.Global_OrderStatusTitle;
                (_activity as MainActivity).HeaderListClick(LocalizationResources.Global_OrderStatusTitle, 1, true, 0);
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardCurrentOngoingOrderAdapter.cs", "LnrCurrentOrders_Click", 123);
            }
        }

        /// <summary>
        /// A non-empty ProfileImage selects a remote load from ProfileUrl, with default_pic as the
        /// placeholder. Otherwise default_pic is set directly, which also replaces a picture left
        /// over from the order this recycled row showed before.
        /// </summary>
        public void BindData(DealerOrderModel item)
        {
            try
            {
                Item = item;

                if (!string.IsNullOrEmpty(Item.ProfileImage))
                    Utils.SetRemoteImage(imgUser, Item.ProfileUrl, true, false, ContextCompat.GetDrawable(_activity, Resource.Drawable.default_pic));
                else
                    imgUser.SetImageResource(Resource.Drawable.default_pic);

                txtName.Text = Item.LocaleCustomerName;
                txtOrderIdValue.Text = Item.OrderNo;
                // The date text follows the shared Utility.DateFormat pattern.
                txtDateofOrderValue.Text = Item.OrderDate.ToString(Utility.DateFormat);
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardCurrentOngoingOrderAdapter.cs", "BindData", 146);
            }
        }
    }
}
