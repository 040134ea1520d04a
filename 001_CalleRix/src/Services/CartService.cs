/*
 * Changes cart contents through the CartProduct service and reloads the cart afterwards. AddToCart
 * sends the change with SaveOrUpdateAsync and, on Success, awaits GetCartData. GetCartData
 * requests the cart with APIGetType.FirstTime and an empty path, then converts it with ToDBCart.
 * Both methods return a Failed result with the exception message if anything throws.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Model.ResponseModel;
using CalleRix.Utilities.Extensions;
namespace CalleRix.Services
{
    public class CartService : BaseService<CartModel>
    {
        public override string ServiceName { get { return "CartProduct"; } }

        /// <summary>
        /// IsRemove defaults to false, so a call adds unless told to remove. The reload's result is
        /// discarded: the caller gets the add call's own result, even if the reload then fails.
        /// </summary>
        public async Task<ServiceResult<bool>> AddToCart(int ProductId, double ProductAmount, int Quantity, bool IsRemove = false)
        {
            ServiceResult<bool> objUserModel;
            try
            {
                var strParam = String.Format
                    ("?ProductId={0}&ProductAmount={1}&Quantity={2}&IsRemove={3}", ProductId, ProductAmount, Quantity, IsRemove);

                objUserModel = await SaveOrUpdateAsync<bool>(string.Empty, strParam);
                if (objUserModel != null)
                {
                    if (objUserModel.Status == StatusType.Success)
                    {
                        await GetCartData();
                    }
                }
            }
            catch (Exception ex)
            {
                objUserModel = new ServiceResult<bool>() { Status = StatusType.Failed, ErrorMessage = ex?.Message  };
            }

            return objUserModel;
        }

        public async Task<ServiceResult<List<CartModel>>> GetCartData()
        {
            ServiceResult<List<CartModel>> response = null;
            try
            {
                
                    // The whole cart is requested in one call, with no offset, limit or cursor.
                    // The response stays null when GetAsync returns null.
                    var serviceResult = await GetAsync<CartResponce>(APIGetType.FirstTime, string.Empty, true);
                    if (serviceResult != null)
                    {
                        if (serviceResult.Status == StatusType.Success)
                        {
                            response = new ServiceResult<List<CartModel>>
                            {
                                Status = StatusType.Success,
                                Result = Model.ConvertResponseToDBModel.ToDBCart(serviceResult.Result)
                            };
                        }
                        else
                        {
                            response = new ServiceResult<List<CartModel>> { Status = serviceResult.Status, ErrorMessage = serviceResult.ErrorMessage };
                        }
                    }
                
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<CartModel>>() { Status = StatusType.Failed, ErrorMessage = ex?.Message  };
            }
            return response;
        }
    }
}
