/*
 * Fills a RecyclerView with news cards showing an image and a title, and opens the news detail
 * screen for a tapped card. The adapter keeps the news list and passes each holder both its own
 * item and the whole list, because the holder lays out a card differently for one item than for
 * several. The holder keeps the bound item so its click handler can send the matching NewsId.
 * UpdateItem replaces the list and rebinds every row.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Balysv.Materialripple;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;

namespace CalleRix.Droid.Adapter.Dashboard
{
    public class DashboardLatestNewsAdapter : RecyclerView.Adapter
    {
        #region CLASS VARIABLES

        //Dashboard Latest News
        Android.App.Activity _activity;
        /// <summary>
        /// ItemCount reads Count directly, so this list must be non-null while the adapter is
        /// attached.
        /// </summary>
        List<NewsModel> _lstnews;
        #endregion

        #region INITIALIZATION METHODS

        //Dashboard Latest News
        public DashboardLatestNewsAdapter(Android.App.Activity activity, List<NewsModel> lstnews)
        {
            try
            {
                _activity = activity;
                _lstnews = lstnews;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region CLASS METHODS

        public override int ItemCount
        {
            get { return _lstnews.Count; }
        }

        #endregion

        #region EVENTS

        //Dashboard Latest News
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The full list is passed only so the holder can check how many items there are.
            try
            {
                (holder as DashboardLatestNewsViewHolder).BindData(_lstnews[position], _lstnews);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        //Dashboard Latest News
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false since RecyclerView attaches the row itself.
            View itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.raw_dashboardnews, parent, false);
            return new DashboardLatestNewsViewHolder(itemView, _activity);
        }

        //Dashboard Latest News
        public void UpdateItem(List<NewsModel> lstnews)
        {
            try
            {
                _lstnews = lstnews;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }

    public class DashboardLatestNewsViewHolder : RecyclerView.ViewHolder
    {
        #region CLASS VARIABLES

        //Dashboard Latest News
        Android.App.Activity _activity;
        /// <summary>
        /// The item last bound to this holder; the click handler reads its NewsId, so a recycled
        /// holder opens the row it currently shows.
        /// </summary>
        NewsModel Item;
        List<NewsModel> lstNews;
        LinearLayout lnrDashboardNews;
        Android.Support.V7.Widget.CardView cardNews;
        ImageView imgProduct;
        TextView txtEventTitle;
        MaterialRippleLayout materialRippleLayout;
        #endregion

        #region INITIALIZATION METHODS

        //Dashboard Latest News
        public DashboardLatestNewsViewHolder(View view, Android.App.Activity activity) : base(view)
        {
            try
            {
                _activity = activity;
                lnrDashboardNews = view.FindViewById<LinearLayout>(Resource.Id.lnrDashboardNews);
                cardNews = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.cardNews);
                materialRippleLayout = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                imgProduct = view.FindViewById<ImageView>(Resource.Id.imgProduct);
                txtEventTitle = view.FindViewById<TextView>(Resource.Id.txtEventTitle);

                txtEventTitle.Visibility = ViewStates.Visible;
                txtEventTitle.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);

                // Detaching first keeps a single handler on the ripple layout.
                materialRippleLayout.Click -= MaterialRippleLayout_Click;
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

        #region EVENTS

        //Dashboard Latest News
        private void MaterialRippleLayout_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(_activity, typeof(CalleRix.Droid.Activity.News.NewsDetailsActivity));
                intent.PutExtra("NewsId", Item.NewsId);
                // ReorderToFront brings an existing NewsDetailsActivity in the task forward
                // instead of stacking another instance on top.
                intent.AddFlags(ActivityFlags.ReorderToFront);
                _activity.StartActivity(intent);

                // The entry transition helper runs after the start request.
                Droid.Helper.Utils.EnterAnim(_activity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region BIND 

        public void BindData(CalleRix.Models.NewsModel _item, List<NewsModel> _lstNews)
        {
            try
            {
                Item = _item;
                lstNews = _lstNews;

                // With several items, each card's outer layout gets a fixed 250 dp width and
                // wrap-content height. With a single item, the card itself is given match-parent
                // width instead.
                if (lstNews.Count > 1)
                {
                    Android.Widget.LinearLayout.LayoutParams layoutParams1 = new Android.Widget.LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                    layoutParams1.Width = Droid.Helper.Utils.DpToPixels(250);
                    lnrDashboardNews.LayoutParameters = layoutParams1;

                    if (!string.IsNullOrEmpty(Item.FileUrl))
                    {
                        // The cast requires imgProduct's parent to be a RelativeLayout; otherwise
                        // it throws, the exception is logged, and the rest of this bind is
                        // skipped.
                        RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)imgProduct.LayoutParameters;
                        // The image area is 150 dp high and as wide as GetSystemWidth reports, and
                        // those same pixel sizes go into GetResizeImageURL, so the requested image
                        // URL carries the display size.
                        layoutParams.Height = Droid.Helper.Utils.DpToPixels(150);
                        layoutParams.Width = Droid.Helper.Utils.GetSystemWidth(_activity);
                        imgProduct.LayoutParameters = layoutParams;
                        Droid.Helper.Utils.SetRemoteImage(imgProduct, Utility.GetResizeImageURL(Item.ImageUrl, layoutParams.Width, layoutParams.Height), false, false, ContextCompat.GetDrawable(_activity, Resource.Drawable.ic_loader));
                    }
                    else
                    {
                        // Without a file URL, the ic_loader drawable is shown in place of a
                        // picture.
                        imgProduct.SetImageResource(Resource.Drawable.ic_loader);
                    }

                    txtEventTitle.Text = Item.LocaleTitle;
                }
                else
                {
                    // A single item takes the whole row width; the image sizing and title steps
                    // below match the multi-item branch.
                    Android.Widget.LinearLayout.LayoutParams layoutParams1 = new Android.Widget.LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    cardNews.LayoutParameters = layoutParams1;

                    if (!string.IsNullOrEmpty(Item.FileUrl))
                    {
                        RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)imgProduct.LayoutParameters;
                        layoutParams.Height = Droid.Helper.Utils.DpToPixels(150);
                        layoutParams.Width = Droid.Helper.Utils.GetSystemWidth(_activity);
                        imgProduct.LayoutParameters = layoutParams;
                        Droid.Helper.Utils.SetRemoteImage(imgProduct, Utility.GetResizeImageURL(Item.ImageUrl, layoutParams.Width, layoutParams.Height), false, false, ContextCompat.GetDrawable(_activity, Resource.Drawable.ic_loader));
                    }
                    else
                    {
                        imgProduct.SetImageResource(Resource.Drawable.ic_loader);
                    }

                    txtEventTitle.Text = Item.LocaleTitle;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region UI EVENTS



        #endregion
    }
}
