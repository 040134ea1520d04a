/*
 * Provides a fixed set of three payment methods (online, wallet and COD) with localized names and
 * Ids 1 to 3. Items builds the list on first read. LoadAPIAsync rebuilds it when the network is
 * available.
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
    public class PaymentViewModel : BaseViewModel
    {
        public List<PaymentModel> _items { get; set; }
        public List<PaymentModel> Items
        {
            // The list is built only while _items is null, so a list assigned through the setter
            // is returned unchanged.
            get { if (_items == null) { GetPaymentData(); } return _items; }
            set { _items = value; }
        }

        void GetPaymentData()
        {
            try
            {
                _items = new List<PaymentModel>()
                {
                    new PaymentModel(){ Id = 1, PaymentName = LocalizationResources.PaymentMethod_OnlinePayment },
                    new PaymentModel(){ Id = 2, PaymentName = LocalizationResources.PaymentMethod_WalletsPayment },
                    new PaymentModel(){ Id = 3, PaymentName = LocalizationResources.PaymentMethod_CODPayment }
                };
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
                if (!ConnectivityHelper.IsNetworkAvailable(true)) return;
                // This replaces the list with new PaymentModel objects, so references to the old
                // entries no longer match Items.
                GetPaymentData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
