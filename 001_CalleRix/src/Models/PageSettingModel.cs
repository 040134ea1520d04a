/*
 * Stores a page's name and content as a SQLite row keyed by PageId. Both are also exposed through
 * ToPreferredLanguage as computed properties that are not stored.
 */
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using SQLite;

namespace CalleRix.Models
{
    public class PageSettingModel
    {
        [PrimaryKey]
        public int PageId { get; set; }
        public string PageName { get; set; }

        [Ignore]
        public  string LocalePageName { 
            get { return PageName.ToPreferredLanguage(); }          
        }
        public string PageContent { get; set; }

        [Ignore]
        public string LocalePageContent
        { 
            get { return PageContent.ToPreferredLanguage(); }
        
        }

        public int TotalRows { get; set; }
    }
}
