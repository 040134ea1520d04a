/*
 * Shows ledger report entries stored locally as LedgerReportModel. Each read of Items reloads the
 * store. LoadAPIAsync asks CodTransactionService for the report between FromDate and ToDate, then
 * reloads the local list on success so the next read includes the fetched entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Utilities.Extensions;

namespace CalleRix.ViewModels
{
    public class LedgerReportViewModel : BaseViewModel
    {
        public List<LedgerReportModel> _items { get; set; }

        public List<LedgerReportModel> Items
        {
            get
            {
                GetLedgerReportData();
                return _items;
            }

            set
            {
                _items = value;
            }
        }

        /// <summary>
        /// A store failure is logged and leaves _items as it was, which is null before the first
        /// successful load.
        /// </summary>
        void GetLedgerReportData()
        {
            try
            {
                _items = DataManager<LedgerReportModel>.Instance.GetAll().ToList();
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        public async System.Threading.Tasks.Task LoadAPIAsync(APIGetType apiGetType,int DealerId,string FromDate,string ToDate)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return;

                CodTransactionService service = new CodTransactionService();
                // The dates are passed on as the given strings; no parsing or range check happens
                // in this method.
                var result = await service.GetLedgerReportData(apiGetType, FromDate, ToDate);

                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        // Reloads from the store rather than reading the response body, so Items
                        // reflects whatever the service saved locally.
                        GetLedgerReportData();                        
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
                // Exceptions end here after the indicator is closed, so they never reach the
                // caller's await.
                e.LogException();
            }
        }
    }
}
