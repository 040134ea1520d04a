using System;
using CalleRix.Utilities;
using CalleRix.Utilities.Interfaces;

namespace CalleRix.Helpers
{
    /// <summary>
    /// The core's side of alerts: the platform registers its INotifier in ServiceLocator.
    /// </summary>
    public static class NotifierHelper
    {
        /// <summary>
        /// Does nothing when no INotifier is registered; null button texts and callback go to the
        /// platform as given.
        /// </summary>
        public static void ShowAlert(string message, string okText = null, string cancelText = null, Action okCallback = null)
        {
            ServiceLocator.Instance.Get<INotifier>()?.ShowAlert(message, okText, cancelText, okCallback);
        }
    }
}
