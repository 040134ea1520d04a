/*
 * Converts lists of server response wrappers into local database models and passes them to the
 * matching DataManager store. Each area follows the same path: an InsertOrReplaceAll… method calls
 * the list ToDB… method, which calls the single-item ToDB… overload on each element in order. The
 * resulting list then goes to DataManager<T>.Instance.InsertOrReplaceAll. A single-item conversion
 * takes the response's Item and attaches the side lists carried beside it, such as files, content,
 * members or product lines. The cart, member chain, order info and ledger stores are emptied with
 * DeleteAll before the new rows are inserted.
 */
using CalleRix.Models;
using CalleRix.Model;
using CalleRix.Model.ResponseModel;
using System.Collections.Generic;

namespace CalleRix.Model

{
    /// <summary>
    /// Every method is static and most are extension methods, so a response list can be converted
    /// with a call such as list.ToDBNews().
    /// </summary>
    public static class ConvertResponseToDBModel
    {
        #region MarketProduct Detail

        /// <summary>
        /// A null list makes the foreach in the list conversion throw NullReferenceException, so
        /// InsertOrReplaceAll is never reached.
        /// </summary>
        public static void InsertOrReplaceAllMarketProduct(List<MarketProductResponse> marketproductResponse)
        {
            Helpers.DataManager<MarketProduct>.Instance.InsertOrReplaceAll(ToDBMarketProduct(marketproductResponse));
        }

        /// <summary>
        /// Builds one model per response and keeps the input order. An empty list yields an empty
        /// list, which is still passed to the store.
        /// </summary>
        public static List<MarketProduct> ToDBMarketProduct(this List<MarketProductResponse> marketproductResponse)
        {
            var marketProducts = new List<MarketProduct>();
            foreach (var x in marketproductResponse)
            {
                marketProducts.Add(ToDBMarketProduct(x));
            }
            return marketProducts;
        }

        /// <summary>
        /// Takes the response's Item as the row and sets its MarketProductFiles to the response's
        /// Files. The Item's other fields are left as received.
        /// </summary>
        public static MarketProduct ToDBMarketProduct(this MarketProductResponse marketproductResponse)
        {
            var marketProducts = marketproductResponse.Item;
            marketProducts.MarketProductFiles = marketproductResponse.Files;
            return marketProducts;
        }

        #endregion MarketProduct Detail


        #region BlogsDetail

        /// <summary>
        /// Same path as the market product area: the full list is converted first, then given to
        /// the BlogModel store in one call.
        /// </summary>
        public static void InsertOrReplaceAllBlogs(List<BlogModelResponce> blogsResponse)
        {
            Helpers.DataManager<BlogModel>.Instance.InsertOrReplaceAll(ToDBBlogs(blogsResponse));
        }

        public static List<BlogModel> ToDBBlogs(this List<BlogModelResponce> blogsResponse)
        {
            var blogs = new List<BlogModel>();
            foreach (var x in blogsResponse)
            {
                blogs.Add(ToDBBlogs(x));
            }
            return blogs;
        }

        /// <summary>
        /// Sets BlogFiles from Files. A null Files value is stored as null; it is not replaced with
        /// an empty list.
        /// </summary>
        public static BlogModel ToDBBlogs(this BlogModelResponce blogsResponse)
        {
            var blogs = blogsResponse.Item;
            blogs.BlogFiles = blogsResponse.Files;
            return blogs;
        }
        #endregion BlogsDetail

        #region BlogsBookMark

        public static void InsertOrReplaceAllBlogsBookmark(List<BlogBookmarkModelResponce> blogsBookmarkResponse)
        {
            Helpers.DataManager<BlogBookmarkModel>.Instance.InsertOrReplaceAll(ToDBBlogsBookmark(blogsBookmarkResponse));
        }

        public static List<BlogBookmarkModel> ToDBBlogsBookmark(this List<BlogBookmarkModelResponce> blogsResponse)
        {
            var blogsBookmark = new List<BlogBookmarkModel>();
            foreach (var x in blogsResponse)
            {
                blogsBookmark.Add(ToDBBlogsBookmark(x));
            }
            return blogsBookmark;
        }

        /// <summary>
        /// The wrapper names its list BlogBookmarkFiles, but the list lands in the bookmark's
        /// BlogFiles property, the same property name the blog row uses.
        /// </summary>
        public static BlogBookmarkModel ToDBBlogsBookmark(this BlogBookmarkModelResponce blogsBookmarkResponse)
        {
            var blogsBookmark = blogsBookmarkResponse.Item;
            blogsBookmark.BlogFiles = blogsBookmarkResponse.BlogBookmarkFiles;
            return blogsBookmark;
        }
        #endregion BlogsBookmark

        #region NewsDetail

        public static void InsertOrReplaceAllNews(List<NewsResponse> newsResponse)
        {
            Helpers.DataManager<NewsModel>.Instance.GetAll();
            Helpers.DataManager<NewsModel>.Instance.InsertOrReplaceAll(ToDBNews(newsResponse));
            Helpers.DataManager<NewsModel>.Instance.GetAll();
        }

        /// <summary>
        /// If converting any element throws, the exception propagates before InsertOrReplaceAll
        /// runs, so the store receives none of that batch.
        /// </summary>
        public static List<NewsModel> ToDBNews(this List<NewsResponse> newsResponse)
        {
            var news = new List<NewsModel>();
            foreach (var x in newsResponse)
            {
                news.Add(ToDBNews(x));
            }
            return news;
        }

        /// <summary>
        /// News rows receive the response's Files as NewsFiles.
        /// </summary>
        public static NewsModel ToDBNews(this NewsResponse newsResponse)
        {
            var news = newsResponse.Item;
            news.NewsFiles = newsResponse.Files;
            return news;
        }
        #endregion NewsDetail

        #region Events

        /// <summary>
        /// Unlike the other entry points, this one is an extension method, so it can be called as
        /// eventsResponse.InsertOrReplaceAllEvents().
        /// </summary>
        public static void InsertOrReplaceAllEvents(this List<EventResponse> eventsResponse)
        {
            Helpers.DataManager<EventsModel>.Instance.InsertOrReplaceAll(ToDBEvents(eventsResponse));
        }

        public static List<EventsModel> ToDBEvents(this List<EventResponse> eventsResponse)
        {
            var events = new List<EventsModel>();
            foreach (var x in eventsResponse)
            {
                events.Add(ToDBEvents(x));
            }
            return events;
        }

        /// <summary>
        /// Copies two side lists: Files into EventsFiles and Member into EventsMembers. Example: a
        /// response with 2 files and 5 members gives a row carrying a 2-entry file list and a
        /// 5-entry member list.
        /// </summary>
        public static EventsModel ToDBEvents(this EventResponse eventResponse)
        {
            var events = eventResponse.Item;
            events.EventsFiles = eventResponse.Files;
            events.EventsMembers = eventResponse.Member;
            return events;
        }
        #endregion Events


        #region Products

        public static void InsertOrReplaceAllProduct(List<ProductResponce> productResponse)
        {
            Helpers.DataManager<ProductModel>.Instance.InsertOrReplaceAll(ToDBProduct(productResponse));
        }

        public static List<ProductModel> ToDBProduct(this List<ProductResponce> productResponse)
        {
            var products = new List<ProductModel>();
            foreach (var x in productResponse)
            {
                products.Add(ToDBProduct(x));
            }
            return products;
        }

        /// <summary>
        /// Products carry two side lists: attachments go into ProductFiles and content entries go
        /// into ProductContentFiles.
        /// </summary>
        public static ProductModel ToDBProduct(this ProductResponce blogsResponse)
        {
            var product = blogsResponse.Item;
            product.ProductFiles = blogsResponse.Files;
            product.ProductContentFiles = blogsResponse.Content;
            return product;
        }
        #endregion Products

        #region FAQ

        public static void InsertOrReplaceAllFAQ(List<FAQResponce> productResponse)
        {
            Helpers.DataManager<FAQModel>.Instance.InsertOrReplaceAll(ToDBFAQ(productResponse));
        }

        public static List<FAQModel> ToDBFAQ(this List<FAQResponce> productResponse)
        {
            var faqs = new List<FAQModel>();
            foreach (var x in productResponse)
            {
                faqs.Add(ToDBFAQ(x));
            }
            return faqs;
        }

        /// <summary>
        /// Sets FAQFiles from the response's Files and returns the Item.
        /// </summary>
        public static FAQModel ToDBFAQ(this FAQResponce blogsResponse)
        {
            var faq = blogsResponse.Item;
            faq.FAQFiles = blogsResponse.Files;
            return faq;
        }
        #endregion FAQ

        #region Order

        public static void InsertOrReplaceAllOrder(List<OrderResponce> orderResponse)
        {
            Helpers.DataManager<OrderModel>.Instance.InsertOrReplaceAll(ToDBOrder(orderResponse));
        }

        public static List<OrderModel> ToDBOrder(this List<OrderResponce> orderResponse)
        {
            var order = new List<OrderModel>();
            foreach (var x in orderResponse)
            {
                order.Add(ToDBOrder(x));
            }
            return order;
        }

        /// <summary>
        /// Order rows take their product lines from the response's OrderProduct into
        /// OrderProductItem.
        /// </summary>
        public static OrderModel ToDBOrder(this OrderResponce orderResponse)
        {
            var order = orderResponse.Item;
            order.OrderProductItem = orderResponse.OrderProduct;
            return order;
        }
        #endregion Order

        #region OrderList

        public static void InsertOrReplaceAllOrderList(List<OrderListResponce> orderlistResponse)
        {
            Helpers.DataManager<OrderListModel>.Instance.InsertOrReplaceAll(ToDBOrderList(orderlistResponse));
        }

        public static List<OrderListModel> ToDBOrderList(this List<OrderListResponce> orderlistResponse)
        {
            var orderlist = new List<OrderListModel>();
            foreach (var x in orderlistResponse)
            {
                orderlist.Add(ToDBOrderList(x));
            }
            return orderlist;
        }

        /// <summary>
        /// OrderListProduct is filled from the wrapper property of the same name, which is read
        /// from the JSON key OrderProduct.
        /// </summary>
        public static OrderListModel ToDBOrderList(this OrderListResponce orderlistResponse)
        {
            var orderlist = orderlistResponse.Item;
            orderlist.OrderListProduct = orderlistResponse.OrderListProduct;
            return orderlist;
        }
        #endregion OrderList

        #region Cart

        public static void InsertOrReplaceAllCart(List<CartResponce> cartResponse)
        {
            // The store is cleared first and then filled with this response's items. With an empty
            // response, nothing is inserted after the clear.
            Helpers.DataManager<CartModel>.Instance.DeleteAll();
            Helpers.DataManager<CartModel>.Instance.InsertOrReplaceAll(ToDBCart(cartResponse));
        }

        public static List<CartModel> ToDBCart(this List<CartResponce> cartResponse)
        {
            var cart = new List<CartModel>();
            foreach (var x in cartResponse)
            {
                cart.Add(ToDBCart(x));
            }
            return cart;
        }

        /// <summary>
        /// CartResponce carries a single AttachmentFiles object, not a list, so CartFiles receives
        /// one object.
        /// </summary>
        public static CartModel ToDBCart(this CartResponce cartResponse)
        {
            var cart = cartResponse.Item;
            cart.CartFiles = cartResponse.Files;
            return cart;
        }
        #endregion Cart

        #region Member Chain

        public static void InsertOrReplaceAllMemberChain(List<InviteEarnResponce> cartResponse)
        {
            // Cleared before refilling, like the cart store, so the refill starts from an emptied
            // store.
            Helpers.DataManager<InviteEarnModel>.Instance.DeleteAll();
            Helpers.DataManager<InviteEarnModel>.Instance.InsertOrReplaceAll(ToDBMemberChain(cartResponse));
        }

        public static List<InviteEarnModel> ToDBMemberChain(this List<InviteEarnResponce> cartResponse)
        {
            var chains = new List<InviteEarnModel>();
            foreach (var x in cartResponse)
            {
                chains.Add(ToDBMemberChain(x));
            }
            return chains;
        }

        /// <summary>
        /// Besides the Member list, copies the InvitationUrl string from the wrapper onto the
        /// stored record.
        /// </summary>
        public static InviteEarnModel ToDBMemberChain(this InviteEarnResponce cartResponse)
        {
            var chain = cartResponse.Item;
            chain.Members = cartResponse.Member;
            chain.InvitationUrl = cartResponse.InvitationUrl;
            return chain;
        }
        #endregion Member Chain

        #region Dealer Order

        public static void InsertOrReplaceAllDealerOrder(List<DealerOrderResponce> cartResponse)
        {
            Helpers.DataManager<DealerOrderModel>.Instance.InsertOrReplaceAll(ToDBDealerOrder(cartResponse));
        }

        public static List<DealerOrderModel> ToDBDealerOrder(this List<DealerOrderResponce> cartResponse)
        {
            var dealerOrder = new List<DealerOrderModel>();
            foreach (var x in cartResponse)
            {
                dealerOrder.Add(ToDBDealerOrder(x));
            }
            return dealerOrder;
        }

        /// <summary>
        /// Product lines arrive as OrderProduct and are stored in DealerOrderProduct.
        /// </summary>
        public static DealerOrderModel ToDBDealerOrder(this DealerOrderResponce cartResponse)
        {
            var dealerOrder = cartResponse.Item;
            dealerOrder.DealerOrderProduct = cartResponse.OrderProduct;
            return dealerOrder;
        }
        #endregion Dealer Order

        #region Dealer Cod Order

        public static void InsertOrReplaceAllDealerCodOrder(List<Models.ResponseModel.DealerCodOrderResponse> dealerCodOrderResponse)
        {
            Helpers.DataManager<DealerCodOrderList>.Instance.InsertOrReplaceAll(ToDBDealerCodOrder(dealerCodOrderResponse));
        }

        public static List<DealerCodOrderList> ToDBDealerCodOrder(this List<Models.ResponseModel.DealerCodOrderResponse> dealerCodOrderResponse)
        {
            var dealerCodOrder = new List<DealerCodOrderList>();
            foreach (var x in dealerCodOrderResponse)
            {
                dealerCodOrder.Add(ToDBDealerCodOrder(x));
            }
            return dealerCodOrder;
        }

        /// <summary>
        /// Maps the wrapper's DealerOrderProduct into the row's DealerCodOrderProduct. This area
        /// calls no DeleteAll, unlike the cart and ledger areas.
        /// </summary>
        public static DealerCodOrderList ToDBDealerCodOrder(this Models.ResponseModel.DealerCodOrderResponse dealerCodOrderResponse)
        {
            var dealerCodOrder = dealerCodOrderResponse.Item;
            dealerCodOrder.DealerCodOrderProduct = dealerCodOrderResponse.DealerOrderProduct;
            return dealerCodOrder;
        }
        #endregion Dealer Cod Order

        #region OrderInfo

        public static void InsertOrReplaceAllOrderInfo(List<OrderInfoResponce> cartResponse)
        {
            // Uses the same clear-then-fill order as the cart store.
            Helpers.DataManager<OrderInfoModel>.Instance.DeleteAll();
            Helpers.DataManager<OrderInfoModel>.Instance.InsertOrReplaceAll(ToDBOrderInfo(cartResponse));
        }

        public static List<OrderInfoModel> ToDBOrderInfo(this List<OrderInfoResponce> cartResponse)
        {
            var orderInfos = new List<OrderInfoModel>();
            foreach (var x in cartResponse)
            {
                orderInfos.Add(ToDBOrderInfo(x));
            }
            return orderInfos;
        }

        /// <summary>
        /// Like products, order info rows receive both attachments (OrderInfoFiles) and content
        /// entries (OrderInfoContentFiles).
        /// </summary>
        public static OrderInfoModel ToDBOrderInfo(this OrderInfoResponce orderinfoResponse)
        {
            var orderInfo = orderinfoResponse.Item;
            orderInfo.OrderInfoFiles = orderinfoResponse.Files;
            orderInfo.OrderInfoContentFiles = orderinfoResponse.Content;
            return orderInfo;
        }
        #endregion  OrderInfo

        #region Challan Model

        /// <summary>
        /// The name has no All suffix, but the method works like the others: the full list is
        /// converted and inserted into the ChallanModel store in one call.
        /// </summary>
        public static void InsertOrReplaceChallan(List<ChallanModelResponce> blogsResponse)
        {
            Helpers.DataManager<ChallanModel>.Instance.InsertOrReplaceAll(ToDBChallan(blogsResponse));
        }

        public static List<ChallanModel> ToDBChallan(this List<ChallanModelResponce> challanResponse)
        {
            var challanItem = new List<ChallanModel>();
            foreach (var x in challanResponse)
            {
                challanItem.Add(ToDBChallan(x));
            }
            return challanItem;
        }

        /// <summary>
        /// Challan attachments go into ContentFiles rather than a property named after files.
        /// </summary>
        public static ChallanModel ToDBChallan(this ChallanModelResponce challanResponse)
        {
            var challan = challanResponse.Item;
            challan.ContentFiles = challanResponse.Files;
            return challan;
        }
        #endregion Challan Model

        #region Cash On Delivery Model

        public static void InsertOrReplaceAllCODTransaction(List<CODTransactionResponce> blogsResponse)
        {
            Helpers.DataManager<CODTransactionModel>.Instance.InsertOrReplaceAll(ToDBCODTransaction(blogsResponse));
        }

        public static List<CODTransactionModel> ToDBCODTransaction(this List<CODTransactionResponce> blogsResponse)
        {
            var transactions = new List<CODTransactionModel>();
            foreach (var x in blogsResponse)
            {
                transactions.Add(ToDBCODTransaction(x));
            }
            return transactions;
        }

        /// <summary>
        /// Copies the CODItem list of the same name onto the transaction row.
        /// </summary>
        public static CODTransactionModel ToDBCODTransaction(this CODTransactionResponce blogsResponse)
        {
            var transaction = blogsResponse.Item;
            transaction.CODItem = blogsResponse.CODItem;
            return transaction;
        }
        #endregion Cash On Delivery Model

        #region Ladger Report

        public static void InsertOrReplaceAllLedgerReport(List<Model.ResponseModel.LedgerReportResponse> blogsResponse)
        {
            // Cleared first, so the ledger store is rebuilt from this response alone.
            Helpers.DataManager<LedgerReportModel>.Instance.DeleteAll();
            Helpers.DataManager<LedgerReportModel>.Instance.InsertOrReplaceAll(ToDBLedgerReport(blogsResponse));
        }

        public static List<LedgerReportModel> ToDBLedgerReport(this List<Model.ResponseModel.LedgerReportResponse> blogsResponse)
        {
            var ledgerReports = new List<LedgerReportModel>();
            foreach (var x in blogsResponse){
                ledgerReports.Add(ToDBLedgerReport(x));
            }
            return ledgerReports;
        }

        /// <summary>
        /// This is the only conversion here that checks for nulls. A missing Item becomes a new
        /// LedgerReportModel, and missing item lists become empty lists, so the returned row always
        /// has both lists set. Example: Item null, DealerCodOrderItem with 2 entries and
        /// CODTransactionItem null give a new report holding those 2 entries and an empty COD
        /// transaction list.
        /// </summary>
        public static LedgerReportModel ToDBLedgerReport(this Model.ResponseModel.LedgerReportResponse ladgerResponse)
        {
            var Report = ladgerResponse.Item != null ? ladgerResponse.Item : new LedgerReportModel();
            var dealerOrderItem = ladgerResponse.DealerCodOrderItem != null ? ladgerResponse.DealerCodOrderItem : new List<DealerCodOrderItem>();
            var codOrderItem = ladgerResponse.CODTransactionItem != null ? ladgerResponse.CODTransactionItem : new List<CODTransactionItem>();
            Report.DealerCodOrderItem = dealerOrderItem;
            Report.CODTransactionItem = codOrderItem;
            return Report;
        }
        #endregion Ladger Report
    }
}
