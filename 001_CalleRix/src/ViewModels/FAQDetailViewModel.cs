/*
 * Supplies one FAQ entry for a detail screen by matching RefId against FAQId in the local FAQModel
 * store, plus a second FAQModel for the admin part of the screen. Item searches the store on every
 * read, while AdminItem is built once and then cached in _adminItem.
 */
using System;
using System.Linq;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Utilities.Extensions;

namespace CalleRix.ViewModels
{
    public class FAQDetailViewModel : BaseViewModel
    {
        public FAQModel _item { get; set; }

        public FAQModel Item
        {
            get
            {
                GetFAQDetails();
                return _item;
            }

            set
            {
                _item = value;
            }
        }

        public FAQModel _adminItem { get; set; }

        public FAQModel AdminItem
        {
            get
            {
                // Built only while null, so a value assigned through the setter survives later
                // reads.
                if(_adminItem == null)
                {
                    GetAdminDetails();
                }
                return _adminItem;
            }

            set
            {
                _adminItem = value;
            }
        }

        public void GetFAQDetails()
        {
            try
            {
                // FirstOrDefault leaves _item null when no stored FAQ has an FAQId equal to RefId.
                _item = DataManager<FAQModel>.Instance.GetAll().FirstOrDefault(x => x.FAQId == RefId);
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        public void GetAdminDetails()
        {
            try
            {
                _adminItem = new FAQModel() { FAQId = 0, Question = "What is the price for 1kg?", ByWhom = "Sam Taylor", Answer = "522" };
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }
    }
}
