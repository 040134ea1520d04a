/*
 * Lists bookmarked blogs from the local DataManager store and sends bookmark and like changes for
 * a given blog id through BlogService. Items reloads from the store on every read, and
 * LoadAPIAsync fetches through the service before re-reading the store. SetBookmark and SetLike
 * report the outcome as a bool and don't re-read the store themselves, so a caller that wants the
 * updated list reads Items again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.LocalizeStrings;
using CalleRix.Services;

namespace CalleRix.ViewModels
{
    public class BlogBookmarkViewModel : BaseViewModel
    {
        public List<BlogBookmarkModel> _items { get; set; }
        public List<BlogBookmarkModel> Items
        {
            get
            {
                GetBlogBookmarkData();
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        /// <summary>
        /// Has no try/catch, so a store failure reaches whoever reads Items; inside LoadAPIAsync it
        /// is caught and logged.
        /// </summary>
        public void GetBlogBookmarkData()
        {
            //Get Bookmark Blog data
            _items = DataManager<BlogBookmarkModel>.Instance.GetAll().ToList();
        }

        public async Task LoadAPIAsync(APIGetType apiGetType)
        {
            try
            {
                // Without a network the method ends silently, with no alert or reload.
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }

                var blogService = new BlogService();
                var result = await blogService.GetBlogBookmarkList(apiGetType);
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        // The store is re-read after success instead of using the response body.
                        GetBlogBookmarkData();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }

        public async Task<bool> SetBookmark(int blogId, bool isBookMark)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return false;
                }

                var blogService = new BlogService();
                // The indicator is shown only after the connectivity check, so the offline return
                // never leaves it up; if the call throws, the catch dismisses it.
                LoadingIndicator.Show();
                var result = await blogService.BlogBookmarkList(blogId, isBookMark);
                LoadingIndicator.Dismiss();
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        // Returns true only for a response whose status is Success. Offline, a
                        // failed status, a null result or an exception all fall through to false,
                        // the last three after an alert or a log entry.
                        return true;
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
            return false;
        }

        public async Task<bool> SetLike(int blogId, bool isLike)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return false;
                }

                var blogService = new BlogService();
                // Follows the same indicator and result handling as SetBookmark, calling
                // BlogLikeList with the blog id and the requested like state.
                LoadingIndicator.Show();
                var result = await blogService.BlogLikeList(blogId, isLike);
                LoadingIndicator.Dismiss();

                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        return true;
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
            return false;
        }
    }
}
