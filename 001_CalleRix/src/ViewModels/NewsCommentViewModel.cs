/*
 * Handles the comments of the news item identified by RefId. Items re-reads the matching comments
 * from the local store on every access. LoadAPIAsync fetches the comment list for RefId from the
 * news service, and PostComment sends a new comment. Both network methods reload the local list
 * only on a success status; otherwise they show the server's message or a generic one. RefId must
 * be set before any of these are used, because every query and call depends on it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Helpers;
using CalleRix.Utilities;
using CalleRix.LocalizeStrings;

namespace CalleRix.ViewModels
{
    public class NewsCommentViewModel : BaseViewModel
    {
        
        public System.Collections.Generic.List<NewsCommentModel> _items { get; set; }
        public System.Collections.Generic.List<NewsCommentModel> Items
        {
            get
            {
                GetNewsComment();
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        public void GetNewsComment()
        {
            try
            {
                // Keeps only comments whose NewsId equals RefId; if an exception is thrown, _items
                // keeps its previous contents.
                _items = DataManager<NewsCommentModel>.Instance.GetAll().Where(x=>x.NewsId==RefId).ToList();

            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        public async Task LoadAPIAsync(APIGetType apiGetType)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return;
                var newsService = new NewsService();
                var result = await newsService.GetNewsCommentList(apiGetType, RefId);
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    { LoadMorePreviousCnt = result.Result.Count;
                        GetNewsComment();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok, "", null);
                    }
                    return;
                }
                NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok, "", null);

            }
            catch (System.Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }

        public async Task PostComment(string newscomment)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return;

                var _newsService = new NewsService();
                // The indicator covers only the post request; the catch dismisses it if the
                // awaited call throws.
                LoadingIndicator.Show();
                var result = await _newsService.PostNewsComment(RefId,newscomment);
                LoadingIndicator.Dismiss();
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        // The list is reloaded from the store rather than having newscomment added
                        // to it, so the new comment appears only if the store now holds it.
                        GetNewsComment();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok, "", null);
                    }
                    return;
                }
                NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok, "", null);
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }

        }

    }
}
