/*
 * Keeps a list of blog posts read from the local DataManager store and builds a filtered, sorted
 * view of it for the All, Popular and Tranding tabs. Items loads the store on first read.
 * LoadAPIAsync fetches from BlogService and, on success, rereads the store and records how many
 * results came back. Nothing here rebuilds FilterItem by itself, so FilterBlogData must run after
 * a load. SetBookmark and SetLike send one change each and report success as a bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Services;

namespace CalleRix.ViewModels
{
    public class BlogViewModel : BaseViewModel
    {
        public List<BlogModel> FilterItem { get; set; }
        public List<BlogModel> _items { get; set; }

        public List<BlogModel> Items
        {
            get
            {
                // Loads lazily: the store is read only while _items is null, so later reads return
                // the same list until GetBlogData or the setter replaces it.
                if (_items == null)
                {
                    GetBlogData();
                }
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        public void GetBlogData()
        {
            _items = DataManager<BlogModel>.Instance.GetAll().ToList();
        }

        public void FilterBlogData(BlogType _blogType)
        {
            try
            {
                // Every tab starts from all posts, newest first; each branch below narrows or
                // reorders this list.
                FilterItem = Items.OrderByDescending(x => x.Date).ToList();

                if (_blogType == BlogType.All)
                {
                    FilterItem = FilterItem.ToList();
                }
                else if (_blogType == BlogType.Popular)
                {
                    // Takes the 10 most bookmarked posts, then shows them newest first. With 15
                    // posts, the 5 with the fewest bookmarks drop out; with fewer than 10, all are
                    // kept.
                    FilterItem = FilterItem.OrderByDescending(x => x.BlogBookmark).Take(10).OrderByDescending(x => x.Date).ToList();
                }
                else if (_blogType == BlogType.Tranding)
                {
                    // Keeps posts dated within the last 10 calendar days, comparing dates only and
                    // counting today. The second OrderByDescending sets the final order by date;
                    // LINQ sorting is stable, so posts on the same date keep the bookmark order
                    // from the first sort.
                    FilterItem = FilterItem.Where(x => x.Date.Date >= DateTime.Now.Date.AddDays(-10)).OrderByDescending(x => x.BlogBookmark).OrderByDescending(x => x.Date).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        #region API Calling

        /// <summary>
        /// Load API Feed Data
        /// </summary>
        /// <param name="apiGetType"></param>
        /// <returns></returns>
        public async Task LoadAPIAsync(APIGetType apiGetType)
        {
            try
            {
                // Offline returns silently with no alert and leaves _items unchanged.
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }

                BlogService srv = new BlogService();

                var result = await srv.GetData(apiGetType);
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        // Stores how many items this response carried, then rereads the whole
                        // local store into _items.
                        LoadMorePreviousCnt = result.Result.Count;
                        GetBlogData();

                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizeStrings.LocalizationResources.Ok, "");

                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok, "");

                }

            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }
        /// <summary>
        /// Set Blog Bookmark API Calling
        /// </summary>
        /// <returns></returns>
        public async Task<bool> SetBookmark(int blogId,bool isBookMark)
        {
            try
            {
                // Only a Success status yields true. Offline, an error status, a null response or
                // an exception all give false. Alerts appear for the error status and the null
                // response, not for offline.
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return false;
                }

                BlogService srv = new BlogService();
                LoadingIndicator.Show();

                var result = await srv.BlogBookmark(blogId,isBookMark);
                // Closed before the status check, so the indicator goes away on success and
                // failure alike; the catch closes it when the call throws.
                LoadingIndicator.Dismiss();

                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        return true;
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizeStrings.LocalizationResources.Ok, "");
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok, "");

                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
            return false;
        }

        /// <summary>
        /// Set Blog Like API Calling
        /// </summary>
        /// <returns></returns>
        public async Task<bool> SetLike(int blogId,bool isLike)
        {
            try
            {
                // Same flow as SetBookmark, sending the like state through BlogService.BlogLike
                // instead.
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return false;
                }

                BlogService srv = new BlogService();
                LoadingIndicator.Show();

                var result = await srv.BlogLike(blogId,isLike);
                LoadingIndicator.Dismiss();

                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        return true;
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizeStrings.LocalizationResources.Ok, "");
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok, "");

                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
            return false;
        }

        #endregion

    }
}
