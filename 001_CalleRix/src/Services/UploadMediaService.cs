/*
 * Uploads media metadata: serializes the request model and posts it through SaveOrUpdateAsync with
 * an empty path suffix, so the request targets the UploadMedia service name alone. The helper's
 * result is returned unchanged, and only a thrown exception is turned into a Failed ServiceResult
 * carrying the message.
 */
using System;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;

namespace CalleRix.Services
{
    public class UploadMediaService : BaseService<UploadMediaModel>
    {
        public override string ServiceName => "UploadMedia";

        public async Task<ServiceResult<UploadMediaModel>> SaveOrUpdateData(MediaRequestModel requestModel)
        {
            ServiceResult<UploadMediaModel> response = null;
            try
            {
                var _params = requestModel.Serialize();
                response = await base.SaveOrUpdateAsync<UploadMediaModel>(_params, "");
            }
            catch (Exception ex)
            {
                response = new ServiceResult<UploadMediaModel>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }
    }
}
