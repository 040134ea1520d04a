/*
 * Fetches products in three shapes: a general or combo list, the products of one order or one
 * product, and a dashboard list of top products. Each method builds a query string, passes it to
 * GetAsync, converts product payloads through ToDBProduct, and turns exceptions into Failed
 * ServiceResults. Only GetData takes aPIGetType; the other two methods always pass FirstTime.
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
    public class ProductService : BaseService<ProductModel>
    {
        public override string ServiceName => "Product";

        /// <summary>
        /// Chooses the query from its arguments, with ProductId taking precedence over OrderInfoId.
        /// A non-zero ProductId always sends isCombo=False whatever isCombo holds; for example
        /// ProductId 7 gives "?offset=0&amp;limit=30&amp;id=7&amp;isCombo=False". With ProductId 0,
        /// a non-zero OrderInfoId filters by order, and otherwise the isCombo flag goes through.
        /// </summary>
        public async Task<ServiceResult<List<ProductModel>>> GetData(APIGetType aPIGetType, int ProductId = 0, bool isCombo = true, int OrderInfoId = 0)
        {
            ServiceResult<List<ProductModel>> response = null;
            try
            {
                int offset = 0, limit = 30;
                var additionalParam = string.Empty;

                if (ProductId == 0)
                {
                    if (OrderInfoId != 0) {
                        additionalParam = string.Format("?offset={0}&limit={1}&OrderInfoId={2}", offset, limit, OrderInfoId);

                    } else {
                        additionalParam = string.Format("?offset={0}&limit={1}&isCombo={2}", offset, limit,isCombo);
                    }
                }
                else
                {
                    additionalParam = string.Format("?offset={0}&limit={1}&id={2}&isCombo={3}", offset, limit, ProductId, false);
                }

                // Only the plain list case on FirstTime checks local storage. If ProductModel rows
                // are stored, the query is rebuilt with earlierThan set to their earliest
                // CreatedDate, and isCombo is dropped from it.
                if (aPIGetType == APIGetType.FirstTime && ProductId == 0 && OrderInfoId == 0)
                {
                    List<ProductModel> localData = DataManager<ProductModel>.Instance.GetAll().ToList();
                    if (localData != null && localData.Count > 0)
                    {
                        var earlierThan = (localData.Min(x => x.CreatedDate)).ToLocalDateStringFormat();
                        additionalParam = string.Format("?offset={0}&limit={1}&earlierThan={2}", 0, limit, earlierThan);
                    }
                }

                var result = await this.GetAsync<ProductResponce>(aPIGetType, additionalParam);

                    // A null result or non-Success status leaves response null, and the method
                    // returns null.
                    if (result != null && result.Status == StatusType.Success) {
                        response = new ServiceResult<List<ProductModel>>
                        {
                            Status = StatusType.Success,
                            Result = result.Result.ToDBProduct()
                        };
                    }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<ProductModel>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }

        /// <summary>
        /// Asks for the top products over a fixed window: since is today's date at midnight minus
        /// 15 days, and earlierThan is the current moment, both written with the "yyyy/MM/dd"
        /// pattern. The list is returned as GetAsync gives it, without ToDBProduct.
        /// </summary>
        public async Task<ServiceResult<List<DashboardProductModel>>> GetDashboardProductData()
        {
            ServiceResult<List<DashboardProductModel>> response = null;
            try
            {
                var additionalParam = "/TopProduct?since={0}&earlierThan={1}";
                var additionParamDate = string.Format(additionalParam, DateTime.Now.Date.AddDays(-15).ToString("yyyy/MM/dd"), DateTime.Now.ToString("yyyy/MM/dd"));
                var result = await this.GetAsync<DashboardProductModel>(APIGetType.FirstTime, additionParamDate);

                if (result != null && result.Status == StatusType.Success)
                {
                    response = new ServiceResult<List<DashboardProductModel>>
                    {
                        Status = StatusType.Success,
                        Result = result.Result
                    };
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<DashboardProductModel>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }

        /// <summary>
        /// Fetches the first 30 items for one product id, with the caller's isCombo passed through.
        /// Unlike GetData, it ignores local storage and always calls with FirstTime.
        /// </summary>
        public async Task<ServiceResult<List<ProductModel>>> GetComboProductData(int productId, bool isCombo)
        {
            ServiceResult<List<ProductModel>> response = null;
            try
            {
                var additionalParam = string.Format("?offset={0}&limit={1}&id={2}&isCombo={3}", 0, 30, productId, isCombo);
                var result = await this.GetAsync<ProductResponce>(APIGetType.FirstTime, additionalParam);

                if (result != null && result.Status == StatusType.Success)
                {
                    response = new ServiceResult<List<ProductModel>>
                    {
                        Status = StatusType.Success,
                        Result = result.Result.ToDBProduct()
                    };
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<ProductModel>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }
    }
}
