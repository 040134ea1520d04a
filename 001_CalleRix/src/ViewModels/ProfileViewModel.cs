/*
 * Loads, edits and uploads the user's profile through AccountService and UploadVideoService.
 * GetProfile builds the address from Settings.User rather than from the response. It resolves each
 * region id to a localized name through the local DataManager lookup tables. UploadProfile
 * validates the name fields before sending, and UploadProfileImage returns the uploaded file's
 * URL. Every call returns early when there is no network. Errors are shown as alerts, and
 * exceptions are logged after the loading indicator is dismissed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Models.RequestModel;

namespace CalleRix.ViewModels
{
    public class ProfileViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for AddressItem; GetProfile replaces it with a fresh instance on each
        /// successful load.
        /// </summary>
        public AddressModel _address { get; set; }
        public ProfileViewModel()
        {
            _address = new AddressModel();
        }

        public AddressModel AddressItem
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }

        /// <summary>
        /// isShowLoader lets callers refresh in the background without a loading indicator. The
        /// indicator is dismissed before the response is inspected, so alerts appear over the page
        /// rather than under the loader.
        /// </summary>
        public async Task GetProfile(bool isShowLoader = true)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable()) return;
                var service = new Services.AccountService();
                if (isShowLoader)
                    LoadingIndicator.Show();
                var response = await service.GetProfileData();
                if (isShowLoader)
                    LoadingIndicator.Dismiss();
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        // A new AddressModel is built so no names from a previous load remain.
                        // Each id is copied even when its lookup finds nothing, leaving that name
                        // unset; for example, a DistrictId absent from the district table keeps
                        // DistrictID but no District name.
                        _address = new AddressModel();
                        _address.StreetAddress = Settings.User.Address;
                        var state = DataManager<StateModel>.Instance.GetAll().Where(x => x.StateId.Equals(Settings.User.StateId)).FirstOrDefault();
                        _address.StateID = Settings.User.StateId;
                        if (state != null)
                            _address.State =  state.LocaleName;
                        _address.CountryID = Settings.User.CountryId;
                        var country  = DataManager<CountryModel>.Instance.GetAll().Where(x => x.CountryId.Equals(Settings.User.CountryId)).FirstOrDefault();
                        if (country != null)
                            _address.Country =  country.LocaleName;
                        _address.DistrictID = Settings.User.DistrictId;
                        var district = DataManager<DistrictModel>.Instance.GetAll().Where(x => x.DistrictId.Equals(Settings.User.DistrictId)).FirstOrDefault();
                        if (district != null)
                            _address.District =  district.LocaleName;
                        _address.TalukaID = Settings.User.TalukaId;
                        var taluka  = DataManager<TalukaModel>.Instance.GetAll().Where(x => x.TalukaId.Equals(Settings.User.TalukaId)).FirstOrDefault();
                        if (taluka != null)
                            _address.Taluka =  taluka.LocaleName;
                        _address.VillageID = Settings.User.VillageId;
                        var village = DataManager<VillageModel>.Instance.GetAll().Where(x => x.VillageId.Equals(Settings.User.VillageId)).FirstOrDefault();
                        if (village != null)
                            _address.Village =  village.LocaleName;
                        _address.Zipcode = Settings.User.Zipcode;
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

            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }
        /// <summary>
        /// The callback receives response.Result only when a response arrives. Validation failures,
        /// no network, a null response or an exception all return without invoking it, so callers
        /// must not wait on it.
        /// </summary>
        public async Task UploadProfile(ProfileRequestModel model, Action<bool> callback)
        {
            try
            {

                if (model.FirstName.IsEmpty())
                {
                    // Removes every "•" character from the localized message before showing it.
                    NotifierHelper.ShowAlert(LocalizationResources.Global_EnterFirstName.Replace("•", ""), LocalizationResources.Ok);
                    return;
                }
                if (model.LastName.IsEmpty())
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_EnterLastName.Replace("•", ""), LocalizationResources.Ok);
                    return;
                }
                // The connectivity check comes after validation, so name errors are reported even
                // when offline.
                if (!ConnectivityHelper.IsNetworkAvailable()) return;

                LoadingIndicator.Show();
                var service = new Services.AccountService();
                var response = await service.Profile(model);
                LoadingIndicator.Dismiss();
                if (response != null)
                {
                    callback(response.Result);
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
        /// Returns null when offline, when the service returns nothing (after an alert), or on an
        /// exception. Otherwise it returns a model holding only the uploaded file's URL.
        /// </summary>
        public async Task<UploadMediaModel> UploadProfileImage(MediaRequestModel model)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable()) return null;
                LoadingIndicator.Show();
                var service = new Services.UploadVideoService();
                // Only the model's DirToSave and FileEx are passed on to the service.
                var response = await service.SaveOrUpdateVideoData(model.DirToSave, model.FileEx);
                LoadingIndicator.Dismiss();
                if (response != null)
                {
                    return new UploadMediaModel()
                    {
                        FileUrl = response.FileUrl
                    };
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
            return null;
        }
    }
}
