/*
 * Shows one composite product as a full-screen card with its image, its localized name and how
 * many units of it the stock could make up. NewInstance stores the model as a JSON string in the
 * fragment arguments, and OnViewCreated reads it back, so the model has to survive a JSON round
 * trip. When no model can be read, the image area is hidden and an empty view is shown instead.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using Newtonsoft.Json;
using System;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class BannerKitPossibilityFragment : BaseFragment
    {
        #region Variables & Constants

        /// <summary>
        /// Set only in OnViewCreated from the arguments. It stays null when the "compositeProduct"
        /// key is absent, and a null value selects the empty view.
        /// </summary>
        CompositeProductStockPossibilityModel _compositeItem;

        LinearLayout lnrKitMain;

        ImageView cover_art;

        /// <summary>
        /// The model is passed as a string so it fits in the Bundle, which Android restores when it
        /// recreates the fragment. A null model serializes to "null" and deserializes back to null,
        /// which leads to the empty view.
        /// </summary>
        public static BannerKitPossibilityFragment NewInstance(CompositeProductStockPossibilityModel compositeProduct)
        {
            BannerKitPossibilityFragment detail = new BannerKitPossibilityFragment();
            Bundle arguments = new Bundle();
            arguments.PutString("compositeProduct", JsonConvert.SerializeObject(compositeProduct));
            detail.Arguments = arguments;
            return detail;
        }

        #endregion

        #region Base Event

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ProductImageLayout, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                lnrKitMain = view.FindViewById<LinearLayout>(Resource.Id.lnrMain);

                CardView cardProduct = view.FindViewById<CardView>(Resource.Id.cardProduct);
                cover_art = View.FindViewById<ImageView>(Resource.Id.cover_art);
                RelativeLayout imageView = view.FindViewById<RelativeLayout>(Resource.Id.vw1);
                RelativeLayout emptyView = view.FindViewById<RelativeLayout>(Resource.Id.vw2);

                TextView txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
                TextView txtMessage = view.FindViewById<TextView>(Resource.Id.txtMessage);

                txtTitle.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtMessage.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                if (Arguments != null && Arguments.ContainsKey("compositeProduct"))
                {
                    _compositeItem = JsonConvert.DeserializeObject<CompositeProductStockPossibilityModel>(Arguments.GetString("compositeProduct"));
                }

                // The kit section is hidden whether or not a model is present.
                lnrKitMain.Visibility = ViewStates.Gone;

                if (_compositeItem != null)
                {
                    imageView.Visibility = ViewStates.Visible;
                    emptyView.Visibility = ViewStates.Gone;

                    // With a non-empty FileUrl, the image view is sized to the full screen height
                    // and width, and the image at ImageUrl is requested at that same size.
                    // Otherwise the square placeholder is set directly and nothing is loaded
                    // remotely.
                    if (!string.IsNullOrEmpty(_compositeItem.FileUrl))
                    {
                        var _parameter = (RelativeLayout.LayoutParams)cover_art.LayoutParameters;
                        _parameter.Height = (Utils.GetSystemHeight(Activity));
                        _parameter.Width = (Utils.GetSystemWidth(Activity));
                        cover_art.LayoutParameters = _parameter;

                        Utils.SetRemoteImage(cover_art, Utility.GetResizeImageURL(_compositeItem.ImageUrl, _parameter.Width, _parameter.Height), false, false, ContextCompat.GetDrawable(Activity, Resource.Drawable.placeholder_square));
                    }
                    else
                    {
                        cover_art.SetImageResource(Resource.Drawable.placeholder_square);
                    }

                    txtTitle.Text = _compositeItem.LocaleName;
                    // Produces the localized label followed by the count. For example, a
                    // StockPossibility of 4 gives "label: 4".
                    txtMessage.Text = string.Format("{0}: {1}", LocalizeStrings.LocalizationResources.AvailableStock_PossibleQuantity, _compositeItem.StockPossibility);
                }
                else
                {
                    imageView.Visibility = ViewStates.Gone;
                    emptyView.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        #endregion
    }
}
