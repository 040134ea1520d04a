/*
 * Shows the comments for one news item and lets the user post a new one. OnCreate builds the views
 * and a NewsCommentViewModel keyed by the "NewsId" extra. OnResume attaches the refresh and send
 * handlers, which OnPause detaches, and then starts a load. Pull-to-refresh, endless scrolling and
 * posting all funnel into LoadApi or BindData, which hand the view model's Items to a single
 * NewsCommentAdapter. The counters previousCount and _currentCount, shared by LoadApi and
 * BindData, decide whether an extra blank row follows the real comments.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using CalleRix.Droid.Adapter.News;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Activity.News
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class NewsCommentActivity : BaseActivity
    {
        private LinearLayout lnrLoader, lnrEmptyView;
        private SwipeRefreshLayout commentSwipeToRefresh;
        private EditText edtWriteaComment;
        private ImageView imgSend;
        private RecyclerView commentRecyclerView;
        NewsCommentViewModel _newsCommentViewModel;
        NewsCommentAdapter commentAdapter;
        /// <summary>
        /// Set while a pull-to-refresh load runs, so a second Refresh event that arrives in the
        /// meantime is ignored instead of starting an overlapping load.
        /// </summary>
        bool refreshInProgress;
        int newsId;
        /// <summary>
        /// Number of view-model items at the end of the last BindData call.
        /// </summary>
        int _currentCount;
        /// <summary>
        /// Number of view-model items right after the latest successful LoadAPIAsync; BindData
        /// compares it with _currentCount.
        /// </summary>
        int previousCount;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ActivityNewsComment);

                Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                SetUpActionBar(toolbar);

                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                var progressBarMark = FindViewById<ProgressBar>(Resource.Id.progressBarMark);
                progressBarMark.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
                TextView txtNoCommentsAvailableTitle = FindViewById<TextView>(Resource.Id.txtNoCommentsAvailableTitle);
                txtNoCommentsAvailableTitle.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
                txtNoCommentsAvailableTitle.Text = LocalizeStrings.LocalizationResources.Global_NoCommentsAvailable;
                TextView txtNoCommentsAvailableDesc = FindViewById<TextView>(Resource.Id.txtNoCommentsAvailableDesc);
                txtNoCommentsAvailableDesc.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtNoCommentsAvailableDesc.Text = LocalizeStrings.LocalizationResources.Global_NoCommentsDescription;
                ImageView imgCommentsIcon = FindViewById<ImageView>(Resource.Id.imgCommentsIcon);
                imgCommentsIcon.SetImageResource(Resource.Drawable.actbar_commentbig);
                commentSwipeToRefresh = FindViewById<SwipeRefreshLayout>(Resource.Id.commentSwipeToRefresh);
                commentSwipeToRefresh.SetColorSchemeColors(Utils.colorSchemes);
                commentRecyclerView = FindViewById<RecyclerView>(Resource.Id.commentRecyclerView);
                var linearLayoutManager = new LinearLayoutManager(this);
                commentRecyclerView.SetLayoutManager(linearLayoutManager);
                LinearLayout lnrWritePost = FindViewById<LinearLayout>(Resource.Id.lnrWritePost);
                RelativeLayout rltWriteaPost = FindViewById<RelativeLayout>(Resource.Id.rltWriteaPost);
                edtWriteaComment = FindViewById<EditText>(Resource.Id.edtWriteaComment);
                imgSend = FindViewById<ImageView>(Resource.Id.imgSend);

                txtTitle.Text = LocalizeStrings.LocalizationResources.Global_Comment;
                edtWriteaComment.Hint = LocalizeStrings.LocalizationResources.Comment_WriteaComment;
                edtWriteaComment.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                rltWriteaPost.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(this, Resource.Color.CardDividerColor)), Utils.DpToPixels(10), 1, (int)Color.White, false);

                //End LOAD MORE
                var scrollListener = new RecyclerEndlessScrollListener(linearLayoutManager, commentSwipeToRefresh, this);
                // The listener is given the SwipeRefreshLayout and this activity. Its LoadMore
                // event, hooked below, pages in more comments through LoadMore and then LoadApi
                // with AfterLoadings.
                commentRecyclerView.AddOnScrollListener(scrollListener);

                _newsCommentViewModel = new NewsCommentViewModel();
                // A missing "NewsId" extra yields 0, which is passed on unchanged as the view
                // model's RefId.
                newsId = Intent.GetIntExtra("NewsId", 0);
                _newsCommentViewModel.RefId = newsId;

                // Subscribed once here for the activity's lifetime, unlike the Refresh and Click
                // handlers, which OnResume and OnPause attach and detach.
                scrollListener.LoadMore += (obj) =>
                {
                    LoadMore();
                };
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        protected override async void OnResume()
        {
            try
            {
                base.OnResume();
                // Attached on every resume and detached in OnPause, so each handler stays
                // subscribed exactly once while the activity is in the foreground.
                commentSwipeToRefresh.Refresh += CommentSwipeToRefresh_Refresh;
                imgSend.Click += ImgSend_Click;

                // With no items yet, the full-screen loader is shown and the whole list is
                // fetched. Otherwise the cached items are shown at once and a background
                // AfterLoadings fetch follows. A null Items list compares unequal to 0 and takes
                // the second branch.
                if (_newsCommentViewModel.Items?.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi(true, APIGetType.ReloadAll);
                }
                else
                {
                    BindData(APIGetType.BeforeLoadings);
                    // Not awaited, so OnResume returns while this load continues; LoadApi catches
                    // its own exceptions.
                    LoadApi(false, APIGetType.AfterLoadings);
                }
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                commentSwipeToRefresh.Refresh -= CommentSwipeToRefresh_Refresh;
                imgSend.Click -= ImgSend_Click;
            }
            catch (Exception e)
            {
                e.LogException();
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
            catch (Exception e)
            {
                e.LogException();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception e)
            {
                e.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        private async void CommentSwipeToRefresh_Refresh(object sender, EventArgs e)
        {
            try
            {
                // The flag and the Refreshing spinner are both reset, on the offline path and
                // after the load, so the next pull can start a new refresh.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    commentSwipeToRefresh.Refreshing = true;
                    try
                    {
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                        {
                            // Offline, the cached items are rebound with BeforeLoadings, which
                            // never appends the blank extra row.
                            BindData(APIGetType.BeforeLoadings);
                            refreshInProgress = false;
                            commentSwipeToRefresh.Refreshing = false;
                            return;
                        }
                        // BeforeLoadings is passed to both the view model and BindData, so a
                        // refresh never produces the blank extra row either.
                        await LoadApi(false, APIGetType.BeforeLoadings);
                        refreshInProgress = false;
                        if (commentSwipeToRefresh != null)
                        {
                            commentSwipeToRefresh.Refreshing = false;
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

        private async void ImgSend_Click(object sender, EventArgs e)
        {
            try
            {
                // After posting, the input is cleared and the list is rebound from whatever Items
                // the view model now holds; no API reload is requested here.
                await _newsCommentViewModel.PostComment(edtWriteaComment.Text);
                edtWriteaComment.Text = string.Empty;
                BindData(APIGetType.ReloadAll);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async void LoadMore()
        {
            try
            {
                // Called from the scroll listener's LoadMore event; the loader overlay stays
                // hidden because showLoader is false.
                await LoadApi(false, APIGetType.AfterLoadings);
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        async System.Threading.Tasks.Task LoadApi(bool showLoader = true, APIGetType type = APIGetType.ReloadAll)
        {
            try
            {
                // Offline, no request is made: the existing items are rebound with ReloadAll, and
                // previousCount keeps its old value.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData(APIGetType.ReloadAll);
                    return;
                }
                if (showLoader)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                }
                await _newsCommentViewModel.LoadAPIAsync(type);
                // Recorded before BindData so that BindData can compare the new count with the
                // count from the previous bind.
                previousCount = _newsCommentViewModel.Items.Count;
                lnrLoader.Visibility = ViewStates.Gone;
                BindData(type);
            }
            catch (Exception e)
            {
                // The loader is hidden on failure too, so a load that throws never leaves the
                // overlay on screen.
                lnrLoader.Visibility = ViewStates.Gone;
                e.LogException();
            }
        }

        void BindData(APIGetType aPIGetType = APIGetType.ReloadAll)
        {
            try
            {
                // Copied so the extra blank row can be appended without changing the view model's
                // own collection.
                var _items = _newsCommentViewModel.Items.ToList();

                if (aPIGetType != APIGetType.BeforeLoadings)
                {
                    // One empty NewsCommentModel is appended after the real comments only when the
                    // item count grew since the last bind. Example: the last bind saw 20 items and
                    // an AfterLoadings load brings Items to 40. Then previousCount 40 >
                    // _currentCount 20, so the adapter gets 41 entries. A later load that still
                    // returns 40 adds no blank row.
                    if (previousCount != _currentCount)
                        if (previousCount > _currentCount)
                        {
                            _items.Add(new NewsCommentModel());
                        }
                }

                // Tested on the view model's Items rather than _items, so the blank row on its own
                // never hides the empty view.
                if (_newsCommentViewModel.Items.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    commentSwipeToRefresh.Visibility = ViewStates.Visible;
                    // The adapter is created and attached on the first bind that has data, then
                    // updated in place, so the RecyclerView keeps one adapter instance.
                    if (commentAdapter == null)
                    {
                        commentAdapter = new NewsCommentAdapter(this, _items);
                        commentRecyclerView.SetAdapter(commentAdapter);
                    }
                    else
                    {
                        commentAdapter.UpdateItem(_items);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    commentSwipeToRefresh.Visibility = ViewStates.Gone;
                }                
                // Updated on every bind, including empty and BeforeLoadings binds, so the next
                // comparison starts from the count shown now.
                _currentCount = _newsCommentViewModel.Items.Count;
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }
    }
}
