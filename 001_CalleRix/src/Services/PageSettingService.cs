/*
 * Fetches page content settings from the backend in one GET of "/GetContent?offset=0&limit=30" and
 * passes the returned list through without conversion. A thrown exception becomes a Failed
 * ServiceResult with its message.
 */
using System;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;

namespace CalleRix.Services
{
    public class PageSettingService : BaseService<PageSettingModel>
    {
        public override string ServiceName => "PageSetting";

        /// <summary>
        /// The offset and limit are fixed, so aPIGetType only reaches GetAsync and never changes
        /// the query. A null result or non-Success status leaves response null, so callers can
        /// receive null instead of a Failed result.
        /// </summary>
        public async Task<ServiceResult<System.Collections.Generic.List<PageSettingModel>>> GetData(APIGetType aPIGetType)
        {
            ServiceResult<System.Collections.Generic.List<PageSettingModel>> response = null;
            try
            {
                int offset = 0, limit = 30;
                var additionalParam = string.Format("/GetContent?offset={0}&limit={1}", offset, limit);
                var result = await this.GetAsync<PageSettingModel>(aPIGetType, additionalParam);

                if (result != null && result.Status == StatusType.Success)
                {
                    response = new ServiceResult<System.Collections.Generic.List<PageSettingModel>>
                    {
                        Status = StatusType.Success,
                        Result = result.Result
                    };
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<System.Collections.Generic.List<PageSettingModel>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }
    }
}
