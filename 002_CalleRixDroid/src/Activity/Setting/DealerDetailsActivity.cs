/*
 * Shows the dealer's deposit amount and a list of service-region village items. OnCreate binds the
 * views, fonts and localized labels, fills in the deposit figure from the stored user settings,
 * and finally creates the two view models that OnResume depends on. On each resume, if no village
 * items are held yet, the screen waits for a fresh load. Otherwise it shows the held items at once
 * and then starts a refresh. GetProfile loads the profile and then the dealer data before calling
 * BindData, or calls BindData alone when offline. BindData creates the list adapter once and
 * afterwards only passes it new items.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Google.Android.Flexbox;
using CalleRix.Droid.Adapter;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Droid.Adapter.Setting;
using CalleRix.Utilities;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Activity.Setting
{
    /// <summary>
    /// Locked to portrait, so rotation does not recreate the activity and rerun OnCreate.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DealerDetailsActivity : BaseActivity
    {
        /// <summary>
        /// View fields are filled in OnCreate and read in later lifecycle calls. If OnCreate fails
        /// before reaching one of them, it stays null, and the later call throws inside its own try
        /// block, where the error is only logged.
        /// </summary>
        ImageView imgDealerDetailsBack = null;

        TextView txtDealerDetailsTitle = null;
        TextView txtDepositAmountValue = null;
        TextView txtZipCode = null;
        RecyclerView recyclerviewList = null;
        LinearLayout lnrFlexView = null;
        View flexEmptyView = null;
        FlexboxLayout flexZipCodeLayout = null;

        /// <summary>
        /// The view models are created at the end of OnCreate. The adapter is created lazily by the
        /// first BindData call that has items, and is reused after that.
        /// </summary>
        ProfileViewModel profileviewmodel = null;
        DealerDetailsViewModel dealerDetailsViewModel = null;
        DealerDetailsVillageListAdapter dealerDetailsVillageListAdapter = null;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.dealer_details);

                imgDealerDetailsBack = FindViewById<ImageView>(Resource.Id.imgDealerDetailsBack);

                txtDealerDetailsTitle = FindViewById<TextView>(Resource.Id.txtDealerDetailsTitle);
                RelativeLayout rlMain = FindViewById<RelativeLayout>(Resource.Id.rlMain);
                TextView txtDepositText = FindViewById<TextView>(Resource.Id.txtDepositText);
                txtDepositAmountValue = FindViewById<TextView>(Resource.Id.txtDepositAmountValue);
                View vwDepositSeparator = FindViewById<View>(Resource.Id.vwDepositSeparator);
                txtZipCode = FindViewById<TextView>(Resource.Id.txtZipCode);
                recyclerviewList = FindViewById<RecyclerView>(Resource.Id.recyclerviewList);
                // A RecyclerView shows no rows until it has a layout manager; this one lays the
                // village items out in a vertical list.
                recyclerviewList.SetLayoutManager(new LinearLayoutManager(this));
                lnrFlexView = FindViewById<LinearLayout>(Resource.Id.lnrFlexView);
                flexEmptyView = FindViewById<View>(Resource.Id.flexEmptyView);
                flexZipCodeLayout = FindViewById<FlexboxLayout>(Resource.Id.flexZipCodeLayout);

                txtDealerDetailsTitle.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
                txtDepositText.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtDepositAmountValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtZipCode.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                txtDealerDetailsTitle.Text = LocalizationResources.Global_DealerDetails;
                txtDepositText.Text = LocalizationResources.DealerDetails_DepositAmount;
                txtZipCode.Text = LocalizationResources.DealerDetails_DealerServiceRegion;

                // Zip-code children wrap onto new lines instead of overflowing. Rows are spread
                // with space around them, and dividers are drawn only between items, not at the
                // edges.
                flexZipCodeLayout.FlexWrap = FlexWrap.Wrap;
                flexZipCodeLayout.AlignItems = AlignItems.FlexStart;
                flexZipCodeLayout.AlignContent = AlignContent.SpaceAround;
                flexZipCodeLayout.SetShowDivider(FlexboxLayout.ShowDividerMiddle);

                rlMain.Background = DrawableUtils.CustomDrawable(Android.Graphics.Color.White, 30, 30, 0, 0, 0, 0);

                // The deposit is read once here, so a change made while this screen is open shows
                // only after the activity is recreated.
                txtDepositAmountValue.Text = string.Format(LocalizationResources.Global_Desc, Settings.User.DepositAmount);


                // These are created last. If any earlier step throws, they stay null, the Count
                // check in OnResume throws, and the error is caught and logged, so no data loads.
                profileviewmodel = new ProfileViewModel();
                dealerDetailsViewModel = new DealerDetailsViewModel();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// async void is needed to keep the lifecycle override's signature. Exceptions after the
        /// await are still caught by this try block, because it wraps the awaited call.
        /// </summary>
        protected override async void OnResume()
        {
            try
            {
                base.OnResume();

                // Subscribed here and removed in OnPause, so each resume adds exactly one handler.
                // Without the removal, handlers would stack up and one tap would call
                // OnBackPressed several times.
                imgDealerDetailsBack.Click += ImgDealerDetailsBack_Click;

                // An empty list means nothing is held yet, so the load is awaited before anything
                // is shown. A held list is shown immediately and refreshed in the background.
                if (dealerDetailsViewModel.DealerVillageItems.Count == 0)
                {
                    await GetProfile();
                }
                else
                {
                    BindData();
                    // The task is not awaited, so OnResume returns while the refresh runs.
                    // GetProfile catches its own exceptions and ends by calling BindData again.
                    GetProfile();
                }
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

                //remove event
                imgDealerDetailsBack.Click -= ImgDealerDetailsBack_Click;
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
                int itemId = item.ItemId;
                // The toolbar home/up item takes the same close path as the back image and the
                // back key.
                if (itemId == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }

                return base.OnOptionsItemSelected(item);

            }
            catch (Exception ex)
            {
                ex.LogException();
                // After logging, the base class still decides how the item is handled.
                return base.OnOptionsItemSelected(item);
            }
        }
        #region "Explicit Event"
        private void ImgDealerDetailsBack_Click(object sender, EventArgs e)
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

        #region "Api & Other"
        private async Task GetProfile()
        {
            try
            {
                // When offline, whatever items the view model already holds are bound, and no
                // request is made.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    BindData();

                    return;
                }

               // The profile load finishes before the dealer data load starts. If either throws,
               // BindData is skipped and the screen keeps its previous contents.
               await profileviewmodel.GetProfile(false);
               await dealerDetailsViewModel.LoadAPIAsync();


                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        
        private void BindData()
        {
            try
            {
                // ToList takes a snapshot, so the adapter receives a list that later changes in
                // the view model do not alter.
                var lstItems = dealerDetailsViewModel._dealerVillageItems.ToList();

                // For example, three items make the region header and the list visible; zero items
                // hide both and leave any existing adapter unchanged.
                if (lstItems.Count > 0)
                {
                    txtZipCode.Visibility = ViewStates.Visible;
                    recyclerviewList.Visibility = ViewStates.Visible;

                    // Only the first non-empty bind attaches an adapter; later binds call
                    // UpdateItem on the same instance.
                    if (dealerDetailsVillageListAdapter == null)
                    {
                        dealerDetailsVillageListAdapter = new DealerDetailsVillageListAdapter(this, lstItems);
                        recyclerviewList.SetAdapter(dealerDetailsVillageListAdapter);
                    }
                    else
                    {
                        dealerDetailsVillageListAdapter.UpdateItem(lstItems);
                    }
                }
                else
                {
                    txtZipCode.Visibility = ViewStates.Gone;
                    recyclerviewList.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
