/*
 * Holds the row views for a challan detail screen. One holder shows a single challan line: the
 * product image, name, stock quantity and, for kits, a nested list of contained products. The
 * other shows a grid of attached images. Holders are created once and rebound many times. Each one
 * builds its nested adapter on the first bind that has data, and afterwards only passes new lists
 * to it through UpdateItem. Nested lists start hidden and are shown only when there is something
 * to show.
 */
using System;
using Android.App;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using CalleRix.Helpers;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using CalleRix.LocalizeStrings;
using Android.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.App;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class ChallanDetailListViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        private ChallanInfo Item;

        public CardView cardChallanDetails { get; set; }
        public ImageView imgChallanDetails { get; set; }
        public TextView txChallanDetailsProductName { get; set; }
        public TextView txtChallanDetailsQuantity { get; set; }
        public TextView txtOneKitContain { get; set; }

        public RecyclerView recyclerProductContent { get; set; }


        /// <summary>
        /// Created on the first bind that has kit contents and kept for the holder's lifetime.
        /// Later binds reuse it instead of setting a new adapter on the nested list.
        /// </summary>
        private ChallanDetailsProductContentAdapter challanDetailsProductContentAdapter;

        public ChallanDetailListViewHolder(View view, Android.App.Activity context) : base(view)
        {

            try
            {
                _context = context;

                cardChallanDetails = view.FindViewById<CardView>(Resource.Id.cardView);
                imgChallanDetails = view.FindViewById<ImageView>(Resource.Id.imgChallanDetails);
                txChallanDetailsProductName = view.FindViewById<TextView>(Resource.Id.txChallanDetailsProductName);
                txtChallanDetailsQuantity = view.FindViewById<TextView>(Resource.Id.txtChallanDetailsQuantity);
                txtOneKitContain = view.FindViewById<TextView>(Resource.Id.txtOneKitContain);
                recyclerProductContent = view.FindViewById<RecyclerView>(Resource.Id.recyclerProductContent);
                // The nested list needs a layout manager before it can lay out rows. A
                // LinearLayoutManager stacks the kit contents vertically.
                recyclerProductContent.SetLayoutManager(new LinearLayoutManager(_context));

                txChallanDetailsProductName.SetTypeface(FontFactory.GetGothaProMedium(_context), Android.Graphics.TypefaceStyle.Normal);
                txtChallanDetailsQuantity.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtOneKitContain.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);

                // The kit heading and the contents list stay hidden until BindData finds contained
                // products.
                txtOneKitContain.Text = LocalizationResources.Global_KitContainFollowingItems;
                txtOneKitContain.Visibility = ViewStates.Gone;
                recyclerProductContent.Visibility = ViewStates.Gone;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(ChallanInfo _item)
        {
            try
            {
                Item = _item;

                // When a FileUrl is present, the image is set to 50 dp square and ImageUrl is
                // requested at that pixel size, with prod_default as the placeholder. Otherwise
                // prod_default is shown directly. The cast requires the image's parent in the
                // layout to be a LinearLayout.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    LinearLayout.LayoutParams l = (LinearLayout.LayoutParams)imgChallanDetails.LayoutParameters;
                    l.Height = Utils.DpToPixels(50);
                    l.Width = Utils.DpToPixels(50);
                    imgChallanDetails.LayoutParameters = l;
                    Utils.SetRemoteImage(imgChallanDetails, Utility.GetResizeImageURL(Item.ImageUrl, l.Width, l.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.prod_default), 0, 0, 3);
                }
                else
                {
                    imgChallanDetails.SetImageResource(Resource.Drawable.prod_default);
                }

                txChallanDetailsProductName.Text = Item.LocaleProductName;
                txtChallanDetailsQuantity.Text = Item.Stock.ToString();


                // A non-empty ProductInfo list marks the line as a kit, so the heading and nested
                // list appear. Otherwise both are hidden again, which matters because a recycled
                // holder may have shown them for an earlier kit.
                if (Item.ProductInfo.Count > 0)
                {
                    recyclerProductContent.Visibility = ViewStates.Visible;
                    txtOneKitContain.Visibility = ViewStates.Visible;
                    if (challanDetailsProductContentAdapter == null)
                    {
                        challanDetailsProductContentAdapter = new ChallanDetailsProductContentAdapter(_context, Item.ProductInfo);
                        recyclerProductContent.SetAdapter(challanDetailsProductContentAdapter);
                    }
                    else
                    {
                        challanDetailsProductContentAdapter.UpdateItem(Item.ProductInfo);
                    }
                }
                else
                {
                    recyclerProductContent.Visibility = ViewStates.Gone;
                    txtOneKitContain.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Holder for the attachments section: a three-column vertical grid of uploaded images, hidden
    /// when there are none.
    /// </summary>
    public class ChallanDetailUploadImageListViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        private List<AttachmentFiles> _lstAttachmentFiles;
        public RecyclerView recyclerImage { get; set; }

        private ChallanDetailsUploadImageAdapter challanDetailsUploadImageAdapter;

        public ChallanDetailUploadImageListViewHolder(View view, Android.App.Activity context) : base(view)
        {

            try
            {
                _context = context;

                recyclerImage = view.FindViewById<RecyclerView>(Resource.Id.recyclerImage);
                GridLayoutManager gridLayoutManager = new GridLayoutManager(_context, 3);
                gridLayoutManager.Orientation = GridLayoutManager.Vertical;
                recyclerImage.SetLayoutManager(gridLayoutManager);
                recyclerImage.SetItemAnimator(new DefaultItemAnimator());
                recyclerImage.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Uses the same lazy pattern as the line holder. The first non-empty bind creates the
        /// adapter and sets it, and later non-empty binds pass the list to UpdateItem. An empty
        /// list hides the grid but keeps the existing adapter.
        /// </summary>
        public void BindData(List<AttachmentFiles> lstAttachmentFiles)
        {
            try
            {
                _lstAttachmentFiles = lstAttachmentFiles;

                if (_lstAttachmentFiles.Count > 0)
                {
                    recyclerImage.Visibility = ViewStates.Visible;

                    if (challanDetailsUploadImageAdapter == null)
                    {
                        challanDetailsUploadImageAdapter = new ChallanDetailsUploadImageAdapter(_context, _lstAttachmentFiles);
                        recyclerImage.SetAdapter(challanDetailsUploadImageAdapter);
                    }
                    else
                    {
                        challanDetailsUploadImageAdapter.UpdateItem(_lstAttachmentFiles);
                    }
                }
                else
                {
                    recyclerImage.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
