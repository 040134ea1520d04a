/*
 * Builds a product list for a category filter by keeping one product per CategoryId from the local
 * store. The list is filled on the first read of Items while it is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;

namespace CalleRix.ViewModels
{
    public class ProductFilterViewModel : BaseViewModel
    {
        public List<ProductModel> _items { get; set; }
        public List<ProductModel> Items
        {
            get { if (_items == null) { GetProductFilterCategory(); } return _items; }
            set { _items = value; }
        }

        public void GetProductFilterCategory()
        {
            try
            {
                // GroupBy keeps groups in order of first appearance, and First takes each group's
                // earliest product. For example, A (category 2), B (category 5) and C (category 2)
                // give [A, B].
                _items = DataManager<ProductModel>.Instance.GetAll().GroupBy(x => x.CategoryId, (key, group) => group.First()).ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
