/*
 * Runs the app's main screen: a toolbar, a side drawer menu and one body container whose fragment
 * is swapped by menu title. OnCreate binds the views and reads intent extras (thank-you return,
 * COD payment, push notification) to choose the first screen. It then registers the device for
 * push and later fills in a default taluka. Menu taps go through HeaderListClick, which updates
 * selection and expansion in the shared _lstSlidemenuItem list and then calls SetupContainer; the
 * market price entry first gets a location through MarketGetLocation, PermissionDialog and
 * OnRequestPermissionsResult. SetupContainer stores the new fragment in f and invalidates the
 * options menu, so OnCreateOptionsMenu, OnBackPressed and OnActivityResult all branch on the
 * current fragment. Cart and notification badges live in the inflated menu and are refreshed from
 * counters in Settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Fragments;
using CalleRix.Droid.Fragments.Blog;
using CalleRix.Droid.Fragments.Cart;
using CalleRix.Droid.Fragments.DiscussionForum;
using CalleRix.Droid.Fragments.Events;
using CalleRix.Droid.Fragments.InviteandEarn;
using CalleRix.Droid.Fragments.MarketPrice;
using CalleRix.Droid.Fragments.MyOrder;
using CalleRix.Droid.Fragments.News;
using CalleRix.Droid.Fragments.Product;
using CalleRix.Droid.Fragments.Setting;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Services;
using CalleRix.Utilities.Extensions;
using CalleRix.ViewModels;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using CalleRix.Models;
using Android.Text;

namespace CalleRix.Droid
{
    /// <summary>
    /// Locked to portrait. The activity also registers itself as a drawer listener, though its
    /// drawer callbacks below do nothing.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : BaseActivity, Android.Support.V4.Widget.DrawerLayout.IDrawerListener
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        RelativeLayout rltMenu, rltHome;
        public TextView txtLocation, txtCartBadge, txtNotificationBadge, txtHomeIcon;
        ImageView imgLocation, imgTitleLogo;
        DrawerLayout drawerLayout;
        SlideMenuAdapter slideMenuAdapter;
        RecyclerView recyclerSideMenu;
        ActionBarDrawerToggle drawerToggle;

        /// <summary>
        /// Shared side menu list. Indices into it are drawer positions, and the adapter renders
        /// each item's IsSelected, IsExpand and ExpandTitle flags.
        /// </summary>
        public List<SideMenuModel> _lstSlidemenuItem = new List<SideMenuModel>();
        /// <summary>
        /// Fragment currently in the body container, replaced on every SetupContainer call. It is
        /// null when the requested title matched no case there.
        /// </summary>
        Android.Support.V4.App.Fragment f;
        string title;

        CityModel SelectedLocation = new CityModel();
        TalukaModel SelectedTaluka = new TalukaModel();
        TextView txtTitleToolbar;

        SideMenuViewModel _sideMenuViewModel;
        NotificationViewModel _notificationViewModel;
        Android.Views.IMenuItem notificatiionItem, searchItem, listItem, cartItem, bookmarkItem, inviteEarnItem;

        public Android.Views.IMenuItem PostItem;
        /// <summary>
        /// Taluka id used to filter market prices. 0 means none has been chosen yet, which lets the
        /// delayed fallback in OnCreate fill it in.
        /// </summary>
        public int _locationId;
        /// <summary>
        /// Set by the first back press on the dashboard and cleared by a posted action 2 seconds
        /// later.
        /// </summary>
        private bool doubleBackToExitPressedOnce = false;
        /// <summary>
        /// Request code that OnRequestPermissionsResult matches to recognise the location request
        /// made in PermissionDialog.
        /// </summary>
        const int RequestLocationId = 1000;
        Xamarin.Essentials.Location location;
        /// <summary>
        /// Drawer position of the market price entry. It is saved before the asynchronous location
        /// steps so each of them reopens the same item.
        /// </summary>
        int MarketPosition;
        bool isThankYou = false;
        bool isThankYouBack = false;

        bool isCodPayment;
        CityModel cityItem;
        TalukaModel talukaItem;
        /// <summary>
        /// Coarse and fine location, requested together when fine location is not yet granted.
        /// </summary>
        readonly string[] PermissionsStorage = { Manifest.Permission.AccessCoarseLocation, Manifest.Permission.AccessFineLocation };

        #region  Main Method
        /// <summary>
        /// async void so the delayed location fallback at the end can await without blocking setup.
        /// Any exception in the whole sequence is logged rather than propagated.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_main);

                drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

                rltHome = FindViewById<RelativeLayout>(Resource.Id.rltHome);
                txtHomeIcon = FindViewById<TextView>(Resource.Id.txtHomeIcon);
                // FontAwesome typeface so the Home font string renders as an icon glyph;
                // SetupContainer sets the same string again whenever the home button is shown.
                txtHomeIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtHomeIcon.Text = FontStrings.GetFontString("Home");

                rltMenu = FindViewById<RelativeLayout>(Resource.Id.rltMenu);
                txtLocation = FindViewById<TextView>(Resource.Id.txtLocation);
                imgLocation = FindViewById<ImageView>(Resource.Id.imgLocation);

                imgTitleLogo = FindViewById<ImageView>(Resource.Id.imgTitleLogo);
                LinearLayout llTitle = FindViewById<LinearLayout>(Resource.Id.llTitle);
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.txtTitleToolbar);
                txtTitleToolbar.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);

                SetSupportActionBar(toolbar);
                // The toolbar shows either its own logo or txtTitleToolbar, so the built-in action
                // bar title is kept empty here and in SetupContainer.
                SupportActionBar.Title = string.Empty;

                _sideMenuViewModel = new SideMenuViewModel();
                _notificationViewModel = new NotificationViewModel();

                // Needs drawerLayout and toolbar to be found first, since the toggle is built from
                // both.
                SetUpActionBarDrawerToggle();

                recyclerSideMenu = FindViewById<RecyclerView>(Resource.Id.recyclerSideMenu);
                recyclerSideMenu.SetLayoutManager(new LinearLayoutManager(this));
                // Menu items come from the view model. SlideMenuBindData below creates the adapter
                // before any HeaderListClick runs, which matters because HeaderListClick calls
                // slideMenuAdapter.SetSelection.
                _lstSlidemenuItem = _sideMenuViewModel.MenuItem;

                // These extras decide the first screen and are checked in order. A thank-you flag
                // wins over the thank-you-back flag, which wins over COD and over a notification.
                isThankYou = Intent.GetBooleanExtra("IsThankYou", false);
                isThankYouBack = Intent.GetBooleanExtra("IsThankYouBack", false);
                isCodPayment = Intent.GetBooleanExtra("IsCODPayment", false);
                SlideMenuBindData();
                if (isThankYou)
                {
                    // Returning after an order opens My Order: index 8 for dealers, 7 for others,
                    // because entries from here on sit one position later in the dealer menu. The
                    // cart counter is then zeroed and CartItem refreshes the badge.
                    HeaderListClick(LocalizationResources.Dashboard_MyOrderTitle, Settings.User.UserRole == "Dealer" ? 8 : 7, true);
                    Settings.CartCount = 0;
                    CartItem();
                }
                else if (isThankYouBack)
                {
                    // Back from the thank-you screen without going to orders: the dashboard is
                    // shown.
                    CartItemValue();
                }
                else if (isCodPayment)
                {
                    // Entry 1 is the expandable item whose ExpandTitle names the chosen
                    // sub-screen. IsExpand is set after the call because HeaderListClick collapses
                    // every item and clears every ExpandTitle unless the entry at the given
                    // position carries the dealer title.
                    _lstSlidemenuItem[1].ExpandTitle = LocalizationResources.Global_CodOrder;
                    HeaderListClick(LocalizationResources.Global_CodOrder, 1, orderposition: 1, IsnonExpand: true);
                    _lstSlidemenuItem[1].IsExpand = true;
                }
                else if (Intent.GetBooleanExtra("IsNotification", false))
                {
                    // The notification arrives as a serialized string extra. If it does not yield
                    // a PushNotification, the null branch below opens the first menu entry.
                    var pushNotification = Intent.GetStringExtra("Notification").Deserialize<CalleRix.Models.PushNotification>();
                    if (pushNotification != null)
                    {
                        // Each item type maps to a drawer index that shifts by one for dealers;
                        // for example news is 5 for a dealer and 4 otherwise. Unknown types open
                        // entry 0.
                        switch (pushNotification.ItemType)
                        {
                            //Product push
                            case "NewProduct":
                                HeaderListClick(LocalizationResources.Dashboard_ProductTitle, Settings.User.UserRole == "Dealer" ? 2 : 1, true);
                                break;
                            //Event push
                            case "NewEvent":
                                HeaderListClick(LocalizationResources.Dashboard_EventsTitle, Settings.User.UserRole == "Dealer" ? 4 : 3, true);
                                break;
                            //News push
                            case "NewNews":
                                HeaderListClick(LocalizationResources.Dashboard_NewsTitle, Settings.User.UserRole == "Dealer" ? 5 : 4, true);
                                break;
                            //Blog push
                            case "NewBlog":
                                HeaderListClick(LocalizationResources.Dashboard_BlogsTitle, Settings.User.UserRole == "Dealer" ? 6 : 5, true);
                                break;
                            //OrderStatus push
                            case "OrderStatus":
                                HeaderListClick(LocalizationResources.Dashboard_MyOrderTitle, Settings.User.UserRole == "Dealer" ? 8 : 7, true);
                                break;
                            //Faq push
                            case "FAQ":
                                HeaderListClick(LocalizationResources.Dashboard_DiscussionForumTitle, Settings.User.UserRole == "Dealer" ? 7 : 6, true);
                                break;
                            //Dealer Stock push
                            case "DealerStock":
                                // Stock pushes only have a target in the dealer menu, where entry
                                // 1 expands to import or export stock. Other users land on entry
                                // 0.
                                if (Settings.User.UserRole == "Dealer")
                                {
                                    _lstSlidemenuItem[1].ExpandTitle = LocalizationResources.ImportStock_ImportStockTitle;
                                    HeaderListClick(LocalizationResources.ImportStock_ImportStockTitle, 1, true);
                                }
                                else
                                {
                                    SetupContainer(_lstSlidemenuItem[0].Title);
                                }
                                break;
                            //Dealer Export push
                            case "DealerExport":
                                if (Settings.User.UserRole == "Dealer")
                                {
                                    _lstSlidemenuItem[1].ExpandTitle = LocalizationResources.ExportStock_ExportStockTitle;
                                    HeaderListClick(LocalizationResources.ExportStock_ExportStockTitle, 1, true);
                                }
                                else
                                {
                                    SetupContainer(_lstSlidemenuItem[0].Title);
                                }
                                break;
                            //ApproveOrder push
                            case "ApproveOrder":
                                HeaderListClick(LocalizationResources.Dashboard_MyOrderTitle, Settings.User.UserRole == "Dealer" ? 8 : 7, true);
                                break;
                            //Reject push
                            case "RejectOrder":
                                HeaderListClick(LocalizationResources.Dashboard_MyOrderTitle, Settings.User.UserRole == "Dealer" ? 8 : 7, true);
                                break;
                            default:
                                SetupContainer(_lstSlidemenuItem[0].Title);
                                break;
                        }


                    }
                    else
                    {
                        SetupContainer(_lstSlidemenuItem[0].Title);
                    }

                }
                else
                {
                    SetupContainer(_lstSlidemenuItem[0].Title);
                }

                // Neither call is awaited, so the rest of OnCreate continues while both run.
                Utility.InitialAPIAsync();
                RegisterDevice();

                // Waits 7 seconds before the location fallback. If the user picked a taluka from
                // the location dialog in that time, _locationId is non-zero and the fallback is
                // skipped.
                await Task.Delay(7000);
                if (_locationId == 0)
                {
                    // Falls back first to the user's own taluka. When that is also 0, it uses the
                    // stored taluka whose name after ToPreferredLanguage equals "Ahmedabad". If no
                    // match is found, _locationId stays 0 and the label is left unchanged.
                    _locationId = Helpers.Settings.User.TalukaId;
                    if (_locationId == 0)
                    {
                        talukaItem = DataManager<TalukaModel>.Instance.GetAll().Where(x => x.Name.ToPreferredLanguage().Equals("Ahmedabad")).FirstOrDefault();
                        _locationId = talukaItem?.TalukaId ?? 0;
                    }
                    else
                    {
                        talukaItem = DataManager<TalukaModel>.Instance.GetAll().Where(x => x.TalukaId.Equals(Helpers.Settings.User.TalukaId)).FirstOrDefault();
                    }

                    if (talukaItem != null)
                    {
                        txtLocation.Text = talukaItem.LocaleName;
                    }

                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Sends the stored device token with the user id and Android device type. This happens
        /// only when logged in and a token exists; failures are logged and otherwise ignored.
        /// </summary>
        public async Task RegisterDevice()
        {
            try
            {
                if (Settings.IsLogin && !string.IsNullOrEmpty(Settings.DeviceToken))
                {
                    RegDeviceModel _regmodel = new RegDeviceModel();
                    _regmodel.UserId = Settings.User.UserId;
                    _regmodel.DeviceToken = Settings.DeviceToken;
                    _regmodel.DeviceType = DeviceType.Android;
                    // The service is disposed as soon as the registration call completes or
                    // throws.
                    using (AccountService accountService = new AccountService())
                    {
                        await accountService.RegisterDevice(_regmodel);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Rebinds the menu on every resume so list changes made while away reach the adapter.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                SlideMenuBindData();

                // Handlers are attached here and removed in OnPause, so each resume leaves exactly
                // one subscription instead of stacking them.
                txtLocation.Click += TxtLocation_Click;
                rltHome.Click += RltHome_Click;

                // Starts an asynchronous count refresh. The badge view it updates only exists
                // after the dashboard menu has been inflated.
                NotificationItem();
                // One-shot request to start the market price location flow. The flag is cleared
                // right after, so later resumes do not repeat it.
                if (Settings.IsMarket)
                {
                    PermissionDialog();
                    Settings.IsMarket = false;
                }

                CartItem();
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
                txtLocation.Click -= TxtLocation_Click;
                rltHome.Click -= RltHome_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Loads notifications of the count type and stores how many came back in
        /// Settings.NotificationCount, which OnCreateOptionsMenu also reads when it rebuilds the
        /// badge. The badge shows the number when above zero and is hidden at zero.
        /// </summary>
        public async void NotificationItem()
        {
            try
            {
                await _notificationViewModel.LoadAPIAsync(APIGetType.NotificationCount);
                Settings.NotificationCount = _notificationViewModel.Items.Count();
                if (txtNotificationBadge != null)
                {
                    if (Settings.NotificationCount > 0)
                    {
                        txtNotificationBadge.Text = Settings.NotificationCount.ToString();
                        txtNotificationBadge.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        txtNotificationBadge.Visibility = ViewStates.Gone;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Mirrors Settings.CartCount in the cart badge: shown with the count when logged in and
        /// the count is above zero, hidden otherwise. txtCartBadge is only assigned in
        /// OnCreateOptionsMenu, in the dashboard and product branches.
        /// </summary>
        public void CartItem()
        {
            try
            {
                if (txtCartBadge != null)
                {
                    if (Settings.IsLogin)
                    {
                        if (Settings.CartCount > 0)
                        {
                            txtCartBadge.Text = Settings.CartCount.ToString();
                            txtCartBadge.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            txtCartBadge.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        txtCartBadge.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    txtCartBadge.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Same effect as the home button: selects entry 0, closes the drawer and shows the
        /// dashboard.
        /// </summary>
        public void CartItemValue()
        {
            try
            {
                HeaderListClick(LocalizationResources.Global_DashboardTitle, 0, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The home button always returns to entry 0, the dashboard, whatever screen is showing.
        /// </summary>
        private void RltHome_Click(object sender, EventArgs e)
        {
            try
            {
                HeaderListClick(LocalizationResources.Global_DashboardTitle, 0, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #region Location Method
        /// <summary>
        /// Does nothing without a network connection. Otherwise shows the taluka picker as a dialog
        /// tagged "dialog", removing any earlier fragment with that tag first. The transaction is
        /// added to the back stack so back dismisses the picker.
        /// </summary>
        private void TxtLocation_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CalleRix.Droid.Helper.Utils.IsNetworkAvailable)
                    return;
                var ft = SupportFragmentManager.BeginTransaction();
                Android.Support.V4.App.Fragment prev = SupportFragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    ft.Remove(prev);
                }
                ft.AddToBackStack(null);
                // Create and show the dialog.
                Bundle bundle = new Bundle();
                // District 0 and the current _locationId are passed to the picker when it is
                // created.
                bundle.PutInt("DistrictId", 0);
                TalukaFragment talukaFragment = TalukaFragment.NewInstace(bundle, _locationId);
                talukaFragment.Show(ft, "dialog");
                // The picker's selection comes back through AddLocationValue.
                talukaFragment.AddTalukaData += AddLocationValue;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores the chosen taluka as the current location and label, then asks the fragment in f
        /// to refilter market prices by the new id. The cast expects f to be the market price
        /// fragment.
        /// </summary>
        void AddLocationValue(TalukaModel obj)
        {
            try
            {
                _locationId = obj.TalukaId;
                txtLocation.Text = obj.LocaleName;
                SelectedTaluka = obj;

                (f as MarketPriceFragment).GetFilterCity(_locationId);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        /// <summary>
        /// Creates the adapter on the first call and afterwards pushes the current list into it.
        /// With an empty list nothing is bound or updated.
        /// </summary>
        public void SlideMenuBindData()
        {
            try
            {
                if (_lstSlidemenuItem.Count > 0)
                {
                    if (slideMenuAdapter == null)
                    {
                        slideMenuAdapter = new SlideMenuAdapter(this, _lstSlidemenuItem);
                        recyclerSideMenu.SetAdapter(slideMenuAdapter);
                    }
                    else
                    {
                        slideMenuAdapter.UpdateItem(_lstSlidemenuItem);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Central handler for drawer and header taps. IsnonExpand true means navigate: the drawer
        /// closes and a fragment opens. False only updates the selection and expansion flags.
        /// orderposition is passed through to the order status and COD order screens.
        /// </summary>
        public void HeaderListClick(string title, int position, bool IsnonExpand, int orderposition = 0)
        {
            try
            {
                if (IsnonExpand)
                {
                    drawerLayout.CloseDrawer((int)GravityFlags.Left);
                }
                // Tapping anything other than the dealer entry collapses all items and clears
                // their sub-titles.
                if (_lstSlidemenuItem[position].Title != LocalizationResources.Dashboard_DealerTitle)
                {
                    // FindAll runs the predicate on every element, so the assignment inside sets
                    // IsExpand to false on each item; the returned list is discarded. ConvertAll
                    // below clears ExpandTitle the same way.
                    _lstSlidemenuItem.FindAll(x => x.IsExpand = false);
                    _lstSlidemenuItem.ConvertAll(x => x.ExpandTitle = string.Empty);
                }
                // Exactly one item ends up selected: all are cleared, the tapped position is set,
                // and the adapter is told which one.
                _lstSlidemenuItem.FindAll(x => x.IsSelected = false);
                _lstSlidemenuItem[position].IsSelected = true;
                slideMenuAdapter.SetSelection(_lstSlidemenuItem[position].IsSelected, position);

                if (IsnonExpand)
                {
                    // Sub-screen titles are matched first because they have no drawer entry of
                    // their own, so they reach SetupContainer by name. Any other tap opens the
                    // fragment for the tapped entry's title.
                    if (title == LocalizationResources.Global_AvailableStockTitle)
                    {
                        SetupContainer(LocalizationResources.Global_AvailableStockTitle);
                    }
                    else if (title == LocalizationResources.Global_OrderStatusTitle)
                    {
                        SetupContainer(LocalizationResources.Global_OrderStatusTitle, orderposition);
                    }
                    else if (title == LocalizationResources.Global_CodOrder)
                    {
                        SetupContainer(LocalizationResources.Global_CodOrder, orderposition);
                    }
                    else if (title == LocalizationResources.Global_CodStatus)
                    {
                        SetupContainer(LocalizationResources.Global_CodStatus);
                    }
                    else if (title == LocalizationResources.Global_LedgerReport)
                    {
                        SetupContainer(LocalizationResources.Global_LedgerReport);
                    }
                    else if (title == LocalizationResources.ImportStock_ImportStockTitle)
                    {
                        SetupContainer(LocalizationResources.ImportStock_ImportStockTitle);
                    }
                    else if (title == LocalizationResources.ExportStock_ExportStockTitle)
                    {
                        SetupContainer(LocalizationResources.ExportStock_ExportStockTitle);
                    }
                    else if (title == LocalizationResources.Global_Help)
                    {
                        SetupContainer(LocalizationResources.Global_Help);
                    }
                    else if (title == LocalizationResources.Global_ChallanTitle)
                    {
                        SetupContainer(LocalizationResources.Global_ChallanTitle);
                    }
                    else if (_lstSlidemenuItem[position].Title.Equals(LocalizationResources.Dashboard_MarketPriceTitle))
                    {
                        MarketPosition = position;
                        MarketGetLocation();
                    }
                    else
                    {

                        SetupContainer(_lstSlidemenuItem[position].Title);
                    }
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Below Android 6.0 (API 23) location permission is granted at install. The location is
        /// therefore fetched directly: first through LocationHelper, then through
        /// Xamarin.Essentials Geolocation if that returns null. The market screen opens whether or
        /// not a location was found. From 6.0 on, the runtime permission path in PermissionDialog
        /// is used.
        /// </summary>
        private async void MarketGetLocation()
        {
            try
            {

                if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.M)
                {
                    location = await Droid.Helper.LocationHelper.GetLocation();
                    if (location == null)
                    {
                        location = await Xamarin.Essentials.Geolocation.GetLocationAsync();
                    }
                    SetupContainer(_lstSlidemenuItem[MarketPosition].Title);
                }
                else
                {
                    PermissionDialog();
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// If fine location is granted, fetches the location behind a loading indicator and saves
        /// its latitude and longitude in Settings. A null location shows an alert whose settings
        /// button runs openSetting, and the market screen is not opened here. Without the
        /// permission, both location permissions are requested and the answer arrives in
        /// OnRequestPermissionsResult.
        /// </summary>
        async void PermissionDialog()
        {
            try
            {
                if (CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
                {
                    // The indicator is dismissed right after the fetch and, on failure, in the
                    // outer catch.
                    LoadingIndicator.Instance.Show();
                    location = await Droid.Helper.LocationHelper.GetLocation();
                    if (location != null)
                    {
                        Helpers.Settings.Latitude = location.Latitude;
                        Helpers.Settings.Longitude = location.Longitude;
                    }
                    LoadingIndicator.Instance.Dismiss();
                    if (location == null)
                    {
                        var title = $"{Plugin.Permissions.Abstractions.Permission.Location} Permission";
                        var text = $"To use the plugin the {Plugin.Permissions.Abstractions.Permission.Location} permission is required.";
                        var settings = "Settings";
                        this.ShowAlert(text, LocalizationResources.Ok, settings, openSetting);
                        return;
                    }
                    // Nested try so a failure while opening the fragment is logged here without
                    // reaching the outer catch.
                    try
                    {
                        SetupContainer(_lstSlidemenuItem[MarketPosition].Title);
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }

                }
                else
                {
                    RequestPermissions(PermissionsStorage, RequestLocationId);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Instance.Dismiss();
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the system location settings. NewTask is set because the activity is started from
        /// the application context rather than from this activity. The market screen opens
        /// immediately afterwards, without waiting for the user to return.
        /// </summary>
        void openSetting()
        {
            try
            {
                var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                intent.SetFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(intent);
                SetupContainer(_lstSlidemenuItem[MarketPosition].Title);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Collapses every item, then gives the one at position the requested state, so at most one
        /// item is expanded at a time.
        /// </summary>
        public void ExpandClick(int position, bool IsExpand)
        {
            try
            {
                _lstSlidemenuItem.FindAll(x => x.IsExpand = false);
                _lstSlidemenuItem[position].IsExpand = IsExpand;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Maps a menu title to a new fragment instance and makes it the body content. Each screen
        /// is matched by its English, Hindi and Gujarati title, so the name must equal one of these
        /// strings exactly. An empty name uses the dashboard resource string as the toolbar title.
        /// A name with no case leaves f null.
        /// </summary>
        void SetupContainer(string name, int orderPosition = 0)
        {
            try
            {
                f = null;
                // title is also used as the fragment tag in the transaction below.
                title = name != "" ? name : GetString(Resource.String.dashboard);
                switch (name)
                {
                    case "Home":
                        f = new DashBoardFragment();
                        break;
                    case "होम":
                        f = new DashBoardFragment();
                        break;
                    case "હોમ":
                        f = new DashBoardFragment();
                        break;
                    // orderPosition reaches only the order status and COD order fragments; for
                    // example, the COD payment return in OnCreate passes 1.
                    case "Order Status":
                        f = new Fragments.Dealer.OrderStatusFragment(orderPosition);
                        break;
                    case "आदेश की स्थिति":
                        f = new Fragments.Dealer.OrderStatusFragment(orderPosition);
                        break;
                    case "ઓર્ડર સ્થિતિ":
                        f = new Fragments.Dealer.OrderStatusFragment(orderPosition);
                        break;
                    case "COD Order":
                        f = new Fragments.Dealer.CODOrderFragment(orderPosition);
                        break;
                    case "सीओडी आदेश":
                        f = new Fragments.Dealer.CODOrderFragment(orderPosition);
                        break;
                    case "સીઓડી ઓર્ડર":
                        f = new Fragments.Dealer.CODOrderFragment(orderPosition);
                        break;
                    case "Ledger Report":
                        f = new Fragments.Dealer.LedgerReportFragment();
                        break;
                    case "लेजर रिपोर्ट":
                        f = new Fragments.Dealer.LedgerReportFragment();
                        break;
                    case "લેજર રિપોર્ટ":
                        f = new Fragments.Dealer.LedgerReportFragment();
                        break;
                    case "COD Status":
                        f = new Fragments.Dealer.CODStatusFragment();
                        break;
                    case "सीओडी स्थिति":
                        f = new Fragments.Dealer.CODStatusFragment();
                        break;
                    case "સીઓડી સ્થિતિ":
                        f = new Fragments.Dealer.CODStatusFragment();
                        break;
                    case "Products":
                        f = new ProductFragment();
                        break;
                    case "प्रोडक्ट":
                        f = new ProductFragment();
                        break;
                    case "પ્રોડક્ટ":
                        f = new ProductFragment();
                        break;
                    case "Mandi":
                        f = new MarketPriceFragment();
                        break;
                    case "मंडी":
                        f = new MarketPriceFragment();
                        break;
                    case "મંડી":
                        f = new MarketPriceFragment();
                        break;
                    case "Events":
                        f = new EventsFragment();
                        break;
                    case "आयोजन":
                        f = new EventsFragment();
                        break;
                    case "ઘટનાઓ":
                        f = new EventsFragment();
                        break;
                    case "News":
                        f = new NewsFragment();
                        break;
                    case "समाचार":
                        f = new NewsFragment();
                        break;
                    case "સમાચાર":
                        f = new NewsFragment();
                        break;
                    case "Blogs":
                        f = new BlogFragment();
                        break;
                    case "ब्लॉग":
                        f = new BlogFragment();
                        break;
                    case "બ્લોગ્સ":
                        f = new BlogFragment();
                        break;
                    case "Agricultural Talks":
                        f = new DiscussionForumFragment();
                        break;
                    case "कृषि वार्ता":
                        f = new DiscussionForumFragment();
                        break;
                    case "કૃષિ વાતો":
                        f = new DiscussionForumFragment();
                        break;
                    case "My Order":
                        f = new MyOrderFragment();
                        break;
                    case "मेरा आदेश":
                        f = new MyOrderFragment();
                        break;
                    case "મારા ઓર્ડર":
                        f = new MyOrderFragment();
                        break;
                    case "My Cart":
                        f = new CartFragment();
                        break;
                    case "मारू कार्ट":
                        f = new CartFragment();
                        break;
                    case "મારુ કાર્ટ":
                        f = new CartFragment();
                        break;
                    case "Invite and Earn":
                        f = new InviteandEarnFragment();
                        break;
                    case "आमंत्रित करें और कमाएँ":
                        f = new InviteandEarnFragment();
                        break;
                    case "આમંત્રિત કરો અને કમાઓ":
                        f = new InviteandEarnFragment();
                        break;
                    case "Settings":
                        f = new SettingFragment();
                        break;
                    case "समायोजन":
                        f = new SettingFragment();
                        break;
                    case "સેટિંગ્સ":
                        f = new SettingFragment();
                        break;
                    case "Available Stock":
                        f = new Fragments.Dealer.AvailableStockFragment();
                        break;
                    case "मौजूदा भंडार":
                        f = new Fragments.Dealer.AvailableStockFragment();
                        break;
                    case "ઉપલબ્ધ સ્ટોક":
                        f = new Fragments.Dealer.AvailableStockFragment();
                        break;
                    case "Inward Stock":
                        f = new Fragments.Dealer.ImportStockFragment();
                        break;
                    case "आवक स्टॉक":
                        f = new Fragments.Dealer.ImportStockFragment();
                        break;
                    case "આવક સ્ટોક":
                        f = new Fragments.Dealer.ImportStockFragment();
                        break;
                    case "Outward Stock":
                        f = new Fragments.Dealer.ExportListFragment();
                        break;
                    case "आउटवर्ड स्टॉक":
                        f = new Fragments.Dealer.ExportListFragment();
                        break;
                    case "આઉટવર્ડ સ્ટોક":
                        f = new Fragments.Dealer.ExportListFragment();
                        break;
                    case "Help":
                        f = new Fragments.Dealer.HelpFragment();
                        break;
                    case "मदद":
                        f = new Fragments.Dealer.HelpFragment();
                        break;
                    case "સહાય કરો":
                        f = new Fragments.Dealer.HelpFragment();
                        break;
                    case "Challan":
                        f = new Fragments.Dealer.ChallanFragment();
                        break;
                    case "चालान":
                        f = new Fragments.Dealer.ChallanFragment();
                        break;
                    case "ચલણ":
                        f = new Fragments.Dealer.ChallanFragment();
                        break;
                    default:
                        break;
                }

                // Toolbar contents follow the new fragment: the dashboard shows the logo, other
                // screens show the title text.
                SupportActionBar.Title = string.Empty;
                if (f is DashBoardFragment)
                {
                    imgTitleLogo.Visibility = ViewStates.Visible;
                    txtTitleToolbar.Visibility = ViewStates.Gone;
                }
                else
                {
                    imgTitleLogo.Visibility = ViewStates.Gone;
                    txtTitleToolbar.Visibility = ViewStates.Visible;
                    txtTitleToolbar.Text = title;
                }

                // The location row is shown only for the market price screen, with long names cut
                // at the end.
                if (f is MarketPriceFragment)
                {
                    rltMenu.Visibility = ViewStates.Visible;
                    txtLocation.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
                }
                else
                {
                    rltMenu.Visibility = ViewStates.Gone;
                }

                // The home button is hidden on the dashboard and when no fragment matched.
                if (f is DashBoardFragment || f == null)
                {
                    rltHome.Visibility = ViewStates.Gone;
                }
                else
                {
                    rltHome.Visibility = ViewStates.Visible;
                    txtHomeIcon.Text = FontStrings.GetFontString("Home");
                }

                // Applied on every screen change as well as when the drawer toggle is set up.
                Droid.Helper.Utils.EditToolbar(toolbar, this);

                // Replace keeps a single fragment in the container. The transaction is not put on
                // the back stack, so OnBackPressed handles back. SupportInvalidateOptionsMenu then
                // rebuilds the menu for the new f.
                SupportFragmentManager.BeginTransaction().Replace(Resource.Id.body_container, f, title).Commit();
                SupportInvalidateOptionsMenu();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Menu
        /// <summary>
        /// Rebuilt after every SetupContainer. Which menu is inflated depends on the type of f, and
        /// fragments without a branch get no items from here. Badge views are taken from each
        /// item's action view, so txtNotificationBadge is assigned only in the dashboard branch,
        /// and txtCartBadge only there and in the product branch.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            try
            {
                if (f is DashBoardFragment)
                {
                    this.MenuInflater.Inflate(Resource.Menu.menu_search_notification, menu);
                    notificatiionItem = menu.FindItem(Resource.Id.action_notification);
                    searchItem = menu.FindItem(Resource.Id.action_search);

                    // Taps on action views go through the click handlers below, not through
                    // OnOptionsItemSelected.
                    View viewNotificatiionItem = notificatiionItem.ActionView;
                    View viewSearchItem = searchItem.ActionView;

                    txtNotificationBadge = viewNotificatiionItem.FindViewById<TextView>(Resource.Id.txtNotificationBadge);
                    // Same show or hide rule as NotificationItem, applied to the freshly inflated
                    // badge.
                    if (Settings.NotificationCount > 0)
                    {
                        txtNotificationBadge.Text = Settings.NotificationCount.ToString();
                        txtNotificationBadge.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        txtNotificationBadge.Visibility = ViewStates.Gone;
                    }

                    viewNotificatiionItem.Click += (sender, e) =>
                    {
                        var intent = new Intent(this, typeof(Activity.Dashboard.NotificationActivity));
                        intent.AddFlags(ActivityFlags.ClearTop);
                        StartActivity(intent);
                        Helper.Utils.EnterAnim(this);
                    };

                    // The searchItem action view holds the cart badge and opens the cart screen.
                    txtCartBadge = viewSearchItem.FindViewById<TextView>(Resource.Id.txtCartBadge);
                    if (Settings.IsLogin)
                    {
                        if (Settings.CartCount > 0)
                        {
                            txtCartBadge.Text = Settings.CartCount.ToString();
                            txtCartBadge.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            txtCartBadge.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        txtCartBadge.Visibility = ViewStates.Gone;
                    }

                    viewSearchItem.Click += (sender, e) =>
                    {
                        var intent = new Intent(this, typeof(Activity.Cart.CartActivity));
                        intent.AddFlags(ActivityFlags.ClearTop);
                        StartActivity(intent);
                        Helper.Utils.EnterAnim(this);
                    };

                    notificatiionItem.SetVisible(true);
                    searchItem.SetVisible(true);
                }
                else if (f is ProductFragment)
                {
                    // Product screen: the list item is hidden and only the cart action with its
                    // badge is shown.
                    this.MenuInflater.Inflate(Resource.Menu.menu_cart, menu);
                    listItem = menu.FindItem(Resource.Id.action_list);
                    cartItem = menu.FindItem(Resource.Id.action_cart);

                    View viewSearchItem = cartItem.ActionView;

                    txtCartBadge = viewSearchItem.FindViewById<TextView>(Resource.Id.txtCartBadge);
                    if (Settings.IsLogin)
                    {
                        if (Settings.CartCount > 0)
                        {
                            txtCartBadge.Text = Settings.CartCount.ToString();
                            txtCartBadge.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            txtCartBadge.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        txtCartBadge.Visibility = ViewStates.Gone;
                    }
                    viewSearchItem.Click += (sender, e) =>
                    {
                        var intent = new Intent(this, typeof(Activity.Cart.CartActivity));
                        intent.AddFlags(ActivityFlags.ClearTop);
                        StartActivity(intent);
                        Helper.Utils.EnterAnim(this);
                    };
                    listItem.SetVisible(false);
                    cartItem.SetVisible(true);
                }
                else if (f is NewsFragment)
                {
                    // News and blog screens share one menu. Its bookmark item is handled in
                    // OnOptionsItemSelected according to which of the two fragments is showing.
                    this.MenuInflater.Inflate(Resource.Menu.menu_bookmark_share, menu);
                    bookmarkItem = menu.FindItem(Resource.Id.action_bookmark);
                    bookmarkItem.SetVisible(true);
                }
                else if (f is BlogFragment)
                {
                    this.MenuInflater.Inflate(Resource.Menu.menu_bookmark_share, menu);
                    bookmarkItem = menu.FindItem(Resource.Id.action_bookmark);
                    bookmarkItem.SetVisible(true);
                }
                else if (f is DiscussionForumFragment)
                {
                    // The post item's title is wrapped in a span at relative size 1, which keeps
                    // its size, and the item starts hidden. PostItem is public, so it can be
                    // reached from outside this class.
                    this.MenuInflater.Inflate(Resource.Menu.menu_postweb, menu);
                    PostItem = menu.FindItem(Resource.Id.action_addpost);
                    SpannableString s = new SpannableString(LocalizationResources.PostQuestions_Post);
                    var len = s.Length();
                    s.SetSpan(new RelativeSizeSpan(1f), 0, len, SpanTypes.ExclusiveExclusive);
                    PostItem.SetTitle(s);
                    PostItem.SetVisible(false);
                }
                else if (f is InviteandEarnFragment)
                {
                    this.MenuInflater.Inflate(Resource.Menu.menu_invite_earn, menu);
                    inviteEarnItem = menu.FindItem(Resource.Id.action_inviteEarn);
                    inviteEarnItem.SetVisible(true);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            // The base result is returned even after an exception, so the menu step itself never
            // fails.
            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// Handles items without custom action views. Home is consumed with no further action.
        /// Bookmark opens the blog or news bookmark list matching f, and invite-and-earn opens its
        /// terms screen.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        return true;
                    case Resource.Id.action_bookmark:

                        if (f is BlogFragment)
                        {
                            var intent = new Intent(this, typeof(Activity.Blog.BlogBookmarkActivity));
                            intent.AddFlags(ActivityFlags.ClearTop);
                            StartActivity(intent);
                            Helper.Utils.EnterAnim(this);
                        }
                        else if (f is NewsFragment)
                        {
                            var intent = new Intent(this, typeof(Activity.News.NewsBookmarkActivity));
                            intent.AddFlags(ActivityFlags.ClearTop);
                            StartActivity(intent);
                            Helper.Utils.EnterAnim(this);
                        }
                        return true;
                    case Resource.Id.action_inviteEarn:
                        var invintent = new Intent(this, typeof(Activity.InviteandEarn.InviteandEarnTermsConditionsActivity));
                        invintent.AddFlags(ActivityFlags.ClearTop);
                        StartActivity(invintent);
                        Helper.Utils.EnterAnim(this);
                        return true;
                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            // Reached only when an exception was logged above; the item then goes to the base
            // handling.
            return base.OnOptionsItemSelected(item);
        }
        #endregion
        #region drawer        

        /// <summary>
        /// The toggle is built with the toolbar and the open/close description strings. It is added
        /// as a drawer listener so its icon follows the drawer, and the activity is also set as
        /// listener.
        /// </summary>
        void SetUpActionBarDrawerToggle()
        {
            try
            {
                drawerToggle = new ActionBarDrawerToggle(this, drawerLayout, toolbar, Resource.String.navigation_drawer_open, Resource.String.navigation_drawer_close);
                drawerLayout.AddDrawerListener(drawerToggle);
                drawerLayout.SetDrawerListener(this);
                Helper.Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// SyncState runs after the saved state is restored, so the toggle icon matches whether the
        /// drawer is open.
        /// </summary>
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            drawerToggle.SyncState();
        }

        /// <summary>
        /// Forwarded so the toggle updates itself after a configuration change.
        /// </summary>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            drawerToggle.OnConfigurationChanged(newConfig);
        }

        public void OnDrawerClosed(View drawerView) { }

        public void OnDrawerOpened(View drawerView) { }

        public void OnDrawerSlide(View drawerView, float slideOffset) { }

        public void OnDrawerStateChanged(int newState)
        {

        }


        #endregion


        /// <summary>
        /// Results are forwarded only while the cart fragment is showing, with the result code
        /// passed as an int. Other screens do not see them.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (f is CartFragment)
                {
                    f.OnActivityResult(requestCode, (int)resultCode, data);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// On the dashboard, the first back press shows a toast and a second press within 2 seconds
        /// finishes the activity with the exit animation. On any other screen, back returns to the
        /// dashboard instead of leaving.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (f is DashBoardFragment)
                {
                    if (doubleBackToExitPressedOnce)
                    {
                        base.OnBackPressed();
                        Finish();
                        Helper.Utils.ExitAnim(this);
                        return;
                    }
                    this.doubleBackToExitPressedOnce = true;
                    Helper.Utils.ToastMessage(this, this.Resources.GetString(Resource.String.press_again_Exit));
                    Action action = () =>
                    {
                        doubleBackToExitPressedOnce = false;
                    };

                    // The handler is created on the calling main thread, so the flag reset runs
                    // there after 2000 ms.
                    new Handler().PostDelayed(action, 2000);
                }
                else
                {
                    HeaderListClick(LocalizationResources.Global_DashboardTitle, 0, true);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Reloads the menu from the view model after a language change. It marks entry 11 for
        /// dealers, or 10 otherwise, as selected, matching the settings title shown in the toolbar
        /// below.
        /// </summary>
        public void UpdateLanguageData()
        {
            try
            {
                _lstSlidemenuItem = _sideMenuViewModel.MenuItem;
                _lstSlidemenuItem.FindAll(x => x.IsSelected = false);
                if (Settings.User.UserRole == "Dealer")
                {
                    _lstSlidemenuItem[11].IsSelected = true;
                }
                else
                {
                    _lstSlidemenuItem[10].IsSelected = true;
                }
                SlideMenuBindData();
                SupportActionBar.Title = string.Empty;
                txtTitleToolbar.Visibility = ViewStates.Visible;
                txtTitleToolbar.Text = LocalizationResources.Dashboard_SettingsTitle;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Handles the answer to the request made in PermissionDialog. When granted, it repeats
        /// that method's location fetch, save and alert steps. When denied, the market screen opens
        /// without a location.
        /// </summary>
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

                if (requestCode == RequestLocationId)
                {
                    // Only the first result is checked; it belongs to the first requested
                    // permission, coarse location.
                    if (grantResults[0] == Android.Content.PM.Permission.Granted)
                    {
                        LoadingIndicator.Instance.Show();
                        location = await Droid.Helper.LocationHelper.GetLocation();
                        if (location != null)
                        {
                            Helpers.Settings.Latitude = location.Latitude;
                            Helpers.Settings.Longitude = location.Longitude;
                        }
                        LoadingIndicator.Instance.Dismiss();
                        if (location == null)
                        {
                            var title = $"{Plugin.Permissions.Abstractions.Permission.Location} Permission";
                            var text = $"To use the plugin the {Plugin.Permissions.Abstractions.Permission.Location} permission is required.";
                            var settings = "Settings";
                            this.ShowAlert(text, LocalizationResources.Ok, settings, openSetting);
                            return;
                        }
                        try
                        {
                            SetupContainer(_lstSlidemenuItem[MarketPosition].Title);
                        }
                        catch (Exception ex)
                        {
                            ex.LogException();
                        }


                    }
                    else
                    {
                        SetupContainer(_lstSlidemenuItem[MarketPosition].Title);
                    }

                }
            }
            catch (Exception ex)
            {
                // Dismissed here too, so an exception during the fetch does not leave the loading
                // indicator on screen.
                LoadingIndicator.Instance.Dismiss();
                ex.LogException();
            }
        }
    }
}
