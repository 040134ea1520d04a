/*
 * Supplies a dealer detail screen with one dealer record and the full dealer-village list, both
 * read from the shared DataManager store. Item loads lazily and then keeps its result, while
 * DealerVillageItems re-reads the store on every get. LoadAPIAsync asks DealerService for village
 * data and, on a success status, re-reads the store into the village list. Failures surface as
 * alerts, and exceptions are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;

namespace CalleRix.ViewModels
{
    public class DealerDetailsViewModel : BaseViewModel
    {
        public DealerModel _item { get; set; }

        /// <summary>
        /// Lazily loaded: the first get looks the dealer up by RefId. If no dealer matches, _item
        /// stays null and each later get repeats the lookup.
        /// </summary>
        public DealerModel Item
        {
            get
            {
                if (_item == null)
                {
                    GetDealerDetails();
                }
                return _item;
            }
            set { _item = value; }
        }

        public void GetDealerDetails()
        {
            try
            {
                // Dealer Id is compared as text, so RefId is converted with ToString; a RefId of
                // 42 matches only an Id of exactly "42".
                _item =
                DataManager<DealerModel>.Instance.GetAll().FirstOrDefault(x => x.Id == RefId.ToString());
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public List<DealerVillageModel> _dealerVillageItems { get; set; }

        public List<DealerVillageModel> DealerVillageItems
        {
            get
            {
                // No caching here: every read of this property queries the store again.
                GetDealerVillageData();
                return _dealerVillageItems;
            }
            set { _dealerVillageItems = value; }
        }
        /// <summary>
        /// Get Dealer village data
        /// </summary>
        public void GetDealerVillageData()
        {
            try
            {
                _dealerVillageItems = DataManager<DealerVillageModel>.Instance.GetAll().ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        ///  Load Content from API
        /// </summary>
        public async Task LoadAPIAsync()
        {
            try
            {
                // Offline, the method returns without any alert.
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return;

                DealerService svc = new DealerService();
                var dealerVillageServiceResult =
                    await svc.GetDealerVillage();

                if (dealerVillageServiceResult != null)
                {
                    if (dealerVillageServiceResult.Status.Equals(StatusType.Success))
                    {
                        GetDealerVillageData();
                    }
                    else
                        NotifierHelper.ShowAlert(dealerVillageServiceResult.ErrorMessage);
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
