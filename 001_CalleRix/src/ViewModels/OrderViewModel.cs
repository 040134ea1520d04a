/*
 * Supplies an order list and a delivery address, both built in memory without reading the local
 * store or calling a service. Items and Address fill themselves on first read while they are null.
 * LoadAPIAsync rebuilds both when the network is available.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;

namespace CalleRix.ViewModels
{
    public class OrderViewModel : BaseViewModel
    {
        public List<OrderModel> _items { get; set; }
        public List<OrderModel> Items
        {
            // GetOrder runs only while _items is null, so a list set through the setter is kept.
            get { if (_items == null) { GetOrder(); } return _items; }
            set { _items = value; }
        }

        public AddressModel _address { get; set; }
        public AddressModel Address
        {
            get { if (_address == null) { GetOrderAddress(); } return _address; }
            set { _address = value; }
        }

        public void GetOrderAddress()
        {
            try
            {
                // The address is built from fixed values written in code, with Id 1.
                _address = new AddressModel() { Id = 1, StreetAddress = "12, Sample Business Park", AddressLine2 = "Near Example Bus Stop, Example Town", State = "Sample State", Zipcode = "000000", PhoneNo = "+00 0000000000" };
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetOrder()
        {
            try
            {
                _items = new List<OrderModel>();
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
                // This method contains no await, so it runs synchronously. Without a network
                // connection, both values stay as they are.
                if (!ConnectivityHelper.IsNetworkAvailable(true)) return;
                GetOrderAddress();
                GetOrder();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
