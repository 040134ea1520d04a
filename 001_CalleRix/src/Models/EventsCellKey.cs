/*
 * Keys for the new-release, recommended, view-all and top-show cells.
 */
namespace CalleRix.Models
{
    public enum EventsCellKey
    {
        NewRelease,
        Recommended,
        ViewAll,
        TopShow
    }
}
