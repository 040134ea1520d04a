/*
 * Platform hook with a single call, SessionExpire, and no arguments.
 */
namespace CalleRix.Utilities.Interfaces
{
    public interface IServiceSessionExpire
    {
        void SessionExpire();
    }
}
