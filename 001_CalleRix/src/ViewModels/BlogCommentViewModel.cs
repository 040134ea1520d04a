/*
 * Shows and posts comments for a single blog, the one whose id is in the inherited RefId. Comments
 * come from the local DataManager store filtered by BlogId, with Items re-reading on every access.
 * LoadAPIAsync and PostComment go through BlogService with RefId and, on success, re-read the
 * store so Items reflects the change.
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
    public class BlogCommentViewModel : BaseViewModel
    {
        public List<BlogCommentModel> _items { get; set; }
        public List<BlogCommentModel> Items
        {
            get
            {
                GetComment();
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        public void GetComment()
        {
            try
            {
                // A blog with no stored comments yields an empty list; an exception leaves the
                // previous list in place.
                _items = DataManager<BlogCommentModel>.Instance.GetAll()
                    .Where(x => x.BlogId == RefId).ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async Task LoadAPIAsync(APIGetType apiGetType)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }

                var blogService = new BlogService();
                var result = await blogService.GetBlogCommentList(apiGetType, RefId);
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        // Stores how many comments this fetch returned, for example 10 when the
                        // service sends back ten. A null Result throws here, which the catch logs
                        // without re-reading the store.
                        LoadMorePreviousCnt = result.Result.Count;
                        GetComment();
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
        /// <summary>
        /// Returns no outcome, so the caller cannot tell success from failure; an offline call ends
        /// with no alert at all.
        /// </summary>
        public async Task PostComment(string blogcomment)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }

                var blogService = new BlogService();
                // The indicator surrounds only the service call; if the call throws, the catch
                // dismisses it.
                LoadingIndicator.Show();
                var result = await blogService.PostBlogComment(RefId, blogcomment);
                LoadingIndicator.Dismiss();
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        GetComment();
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
    }
}
