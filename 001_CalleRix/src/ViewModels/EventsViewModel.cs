/*
 * Drives the events screen by splitting stored events into a recent banner set and an older main
 * list, then narrowing both with a search term and user-chosen filters. Items and
 * EventsBannerItems re-query the shared DataManager store on every get. FilterData reads both and
 * writes the results to FilterItems and BannerFilterItems. Its inputs are CategoryFilterItems,
 * TalukaId, FromDate and ToDate, which callers set first. LoadAPIAsync fetches events through
 * EventService and then refreshes both sets from the store.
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
    public class EventsViewModel : BaseViewModel
    {
        public int TalukaId { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }

        public List<EventsModel> _items { get; set; }

        public List<EventsModel> Items
        {
            get
            {
                GetEventsData();
                return _items;
            }
            set { _items = value; }
        }

        /// <summary>
        /// Gets or sets the filter items.
        /// </summary>
        /// <value>The filter items.</value>
        public List<EventsModel> FilterItems { get; set; }

        /// <summary>
        /// Gets or sets the category filter items.
        /// </summary>
        /// <value>The category filter items.</value>
        public List<EventsModel> CategoryFilterItems { get; set; }

        /// <summary>
        /// Gets or sets the banner filter items.
        /// </summary>
        /// <value>The banner filter items.</value>
        public List<EventsModel> BannerFilterItems { get; set; }

        public List<EventsModel> _eventsBannerItems { get; set; }

        public List<EventsModel> EventsBannerItems
        {
            get
            {
                GetEventsBannerImages();
                return _eventsBannerItems;
            }
            set { _eventsBannerItems = value; }
        }

        /// <summary>
        /// The three filter lists start empty, not null, so FilterData can read
        /// CategoryFilterItems.Count before any category is chosen.
        /// </summary>
        public EventsViewModel()
        {
            try
            {
                FilterItems = new List<EventsModel>();
                BannerFilterItems = new List<EventsModel>();
                CategoryFilterItems = new List<EventsModel>();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Filters the data.
        /// </summary>
        /// <param name="searchText">Search text.</param>
        public void FilterData(string searchText = "")
        {
            try
            {
                // Each step re-sorts newest first by Date and replaces the lists. The filters
                // therefore combine as a logical AND, in the order search, category, taluka, date
                // range.
                FilterItems = Items.OrderByDescending(x => x.Date).ToList();
                BannerFilterItems = EventsBannerItems.OrderByDescending(x => x.Date).ToList();
                if (!searchText.IsEmpty())
                {
                    // Case-insensitive substring match on LocaleTitle, applied to both lists.
                    FilterItems = FilterItems.Where(x =>
                        x.LocaleTitle.ToLower().Contains(searchText.ToLower())).OrderByDescending(x => x.Date).ToList();

                    BannerFilterItems = BannerFilterItems.Where(x =>
                        x.LocaleTitle.ToLower().Contains(searchText.ToLower())).OrderByDescending(x => x.Date).ToList();
                }

                if (CategoryFilterItems.Count > 0)
                {
                    // Keeps events whose CategoryId equals that of any event in
                    // CategoryFilterItems; an empty selection applies no category filter.
                    FilterItems = FilterItems.Where(p => CategoryFilterItems.Any(p2 => p2.CategoryId == p.CategoryId)).OrderByDescending(x=>x.Date).ToList();

                    BannerFilterItems = BannerFilterItems.Where(p => CategoryFilterItems.Any(p2 => p2.CategoryId == p.CategoryId)).OrderByDescending(x => x.Date).ToList();
                }

                // A TalukaId of 0 applies no taluka filter.
                if (TalukaId != 0)
                {
                    FilterItems = FilterItems.Where(p => p.TalukaId.Equals(TalukaId)).OrderByDescending(x => x.Date).ToList();

                    BannerFilterItems = BannerFilterItems.Where(p => p.TalukaId.Equals(TalukaId)).OrderByDescending(x => x.Date).ToList();
                }

                // Applied only when both bounds are given. Each bound is parsed with
                // Convert.ToDateTime in the current culture and compared by calendar day,
                // inclusive at both ends, so an event at 23:59 on the ToDate day is kept. A parse
                // failure throws into the catch block, leaving the lists as the earlier steps made
                // them.
                if (!string.IsNullOrEmpty(FromDate) && !string.IsNullOrEmpty(ToDate))
                {
                    FilterItems = FilterItems.Where(p => p.Date.Date >= Convert.ToDateTime(FromDate).Date &&
                        p.Date.Date <= Convert.ToDateTime(ToDate).Date).OrderByDescending(x => x.Date).ToList();

                    BannerFilterItems = BannerFilterItems.Where(p => p.Date.Date >= Convert.ToDateTime(FromDate).Date &&
                        p.Date.Date <= Convert.ToDateTime(ToDate).Date).OrderByDescending(x => x.Date).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Gets the events banner images.
        /// </summary>
        public void GetEventsBannerImages()
        {
            try
            {
                // Banner events are those created yesterday or later, compared by date only: if
                // today is day 10, a CreatedDate on day 9 or after qualifies.
                _eventsBannerItems =
                DataManager<EventsModel>.Instance.GetAll().Where(x => x.CreatedDate.Date >= DateTime.Now.Date.AddDays(-1)).ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Gets the events data.
        /// </summary>
        public void GetEventsData()
        {
            try
            {
                // The exact complement of the banner query: with today as day 10, only events
                // created on day 8 or earlier go into the main list.
                _items =
                DataManager<EventsModel>.Instance.GetAll().Where(x => x.CreatedDate.Date < DateTime.Now.Date.AddDays(-1)).ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        ///  Load Content from API
        /// </summary>
        public async Task LoadAPIAsync(APIGetType apiGetType)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return;

                EventService svc = new EventService();
                var eventServiceResult =
                    await svc.GetData(aPIGetType: apiGetType);

                if (eventServiceResult != null)
                {
                    if (eventServiceResult.Status.Equals(StatusType.Success))
                    {
                        // Holds the size of this response alone, not the total in the store.
                        LoadMorePreviousCnt = eventServiceResult.Result.Count;
                        // Both sets are rebuilt after the fetch; FilterData must run again for
                        // FilterItems and BannerFilterItems to reflect the new data.
                        GetEventsBannerImages();
                        GetEventsData();
                    }
                    else
                        NotifierHelper.ShowAlert(eventServiceResult.ErrorMessage);
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong);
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
