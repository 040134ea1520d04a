/*
 * The platform's answer to whether a network connection is up.
 */
namespace CalleRix.Utilities.Interfaces
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}
