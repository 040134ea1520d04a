/*
 * Hosts the cart screen: it inflates the cart layout, sets up the toolbar and title, and puts a
 * CartFragment into the frame container. Back and toolbar-home both finish the activity with the
 * shared exit animation. Activity results are passed on to the hosted fragment. Each lifecycle
 * override logs exceptions rather than letting them propagate.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Fragments.Cart;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Utilities;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleRix.Droid.Activity.Cart
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CartActivity : BaseActivity
    {
        #region Initialization and LifeCycle
        /// <summary>
        /// Kept so that OnActivityResult can forward results to the same fragment instance that
        /// OnCreate placed in the container.
        /// </summary>
        Android.Support.V4.App.Fragment f;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.LayoutCart);
                //Toolbar will be instantiated once you inflate your layout
                Toolbar toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                TextView txtHeader = FindViewById<TextView>(Resource.Id.txtHeader);
                SetUpActionBar(toolbar);
                f = new CartFragment();
                // Replace swaps out whatever fragment frmLayout currently holds.
                SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frmLayout, f).Commit();

                txtHeader.Text = LocalizationResources.Dashboard_MyCartTitle;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                // Finish and the exit animation run after the base back handling, so leaving this
                // screen always plays the custom transition.
                base.OnBackPressed();
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int id = item.ItemId;
                // The toolbar's up button reports Android.Resource.Id.Home; it goes through
                // OnBackPressed so both ways out share the same finish and animation.
                if (id == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ex.LogException();
                // If handling fails, the item still falls through to the default menu handling.
                return base.OnOptionsItemSelected(item);
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // The support-library fragment takes the result code as an int, so the Result enum
                // is cast. If OnCreate failed before f was assigned, this call throws and the
                // exception is only logged.
                f.OnActivityResult(requestCode,(int) resultCode,data);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
