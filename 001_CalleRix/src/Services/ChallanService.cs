/*
 * Reads generated challans page by page and records an uploaded challan file. GetData follows the
 * offset/limit paging used by the other services: on a FirstTime call it adds the oldest stored
 * ChallanDate as earlierThan, and it converts results with ToDBChallan. UploadChallan posts the
 * file link for one challan and, on Success, deletes that challan's local row before returning the
 * converted response.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Model.ResponseModel;
using CalleRix.Utilities.Extensions;
namespace CalleRix.Services
{
    public class ChallanService : BaseService<ChallanModel>
    {
        public override string ServiceName { get { return "GenerateChallan"; } }

        public async Task<ServiceResult<List<ChallanModel>>> GetData(APIGetType aPIGetType)
        {
            ServiceResult<List<ChallanModel>> response = null;
            try
            {
                string additionalPath = string.Format("?offset={0}&limit={1}", 0, 30);
                // Only FirstTime consults the store. The Count check keeps Min away from an empty
                // list, where it would throw.
                if (aPIGetType == APIGetType.FirstTime)
                {
                    var dbChallans = DataManager<ChallanModel>.Instance.GetAll().ToList();
                    if (dbChallans != null && dbChallans.Count > 0)
                    {
                        var minDate = dbChallans.Min(x => x.ChallanDate).ToLocalDateStringFormat();
                        additionalPath = string.Format("?offset={0}&limit={1}&earlierThan={2}", 0, 30, minDate);
                    }
                }
                var serviceResult = await GetAsync<ChallanModelResponce>(aPIGetType, additionalPath, true);
                if (serviceResult != null)
                {
                    if (serviceResult.Status == StatusType.Success)
                    {
                        response = new ServiceResult<List<ChallanModel>>
                        {
                            Status = StatusType.Success,
                            Result = Model.ConvertResponseToDBModel.ToDBChallan(serviceResult.Result)
                        };
                    }
                    else
                    {
                        response = new ServiceResult<List<ChallanModel>> { Status = serviceResult.Status, ErrorMessage = serviceResult.ErrorMessage };
                    }
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<ChallanModel>>() { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return response;
        }

        /// <summary>
        /// Returns null, not a failed result, when PostAsync returns null or a non-success status.
        /// Callers therefore see null in those cases and a Failed result only when something
        /// throws.
        /// </summary>
        public async Task<ServiceResult<List<ChallanModel>>> UploadChallan(int GenerateChallanId, string FileUrl)
        {
            ServiceResult<List<ChallanModel>> objChallanUpload = null;
            try
            {
                // This path names the GenerateChallan controller itself. It goes to PostAsync with
                // an empty second argument, and all data travels in the query.
                string strQuery = String.Format("GenerateChallan/UpdateChallan?GenerateChallanId={0}&FileUrl={1}", GenerateChallanId, FileUrl);
                var serviceResult = await PostAsync<ServiceResult<List<ChallanModelResponce>>>(strQuery, string.Empty);
                if (serviceResult != null)
                {
                    if (serviceResult.Status == StatusType.Success)
                    {
                        // The local row is removed by id before conversion. If ToDBChallan then
                        // throws, the deletion has already happened and the catch reports Failed.
                        DataManager<ChallanModel>.Instance.DeleteById(GenerateChallanId);
                        objChallanUpload = new ServiceResult<List<ChallanModel>>()
                        {
                            Status = StatusType.Success,
                            Result = Model.ConvertResponseToDBModel.ToDBChallan(serviceResult.Result),

                        };
                    }

                }
            }
            catch (Exception ex)
            {
                objChallanUpload = new ServiceResult<List<ChallanModel>>() { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }

            return objChallanUpload;
        }


    }
}
