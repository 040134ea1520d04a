/*
 * Names which part of an app version is meant, or none.
 */
namespace CalleRix.Helpers
{
    public enum AppVersionType
    {
        None,
        Major,
        Minor,
        Build
    }
}
