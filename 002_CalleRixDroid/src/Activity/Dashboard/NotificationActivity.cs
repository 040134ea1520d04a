/*
 * Shows the user's notifications in a RecyclerView, with pull-to-refresh, a full-screen loading
 * overlay and an empty-state panel. OnCreate looks up and styles the views, then creates the
 * NotificationViewModel that every later step reads. OnResume attaches the swipe handler and picks
 * one of two paths. If the view model has no items yet, it shows the overlay and awaits a load.
 * Otherwise it binds the items it already holds and starts a reload without awaiting it. Both
 * OnResume and the swipe handler go through LoadApi, which binds the current items when offline,
 * and BindData switches between the list and the empty panel by item count.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Dashboard;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Activity.Dashboard
{
    [Android.App.ActivityAttribute(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class NotificationActivity : BaseActivity
    {
        /// <summary>
        /// Loading overlay. It is shown only for a load requested with showLoader and hidden again
        /// on every exit path of LoadApi.
        /// </summary>
        private LinearLayout lnrLoader;
        /// <summary>
        /// Empty-state panel. BindData shows it, and hides the swipe layout, whenever the view
        /// model holds zero items.
        /// </summary>
        private LinearLayout lnrEmptyView;
        private SwipeRefreshLayout notificationListSwipeRefreshLayout;
        private RecyclerView notificationListRecyclerView;
        /// <summary>
        /// Created on the first BindData that finds items. Later binds reuse it through UpdateItem
        /// instead of replacing the RecyclerView's adapter.
        /// </summary>
        private NotificationAdapter notificationAdapter;
        /// <summary>
        /// Set while a swipe-triggered load is being awaited, so a second pull during that time
        /// does not start another load.
        /// </summary>
        private bool refreshInProgress = false;
        private NotificationViewModel _notificationViewModel;
        private List<NotificationListModel> notificationListModel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // The view model is created last, after all views are found. OnResume reads its
                // Items, so it must exist before the first resume.
                SetContentView(Resource.Layout.activity_notification);

                Android.Support.V7.Widget.Toolbar toolBar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolBar);
                TextView txtToolBarTitle = FindViewById<TextView>(Resource.Id.txtToolBarTitle);

                SetUpActionBar(toolBar);

                txtToolBarTitle.Text = LocalizationResources.Setting_Notification;

                //Swipe Refresh 
                notificationListSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                // Utils.colorSchemes sets the colours the pull-to-refresh spinner cycles through.
                notificationListSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);

                //Loader
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);

                notificationListRecyclerView = FindViewById<RecyclerView>(Resource.Id.notificationRecyclerView);
                var layoutManager = new LinearLayoutManager(this);
                notificationListRecyclerView.SetLayoutManager(layoutManager);

                //Progress Bar
                var progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
                // Tints the indeterminate spinner of the overlay with the top navigation colour,
                // using Multiply blending.
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);

                //No Data View
                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                // The empty panel's title, description and image are filled once here. BindData
                // only toggles the panel's visibility.
                TextView txtEmptyTitle = FindViewById<TextView>(Resource.Id.txtEmptyTitle);
                txtEmptyTitle.SetTypeface(FontFactory.GetGothaProBold(this), Android.Graphics.TypefaceStyle.Normal);
                txtEmptyTitle.Text = LocalizationResources.Global_NoNotificationAvailable;

                TextView txtEmptyDescription = FindViewById<TextView>(Resource.Id.txtEmptyDescription);
                txtEmptyDescription.SetTypeface(FontFactory.GetGothaProRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtEmptyDescription.Text = LocalizationResources.Global_NoNotificationDescription;

                ImageView imgEmpty = FindViewById<ImageView>(Resource.Id.imgEmpty);
                imgEmpty.SetImageResource(Resource.Drawable.error);

                _notificationViewModel = new NotificationViewModel();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// async void lifecycle override: an exception thrown after the await still lands in this
        /// method's catch, because the await sits inside the try.
        /// </summary>
        protected override async void OnResume()
        {
            try
            {
                base.OnResume();
                // Subscribed on every resume and removed in OnPause, so the handler is attached
                // exactly once while the activity is in the foreground.
                notificationListSwipeRefreshLayout.Refresh += NotificationListSwipeRefreshLayout_Refresh;
                // Zero items (first open, or an empty last result) means nothing to show yet, so
                // the overlay is shown and the load is awaited. With cached items, the list
                // appears at once.
                if (_notificationViewModel.Items.Count == 0)
                {
                    lnrLoader.Visibility = Android.Views.ViewStates.Visible;
                    await LoadApi(true, APIGetType.Default);
                }
                else
                {
                    BindData();
                    // Not awaited. OnResume returns while the reload runs, and the reload's own
                    // BindData refreshes the list when it finishes. No overlay is shown because
                    // the list is already visible.
                    LoadApi(false, APIGetType.Default);
                }
            }
            catch (Exception ex)
            {
                // Hides the overlay so a failed load does not leave the screen covered.
                lnrLoader.Visibility = Android.Views.ViewStates.Gone;
                ex.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                // Mirrors the subscription in OnResume.
                notificationListSwipeRefreshLayout.Refresh -= NotificationListSwipeRefreshLayout_Refresh;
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

                // Finish is called after the base back handling, and Utils.ExitAnim then applies
                // the closing transition.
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
                int amId = item.ItemId;
                // The toolbar's up arrow arrives as Android.Resource.Id.Home and is handled the
                // same way as the hardware back button.
                if (amId == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                else
                {
                    return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        private async void NotificationListSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // A pull that arrives while refreshInProgress is true is ignored entirely. The
                // spinner stays in whatever state the running load leaves it.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    notificationListSwipeRefreshLayout.Refreshing = true;
                    try
                    {
                        // Online, the list reloads through LoadApi without the overlay, because
                        // the swipe spinner already shows progress. Offline, the items already
                        // held are simply rebound.
                        if (ConnectivityHelper.Instance.IsNetworkAvailable())
                        {
                            await LoadApi(false, APIGetType.BackGround);
                        }
                        else
                        {
                            BindData();
                        }

                        // The flag and the spinner are reset only after the load or rebind has
                        // completed.
                        refreshInProgress = false;
                        if (notificationListSwipeRefreshLayout != null)
                        {
                            notificationListSwipeRefreshLayout.Refreshing = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogException("NotificationListSwipeRefreshLayout_Refresh");
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException("NotificationListSwipeRefreshLayout_Refresh");
            }
        }

        /// <summary>
        /// With no network, this hides the overlay, binds whatever the view model already holds and
        /// returns without calling the view model. Otherwise it shows the overlay if showLoader is
        /// set, awaits LoadAPIAsync on the view model, hides the overlay and binds the result.
        /// </summary>
        private async System.Threading.Tasks.Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.Default)
        {
            try
            {
                if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                {
                    lnrLoader.Visibility = Android.Views.ViewStates.Gone;
                    BindData();
                    return;
                }
                if (showLoader)
                    lnrLoader.Visibility = Android.Views.ViewStates.Visible;

                await _notificationViewModel.LoadAPIAsync(APIGetType.Default, true);

                lnrLoader.Visibility = Android.Views.ViewStates.Gone;

                BindData();

            }
            catch (Exception ex)
            {
                // On failure the overlay is hidden but BindData is not run, so the previous list
                // or empty state stays on screen.
                lnrLoader.Visibility = Android.Views.ViewStates.Gone;
                ex.LogException();
            }
        }

        private void BindData()
        {
            try
            {
                // Visibility follows the item count alone. With 3 items, the list is shown and the
                // empty panel is hidden. With 0 items, the reverse.
                if (_notificationViewModel.Items.Count > 0)
                {
                    lnrEmptyView.Visibility = Android.Views.ViewStates.Gone;
                    notificationListSwipeRefreshLayout.Visibility = Android.Views.ViewStates.Visible;

                    // The first non-empty bind creates the adapter and attaches it. Later binds
                    // hand the same view-model collection to UpdateItem.
                    if (notificationAdapter == null)
                    {
                        notificationAdapter = new NotificationAdapter(this, _notificationViewModel.Items);
                        notificationListRecyclerView.SetAdapter(notificationAdapter);
                    }
                    else
                    {
                        notificationAdapter.UpdateItem(_notificationViewModel.Items);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = Android.Views.ViewStates.Visible;
                    // Hiding the swipe layout also hides the pull-to-refresh gesture, until a
                    // later load that returns items makes it visible again.
                    notificationListSwipeRefreshLayout.Visibility = Android.Views.ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
