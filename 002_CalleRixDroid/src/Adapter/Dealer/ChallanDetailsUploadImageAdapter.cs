/*
 * Shows the images attached to a challan as thumbnails in the three-column grid set up by
 * ChallanDetailUploadImageListViewHolder. The adapter keeps the attachment list and uses one
 * layout for every position. Each holder loads its image when bound, and UpdateItem replaces the
 * list and redraws the whole grid.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using Android.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.App;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class ChallanDetailsUploadImageAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _context;
        /// <summary>
        /// Attachment list as given by the grid holder. Each entry becomes one thumbnail, and
        /// ItemCount follows its size.
        /// </summary>
        private List<AttachmentFiles> _lstUploadImageChallan;

        public ChallanDetailsUploadImageAdapter(Android.App.Activity context, List<AttachmentFiles> lstUploadImageChallan)
        {
            try
            {
                _context = context;
                _lstUploadImageChallan = lstUploadImageChallan;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        //Item count
        public override int ItemCount => _lstUploadImageChallan.Count;

        //OnBind view holder
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // There is a single view type, so every holder reaching this point is a
            // ChallanDetailsUploadImageListViewHolder.
            try
            {
                (holder as ChallanDetailsUploadImageListViewHolder).BindData(_lstUploadImageChallan[position]);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        //OnCreateViewHolder
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {

            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.activity_challan_details_upload_image_list, parent, false);

            return new ChallanDetailsUploadImageListViewHolder(view, _context);

        }

        /// <summary>
        /// Called by the grid holder on rebinds once this adapter exists. It keeps the given list
        /// reference and refreshes every thumbnail.
        /// </summary>
        public void UpdateItem(List<AttachmentFiles> lstUploadImageChallan)
        {
            try
            {
                _lstUploadImageChallan = lstUploadImageChallan;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    public class ChallanDetailsUploadImageListViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        private AttachmentFiles Item;

        public ImageView imgUploadChallanDetails { get; set; }

        public ChallanDetailsUploadImageListViewHolder(View view, Android.App.Activity context) : base(view)
        {

            try
            {
                _context = context;

                imgUploadChallanDetails = view.FindViewById<ImageView>(Resource.Id.imgUploadChallanDetails);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// When a FileUrl is present, the thumbnail is sized to 80 dp square and ImageUrl is
        /// fetched at that pixel size, with prod_default as the placeholder. Entries without a
        /// FileUrl show prod_default directly. The image's parent must be a LinearLayout for the
        /// cast to succeed.
        /// </summary>
        public void BindData(AttachmentFiles _item)
        {
            try
            {
                Item = _item;

                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    LinearLayout.LayoutParams l = (LinearLayout.LayoutParams)imgUploadChallanDetails.LayoutParameters;
                    l.Height = Utils.DpToPixels(80);
                    l.Width = Utils.DpToPixels(80);
                    imgUploadChallanDetails.LayoutParameters = l;
                    Utils.SetRemoteImage(imgUploadChallanDetails, Utility.GetResizeImageURL(Item.ImageUrl, l.Width, l.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.prod_default), 0, 0, 3);
                }
                else
                {
                    imgUploadChallanDetails.SetImageResource(Resource.Drawable.prod_default);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
