/*
 * Names the two mobile platforms a device can run on.
 */
namespace CalleRix.Helpers
{
    public enum DeviceType
    {
        Android,
        iOS
    }
}
