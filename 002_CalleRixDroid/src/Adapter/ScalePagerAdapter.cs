/*
 * Pages through a list of image URLs, one zoomable TouchImageView per page of a plain ViewPager.
 * InstantiateItem inflates a page, starts the remote load when a network is available, adds the
 * page to the container and returns the view itself as the page key. IsViewFromObject and
 * DestroyItem both rely on that key being the page's root LinearLayout.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using System;
using System.Collections.Generic;
namespace CalleRix.Droid.Adapter
{
    public class ScalePagerAdapter : PagerAdapter
    {
        List<string> _lstImages;
        Android.App.Activity _context;
        LayoutInflater mlayoutinflator;
        /// <summary>
        /// Overwritten by each page that is created, so it refers only to the image of the most
        /// recently instantiated page.
        /// </summary>
        TouchImageView imageView;
        public ScalePagerAdapter(Android.App.Activity context, List<string> lstImages)
        {
            try
            {
                _lstImages = lstImages;
                _context = context;
                mlayoutinflator = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }

        public override int Count
        {
            get
            {
                return _lstImages.Count;
            }
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            // The key returned by InstantiateItem is the page view itself, so an identity
            // comparison is enough; the cast needs the layout root to be a LinearLayout.
            return view == (LinearLayout)@object;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            View view = mlayoutinflator.Inflate(Resource.Layout.pager_scale_image, container, false);
            try
            {
                imageView = view.FindViewById<TouchImageView>(Resource.Id.imgFullImage);
                // With no network the load is skipped, and the page keeps whatever its layout
                // shows by default.
                if (Utils.IsNetworkAvailable)
                {
                    Helper.Utils.SetRemoteImage(imageView, _lstImages[position], false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.placeholder), 0, 0, 3, 0);
                }
                // If finding the view or starting the load throws, this line is skipped and the
                // view is returned without being added.
                container.AddView(view);
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
            return view;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            try
            {
                // Removes the same view InstantiateItem added, found through the key the pager
                // passes back.
                container.RemoveView((LinearLayout)@object);
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }

    }
}
