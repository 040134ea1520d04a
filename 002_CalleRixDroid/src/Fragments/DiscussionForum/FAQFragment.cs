/*
 * Shows the FAQ list from FAQViewModel in a RecyclerView with pull-to-refresh, endless scrolling,
 * a loader and an empty view. LoadApi fetches with an APIGetType, and BindData copies the items
 * into _lstFAQ and updates a single adapter. The fragment also owns a MediaPlayer that exists only
 * between OnResume and OnPause. On pause, the player is released, every item's IsPlaying flag is
 * cleared and the rows are rebound through BindPlayData. _lstFAQ and _player are public, and the
 * adapter is given this fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.DiscussionForum;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments.DiscussionForum
{
    public class FAQFragment : BaseFragment
    {
        #region Objects
        DiscussionForumFragment _discussionForumFragment;
        SwipeRefreshLayout faqSwipeRefreshLayout;
        LinearLayout lnrLoader, lnrEmptyView;
        RecyclerView faqRecyclerView;
        FAQListAdapter faqListAdapter;
        /// <summary>
        /// Created on every resume and released, disposed and set to null on every pause, so it is
        /// null whenever the fragment isn't resumed.
        /// </summary>
        public MediaPlayer _player;
        #endregion

        #region ViewModel
        FAQViewModel _faqViewModel;
        #endregion

        #region Data Members
        /// <summary>
        /// The list last handed to the adapter, possibly ending with a blank FAQModel; every
        /// BindData rebuilds it.
        /// </summary>
        public List<FAQModel> _lstFAQ;
        bool refreshInProgress;
        /// <summary>
        /// _currentCount is the view model's item count at the last bind, and previousCount is that
        /// count right after the last load.
        /// </summary>
        int _currentCount, previousCount;
        #endregion

        public FAQFragment(DiscussionForumFragment discussionForumFragment)
        {
            _discussionForumFragment = discussionForumFragment;
        }

        #region Lifecycle Methods
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_faq, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                faqSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.faqSwipeRefreshLayout);
                faqSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                ProgressBar progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressLoader);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView txtEmptyTitle = view.FindViewById<TextView>(Resource.Id.txtEmptyTitle);
                txtEmptyTitle.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtEmptyTitle.Text = LocalizationResources.Global_NoDataFound;
                ImageView imgEmpty = view.FindViewById<ImageView>(Resource.Id.imgEmpty);
                imgEmpty.SetImageResource(Resource.Drawable.no_data);

                faqRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.faqRecyclerView);
                LinearLayoutManager layoutManager = new LinearLayoutManager(Activity);
                faqRecyclerView.SetLayoutManager(layoutManager);
                var endlessScrollListener = new RecyclerEndlessScrollListener(layoutManager, faqSwipeRefreshLayout, Activity);
                faqRecyclerView.AddOnScrollListener(endlessScrollListener);
                endlessScrollListener.LoadMore += (obj) => { LoadMore(); };

                _faqViewModel = new FAQViewModel();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override async void OnResume()
        {
            try
            {
                base.OnResume();
                _player = new MediaPlayer();
                faqSwipeRefreshLayout.Refresh += FaqSwipeRefreshLayout_Refresh;

                // The first visit waits on a FirstTime load with the loader. Later resumes bind
                // the cached items with Refresh, which adds no blank entry, and reload in the
                // background.
                if (_faqViewModel.Items.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi();
                }
                else
                {
                    BindData(APIGetType.Refresh);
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
                faqSwipeRefreshLayout.Refresh -= FaqSwipeRefreshLayout_Refresh;

                _player.Release();
                _player.Dispose();
                _player = null;
                // The predicate assigns false to IsPlaying on each item it visits, and FindAll
                // visits every item, so this clears the flag on the whole list. The returned list
                // is discarded.
                _lstFAQ?.FindAll(x => x.IsPlaying = false);
                // Rebinding after the flags are cleared resets each row's play state now that the
                // player is gone.
                BindPlayData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Methods
        async void FaqSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    faqSwipeRefreshLayout.Refreshing = true;
                    // Offline, the cached items are rebound instead of loaded. Both branches fall
                    // through to the flag and spinner reset.
                    if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                    {
                        BindData(APIGetType.Refresh);
                    }
                    else
                    {
                        await LoadApi(false, APIGetType.Refresh);
                    }
                    refreshInProgress = false;
                    faqSwipeRefreshLayout.Refreshing = false;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async void LoadMore()
        {
            try
            {
                // Reached only from the endless scroll listener's LoadMore event.
                await LoadApi(false, APIGetType.LoadMore);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.FirstTime)
        {
            try
            {
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData();
                    return;
                }
                if (showLoader)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                }
                await _faqViewModel.LoadAPIAsync(apiGetType);
                // Recorded after the load so that BindData can tell whether the load grew the item
                // count.
                previousCount = _faqViewModel.Items.Count;
                lnrLoader.Visibility = ViewStates.Gone;
                BindData(apiGetType);
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        void BindData(APIGetType aPIGetType = APIGetType.FirstTime)
        {
            try
            {
                // ToList makes a new list, so the blank entry added below stays out of the view
                // model's items.
                _lstFAQ = _faqViewModel.Items.ToList();
                if (_lstFAQ.Count > 0)
                {
                    // The blank FAQModel is appended only to a non-empty list, outside Refresh
                    // binds, and only when the last load grew the count. Example: a first load of
                    // 10 items gives previousCount 10 against _currentCount 0, so the adapter gets
                    // 11 entries. A later LoadMore that adds nothing leaves 10 against 10, so no
                    // blank is added.
                    if (aPIGetType != APIGetType.Refresh && previousCount > _currentCount)
                    {
                        _lstFAQ.Add(new FAQModel());
                    }
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    faqSwipeRefreshLayout.Visibility = ViewStates.Visible;
                    if (faqListAdapter == null)
                    {
                        faqListAdapter = new FAQListAdapter(Activity, _lstFAQ, this);
                        faqRecyclerView.SetAdapter(faqListAdapter);
                    }
                    else
                    {
                        // Only the first non-empty bind creates and attaches the adapter; later
                        // binds reuse it.
                        faqListAdapter.UpdateItem(_lstFAQ);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    faqSwipeRefreshLayout.Visibility = ViewStates.Gone;
                }
                _currentCount = _faqViewModel.Items.Count;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>Rebinds the rows so that the play/pause icons follow the playing question</summary>
        public void BindPlayData()
        {
            try
            {
                // Null-conditional, so calls made before the first non-empty bind do nothing.
                faqListAdapter?.UpdateItem(_lstFAQ);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
