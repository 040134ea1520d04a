/*
 * Reports whether the network is up by asking the IConnectivity that the platform registered in
 * ServiceLocator, and can alert the user when it is down. The extension block lets callers write
 * ConnectivityHelper.IsNetworkAvailable() as a static call that forwards to the shared instance.
 */
using CalleRix.LocalizeStrings;
using CalleRix.Helpers;
using CalleRix.Utilities;
using CalleRix.Utilities.Interfaces;

namespace CalleRix
{
    public class ConnectivityHelper
    {
        public static ConnectivityHelper Instance { get; } = new ConnectivityHelper();

        public bool IsNetworkAvailable(bool showMessage = false)
        {
            // With no IConnectivity registered, Get returns null and the check reports connected
            // (true).
            var isAvailable = ServiceLocator.Instance.Get<IConnectivity>()?.IsConnected ?? true;
            if (!isAvailable && showMessage)
            {
                NotifierHelper.ShowAlert(LocalizationResources.Global_NoInternetConnection);
            }
            return isAvailable;
        }
    }

    public static class ConnectivityHelperExtension
    {
        extension(ConnectivityHelper)
        {
            public static bool IsNetworkAvailable(bool showMessage = false) => ConnectivityHelper.Instance.IsNetworkAvailable(showMessage);
        }
    }
}
