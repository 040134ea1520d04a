/*
 * Shows the invite-and-earn screen, which either lists the user's chain or offers to create one.
 * OnViewCreated styles the loader, empty view and buttons and creates the InviteEarnViewModel;
 * OnResume wires the refresh and button handlers, and OnPause removes them. Loads go through
 * LoadApi to the view model's LoadAPIAsync with an APIGetType. BindData then reads ChainId and
 * CanCreateChain from the first item to choose between the chain list, a create-chain button and
 * an empty message. Both click paths open InviteActivity and pass an "InviteUrl" extra.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Widget;
using CalleRix.Droid.Activity.InviteandEarn;
using CalleRix.Droid.Adapter.InviteandEarn;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using CalleRix.ViewModels;
using CalleRix.Helpers;
using CalleRix.Utilities;
using CalleRix.LocalizeStrings;
using Android.Graphics;
using Android.Views;
using Android.Content;

namespace CalleRix.Droid.Fragments.InviteandEarn
{
    /// <summary>
    /// The view references found in OnViewCreated and the view model created there are shared by
    /// the resume, refresh, click and bind paths.
    /// </summary>
    public class InviteandEarnFragment : BaseFragment
    {
        LinearLayout lnrLoader;
        RelativeLayout lnrEmptyView;
        SwipeRefreshLayout inviteEarnSwipeRefreshLayout;
        RecyclerView inviteEarnRecyclerView;
        /// <summary>
        /// Set while a swipe refresh is loading so that further pulls are ignored. It is cleared
        /// after the load or after the offline rebind.
        /// </summary>
        bool refreshInProgress;
        InviteandEarnAdapter inviteandEarnAdapter;

        /// <summary>
        /// Created once in OnViewCreated and kept across pauses, so Items from an earlier load are
        /// bound straight away on the next resume.
        /// </summary>
        public InviteEarnViewModel _inviteEarnViewModel;

        /// <summary>
        /// btnCreateChain and btnSend start hidden. OnResume attaches click handlers only to
        /// btnCreateChainFirst and btnSend.
        /// </summary>
        Button btnCreateChain, btnSend, btnCreateChainFirst;
        TextView txtEmptyView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.InviteandEarnFragmentLayout, container, false);
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                lnrEmptyView = view.FindViewById<RelativeLayout>(Resource.Id.lnrEmptyView);
                inviteEarnSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.inviteEarnSwipeRefreshLayout);
                inviteEarnSwipeRefreshLayout.SetColorSchemeColors(Droid.Helper.Utils.colorSchemes);

                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                var progress_loader = view.FindViewById<ProgressBar>(Resource.Id.progressLoader);
                progress_loader.IndeterminateDrawable.SetColorFilter(Droid.Helper.Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                txtEmptyView = view.FindViewById<TextView>(Resource.Id.txtEmptyViewDisplay);
                txtEmptyView.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtEmptyView.Text = LocalizationResources.Invite_PurchaseAnyProduct;

                TextView txtEarnDescription = view.FindViewById<TextView>(Resource.Id.txtEarnDescription);
                txtEarnDescription.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtEarnDescription.Text = LocalizationResources.Global_NoInviteEarnDescription;
                // The earn description stays hidden. The empty view shows either txtEmptyView or,
                // when a chain can be created, the create button.
                txtEarnDescription.Visibility = ViewStates.Gone;

                ImageView img_product = view.FindViewById<ImageView>(Resource.Id.img_product);
                img_product.SetImageResource(Resource.Drawable.productEmpty);

                btnCreateChainFirst = view.FindViewById<Button>(Resource.Id.btnCreateChainFirst);
                btnCreateChainFirst.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                btnCreateChainFirst.Background = DrawableUtils.CustomDrawable(Droid.Helper.Utils.TopNavBackgroundColor, 5, 1, Configuration.NavigationBackgroundColor, false);
                btnCreateChainFirst.Text = LocalizationResources.Invite_CreateChainInviteFriends;

                inviteEarnRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.inviteEarnRecyclerView);
                inviteEarnRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

                btnCreateChain = view.FindViewById<Button>(Resource.Id.btnCreateChain);
                btnCreateChain.Background = DrawableUtils.CustomDrawable(Droid.Helper.Utils.TopNavBackgroundColor, 5, 1, Configuration.NavigationBackgroundColor, false);
                btnCreateChain.Text = LocalizationResources.Invite_CreateChainInviteFriends;
                btnCreateChain.Visibility = ViewStates.Gone;

                btnSend = view.FindViewById<Button>(Resource.Id.btnSend);
                btnSend.Background = DrawableUtils.CustomDrawable(Droid.Helper.Utils.TopNavBackgroundColor, 5, 1, Configuration.NavigationBackgroundColor, false);
                btnSend.Text = LocalizationResources.Invite_InviteMember;
                btnSend.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                btnCreateChain.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                btnSend.Visibility = ViewStates.Gone;

                _inviteEarnViewModel = new InviteEarnViewModel();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// With no items yet, the first load is awaited and LoadApi shows the loader. With cached
        /// items, they are bound at once and a Refresh load runs without await or loader. A null
        /// Items makes the Count check false and takes the cached path.
        /// </summary>
        public override async void OnResume()
        {
            try
            {
                base.OnResume();

                // OnPause removes these three handlers, so each resume leaves exactly one
                // subscription per event.
                btnCreateChainFirst.Click += BtnCreateChain_Click;
                inviteEarnSwipeRefreshLayout.Refresh += InviteEarnSwipeRefreshLayout_Refresh;
                btnSend.Click += BtnSend_Click;

                if (_inviteEarnViewModel.Items?.Count == 0)
                {
                    await LoadApi(true, APIGetType.Refresh);
                }
                else
                {
                    BindData();
                    LoadApi(false, APIGetType.Refresh);
                }

            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }
        public override void OnPause()
        {
            try
            {
                base.OnPause();
                inviteEarnSwipeRefreshLayout.Refresh -= InviteEarnSwipeRefreshLayout_Refresh;
                btnCreateChainFirst.Click -= BtnCreateChain_Click;
                btnSend.Click -= BtnSend_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Pull-to-refresh asks the view model for APIGetType.Display, not the Refresh type used on
        /// resume. When offline it only rebinds the current items and stops the spinner.
        /// </summary>
        async void InviteEarnSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;

                    inviteEarnSwipeRefreshLayout.Refreshing = true;
                    try
                    {
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                        {
                            BindData();
                            refreshInProgress = false;
                            inviteEarnSwipeRefreshLayout.Refreshing = false;
                            return;
                        }

                        await LoadApi(false, APIGetType.Display);

                        refreshInProgress = false;
                        if (inviteEarnSwipeRefreshLayout != null)
                        {
                            inviteEarnSwipeRefreshLayout.Refreshing = false;
                        }

                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// CreateChain is awaited and hands the invite URL to the callback. Only a non-null,
        /// non-empty URL opens InviteActivity with it as the "InviteUrl" extra; an empty result
        /// leaves the screen unchanged.
        /// </summary>
        async void BtnCreateChain_Click(object sender, EventArgs e)
        {
            try
            {
                await _inviteEarnViewModel.CreateChain(inviteUrl =>
                {
                    if (!string.IsNullOrEmpty(inviteUrl))
                    {
                        Intent intent = new Intent(Activity, typeof(InviteActivity));
                        intent.PutExtra("InviteUrl", inviteUrl);
                        intent.AddFlags(ActivityFlags.ClearTop);

                        Activity.StartActivity(intent);
                        Droid.Helper.Utils.EnterAnim(Activity);
                    }
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Sends the first loaded item's InvitationUrl to InviteActivity under the same "InviteUrl"
        /// key that the create-chain path uses. With no items, the index throws and the exception
        /// is logged.
        /// </summary>
        void BtnSend_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(Activity, typeof(InviteActivity));
                intent.PutExtra("InviteUrl", _inviteEarnViewModel.Items[0].InvitationUrl);
                intent.AddFlags(ActivityFlags.ClearTop);
                Activity.StartActivity(intent);
                Droid.Helper.Utils.EnterAnim(Activity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// When offline it rebinds the current Items and does not touch the loader. When online it
        /// shows the loader if asked, awaits LoadAPIAsync with the given APIGetType, then hides the
        /// loader and rebinds. Exceptions hide the loader and are logged instead of reaching the
        /// caller.
        /// </summary>
        async Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.Refresh)
        {
            try
            {
                if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                {
                    BindData();
                    return;
                }
                if (showLoader)
                    lnrLoader.Visibility = ViewStates.Visible;

                await _inviteEarnViewModel.LoadAPIAsync(apiGetType);

                lnrLoader.Visibility = ViewStates.Gone;
                BindData();

            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }
        /// <summary>
        /// Chooses the layout from the first item only. For example, a first item with ChainId null
        /// and CanCreateChain true shows the create button and hides the list, while the same item
        /// with CanCreateChain false shows the empty message.
        /// </summary>
        void BindData()
        {
            try
            {
                List<InviteEarnModel> data = _inviteEarnViewModel.Items;

                if (data.Count > 0)
                {
                    // ChainId is nullable, so this null check and the HasValue checks below branch
                    // on the same value. A set ChainId shows the chain list through the adapter,
                    // which is created once and afterwards refreshed with UpdateItem.
                    if (data[0].ChainId != null)
                    {
                        lnrEmptyView.Visibility = ViewStates.Gone;
                        inviteEarnSwipeRefreshLayout.Visibility = ViewStates.Visible;

                        if (inviteandEarnAdapter == null)
                        {
                            inviteandEarnAdapter = new InviteandEarnAdapter(Activity, data, this);
                            inviteEarnRecyclerView.SetAdapter(inviteandEarnAdapter);
                        }
                        else
                        {
                            inviteandEarnAdapter.UpdateItem(data, this);
                        }
                    }
                    else if (!data[0].ChainId.HasValue && !data[0].CanCreateChain)
                    {
                        btnCreateChainFirst.Visibility = ViewStates.Gone;
                        txtEmptyView.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Visible;

                        inviteEarnSwipeRefreshLayout.Visibility = ViewStates.Gone;
                        btnSend.Visibility = ViewStates.Gone;
                    }
                    else if (!data[0].ChainId.HasValue && data[0].CanCreateChain)
                    {
                        // The button is enabled and its text colour set to white each time this
                        // state is shown, so it appears active whenever the user may create a
                        // chain.
                        btnCreateChainFirst.Enabled = true;
                        btnCreateChainFirst.SetTextColor(new Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.color_white)));
                        btnCreateChainFirst.Visibility = ViewStates.Visible;
                        txtEmptyView.Visibility = ViewStates.Gone;
                        lnrEmptyView.Visibility = ViewStates.Visible;

                        inviteEarnSwipeRefreshLayout.Visibility = ViewStates.Gone;
                        btnSend.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        btnCreateChainFirst.Visibility = ViewStates.Gone;
                        txtEmptyView.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Visible;

                        inviteEarnSwipeRefreshLayout.Visibility = ViewStates.Gone;
                        btnSend.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    btnCreateChainFirst.Visibility = ViewStates.Gone;
                    txtEmptyView.Visibility = ViewStates.Visible;
                    lnrEmptyView.Visibility = ViewStates.Visible;

                    inviteEarnSwipeRefreshLayout.Visibility = ViewStates.Gone;
                    btnSend.Visibility = ViewStates.Gone;

                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }


        }
    }
}
