/*
 * Yields one representative event per category for a category filter list. The getter regroups all
 * stored events by CategoryId on every read and keeps the first event of each group, in order of
 * first appearance.
 */
using System.Collections.Generic;
using System.Linq;
using CalleRix.Helpers;
using CalleRix.Models;

namespace CalleRix.ViewModels
{
    public class EventFilterViewModel : BaseViewModel
    {
        public List<EventsModel> _items { get; set; }

        public List<EventsModel> Items
        {
            get
            {
                GetEventFilterCategory();
                return _items;
            }
            set { _items = value; }
        }

        /// <summary>
        /// Gets the event filter category.
        /// </summary>
        public void GetEventFilterCategory()
        {
            _items = DataManager<EventsModel>.Instance.GetAll()
            .GroupBy(x => x.CategoryId, (key, group) => group.First()).ToList();
        }
    }
}
