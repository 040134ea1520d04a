/*
 * Declares a view model whose language-loading method has an empty body, so awaiting it completes
 * at once.
 */
using CalleRix.LocalizeStrings;
using CalleRix.Services;
using System.Threading.Tasks;

namespace CalleRix.ViewModels
{
    public class ConfigurationViewModel : BaseViewModel
    {    
        public async Task LoadLanguageAsync()
        {
        }
    }
}
