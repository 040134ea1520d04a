/*
 * Backs a cash-on-delivery transaction screen with a list of stored transactions, a searchable
 * payment-mode picker, a submission form and a paged refresh. Items and PaymentModeItems both
 * rebuild their contents on every read. Items comes from the DataManager store ordered by transfer
 * date, newest first, and PaymentModeItems is three fresh localized entries. FilterPaymentModeData
 * narrows those entries by search text and marks the entry matching SelectPaymentModeId.
 * SubmitCodTransactionForm and LoadAPIAsync call CodTransactionService and report failures through
 * alerts.
 */
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalleRix.ViewModels
{
    public class CodTransactionViewModel : BaseViewModel
    {
        public List<BaseTitleModel> _paymentModeitems { get; set; }
        /// <summary>
        /// Zero means no selection; any other value is matched against entry Ids when filtering.
        /// </summary>
        public int SelectPaymentModeId { get; set; }
        /// <summary>
        /// Holds the result of the last FilterPaymentModeData call and stays null until that method
        /// runs.
        /// </summary>
        public List<BaseTitleModel> PaymentModeFiltertems;
        public List<BaseTitleModel> PaymentModeItems
        {
            get
            {
                // Every read builds new BaseTitleModel objects, so IsSelected flags set on an
                // earlier list are not carried over.
                GetPaymentMode();
                return _paymentModeitems;
            }
            set { _paymentModeitems = value; }
        }

        public List<CODTransactionModel> _items { get; set; }
        public List<CODTransactionModel> Items
        {
            get
            {
                GetCODTransactionData();
                return _items;
            }
            set { _items = value; }
        }

        private void GetCODTransactionData()
        {
            try
            {
                _items = DataManager<CODTransactionModel>.Instance.GetAll().OrderByDescending(x => x.TransferDate).ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void FilterPaymentModeData(string searchText = "")
        {
            try
            {
                if (!searchText.IsEmpty())
                {
                    // Case-insensitive substring match through ToLower, so "CA" matches a title
                    // "Cash".
                    PaymentModeFiltertems = PaymentModeItems.Where(x => x.Title.ToLower().Contains(searchText.ToLower())).ToList();
                }
                else
                {
                    // This is a freshly built list as well, since the getter rebuilds it.
                    PaymentModeFiltertems = PaymentModeItems;
                }

                if (SelectPaymentModeId != 0)
                {
                    // When the selected mode has been filtered out, FindIndex returns -1 and no
                    // flags change.
                    var selectedIndex = PaymentModeFiltertems.FindIndex(x => x.Id == SelectPaymentModeId);
                    if (selectedIndex != -1)
                    {
                        // FindAll is used only for its predicate's side effect: the lambda assigns
                        // false to IsSelected on every entry, clearing all of them before the
                        // match is marked.
                        PaymentModeFiltertems.FindAll(x => x.IsSelected = false);
                        PaymentModeFiltertems[selectedIndex].IsSelected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetPaymentMode()
        {
            try
            {
                _paymentModeitems = new List<BaseTitleModel>();
                _paymentModeitems.Add(new BaseTitleModel() { Id = (int)(PaymentMode.Cash), Title = LocalizationResources.PaymentMode_Cash });
                _paymentModeitems.Add(new BaseTitleModel() { Id = (int)(PaymentMode.Bank), Title = LocalizationResources.PaymentMode_Bank });
                _paymentModeitems.Add(new BaseTitleModel() { Id = (int)(PaymentMode.Others), Title = LocalizationResources.PaymentMode_Others });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Returns true only when the service reports success, after passing data.Result to
        /// callback. A missing network, an error status, a null response or an exception all return
        /// false, and the error-status and null cases also show an alert.
        /// </summary>
        public async Task<bool> SubmitCodTransactionForm(string orderInfoId,double amount, DateTime transferDate,
            string paymentType, string utrNumber, string chequeNumber, DateTime chequeDate,
            string bankName, string comment, Action<bool> callback)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(showMessage: true))
                    return false;

                var codService = new CodTransactionService();

                LoadingIndicator.Show();
                var data = await codService.SubmitCodTransaction(orderInfoId, amount, transferDate,
                    paymentType, utrNumber, chequeNumber, chequeDate,
                    bankName, comment);
                LoadingIndicator.Dismiss();
                if (data != null)
                {
                    if (data.Status.Equals(StatusType.Success))
                    {
                        callback(data.Result);
                        return true;
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(data.ErrorMessage, LocalizationResources.Ok);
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

            return false;
        }

        public async Task LoadAPIAsync(APIGetType apiGetType)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(showMessage: true))
                    return;

                var codService = new CodTransactionService();

                var data = await codService.GetData(apiGetType);
                if (data != null)
                {
                    if (data.Status.Equals(StatusType.Success))
                    {
                        // Size of the page just fetched; the list itself is re-read from the
                        // store, not taken from data.Result.
                        LoadMorePreviousCnt = data.Result.Count;
                        GetCODTransactionData();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(data.ErrorMessage, LocalizationResources.Ok);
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
    }
}
