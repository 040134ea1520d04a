/*
 * Backs a product detail screen with the product whose Id matches the inherited RefId, plus a list
 * of order return types that can be searched and marked as selected. Data is read from the local
 * DataManager store. The async methods call ProductService, ConfigurationService, CartService and
 * two upload services, and on Success they read the store again. AddToCart and the two uploads
 * return their outcome to the caller, while the load methods only refresh properties or show
 * alerts. The loading indicator is shown only around the cart and upload calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;

namespace CalleRix.ViewModels
{
    public class ProductDetailViewModel : BaseViewModel
    {
        public ProductModel _item { get; set; }
        public ProductModel Item
        {
            // While no product with Id equal to RefId is found, _item stays null, so the lookup
            // repeats on every read.
            get { if (_item == null) { GetProductDetails(); } return _item; }
            set { _item = value; }
        }

        /// <summary>
        /// Holds the Id of the chosen return type. A value of 0 means none is chosen, and
        /// OrderReturnFilterData then leaves the selection flags untouched.
        /// </summary>
        public int SelectOrderReturnId { get; set; }
        public List<OrderReturnTypeModel> _orderreturntypeitem { get; set; }
        public List<OrderReturnTypeModel> OrderReturnFilterItems { get; set; }
        public List<OrderReturnTypeModel> OrderReturnTypeItem
        {
            // Unlike Item, this getter reloads from the store on every read.
            get { GetOrderReturnTypeData(); return _orderreturntypeitem; }
            set { _orderreturntypeitem = value; }
        }

        public void GetProductDetails()
        {
            try
            {
                _item = DataManager<ProductModel>.Instance.GetAll().FirstOrDefault(x => x.Id == RefId);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetOrderReturnTypeData()
        {
            try
            {
                _orderreturntypeitem = DataManager<OrderReturnTypeModel>.Instance.GetAll();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Builds OrderReturnFilterItems from a fresh read of OrderReturnTypeItem and keeps entries
        /// whose LocaleReturnType contains searchText, ignoring case. It then marks
        /// SelectOrderReturnId as selected if that entry survived the filter. For example, with the
        /// types "Damaged" and "Wrong size", the search "SIZE" keeps only "Wrong size".
        /// </summary>
        public void OrderReturnFilterData(string searchText = "")
        {
            try
            {
                // Without search text, the filter list is the same list object just stored in
                // _orderreturntypeitem, so the flag changes below also apply to that list.
                OrderReturnFilterItems = OrderReturnTypeItem;
                if (!searchText.IsEmpty())
                {
                    OrderReturnFilterItems = OrderReturnFilterItems.Where(x => x.LocaleReturnType.ToLower().Contains(searchText.ToLower())).ToList();
                }
                if (SelectOrderReturnId != 0)
                {
                    // If the selected id was filtered out, index is -1 and all current flags are
                    // left as they were.
                    var index = OrderReturnFilterItems.FindIndex(x => x.Id == SelectOrderReturnId);
                    if (index != -1)
                    {
                        // The predicate assigns false to each item and returns false, so it clears
                        // every flag. The empty list it returns is discarded.
                        OrderReturnFilterItems.FindAll(x => x.IsSelected = false);
                        OrderReturnFilterItems[index].IsSelected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Returns true only on a Success status. No network, a null result, an error status or an
        /// exception all end in false.
        /// </summary>
        public async Task<bool> AddToCart(int Quantity)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true)) return false;
                var service = new CartService();
                LoadingIndicator.Show();
                // Item.Price is read after the indicator is shown. If no product matches RefId,
                // the resulting exception is caught below, which dismisses the indicator and
                // returns false.
                var result = await service.AddToCart(RefId, Convert.ToDouble(Item.Price), Quantity, false);
                LoadingIndicator.Dismiss();
                if (result is null)
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                else if (result.Status.Equals(StatusType.Success))
                {
                    return true;
                }
                else
                    NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
            return false;
        }

        public async Task LoadAPIAsync(int OrderInfoId = 0)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true)) return;
                // Requests RefId with APIGetType.FirstTime and passes OrderInfoId (0 by default)
                // through.
                var responseModel = await new ProductService().GetData(APIGetType.FirstTime, RefId, true, OrderInfoId);
                if (responseModel is null)
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                else if (responseModel.Status.Equals(StatusType.Success))
                {
                    // Before reloading Item, this stores the number of results in the response in
                    // the inherited LoadMorePreviousCnt.
                    LoadMorePreviousCnt = responseModel.Result.Count;
                    GetProductDetails();
                }
                else
                    NotifierHelper.ShowAlert(responseModel.ErrorMessage, LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }

        public async Task LoadComboAPIAsync(int productId, bool isCombo)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true)) return;
                // productId goes only to the service; the reload below still looks up the product
                // by RefId.
                var responseModel = await new ProductService().GetComboProductData(productId, isCombo);
                if (responseModel is null)
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                else if (responseModel.Status.Equals(StatusType.Success))
                {
                    GetProductDetails();
                }
                else
                    NotifierHelper.ShowAlert(responseModel.ErrorMessage, LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }

        public async Task GetOrderReturnType()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true)) return;
                // No loading indicator is shown here, so the catch only logs.
                var responseModel = await new ConfigurationService().GetOrderReturnType();
                if (responseModel is null)
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                else if (responseModel.Status.Equals(StatusType.Success))
                {
                    GetOrderReturnTypeData();
                }
                else
                    NotifierHelper.ShowAlert(responseModel.ErrorMessage, LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async Task<UploadMediaModel> UploadProfileImage(MediaRequestModel model)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true)) return null;
                LoadingIndicator.Show();
                var service = new UploadMediaService();
                var responseModel = await service.SaveOrUpdateData(model);
                LoadingIndicator.Dismiss();
                // Only nullness is checked, not Status, so any non-null response returns its
                // Result. A null response shows the generic alert and returns null.
                if (responseModel != null)
                    return responseModel.Result;
                else
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
            return null;
        }

        public async Task<UploadMediaModel> UploadProfileVideo(MediaRequestModel model)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true)) return null;
                LoadingIndicator.Show();
                var service = new UploadVideoService();
                // Only DirToSave and FileEx from the request are passed to the video service.
                var responseModel = await service.SaveOrUpdateVideoData(model.DirToSave, model.FileEx);
                LoadingIndicator.Dismiss();
                if (responseModel != null)
                {
                    // Only FileUrl is copied into a new UploadMediaModel; its other fields keep
                    // their defaults.
                    return new UploadMediaModel { FileUrl = responseModel.FileUrl };
                }
                else
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
            return null;
        }
    }
}
