/*
 * Wraps the inherited HTTP calls for one API resource, whose path prefix comes from ServiceName,
 * and mirrors successful results into the local DataManager store. The list reads record a
 * per-service timestamp in APIModifiedDate rows, and a later pull-to-refresh sends it back as a
 * since parameter so that only changes are fetched. The generic list read picks a local table from
 * the runtime type of the returned list, while the non-generic reads and writes store into the T
 * table. Read failures come back as null. Save and delete failures come back as a failed
 * ServiceResult carrying a localized message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Model;
using CalleRix.Model.ResponseModel;
using CalleRix.Models;
using CalleRix.Models.ResponseModel;
using CalleRix.Utilities;
using CalleRix.LocalizeStrings;

namespace CalleRix.Services
{
    /// <summary>
    /// Base for resource-specific services; T is the entity type cached locally, and the new()
    /// constraint lets DataManager&lt;T&gt; and ServiceResult&lt;T&gt; work with it.
    /// </summary>
    public abstract class BaseService<T> : BaseAPIService, IDisposable where T : new()
    {
        #region Variable

        /// <summary>
        /// Formatted once, when the service instance is constructed, as a UTC timestamp to the
        /// second. Every successful list read on the same instance therefore stores this same value
        /// as ModifiedSince, not the moment of that read.
        /// </summary>
        string ModifiedDate = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");

        #endregion

        #region Method

        /// <summary>
        /// Resource path that prefixes every request URL, and the APIName key under which the
        /// last-sync timestamp for this service is stored and looked up.
        /// </summary>
        public abstract string ServiceName
        {
            get;
        }

        #region Get API Get data AsList

        /// <summary>
        /// Fetches a list of T, and when IsLocalStorage is true merges it into the local T table.
        /// aPIGetType decides whether the request is incremental and whether the local table may be
        /// wiped first.
        /// </summary>
        public async Task<ServiceResult<List<T>>> GetAsync(APIGetType aPIGetType = APIGetType.FirstTime, string Query = "", bool IsLocalStorage = true)
        {
            try
            {
                // Looks up any timestamp already saved for this service; only the first matching
                // row is used below.
                List<APIModifiedDate> lstModified = DataManager<APIModifiedDate>.Instance.GetAllByColumn("APIName", ServiceName);
                string url = $"{ServiceName}{Query}";
                // Incremental fetch happens only on pull-to-refresh and only when a timestamp
                // exists. Otherwise the full URL is used, so the first refresh after install
                // behaves like a full load.
                if (aPIGetType == APIGetType.PullToRefresh && lstModified.Count > 0)
                {
                    // The since parameter is joined with '&' directly after whatever Query holds,
                    // so Query supplies the leading part of the query string.
                    url = $"{ServiceName}{Query}&since={lstModified[0].ModifiedSince}";
                }
                // Built before the request but persisted only after a successful response. A
                // failed call therefore leaves the previous timestamp in place, and the next
                // refresh asks again from that older point.
                APIModifiedDate objAPIModifiedDate = new APIModifiedDate()
                {
                    APIName = ServiceName,
                    ModifiedSince = ModifiedDate
                };
                var response = await base.GetAsync<ServiceResult<List<T>>>(url);
                if (response != null && response.Status == StatusType.Success)
                {
                    DataManager<APIModifiedDate>.Instance.InsertOrReplace(objAPIModifiedDate);

                    if (IsLocalStorage)
                    {
                        // On any non-first load, a response of 30 or more items clears the whole
                        // local T table before the insert. For example, a refresh returning 45
                        // rows replaces the table with those 45, while one returning 10 rows is
                        // merged into the existing rows.
                        if (aPIGetType != APIGetType.FirstTime)
                        {
                            if (response.Result?.Count >= 30)
                            {
                                DataManager<T>.Instance.DeleteAll();
                            }
                        }

                        // A null or empty Result inserts nothing but still lets the deleted-id
                        // pass below run.
                        if (response.Result != null)
                        {
                            List<T> lstData = response.Result;
                            if (lstData.Count > 0)
                            {
                                DataManager<T>.Instance.InsertOrReplaceAll(lstData);
                            }
                        }

                        // Server-reported deletions are applied after the insert, so an id that
                        // appears in both lists ends up removed locally.
                        if (response.DeletedIds != null && response.DeletedIds.Count > 0)
                        {
                            foreach (String id in response.DeletedIds)
                            {
                                DataManager<T>.Instance.DeleteById(id);
                            }
                        }
                    }
                }
                // Returned unchanged whatever its status, so callers must check Status and Result
                // themselves.
                return response;
            }
            catch (Exception objEx)
            {
                // Any exception, including one from the local store after a successful response,
                // is logged and becomes a null result. The timestamp may already have been saved
                // by then.
                objEx.LogException();
                return null;
            }
        }
        /// <summary>
        /// Same fetch and timestamp logic as the list read of T, but the payload type S can differ
        /// from T. S selects the local table through a runtime type check on the returned list.
        /// </summary>
        public async Task<ServiceResult<List<S>>> GetAsync<S>(APIGetType aPIGetType = APIGetType.FirstTime, string Query = "", bool IsLocalStorage = true)
        {
            try
            {
                List<APIModifiedDate> lstModified = DataManager<APIModifiedDate>.Instance.GetAllByColumn("APIName", ServiceName);
                string url = $"{ServiceName}{Query}";
                if (aPIGetType == APIGetType.PullToRefresh && lstModified.Count > 0)
                {
                    url = $"{ServiceName}{Query}&since={lstModified[0].ModifiedSince}";
                }
                APIModifiedDate objAPIModifiedDate = new APIModifiedDate()
                {
                    APIName = ServiceName,
                    ModifiedSince = ModifiedDate
                };
                // Deserialized as a list of S. The branches below test the concrete list type, so
                // only S values that match one of the listed types are stored.
                var response = await base.GetAsync<ServiceResult<List<S>>>(url);
                if (response != null && response.Status == StatusType.Success)
                {
                    DataManager<APIModifiedDate>.Instance.InsertOrReplace(objAPIModifiedDate);

                    if (IsLocalStorage)
                    {
                        if (aPIGetType != APIGetType.FirstTime)
                        {
                            // The 30-item wipe and the deleted-id pass below act on the T table,
                            // not on the table chosen for S. They also run before the type
                            // dispatch.
                            if (response.Result?.Count >= 30)
                            {
                                DataManager<T>.Instance.DeleteAll();
                            }
                        }

                        if (response.DeletedIds != null && response.DeletedIds.Count > 0)
                        {
                            foreach (String id in response.DeletedIds)
                            {
                                DataManager<T>.Instance.DeleteById(id);
                            }
                        }

                        // Chain of type tests; only the first matching branch runs. A null Result
                        // matches none of them, so nothing is stored beyond the timestamp and the
                        // T deletions.
                        if (response.Result is List<LanguageModel>)
                        {
                            List<LanguageModel> lstLanguage = response.Result as List<LanguageModel>;
                            if (lstLanguage.Count > 0)
                            {
                                DataManager<LanguageModel>.Instance.InsertOrReplaceAll(lstLanguage);
                            }
                        }
                        else if (response.Result is List<MarketProductResponse>)
                        {
                            List<MarketProductResponse> lstInventory = response.Result as List<MarketProductResponse>;
                            if (lstInventory.Count > 0)
                            {
                                // Response types go through ConvertResponseToDBModel rather than
                                // straight into DataManager, while plain model types are inserted
                                // directly.
                                ConvertResponseToDBModel.InsertOrReplaceAllMarketProduct(lstInventory);
                            }
                        }
                        else if (response.Result is List<BlogModelResponce>)
                        {
                            List<BlogModelResponce> lstBlogs = response.Result as List<BlogModelResponce>;
                            if (lstBlogs.Count > 0)
                            {
                                ConvertResponseToDBModel.InsertOrReplaceAllBlogs(lstBlogs);
                            }
                        }
                        else if (response.Result is List<NewsResponse>)
                        {
                            List<NewsResponse> lstNews = response.Result as List<NewsResponse>;
                            if (lstNews.Count > 0)
                            {
                                ConvertResponseToDBModel.InsertOrReplaceAllNews(lstNews);
                            }
                        }
                        else if (response.Result is List<EventResponse>)
                        {
                            List<EventResponse> lstEvents = response.Result as List<EventResponse>;
                            if (lstEvents.Count > 0)
                            {
                                ConvertResponseToDBModel.InsertOrReplaceAllEvents(lstEvents);
                            }
                        }
                        else if (response.Result is List<ProductResponce>)
                        {
                            List<ProductResponce> lstProduct = response.Result as List<ProductResponce>;
                            if (lstProduct.Count > 0)
                            {
                                ConvertResponseToDBModel.InsertOrReplaceAllProduct(lstProduct);
                            }
                        }
                        else if (response.Result is List<OrderInfoModel>)
                        {
                            List<OrderInfoModel> lstOrderInfo = response.Result as List<OrderInfoModel>;
                            if (lstOrderInfo.Count > 0)
                            {
                                DataManager<OrderInfoModel>.Instance.InsertOrReplaceAll(lstOrderInfo);
                            }
                        }
                        else if (response.Result is List<OrderReturnInfoModel>)
                        {
                            List<OrderReturnInfoModel> lstOrderReturnInfo = response.Result as List<OrderReturnInfoModel>;
                            if (lstOrderReturnInfo.Count > 0)
                            {
                                DataManager<OrderReturnInfoModel>.Instance.InsertOrReplaceAll(lstOrderReturnInfo);
                            }
                        }
                        else if (response.Result is List<EventMemberModel>)
                        {
                            List<EventMemberModel> lstEventMember = response.Result as List<EventMemberModel>;
                            if (lstEventMember.Count > 0)
                            {
                                DataManager<EventMemberModel>.Instance.InsertOrReplaceAll(lstEventMember);
                            }
                        }
                        else if (response.Result is List<NotificationListModel>)
                        {
                            List<NotificationListModel> lstNotification = response.Result as List<NotificationListModel>;
                            if (lstNotification.Count > 0)
                            {
                                DataManager<NotificationListModel>.Instance.InsertOrReplaceAll(lstNotification);
                            }
                        }
                        else if (response.Result is List<FAQResponce>)
                        {
                            List<FAQResponce> lstFaq = response.Result as List<FAQResponce>;
                            if (lstFaq.Count > 0)
                            {
                                ConvertResponseToDBModel.InsertOrReplaceAllFAQ(lstFaq);
                            }
                        }
                        else if (response.Result is List<StateModel>)
                        {
                            List<StateModel> lstState = response.Result as List<StateModel>;
                            if (lstState.Count > 0)
                            {
                                DataManager<StateModel>.Instance.InsertOrReplaceAll(lstState);
                            }
                        }
                        else if (response.Result is List<BlogCommentModel>)
                        {
                            List<BlogCommentModel> lstBlogComment = response.Result as List<BlogCommentModel>;
                            // Unlike most branches, this one has no count check, so an empty list
                            // is passed straight to InsertOrReplaceAll.
                            DataManager<BlogCommentModel>.Instance.InsertOrReplaceAll(lstBlogComment);
                        }
                        else if (response.Result is List<NewsCommentModel>)
                        {
                            List<NewsCommentModel> lstNewsComment = response.Result as List<NewsCommentModel>;
                            if (lstNewsComment.Count > 0)
                            {
                                DataManager<NewsCommentModel>.Instance.InsertOrReplaceAll(lstNewsComment);
                            }
                        }
                        else if (response.Result is List<BlogBookmarkModel>)
                        {
                            List<BlogBookmarkModel> lstBlogBookmark = response.Result as List<BlogBookmarkModel>;
                            // Bookmarks are cleared and then reinserted, so the local table
                            // mirrors the response exactly. An empty response leaves it empty.
                            DataManager<BlogBookmarkModel>.Instance.DeleteAll();
                            DataManager<BlogBookmarkModel>.Instance.InsertOrReplaceAll(lstBlogBookmark);
                        }
                        else if (response.Result is List<NewsBookmarkModel>)
                        {
                            List<NewsBookmarkModel> lstNewsBookmark = response.Result as List<NewsBookmarkModel>;
                            DataManager<NewsBookmarkModel>.Instance.DeleteAll();
                            DataManager<NewsBookmarkModel>.Instance.InsertOrReplaceAll(lstNewsBookmark);
                        }
                        else if (response.Result is List<OrderListResponce>)
                        {
                            List<OrderListResponce> lstOrder = response.Result as List<OrderListResponce>;
                            if (lstOrder.Count > 0)
                            {
                                ConvertResponseToDBModel.InsertOrReplaceAllOrderList(lstOrder);
                            }
                        }
                        else if (response.Result is List<OrderResponce>)
                        {
                            List<OrderResponce> lstOrder = response.Result as List<OrderResponce>;
                            if (lstOrder.Count > 0)
                            {
                                ConvertResponseToDBModel.InsertOrReplaceAllOrder(lstOrder);
                            }
                        }
                        else if (response.Result is List<CountryModel>)
                        {
                            List<CountryModel> lstCountry = response.Result as List<CountryModel>;
                            if (lstCountry.Count > 0)
                            {
                                DataManager<CountryModel>.Instance.InsertOrReplaceAll(lstCountry);
                            }
                        }
                        else if (response.Result is List<DistrictModel>)
                        {
                            List<DistrictModel> lstCounty = response.Result as List<DistrictModel>;
                            if (lstCounty.Count > 0)
                            {
                                DataManager<DistrictModel>.Instance.InsertOrReplaceAll(lstCounty);
                            }
                        }
                        else if (response.Result is List<TalukaModel>)
                        {
                            List<TalukaModel> lstTaluka = response.Result as List<TalukaModel>;
                            if (lstTaluka.Count > 0)
                            {
                                DataManager<TalukaModel>.Instance.InsertOrReplaceAll(lstTaluka);
                            }
                        }
                        else if (response.Result is List<VillageModel>)
                        {
                            List<VillageModel> lstVillage = response.Result as List<VillageModel>;
                            if (lstVillage.Count > 0)
                            {
                                DataManager<VillageModel>.Instance.InsertOrReplaceAll(lstVillage);
                            }
                        }
                        else if (response.Result is List<PageSettingModel>)
                        {
                            List<PageSettingModel> lstPageSetting = response.Result as List<PageSettingModel>;
                            if (lstPageSetting.Count > 0)
                            {
                                DataManager<PageSettingModel>.Instance.InsertOrReplaceAll(lstPageSetting);
                            }
                        }
                        else if (response.Result is List<CartResponce>)
                        {
                            // Cart data is stored without a count check, and the cart badge count
                            // is set from the response size, so an empty cart sets it to 0.
                            List<CartResponce> lstCart = response.Result as List<CartResponce>;
                            ConvertResponseToDBModel.InsertOrReplaceAllCart(lstCart);
                            Settings.CartCount = response.Result.Count;
                        }
                        else if (response.Result is List<InviteEarnResponce>)
                        {
                            List<InviteEarnResponce> lstMemberChain = response.Result as List<InviteEarnResponce>;
                            if (lstMemberChain.Count > 0)
                            {
                                ConvertResponseToDBModel.InsertOrReplaceAllMemberChain(lstMemberChain);
                            }
                        }
                        else if (response.Result is List<DealerProductModel>)
                        {
                            List<DealerProductModel> lstDealerProduct = response.Result as List<DealerProductModel>;
                            // Cleared and replaced, so dealer products missing from this response
                            // disappear locally. The same clear-then-insert pattern is used for
                            // stock possibilities, dealer villages and dashboard products.
                            DataManager<DealerProductModel>.Instance.DeleteAll();
                            DataManager<DealerProductModel>.Instance.InsertOrReplaceAll(lstDealerProduct);
                        }
                        else if (response.Result is List<CompositeProductStockPossibilityModel>)
                        {
                            List<CompositeProductStockPossibilityModel> lstCompositeProductStock = response.Result as List<CompositeProductStockPossibilityModel>;
                            DataManager<CompositeProductStockPossibilityModel>.Instance.DeleteAll();
                            DataManager<CompositeProductStockPossibilityModel>.Instance.InsertOrReplaceAll(lstCompositeProductStock);
                        }
                        else if (response.Result is List<ImportListModel>)
                        {
                            List<ImportListModel> lstImportList = response.Result as List<ImportListModel>;
                            if (lstImportList.Count > 0)
                            {
                                DataManager<ImportListModel>.Instance.InsertOrReplaceAll(lstImportList);
                            }
                        }
                        else if (response.Result is List<DealerVillageModel>)
                        {
                            List<DealerVillageModel> lstDealerVillageList = response.Result as List<DealerVillageModel>;
                            DataManager<DealerVillageModel>.Instance.DeleteAll();
                            DataManager<DealerVillageModel>.Instance.InsertOrReplaceAll(lstDealerVillageList);
                        }
                        else if (response.Result is List<ExportModel>)
                        {
                            List<ExportModel> lstExportList = response.Result as List<ExportModel>;
                            // The table is cleared even when the response is empty; the insert is
                            // then skipped, leaving no export rows.
                            DataManager<ExportModel>.Instance.DeleteAll();
                            if (lstExportList.Count > 0)
                            {
                                DataManager<ExportModel>.Instance.InsertOrReplaceAll(lstExportList);
                            }
                        }
                        else if (response.Result is List<DealerOrderResponce>)
                        {
                            List<DealerOrderResponce> lstDealerOrderList = response.Result as List<DealerOrderResponce>;
                            if (lstDealerOrderList.Count > 0)
                            {
                                ConvertResponseToDBModel.InsertOrReplaceAllDealerOrder(lstDealerOrderList);
                            }
                        }
                        else if (response.Result is List<DealerCodOrderResponse>)
                        {
                            List<DealerCodOrderResponse> lstDealerOrderList = response.Result as List<DealerCodOrderResponse>;
                            if (lstDealerOrderList.Count > 0)
                            {
                                ConvertResponseToDBModel.InsertOrReplaceAllDealerCodOrder(lstDealerOrderList);
                            }
                        }
                        else if (response.Result is List<DashboardProductModel>)
                        {
                            List<DashboardProductModel> lstDashboard = response.Result as List<DashboardProductModel>;
                            DataManager<DashboardProductModel>.Instance.DeleteAll();
                            DataManager<DashboardProductModel>.Instance.InsertOrReplaceAll(lstDashboard);
                        }
                        else if (response.Result is List<OrderReturnTypeModel>)
                        {
                            List<OrderReturnTypeModel> lstOrderReturnTypList = response.Result as List<OrderReturnTypeModel>;
                            // Inserted without clearing and without a count check, so existing
                            // return types are kept and updated by key.
                            DataManager<OrderReturnTypeModel>.Instance.InsertOrReplaceAll(lstOrderReturnTypList);
                        }
                        else if (response.Result is List<OrderInfoResponce>)
                        {
                            List<OrderInfoResponce> lstOrderInfoList = response.Result as List<OrderInfoResponce>;
                            if (lstOrderInfoList.Count > 0)
                            {
                                ConvertResponseToDBModel.InsertOrReplaceAllOrderInfo(lstOrderInfoList);
                            }
                        }
                        else if (response.Result is List<AdvertisementModel>)
                        {
                            List<AdvertisementModel> lstAdvertisementInfoList = response.Result as List<AdvertisementModel>;
                            if (lstAdvertisementInfoList.Count > 0)
                            {
                                DataManager<AdvertisementModel>.Instance.InsertOrReplaceAll(lstAdvertisementInfoList);
                            }
                        }
                        else if (response.Result is List<ChallanModelResponce>)
                        {
                            List<ChallanModelResponce> lstChallanInfoList = response.Result as List<ChallanModelResponce>;
                            if (lstChallanInfoList.Count > 0)
                            {
                                ConvertResponseToDBModel.InsertOrReplaceChallan(lstChallanInfoList);
                            }
                        }
                        else if (response.Result is List<CODTransactionResponce>)
                        {
                            List<CODTransactionResponce> lstcODTransaction = response.Result as List<CODTransactionResponce>;
                            if (lstcODTransaction.Count > 0)
                            {
                                ConvertResponseToDBModel.InsertOrReplaceAllCODTransaction(lstcODTransaction);
                            }
                        }
                        else if (response.Result is List<LedgerReportResponse>)
                        {
                            List<LedgerReportResponse> lstLedgerReport = response.Result as List<LedgerReportResponse>;
                            if (lstLedgerReport.Count > 0)
                            {
                                ConvertResponseToDBModel.InsertOrReplaceAllLedgerReport(lstLedgerReport);

                            }
                        }
                    }
                }
                // Like the list read of T, the response is returned as received and callers check
                // its Status.
                return response;
            }
            catch (Exception objEx)
            {
                // Errors are logged and reported as null, not as a failed ServiceResult.
                objEx.LogException();
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Fetches a single T from ServiceName followed directly by Query. No timestamp is read or
        /// written, so this call never becomes incremental.
        /// </summary>
        public async Task<ServiceResult<T>> GetAsync(string Query = "", bool IsLocalStorage = true)
        {
            try
            {
                var url = $"{ServiceName}{Query}";
                var response = await base.GetAsync<ServiceResult<T>>(url);
                if (response != null && response.Status == StatusType.Success)
                {
                    if (IsLocalStorage)
                    {
                        // The inner null check repeats the outer one. A null Result just skips the
                        // insert and still applies any deleted ids.
                        if (response.Result != null)
                        {
                            T itemObj = response.Result;
                            if (itemObj != null)
                            {
                                DataManager<T>.Instance.InsertOrReplace(itemObj);
                            }
                        }

                        if (response.DeletedIds != null && response.DeletedIds.Count > 0)
                        {
                            foreach (String id in response.DeletedIds)
                            {
                                // Deleted ids are applied after the single insert, so if the
                                // returned item's own id is listed it is removed again.
                                DataManager<T>.Instance.DeleteById(id);
                            }
                        }
                    }
                }
                // A null from the base call or a non-success status passes through unchanged.
                return response;
            }
            catch (Exception objEx)
            {
                objEx.LogException();
                return null;
            }
        }

        /// <summary>
        /// Posts the payload as-is to the resource URL and, on success with IsLocalStorage, stores
        /// the returned entity in the T table.
        /// </summary>
        public async Task<ServiceResult<T>> SaveOrUpdateAsync(string payload, string Query = "", bool IsLocalStorage = true)
        {
            try
            {
                string url = ServiceName;
                // Query values containing '?' are appended directly, and others get a '/'
                // separator. With ServiceName "orders", Query "5" gives "orders/5" and "?page=2"
                // gives "orders?page=2". A null Query throws here, and the catch turns that into
                // the failed result.
                var subString = Query.Contains("?") ? "" : "/";
                // An empty Query leaves the URL as ServiceName alone, so the separator computed
                // above is unused.
                if (!string.IsNullOrEmpty(Query))
                {
                    url = $"{ServiceName}{subString}{Query}";
                }
                ServiceResult<T> results = await PostAsync<ServiceResult<T>>(url, payload);
                if (results != null && results.Status == StatusType.Success)
                {
                    if (IsLocalStorage)
                    {
                        // Stores whatever Result the server sent back. If that is the saved entity
                        // with its server-assigned key, the local row matches the server copy.
                        DataManager<T>.Instance.InsertOrReplace(results.Result);
                    }
                }
                // A null from PostAsync is returned as null, not converted to a failed result;
                // only exceptions reach the fallback below.
                return results;
            }
            catch (Exception objEx)
            {
                objEx.LogException();
            }

            // Fallback reached only after an exception. It carries the Failed status and the
            // localized generic error so the UI can show a message.
            ServiceResult<T> response = new ServiceResult<T>();
            response.Status = StatusType.Failed;
            response.ErrorMessage = LocalizationResources.SomethingWentWrong;
            return response;
        }
        /// <summary>
        /// Posts to the same URL shape as the typed save but returns an arbitrary S and never
        /// touches local storage, so callers must cache any result themselves.
        /// </summary>
        public async Task<ServiceResult<S>> SaveOrUpdateAsync<S>(string payload, string Query = "")
        {
            try
            {
                string url = ServiceName;
                // Adds an empty-Query test before the '?' check, so an empty Query gets no
                // separator. The URL is then still just ServiceName because of the null-or-empty
                // check below.
                var subString = Query.IsEmpty() ? "" : Query.Contains("?") ? "" : "/";
                if (!string.IsNullOrEmpty(Query))
                {
                    url = $"{ServiceName}{subString}{Query}";
                }
                // Returns the server response directly, whether it succeeded or failed.
                return await PostAsync<ServiceResult<S>>(url, payload);
            }
            catch (Exception objEx)
            {
                objEx.LogException();
            }
            // Produced only when the request or deserialization throws.
            return new ServiceResult<S>() { Status = StatusType.Failed, ErrorMessage = LocalizationResources.SomethingWentWrong };
        }

        /// <summary>
        /// Sends an HTTP DELETE to the resource URL and, on success with IsLocalStorage, removes
        /// the returned entity from the T table.
        /// </summary>
        public async Task<ServiceResult<T>> DeleteAsync(string Query = "", bool IsLocalStorage = true)
        {
            try
            {
                string url = ServiceName;
                // Same separator rule as the typed save: '/' unless Query already contains '?'. A
                // null Query throws here and falls through to the failed result.
                var subString = Query.Contains("?") ? "" : "/";
                if (!string.IsNullOrEmpty(Query))
                {
                    url = $"{ServiceName}{subString}{Query}";
                }
                ServiceResult<T> results = await base.DeleteAsync<ServiceResult<T>>(url);
                if (results != null && results.Status == StatusType.Success)
                {
                    if (IsLocalStorage)
                    {
                        // Deletes using the Result the server returned, so the local row is
                        // removed only when that result identifies it.
                        DataManager<T>.Instance.Delete(results.Result);
                    }
                }
                // Returned unchanged, including a null from the base call or a non-success status.
                return results;
            }
            catch (Exception objEx)
            {
                objEx.LogException();
            }
            // Reached only after an exception. It gives the same failed shape as the save methods.
            var response = new ServiceResult<T>();
            response.Status = StatusType.Failed;
            response.ErrorMessage = LocalizationResources.SomethingWentWrong;
            return response;
        }
        /// <summary>
        /// Deletes without local storage and returns the server's S payload.
        /// </summary>
        public async Task<ServiceResult<S>> DeleteAsync<S>(string Query = "")
        {
            try
            {
                string url = ServiceName;
                if (!string.IsNullOrEmpty(Query))
                {
                    // Always inserts '/', unlike the other URL builders, so a Query of "?id=1" on
                    // "orders" yields "orders/?id=1".
                    url = $"{ServiceName}/{Query}";
                }
                return await base.DeleteAsync<ServiceResult<S>>(url);
            }
            catch (Exception objEx)
            {
                objEx.LogException();
            }
            // Failed result with the localized generic message, produced only when the call
            // throws.
            return new ServiceResult<S>() { Status = StatusType.Failed, ErrorMessage = LocalizationResources.SomethingWentWrong };
        }

        #endregion
    }
}
