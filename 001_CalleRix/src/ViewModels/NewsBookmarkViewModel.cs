/*
 * Reads bookmarked news from the local store and refreshes it through the news service. Items
 * reloads from DataManager on every read, with no caching. LoadAPIAsync calls the service and
 * reloads the local list on a success status. Otherwise it shows the server's error message, or a
 * generic one when there is no response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Utilities;

namespace CalleRix.ViewModels
{
    public class NewsBookmarkViewModel : BaseViewModel
    {
        public System.Collections.Generic.List<NewsBookmarkModel> _items { get; set; }
        public System.Collections.Generic.List<NewsBookmarkModel> Items
        {
            get
            {
                // Because Items reloads on every get, a value assigned through the setter is
                // replaced at the next read.
                GetNewsBookmarkData();
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        public void GetNewsBookmarkData()
        {
            // This method has no try/catch, so a store failure is thrown to whatever reads Items.
            _items = DataManager<NewsBookmarkModel>.Instance.GetAll().ToList();
        }

        public async Task LoadAPIAsync(APIGetType apiGetType)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return;
                var newsService = new NewsService();
                var result = await newsService.GetNewsBookmarkList(apiGetType);
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    { 
                        // The list is re-read from the store, not built from the service result,
                        // so it shows whatever the store holds after the call.
                        GetNewsBookmarkData();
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
    }
}
