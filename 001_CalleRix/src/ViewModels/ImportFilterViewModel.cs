/*
 * Provides the fixed list of status filters for an import list, each pairing a localized label
 * with a raw Status value. Items builds the list on first read and then keeps it, so IsSelected
 * changes made on these objects persist across reads.
 */
using System;
using System.Collections.Generic;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;

namespace CalleRix.ViewModels
{
    public class ImportFilterViewModel : BaseViewModel
    {
        public List<ImportListModel> _items { get; set; }
        public List<ImportListModel> Items
        {
            get
            {
                if(_items == null)
                {
                    GetImportFilterCategory();
                }
                return _items;
            }

            set
            {
                _items = value;
            }
        }

        public void GetImportFilterCategory()
        {
            try
            {
                // Three entries, all unselected; Status holds raw status text kept separate from
                // the localized Name shown to the user.
                _items = new List<ImportListModel>()
                {
                    new ImportListModel(){Name = LocalizationResources.Global_ConfirmDelivery,Status = "Dispatch",IsSelected = false},
                    new ImportListModel(){Name = LocalizationResources.Global_Pending, Status = "Request Initiated",IsSelected = false},
                    new ImportListModel(){Name = LocalizationResources.RequestStatus_Rejected, Status = "Reject" ,IsSelected = false}
                };
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }
    }
}
