/*
 * Fetches market product listings, either near the stored location or for one taluka, and converts
 * the reply into local MarketProduct models. GetData builds a query string and may narrow it using
 * the earliest market date already held by DataManager. It then passes the query to the inherited
 * GetAsync with local storage on and maps the result with ToDBMarketProduct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Model;
using CalleRix.Model.ResponseModel;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;

namespace CalleRix.Services
{
    public class MarketProductService : BaseService<MarketProduct>
    {
        public override string ServiceName => "MarketProduct";

        /// <summary>
        /// Getting from Service with passing APIGetType which will manage to get data from Online/Offline
        /// </summary>
        /// <param name="aPIGetType"></param>
        /// <returns></returns>
        public async Task<ServiceResult<List<MarketProduct>>> GetData(APIGetType aPIGetType, bool IsTaluka = false, int talukaid = 0)
        {
            ServiceResult<List<MarketProduct>> response = null;
            try
            {
                // Default query asks for the first 100 items near the stored coordinates;
                // interpolating {0}, {100} and {true} gives offset=0, limit=100 and
                // IsDistance=True.
                string param = $"?offset={0}&limit={100}&Lat={Settings.Latitude}&Long={Settings.Longitude}&IsDistance={true}";

                if (aPIGetType == APIGetType.FirstTime)
                {
                    var existingMarketProduct = DataManager<MarketProduct>.Instance.GetAll().ToList();
                    // On a FirstTime load with cached rows, only items older than the earliest
                    // cached MarketDate are requested. For example, cached dates of the 3rd and
                    // the 5th give earlierThan set to the 3rd, with limit cut to 30 and IsDistance
                    // dropped.
                    if (existingMarketProduct != null && existingMarketProduct.Count > 0)
                    {
                        string minDate = existingMarketProduct.Min(x => x.MarketDate).ToLocalDateStringFormat();
                        param = $"?offset={0}&limit={30}&earlierThan={minDate}&Lat={Settings.Latitude}&Long={Settings.Longitude}";
                    }
                }
                // A taluka request replaces any query built above, so location and earlierThan are
                // dropped; for example, talukaid 12 gives ?offset=0&limit=100&TalukaId=12.
                if (IsTaluka)
                {
                    param = $"?offset={0}&limit={100}&TalukaId={talukaid}";

                }
                var serviceResult = await GetAsync<MarketProductResponse>(aPIGetType, param, IsLocalStorage: true);
                // A null or non-Success reply leaves response null, so null is returned; an
                // exception becomes a Failed result instead.
                if (serviceResult != null && serviceResult.Status == StatusType.Success)
                {
                    response = new ServiceResult<List<MarketProduct>>
                    {
                        Status = StatusType.Success,
                        Result = serviceResult.Result.ToDBMarketProduct()
                    };
                }
            }
            catch (Exception ex)
            {                    
                response = new ServiceResult<List<MarketProduct>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }
    }
}
