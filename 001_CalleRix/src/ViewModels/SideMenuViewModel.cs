/*
 * Builds the side-menu entries for the current user every time MenuItem is read. Titles come from
 * the localization resources at read time, and the dealer entry depends on the user's role at that
 * moment. Each read creates a fresh list, so selection state kept on the old items is not carried
 * over.
 */
using System;
using System.Collections.Generic;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;

namespace CalleRix.ViewModels
{
    public class SideMenuViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing list. A value assigned through MenuItem is discarded on the next read, because
        /// the getter rebuilds the list first.
        /// </summary>
        private List<SideMenuModel> menuItems { get; set; }

        public List<SideMenuModel> MenuItem 
        { 
            get { 
                
                GetMenuItems();
                return menuItems; 
            }
            set { 
                menuItems = value; 
            }
        }

        /// <summary>
        /// Ids are fixed from 0 to 11, and the dashboard comes first with IsSelected set. Id 1 is
        /// added only when UserRole equals "Dealer" using string ==, so other users get 11 items
        /// with ids 0 and 2 to 11. Ids therefore cannot be used as list positions.
        /// </summary>
        private void GetMenuItems()
        {
            try
            {
                menuItems = new List<SideMenuModel>();
                menuItems.Add(new SideMenuModel { Id = 0, Title = LocalizationResources.Global_DashboardTitle, MenuIcon = FontStrings.GetFontString("Home"), IsSelected = true });

                // When Settings.User is null, the exception is caught and logged, and the list
                // holds only the dashboard entry.
                if (Settings.User.UserRole == "Dealer")
                {
                    menuItems.Add(new SideMenuModel { Id = 1, Title = LocalizationResources.Dashboard_DealerTitle, MenuIcon = FontStrings.GetFontString("Dealer") });
                }
                menuItems.Add(new SideMenuModel { Id = 2, Title = LocalizationResources.Dashboard_ProductTitle, MenuIcon = FontStrings.GetFontString("Product") });
                menuItems.Add(new SideMenuModel { Id = 3, Title = LocalizationResources.Dashboard_MarketPriceTitle, MenuIcon = FontStrings.GetFontString("Market") });
                menuItems.Add(new SideMenuModel { Id = 4, Title = LocalizationResources.Dashboard_EventsTitle, MenuIcon = FontStrings.GetFontString("Calendar") });
                menuItems.Add(new SideMenuModel { Id = 5, Title = LocalizationResources.Dashboard_NewsTitle, MenuIcon = FontStrings.GetFontString("News") });
                menuItems.Add(new SideMenuModel { Id = 6, Title = LocalizationResources.Dashboard_BlogsTitle, MenuIcon = FontStrings.GetFontString("Blog") });
                menuItems.Add(new SideMenuModel { Id = 7, Title = LocalizationResources.Dashboard_DiscussionForumTitle, MenuIcon = FontStrings.GetFontString("Faq") });
                menuItems.Add(new SideMenuModel { Id = 8, Title = LocalizationResources.Dashboard_MyOrderTitle, MenuIcon = FontStrings.GetFontString("Order") });
                menuItems.Add(new SideMenuModel { Id = 9, Title = LocalizationResources.Dashboard_MyCartTitle, MenuIcon = FontStrings.GetFontString("MyOrder") });
                menuItems.Add(new SideMenuModel { Id = 10, Title = LocalizationResources.Dashboard_InviteandEarnTitle, MenuIcon = FontStrings.GetFontString("InviteEarn")});
                menuItems.Add(new SideMenuModel { Id = 11, Title = LocalizationResources.Dashboard_SettingsTitle, MenuIcon = FontStrings.GetFontString("Settings") });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
