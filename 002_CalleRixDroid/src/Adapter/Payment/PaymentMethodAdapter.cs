/*
 * Lists payment methods from a PaymentViewModel in a RecyclerView, one row per entry in Items,
 * each bound through PaymentMethodViewHolder. The holder shows the method's name and picks an icon
 * by comparing that name with localized labels for online, wallet and cash-on-delivery payment. It
 * hides the next arrow only for cash on delivery. UpdateItem swaps in a new view model and redraws
 * the whole list.
 */
using Android.App;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;
using System;

namespace CalleRix.Droid.Adapter.Payment
{
    using Activity = Android.App.Activity;

    public class PaymentMethodAdapter : RecyclerView.Adapter
    {
        private Activity _activity;
        private PaymentViewModel _paymentViewModel;

        public PaymentMethodAdapter(Activity activity, PaymentViewModel paymentViewModel)
        {
            try
            {
                _paymentViewModel = paymentViewModel;
                _activity = activity;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int ItemCount
        {
            // Reads Items on every call, so changes to the view model's list appear once the
            // adapter is notified.
            get { return _paymentViewModel.Items.Count; }
        }


        /// <summary>
        /// There is one row type, so the position indexes Items directly.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                int type = GetItemViewType(position);
                ((PaymentMethodViewHolder)holder).BindData(_paymentViewModel.Items[position]);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        /// <summary>
        /// The view type is ignored, and every row uses item_payment_method.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_payment_method, parent, false);
            return new PaymentMethodViewHolder(itemView, _activity);
        }
        public void UpdateItem(Activity activity, PaymentViewModel paymentViewModel)
        {
            try
            {
                _paymentViewModel = paymentViewModel;
                _activity = activity;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
    public class PaymentMethodViewHolder : RecyclerView.ViewHolder
    {
        private Activity _activity;
        public ImageView imgPaymentMethod { get; set; }
        public TextView txtPaymentMethodName { get; set; }
        public ImageView imgPaymentNext { get; set; }
        /// <summary>
        /// Holds the model last passed to BindData.
        /// </summary>
        PaymentModel Item;

        public PaymentMethodViewHolder(View view, Activity activity) : base(view)
        {
            try
            {

                _activity = activity;
                imgPaymentMethod = view.FindViewById<ImageView>(Resource.Id.imgPaymentMethod);
                txtPaymentMethodName = view.FindViewById<TextView>(Resource.Id.txtPaymentMethodName);
                imgPaymentNext = view.FindViewById<ImageView>(Resource.Id.imgPaymentNext);
                txtPaymentMethodName.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public void BindData(PaymentModel _item)
        {
            try
            {
                Item = _item;

                txtPaymentMethodName.Text = Item.PaymentName;
                // The name is matched against localized labels, so the icon depends on the current
                // localization. A name matching none of the three sets no image, and the row keeps
                // whatever icon it showed before.
                if (Item.PaymentName == LocalizationResources.PaymentMethod_OnlinePayment)
                {
                    imgPaymentMethod.SetImageResource(Resource.Drawable.icon_payment_npspay);
                }
                else if (Item.PaymentName == LocalizationResources.PaymentMethod_WalletsPayment)
                {
                    imgPaymentMethod.SetImageResource(Resource.Drawable.ic_payment_wallet);
                }
                else if (Item.PaymentName == LocalizationResources.PaymentMethod_CODPayment)
                {
                    imgPaymentMethod.SetImageResource(Resource.Drawable.ic_cod);
                }

                // Both branches set the visibility so a recycled row never keeps the arrow state
                // of the method it showed before.
                if (Item.PaymentName == LocalizationResources.PaymentMethod_CODPayment)
                {
                    imgPaymentNext.Visibility = ViewStates.Gone;
                }
                else
                {
                    imgPaymentNext.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
    }
}
