/*
 * Holds a loading-footer row with the same setup as the confirmed-order loader. It stores the
 * lnr_loader container and the circular progress bar and tints the spinner with the top navigation
 * color.
 */
using Android.Content.Res;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using System;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class CODOrderPendingLoadViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }

        public CODOrderPendingLoadViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                // Locate the ViewHolder Class Row Layout Views
                _context = context;
                // The container is public so an adapter can make it visible when it binds the row.
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnr_loader);
                progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressBarCircular);

                progressBarCircular.IndeterminateTintList = ColorStateList.ValueOf(Helper.Utils.TopNavBackgroundColor);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
