/*
 * Looks up one cash-on-delivery transaction in the local DataManager store, matching
 * CODTransactionId against RefId on every read of Items.
 */
using System;
using System.Linq;
using CalleRix.Helpers;
using CalleRix.Models;

namespace CalleRix.ViewModels
{
    public class CodTransactionDetailViewModel:BaseViewModel
    {
        public CODTransactionModel _items { get; set; }
        public CODTransactionModel Items
        {
            get
            {
                GetCODTransactionData();
                return _items;
            }
            set { _items = value; }
        }

        private void GetCODTransactionData()
        {
            try
            {
                // FirstOrDefault leaves _items null when no stored transaction has that id.
                _items = DataManager<CODTransactionModel>.Instance.GetAll().Where(x => x.CODTransactionId.Equals(RefId))
                    .FirstOrDefault();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
