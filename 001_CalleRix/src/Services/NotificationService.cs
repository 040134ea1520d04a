/*
 * Fetches the notification list filtered by read state, and marks a single notification by its
 * reference id. GetData clears the cached NotificationListModel rows before each fetch, then
 * passes the query to the inherited GetAsync with local storage on. UpdateNotificationStatus sends
 * its change as a GET through the uri overload and returns the server's ServiceResult as is.
 */
using CalleRix.Helpers;
using CalleRix.Model.ResponseModel;
using CalleRix.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalleRix.Services
{
    public class NotificationService : BaseService<NotificationListModel>
    {
        public override string ServiceName => "";

        /// <summary>
        /// Getting from Service with passing APIGetType which will manage to get data from Online/Offline
        /// </summary>
        /// <param name="aPIGetType"></param>
        /// <param name="IsRead"></param>
        /// <returns></returns>
        public async Task<ServiceResult<List<NotificationListModel>>> GetData(APIGetType aPIGetType,bool IsRead)
        {
            ServiceResult<List<NotificationListModel>> response = null;
            try
            {             
                // IsRead is written as True or False; for example, asking for unread gives
                // GetNotificationList?offset=0&limit=30&IsRead=False.
                string param = $"GetNotificationList?offset={0}&limit={30}&IsRead={IsRead}";

                // The cache is emptied before the request, so rows from an earlier read or unread
                // fetch do not remain. If the fetch then fails or throws, the cache stays empty.
                DataManager<NotificationListModel>.Instance.DeleteAll();
                var serviceResult = await GetAsync<NotificationListModel>(aPIGetType, param, IsLocalStorage: true);
                // A null or non-Success reply leaves response null; an exception becomes a Failed
                // result.
                if (serviceResult != null && serviceResult.Status == StatusType.Success)
                {
                    response = new ServiceResult<List<NotificationListModel>>
                    {
                        Status = StatusType.Success,
                        Result = serviceResult.Result


                    };
                }
            }
            catch (Exception ex)
            {               
                response = new ServiceResult<List<NotificationListModel>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }

        public async Task<ServiceResult<bool>> UpdateNotificationStatus(string refId)
        {
            ServiceResult<bool> response = null;
            try
            {
                // refId is placed into the query exactly as given.
                string param = $"UpdateNotificationStatus?refId={refId}";
                response = await GetAsync<ServiceResult<bool>>(uri: param);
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

    }


}
