/*
 * Backs the cart screen: it reads cart lines from the local DataManager store and builds the
 * delivery address from the signed-in user's settings, turning each location id into its display
 * name. Items and Address are rebuilt on every read and are not cached. The API methods refresh
 * the cart from CartService, add or remove a product, place an order and check whether a dealer
 * serves a village. Each of them returns quietly when offline and shows an alert on a failed or
 * empty response. QuantityChange sends a quantity edit to the server and then raises UpdateCart so
 * the view can rebind.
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
    public class CartViewModel : BaseViewModel
    {
        public List<CartModel> _items { get; set; }

        public List<CartModel> Items
        {
            get
            {
                // Every get rereads the whole store, so each binding read goes to DataManager and
                // returns a new list.
                GetCartData();
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        /// <summary>
        /// Raised by QuantityChange after each server call so the screen can reload Items.
        /// </summary>
        public Action UpdateCart { get; set; }


        public AddressModel _address { get; set; }

        public AddressModel Address
        {
            get
            {
                // Rebuilt from Settings.User on each read, so a value assigned through the setter
                // is replaced on the next get.
                GetCartAddress();
                return _address;

            }
            set
            {
                _address = value;
            }
        }

        public void GetCartAddress()
        {
            // Each level (state, country, district, taluka, village) copies its id from the user
            // settings, then looks up the stored row's LocaleName. When no row matches, the id is
            // kept and the name stays at its default. If a lookup throws, _address keeps only the
            // fields filled before it.
            try
            {
                _address = new AddressModel();
                _address.StreetAddress = Settings.User.Address;

                var state = DataManager<StateModel>.Instance.GetAll().Where(x => x.StateId.Equals(Settings.User.StateId)).FirstOrDefault();
                _address.StateID = Settings.User.StateId;
                if (state != null)
                {
                    _address.State = state.LocaleName;
                }

                _address.CountryID = Settings.User.CountryId;
                var country = DataManager<CountryModel>.Instance.GetAll().Where(x => x.CountryId.Equals(Settings.User.CountryId)).FirstOrDefault();
                if (country != null)
                {
                    _address.Country = country.LocaleName;
                }

                _address.DistrictID = Settings.User.DistrictId;
                var district = DataManager<DistrictModel>.Instance.GetAll().Where(x => x.DistrictId.Equals(Settings.User.DistrictId)).FirstOrDefault();
                if (district != null)
                {
                    _address.District = district.LocaleName;
                }

                _address.TalukaID = Settings.User.TalukaId;
                var taluka = DataManager<TalukaModel>.Instance.GetAll().Where(x => x.TalukaId.Equals(Settings.User.TalukaId)).FirstOrDefault();
                if (taluka != null)
                {
                    _address.Taluka = taluka.LocaleName;
                }

                _address.VillageID = Settings.User.VillageId;
                var village = DataManager<VillageModel>.Instance.GetAll().Where(x => x.VillageId.Equals(Settings.User.VillageId)).FirstOrDefault();
                if (village != null)
                {
                    _address.Village = village.LocaleName;
                }

                _address.Zipcode = Settings.User.Zipcode;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetCartData()
        {
            try
            {
                _items = DataManager<CartModel>.Instance.GetAll().ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async Task LoadAPIAsync()
        {
            try
            {
                // The inner catch closes the loading indicator and logs; the outer catch only logs
                // what the inner handler itself throws.
                try
                {
                    if (!ConnectivityHelper.IsNetworkAvailable())
                    {
                        return;
                    }

                    CartService srv = new CartService();

                    var result = await srv.GetCartData();
                    if (result != null)
                    {
                        // On Success the local cart store is reread into _items; the response data
                        // itself is not read here.
                        if (result.Status.Equals(StatusType.Success))
                        {
                            GetCartData();
                        }
                        else
                        {
                            NotifierHelper.ShowAlert(result.ErrorMessage, LocalizeStrings.LocalizationResources.Ok, "");
                        }

                    }
                    else { NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok, ""); }

                }
                catch (Exception ex)
                {
                    LoadingIndicator.Dismiss();
                    ex.LogException();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Add to cart
        /// </summary>
        public async Task<bool> AddOrRemoveToCart(int ProductId, double ProductAmount, int Quantity, bool IsRemove)
        {
            try
            {
                // Returns true only for a Success status. Offline, an error status, a null
                // response or an exception all give false. IsRemove is passed to
                // CartService.AddToCart along with the product, amount and quantity.
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return false;
                }

                CartService cartService = new CartService();
                LoadingIndicator.Show();
                var result = await cartService.AddToCart(ProductId, ProductAmount, Quantity, IsRemove);
                LoadingIndicator.Dismiss();

                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        return true;
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizeStrings.LocalizationResources.Ok, "");
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok, "");

                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
            return false;
        }

        /// <summary>
        /// async void, so callers cannot await it, and exceptions are caught here. UpdateCart fires
        /// once the call completes, whatever it returned, and only if a handler is set.
        /// </summary>
        public async void QuantityChange(CartModel orderDetail, Boolean IsRemove = false)
        {
            try
            {
                await AddOrRemoveToCart(orderDetail.ProductId, orderDetail.ProductAmmount, orderDetail.Quantity, IsRemove);
                UpdateCart?.Invoke();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async Task CreateOrder(CreateOrderRequestModel createorderrequest, bool isCod, Action<string> callback)
        {
            try
            {
                // The callback receives the order status only on Success. Offline, failure and
                // exceptions never call it, so the caller gets no signal in those cases.
                try
                {
                    if (!ConnectivityHelper.IsNetworkAvailable())
                    {
                        return;
                    }

                    OrderService srv = new OrderService();

                    var result = await srv.CreateOrder(createorderrequest, isCod);
                    if (result != null)
                    {
                        if (result.Status.Equals(StatusType.Success))
                        {
                            // The callback runs before OrderNumberString is saved, so code inside
                            // it that reads Settings.OrderNumberString sees the previous value.
                            callback.Invoke(result.Result.status);
                            Settings.OrderNumberString = result.Result.OrderNumber;

                        }
                        else
                        {
                            NotifierHelper.ShowAlert(result.ErrorMessage, LocalizeStrings.LocalizationResources.Ok, "");
                        }

                    }
                    else { NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok, ""); }

                }
                catch (Exception ex)
                {
                    LoadingIndicator.Dismiss();
                    ex.LogException();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async Task CheckDealerAvailable(int villageId , Action<bool> callback)
        {
            try
            {
                // The callback gets the dealer-available flag from the response only on Success;
                // on the other paths it is never called.
                try
                {
                    if (!ConnectivityHelper.IsNetworkAvailable())
                    {
                        return;
                    }

                    OrderService srv = new OrderService();

                    var result = await srv.DealerAvailable(villageId);
                    if (result != null)
                    {
                        if (result.Status.Equals(StatusType.Success))
                        {
                            callback.Invoke(result.Result);

                        }
                        else
                        {
                            NotifierHelper.ShowAlert(result.ErrorMessage, LocalizeStrings.LocalizationResources.Ok, "");
                        }

                    }
                    else { NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok, ""); }

                }
                catch (Exception ex)
                {
                    LoadingIndicator.Dismiss();
                    ex.LogException();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
