/*
 * Shows a list of challans in a RecyclerView, where a final model whose GenerateChallanId is 0 is
 * drawn as a loading spinner instead of a challan card. GetItemViewType picks the row kind,
 * OnCreateViewHolder inflates the matching layout, and OnBindViewHolder fills it in. UpdateItem
 * swaps in a new list and redraws every row. Each card holder remembers the model it was last
 * bound to, and its two click handlers act on that model. Tapping the card opens
 * ChallanDetailsActivity for the challan, and the upload button passes its row position and
 * challan id back to the owning ChallanFragment.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using static CalleRix.Droid.Helper.DrawableUtils;
using static CalleRix.Droid.Helper.Utils;
using static CalleRix.Helpers.Utility;

namespace CalleRix.Droid.Adapter.Dealer
{
    using Activity = Android.App.Activity;

    /// <summary>
    /// Keeps the caller's list instance rather than a copy, and ItemCount and binding read it
    /// directly, so any change to the list must be followed by a notify call such as the one in
    /// UpdateItem.
    /// </summary>
    public class ChallanAdapter : RecyclerView.Adapter
    {
        Activity _context;
        List<ChallanModel> _lstChallan;
        ChallanFragment _frag;
        /// <summary>
        /// View-type ids returned by GetItemViewType and switched on when creating and binding
        /// rows: 0 marks the loader row and 1 a challan card.
        /// </summary>
        private static readonly int LAYOUT_LOADER = 0;
        private static readonly int LAYOUT_LIST = 1;
        public ChallanAdapter(Activity context, List<ChallanModel> lstChallan, ChallanFragment frag)
        {
            try
            {
                _context = context;
                _lstChallan = lstChallan;
                _frag = frag;
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        /// <summary>
        /// The loader placeholder is counted too, because it lives in the same list as the real
        /// challans.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                return _lstChallan.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // The row kind is worked out again so the holder can be cast to the class
                // OnCreateViewHolder built for it; a mismatched as-cast yields null, and the
                // exception that follows is caught and logged.
                var type = GetItemViewType(position);
                // The position is written into the button's Tag on every bind, because recycled
                // holders move between positions and BtnUpload_Click reads the row index back from
                // this Tag.
                if (type == LAYOUT_LIST)
                {
                    (holder as ChallanListViewHolder).BindData(_lstChallan[position]);
                    (holder as ChallanListViewHolder).btnUpload.Tag = position;
                }
                else if (type == LAYOUT_LOADER)
                {
                    (holder as ChallanListLoadViewHolder).lnrLoader.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }
        public override int GetItemViewType(int position)
        {
            // Only the last position can be the loader, and only when its model has
            // GenerateChallanId 0. For example, with 5 models and an id of 0 on the fifth,
            // position 4 returns LAYOUT_LOADER and positions 0–3 return LAYOUT_LIST. An id-0 model
            // anywhere else is drawn as an ordinary card.
            if (position == _lstChallan.Count - 1 && _lstChallan[position].GenerateChallanId == 0)
            {
                return LAYOUT_LOADER;
            }
            return LAYOUT_LIST;
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                var view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.item_challan, parent, false);
                return new ChallanListViewHolder(view, _context, _frag);
            }
            else if (viewType == LAYOUT_LOADER)
            {
                var view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.custom_loader, parent, false);
                return new ChallanListLoadViewHolder(view, _context);
            }
            // Reached only for a view type other than the two that GetItemViewType returns.
            return null;
        }
        /// <summary>
        /// Replaces the whole list and redraws every row; no per-item change notifications are
        /// sent.
        /// </summary>
        public void UpdateItem(List<ChallanModel> lstChallan)
        {
            try
            {
                _lstChallan = lstChallan;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }
    }
    /// <summary>
    /// View lookups, fonts and click wiring run once for each holder, while BindData runs again
    /// every time the holder is reused for another row.
    /// </summary>
    public class ChallanListViewHolder : RecyclerView.ViewHolder
    {
        Activity _context;
        /// <summary>
        /// Set by BindData and read by both click handlers, so a click acts on the challan most
        /// recently bound to this holder, not on the one it showed when it was created.
        /// </summary>
        ChallanModel Item;
        ChallanFragment _frag;

        public CardView cardExportStock { get; set; }
        public Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout { get; set; }
        public ImageView imgExportStock { get; set; }
        public TextView txtChallanNo { get; set; }
        public TextView txtDealerName { get; set; }
        public TextView txtDate { get; set; }
        public Button btnUpload { get; set; }
        public ChallanListViewHolder(View view, Activity context, ChallanFragment frag) : base(view)
        {
            try
            {
                _context = context;
                _frag = frag;
                cardExportStock = view.FindViewById<CardView>(Resource.Id.cardExportStock);
                materialRippleLayout = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                imgExportStock = view.FindViewById<ImageView>(Resource.Id.imgExportStock);
                txtChallanNo = view.FindViewById<TextView>(Resource.Id.txtChallanNo);
                txtDealerName = view.FindViewById<TextView>(Resource.Id.txtDealerName);
                txtDate = view.FindViewById<TextView>(Resource.Id.txtDate);
                btnUpload = view.FindViewById<Button>(Resource.Id.btnUpload);

                txtChallanNo.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtDealerName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtDate.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                btnUpload.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                btnUpload.Background = CustomDrawable(Utils.TopNavBackgroundColor, 5, 1, (int)Android.Graphics.Color.White);
                btnUpload.Text = LocalizeStrings.LocalizationResources.Global_UploadChallan;
                // Removing each handler before adding it leaves exactly one subscription for each
                // event, so one click runs its handler once.
                materialRippleLayout.Click -= MaterialRippleLayout_Click;
                materialRippleLayout.Click += MaterialRippleLayout_Click;
                btnUpload.Click -= BtnUpload_Click;
                btnUpload.Click += BtnUpload_Click;
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        private void BtnUpload_Click(object sender, EventArgs e)
        {
            try
            {
                // The row index comes from the Tag written in OnBindViewHolder and the challan id
                // comes from Item; both are set during the same bind.
                var position = (int)(sender as Button).Tag;
                _frag.Attachment(position, Item.GenerateChallanId);
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        private void MaterialRippleLayout_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the details screen with only the GenerateChallanId as an extra. ClearTop
                // means that if a ChallanDetailsActivity is already in the task, the activities
                // above it are closed instead of stacking another copy on top.
                var intent = new Android.Content.Intent(_context, typeof(CalleRix.Droid.Activity.Dealer.ChallanDetailsActivity));

                intent.PutExtra("GenerateChallanId", Item.GenerateChallanId);
                intent.AddFlags(Android.Content.ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(ChallanModel _item)
        {
            try
            {
                Item = _item;
                txtChallanNo.Text = $"{LocalizeStrings.LocalizationResources.Global_ChallanNumber} {Item.ChallanNumber}";
                txtDate.Text = $"{LocalizeStrings.LocalizationResources.Global_ChallanDate} {Item.ChallanDate.ToString(DateFormat)}";
                // When the model has no vehicle number, this line is hidden; its text is still
                // set, so it would hold only the label prefix.
                txtDealerName.Visibility = !string.IsNullOrEmpty(Item.VehicleNumber) ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
                txtDealerName.Text = $"{LocalizeStrings.LocalizationResources.Global_ChallanVehicalNo} {Item.VehicleNumber}";

                // The upload button appears only for Stage1 challans. Both branches set the
                // visibility, so a recycled holder never keeps the previous row's button state.
                if (Item.Status == ChallanStatus.Stage1)
                {
                    btnUpload.Visibility = ViewStates.Visible;
                }
                else
                {
                    btnUpload.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Row drawn for the loader placeholder model. Binding only makes lnrLoader visible, and the
    /// spinner is tinted with the top-bar color once, when the holder is created.
    /// </summary>
    public class ChallanListLoadViewHolder : RecyclerView.ViewHolder
    {
        Activity _context;
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }
        public ChallanListLoadViewHolder(View view, Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressBarCircular);
                progressBarCircular.IndeterminateTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }
    }
}
