/*
 * Holds one notification row with title, type and description text, plus a ripple area that, when
 * tapped, reports the notification to the API and reopens MainActivity with it. BindData stores
 * the item so the click handler knows which notification to act on. The click handler is attached
 * only in the constructor, which runs once per holder, so each holder has a single subscription.
 */
using System;
using Android.App;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Balysv.Materialripple;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;

namespace CalleRix.Droid.Adapter.Dashboard
{
    public class NotificationListViewHolder : RecyclerView.ViewHolder
    {
        #region CLASS VARIABLES

        Android.App.Activity _activity;
        /// <summary>
        /// The notification last bound to this row; the click handler reads its id, title and type
        /// from here.
        /// </summary>
        NotificationListModel Item;

        public MaterialRippleLayout materialRippleLayout { get; set; }
        public ImageView imgUser { get; set; }
        public TextView txtName { get; set; }
        public TextView txtType { get; set; }
        public TextView txtDescription { get; set; }
        #endregion

        #region INITIALIZATION METHODS

        public NotificationListViewHolder(View view, Android.App.Activity activity) : base(view)
        {
            try
            {
                _activity = activity;
                materialRippleLayout = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                imgUser = view.FindViewById<ImageView>(Resource.Id.imgUser);
                txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                txtType = view.FindViewById<TextView>(Resource.Id.txtType);
                txtDescription = view.FindViewById<TextView>(Resource.Id.txtDescription);

                txtName.SetTypeface(FontFactory.GetGothaProMedium(_activity), Android.Graphics.TypefaceStyle.Normal);
                txtType.SetTypeface(FontFactory.GetGothaProRegular(_activity), Android.Graphics.TypefaceStyle.Normal);
                txtDescription.SetTypeface(FontFactory.GetGothaProRegular(_activity), Android.Graphics.TypefaceStyle.Normal);
                materialRippleLayout.Click += MaterialRippleLayout_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region CLASS METHODS



        #endregion

        #region BIND 

        public void BindData(NotificationListModel _item)
        {
            try
            {
                Item = _item;

                txtName.Text = Item.LocaleTitle;
                txtType.Text = Item.LocaleNotificationType;
                txtDescription.Text = Item.LocaleDescription;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region UI EVENTS

        private async void MaterialRippleLayout_Click(object sender, EventArgs e)
        {
            try
            {
                // The API call is awaited first; if it throws, the catch logs the exception and no
                // navigation happens.
                await new ViewModels.NotificationViewModel().UpdateLoadAPIAsync(Item.NotificationId.ToString());
                // Repackages the row as a PushNotification, which is sent as a serialized string
                // in the "Notification" extra next to the "IsNotification" flag.
                var notification = new PushNotification { Alert = Item.LocaleTitle, ItemType = Item.NotificationType, RefId = Item.NotificationId.ToString() };
                Intent _Intent = new Intent(_activity, typeof(MainActivity));
                // With ClearTop, any activities above an existing MainActivity in the task are
                // closed.
                _Intent.AddFlags(ActivityFlags.ClearTop);
                _Intent.PutExtra("IsNotification", true);
                _Intent.PutExtra("Notification", notification.Serialize());
                _activity.StartActivity(_Intent);
                // The hosting activity is finished after the start request so it does not remain
                // behind MainActivity.
                _activity.Finish();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion
    }
}
