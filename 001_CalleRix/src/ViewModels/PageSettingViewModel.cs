/*
 * Exposes page settings read from the local DataManager store: the full list, and the single entry
 * whose PageId equals the inherited RefId. Both getters reload on every read, so values assigned
 * through their setters last only until the next read. LoadAPIAsync fetches settings through
 * PageSettingService and, on Success, reloads the full list. The details entry is refreshed only
 * when PageSettingsDetailsItems is read again.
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
    public class PageSettingViewModel : BaseViewModel
    {
        public List<PageSettingModel> _pageSettings { get; set; }
        public List<PageSettingModel> PageSettingsItems
        {
            get { GetPageSetting(); return _pageSettings; }
            set { _pageSettings = value; }
        }

        public PageSettingModel _pageSettingsDetails { get; set; }
        public PageSettingModel PageSettingsDetailsItems
        {
            get { GetPageSettingDetails(); return _pageSettingsDetails; }
            set { _pageSettingsDetails = value; }
        }

        public void GetPageSettingDetails()
        {
            try
            {
                // FirstOrDefault yields null when no entry has a PageId equal to RefId. When
                // several entries match, the first one wins.
                _pageSettingsDetails = DataManager<PageSettingModel>.Instance.GetAll().FirstOrDefault(x => x.PageId == this.RefId);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetPageSetting()
        {
            try
            {
                _pageSettings = DataManager<PageSettingModel>.Instance.GetAll().ToList();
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
                if (!ConnectivityHelper.IsNetworkAvailable(true)) return;
                var responseModel = await new PageSettingService().GetData(apiGetType);
                // A null response gives the generic alert, Success reloads the list, and any other
                // status shows the server message.
                if (responseModel is null)
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                else if (responseModel.Status.Equals(StatusType.Success))
                    GetPageSetting();
                else
                    NotifierHelper.ShowAlert(responseModel.ErrorMessage, LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }
    }
}
