/*
 * Shows a list of photo strings, passed in the launching intent, in a swipeable pager with a "n of
 * total" header and a close button. OnCreate inflates the layout, styles the header and calls
 * BindData. BindData deserializes the "photo" extra, builds the adapter and jumps to the page
 * given by the "position" extra. The page and click handlers are attached in OnResume and removed
 * in OnPause, so they fire only while the activity is in the foreground and never stack up across
 * resumes. The close button, the Home item and the back key all leave through OnBackPressed, and
 * every step logs and swallows its own exceptions.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter;
using CalleRix.LocalizeStrings;
using CalleRix.Utilities.Extensions;

namespace CalleRix.Droid.Activity
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ImageScalePagerActivity : BaseActivity
    {
        #region CLASS VARIABLES

        Android.Support.V4.View.ViewPager viewPager;
        ImageView imgClose;
        TextView txtHeader;
        /// <summary>
        /// Photo strings deserialized from the "photo" intent extra; both the adapter and the
        /// header count are built from this list.
        /// </summary>
        List<string> _lstString;
        ScalePagerAdapter scalePagerAdapter;
        #endregion

        #region INITIALIZATION METHODS

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.activity_scalepager);

                viewPager = FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.viewPager);
                LinearLayout lnrHeader = FindViewById<LinearLayout>(Resource.Id.lnrHeader);
                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                txtHeader = FindViewById<TextView>(Resource.Id.txtHeader);
                txtHeader.SetTypeface(FontFactory.GetGothaProRegular(this), Android.Graphics.TypefaceStyle.Normal);
                // The header color is stored as a string resource and parsed at runtime, so it
                // must be in a form Color.ParseColor accepts, such as "#RRGGBB".
                txtHeader.SetTextColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.String.product_detailtext)));

                lnrHeader.Visibility = ViewStates.Visible;
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Subscribed here and removed in OnPause; pairing the two keeps exactly one
                // subscription per handler however often the activity is paused and resumed.
                viewPager.PageSelected += ViewPager_PageSelected;
                imgClose.Click += ImgClose_Click;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                viewPager.PageSelected -= ViewPager_PageSelected;
                imgClose.Click -= ImgClose_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion



        #region UI EVENTS

        private void ViewPager_PageSelected(object sender, Android.Support.V4.View.ViewPager.PageSelectedEventArgs e)
        {
            try
            {
                if (_lstString != null && _lstString.Count > 0)
                {
                    // Position is zero-based, so selecting the third of five pages gives Position
                    // 2 and the header reads "3", the localized word, then "5".
                    txtHeader.Text = string.Format("{0} " + LocalizationResources.ImageScale_Of + " {1}", e.Position + 1, _lstString.Count);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void ImgClose_Click(object sender, EventArgs e)
        {
            try
            {
                OnBackPressed();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region CLASS METHODS

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                // Finish runs after base.OnBackPressed, then the exit transition helper; the close
                // button and the Home menu item both reach this same path.
                Finish();
                Helper.Utils.ExitBottomAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {

                    // The action bar Home/up item takes the same exit path as the back key,
                    // including the exit transition.
                    case global::Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        void BindData()
        {
            try
            {
                // Defaults to the first page when the caller sends no position.
                var position = Intent.GetIntExtra("position", 0);
                _lstString = Intent.GetStringExtra("photo").Deserialize<List<string>>();
                // With no photos, no adapter is set and the pager stays empty.
                if (_lstString != null && _lstString.Count > 0)
                {
                    scalePagerAdapter = new ScalePagerAdapter(this, _lstString);
                    viewPager.Adapter = scalePagerAdapter;
                    // The second argument makes the pager smooth-scroll to the requested page
                    // rather than jump there.
                    viewPager.SetCurrentItem(position, true);
                }

                // Sets the initial header here because the PageSelected handler is only attached
                // later, in OnResume, so it does not see this first selection.
                txtHeader.Text = string.Format("{0} " + LocalizationResources.ImageScale_Of + " {1}", position + 1, _lstString.Count);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion
    }
}
