/*
 * Loads one blog, chosen by the inherited RefId, from the local DataManager store and sends
 * bookmark and like changes for it through BlogService. Item re-reads the store on every access.
 * After a successful change the store is re-read so _item holds the updated record, and the method
 * returns true; every other outcome returns false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.LocalizeStrings;
using CalleRix.Services;

namespace CalleRix.ViewModels
{
    public class BlogDetailViewModel : BaseViewModel
    {
        public BlogModel _item { get; set; }

        public BlogModel Item
        {
            get
            {
                GetBlogDetails();
                return _item;
            }
            set
            {
                _item = value;
            }
        }

        public void GetBlogDetails()
        {
            // FirstOrDefault gives null when no stored blog has this id, so callers of Item must
            // handle null; there is no try/catch here, so store errors reach the caller.
            _item = DataManager<BlogModel>.Instance.GetAll().FirstOrDefault(x => x.BlogId == RefId);
        }

        public async Task<bool> SetBookmark(bool isBookMark)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return false;
                }

                var blogService = new BlogService();
                // Shown after the connectivity check and dismissed right after the call returns
                // or, if it throws, in the catch.
                LoadingIndicator.Show();
                var result = await blogService.BlogBookmark(RefId, isBookMark);
                LoadingIndicator.Dismiss();
                if (result != null)
                {
                    // Success refreshes the blog and returns true; a failed status shows its error
                    // message, a null result shows a generic alert, and both then return false.
                    if (result.Status.Equals(StatusType.Success))
                    {
                        GetBlogDetails();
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

        public async Task<bool> SetLike(bool isLike)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return false;
                }

                var blogService = new BlogService();
                LoadingIndicator.Show();
                // Same flow as SetBookmark, passing RefId and the requested like state to
                // BlogLike.
                var result = await blogService.BlogLike(RefId, isLike);
                LoadingIndicator.Dismiss();
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        GetBlogDetails();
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
