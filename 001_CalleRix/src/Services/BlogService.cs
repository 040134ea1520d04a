/*
 * Wraps the Blog endpoints: it fetches pages of blogs, comments and bookmarks, posts comments, and
 * toggles likes and bookmarks. Each list method builds a query with offset 0 and limit 30. Most of
 * them, when called with APIGetType.FirstTime and matching rows already in the local DataManager
 * store, also add an earlierThan value taken from the oldest stored date. Write methods go through
 * SaveOrUpdateAsync and touch the local store only after a Success status. Each method catches any
 * exception and returns it as a Failed ServiceResult carrying the exception message.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;
using CalleRix.Model;
using CalleRix.Model.ResponseModel;
namespace CalleRix.Services
{
    public class BlogService : BaseService<BlogModel>
    {
        public override string ServiceName { get { return "Blog"; } }

        /// <summary>
        /// Returns blogs converted to local BlogModel rows by ToDBBlogs, or the status and message
        /// of a call that did not succeed. The result stays null when GetAsync returns null, since
        /// neither branch below then runs.
        /// </summary>
        public async Task<ServiceResult<List<BlogModel>>> GetData(APIGetType aPIGetType)
        {
            ServiceResult<List<BlogModel>> response = null;
            try
            {
                // Default request for the first 30 items from offset 0. It is sent unchanged for
                // any APIGetType other than FirstTime, or when nothing is stored yet.
                string additionalPath = string.Format("?offset={0}&limit={1}", 0, 30);
                if (aPIGetType == APIGetType.FirstTime)
                {
                    var dbBlogData = DataManager<BlogModel>.Instance.GetAll().ToList();
                    // The Count check matters because Min throws on an empty sequence. Example:
                    // with stored blogs dated on two different days, the earlier day, formatted by
                    // ToLocalDateStringFormat, becomes earlierThan while offset stays 0.
                    if (dbBlogData != null && dbBlogData.Count > 0)
                    {
                        var minDate = dbBlogData.Min(x => x.Date).ToLocalDateStringFormat();
                        additionalPath = string.Format("?offset={0}&limit={1}&earlierThan={2}", 0, 30, minDate);
                    }
                }
                var serviceResult = await GetAsync<BlogModelResponce>(aPIGetType, additionalPath, true);
                if (serviceResult != null)
                {
                    if (serviceResult.Status == StatusType.Success)
                    {
                        response = new ServiceResult<List<BlogModel>>
                        {
                            Status = StatusType.Success,
                            Result = Model.ConvertResponseToDBModel.ToDBBlogs(serviceResult.Result)
                        };
                    }
                    else
                    {
                        // Passes on the service's own non-success status and message rather than
                        // forcing Failed.
                        response = new ServiceResult<List<BlogModel>> { Status = serviceResult.Status, ErrorMessage = serviceResult.ErrorMessage };
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the local store, the request or the conversion ends here as a
                // Failed result.
                response = new ServiceResult<List<BlogModel>>(){ Status = StatusType.Failed, ErrorMessage = ex?.Message};
            }
            return response;
        }

        /// <summary>
        /// Sets one blog's bookmark flag on the server, then copies it onto the stored BlogModel
        /// row. The local row changes only when the server reports Success and the blog is already
        /// stored; a missing row is not created. The returned result is the server's, so it reads
        /// Success even when no local row existed.
        /// </summary>
        public async Task<ServiceResult<bool>> BlogBookmark(int BlogId, bool IsBookMark)
        {
            ServiceResult<bool> response;
            try
            {
                var strParam = String.Format
                    ("/BookMark?BlogId={0}&IsBookMark={1}", BlogId, IsBookMark);

                response = await SaveOrUpdateAsync<bool>(string.Empty, strParam);
                if (response != null && response.Status == StatusType.Success)
                {
                    var dbBlogData = DataManager<BlogModel>.Instance.GetAll().Where(x => x.BlogId.Equals(BlogId)).FirstOrDefault();
                    if (dbBlogData != null)
                    {
                        dbBlogData.IsBookmark = IsBookMark;
                        DataManager<BlogModel>.Instance.InsertOrReplace(dbBlogData);
                    }
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<bool>() { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }

            return response;
        }

        /// <summary>
        /// Sends a like or unlike and returns the server's list of blog responses. That list is
        /// written to the local store through InsertOrReplaceAllBlogs only when the liked blog is
        /// already stored. The lookup below serves only as that gate, and the row it finds is not
        /// used otherwise.
        /// </summary>
        public async Task<ServiceResult<List<BlogModelResponce>>> BlogLike(int BlogId, bool IsLike)
        {
            ServiceResult<List<BlogModelResponce>> response;
            try
            {
                var strParam = String.Format
                    ("/BlogLike?BlogId={0}&islike={1}", BlogId, IsLike);

                response = await SaveOrUpdateAsync<List<BlogModelResponce>>(string.Empty, strParam);
                if (response != null && response.Status == StatusType.Success)
                {
                    var dbBlogData = DataManager<BlogModel>.Instance.GetAll().Where(x => x.BlogId.Equals(BlogId)).FirstOrDefault();
                    if (dbBlogData != null)
                    {
                        ConvertResponseToDBModel.InsertOrReplaceAllBlogs(response.Result);
                    }
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<BlogModelResponce>>() { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }

            return response;
        }

        /// <summary>
        /// Pages the comments of one blog. The FirstTime cursor is the oldest CommentedDate among
        /// stored comments of this BlogId only, so comments on other blogs never move it. The
        /// service result is passed through unconverted, and the method returns null when GetAsync
        /// returns null.
        /// </summary>
        public async Task<ServiceResult<List<BlogCommentModel>>> GetBlogCommentList(APIGetType aPIGetType, int BlogId)
        {
            ServiceResult<List<BlogCommentModel>> response = null;
            try
            {

                string additionalPath = string.Format("/BlogCommentList?offset={0}&limit={1}&id={2}", 0, 30, BlogId);
                if (aPIGetType == APIGetType.FirstTime)
                {
                    var dbComments = DataManager<BlogCommentModel>.Instance.GetAll().Where(x => x.BlogId == BlogId).ToList();
                    if (dbComments != null && dbComments.Count > 0)
                    {
                        var minDate = dbComments.Min(x => x.CommentedDate).ToLocalDateStringFormat();
                        additionalPath = string.Format("/BlogCommentList?offset={0}&limit={1}&id={2}&earlierThan={3}", 0, 30, BlogId, minDate);
                    }
                }
                var serviceResult = await GetAsync<BlogCommentModel>(aPIGetType, additionalPath, true);
                if (serviceResult != null)
                {
                    if (serviceResult.Status == StatusType.Success)
                    {
                        response = new ServiceResult<List<BlogCommentModel>>
                        {
                            Status = StatusType.Success,
                            Result = serviceResult.Result
                        };
                    }
                    else
                    {
                        response = new ServiceResult<List<BlogCommentModel>> { Status = serviceResult.Status, ErrorMessage = serviceResult.ErrorMessage };
                    }
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<BlogCommentModel>>() { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return response;
        }

        /// <summary>
        /// Posts a new comment, sending 0 as BlogCommentId. On Success with a non-null result, the
        /// returned comment is inserted locally, then GetData(FirstTime) is awaited and its result
        /// discarded. The caller gets only the post's result, and a failed refresh does not surface
        /// because GetData catches its own exceptions.
        /// </summary>
        public async Task<ServiceResult<BlogCommentModel>> PostBlogComment(int BlogId, string Comment)
        {
            ServiceResult<BlogCommentModel> objUserModel;
            try
            {
                // EscapeDataString keeps characters such as &, = or spaces in the comment from
                // splitting the query. A null Comment makes it throw ArgumentNullException, which
                // the catch turns into Failed.
                var strParam = String.Format
                    ("/PostComment?BlogCommentId={0}&BlogId={1}&Comment={2}", 0, BlogId, Uri.EscapeDataString(Comment));

                objUserModel = await SaveOrUpdateAsync<BlogCommentModel>(string.Empty, strParam);
                if (objUserModel != null)
                {
                    if (objUserModel.Status == StatusType.Success && objUserModel.Result != null)
                    {
                        DataManager<BlogCommentModel>.Instance.Insert(objUserModel.Result);
                        await GetData(Helpers.APIGetType.FirstTime);
                    }
                }
            }
            catch (Exception ex)
            {
                objUserModel = new ServiceResult<BlogCommentModel>() { Status = StatusType.Failed, ErrorMessage = ex?.Message};
            }

            return objUserModel;
        }

        /// <summary>
        /// Fetches bookmarked blogs, always as the first 30 from offset 0. Unlike the other list
        /// methods, it never reads the local store to add earlierThan, and the result is passed
        /// through unconverted.
        /// </summary>
        public async Task<ServiceResult<List<BlogBookmarkModel>>> GetBlogBookmarkList(APIGetType aPIGetType)
        {
            ServiceResult<List<BlogBookmarkModel>> response = null;
            try
            {
                string additionalPath = string.Format("/BookMarkList?offset={0}&limit={1}", 0, 30);
                var serviceResult = await GetAsync<BlogBookmarkModel>(aPIGetType, additionalPath, true);
                if (serviceResult != null)
                {
                    if (serviceResult.Status == StatusType.Success)
                    {
                        response = new ServiceResult<List<BlogBookmarkModel>>
                        {
                            Status = StatusType.Success,
                            Result = serviceResult.Result
                        };
                    }
                    else
                    {
                        response = new ServiceResult<List<BlogBookmarkModel>> { Status = serviceResult.Status, ErrorMessage = serviceResult.ErrorMessage };
                    }
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<BlogBookmarkModel>>() { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return response;
        }

        /// <summary>
        /// Makes the same /BookMark call as BlogBookmark, but copies the flag onto the stored
        /// BlogBookmarkModel row instead of the BlogModel row. As there, nothing changes locally
        /// unless the server reports Success and the row already exists.
        /// </summary>
        public async Task<ServiceResult<bool>> BlogBookmarkList(int BlogId, bool IsBookMark)
        {
            ServiceResult<bool> response;
            try
            {
                var strParam = String.Format
                    ("/BookMark?BlogId={0}&IsBookMark={1}", BlogId, IsBookMark);

                response = await SaveOrUpdateAsync<bool>(string.Empty, strParam);
                if (response != null && response.Status == StatusType.Success)
                {
                    var dbBlogData = DataManager<BlogBookmarkModel>.Instance.GetAll().Where(x => x.BlogId.Equals(BlogId)).FirstOrDefault();
                    if (dbBlogData != null)
                    {
                        dbBlogData.IsBookmark = IsBookMark;
                        DataManager<BlogBookmarkModel>.Instance.InsertOrReplace(dbBlogData);
                    }
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<bool>() { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }

            return response;
        }

        /// <summary>
        /// Makes the same /BlogLike call as BlogLike, but types the response as
        /// BlogBookmarkModelResponce items and writes them through InsertOrReplaceAllBlogsBookmark.
        /// That write is gated on the blog already existing in the BlogBookmarkModel store.
        /// </summary>
        public async Task<ServiceResult<List<BlogBookmarkModelResponce>>> BlogLikeList(int BlogId, bool IsLike)
        {
            ServiceResult<List<BlogBookmarkModelResponce>> response;
            try
            {
                var strParam = String.Format
                    ("/BlogLike?BlogId={0}&islike={1}", BlogId, IsLike);

                response = await SaveOrUpdateAsync<List<BlogBookmarkModelResponce>>(string.Empty, strParam);
                if (response != null && response.Status == StatusType.Success)
                {
                    var dbBlogData = DataManager<BlogBookmarkModel>.Instance.GetAll().Where(x => x.BlogId.Equals(BlogId)).FirstOrDefault();
                    if (dbBlogData != null)
                    {
                        ConvertResponseToDBModel.InsertOrReplaceAllBlogsBookmark(response.Result);
                    }
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<BlogBookmarkModelResponce>>() { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }

            return response;
        }
    }
}
