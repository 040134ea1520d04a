/*
 * Platform hook that shows an alert with optional buttons and a callback.
 */
using System;

namespace CalleRix.Utilities.Interfaces
{
    public interface INotifier
    {
        void ShowAlert(string message, string okText, string cancelText, Action okCallback);
    }
}
