/*
 * Holds export records for a detail screen, read from the local DataManager store of ExportModel.
 * Each read of Item reloads the whole store. LoadApiAsync asks DealerService for the export detail
 * of RefId and, on success, reloads the local list so the next read sees what the service stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Utilities.Extensions;

namespace CalleRix.ViewModels
{
    public class ExportDetailViewModel : BaseViewModel
    {
        public List<ExportModel> _item { get; set; }

        /// <summary>
        /// Every get re-runs GetExportDetail, so a value assigned through the setter is replaced on
        /// the next read.
        /// </summary>
        public List<ExportModel> Item
        {
            get
            {
                GetExportDetail();
                return _item;
            }

            set
            {
                _item = value;
            }
        }

        void GetExportDetail()
        {
            try
            {
                // If the store read throws, _item keeps its previous value and the error is only
                // logged.
                _item = DataManager<ExportModel>.Instance.GetAll().ToList();
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        public async System.Threading.Tasks.Task LoadApiAsync()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return;

                DealerService service = new DealerService();
                // The request always uses FirstTime together with RefId; when offline the method
                // has already returned without any alert.
                var result = await service.DealerExportDetail(APIGetType.FirstTime, RefId);

                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        GetExportDetail();                      
                    }
                    else
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
                }
                else
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
            }
            catch (Exception e)
            {
                LoadingIndicator.Dismiss();
                e.LogException();
            }
        }

    }
}
