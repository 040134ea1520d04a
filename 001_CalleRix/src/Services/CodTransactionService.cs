/*
 * Submits cash-on-delivery payment forms and reads COD transaction history and ledger reports from
 * the CODTransaction service. SubmitCodTransaction picks one of six query shapes from the payment
 * mode and whether a comment is given, then sends it with SaveOrUpdateAsync. GetData pages
 * transactions like the other services, using the oldest stored UpdatedDate as earlierThan on a
 * FirstTime call. GetLedgerReportData asks for a date range with no paging and no local store. All
 * three methods return a Failed result carrying the exception message when anything throws.
 */
using System;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Model.ResponseModel;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using CalleRix.Utilities.Extensions;
namespace CalleRix.Services
{
    public class CodTransactionService : BaseService<CODTransactionModel>
    {
        public override string ServiceName { get { return "CODTransaction"; } }

        /// <summary>
        /// orderInfoId, paymentType, utrNumber and chequeNumber go into the query as given, while
        /// comment and bankName are escaped. Cheque fields are used only for the bank mode, and
        /// utrNumber only for the others mode.
        /// </summary>
        public async Task<ServiceResult<bool>> SubmitCodTransaction(string orderInfoId, double amount, DateTime transferDate, string paymentType, string utrNumber, string chequeNumber,
                                                                        DateTime chequeDate, string bankName, string comment)
        {
            ServiceResult<bool> response;
            try
            {
                string strParam = string.Empty;
                // Quoted slashes are literal, so the culture's date separator cannot replace them.
                // Month and day are zero-padded: month 3, day 5 becomes MM 03 and dd 05.
                var transferDateString = transferDate.ToString("yyyy'/'MM'/'dd");
                // If paymentType is null, empty, or matches none of the three modes, strParam
                // stays empty. SaveOrUpdateAsync is still called, with two empty strings.
                if (!string.IsNullOrEmpty(paymentType))
                {
                    // paymentType is compared by exact string equality with the localized resource
                    // text, so it must match that text exactly, case included.
                    if (paymentType == LocalizeStrings.LocalizationResources.PaymentMode_Cash)
                    {
                        if (!string.IsNullOrEmpty(comment))
                        {
                            // The invariant culture keeps a dot as the decimal separator, so
                            // 1234.5 is sent as 1234.5 even where the device would write 1234,5.
                            // The comment is escaped so &, = or spaces cannot break the query.
                            strParam = String.Format
                                    ("/SubmitCODTransactionForm?OrderInfoId={0}&Amount={1}&TransferDate={2}&PaymentType={3}&Comment={4}",
                                    orderInfoId, amount.ToString(System.Globalization.CultureInfo.InvariantCulture), transferDateString, paymentType, Uri.EscapeDataString(comment));
                        }
                        else
                        {
                            strParam = String.Format
                                    ("/SubmitCODTransactionForm?OrderInfoId={0}&Amount={1}&TransferDate={2}&PaymentType={3}",
                                    orderInfoId, amount.ToString(System.Globalization.CultureInfo.InvariantCulture), transferDateString, paymentType);
                        }
                    }
                    else if (paymentType == LocalizeStrings.LocalizationResources.PaymentMode_Bank)
                    {
                        // The cheque date is formatted only here because only the bank queries
                        // carry ChequeDate. A null bankName is sent as an empty BankName value
                        // instead of making EscapeDataString throw.
                        var chequeDateString = chequeDate.ToString("yyyy'/'MM'/'dd");
                        if (!string.IsNullOrEmpty(comment))
                        {
                            strParam = String.Format
                                    ("/SubmitCODTransactionForm?OrderInfoId={0}&Amount={1}&TransferDate={2}&PaymentType={3}&ChequeNumber={4}&ChequeDate={5}&BankName={6}&Comment={7}",
                                    orderInfoId, amount.ToString(System.Globalization.CultureInfo.InvariantCulture), transferDateString, paymentType, chequeNumber, chequeDateString, Uri.EscapeDataString(bankName ?? string.Empty), Uri.EscapeDataString(comment));
                        }
                        else
                        {
                            strParam = String.Format
                                    ("/SubmitCODTransactionForm?OrderInfoId={0}&Amount={1}&TransferDate={2}&PaymentType={3}&ChequeNumber={4}&ChequeDate={5}&BankName={6}",
                                    orderInfoId, amount.ToString(System.Globalization.CultureInfo.InvariantCulture), transferDateString, paymentType, chequeNumber, chequeDateString, Uri.EscapeDataString(bankName ?? string.Empty));
                        }
                    }
                    else if (paymentType == LocalizeStrings.LocalizationResources.PaymentMode_Others)
                    {
                        // The others mode carries the UTR number in place of cheque details, again
                        // with an optional escaped comment.
                        if (!string.IsNullOrEmpty(comment))
                        {
                            strParam = String.Format
                                    ("/SubmitCODTransactionForm?OrderInfoId={0}&Amount={1}&TransferDate={2}&PaymentType={3}&UtrNumber={4}&Comment={5}",
                                    orderInfoId, amount.ToString(System.Globalization.CultureInfo.InvariantCulture), transferDateString, paymentType, utrNumber, Uri.EscapeDataString(comment));
                        }
                        else
                        {
                            strParam = String.Format
                                    ("/SubmitCODTransactionForm?OrderInfoId={0}&Amount={1}&TransferDate={2}&PaymentType={3}&UtrNumber={4}",
                                    orderInfoId, amount.ToString(System.Globalization.CultureInfo.InvariantCulture), transferDateString, paymentType, utrNumber);
                        }
                    }
                }

                response = await SaveOrUpdateAsync<bool>(string.Empty, strParam);
            }
            catch (Exception ex)
            {
                response = new ServiceResult<bool>() { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }

            return response;
        }

        /// <summary>
        /// Pages COD transactions. The Count check keeps Min off an empty list, and any call other
        /// than FirstTime sends the plain first page of 30.
        /// </summary>
        public async Task<ServiceResult<List<CODTransactionModel>>> GetData(APIGetType aPIGetType)
        {
            ServiceResult<List<CODTransactionModel>> response = null;
            try
            {
                

                string additionalPath = string.Format("/CODTransactionList?offset={0}&limit={1}", 0, 30);
                if (aPIGetType == APIGetType.FirstTime)
                {
                    var dbTransactions = DataManager<CODTransactionModel>.Instance.GetAll().ToList();
                    if (dbTransactions != null && dbTransactions.Count > 0)
                    {
                        var minDate = dbTransactions.Min(x => x.UpdatedDate).ToLocalDateStringFormat();
                        additionalPath = string.Format("/CODTransactionList?offset={0}&limit={1}&earlierThan={2}", 0, 30, minDate);
                    }
                }

                var serviceResult = await GetAsync<CODTransactionResponce>(aPIGetType, additionalPath, true);
                if (serviceResult != null)
                {
                    if (serviceResult.Status == StatusType.Success)
                    {
                        response = new ServiceResult<List<CODTransactionModel>>
                        {
                            Status = StatusType.Success,
                            Result = Model.ConvertResponseToDBModel.ToDBCODTransaction(serviceResult.Result)
                        };
                    }
                    else
                    {
                        response = new ServiceResult<List<CODTransactionModel>> { Status = serviceResult.Status, ErrorMessage = serviceResult.ErrorMessage };
                    }
                }
            }

            catch (Exception ex)
            {
                response = new ServiceResult<List<CODTransactionModel>>() { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return response;
        }

        /// <summary>
        /// FromDate and ToDate are inserted as given, without escaping or reformatting, so the
        /// caller must supply them already in the form the endpoint reads. The local store is never
        /// read. The result is converted by ToDBLedgerReport, and the method returns null when
        /// GetAsync returns null.
        /// </summary>
        public async Task<ServiceResult<List<LedgerReportModel>>> GetLedgerReportData(APIGetType aPIGetType, string FromDate, string ToDate)
        {
            ServiceResult<List<LedgerReportModel>> response = null;
            try
            {
                string additionalPath = string.Format("/LedgerReport?FromDate={0}&ToDate={1}", FromDate,ToDate);
                var serviceResult = await GetAsync<LedgerReportResponse>(aPIGetType, additionalPath, true);
                if (serviceResult != null)
                {
                    if (serviceResult.Status == StatusType.Success)
                    {
                        response = new ServiceResult<List<LedgerReportModel>>
                        {
                            Status = StatusType.Success,
                            Result = Model.ConvertResponseToDBModel.ToDBLedgerReport(serviceResult.Result)
                        };
                    }
                    else
                    {
                        response = new ServiceResult<List<LedgerReportModel>> { Status = serviceResult.Status, ErrorMessage = serviceResult.ErrorMessage };
                    }
                
                }
            }

            catch (Exception ex)
            {
                response = new ServiceResult<List<LedgerReportModel>>() { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return response;
        }
    }


}
