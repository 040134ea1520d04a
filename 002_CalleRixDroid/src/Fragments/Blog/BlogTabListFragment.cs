/*
 * Shows one filtered slice of the blog list in a pull-to-refresh RecyclerView with endless
 * scrolling. Each instance owns its own BlogViewModel; LoadApi fetches through it with an
 * APIGetType that selects a first load, a refresh or an older page. BindData then filters the
 * model's Items by this tab's BlogType and pushes the result into a single BlogListAdapter. Two
 * counters, previousCount set after each fetch and _currentCount set after each bind, decide
 * whether a blank trailing item is appended. Without network, LoadApi and the swipe handler rebind
 * what the view model already holds instead of fetching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Blog;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments.Blog
{
    public class BlogTabListFragment : BaseFragment
    {
        #region Objects
        private SwipeRefreshLayout blogSwipeRefreshLayout;
        private LinearLayout lnrLoader, lnrEmptyView;
        private RecyclerView blogRecyclerView;
        private BlogListAdapter blogListAdapter;
        #endregion

        #region ViewModel
        public BlogViewModel _blogViewModel;
        #endregion

        #region Data Members
        List<BlogModel> _lstBlog;
        /// <summary>
        /// Selects which slice of the view model's items this tab shows; it is restored from
        /// Arguments in OnViewCreated.
        /// </summary>
        BlogType _blogType;
        /// <summary>
        /// Stops a second swipe from starting another fetch while one is still being awaited.
        /// </summary>
        private bool refreshInProgress = false;
        /// <summary>
        /// _currentCount is Items.Count at the end of the last BindData; previousCount is
        /// Items.Count right after the last fetch. Both count all of the view model's items, not
        /// the filtered list.
        /// </summary>
        int _currentCount, previousCount;
        #endregion

        public BlogTabListFragment()
        {
        }

        public BlogTabListFragment(BlogType blogType)
        {
            _blogType = blogType;
            // The type is also put in Arguments because Android recreates fragments through the
            // parameterless constructor, which leaves _blogType at its default until OnViewCreated
            // reads it back.
            Arguments = new Bundle();
            Arguments.PutInt("blogType", (int)blogType);
        }

        #region Override Methods
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_blog_tab_list, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                if (Arguments != null && Arguments.ContainsKey("blogType")) _blogType = (BlogType)Arguments.GetInt("blogType");

                blogSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.blogSwipeRefreshLayout);
                blogSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);

                ProgressBar progressBar = view.FindViewById<ProgressBar>(Resource.Id.indeterminateBar);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
                txtTitle.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtTitle.Text = LocalizationResources.Global_NoDataFound;

                ImageView imgEmpty = view.FindViewById<ImageView>(Resource.Id.imgEmpty);
                imgEmpty.SetImageResource(Resource.Drawable.icon_no_blog);

                blogRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.blogRecyclerView);
                var linearLayoutManager = new LinearLayoutManager(Activity);
                blogRecyclerView.SetLayoutManager(linearLayoutManager);

                //Pagination
                var endlessScrollListener = new RecyclerEndlessScrollListener(linearLayoutManager, blogSwipeRefreshLayout, Activity);
                // The listener raises LoadMore as scrolling nears the end of the list; the handler
                // ignores the event argument and fetches the next, older page.
                blogRecyclerView.AddOnScrollListener(endlessScrollListener);
                endlessScrollListener.LoadMore += (obj) =>
                {
                    LoadMore();
                };

                // The view model is created here, so OnResume and every fetch depend on
                // OnViewCreated having run first.
                _blogViewModel = new BlogViewModel();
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
                blogSwipeRefreshLayout.Refresh += BlogSwipeRefreshLayout_Refresh;

                // On a first visit the loader is shown and a full load is awaited. When items are
                // already cached, they are bound at once and a quiet Refresh fetch runs without
                // being awaited, rebinding when it finishes.
                if (_blogViewModel.Items.Count == 0)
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
                blogSwipeRefreshLayout.Refresh -= BlogSwipeRefreshLayout_Refresh;
                base.OnPause();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Helper Methods
        private async void BlogSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // While offline the swipe only rebinds cached data; otherwise it awaits a Refresh
                // fetch. The spinner is switched off once the work ends.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    blogSwipeRefreshLayout.Refreshing = true;
                    if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                    {
                        BindData(APIGetType.Refresh);
                    }
                    else
                    {
                        await LoadApi(false, APIGetType.Refresh);
                    }
                    refreshInProgress = false;
                    if (blogSwipeRefreshLayout != null) blogSwipeRefreshLayout.Refreshing = false;
                }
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
                //FirstTime asks the blogs earlier than the oldest one kept
                await LoadApi(false, APIGetType.FirstTime);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>Load Api For Blog List</summary>
        /// <param name="showLoader">True-Show Loader else Hide</param>
        /// <param name="apiGetType">Api Get Type</param>
        public async Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.Undefined)
        {
            try
            {
                // Offline, the loader is hidden and cached data is bound with Undefined, so no
                // network call is attempted.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData();
                    return;
                }
                if (showLoader) lnrLoader.Visibility = ViewStates.Visible;

                await _blogViewModel.LoadAPIAsync(apiGetType);
                // previousCount is taken after the fetch and before BindData so that BindData can
                // compare it with the count recorded by the previous bind.
                previousCount = _blogViewModel.Items.Count;
                lnrLoader.Visibility = ViewStates.Gone;
                BindData(apiGetType);
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        private void BindData(APIGetType aPIGetType = APIGetType.Undefined)
        {
            try
            {
                _blogViewModel.FilterBlogData(_blogType);
                _lstBlog = _blogViewModel.FilterItem.ToList();

                if (_lstBlog.Count > 0)
                {
                    // A blank BlogModel is appended only when the fetch was neither Refresh nor
                    // LoadRefresh and Items grew since the last bind. Example: last bind saw 20
                    // items and a LoadMore fetch leaves 30, so 30 > 20 and the blank entry is
                    // added; if the next LoadMore still leaves 30, 30 > 30 fails and none is
                    // added.
                    if (aPIGetType != APIGetType.Refresh && aPIGetType != APIGetType.LoadRefresh && previousCount > _currentCount)
                    {
                        _lstBlog.Add(new BlogModel());
                    }

                    lnrEmptyView.Visibility = ViewStates.Gone;
                    blogSwipeRefreshLayout.Visibility = ViewStates.Visible;

                    // The adapter is created once; later binds pass the new list through
                    // UpdateItem, so the RecyclerView stays on the same adapter instance.
                    if (blogListAdapter == null)
                    {
                        blogListAdapter = new BlogListAdapter(Activity, _lstBlog, this);
                        blogRecyclerView.SetAdapter(blogListAdapter);
                    }
                    else
                    {
                        blogListAdapter.UpdateItem(_lstBlog, this);
                    }
                }
                else
                {
                    // An empty filtered list hides the whole swipe layout and shows the empty view
                    // instead, so pull-to-refresh cannot be reached from the empty state.
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    blogSwipeRefreshLayout.Visibility = ViewStates.Gone;
                }

                // Recorded after every bind, including offline and empty ones, so the next growth
                // check compares against the most recently shown state.
                _currentCount = _blogViewModel.Items.Count;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
