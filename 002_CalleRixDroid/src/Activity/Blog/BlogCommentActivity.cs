/*
 * Lists the comments of one blog post, identified by the BlogId intent extra, with
 * pull-to-refresh, loading of further items when the endless scroll listener raises LoadMore, and
 * a box for posting a new comment. OnCreate wires the views, the scroll listener and
 * BlogCommentViewModel, and OnResume and OnPause attach and detach the refresh and send handlers.
 * The first load, refresh and scroll loads all run through LoadApi, which fetches through the view
 * model and records the item count in previousCount. BindData compares that count with
 * _currentCount, the count at the previous bind, to decide whether to append a blank
 * BlogCommentModel to the displayed list.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Blog;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.LocalizeStrings;
using CalleRix.Utilities;
using CalleRix.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using static Android.Support.V4.Widget.SwipeRefreshLayout;

namespace CalleRix.Droid.Activity.Blog
{
    /// <summary>
    /// AdjustResize shrinks the window when the keyboard opens, so the comment box stays visible
    /// above it.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class BlogCommentActivity : BaseActivity
    {
        #region Variables

        LinearLayout lnrLoader;
        LinearLayout lnrEmptyView;

        SwipeRefreshLayout commentSwipeToRefresh;
        EditText edtWriteaComment;
        ImageView imgSend;
        RecyclerView commentRecyclerView;
        BlogCommentViewModel _blogCommentViewModel;
        /// <summary>
        /// Created on the first non-empty bind and reused afterwards through UpdateItem.
        /// </summary>
        BlogCommentAdapter commentAdapter;
        /// <summary>
        /// Guards the pull-to-refresh handler so that overlapping pulls start only one load.
        /// </summary>
        bool refreshInProgress;
        /// <summary>
        /// Post id read from the intent in OnCreate; it is 0 when the extra is absent.
        /// </summary>
        int blogId;
        /// <summary>
        /// View model item count at the end of the most recent BindData.
        /// </summary>
        int _currentCount;
        /// <summary>
        /// View model item count right after the most recent online load; BindData compares it with
        /// _currentCount.
        /// </summary>
        int previousCount;

        #endregion

        #region LifeCycle

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.BlogCommentActivityLayout);

                var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var tvTitle = FindViewById<TextView>(Resource.Id.tvTitle);
                SetUpActionBar(toolbar);

                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);

                ProgressBar pgb = FindViewById<ProgressBar>(Resource.Id.pgbLoader);
                pgb.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                TextView tvNoDataFoundTitle = FindViewById<TextView>(Resource.Id.tvNoDataFoundTitle);
                tvNoDataFoundTitle.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
                tvNoDataFoundTitle.Text = LocalizationResources.Global_NoCommentsAvailable;

                TextView tvNoDataFoundMessage = FindViewById<TextView>(Resource.Id.tvNoDataFoundMessage);
                tvNoDataFoundMessage.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                tvNoDataFoundMessage.Text = LocalizationResources.Global_NoCommentsDescription;

                ImageView imgNoDataFound = FindViewById<ImageView>(Resource.Id.imgNoDataFound);
                imgNoDataFound.SetImageResource(Resource.Drawable.icon_no_blog);

                commentSwipeToRefresh = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
                commentSwipeToRefresh.SetColorSchemeColors(Utils.colorSchemes);

                commentRecyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);
                LinearLayoutManager layoutManager = new LinearLayoutManager(this);
                commentRecyclerView.SetLayoutManager(layoutManager);

                LinearLayout lnrFooter = FindViewById<LinearLayout>(Resource.Id.lnrFooter);
                RelativeLayout rlWritecomment = FindViewById<RelativeLayout>(Resource.Id.rlWritecomment);
                edtWriteaComment = FindViewById<EditText>(Resource.Id.edtEmail);
                imgSend = FindViewById<ImageView>(Resource.Id.imgSend);

                tvTitle.Text = LocalizationResources.Global_Comment;
                edtWriteaComment.Hint = LocalizationResources.Comment_WriteaComment;
                edtWriteaComment.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                // The write box background comes from DrawableUtils.CustomDrawable, built from the
                // inverse gray colour, a 10 dp size converted to pixels, the value 1 and white.
                rlWritecomment.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(this, Resource.Color.inverseGrayColor)), Utils.DpToPixels(10), 1, (int)Color.White);
                // The listener gets the layout manager and swipe layout, and its LoadMore event,
                // subscribed below, drives further loads.
                RecyclerEndlessScrollListener recyclerEndlessScrollListener = new RecyclerEndlessScrollListener(layoutManager, commentSwipeToRefresh, this);
                commentRecyclerView.AddOnScrollListener(recyclerEndlessScrollListener);


                _blogCommentViewModel = new BlogCommentViewModel();
                blogId = Intent.GetIntExtra("BlogId", 0);
                // RefId hands the post id to the view model before any load or post runs.
                _blogCommentViewModel.RefId = blogId;


                // The event argument is ignored, and each LoadMore raise starts one background
                // load.
                recyclerEndlessScrollListener.LoadMore += (obj) =>
                {
                    LoadMore();
                };
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected async override void OnResume()
        {
            try
            {
                base.OnResume();

                commentSwipeToRefresh.Refresh += CommentSwipeToRefresh_Refresh;
                // Both handlers are subscribed on each resume and removed in OnPause, so neither
                // is attached twice.
                imgSend.Click += ImgSend_Click;

                // Items?.Count gives null when Items is null, and null == 0 is false, so a null
                // collection takes the else branch rather than the first-load path.
                if (_blogCommentViewModel.Items?.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi();
                }
                else
                {
                    // Cached items are bound with PullToRefresh so no blank entry is appended, and
                    // then an APILoad runs without being awaited.
                    BindData(type: APIGetType.PullToRefresh);
                    LoadApi(showLoader: false, type: APIGetType.APILoad);
                }


            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;

                ex.LogException();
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
                //Common toolbar back button clicked
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;

                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item); ;
            }
        }

        #endregion

        #region Events

        async void CommentSwipeToRefresh_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    commentSwipeToRefresh.Refreshing = true;

                    try
                    {
                        // Offline, the cached comments are rebound and the spinner stops at once,
                        // with no call to the service.
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                        {
                            BindData(type: APIGetType.PullToRefresh);

                            refreshInProgress = false;
                            if (commentSwipeToRefresh != null)
                                commentSwipeToRefresh.Refreshing = false;
                        }
                        else
                        {
                            // PullToRefresh also keeps BindData from appending the blank entry
                            // after this reload.
                            await LoadApi(showLoader: false, type: APIGetType.PullToRefresh);

                            refreshInProgress = false;
                            if (commentSwipeToRefresh != null)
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

        async void ImgSend_Click(object sender, EventArgs e)
        {
            try
            {
                // The text goes to the view model as typed, and the box is cleared only after
                // PostComment completes, so a post that throws keeps the text.
                await _blogCommentViewModel.PostComment(edtWriteaComment.Text);
                edtWriteaComment.Text = string.Empty;
                // Rebinds from the view model without a fetch; previousCount and _currentCount
                // normally match after the last bind, so no blank entry is added here.
                BindData(type: APIGetType.APILoad);
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        #endregion
        #region Method
        /// <summary>
        /// async void so it can be called straight from the LoadMore event; failures are logged,
        /// not thrown.
        /// </summary>
        public async void LoadMore()
        {
            try
            {
                await LoadApi(showLoader: false, type: APIGetType.APILoad);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        //Serice Call
        async System.Threading.Tasks.Task LoadApi(bool showLoader = true, APIGetType type=APIGetType.Default)
        {
            try
            {
                // Offline, previousCount is left unchanged, so this bind adds a blank entry only
                // if the last online load grew the list past the last bind.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData(APIGetType.Default);
                }
                else
                {


                    if (showLoader)
                        lnrLoader.Visibility = ViewStates.Visible;

                    // type is passed through: Default for a first load, APILoad for scroll and
                    // background loads, PullToRefresh for a pull.
                    await _blogCommentViewModel.LoadAPIAsync(type);
                    // Recorded before BindData so the bind can tell whether this load left more
                    // items than the last bind showed.
                    previousCount = _blogCommentViewModel.Items.Count;
                    lnrLoader.Visibility = ViewStates.Gone;

                    BindData(type);
                }
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;

                ex.LogException();
            }


        }

        void BindData(APIGetType type = APIGetType.Default)
        {
            try
            {


                // The list is a copy, so the blank entry below goes only into what the adapter
                // shows, never into the view model's items.
                List<BlogCommentModel> list = _blogCommentViewModel.Items.ToList();
                // Example: a first load returns 10, so previousCount is 10 and _currentCount is 0,
                // and a blank entry follows the 10. A later load reaching 20 gives 20 > 10 and
                // adds it again, while a load that adds nothing gives 20 = 20 and none.
                if (type != APIGetType.PullToRefresh && previousCount != _currentCount && (previousCount > _currentCount))
                {
                    list.Add(new BlogCommentModel());
                }

                // Emptiness is judged on the view model's items, not on list, so the blank entry
                // alone never hides the empty view.
                if (_blogCommentViewModel.Items.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    commentSwipeToRefresh.Visibility = ViewStates.Visible;

                    if (commentAdapter == null)
                    {
                        commentAdapter = new BlogCommentAdapter(this, list);
                        commentRecyclerView.SetAdapter(commentAdapter);
                    }
                    else
                    {
                        commentAdapter.UpdateItem(list);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    commentSwipeToRefresh.Visibility = ViewStates.Gone;
                }
                // Saved after every bind that gets this far, including offline and post binds, for
                // the next comparison with previousCount.
                _currentCount= _blogCommentViewModel.Items.Count;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion
    }
}
