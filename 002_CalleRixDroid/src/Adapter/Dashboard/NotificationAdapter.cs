/*
 * Shows every notification as a RecyclerView row, with no cap on the count. The adapter keeps the
 * list and the activity, inflates the notification row layout for each new holder, and passes the
 * item at each position to that holder's BindData. UpdateItem replaces the list and redraws all
 * rows. Exceptions in these steps are caught and handed to LogException rather than thrown.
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
using CalleRix.Models;
using Android.Support.V7.Widget;

namespace CalleRix.Droid.Adapter.Dashboard
{
    public class NotificationAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _activity;
        /// <summary>
        /// Public, so other code can read or change the list. Changes made without UpdateItem are
        /// not redrawn until the adapter is notified.
        /// </summary>
        public List<NotificationListModel> _lstNotification;

        public NotificationAdapter(Android.App.Activity activity, List<NotificationListModel> lstNotification)
        {
            try
            {
                _activity = activity;
                _lstNotification = lstNotification;
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/NotificationAdapter.cs", ".ctor", 26);
            }
        }

        /// <summary>
        /// Each notification gets a row. A null list makes this throw, so the list must be set
        /// first.
        /// </summary>
        public override int ItemCount => _lstNotification.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {

            try
            {
                // A holder of another type casts to null, and the next call throws into the catch.
                var viewholder = holder as NotificationListViewHolder;
                viewholder.BindData(_lstNotification[position]);
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/NotificationAdapter.cs", "OnBindViewHolder", 40);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.adapter_notification_item, parent, false);
            return new NotificationListViewHolder(view, _activity);
        }

        public void UpdateItem(List<NotificationListModel> lstNotification)
        {
            try
            {
                _lstNotification = lstNotification;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/NotificationAdapter.cs", "UpdateItem", 59);
            }
        }
    }

}
