/*
 * Lists stored challans newest first and keeps a second list, FilterItems, for the view to bind
 * to. Items rereads and sorts the DataManager store on every get. FilterData copies that result
 * into FilterItems. LoadAPIAsync fetches from ChallanService and, on success, rereads the store
 * into _items. UploadProfileImage uploads a picked file and returns its URL.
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
    public class ChallanViewModel : BaseViewModel
    {
        public List<ChallanModel> _items { get; set; }

        public List<ChallanModel> Items
        {
            get
            {
                GetChallanData();
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        public List<ChallanModel> FilterItems { get; set; }

        public ChallanViewModel()
        {
            // Starts empty, so a view bound before FilterData runs sees no rows rather than null.
            FilterItems = new List<ChallanModel>();
        }

        public void FilterData(string searchText = "")
        {
            try
            {
                // Reading Items reloads the store, so FilterItems becomes the same list instance
                // as _items at that moment. A later reload replaces _items but not FilterItems.
                FilterItems = Items;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetChallanData()
        {
            try
            {
                // Newest CreatedDate first; rows with equal dates keep their store order.
                _items = DataManager<ChallanModel>.Instance.GetAll().OrderByDescending(x => x.CreatedDate).ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #region API Calling

        /// <summary>
        /// Load Challan List 
        /// </summary>
        /// <returns></returns>
        public async Task LoadAPIAsync(APIGetType getType)
        {
            try
            {
                // Offline returns without an alert. A Success status refreshes _items only;
                // FilterItems stays as it was until FilterData runs again.
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }

                ChallanService srv = new ChallanService();

                var result = await srv.GetData(getType);
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        GetChallanData();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizeStrings.LocalizationResources.Ok, "");
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok, "");

                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }
        /// <summary>
        /// Upload Challan Image
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>

        public async Task<UploadMediaModel> UploadProfileImage(MediaRequestModel model)
        {
            try
            {
                // Returns null when offline, on a null response (after an alert) or on an
                // exception. Otherwise it returns a model carrying only the uploaded FileUrl.
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return null;
                }
                LoadingIndicator.Show();
                UploadVideoService srv = new UploadVideoService();

                var result = await srv.SaveOrUpdateVideoData(model.DirToSave, model.FileEx);
                // Closed before the result check, so the indicator goes away on both outcomes; the
                // catch closes it when the upload throws.
                LoadingIndicator.Dismiss();
                if (result != null)
                {

                    var ImageModel = new UploadMediaModel()
                    {
                        FileUrl = result.FileUrl
                    };
                    return ImageModel;

                }
                else { NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok, ""); }

            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }

            return null;

        }

        #endregion
    }
}
