/*
 * Works with a single news item chosen by RefId. Item re-reads that item from the local store on
 * every access. Two methods send bookmark and like changes for the item to the news service. Each
 * returns true only on a success status, after reloading the item. A failed network check, an
 * error status, a null response or an exception all return false: the error status and the null
 * response show an alert, and the exception is logged.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Utilities;

namespace CalleRix.ViewModels
{
    public class NewsDetailViewModel : BaseViewModel
    {
        public NewsModel _item { get; set; }
        public NewsModel Item
        {
            get
            {
                // There is no caching, so each read returns the first stored item whose NewsId
                // equals RefId, or null when none matches.
                GetNewsDetails();

                return _item;
            }
            set
            {
                _item = value;
            }
        }
        
        public void GetNewsDetails()
        {
            _item =
                DataManager<NewsModel>.Instance.GetAll().FirstOrDefault(x => x.NewsId == RefId);
            
        }

        public async Task<bool> SetNewsBookmark(bool isBookMark)
        {

            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return false;

                var _newsService = new NewsService();
                LoadingIndicator.Show();
                var result = await _newsService.NewsBookmark(RefId, isBookMark);
                LoadingIndicator.Dismiss();
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        // _item is reloaded so that Item reflects the bookmark state now held in
                        // the store before true is returned.
                        GetNewsDetails();
                        return true;
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok, "", null);
                    }
                    return false;
                }
                NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok, "", null);
            }
            catch (Exception ex)
            {
                // Dismissing here covers the case where the awaited NewsBookmark call throws and
                // the Dismiss after it is skipped.
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
            // This line is reached after the null-response alert or after a logged exception; both
            // count as failure for the caller.
            return false;
        }

        public async Task<bool> SetNewsLike(bool isLike)
        {

            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return false;

                var _newsService = new NewsService();
                LoadingIndicator.Show();
                var result = await _newsService.NewsLike(RefId, isLike);
                LoadingIndicator.Dismiss();
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        // This is the same refresh as for bookmarks, so a caller that gets true
                        // can read the updated item right away.
                        GetNewsDetails();
                        return true;
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok, "", null);
                    }
                    return false;
                }
                NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok, "", null);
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
