/*
 * Backs a registration screen: it serves a language list and a chain of state, district, taluka
 * and village pick lists read from the local DataManager store, and it checks and submits a
 * registration request. Each level's list is cached lazily in an underscore field and filled by
 * its Get method, which narrows by the parent level's selected id when that id is non-zero and
 * otherwise returns every record sorted by name. The Load...Async methods call a remote service
 * and, on success, re-read the local list through the same Get method. The Filter methods build a
 * search-narrowed view and flag the currently selected entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.LocalizeStrings;

namespace CalleRix.ViewModels
{
    public class RegisterViewModel : BaseViewModel
    {
        #region Properties

        #region Language

        /// <summary>
        /// Backing list for Items; it stays null until GetData or LoadLanguageAsync fills it, and
        /// GetData uses that null to decide whether to load.
        /// </summary>
        public List<Models.LanguageModel> _items { get; set; }
        public List<Models.LanguageModel> Items
        {
            // GetData runs on every read, but it only queries the store while _items is null, so
            // the first read loads and later reads return the cached list.
            get
            {
                GetData();
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        #endregion

        #region Country

        /// <summary>
        /// Parent id used by GetState; 0 means no country is chosen, in which case every state is
        /// listed.
        /// </summary>
        public int SelectCountryId { get; set; }
        #endregion

        #region State

        /// <summary>
        /// Cache behind StateItems; null means not yet loaded, and GetState or the setter replaces
        /// it.
        /// </summary>
        public List<Models.StateModel> _stateitems { get; set; }
        public int SelectStateId { get; set; }
        /// <summary>
        /// Output of FilterStateData. With empty search text it is the same list object as
        /// StateItems; otherwise it is a new list holding the same item objects.
        /// </summary>
        public List<Models.StateModel> StateFiltertems;
        public List<Models.StateModel> StateItems
        {
            // Loads only on the first read. Because the cache is kept while non-null, changing
            // SelectCountryId later does not reload it until GetState is called again or the list
            // is set to null.
            get
            {
                if (_stateitems == null)
                {
                    GetState();
                }
                return _stateitems;
            }
            set
            {
                _stateitems = value;
            }
        }
        /// <summary>
        /// Keeps items whose Name contains searchText, ignoring case through ToLower on both sides,
        /// then flags the item whose StateId equals SelectStateId. Example: searching "AN" lowers
        /// to "an", keeps a state named "Rajasthan" and drops one named "Kerala".
        /// </summary>
        public void FilterStateData(string searchText = "")
        {
            try
            {
                if (!searchText.IsEmpty())
                {
                    StateFiltertems = StateItems.Where(x => x.Name.ToLower().Contains(searchText.ToLower())).ToList();
                }
                else
                {
                    StateFiltertems = StateItems;
                }
                // 0 means nothing is selected, so every flag is left as it was.
                if (SelectStateId != 0)
                {
                    var index = StateFiltertems.FindIndex(x => x.StateId == SelectStateId);
                    // When the selected state has been filtered out, index is -1 and no flag
                    // changes, so an IsSelected set by an earlier call can remain.
                    if (index != -1)
                    {
                        // The predicate assigns false to IsSelected and returns false, so FindAll
                        // visits every item to clear its flag and its empty result is discarded.
                        // The items are the same objects as in StateItems, so the flag set on the
                        // next line also shows in the cached list.
                        StateFiltertems.FindAll(x => x.IsSelected = false);
                        StateFiltertems[index].IsSelected = true;
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors are logged and swallowed, and StateFiltertems keeps whatever was assigned
                // before the failure.
                exception.LogException();
            }
        }
        public void GetState()
        {
            try
            {
                if (SelectCountryId != 0)
                {
                    // Sorting runs before filtering, and Where keeps that order, so the result is
                    // the chosen country's states in name order.
                    _stateitems = DataManager<Models.StateModel>.Instance.GetAll().OrderBy(x => x.Name)
                .Where(x => x.CountryId.Equals(SelectCountryId)).ToList();
                }
                else
                {
                    _stateitems = DataManager<Models.StateModel>.Instance.GetAll().OrderBy(x => x.Name).ToList();
                }
            }
            catch (Exception exception)
            {
                // On failure _stateitems keeps its earlier value, which can still be null, so
                // StateItems may return null.
                exception.LogException();
            }
        }

        #endregion

        #region District

        /// <summary>
        /// Cache behind DistrictItems, loaded by GetDistrict while null and not refreshed when
        /// SelectStateId changes.
        /// </summary>
        public List<Models.DistrictModel> _districtitems { get; set; }
        /// <summary>
        /// Parent id for GetTaluka and the id FilterDistrictData flags as selected; 0 means none.
        /// </summary>
        public int SelectDistrictId { get; set; }
        public List<Models.DistrictModel> DistrictFiltertems;
        public List<Models.DistrictModel> DistrictItems
        {
            get
            {
                if (_districtitems == null)
                {
                    GetDistrict();
                }
                return _districtitems;
            }
            set
            {
                _districtitems = value;
            }
        }
        /// <summary>
        /// Same scheme as FilterStateData, matched on DistrictId against SelectDistrictId; with
        /// empty text DistrictFiltertems is the cached list itself.
        /// </summary>
        public void FilterDistrictData(string searchText = "")
        {
            try
            {
                if (!searchText.IsEmpty())
                {
                    DistrictFiltertems = DistrictItems.Where(x => x.Name.ToLower().Contains(searchText.ToLower())).ToList();
                }
                else
                {
                    DistrictFiltertems = DistrictItems;
                }
                if (SelectDistrictId != 0)
                {
                    var index = DistrictFiltertems.FindIndex(x => x.DistrictId == SelectDistrictId);
                    if (index != -1)
                    {
                        // Clears every item's flag through the assigning predicate before the
                        // selected district is flagged, so at most one item in the view is flagged
                        // by this call.
                        DistrictFiltertems.FindAll(x => x.IsSelected = false);
                        DistrictFiltertems[index].IsSelected = true;
                    }
                }
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }
        public void GetDistrict()
        {
            try
            {
                // Narrows districts to the selected state; with SelectStateId at 0 every district
                // is listed, sorted by name.
                if (SelectStateId != 0)
                {
                    _districtitems = DataManager<Models.DistrictModel>.Instance.GetAll().OrderBy(x => x.Name)
                .Where(x => x.StateId.Equals(SelectStateId)).ToList();
                }
                else
                {
                    _districtitems = DataManager<Models.DistrictModel>.Instance.GetAll().OrderBy(x => x.Name).ToList();
                }
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }

        #endregion

        #region Taluka

        /// <summary>
        /// Cache behind TalukaItems, loaded by GetTaluka while null.
        /// </summary>
        public List<Models.TalukaModel> _talukaitems { get; set; }
        /// <summary>
        /// Parent id for GetVillage and the id FilterTalukaData flags; 0 means none.
        /// </summary>
        public int SelectTalukaId { get; set; }
        public List<Models.TalukaModel> TalukaFiltertems;
        public List<Models.TalukaModel> TalukaItems
        {
            get
            {
                if (_talukaitems == null)
                {
                    GetTaluka();
                }
                return _talukaitems;
            }
            set
            {
                _talukaitems = value;
            }
        }
        /// <summary>
        /// Same scheme as FilterStateData, matched on TalukaId against SelectTalukaId.
        /// </summary>
        public void FilterTalukaData(string searchText = "")
        {
            try
            {
                if (!searchText.IsEmpty())
                {
                    TalukaFiltertems = TalukaItems.Where(x => x.Name.ToLower().Contains(searchText.ToLower())).ToList();
                }
                else
                {
                    TalukaFiltertems = TalukaItems;
                }
                if (SelectTalukaId != 0)
                {
                    var index = TalukaFiltertems.FindIndex(x => x.TalukaId == SelectTalukaId);
                    if (index != -1)
                    {
                        TalukaFiltertems.FindAll(x => x.IsSelected = false);
                        TalukaFiltertems[index].IsSelected = true;
                    }
                }
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }
        public void GetTaluka()
        {
            try
            {
                // Narrows talukas to the selected district; with SelectDistrictId at 0 every
                // taluka is returned.
                if (SelectDistrictId != 0)
                {
                    _talukaitems = DataManager<Models.TalukaModel>.Instance.GetAll().OrderBy(x => x.Name)
                .Where(x => x.DistrictId.Equals(SelectDistrictId)).ToList();
                }
                else
                {
                    _talukaitems = DataManager<Models.TalukaModel>.Instance.GetAll().OrderBy(x => x.Name).ToList();
                }
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }

        #endregion

        #region Village

        public List<Models.VillageModel> _villageitems { get; set; }
        /// <summary>
        /// Id FilterVillageData flags as selected; 0 means none.
        /// </summary>
        public int SelectVillageId { get; set; }
        public List<Models.VillageModel> VillageFiltertems;
        public List<Models.VillageModel> VillageItems
        {
            get
            {
                if (_villageitems == null)
                {
                    GetVillage();
                }
                return _villageitems;
            }
            set
            {
                _villageitems = value;
            }
        }
        /// <summary>
        /// Same scheme as FilterStateData, matched on VillageId against SelectVillageId.
        /// </summary>
        public void FilterVillageData(string searchText = "")
        {
            try
            {
                if (!searchText.IsEmpty())
                {
                    VillageFiltertems = VillageItems.Where(x => x.Name.ToLower().Contains(searchText.ToLower())).ToList();
                }
                else
                {
                    VillageFiltertems = VillageItems;
                }
                if (SelectVillageId != 0)
                {
                    var index = VillageFiltertems.FindIndex(x => x.VillageId == SelectVillageId);
                    if (index != -1)
                    {
                        VillageFiltertems.FindAll(x => x.IsSelected = false);
                        VillageFiltertems[index].IsSelected = true;
                    }
                }
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }
        public void GetVillage()
        {
            try
            {
                // Villages are narrowed only when both SelectTalukaId and SelectDistrictId are
                // non-zero. If either is 0 the whole list is returned; for example, taluka 5 with
                // district 0 gives every village.
                if (SelectTalukaId != 0 && SelectDistrictId != 0)
                {
                    _villageitems = DataManager<Models.VillageModel>.Instance.GetAll().OrderBy(x => x.Name)
                .Where(x => x.TalukaId.Equals(SelectTalukaId) && x.DistrictId.Equals(SelectDistrictId)).ToList();
                }
                else
                {
                    _villageitems = DataManager<Models.VillageModel>.Instance.GetAll().OrderBy(x => x.Name).ToList();
                }
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }

        #endregion

        #endregion

        #region Methods
        /// <summary>
        /// Reads the language list from the local store only while the cache is null, and never
        /// refreshes a list that is already there.
        /// </summary>
        public void GetData()
        {
            if (_items == null)
            {
                _items = DataManager<Models.LanguageModel>.Instance.GetAll().ToList();
            }
        }
        #endregion

        #region ApiMethods

        #region RegisterAsync
        /// <summary>
        /// Checks the request fields in a fixed order and stops at the first failure with one
        /// alert. callback runs, with true, only after a success status from Register; no failure
        /// path calls it.
        /// </summary>
        public async Task GetRegisterAsync(Models.RegisterRequestModel loginRequest, Action<bool> callback)
        {
            try
            {
                if (loginRequest.FirstName.IsEmpty())
                {
                    // The bullet character is stripped from the localized prompt before it is
                    // shown.
                    NotifierHelper.ShowAlert(LocalizationResources.Global_EnterFirstName.Replace("•", ""), LocalizationResources.Ok);
                    return;
                }
                else if (loginRequest.LastName.IsEmpty())
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_EnterLastName.Replace("•", ""), LocalizationResources.Ok);
                    return;
                }
                else if (loginRequest.PhoneNumber.IsEmpty())
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_EnterPhoneNo.Replace("•", ""), LocalizationResources.Ok);
                    return;
                }
                else if (!loginRequest.PhoneNumber.PhoneNumberIsValid())
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_InvalidPhoneNumber, LocalizationResources.Ok);
                    return;
                }
                else if (loginRequest.VillageId == 0)
                {
                    NotifierHelper.ShowAlert(LocalizationResources.AddAddress_PleaseEnterVillage, LocalizationResources.Ok);
                    return;
                }
                else if (loginRequest.Password.IsEmpty())
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_EnterPassword.Replace("•", ""), LocalizationResources.Ok);
                    return;
                }
                else if (loginRequest.ConfirmPassword.IsEmpty())
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Register_EnterRetype.Replace("•", ""), LocalizationResources.Ok);
                    return;
                }
                else if (!string.Equals(loginRequest.ConfirmPassword, loginRequest.Password, StringComparison.Ordinal))
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_PasswordDoesNotMatch, LocalizationResources.Ok);
                    return;
                }
                else
                {
                    // Without a network it returns here, before the indicator is shown and without
                    // calling callback.
                    if (!ConnectivityHelper.IsNetworkAvailable(true))
                    {
                        return;
                    }
                    var accountService = new AccountService();
                    // Show and Dismiss bracket the await, and the catch block also dismisses, so
                    // an exception from Register does not leave the indicator on screen.
                    LoadingIndicator.Show();
                    var response = await accountService.Register(loginRequest);
                    LoadingIndicator.Dismiss();
                    // A null response shows the generic error message, and a non-success status
                    // shows the server's ErrorMessage.
                    if (response != null)
                    {
                        if (response.Status.Equals(StatusType.Success))
                        {
                            callback(true);
                        }
                        else
                        {
                            NotifierHelper.ShowAlert(response.ErrorMessage, LocalizationResources.Ok);
                        }
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                    }
                }


            }
            catch (Exception exception)
            {
                LoadingIndicator.Dismiss();
                exception.LogException();
            }

        }

        #endregion

        #region Load Language

        /// <summary>
        /// Fetches the language list from the account service and, on success, replaces the
        /// language cache with the returned items.
        /// </summary>
        public async Task LoadLanguageAsync()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                {
                    return;
                }

                var accountService = new AccountService();
                LoadingIndicator.Show();
                var response = await accountService.GetLanguageList();
                LoadingIndicator.Dismiss();

                if (response != null)
                {

                    if (response.Status.Equals(StatusType.Success))
                    {
                        _items = response.Result.ToList();
                        // _items is non-null after the assignment above, so GetData keeps the
                        // service list instead of reading the store.
                        GetData();

                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
            }
            catch (Exception exception)
            {
                LoadingIndicator.Dismiss();
                exception.LogException();
            }

        }
        #endregion

        #region Load StateAsync

        /// <summary>
        /// Calls the service for states, then on success rebuilds _stateitems from the local store
        /// through GetState, not from the response's contents.
        /// </summary>
        public async Task LoadStateAsync()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                {
                    return;
                }

                var configurationService = new ConfigurationService();
                LoadingIndicator.Show();
                var response = await configurationService.GetStateList();
                LoadingIndicator.Dismiss();

                if (response != null)
                {

                    if (response.Status.Equals(StatusType.Success))
                    {
                        GetState();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
            }
            catch (Exception exception)
            {
                LoadingIndicator.Dismiss();
                exception.LogException();
            }

        }
        #endregion

        #region Load DistrictAsync

        /// <summary>
        /// Requests districts for SelectStateId, so that id should be set first; on success
        /// GetDistrict re-reads the store filtered by the same id.
        /// </summary>
        public async Task LoadDistrictAsync()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                {
                    return;
                }

                var configurationService = new ConfigurationService();
                LoadingIndicator.Show();
                var response = await configurationService.GetDistrictList(SelectStateId);
                LoadingIndicator.Dismiss();

                if (response != null)
                {

                    if (response.Status.Equals(StatusType.Success))
                    {
                        GetDistrict();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
            }
            catch (Exception exception)
            {
                LoadingIndicator.Dismiss();
                exception.LogException();
            }

        }
        #endregion

        #region Load TalukaAsync

        /// <summary>
        /// Requests talukas for SelectDistrictId, then on success re-reads them through GetTaluka,
        /// which filters by the same id.
        /// </summary>
        public async Task LoadTalukaAsync()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                {
                    return;
                }

                var configurationService = new ConfigurationService();
                LoadingIndicator.Show();
                var response = await configurationService.GetTalukaList(SelectDistrictId);
                LoadingIndicator.Dismiss();

                if (response != null)
                {

                    if (response.Status.Equals(StatusType.Success))
                    {
                        GetTaluka();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
            }
            catch (Exception exception)
            {
                LoadingIndicator.Dismiss();
                exception.LogException();
            }

        }
        #endregion

        #region Load VillageAsync

        /// <summary>
        /// Requests villages for SelectTalukaId only, while GetVillage narrows by both
        /// SelectTalukaId and SelectDistrictId. With the district at 0, the re-read returns every
        /// village.
        /// </summary>
        public async Task LoadVillageAsync()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                {
                    return;
                }

                var configurationService = new ConfigurationService();
                LoadingIndicator.Show();
                var response = await configurationService.GetVillageList(SelectTalukaId);
                LoadingIndicator.Dismiss();

                if (response != null)
                {

                    if (response.Status.Equals(StatusType.Success))
                    {
                        GetVillage();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
            }
            catch (Exception exception)
            {
                LoadingIndicator.Dismiss();
                exception.LogException();
            }

        }
        #endregion
        #endregion
    }
}
