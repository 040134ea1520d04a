/*
 * Platform hook that shows and hides a busy indicator.
 */
namespace CalleRix.Utilities.Interfaces
{
    public interface ILoadingIndicator
    {
        void Show();
        void Dismiss();
    }
}
