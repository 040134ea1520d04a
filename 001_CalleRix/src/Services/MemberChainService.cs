/*
 * Calls the member chain endpoints: listing chain members, creating a chain, inviting a member by
 * mobile number, redeeming a gift and checking the purchased product count. Each method wraps one
 * inherited call, GetAsync for reads or SaveOrUpdateAsync for writes. Any exception inside its try
 * becomes a Failed ServiceResult carrying the message. Only GetData goes through local storage.
 * The write calls send their values in the query with an empty payload, except GiftRedeem, which
 * sends the serialized request as the body.
 */
using CalleRix.Helpers;
using CalleRix.Model;
using CalleRix.Model.ResponseModel;
using CalleRix.Models;
using CalleRix.Models.RequestModel;
using CalleRix.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalleRix.Services
{
    public class MemberChainService : BaseService<InviteEarnModel>
    {
        public override string ServiceName => "MemberChain";

        /// <summary>
        /// Getting from Service with passing APIGetType which will manage to get data from Online/Offline
        /// </summary>
        /// <param name="aPIGetType"></param>
        /// <returns></returns>
        public async Task<ServiceResult<List<InviteEarnModel>>> GetData(APIGetType aPIGetType)
        {
            ServiceResult<List<InviteEarnModel>> response = null;
            try
            {                
                // Requests the first 30 entries of UserChainInfo; unlike the market and news
                // lists, no earlierThan filter is added to the query on a FirstTime load.
                string param = $"/UserChainInfo?offset={0}&limit={30}";

                if (aPIGetType == APIGetType.FirstTime)
                {
                    var existingInviteEarn = DataManager<InviteEarnModel>.Instance.GetAll().ToList();
                }
                var serviceResult = await GetAsync<InviteEarnResponce>(aPIGetType, param, IsLocalStorage: true);
                // A null or non-Success reply leaves response null, so callers must handle a null
                // return as well as a Failed one; a success is mapped with ToDBMemberChain.
                if (serviceResult != null && serviceResult.Status == StatusType.Success)
                {
                    response = new ServiceResult<List<InviteEarnModel>>
                    {
                        Status = StatusType.Success,
                        Result = serviceResult.Result.ToDBMemberChain()
                    };
                }
            }
            catch (Exception ex)
            {                
                response = new ServiceResult<List<InviteEarnModel>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }

        public async Task<ServiceResult<ChainResponce>> CreateChain( string ChainName)
        {
            ServiceResult<ChainResponce> response = null;
            try
            {
                var random = new Random();                
                // Builds a 10-character chain code. Enumerable.Repeat yields the 36-character
                // alphabet ten times, and each copy contributes one character at a random index
                // from 0 to 35. A new Random is created on each call.
                string ChainCode=new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", 10)
                  .Select(s => s[random.Next(s.Length)]).ToArray());
                // chainId is sent as 0 together with the given name and the generated code, and
                // the server's reply comes back as the ChainResponce result.
                string param = $"/CreateChain?chainId={0}&chainName={ChainName}&chainCode={ChainCode}";

                response = await SaveOrUpdateAsync<ChainResponce>(payload: string.Empty, Query: param);
                  
            }
            catch (Exception ex)
            {
                response = new ServiceResult<ChainResponce>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }

        public async Task<ServiceResult<string>> InviteMember(int ChainId, string MobileNumber)
        {
            ServiceResult<string> response = null;
            try
            {
                // Chain id and mobile number travel only in the query string; the string result
                // from SaveOrUpdateAsync is returned unchanged.
                string param = $"/InviteMember?chainId={ChainId}&Mobile={MobileNumber}";

                response = await SaveOrUpdateAsync<string>(payload: string.Empty, Query: param);

            }
            catch (Exception ex)
            {
                response = new ServiceResult<string>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }

        public async Task<ServiceResult<bool>> GiftRedeem(GiftRedeemRequestModel request)
        {
            ServiceResult<bool> response = null;
            try
            {
                
                // The request object is serialized into the payload and sent to GiftRedeemRequest,
                // with the bool result passed straight back.
                response = await SaveOrUpdateAsync<bool>(payload: request.Serialize(), Query: "GiftRedeemRequest");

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

        public async Task<ServiceResult<string>> GetProductCount()
        {
            ServiceResult<string> response = null;
            try
            {
                // The path is given to the uri overload of GetAsync with the MemberChain segment
                // written out. The deserialized ServiceResult is returned as is.
                string param = $"MemberChain/CheckPurchaseProductCount";

                response = await GetAsync<ServiceResult<string>>(uri: param);

            }
            catch (Exception ex)
            {
                response = new ServiceResult<string>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }
    }
}
