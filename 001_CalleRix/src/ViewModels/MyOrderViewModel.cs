/*
 * Holds a list of cart entries for the orders screen. GetMyOrder sets the list to a new empty
 * list, both when Items is first read and when LoadAPIAsync passes its network check. No service
 * is called on either path.
 */
using System;
using System.Threading.Tasks;
using CalleRix.Models;

using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Services;


namespace CalleRix.ViewModels
{
    public class MyOrderViewModel : BaseViewModel
    {
        
       

        public System.Collections.Generic.List<CartModel> _items { get; set; }
        public System.Collections.Generic.List<CartModel> Items
        {
            get
            {
                if (_items == null)
                    GetMyOrder();
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        public void GetMyOrder()
        {
           
            try
            {

                _items = new System.Collections.Generic.List<CartModel>();

            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        public async Task LoadAPIAsync()
        {
            try
            {
                // Unlike the other network calls in these view models, IsNetworkAvailable is
                // called here without the true argument.
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return;
                GetMyOrder();
              

            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
