/*
 * Reads and updates news articles, likes, bookmarks and comments through the inherited GetAsync
 * and SaveOrUpdateAsync calls. After successful writes it keeps the DataManager caches of
 * NewsModel and NewsCommentModel in step. List loads use offset 0 and limit 30, and on a FirstTime
 * load the article and comment lists narrow to items older than the earliest cached date.
 * Bookmarking patches the cached article, liking writes back the articles the server returns, and
 * posting a comment caches it and then reloads the news list through GetData.
 */
using CalleRix.Helpers;
using CalleRix.Model;
using CalleRix.Model.ResponseModel;
using CalleRix.Models;
using CalleRix.Utilities;
using CalleRix.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalleRix.Services
{
    public class NewsService : BaseService<NewsModel>
    {
        public override string ServiceName => "News";

        /// <summary>
        /// Getting from Service with passing APIGetType which will manage to get data from Online/Offline
        /// </summary>
        /// <param name="aPIGetType"></param>
        /// <returns></returns>
        public async Task<ServiceResult<List<NewsModel>>> GetData(APIGetType aPIGetType)
        {
            ServiceResult<List<NewsModel>> response = null;
            try
            {
                // Default query is the first 30 articles, used when the load is not FirstTime or
                // nothing is cached yet.
                string param = $"?offset={0}&limit={30}";

                if (aPIGetType == APIGetType.FirstTime)
                {
                    var cachedNews = DataManager<NewsModel>.Instance.GetAll().ToList();
                    // With cached articles, only items earlier than the oldest cached Date are
                    // requested, so paging continues backwards from what is stored. For example,
                    // cached dates of the 10th and the 12th give earlierThan for the 10th.
                    if (cachedNews != null && cachedNews.Count > 0)
                    {
                        string minDate = cachedNews.Min(x => x.Date).ToLocalDateStringFormat();
                        param = $"?offset={0}&limit={30}&earlierThan={minDate}";
                    }
                }
                var serviceResult = await GetAsync<NewsResponse>(aPIGetType, param, IsLocalStorage: true);
                // A null or non-Success reply leaves response null; a success is mapped from
                // NewsResponse into NewsModel rows with ToDBNews.
                if (serviceResult != null && serviceResult.Status == StatusType.Success)
                {
                    response = new ServiceResult<List<NewsModel>>
                    {
                        Status = StatusType.Success,
                        Result = serviceResult.Result.ToDBNews()
                    };
                }
            }
            catch (Exception ex)
            {             
                response = new ServiceResult<List<NewsModel>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }


        /// <summary>
        /// News Bookmark
        /// </summary>
        /// <param name="NewsId"></param>
        /// <param name="IsNewsBookMark"></param>
        /// <returns></returns>
        public async Task<ServiceResult<bool>> NewsBookmark(int NewsId, bool IsNewsBookMark)
        {
            ServiceResult<bool> response = null;
            try
            {
                // NewsId and the bookmark flag go in the query, with the bool written as True or
                // False.
                string param = $"/BookMark?NewsId={ NewsId}&IsBookMark={IsNewsBookMark}";

                response = await SaveOrUpdateAsync<bool>(payload: string.Empty, Query: param);

                // The cached article is updated only after the server accepts the change, so the
                // local flag follows the server. If the article is not cached, nothing local
                // changes.
                if (response != null && response.Status == StatusType.Success)
                {
                    var model = DataManager<NewsModel>.Instance.GetAll().Where(x => x.NewsId.Equals(NewsId)).FirstOrDefault();
                    if (model != null)
                    {
                        model.IsBookmark = IsNewsBookMark;
                        // InsertOrReplace writes the modified row back in place of the cached one.
                        DataManager<NewsModel>.Instance.InsertOrReplace(model);
                    }
                }
             }
            catch (Exception ex)
            {
               
                response = new ServiceResult<bool>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }

        /// <summary>
        /// News Like
        /// </summary>
        /// <param name="NewsId"></param>
        /// <param name="IsNewsLike"></param>
        /// <returns></returns>
        public async Task<ServiceResult<List<NewsResponse>>> NewsLike(int NewsId, bool IsNewsLike)
        {
            ServiceResult<List<NewsResponse>> response = null;            
            try
            {                
                string param = $"/NewsLike?NewsId={ NewsId}&islike={IsNewsLike}";

                response = await SaveOrUpdateAsync<List<NewsResponse>>(payload: string.Empty, Query: param);

                // The local article is looked up only to decide whether to write. When it is
                // cached, every article in the reply is written to the cache through
                // InsertOrReplaceAllNews, not just the liked one.
                if (response != null && response.Status == StatusType.Success)
                {
                    var model = DataManager<NewsModel>.Instance.GetAll().Where(x => x.NewsId.Equals(NewsId)).FirstOrDefault();
                    if (model != null)
                    {
                        ConvertResponseToDBModel.InsertOrReplaceAllNews(response.Result);
                    }
                }
            }
            catch (Exception ex)
            {              
                response = new ServiceResult<List<NewsResponse>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
            
        }


        /// <summary>
        /// News Comment List
        /// </summary>
        /// <param name="aPIGetType"></param>
        /// <param name="NewsId"></param>
        /// <returns></returns>
        public async Task<ServiceResult<List<NewsCommentModel>>> GetNewsCommentList(APIGetType aPIGetType, int NewsId)
        {
            ServiceResult<List<NewsCommentModel>> response = null;
            try
            {
                string param = $"/NewsCommentList?offset={0}&limit={30}&id={ NewsId}";

                if (aPIGetType == APIGetType.FirstTime)
                {
                    // The cache is filtered by NewsId, so the earlierThan date comes from this
                    // article's comments only and not from comments on other news.
                    var cachedComments = DataManager<NewsCommentModel>.Instance.GetAll().Where(x => x.NewsId.Equals(NewsId)).ToList();
                    if (cachedComments != null && cachedComments.Count > 0)
                    {
                        string minDate = cachedComments.Min(x => x.CommentedDate).ToLocalDateStringFormat();
                        param = $"/NewsCommentList?offset={0}&limit={30}&id={ NewsId}&earlierThan={minDate}";
                    }
                }

                var serviceResult = await GetAsync<NewsCommentModel>(aPIGetType, param, IsLocalStorage: true);
                // A null or non-Success reply leaves response null; unlike GetData, the result is
                // returned without any conversion.
                if (serviceResult != null && serviceResult.Status == StatusType.Success)
                {
                    response = new ServiceResult<List<NewsCommentModel>>
                    {
                        Status = StatusType.Success,
                        Result = serviceResult.Result
                    };
                }
            }
            catch (Exception ex)
            {
             
                response = new ServiceResult<List<NewsCommentModel>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }


        /// <summary>
        /// Post News Comment
        /// </summary>
        /// <param name="NewsId"></param>
        /// <param name="Comment"></param>
        /// <returns></returns>
        public async Task<ServiceResult<NewsCommentModel>> PostNewsComment(int NewsId, string Comment)
        {
            ServiceResult<NewsCommentModel> objUserModel = null;            
            try
            {                
                // Uri.EscapeDataString percent-encodes the comment so spaces, '&' or '=' in user
                // text cannot split the query or add parameters; for example, 'a&b' is sent as
                // 'a%26b'. NewsCommentId is sent as 0.
                string param = $"/PostComment?NewsCommentId={0}&NewsId={ NewsId}&Comment={Uri.EscapeDataString(Comment)}";

                objUserModel = await SaveOrUpdateAsync<NewsCommentModel>(payload: string.Empty, Query: param);

                if (objUserModel != null && objUserModel.Status == StatusType.Success)
                {
                    // Both cache steps run only when the server returned a comment object. The new
                    // comment is inserted first, then the news list is reloaded.
                    if (objUserModel.Result != null)
                    {
                        DataManager<NewsCommentModel>.Instance.Insert(objUserModel.Result);
                        // GetData reloads news articles with FirstTime, not comments, and its
                        // result is not used here.
                        await GetData(APIGetType.FirstTime);
                    }
                }
               
            }
            catch (Exception ex)
            {             
                objUserModel = new ServiceResult<NewsCommentModel>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return objUserModel;
        }

        /// <summary>
        /// News Bookmark List
        /// </summary>
        /// <param name="aPIGetType"></param>
        /// <returns></returns>
        public async Task<ServiceResult<List<NewsBookmarkModel>>> GetNewsBookmarkList(APIGetType aPIGetType)
        {
            ServiceResult<List<NewsBookmarkModel>> response = null;
            try
            {
                // The bookmark list always asks for the first 30 items; no earlierThan filter is
                // built from the cache.
                string param = $"/BookMarkList?offset={0}&limit={30}";

                var serviceResult = await GetAsync<NewsBookmarkModel>(aPIGetType, param, IsLocalStorage: true);
                if (serviceResult != null && serviceResult.Status == StatusType.Success)
                {
                    response = new ServiceResult<List<NewsBookmarkModel>>
                    {
                        Status = StatusType.Success,
                        Result = serviceResult.Result
                    };
                }
            }
            catch (Exception ex)
            {             
                response = new ServiceResult<List<NewsBookmarkModel>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }
    }

}
