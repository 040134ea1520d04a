/*
 * Uploads a local file as multipart form data by calling RestSharp directly rather than a
 * base-class helper. The URL joins Configuration.BaseUrl, the "UploadFiles" service name and a
 * DriveToUpload query value.
 */
using System;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;
using RestSharp;

namespace CalleRix.Services
{
    public class UploadVideoService : BaseService<UploadVieoModel>
    {
        public override string ServiceName => "UploadFiles";

        /// <summary>
        /// AddFile reads the file at FileUrl from the device and attaches it under an empty
        /// form-field name. The response body is deserialized into UploadVieoModel, and any
        /// exception from building, sending or parsing becomes IsSuccess false with the message.
        /// </summary>
        public async Task<UploadVieoModel> SaveOrUpdateVideoData(string DriveToSave, string FileUrl)
        {
            UploadVieoModel response = null;
            try
            {
                var driveName = string.Format("?DriveToUpload={0}", DriveToSave);


                var client = new RestClient(Configuration.BaseUrl + this.ServiceName + driveName);
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "multipart/form-data");
                request.AddFile("", FileUrl);
                var resp = await client.ExecuteAsync(request);
                response = resp.Content.Deserialize<UploadVieoModel>();

            }
            catch (Exception ex)
            {
                response = new UploadVieoModel
                {
                    IsSuccess = false,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }
    }
}
