/*
 * Shows the questions the current user has asked, as a paged list with pull-to-refresh, a loader
 * and an empty view. OnViewCreated wires the views, the FAQViewModel and an endless-scroll
 * listener whose LoadMore event requests another batch. OnResume creates a MediaPlayer and
 * attaches the refresh handler. It then either loads behind the loader when nothing is cached, or
 * binds the cached items at once and reloads quietly. Network loads go through LoadApi, which
 * calls the view model with true as its second argument and hands the result to BindData, where
 * the adapter's list is built. OnPause releases the player and clears every item's playing flag.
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
    public class QuestionsAddedFragment : BaseFragment
    {
        #region Objects
        DiscussionForumFragment _discussionForumFragment;
        SwipeRefreshLayout questionAddedSwipeRefreshLayout;
        LinearLayout lnrLoader, lnrEmptyView;
        RecyclerView questionAddedRecyclerView;
        QuestionAddedListAdapter questionAddedListAdapter;
        /// <summary>
        /// Public, and the fragment itself is passed to the adapter. A new player is created in
        /// each OnResume and is released and set to null in each OnPause, so it is null while the
        /// fragment is paused.
        /// </summary>
        public MediaPlayer _player;
        #endregion

        #region ViewModel
        FAQViewModel _faqViewModel;
        #endregion

        #region Data Members
        /// <summary>
        /// Copy of the view model's MyQuestionItems made in BindData, possibly with one extra empty
        /// FAQModel at the end. BindPlayData and OnPause work on this copy.
        /// </summary>
        public List<FAQModel> _lstQuestionAdded;
        bool refreshInProgress;
        /// <summary>
        /// _currentCount is the item count seen by the last BindData, without any extra row.
        /// previousCount is the count right after the last completed load. A load that grew the
        /// list makes previousCount larger, and BindData uses this to decide on the extra row.
        /// </summary>
        int _currentCount, previousCount;
        #endregion

        public QuestionsAddedFragment(DiscussionForumFragment discussionForumFragment)
        {
            _discussionForumFragment = discussionForumFragment;
        }

        #region Lifecycle Methods
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_questions_added, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                questionAddedSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.questionAddedSwipeRefreshLayout);
                questionAddedSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                ProgressBar progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressLoader);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView txtEmptyTitle = view.FindViewById<TextView>(Resource.Id.txtEmptyTitle);
                txtEmptyTitle.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtEmptyTitle.Text = LocalizationResources.Global_NoDataFound;
                ImageView imgEmpty = view.FindViewById<ImageView>(Resource.Id.imgEmpty);
                imgEmpty.SetImageResource(Resource.Drawable.no_data);

                questionAddedRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.questionAddedRecyclerView);
                LinearLayoutManager layoutManager = new LinearLayoutManager(Activity);
                questionAddedRecyclerView.SetLayoutManager(layoutManager);
                var endlessScrollListener = new RecyclerEndlessScrollListener(layoutManager, questionAddedSwipeRefreshLayout, Activity);
                questionAddedRecyclerView.AddOnScrollListener(endlessScrollListener);
                // The listener's LoadMore event requests another batch through LoadApi, using the
                // LoadMore type and no full-screen loader.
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
                questionAddedSwipeRefreshLayout.Refresh += QuestionAddedSwipeRefreshLayout_Refresh;

                // With nothing cached, the loader is shown and the load is awaited. Otherwise the
                // cached questions are bound at once and a Refresh load runs without the loader,
                // so the list appears immediately and updates when the call returns.
                if (_faqViewModel.MyQuestionItems.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi();
                }
                else
                {
                    BindData(APIGetType.Refresh);
                    LoadApi(APIGetType.Refresh, false);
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
                questionAddedSwipeRefreshLayout.Refresh -= QuestionAddedSwipeRefreshLayout_Refresh;

                // The player is released before it is disposed and nulled. Every item's playing
                // flag is then cleared and the rows are rebound, so no row still shows a playing
                // state.
                _player.Release();
                _player.Dispose();
                _player = null;
                // The predicate assigns false to IsPlaying and itself evaluates to false. FindAll
                // therefore visits and clears every item and returns an empty list, which is
                // discarded.
                _lstQuestionAdded?.FindAll(x => x.IsPlaying = false);
                BindPlayData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Methods
        async void QuestionAddedSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // refreshInProgress drops a second swipe while one is still running.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    questionAddedSwipeRefreshLayout.Refreshing = true;
                    // Offline, the swipe just rebinds the cached items instead of calling the API.
                    if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                    {
                        BindData(APIGetType.Refresh);
                    }
                    else
                    {
                        await LoadApi(APIGetType.Refresh, false);
                    }
                    refreshInProgress = false;
                    questionAddedSwipeRefreshLayout.Refreshing = false;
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
                await LoadApi(APIGetType.LoadMore, false);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>Loads the questions the user asked (IsMyFAQ)</summary>
        /// <param name="apiGetType">Api Get Type</param>
        /// <param name="showLoader">True-Show Loader else Hide</param>
        public async Task LoadApi(APIGetType apiGetType = APIGetType.MyThred, bool showLoader = true)
        {
            try
            {
                // Offline, the loader is hidden, the cached items are bound with the default type,
                // and no request is made.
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
                await _faqViewModel.LoadAPIAsync(apiGetType, true);
                // previousCount is recorded after the load and before BindData, so BindData
                // compares the new count with the count from its own previous call.
                previousCount = _faqViewModel.MyQuestionItems.Count;
                lnrLoader.Visibility = ViewStates.Gone;
                BindData(apiGetType);
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        void BindData(APIGetType aPIGetType = APIGetType.MyThred)
        {
            try
            {
                // ToList makes a separate list, so adding the extra row never touches the view
                // model's collection.
                _lstQuestionAdded = _faqViewModel.MyQuestionItems.ToList();
                int itemCount = _lstQuestionAdded.Count;
                if (_lstQuestionAdded.Count > 0)
                {
                    // An empty FAQModel is appended as an extra last row when this is not a
                    // Refresh and the last load grew the list. For example, after a LoadMore,
                    // previousCount 20 against _currentCount 10 appends it, while 20 against 20
                    // (no new items) does not.
                    if (aPIGetType != APIGetType.Refresh && previousCount > _currentCount)
                    {
                        _lstQuestionAdded.Add(new FAQModel());
                    }
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    questionAddedSwipeRefreshLayout.Visibility = ViewStates.Visible;
                    // The adapter is created once and afterwards reused through UpdateItem.
                    if (questionAddedListAdapter == null)
                    {
                        questionAddedListAdapter = new QuestionAddedListAdapter(Activity, _lstQuestionAdded, this);
                        questionAddedRecyclerView.SetAdapter(questionAddedListAdapter);
                    }
                    else
                    {
                        questionAddedListAdapter.UpdateItem(_lstQuestionAdded);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    questionAddedSwipeRefreshLayout.Visibility = ViewStates.Gone;
                }
                // itemCount was read before the extra row was added, so 20 items plus the extra
                // row still stores 20.
                _currentCount = itemCount;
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
                // Passes the same list again. The null check covers a pause that happens before
                // any bind has created the adapter.
                questionAddedListAdapter?.UpdateItem(_lstQuestionAdded);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
