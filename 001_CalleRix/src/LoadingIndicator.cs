using CalleRix.Utilities;
using CalleRix.Utilities.Interfaces;

namespace CalleRix
{
    /// <summary>
    /// The core's side of the busy indicator: the platform registers its ILoadingIndicator in ServiceLocator.
    /// </summary>
    public static class LoadingIndicator
    {
        /// <summary>
        /// Looked up on each call; Show and Dismiss do nothing when none is registered.
        /// </summary>
        public static ILoadingIndicator Instance => ServiceLocator.Instance.Get<ILoadingIndicator>();

        public static void Show()
        {
            Instance?.Show();
        }

        public static void Dismiss()
        {
            Instance?.Dismiss();
        }
    }
}
