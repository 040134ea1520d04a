/*
 * Serves news from the local NewsModel store as two lists split at one date cutoff: banner items
 * created today or later, and older items. Both lists are ordered newest Date first. LoadAPIAsync
 * fetches from the news service when the network is available and rebuilds both lists on success.
 * A failed status or a null response shows an alert, and exceptions are logged. Reading Items
 * always re-queries the store, while NewsItems queries only while its backing list is null.
 */
using CalleRix.Helpers;
using CalleRix.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalleRix.ViewModels
{
    public class NewsViewModel : BaseViewModel
    {
        public List<NewsModel> _items { get; set; }

        public List<NewsModel> Items
        {
            get
            {
                // Re-queries on every read, so the empty list set by the constructor is replaced
                // on the first access.
                GetNewsData();
                return this._items;
            }

            set
            {
                _items = value;
            }
        }

        public List<NewsModel> _newsItems { get; set; }

        public List<NewsModel> NewsItems
        {
            get
            {
                // Loaded once; after that, reads return _newsItems as LoadAPIAsync last rebuilt
                // it, without querying again.
                if (_newsItems == null)
                {
                    GetNewsBannerImages();
                }
                return this._newsItems;
            }

            set
            {
                _newsItems = value;
            }
        }

        public NewsViewModel()
        {
            _items = new List<NewsModel>();
        }

        public void GetNewsBannerImages()
        {
            try
            {
                // The cutoff is yesterday's date. With today the 10th, an item created on the 10th
                // passes here, while one created on the 9th goes to Items instead. Sorting uses
                // Date, not CreatedDate.
                _newsItems = DataManager<NewsModel>.Instance.GetAll().Where(x => x.CreatedDate.Date > DateTime.Now.Date.AddDays(-1)).OrderByDescending(x => x.Date.Date).ToList();
            }
            catch (Exception ex)
            {
                // On failure _newsItems keeps its previous value, which is still null on a first
                // load.
                ex.LogException();
            }
        }

        public void GetNewsData()
        {
            try
            {
                _items = DataManager<NewsModel>.Instance.GetAll().Where(x => x.CreatedDate.Date <= DateTime.Now.Date.AddDays(-1)).OrderByDescending(x => x.Date.Date).ToList();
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
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return;

                Services.NewsService objService = new Services.NewsService();

                var response = await objService.GetData(apiGetType);
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        // Records how many results this response returned, before the local lists
                        // are rebuilt from the store.
                        this.LoadMorePreviousCnt = response.Result.Count;
                        GetNewsBannerImages();
                        GetNewsData();
                    }
                    else
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                }
                else
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }
    }
}
