/*
 * Two-value outcome flag: failed, or success.
 */
namespace CalleRix.Helpers
{
    public enum StatusType
    {
        Failed,
        Success
    }
}
